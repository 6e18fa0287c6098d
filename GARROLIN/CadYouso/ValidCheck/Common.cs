/*
 * Classifies how points and segments on a CadYousoDB grid meet other drawn elements, for validity
 * checks. Each contact is described by an EInterferenceType for each side and, for two segments,
 * an ELineCrossType for orientation. Other helpers test collinear overlap and end-to-end touching
 * of axis-aligned segments, and split a segment by points, overlapping lines or crossing lines.
 * Split results are flat position lists in which each consecutive pair is one segment. Crossing
 * points are snapped back onto the grid through GridIndex, and every tolerance test shares Tol.
 * The Is/Enum梁 helpers filter CadYousoHARI elements by their flags.
 */
using CG;
using jalronix;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Xml.Schema;

namespace GARROLIN.CadYouso.ValidCheck
{
    public class Common
    {
        /// <summary>
        /// Where a point lies relative to a segment. SP, EP and MP mean the start, the end, or
        /// strictly between them within Tol. SPex and EPex mean collinear but beyond the start or
        /// the end. POINT marks a match with a single-point element, and NONE means no contact.
        /// </summary>
        public enum EInterferenceType
        {
            NONE, POINT, SP, EP, MP, SPex, EPex
        }
        /// <summary>
        /// Counts only real contact: SP, EP, MP and POINT return true. NONE and the extension cases
        /// SPex and EPex return false.
        /// </summary>
        public static bool IsTouch( EInterferenceType t)
        {
            switch (t)
            {
                case EInterferenceType.SP: return true;
                case EInterferenceType.MP: return true;
                case EInterferenceType.EP: return true;
                case EInterferenceType.POINT: return true;
            }
            return false;
        }
        public static bool IsTouch(EInterferenceType t1, EInterferenceType t2)
        {
            return IsTouch(t1) && IsTouch(t2);
        }
        /// <summary>
        /// True only when each side is hit strictly in its middle, which is an X-shaped crossing
        /// rather than a T or an end-to-end joint.
        /// </summary>
        public static bool IsCross(EInterferenceType t1, EInterferenceType t2)
        {
            return IsTouchMP(t1) && IsTouchMP(t2);
        }
        public static bool IsTouchMP(EInterferenceType t)
        {
            return t == EInterferenceType.MP;
        }
        public static bool IsTouchSPEP(EInterferenceType t)
        {
            return t == EInterferenceType.SP || t == EInterferenceType.EP;
        }
        public static bool IsTouchMPEP(EInterferenceType t)
        {
            return t == EInterferenceType.MP || t == EInterferenceType.EP;
        }
        /// <summary>
        /// Order matters: the first side must be hit mid-span and the second at its end, so
        /// swapping the arguments changes the result.
        /// </summary>
        public static bool IsTouchMPAndEP(EInterferenceType t1, EInterferenceType t2)
        {
            return t1 == EInterferenceType.MP && t2 == EInterferenceType.EP;
        }
        /// <summary>
        /// Each of these flag checks returns false for any element that is not a CadYousoHARI, so
        /// non-beam elements never match.
        /// </summary>
        public static bool Is小梁(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is小梁;
        }
        public static bool Is丸太(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is丸太;
        }
        public static bool Isはね出し(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Isはね出し;
        }
        public static bool Is片持ち(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is片持ち;
        }
        public static bool Isはね出しOr片持ち(DrawItemBase e)
        {
            return Isはね出し(e) || Is片持ち(e);
        }
        public static bool Is一般梁(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is一般梁;
        }
        public static bool Is土台(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is土台;
        }
        public static bool Is小屋梁(DrawItemBase e)
        {
            return e is CadYousoHARI && ((CadYousoHARI)e).Is小屋梁;
        }
        /// <summary>
        /// Walks the straight path between two grid-index positions and yields only the grid nodes
        /// it passes through exactly. For example, from index (0,0) to (4,2), n is 4 and the steps
        /// are 1 and 0.5. The samples at i=1 and i=3 fall on y=0.5 and y=1.5 and are dropped, so
        /// (0,0), (2,1) and (4,2) are yielded. Identical endpoints give n=0 and yield nothing.
        /// </summary>
        public static IEnumerable<JDTFile.ItemBase.Position> Positions(CadYousoDB cadYousoDB, JDTFile.ItemBase.Position Pos1, JDTFile.ItemBase.Position Pos2)
        {
            double dx = Pos2.x.idx - Pos1.x.idx;
            double dy = Pos2.y.idx - Pos1.y.idx;
            // The step count is the larger index delta, so each step advances at most one grid
            // cell on either axis.
            var n = (int)(Math.Abs(dx) > Math.Abs(dy) ? Math.Abs(dx) : Math.Abs(dy));
            if (n < 1)
            {
                yield break;
            }
            dx = dx / n;
            dy = dy / n;
            for (var i = 0; i <= n; i++)
            {
                var posX = (Pos1.x.idx + dx * i);
                var ix = (int)(posX + 0.5);
                var posY = (Pos1.y.idx + dy * i);
                var iy = (int)(posY + 0.5);
                // A sample is kept only when both coordinates are within 0.05 of a whole index.
                // This filters out half-cell samples on diagonal paths.
                if (Math.Abs(posX - ix) < 0.05 && Math.Abs(posY - iy) < 0.05)
                {
                    var gpos = JDTFile.ItemBase.Position.IndexToReal(cadYousoDB.GridX, cadYousoDB.GridY, ix, iy);
                    yield return gpos;
                }
            }
        }
        /// <summary>
        /// Lazily yields each element of one type on the floor that the point touches or extends,
        /// together with its contact kind. Elements classified NONE are skipped.
        /// </summary>
        public static IEnumerable<(Type, DrawItemBase, EInterferenceType)> EnumInterference(CadYousoDB cadYousoDB, FloorDef floor, JDTFile.ItemBase.Position Pos, Type eYousoType)
        {
            foreach (var item in cadYousoDB.EnumYouso(floor, eYousoType))
            {
                var interfenceType = GetInterference(cadYousoDB, Pos, item);
                if (EInterferenceType.NONE != interfenceType)
                {
                    yield return (eYousoType, item, interfenceType);
                }
            }
        }
        /// <summary>
        /// Same as the single-type overload, but loops over several element types in the given
        /// order. Each result is tagged with the type it was queried by.
        /// </summary>
        public static IEnumerable<(Type, DrawItemBase, EInterferenceType)> EnumInterference(CadYousoDB cadYousoDB, FloorDef floor, JDTFile.ItemBase.Position Pos, IEnumerable<Type> eYousoType)
        {
            foreach (var eYouso in eYousoType)
            {
                foreach (var item in cadYousoDB.EnumYouso(floor, eYouso))
                {
                    var interfenceType = GetInterference(cadYousoDB, Pos, item);
                    if (EInterferenceType.NONE != interfenceType)
                    {
                        yield return (eYouso, item, interfenceType);
                    }
                }
            }
        }
        /// <summary>
        /// Only single-point and two-point elements are examined. A one-point element counts as
        /// POINT only when its position equals Pos by ==. Elements with no positions or with three
        /// or more return NONE.
        /// </summary>
        public static EInterferenceType GetInterference(CadYousoDB cadYousoDB, JDTFile.ItemBase.Position Pos, DrawItemBase elemTarget)
        {
            if (elemTarget.Positions.Count() == 1 && elemTarget.Positions[0] == Pos)
            {
                return EInterferenceType.POINT;
            }
            if (elemTarget.Positions.Count() == 2)
            {
                return GetInterference(cadYousoDB, Pos, elemTarget.Positions[0], elemTarget.Positions[1]);
            }
            return EInterferenceType.NONE;
        }
        /// <summary>
        /// Exact endpoint equality is tested first, so an endpoint match is reported as SP or EP.
        /// From the geometric test only MP is accepted. A point that lies within Tol of an endpoint
        /// but does not compare equal, or lies on the extension, is reported as NONE.
        /// </summary>
        public static EInterferenceType GetInterference(CadYousoDB cadYousoDB, JDTFile.ItemBase.Position Pos, JDTFile.ItemBase.Position linePos1, JDTFile.ItemBase.Position linePos2)
        {
            // 対象と比較する梁の始点、終点
            if (linePos1 == Pos)
            {
                return EInterferenceType.SP;
            }
            if (linePos2 == Pos)
            {
                return EInterferenceType.EP;
            }
            // 中間点
            if (GetGeomInterference(Pos, linePos1, linePos2) == EInterferenceType.MP)
            {
                return EInterferenceType.MP;
            }
            return EInterferenceType.NONE;
        }

        /// <summary>
        /// Only the first position of each element of type T is compared. A segment-type element
        /// therefore matches only at its first point.
        /// </summary>
        public static bool IsInterference<T>(CadYousoDB cadYousoDB, FloorDef floor, JDTFile.ItemBase.Position Pos) where T : DrawItemBase
        {
            return cadYousoDB.EnumYouso(floor, typeof(T)).Any(a => a.Positions[0] == Pos);
        }


        /// <summary>
        /// Tests segment Pos1–Pos2 against each item in turn. An item is dropped only when both
        /// contact kinds are NONE, so results may still carry SPex or EPex. Callers filter those
        /// with IsTouch and similar checks. The reported type is the item's runtime type.
        /// </summary>
        public static IEnumerable<(Type, DrawItemBase DrawItem, ELineCrossType, EInterferenceType intereference始点, EInterferenceType intereference終点, JDTFile.ItemBase.Position 交点座標)> EnumInterference(CadYousoDB cadYousoDB, JDTFile.ItemBase.Position Pos1, JDTFile.ItemBase.Position Pos2, IEnumerable<DrawItemBase> items)
        {
            foreach (var item in items)
            {
                var res = GetInterference(cadYousoDB, Pos1, Pos2, item);
                if (res.Item2 == EInterferenceType.NONE && res.Item3 == EInterferenceType.NONE)
                {
                    continue;
                }
                yield return (item.GetType(), item, res.Item1, res.Item2, res.Item3, res.Item4);
            }
        }

        /// <summary>
        /// Collects the elements of every listed type on the floor and hands them to the item-based
        /// overload.
        /// </summary>
        public static IEnumerable<(Type, DrawItemBase DrawItem, ELineCrossType, EInterferenceType intereference始点, EInterferenceType intereference終点, JDTFile.ItemBase.Position 交点座標)> EnumInterference(CadYousoDB cadYousoDB, FloorDef floor, JDTFile.ItemBase.Position Pos1, JDTFile.ItemBase.Position Pos2, IEnumerable<Type> eYousoType)
        {
            return EnumInterference(cadYousoDB, Pos1, Pos2, eYousoType.SelectMany(t => cadYousoDB.EnumYouso(floor, t)));
        }

        /// <summary>
        /// Returns the cross type, the contact kind on the segment Pos1–Pos2, the contact kind on
        /// the element, and the meeting position.
        /// </summary>
        public static (ELineCrossType, EInterferenceType, EInterferenceType, JDTFile.ItemBase.Position) GetInterference(CadYousoDB cadYousoDB, JDTFile.ItemBase.Position Pos1, JDTFile.ItemBase.Position Pos2, DrawItemBase elemTarget)
        {
            if (elemTarget.Positions.Count() == 1)
            {
                var crossType = Pos1.x.idx == Pos2.x.idx || Pos1.y.idx == Pos2.y.idx ? ELineCrossType.Orthogonal : ELineCrossType.Diagonal1;
                if (elemTarget.Positions[0] == Pos1)
                {
                    return (crossType, EInterferenceType.SP, EInterferenceType.POINT, Pos1);
                }
                if (elemTarget.Positions[0] == Pos2)
                {
                    return (crossType, EInterferenceType.EP, EInterferenceType.POINT, Pos2);
                }
                // A point element lying strictly inside the segment is reported at the element's
                // own position, since the segment has no endpoint there.
                if (GetGeomInterference(elemTarget.Positions[0], Pos1, Pos2) == EInterferenceType.MP)
                {
                    return (crossType, EInterferenceType.MP, EInterferenceType.POINT, elemTarget.Positions[0]);
                }
            }
            // Only the first two positions of a multi-point element take part, because
            // IsGeomCrossing reads indices 0 and 1 only.
            if (elemTarget.Positions.Count() >= 2)
            {
                List<JDTFile.ItemBase.Position> linePos = new List<JDTFile.ItemBase.Position>() { Pos1, Pos2 };
                var cross = IsGeomCrossing(cadYousoDB, linePos, elemTarget.Positions);
                // IsGeomCrossing either sets both kinds or neither, so this check passes whenever
                // the intersection lands on the grid. That includes points on the extensions of
                // either segment.
                if (cross.Item2 != EInterferenceType.NONE && cross.Item3 != EInterferenceType.NONE)
                {
                    return cross;
                }
            }
            return (ELineCrossType.NONE, EInterferenceType.NONE, EInterferenceType.NONE, null);
        }
        /// <summary>
        /// The shared tolerance for every collinearity and along-line comparison in this class.
        /// </summary>
        static double Tol = 1e-5;
        /// <summary>
        /// Classifies Pos against the infinite line through linePos1 and linePos2. The point must
        /// first lie on the line within Tol. Its projection r from linePos1 is then placed in a
        /// band. For example, with a line from (0,0) to (10,0): a point at (5,0) gives r=5 and MP,
        /// (-1,0) gives SPex, (10,0) gives EP, and (12,0) gives EPex.
        /// </summary>
        public static EInterferenceType GetGeomInterference(JDTFile.ItemBase.Position Pos, JDTFile.ItemBase.Position linePos1, JDTFile.ItemBase.Position linePos2)
        {
            // 対象と比較する梁の始点、終点
            var (unitVector, distance) = GEO.NormalVL(linePos1, linePos2);
            // 外積がほぼ0なら接触判定対象
            if (Math.Abs(GEO.Crs(unitVector, GEO.Sub(Pos, linePos1))) > Tol)
            {
                return EInterferenceType.NONE;
            }
            // r is the distance from linePos1 measured along the line direction. The band checks
            // run from below the start to beyond the end, so each r falls into exactly one kind.
            var r = GEO.Dot(unitVector, GEO.Sub(Pos, linePos1));
            if (r < -Tol)
            {
                return EInterferenceType.SPex;
            }
            if (r < Tol)
            {
                return EInterferenceType.SP;
            }
            if (r > distance + Tol)
            {
                return EInterferenceType.EPex;
            }
            if (r > distance - Tol)
            {
                return EInterferenceType.EP;
            }
            return EInterferenceType.MP;
        }
        /// <summary>
        /// line1とline2が重なるか、簡易判定、純粋な幾何判定のみ、座標の差は考えない
        /// </summary>
        /// <param name="line1P1"></param>
        /// <param name="line1P2"></param>
        /// <param name="line2P1"></param>
        /// <param name="line2P2"></param>
        /// <returns></returns>
        public static bool IsGeomSimpleOverlap(JDTFile.ItemBase.Position line1P1, JDTFile.ItemBase.Position line1P2, JDTFile.ItemBase.Position line2P1, JDTFile.ItemBase.Position line2P2)
        {
            // 対象と比較する梁の始点、終点
            var (unitVector, distance) = GEO.NormalVL(line1P1, line1P2);
            _ = GEO.NormalVL(line2P1, line2P2);

            // 外積がほぼ0ならOK
            if (Math.Abs(GEO.Crs(unitVector, GEO.Sub(line2P1, line1P1))) > Tol)
            {
                return false;
            }
            if (Math.Abs(GEO.Crs(unitVector, GEO.Sub(line2P2, line1P1))) > Tol)
            {
                return false;
            }
            var line2p1_d = GEO.Dot(unitVector, GEO.Sub(line2P1, line1P1));
            var line2p2_d = GEO.Dot(unitVector, GEO.Sub(line2P2, line1P1));
            if (line2p1_d < Tol && line2p2_d < Tol)
            {
                return false;
            }
            if (line2p1_d > distance - Tol && line2p2_d > distance - Tol)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 線分１が線分２と交差するかどうか
        /// </summary>
        /// <param name="line1P1"></param>
        /// <param name="line1P2"></param>
        /// <param name="line2P1"></param>
        /// <param name="line2P2"></param>
        /// <returns></returns>
        public static bool IsGeomSimpleCrossing(JDTFile.ItemBase.Position line1P1, JDTFile.ItemBase.Position line1P2, JDTFile.ItemBase.Position line2P1, JDTFile.ItemBase.Position line2P2)
        {
            ZPP l1 = new ZPP(GEO.ToV2D(line1P1), GEO.ToV2D(line1P2));
            ZPP l2 = new ZPP(GEO.ToV2D(line2P1), GEO.ToV2D(line2P2));
            V2D intersect = new V2D();
            if (G2.intLL(l1, l2, out intersect) != 0)
            {
                return false;
            }
            // intersectがl1の内側なら
            var r1 = V2D.Dot(l1.v, intersect - l1.p1);
            var r2 = V2D.Dot(l2.v, intersect - l2.p1);
            if (r1 < -Tol)
            {
                return false;
            }
            if (r1 < Tol)
            {
                return false;
            }
            if (r1 > l1.Dist + Tol)
            {
                return false;
            }
            if (r1 > l1.Dist - Tol)
            {
                return false;
            }
            if (r2 < -Tol)
            {
                return false;
            }
            if (r2 < Tol)
            {
                return false;
            }
            if (r2 > l2.Dist + Tol)
            {
                return false;
            }
            if (r2 > l2.Dist - Tol)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists with fewer than two positions never cross. Only the first two positions of each
        /// list are used.
        /// </summary>
        public static bool IsGeomSimpleCrossing(IList<JDTFile.ItemBase.Position> line1, IList<JDTFile.ItemBase.Position> line2)
        {
            if (line1.Count() < 2)
            {
                return false;
            }
            if (line2.Count() < 2)
            {
                return false;
            }
            return IsGeomSimpleCrossing(line1[0], line1[1], line2[0], line2[1]);
        }

        // 線分が交差しているかどうか判定
        // 交差点まで考慮する
        public static (ELineCrossType, EInterferenceType, EInterferenceType, JDTFile.ItemBase.Position) IsGeomCrossing(CadYousoDB cadYousoDB, IList<JDTFile.ItemBase.Position> line1, IList<JDTFile.ItemBase.Position> line2)
        {
            if (line1.Count() < 2)
            {
                return (ELineCrossType.NONE, EInterferenceType.NONE, EInterferenceType.NONE, null);
            }
            if (line2.Count() < 2)
            {
                return (ELineCrossType.NONE, EInterferenceType.NONE, EInterferenceType.NONE, null);
            }
            var l1 = new ZPP(GEO.ToV2D(line1[0]), GEO.ToV2D(line1[1]));
            var l2 = new ZPP(GEO.ToV2D(line2[0]), GEO.ToV2D(line2[1]));
            V2D intersect = new V2D();
            if (G2.intLL(l1, l2, out intersect) != 0)
            {
                return (ELineCrossType.NONE, EInterferenceType.NONE, EInterferenceType.NONE, null);
            }

            // 交点をグリッドに吸着させる
            var gpos = GridIndex(cadYousoDB, ((float)intersect.x, (float)intersect.y));
            if (Math.Abs(gpos.x.posWorld - intersect.x) > 0.05 || Math.Abs(gpos.y.posWorld - intersect.y) > 0.05)
            {
                return (ELineCrossType.NONE, EInterferenceType.NONE, EInterferenceType.NONE, null);
            }

            var type = ELineCrossType.NONE;
            // Orientation is judged on grid indices: a segment counts as diagonal only when both
            // its x and y indices differ.
            var isDiaG1 = line1[0].x.idx != line1[1].x.idx && line1[0].y.idx != line1[1].y.idx;
            var isDiaG2 = line2[0].x.idx != line2[1].x.idx && line2[0].y.idx != line2[1].y.idx;
            if (!isDiaG1 && !isDiaG2) // どちらも直交線分の時
            {
                type = ELineCrossType.Orthogonal;
            }
            else if (isDiaG1 && !isDiaG2) // 線分１が斜め線分の時
            {
                type = ELineCrossType.Diagonal1;
            }
            else if (!isDiaG1 && isDiaG2) // 線分２が斜め線分の時
            {
                type = ELineCrossType.Diagonal2;
            }
            else // 両方斜め線分の時
            {
                // Both diagonal gives Diagonal1 | Diagonal2, which is 14, and keeps the Diagonal
                // bit set.
                type = ELineCrossType.Diagonal1 | ELineCrossType.Diagonal2;
            }

            var t1 = EInterferenceType.NONE;
            var t2 = EInterferenceType.NONE;
            var r1 = V2D.Dot(l1.v, intersect - l1.p1);
            var r2 = V2D.Dot(l2.v, intersect - l2.p1);
            if (r1 < -Tol)
            {
                t1 = EInterferenceType.SPex;
            }
            else if (r1 < Tol)
            {
                t1 = EInterferenceType.SP;
            }
            else if (r1 > l1.Dist + Tol)
            {
                t1 = EInterferenceType.EPex;
            }
            else if (r1 > l1.Dist - Tol)
            {
                t1 = EInterferenceType.EP;
            }
            else
            {
                t1 = EInterferenceType.MP;
            }
            if (r2 < -Tol)
            {
                t2 = EInterferenceType.SPex;
            }
            else if (r2 < Tol)
            {
                t2 = EInterferenceType.SP;
            }
            else if (r2 > l2.Dist + Tol)
            {
                t2 = EInterferenceType.EPex;
            }
            else if (r2 > l2.Dist - Tol)
            {
                t2 = EInterferenceType.EP;
            }
            else
            {
                t2 = EInterferenceType.MP;
            }

            return (type, t1, t2, gpos);
        }

        /// <summary>
        /// 線分１と線分２が重なるか判定
        /// </summary>
        /// <param name="lineP1"></param>
        /// <param name="lineP2"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool PreCheckOverLap(JDTFile.ItemBase.Position lineP1, JDTFile.ItemBase.Position lineP2, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            if (JDTFile.ItemBase.Position.Is斜め(lineP1, lineP2))
            {
                return false;
            }
            if (JDTFile.ItemBase.Position.Is斜め(lineTarget[0], lineTarget[1]))
            {
                return false;
            }
            if (JDTFile.ItemBase.Position.IsXAxis(lineP1, lineP2) != JDTFile.ItemBase.Position.IsXAxis(lineTarget[0], lineTarget[1]))
            {
                return false;
            }
            var isXAxis = JDTFile.ItemBase.Position.IsXAxis(lineP1, lineP2);
            if (isXAxis && lineP1.y.idx != lineTarget[0].y.idx)
            {
                return false;
            }
            if (!isXAxis && lineP1.x.idx != lineTarget[0].x.idx)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses only the first two positions of line.
        /// </summary>
        public static bool PreCheckOverLap(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            return PreCheckOverLap(line[0], line[1], lineTarget);

        }

        /// <summary>
        /// 重なる
        /// </summary>
        /// <param name="lineP1"></param>
        /// <param name="lineP2"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool IsOverLap(JDTFile.ItemBase.Position lineP1, JDTFile.ItemBase.Position lineP2, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            if (!PreCheckOverLap(lineP1, lineP2, lineTarget))
            {
                return false;
            }

            #region 相手から見る
            {
                ZPP l = GEO.ToLine(lineTarget[0], lineTarget[1]);
                double dt1 = l.PVPT(GEO.ToV2D(lineP1));
                double dt2 = l.PVPT(GEO.ToV2D(lineP2));
                if (dt1 <= Tol && dt2 <= Tol)
                {
                    return false;
                }
                // The measurements are flipped to distances from the target's end, so the same
                // at-or-below-Tol test covers the far side.
                dt1 = l.Dist - dt1;
                dt2 = l.Dist - dt2;
                if (dt1 <= Tol && dt2 <= Tol)
                {
                    return false;
                }
            }
            #endregion
            return true;
        }
        /// <summary>
        /// 重なる
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool IsOverLap(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            return IsOverLap(line[0], line[1], lineTarget);
        }
        /// <summary>
        /// 文字通り重なる
        /// 座標も同じであること
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool IsOverLapAndOverTail(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            return IsOverLap(line, lineTarget) && IsOverEnd(line, lineTarget);
        }


        /// <summary>
        /// 先端で触れている
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool IsTouchHead(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            if (!PreCheckOverLap(line, lineTarget))
            {
                return false;
            }

            #region 相手から見る
            {
                ZPP l = GEO.ToLine(lineTarget[0], lineTarget[1]);
                var dt1 = l.PVPT(GEO.ToV2D(line[0]));
                var dt2 = l.PVPT(GEO.ToV2D(line[1]));
                if (-Tol < dt1 && dt1 < Tol && dt2 < -Tol)
                {
                    return true;
                }
                if (-Tol < dt2 && dt2 < Tol && dt1 < -Tol)
                {
                    return true;
                }
            }
            #endregion
            return false;
        }

        /// <summary>
        /// 終端で触れている
        /// </summary>
        /// <param name="lineP1"></param>
        /// <param name="lineP2"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>

        public static bool IsTouchTail(JDTFile.ItemBase.Position lineP1, JDTFile.ItemBase.Position lineP2, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            if (!PreCheckOverLap(lineP1, lineP2, lineTarget))
            {
                return false;
            }

            #region 相手から見る
            {
                ZPP l = GEO.ToLine(lineTarget[1], lineTarget[0]);
                var dt1 = l.PVPT(GEO.ToV2D(lineP1));
                var dt2 = l.PVPT(GEO.ToV2D(lineP2));
                if (-Tol < dt1 && dt1 < Tol && dt2 < -Tol)
                {
                    return true;
                }
                if (-Tol < dt2 && dt2 < Tol && dt1 < -Tol)
                {
                    return true;
                }
            }
            #endregion
            return false;
        }
        public static bool IsTouchTail(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            return IsTouchTail(line[0], line[1], lineTarget);
        }
        /// <summary>
        /// 文字通り突っ込んでいる
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static bool IsOverEnd(IList<JDTFile.ItemBase.Position> line, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            ZPP l = GEO.ToLine(lineTarget[0], lineTarget[1]);
            var dt1 = l.PVPT(GEO.ToV2D(line[0]));
            var dt2 = l.PVPT(GEO.ToV2D(line[1]));
            return (dt1 > l.Dist || dt2 > l.Dist);
        }

        /// <summary>
        /// lineを基準にlineで区切る
        /// </summary>
        /// <param name="lineP1"></param>
        /// <param name="lineP2"></param>
        /// <param name="lineTarget"></param>
        /// <returns></returns>
        public static (bool, IList<JDTFile.ItemBase.Position>) CutLineByLine(JDTFile.ItemBase.Position lineP1, JDTFile.ItemBase.Position lineP2, IList<JDTFile.ItemBase.Position> lineTarget)
        {
            var cutPosList = new List<JDTFile.ItemBase.Position>();
            if (!Common.IsOverLap(lineP1, lineP2, lineTarget))
            {
                return (false, null);
            }

            ZPP l = GEO.ToLine(lineP1, lineP2);
            JDTFile.ItemBase.Position p1 = lineTarget[0];
            JDTFile.ItemBase.Position p2 = lineTarget[1];
            var dist1 = l.PVPT(GEO.ToV2D(p1));
            var dist2 = l.PVPT(GEO.ToV2D(p2));
            // The target's endpoints are ordered by their distance along the line, so p1 is always
            // the one nearer lineP1, whatever the target's own direction.
            if (dist1 > dist2)
            {
                (dist1, dist2) = (dist2, dist1);
                (p1, p2) = (p2, p1);
            }

            // The cases below depend on which ends stay uncovered. With both ends uncovered, two
            // pieces remain. With only the start uncovered, lineP1–p1 remains. With only the end
            // uncovered, p2–lineP2 remains.
            if (dist1 > Tol && dist2 < l.Dist - Tol)
            {
                cutPosList.Add(lineP1);
                cutPosList.Add(p1);
                cutPosList.Add(p2);
                cutPosList.Add(lineP2);
            }
            else if (dist1 > Tol)
            {
                cutPosList.Add(lineP1);
                cutPosList.Add(p1);
            }
            else if (dist2 < l.Dist - Tol)
            {
                cutPosList.Add(p2);
                cutPosList.Add(lineP2);
            }

            return (true, cutPosList);
        }

        /// <summary>
        /// 終端で触れている線分を取り除く
        /// </summary>
        /// <param name="linesA"></param>
        /// <param name="linesB"></param>
        /// <returns></returns>
        public static IList<JDTFile.ItemBase.Position> Remove先端(IList<JDTFile.ItemBase.Position> linesA, IEnumerable<IList<JDTFile.ItemBase.Position>> linesB)
        {
            var result = new List<JDTFile.ItemBase.Position>(linesA);

            var isChanged = true;
            while (isChanged)
            {
                isChanged = false;
                for (int i = 0; i < result.Count / 2; i++)
                {
                    if (isChanged)
                    {
                        break;
                    }
                    foreach (var poly in linesB)
                    {
                        if (isChanged)
                        {
                            break;
                        }
                        if (Common.IsTouchTail(result[i * 2 + 0], result[i * 2 + 1], poly))
                        {
                            // Removing at the same index twice drops both points of the pair,
                            // because the second point shifts into that index.
                            result.RemoveAt(i * 2);
                            result.RemoveAt(i * 2);
                            isChanged = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Repeatedly cuts the first pair in the flat list that overlaps any line in linesB. The
        /// pair is replaced by CutLineByLine's pieces, and the scan restarts. The new pieces are
        /// appended at the end, so the output order does not follow position along the original
        /// line. The flag reports whether any cut happened.
        /// </summary>
        public static (bool, IList<JDTFile.ItemBase.Position>) LineSplitByOverlappingLines(IList<JDTFile.ItemBase.Position> linesA, IEnumerable<IList<JDTFile.ItemBase.Position>> linesB)
        {
            bool isChanged = false;
            var result = new List<JDTFile.ItemBase.Position>(linesA);

            var isChanged2 = true;
            while (isChanged2)
            {
                isChanged2 = false;

                for (int i = 0; i < result.Count / 2; i++)
                {
                    if (isChanged2)
                    {
                        break;
                    }
                    foreach (var poly in linesB)
                    {
                        var res = Common.CutLineByLine(result[i * 2 + 0], result[i * 2 + 1], poly);
                        if (res.Item1)
                        {
                            result.RemoveAt(i * 2);
                            result.RemoveAt(i * 2);
                            result.AddRange(res.Item2);
                            isChanged2 = isChanged = true;
                            break;
                        }
                    }
                }
            }
            return (isChanged, result);
        }

        /// <summary>
        /// Cuts segment linesA[0]–linesA[1] at every point lying strictly inside it. Points at or
        /// near the ends, or off the line, are ignored. Cut points are sorted by squared distance
        /// from the start. For example, with a line from (0,0) to (10,0) and points (7,0) and
        /// (3,0), the result is (0,0),(3,0),(3,0),(7,0),(7,0),(10,0), which is three pairs. A
        /// duplicated point produces a zero-length pair.
        /// </summary>
        public static (bool, IList<JDTFile.ItemBase.Position>) LineSplitByPoints(CadYousoDB cadYousoDB, IList<JDTFile.ItemBase.Position> linesA, IEnumerable<JDTFile.ItemBase.Position> pointsB)
        {
            bool isChanged = false;
            var result = new List<JDTFile.ItemBase.Position>(linesA);

                // pointsB is re-filtered lazily, so Any and the later Select each run
                // GetInterference again.
                pointsB = pointsB.Where(a => GetInterference(cadYousoDB, a, linesA[0], linesA[1]) == EInterferenceType.MP);

                // With no qualifying points, the result stays a copy of linesA and the flag is
                // false.
                if (pointsB.Any())
                {
                    var cutPointList = pointsB.Select(a => new { d = GEO.SqureDistance(linesA[0], a), p = a }).OrderBy(a => a.d).ToList();
                    result.Clear();
                    result.Add(linesA[0]);
                    foreach (var p in cutPointList)
                    {
                        result.Add(p.p);
                        result.Add(p.p);
                    }
                    result.Add(linesA[1]);

                    isChanged = true;
                }
            return (isChanged, result);
        }
        /// <summary>
        /// Splits lineA at grid-snapped crossings where lineA is hit in its middle and the other
        /// line is touched. Each crossing point appears twice, so consecutive pairs form the
        /// pieces, ordered by squared distance from lineA[0].
        /// </summary>
        public static (bool, IList<JDTFile.ItemBase.Position>) LineSplitByCrossingLines(CadYousoDB cadYousoDB, IList<JDTFile.ItemBase.Position> lineA, IEnumerable<IList<JDTFile.ItemBase.Position>> linesB, bool fCutByEndPointS, bool fCutByEndPointE)
        {
            bool isChanged = false;
            var result = new List<JDTFile.ItemBase.Position>(lineA);

            // The filter keeps crossings that are mid-span on lineA, and that are SP, EP or MP on
            // the other line. Crossings on either extension are dropped.
            var crosses = linesB.Select(a => IsGeomCrossing(cadYousoDB, lineA, a))
                                    .Where(a => IsTouchMP(a.Item2) && IsTouch(a.Item3));

            // The two flags decide whether a crossing line that only starts or ends on lineA,
            // forming a T-junction, is also allowed to cut it.
            if (!fCutByEndPointS)
            {
                crosses = crosses.Where(a => a.Item3 != EInterferenceType.SP);
            }
            if (!fCutByEndPointE)
            {
                crosses = crosses.Where(a => a.Item3 != EInterferenceType.EP);
            }

            if (crosses.Any())
            {
                var cutPointList = crosses.Select(a => new { d = GEO.SqureDistance(lineA[0], a.Item4), p = a }).OrderBy(a => a.d).ToList();
                result.Clear();
                result.Add(lineA[0]);
                foreach (var p in cutPointList)
                {
                    result.Add(p.p.Item4);
                    result.Add(p.p.Item4);
                }
                result.Add(lineA[1]);

                isChanged = true;
            }
            return (isChanged, result);
        }
        /// <summary>
        /// 床のgrid座標に吸着させる
        /// </summary>
        /// <param name="cadYousoDB"></param>
        /// <param name="posWorld"></param>
        /// <returns></returns>
        public static JDTFile.ItemBase.Position GridIndex(CadYousoDB cadYousoDB, (float, float) posWorld)
        {
            var pos_x = GridIndex(cadYousoDB.GridX, posWorld.Item1);
            var pos_y = GridIndex(cadYousoDB.GridY, posWorld.Item2);
            var pos = new JDTFile.ItemBase.Position(pos_x, pos_y);
            return pos;
        }
        /// <summary>
        /// gridのindex座標に吸着させる
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="posWorld"></param>
        /// <returns></returns>
        public static GRID GridIndex(IList<GRID> grid, float posWorld)
        {
            int idx = 0;
            if (posWorld > 0)
            {
                if (posWorld >= grid.Last().posWorld)
                {
                    return grid.Last();
                }
                // The search relies on grid being non-empty and on each entry's Pitch reaching the
                // next entry. The chosen edge idx+1 is then a valid index, because values at or
                // past the last entry have already returned.
                var item = grid.Select((a, idx_) => new { item = a, idx = idx_ }).First(a => posWorld >= a.item.posWorld - Tol && posWorld < (a.item.posWorld + a.item.Pitch));
                var dist_l = posWorld - item.item.posWorld;
                var dist_r = item.item.posWorld + item.item.Pitch - posWorld;
                if (dist_l < dist_r)
                {
                    idx = item.idx + 0;
                }
                else
                {
                    idx = item.idx + 1;
                }
                
            }
            return grid[idx];
        }

        /// <summary>
        /// Enumerates the beams on the floor that satisfy isMatch. The named wrappers below each
        /// pass one of the Is predicates above.
        /// </summary>
        public static IEnumerable<DrawItemBase> Enum梁(CadYousoDB cadYousoDB, FloorDef floor, Func<DrawItemBase, bool> isMatch)
        {
            return cadYousoDB.EnumYouso(floor, typeof(CadYousoHARI)).Where(a => isMatch(a));
        }
        public static IEnumerable<DrawItemBase> Enum梁_一般梁(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is一般梁);
        }
        public static IEnumerable<DrawItemBase> Enum梁_小梁(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is小梁);
        }
        public static IEnumerable<DrawItemBase> Enum梁_丸太(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is丸太);
        }
        /// <summary>
        /// The two queries are simply concatenated, so a beam flagged both はね出し and 片持ち appears
        /// twice.
        /// </summary>
        public static IEnumerable<DrawItemBase> Enum梁_はね出し_片持ち(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁_はね出し(cadYousoDB, floor).Concat(Enum梁_片持ち(cadYousoDB, floor));
        }

        public static IEnumerable<DrawItemBase> Enum梁_はね出し(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Isはね出し);
        }
        public static IEnumerable<DrawItemBase> Enum梁_片持ち(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is片持ち);
        }
        public static IEnumerable<DrawItemBase> Enum梁_土台(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is土台);
        }
        public static IEnumerable<DrawItemBase> Enum梁_小屋梁(CadYousoDB cadYousoDB, FloorDef floor)
        {
            return Enum梁(cadYousoDB, floor, Is小屋梁);
        }

        /// <summary>
        /// Bit values are meant to be combined. Diagonal1 is 6 and Diagonal2 is 10, and both
        /// together give 14. Any diagonal case therefore has the Diagonal bit (2) set, while
        /// Orthogonal is 1.
        /// </summary>
        public enum ELineCrossType
        {
            NONE,
            Orthogonal = 1,                 // 直交
            Diagonal = 2,                   // 斜め
            Diagonal1 = Diagonal | 4,       // 線分1が斜め線分
            Diagonal2 = Diagonal | 8,       // 線分2が斜め線分
        }
    }


}
