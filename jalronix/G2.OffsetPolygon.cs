/*
 * Samples ellipses and arcs into vertex lists and offsets polygon vertices one-to-one by
 * intersecting shifted neighbouring edges. Pgen smooths point sequences by inserting points until
 * Pgen_CalcInnerP rejects every gap. pol subtracts cut areas one at a time with cutAA and splits a
 * piece along a vertical line when a negatively oriented result appears. It then reduces pieces to
 * four points or fewer, re-merges split halves with polX_RejoinPol and cuts quadrilaterals into
 * triangles with polX_Decomp3. prodAA builds the intersection of two areas from edge segments; it
 * and pol both increment the static s_NumCall counters, which the _Start methods reset and the
 * _End methods copy out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalronix
{
    /// <summary>
    /// 2次元線形コード
    /// </summary>
    public sealed partial class G2
    {
        /******************************************************************/
        /// <summary>
        /// 楕円を分割
        /// </summary>
        /// <param name="pc">中心点座標</param>
        /// <param name="vx">x軸の方向を表すベクトル</param>
        /// <param name="vy">y軸の方向を表すベクトル</param>
        /// <param name="rx">x方向の半径</param>
        /// <param name="ry">y方向の半径</param>
        /// <param name="rad">vxの角度</param>
        /// <param name="div">分割数</param>
        public static XV2D divEllipse(CG.V2D pc, CG.V2D vx, CG.V2D vy,
                                      double rx, double ry, double rad, int div)
        {
            // Radii under 0.1 in magnitude give no point list at all, so callers must handle a
            // null result rather than an empty one.
            if (Math.Abs(rx) < 0.1 || Math.Abs(ry) < 0.1)
            {
                return null;
            }
            // At least three steps are taken whatever div is, so div of 0, 1 or 2 still yields a
            // three-step outline.
            int num = Math.Max(div, 3);

            // rad is the angle advanced per step, not a total sweep. Its cosine and sine are
            // computed once, and each new point comes from rotating the previous (cos, sin) pair,
            // so there is no trig call per vertex.
            double dc = Math.Cos(rad);
            double ds = Math.Sin(rad);

            // Sampling starts at angle 0, so the first point is (rx, 0) in the ellipse's own
            // frame.
            double costemp = 0;
            double sintemp;
            double cosMethod = Math.Cos(costemp);
            double sinMethod = Math.Sin(costemp);

            CG.V2D vx1a;
            vx1a = xy(rx * cosMethod, ry * sinMethod);
            XV2D xv = new XV2D();
            xv.Add(vx1a);
            for (int i = 1; i < num; i++)
            {
                // Angle-addition step: sintemp briefly holds the new cosine so that the old cosine
                // is still available for the new sine. Example with rad = π/2 starting from (1,
                // 0): the new pair is (0, 1), giving the local point (0, ry).
                sintemp = cosMethod * dc - sinMethod * ds;
                sinMethod = sinMethod * dc + cosMethod * ds;
                cosMethod = sintemp;
                vx1a = xy(rx * cosMethod, ry * sinMethod);
                xv.Add(vx1a);
            }
            // The first point is appended again so the outline is closed, and num steps give num +
            // 1 entries. With div = 4 and rad = π/2 the list is (rx,0), (0,ry), (-rx,0), (0,-ry),
            // (rx,0).
            vx1a = xv[0];
            xv.Add(vx1a);

            double xn, yn;
            for (int i = 0; i < xv.Count; i++)
            {
                // Each local point goes through pvp against the origin and the unit x direction.
                // The two values it yields are handed to pvtd with pc and vx to give the final
                // coordinates, and entries are replaced in place.
                pvp(xy(0.0, 0.0), xy(1.0, 0.0), xv[i], out xn, out yn);
                xv[i] = pvtd(pc, vx, xn, yn);
            }
            return xv;
        }
        /******************************************************************/
        /// <summary>
        /// 円の一部分を分割
        /// </summary>
        /// <param name="pc">中心座標</param>
        /// <param name="radius">x軸、y軸方向の半径</param>
        /// <param name="rotate">円の回転角度</param>
        /// <param name="startAngle">開始角度</param>
        /// <param name="endAngle">終了角度</param>
        /// <param name="div">分割数</param>
        public static XV2D divEllipse(CG.V2D pc, CG.V2D radius, double rotate,
                                      double startAngle, double endAngle,
                                      int div)
        {
            // Same 0.1 radius guard as the full ellipse: if either radius is too small, null is
            // returned.
            if (Math.Abs(radius.x) < 0.1 || Math.Abs(radius.y) < 0.1)
            {
                return null;
            }

            double sTotal = endAngle - startAngle;
            int num = Math.Max(div, 3);

            // The sweep endAngle - startAngle is split into num equal steps, and a negative sweep
            // walks the other way. Example: startAngle 0, endAngle π and div 2 give num 3 and a
            // step of π/3.
            double sTau = sTotal / num;

            double dc = Math.Cos(sTau);
            double ds = Math.Sin(sTau);

            // Unlike the full ellipse, sampling starts at startAngle, so the first local point is
            // (radius.x cos start, radius.y sin start).
            double costemp = startAngle;
            double sintemp;
            double cosMethod = Math.Cos(costemp);
            double sinMethod = Math.Sin(costemp);

            CG.V2D vx1a;
            vx1a = xy(radius.x * cosMethod, radius.y * sinMethod);

            XV2D xv = new XV2D();
            xv.Add(vx1a);
            // The loop runs num times, giving num + 1 points from startAngle to endAngle. The π
            // example yields points at 0, π/3, 2π/3 and π. The last point is reached by repeated
            // rotation, so it carries accumulated rounding. No closing point is added.
            for (int i = 1; i <= num; i++)
            {
                sintemp = cosMethod * dc - sinMethod * ds;
                sinMethod = sinMethod * dc + cosMethod * ds;
                cosMethod = sintemp;
                vx1a = xy(radius.x * cosMethod, radius.y * sinMethod);
                xv.Add(vx1a);
            }

            // XY座標を求める
            CG.V2D vx = new CG.V2D(Math.Cos(rotate), Math.Sin(rotate));
            // vx is the unit direction of rotate, and pvtd maps each local (x, y) through pc and
            // that direction to give the final coordinates.
            for (int i = 0; i < xv.Count; i++)
            {
                xv[i] = pvtd(pc, vx, xv[i].x, xv[i].y);
            }
            return xv;
        }
        /******************************************************************/
        /// <summary>
        /// 円の一部分を分割　中心、スタート座標、半径が与えられる
        /// </summary>
        /// <param name="pc">中心座標</param>
        /// <param name="r">半径</param>
        /// <param name="srad">スタート角度</param>
        /// <param name="rotrad">回転角度</param>
        /// <param name="rTol">トレランス</param>
        /// <param name="iAdd">中心座標の要否</param>
        public static XAR2D divArc(CG.V2D pc, double r, double srad, double rotrad,
                                   double rTol, int iAdd = 0)
        {
            XAR2D ka = new XAR2D();
            int i;
            double rTau, dint;
            // divNumArc chooses the segment count from r, the sweep and rTol. Each point is then
            // computed directly from its own angle, so no rounding drift builds up along the arc.
            int num = divNumArc(r, rotrad, rTol);

            rTau = rotrad / num;
            // num segments need num + 1 points, the last one at srad + rotrad. Example: num 4,
            // srad 0 and rotrad π give angles 0, π/4, π/2, 3π/4 and π.
            for (i = 0; i < num + 1; i++)
            {
                dint = srad + i * rTau;
                ka.Add(new CG.V2D(pc.X + r * Math.Cos(dint), pc.Y + r * Math.Sin(dint)));
            }
            // With iAdd 1 the centre is appended after the last arc point, so the list outlines a
            // sector; any other value leaves the bare arc.
            if (iAdd == 1)
            {
                ka.Add(pc);
            }
            return ka;
        }
        /******************************************************************/
        /// <summary>
        /// 角根点を１対１にオフセットした座標を求める
        /// </summary>
        /// <param name="ap">元座標（閉じていない）</param>
        /// <param name="rOff">オフセット幅（ハイが外側）</param>
        /// <param name="bp">オフセット後座標</param>
        public static void offAcst(XV2D ap, double rOff, XV2D bp)
        {
            CG.V2D im1p1, im1p2, ip1p1, ip1p2;
            CG.V2D pp;
            int iM1, iP1;
            // Each vertex i is replaced by the crossing of its two adjoining edges after both are
            // shifted: the edge from Prev(i) to i and the edge from i to Next(i). The output has
            // as many points as the input, and bp is written by index, so it must already hold at
            // least ap.Count entries.
            for (int i = 0; i < ap.Count; i++)
            {
                iM1 = ap.Prev(i);
                iP1 = ap.Next(i);
                // offPP treats a positive width as inward, so the width is negated here to make a
                // positive rOff push outward.
                offPP(ap[iM1], ap[i], -rOff, out im1p1, out im1p2);
                offPP(ap[i], ap[iP1], -rOff, out ip1p1, out ip1p2);
                // When intPP returns nonzero, as for collinear neighbouring edges whose shifted
                // copies never cross, the shifted end of the incoming edge is used instead. On a
                // straight run that is the vertex moved sideways.
                if (intPP(im1p1, im1p2, ip1p1, ip1p2, out pp) != 0)
                {
                    pp = im1p2;
                }
                bp[i] = pp;
            }
        }
        /******************************************************************/
        /// <summary>
        /// 角根点を１対１にオフセットした座標を求め格納
        /// </summary>
        /// <param name="area2D">元面データ</param>
        /// <param name="rOff">オフセット幅（ハイが外側）</param>
        public static XAR2D offAcst(XAR2D area2D, double rOff)
        {
            XAR2D barea2D;

            // The input area is left as it was: a copy is made and its point list overwritten with
            // the offset vertices. UpdateArea is called afterwards so that whatever the copy
            // derives from its points follows the moved vertices.
            barea2D = area2D.Copy();
            offAcst(area2D.Ap, rOff, barea2D.Ap);
            barea2D.UpdateArea();
            return barea2D;
        }
        /******************************************************************/
        /// <summary>
        /// 角根点を１対１にオフセットした座標を求める
        /// </summary>
        /// <param name="ap">元座標（閉じていない）</param>
        /// <param name="rOff">オフセット幅（ハイが外側）</param>
        /// <param name="bp">オフセット後座標</param>
        public static void offAvar(XAR2D ap, List<double> rOff, XV2D bp)
        {
            CG.V2D im1p1, im1p2, ip1p1, ip1p2;
            CG.V2D pp;
            int iM1, iP1;
            // rOff holds one width per edge, where rOff[k] belongs to the edge from vertex k to
            // Next(k); it must have at least ap.Num entries.
            for (int i = 0; i < ap.Num; i++)
            {
                iM1 = ap.Prev(i);
                iP1 = ap.Next(i);
                // The incoming edge takes the width of its start vertex iM1 and the outgoing edge
                // the width of i, so the two edges meeting at a vertex may shift by different
                // amounts.
                offPP(ap[iM1], ap[i], -rOff[iM1], out im1p1, out im1p2);
                offPP(ap[i], ap[iP1], -rOff[i], out ip1p1, out ip1p2);
                if (intPP(im1p1, im1p2, ip1p1, ip1p2, out pp) != 0)
                {
                    pp = im1p2;
                }
                bp[i] = pp;
            }
        }
        /******************************************************************/
        /// <summary>
        /// 角根点を１対１にオフセットした座標を求め格納
        /// </summary>
        /// <param name="area2D">元面データ</param>
        /// <param name="rOff">オフセット幅（ハイが外側）</param>
        public static XAR2D offAvar(XAR2D area2D, List<double> rOff)
        {
            XAR2D barea2D;

            // Same copy-then-overwrite pattern as the uniform offAcst, but with per-edge widths.
            barea2D = area2D.Copy();
            offAvar(area2D, rOff, barea2D.Ap);
            barea2D.UpdateArea();
            return barea2D;
        }
        /******************************************************************/
        /// <summary>
        /// 角根点を１対１にオフセットした座標を求め格納
        /// </summary>
        /// <param name="area2D">元面データ</param>
        /// <param name="rOff">オフセット幅（ハイが外側）</param>
        public static void offAvarX(XAR2D ap, List<double> rOff, XAR2D area2D)
        {
            CG.V2D im1p1, im1p2, ip1p1, ip1p2;
            CG.V2D pp;
            int iM1, iP1;

            // Unlike offAvar, the result is built by appending to an emptied area2D, so it can
            // hold more points than ap.
            area2D.Init();
            for (int i = 0; i < ap.Num; i++)
            {
                iM1 = ap.Prev(i);
                iP1 = ap.Next(i);
                offPP(ap[iM1], ap[i], -rOff[iM1], out im1p1, out im1p2);
                offPP(ap[i], ap[iP1], -rOff[i], out ip1p1, out ip1p2);
                // When the shifted edges do not intersect, the incoming edge's shifted end is
                // added. If the two widths also differ by more than 0.1, the outgoing edge's
                // shifted start is added as well, so a step appears where parallel edges shift by
                // different amounts. Example: collinear edges with widths 1 and 3 give one point
                // on each shifted line.
                if (intPP(im1p1, im1p2, ip1p1, ip1p2, out pp) != 0)
                {
                    area2D.Add(im1p2);
                    if (Math.Abs(rOff[iM1] - rOff[i]) > 0.1)
                    {
                        area2D.Add(ip1p1);
                    }
                }
                else
                {
                    area2D.Add(pp);
                }
            }
        }
        /******************************************************************/
        /// <summary>
        /// ２点を指定幅だけ平行にオフセットする
        /// </summary>
        /// <param name="p1">１点目座標</param>
        /// <param name="p2">２点目座標</param>
        /// <param name="rOff">オフセット幅(+で内側)</param>
        /// <param name="pp1">変更後の１点目座標を返す</param>
        /// <param name="pp2">変更後の２点目座標を返す</param>
        public static void offPP(CG.V2D p1, CG.V2D p2, double rOff, out CG.V2D pp1, out CG.V2D pp2)
        {
            CG.V2D vec;
            // Both ends are moved by the same pvd call with the direction from p1 to p2, so each
            // end receives the same shift relative to that direction.
            vec = ppv(p1, p2);
            pp1 = pvd(p1, vec, rOff);
            pp2 = pvd(p2, vec, rOff);
        }
        /******************************************************************/
        /// <summary>
        /// 点汎用関数		点列に滑らかさを持たせた点列を生成する	2002/12/18
        /// </summary>
        /// <param name="ap">元の点列</param>
        /// <param name="rTol">トレランス　２点が接近判定に使用</param>
        /// <param name="xpp">生成された点列（始点と終点は同じだが、点は２点必要）</param>
        public static void Pgen(XV2D ap, double rTol, XV2D xpp)
        {
            int im;
            XV2D xv, pointVecs;

            xv = new XV2D(100);
            pointVecs = new XV2D(100);
            xpp.Clear();

            // With fewer than three points there is no triple to fit a curve through, so the input
            // is copied unchanged.
            if (ap.Count < 3)
            {
                for (int i = 0; i < ap.Count; i++)
                {
                    xpp.Add(ap[i]);
                }
                return;
            }

            // 配列 pはXや配列へのコピーをしてから使用する
            for (int i = 0; i < ap.Count; i++)
            {
                // Work is done on the copy xv, so ap itself is never modified; xpp receives each
                // pass's output.
                xv.Add(ap[i]);
            }

            // Each pass recomputes one direction per point, then asks Pgen_CalcInnerP, for every
            // neighbouring pair, for a point to insert between them. Passes repeat until one
            // inserts nothing, so the loop ends only once every gap has been rejected.
            do
            {
                xpp.Clear();
                Pgen_GetPointVec(xv, pointVecs);
                im = 0;
                for (int i = 0; i < xv.Count; i++)
                {
                    xpp.Add(xv[i]);
                    // The last point has no successor, so it is copied and the pair test is
                    // skipped.
                    if (i == xv.Count - 1) break;
                    CG.V2D po;
                    if (Pgen_CalcInnerP(xv[i], xv[i + 1], pointVecs[i],
                                        pointVecs[i + 1], rTol, out po) == 0)
                    {
                        xpp.Add(po);
                        im = 1;
                    }
                }
                // im stays 0 only when the pass inserted nothing, which is the loop's only exit.
                // Otherwise the refined list becomes the input of the next pass; a pass on n
                // points yields at most 2n - 1.
                if (im == 0) break;
                xv.Clear();
                for (int i = 0; i < xpp.Count; i++)
                {
                    xv.Add(xpp[i]);
                }
            } while (true);
        }
        /******************************************************************/
        /// <summary>
        /// 点汎用関数		Pgen対象点を延長して接弾する	2006.2.1
        /// </summary>
        /// <param name="xpp">XV2Dの配列</param>
        /// <param name="ap">点配列</param>
        public static void Pgen_ExtendTanbu(XV2D xpp, XV2D ap)
        {
            List<ZTT> xTT = new List<ZTT>(2);
            // The bounding box of ap is computed once and passed to both relAPI calls.
            I2D rBox = box_SetArea(ap);

            int? it1 = null;
            int? it2 = null;
            // When relAPI returns 0 for the first point, a line from xpp[0] toward xpp[1] is
            // intersected with ap. Only when hidAL reports exactly one hit is the first point
            // moved there, using the hit's t2 on that line. xpp needs at least two points.
            if (relAPI(ap, rBox, xpp[0], ref it1, ref it2) == 0)
            {
                ZPP lp = new ZPP(xpp[0], xpp[1]);
                hidAL(ap, lp, xTT);
                if (xTT.Count == 1)
                {
                    xpp[0] = lp.PVT(xTT[0].t2);
                }
            }

            // The same is done at the other end with the line from the last point toward the one
            // before it. it1 and it2 carry over from the first test, and the same xTT list is
            // handed to hidAL again.
            if (relAPI(ap, rBox, xpp.Last(), ref it1, ref it2) == 0)
            {
                ZPP lp = new ZPP(xpp.Last(), xpp[xpp.Count - 2]);
                hidAL(ap, lp, xTT);
                if (xTT.Count == 1)
                {
                    xpp[xpp.Count - 1] = lp.PVT(xTT[0].t2);
                }
            }
        }
        /******************************************************************/
        /// <summary>
        /// 点汎用関数		法線ベクトルをもつ点列をＸ昇順に分解する	2006.2.5
        /// </summary>
        /// <param name="apn"></param>
        /// <param name="xmin"></param>
        /// <param name="xmax"></param>
        /// <param name="rTol"></param>
        /// <param name="xpp"></param>
        public static void Pgen_SortHokan(XV2D apK, double xmin, double xmax, double rTol, XV2D xpp)
        {
            List<double> xpw = new List<double>(apK.Count + 1);
            List<int> iwpw = new List<int>(apK.Count + 1);
            XV2D xwpw = new XV2D(apK.Count + 1);

            for (int i = 0; i < apK.Count; i++)
            {
                xpw.Add(apK[i].x);
            }
            // sortFx fills iwpw with an index order over the x values, and the loop below walks
            // apK in that order without reordering apK itself.
            sortFx(xpw, iwpw);

            // x0 starts at 1E+20 so the first visited point is always kept. Later points whose x
            // lies within rTol of the last kept x are dropped. Example with rTol 0.001: x values
            // 0, 0.0005 and 1 keep 0 and 1.
            double x0 = 1E+20;
            for (int i = 0; i < apK.Count; i++)
            {
                int m = iwpw[i];
                if (Math.Abs(apK[m].x - x0) < rTol) continue;

                x0 = apK[m].x;
                xwpw.Add(apK[m]);
            }

            // The filtered points are smoothed by Pgen, whose result replaces the contents of xpp.
            Pgen(xwpw, rTol, xpp);

            if (xpp.Count > 1)
            {
                // When the smoothed curve begins right of xmin, its first point is replaced by the
                // crossing of the line through the first two points with the vertical line x =
                // xmin. That line is built from (xmin, 0) and (xmin, 100).
                if (xpp[0].x > xmin)
                {
                    CG.V2D p0;
                    intPP(xpp[0], xpp[1], xy(xmin, 0), xy(xmin, 100), out p0);
                    xpp[0] = p0;
                }
                // In the same way, a curve ending left of xmax has its last point moved along the
                // last segment's line to x = xmax.
                if (xpp.Last().x < xmax)
                {
                    CG.V2D p0;
                    intPP(xpp[xpp.Count - 1], xpp[xpp.Count - 2],
                          xy(xmax, 0), xy(xmax, 100), out p0);
                    xpp[xpp.Count - 1] = p0;
                }
            }
        }
        /******************************************************************/
        /// <summary>
        /// 点汎用関数		Pgen用の内部関数	2006.2.1
        /// </summary>
        /// <remarks>
        /// ap、xvは自分でpush backしておいて、呼ばれるときは同数であること
        /// </remarks>
        private static void Pgen_GetPointVec(XV2D ap, XV2D xv)
        {
            int n, i;
            // n is the number of consecutive point triples; each triple (i, i+1, i+2) supplies
            // directions for its points. xv is first filled with one default vector per point so
            // it can be written by index.
            n = ap.Count - 2;
            xv.Clear();
            for (i = 0; i < ap.Count; i++)
            {
                xv.Add(new CG.V2D());
            }
            CG.V2D p0;
            for (i = 0; i < n; i++)
            {
                CG.V2D p1, p2, pcw, pccw;
                p1 = ppv(ap[i], ap[i + 1]);
                p2 = ppv(ap[i + 1], ap[i + 2]);
                // ln1 and ln2 run from the midpoints of the two edges along ccw of each edge
                // direction. If ccw turns a vector a quarter turn, these are perpendicular
                // bisectors and p0 is the centre of the circle through the three points.
                ZPV ln1 = new ZPV(ppm(ap[i], ap[i + 1]), ccw(p1));
                ZPV ln2 = new ZPV(ppm(ap[i + 1], ap[i + 2]), ccw(p2));
                // Nonzero from intLL means the lines do not cross, as for three collinear points,
                // and the edge directions then stand in. The first triple sets points 0 and 1 from
                // the first edge, the last triple sets the final two points from the second edge,
                // and a middle triple sets only point i+1. With a single triple both end branches
                // run.
                if (intLL(ln1, ln2, out p0) != 0)
                {
                    if (i == 0)
                    {
                        xv[i] = p0 = xv[i + 1] = p1;
                    }
                    if (i == n - 1)
                    {
                        xv[i + 1] = p0 = xv[i + 2] = p2;
                    }
                    if (i != 0 && (i != n - 1))
                    {
                        xv[i + 1] = p1;
                    }
                    continue;
                }
                // Otherwise the direction at each of the three points is cw applied to the vector
                // from p0 to that point.
                pcw = cw(ppv(p0, ap[i]));
                pccw = cw(ppv(p0, ap[i + 1]));
                var q = cw(ppv(p0, ap[i + 2]));
                // Each direction is flipped when it opposes the edge it belongs to: the first two
                // are checked against p1 and the third against p2. This keeps every direction
                // running from the first point toward the last.
                if (dot(pcw, p1) < 0)
                {
                    pcw = inv(pcw);
                }
                if (dot(pccw, p1) < 0)
                {
                    pccw = inv(pccw);
                }
                if (dot(q, p2) < 0)
                {
                    q = inv(q);
                }
                // Each interior point i+1 is written by exactly one triple, and the first and last
                // points only by the first and last triples, so no direction is overwritten.
                if (i == 0)
                {
                    xv[i] = pcw;
                    xv[i + 1] = pccw;
                }
                if (i == n - 1)
                {
                    xv[i + 1] = pccw;
                    xv[i + 2] = q;
                }
                if (i != 0 && (i != n - 1))
                {
                    xv[i + 1] = pccw;
                }
            }
        }
        /******************************************************************/
        /// <summary>
        /// 点汎用関数		Pgen用の内部関数	2006.2.1
        /// </summary>
        /// <remarks>
        /// rTolは角度のトレランス
        /// </remarks>
        private static int Pgen_CalcInnerP(CG.V2D p1, CG.V2D p2, CG.V2D v1, CG.V2D v2,
                                           double rTol, out CG.V2D pc)
        {
            double a, q;
            int st;
            ZPP lp1 = new ZPP(p1, p2);

            // The chord direction is crossed with both end directions. A product of zero or more
            // means both lie on the same side of the chord, or one runs along it, as on a straight
            // stretch or an S-bend, and no point is inserted.
            if (crs(lp1.v, v1) * crs(lp1.v, v2) >= 0)
            {
                pc = new CG.V2D();
                return -1;
            }

            // vf is the chord direction pointed the same way as v1, so that the sums below do not
            // cancel.
            CG.V2D vf = lp1.v;
            if (dot(lp1.v, v1) < 0)
            {
                vf = inv(lp1.v);
            }

            CG.V2D v1a, v2a;
            // v1a bisects the chord and the start direction, and v2a the chord and the end
            // direction. Lines from p1 and p2 along these meet at the candidate point pc.
            v1a = uni(add(vf, v1));
            v2a = uni(add(vf, v2));

            ZPV lp2, lp3;
            lp2 = new ZPV(p1, v1a);
            lp3 = new ZPV(p2, v2a);
            // -1 is returned whenever a candidate is rejected, and Pgen then ignores pc.
            st = intLL(lp2, lp3, out pc);
            if (st != 0)
            {
                return -1;
            }

            // PVP splits pc relative to the chord into a and q, which the two checks below use.
            lp1.PVP(pc, out a, out q);

            // p1 p2 中点に張り出したら、ダメ　2009.7.10
            if (lp1.交点が境界点も含めて外部に存在する(a, 0.1))
            {
                // A candidate for which the chord's test on a with tolerance 0.1 is true is
                // rejected.
                return -1;
            }

            // p1 p2 が重なった時ダメ  2009.7.10
            if (Math.Abs(q) < rTol)
            {
                // A candidate whose q is below rTol in magnitude is rejected; this check lets
                // Pgen's loop end once new points would land within rTol of their chords.
                return -1;
            }

            // 0 means pc is accepted and is to be inserted between p1 and p2.
            return 0;
        }
        /******************************************************************/
        /// <summary>
        /// 点操作	   被覆され元面積が指定された面を元面を切り欠き、切り欠いた残りの面を
        ///            複数の３角形ポリゴンに分解し、返す
        ///            ジュエリーボックス等に使用
		///            面積減じる法で処理スピードも少し速い
        /// </summary>
        /// <param name="area2D">元面</param>
        /// <param name="CutList">切り欠き元面のリスト</param>
        /// <param name="maxP"></param>
        /// <param name="PolList">３角形ポリゴンリストを返す</param>
        /// <remarks>
        /// CutListは左右回転あり
        /// Ｘ座標に垂直な直線を引き、半分に切る（処理上、非常に精度が必要。浮動小数点以下10桁以上）
        /// </remarks>
        public static void pol(XAR2D area2D, XAL2D CutList, int maxP, XAL2D PolList)
        {
            int ii;

            XAR2D barea = new XAR2D(4);
            List<double> xcutdw = new List<double>(20);
            XAL2D barealw = new XAL2D(30);
            XAL2D bcutlist = new XAL2D(2);
            XAL2D cutlistworks = new XAL2D(2);
            XAL2D polARwork = new XAL2D(10);
            XAL2D cutlist1 = new XAL2D(2);

            // s_NumCall[0] counts calls and s_NumCall[1] accumulates the number of cut areas seen.
            // prodAA also increments s_NumCall[0], so that count covers both routines when they
            // share a run.
            s_NumCall[0]++;
            s_NumCall[1] = s_NumCall[1] + CutList.Num;

            // maxP 999 asks for the cut pieces without any later decomposition; with no cuts that
            // is just the input area.
            if (maxP == 999)
            {
                if (CutList.Num == 0)
                {
                    PolList.InitAdd(area2D);
                    return;
                }
            }

            XAL2D olist = new XAL2D(30);
            // olist holds the current pieces. Each cut in turn is applied to every piece, and
            // barealw collects the results, which replace olist before the next cut.
            olist.InitAdd(area2D);

            for (int ie = 0; ie < CutList.Num; ie++)
            {
                bcutlist.Init();
                // bcutlist is emptied and given only cut ie, so each pass subtracts one cut area.
                CutList.AddX(ie, bcutlist);
                barealw.Init();
                for (int i = 0; i < olist.Num; i++)
                {
                    XAR2D oarea = olist.Get(i);
                    // cut_SelEffCutList builds cutlist1 from the piece and the cut, and cutAA
                    // subtracts cutlist1 from the piece into polARwork.
                    cut_SelEffCutList(oarea, bcutlist, cutlist1);

                    cutAA(oarea, cutlist1, polARwork, false);

                    ii = 0;
                    CG.V2D ptemp = new CG.V2D();
                    // A result with negative orientation (GetiRot below 0) marks the piece for a
                    // vertical split. The split x is the middle of that result's bounding box, so
                    // x from 10 to 30 gives 20. An x that dupe finds already in xcutdw is not
                    // recorded twice, but the split still happens.
                    for (int io = 0; io < polARwork.Num; io++)
                    {
                        if (polARwork.GetiRot(io) < 0)
                        {
                            ii = 1;
                            CG.V2D pmin, pmax;
                            Aminmax(polARwork[io], out pmin, out pmax);
                            ptemp = xy((pmin.x + pmax.x) * 0.5, 0);
                            if (dupe(xcutdw, ptemp.x) != 0) break;
                            xcutdw.Add(ptemp.x);
                            break;
                        }
                    }
                    if (ii == 1)
                    {
                        // The piece is cut twice at ptemp, once with the upward and once with the
                        // downward direction. Each time cutALinfo rebuilds barea from the piece,
                        // ptemp and that direction, and barea is subtracted together with the
                        // current cut. Results with orientation -1 are turned ccw before
                        // collection.
                        for (int io = 0; io < 2; io++)
                        {
                            CG.V2D v = xy(0, -1);
                            if (io == 0) v = xy(0, 1);
                            cutALinfo(oarea, ptemp, v, barea.Ap);
                            bcutlist.Copy(cutlistworks);
                            cutlistworks.Add(barea);

                            cutAA(oarea, cutlistworks, polARwork, false);

                            for (int io2 = 0; io2 < polARwork.Num; io2++)
                            {
                                XAR2D tarea = polARwork.Get(io2);
                                if (tarea.GetiRot() == -1) tarea.Ccw();
                                barealw.Add(tarea);
                            }
                        }
                    }
                    else
                    {
                        // Without a negative result, the pieces from cutAA are taken over
                        // unchanged.
                        polARwork.CopyX(barealw);
                    }
                }
                barealw.Copy(olist);
            }

            // ３分割
            if (maxP == 999)
            {
                // With maxP 999, the pieces left after all cuts are returned as they are, before
                // any reduction to quadrilaterals or triangles.
                olist.Copy(PolList);
                return;
            }

            barealw.Init();
            for (int i = 0; i < olist.Num; i++)
            {
                XAR2D dArea = olist[i];

                // Pieces with four points or fewer need no reduction. Larger ones go to
                // polX_Decomp4, and when it returns nonzero polX_DecompDiv is used instead, whose
                // result is taken even if empty.
                if (dArea.Num <= 4)
                {
                    olist.AddX(i, barealw);
                    continue;
                }

                if (polX_Decomp4(dArea, polARwork) == 0)
                {
                    polARwork.CopyX(barealw);
                    continue;
                }

                polX_DecompDiv(dArea, polARwork);
                polARwork.CopyX(barealw);
            }

            // Vertical splits are undone where possible: polX_RejoinPol merges pairs of pieces
            // sharing an edge on a recorded x when the merge is a quadrilateral.
            if (xcutdw.Count > 0)
            {
                polX_RejoinPol(xcutdw, barealw);
            }

            List<int> xic = new List<int>(20);
            PolList.Init();
            for (int i = 0; i < barealw.Num; i++)
            {
                XAR2D ba = barealw[i];
                // Triangles pass straight through. For other pieces Avertex fills xic per vertex;
                // when it returns more than 0, or maxP is 3, polX_Decomp3 splits the piece into
                // two triangles, otherwise the piece stays whole. polX_Decomp3 reads only points 0
                // to 3, so pieces reaching it are expected to have four points.
                if (ba.Num == 3)
                {
                    barealw.AddX(i, PolList);
                    continue;
                }
                if (Avertex(ba, xic) > 0 || (maxP == 3))
                {
                    polX_Decomp3(ba, xic, PolList);
                }
                else
                {
                    barealw.AddX(i, PolList);
                }
            }
        }
        /******************************************************************/
        /// <summary>
        /// ４角形を３分割する
		/// </summary>
        /// <param name="ap"></param>
        /// <param name="OutList"></param>
        private static int polX_Decomp4(XAR2D ap, XAL2D OutList)
        {
            int iy, iis, iie;
            XAR2D area1 = new XAR2D(10);
            XAR2D area2 = new XAR2D(10);
            List<int> xic = new List<int>(20);

            OutList.Init();
            // When Avertex returns 0, the whole polygon is handed to polX_DivTotuPol, which peels
            // off four-point pieces around the shortest edges.
            if (Avertex(ap, xic) == 0)
            {
                polX_DivTotuPol(ap, area1, area2, OutList);
                return 0;
            }

            // Otherwise a cut between two vertices is sought from the xic flags. -1 means no
            // acceptable cut was found, and pol then falls back to polX_DecompDiv.
            iy = polX_SetDivIndex(ap, xic, area1, area2, out iis, out iie);
            if (iy != 0) return -1;
            // area1 is the cut-off piece, kept when it has three points or more. area2 is the
            // remainder, which the loop splits again until it has four points or fewer.
            polX_Separate(ap, iis, iie, area1, area2);
            if (area1.Num >= 3)
            {
                OutList.Add(area1);
            }
            if (area2.Num < 3) return 0;

            XAR2D dp = area2.Copy();
            do
            {
                if (dp.Num <= 4)
                {
                    if (dp.Num < 3) break;
                    OutList.Add(dp);
                    break;
                }
                // Avertex is rerun on each remainder because its flags depend on the shape just
                // produced; a remainder it reports 0 for is finished by polX_DivTotuPol.
                if (Avertex(dp, xic) == 0)
                {
                    polX_DivTotuPol(dp, area1, area2, OutList);
                    break;
                }
                iy = polX_SetDivIndex(dp, xic, area1, area2, out iis, out iie);
                if (iy != 0) return -1;

                polX_Separate(dp, iis, iie, area1, area2);
                if (area1.Num >= 3) OutList.Add(area1);
                if (area2.Num < 3) return 0;
                dp = area2.Copy();
            } while (true);

            return 0;
        }
        /******************************************************************/
        /// <summary>
        /// 点列を分割する	2012.01.05
        /// </summary>
        /// <param name="ap"></param>
        /// <param name="iis"></param>
        /// <param name="iie"></param>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        private static void polX_Separate(XAR2D ap, int iis, int iie, XAR2D area1, XAR2D area2)
        {
            // Both walks go forward with Next, so the parts share the cut ends: area1 runs from
            // iis to iie and area2 from iie round to iis. Example with six points, iis 1 and iie
            // 3: area1 is 1, 2, 3 and area2 is 3, 4, 5, 0, 1.
            area1.Init();
            int ie = iis;
            do
            {
                area1.Add(ap[ie]);
                if (ie == iie) break;
                ie = ap.Next(ie);
            } while (true);

            // ie still equals iie here, which is why the second walk starts where the first ended.
            area2.Init();
            do
            {
                area2.Add(ap[ie]);
                if (ie == iis) break;
                ie = ap.Next(ie);
            } while (true);

            area1.Remove();
            area2.Remove();
        }
        /******************************************************************/
        /// <summary>
        /// 分割に当たり、凹部から分割できなかった場合、
		/// 最短距離の辺を２つの３角形に分解する
        /// </summary>
        /// <param name="ap"></param>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        /// <param name="OutList"></param>
        private static void polX_DivTotuPol(XAR2D ap, XAR2D area1, XAR2D area2, XAL2D OutList)
        {
            int iis, iie;

            // polX_FindShortLine returns the ends of a four-point run around the shortest edge, so
            // area1 is that quadrilateral and area2 is the rest, including the cut. Example on a
            // hexagon whose shortest edge is 2–3: area1 is 1, 2, 3, 4 and area2 is 4, 5, 0, 1.
            polX_FindShortLine(ap, out iis, out iie);
            polX_Separate(ap, iis, iie, area1, area2);
            if (area1.Num >= 3) OutList.Add(area1);
            XAR2D dp = area2.Copy();
            do
            {
                // The loop ends once the remainder has four points or fewer, and a remainder below
                // three points is discarded.
                if (dp.Num <= 4)
                {
                    if (dp.Num < 3) break;
                    OutList.Add(dp);
                    break;
                }

                polX_FindShortLine(dp, out iis, out iie);
                polX_Separate(dp, iis, iie, area1, area2);
                if (area1.Num >= 3) OutList.Add(area1);
                dp = area2.Copy();
            } while (true);
        }
        /******************************************************************/
        /// <summary>
        /// 分割インデックスを求める
        /// </summary>
        /// <param name="iic"></param>
        /// <param name="ic"></param>
        private static int polX_SetDivIndex(XAR2D ap, List<int> xic, XAR2D area1, XAR2D area2,
                                            out int iis, out int iie)
        {
            int i1, i2, i4, iy;

            // First pass: vertices whose flag is not positive and which are not between two
            // negative vertices. Toward each neighbour with a positive flag, a four-point cut is
            // tried and then a three-point cut, and the first one polX_KanshouCheck accepts is
            // returned.
            for (i1 = 0; i1 < ap.Num; i1++)
            {
                if (xic[i1] > 0) continue;

                i2 = ap.Next(i1);
                i4 = ap.Prev(i1);
                if (xic[i2] < 0 && xic[i4] < 0) continue;

                if (xic[i2] > 0)
                {
                    iy = polX_KanshouCheck(ap, xic, i1, 4, 1, area1, area2, out iis, out iie);
                    if (iy == 0) return 0;
                    iy = polX_KanshouCheck(ap, xic, i1, 3, 1, area1, area2, out iis, out iie);
                    if (iy == 0) return 0;
                }

                if (xic[i4] > 0)
                {
                    iy = polX_KanshouCheck(ap, xic, i1, 4, -1, area1, area2, out iis, out iie);
                    if (iy == 0) return 0;
                    iy = polX_KanshouCheck(ap, xic, i1, 3, -1, area1, area2, out iis, out iie);
                    if (iy == 0) return 0;
                }
            }

            // Second pass, reached only when the first finds nothing: a vertex whose own flag and
            // whose successor's flag are both 0 or more tries a forward three-point cut.
            for (i1 = 0; i1 < ap.Num; i1++)
            {
                if (xic[i1] < 0) continue;
                i2 = ap.Next(i1);
                if (xic[i2] < 0) continue;
                iy = polX_KanshouCheck(ap, xic, i1, 3, 1, area1, area2, out iis, out iie);
                if (iy == 0) return 0;
            }

            // No candidate worked, so both indices are -1 and -1 is returned.
            iis = -1;
            iie = -1;
            return -1;
        }
        /******************************************************************/
        /// <summary>
        /// 観賞チェックの内部処理		2.1
        /// </summary>
        /// <remarks>
        /// nn:辺数、ix点列Indexを持つ	iDir:回転方向
        /// </remarks>
        private static int polX_KanshouCheck(XAR2D ap, List<int> xic, int ix, int nn, int iDir,
                                             XAR2D area1, XAR2D area2, out int iis, out int iie)
        {
            int it, iy;
            CG.V2D p1, p2;
            ZPP lp1;
            it = ix;

            p1 = ap[ix];

            // nn counts points, so the walk takes nn - 1 steps in direction iDir to reach the far
            // end it. For a four-point cut, meeting a vertex with a negative flag along the way
            // rejects the cut.
            for (iy = 0; iy < nn - 1; iy++)
            {
                if (iDir > 0)
                {
                    it = ap.Next(it);
                }
                else
                {
                    it = ap.Prev(it);
                }

                if (nn == 4 && xic[it] < 0)
                {
                    iis = -1;
                    iie = -1;
                    return -1;
                }
            }

            p2 = ap[it];
            lp1 = new ZPP(p1, p2);

            // The cut from p1 to p2 is rejected when relLLx returns 0 with it1 and it2 both 0 for
            // any edge, or when relLP returns 0 for any vertex.
            for (int i = 0; i < ap.Num; i++)
            {
                int i1 = ap.Next(i);
                int? it1 = -1;
                int? it2 = -1;
                CG.V2D? p0 = null;
                if (relLLx(lp1, ap[i], ap[i1], ref p0, ref it1, ref it2) == 0
                    && it1 == 0 && it2 == 0)
                {
                    iis = -1;
                    iie = -1;
                    return -1;
                }
                if (relLP(lp1, ap[i]) == 0)
                {
                    iis = -1;
                    iie = -1;
                    return -1;
                }
            }

            // The ends are ordered so that a forward walk from iis to iie covers the nn points;
            // for a backward search the two ends swap.
            if (iDir > 0)
            {
                iis = ix;
                iie = it;
            }
            else
            {
                iis = it;
                iie = ix;
            }

            // The parts are built before the orientation test, so on a -1 here area1 and area2
            // still hold this attempt. A part with negative orientation fails the cut.
            polX_Separate(ap, iis, iie, area1, area2);
            if (area1.GetiRot() < 0 || area2.GetiRot() < 0) return -1;

            return 0;
        }
        /******************************************************************/
        /// <summary>
        /// 分割したとき、２分割となる、最も短い辺を探す		2011.09.19
        /// </summary>
        private static void polX_FindShortLine(XAR2D ap, out int iis, out int iie)
        {
            int ik = 0;
            double rs = 1E+20;
            // ppd gives the length of the edge from i to Next(i). The strict comparison keeps the
            // first of equally short edges, and the starting 1E+20 lets the first edge always
            // replace it. iis ends up one vertex before the short edge and iie two after its
            // start, a four-point run.
            for (int i = 0; i < ap.Num; i++)
            {
                int ip1 = ap.Next(i);
                double rr = ppd(ap[i], ap[ip1]);
                if (rr < rs)
                {
                    rs = rr;
                    ik = i;
                }
            }
            // 始点
            iis = ap.Prev(ik);
            // 終点
            iie = ap.Next(ap.Next(ik));
        }
        /******************************************************************/
        /// <summary>
        /// かみそり適用時に作った分割面座標を再び元に戻し、３角形を構成する
        /// </summary>
        /// <param name="xCut"></param>
        /// <param name="OutList"></param>
        private static void polX_RejoinPol(List<double> xCut, XAL2D OutList)
        {
            List<int> iio = new List<int>(10);
            List<ZPP> bLPlist = new List<ZPP>(10);
            XAL2D olist = new XAL2D(30);
            XAL2D polARwork = new XAL2D(10);
            XAL2D barealw = new XAL2D(2);

            // ixx marks with 1 each piece of OutList already merged. OutList is not changed until
            // the end, so these indices stay valid throughout.
            int[] ixx = new int[OutList.Num];
            Array.Clear(ixx, 0, ixx.Length);

            olist.Init();
            for (int i = 0; i < xCut.Count; i++)
            {
                double xw = xCut[i];
                bLPlist.Clear();
                iio.Clear();
                // For the current x, every edge of an unmerged piece with both ends within 0.1 of
                // that x is collected, with its piece index recorded in iio.
                for (int io = 0; io < OutList.Num; io++)
                {
                    if (ixx[io] == 1) continue;
                    XAR2D dArea = OutList[io];
                    for (int ix = 0; ix < dArea.Num; ix++)
                    {
                        int ip1 = dArea.Next(ix);
                        ZPP dlp = new ZPP(dArea[ix], dArea[ip1]);

                        if (Math.Abs(dlp.p1.x - xw) > 0.1) continue;
                        if (Math.Abs(dlp.p2.x - xw) > 0.1) continue;
                        bLPlist.Add(dlp);
                        iio.Add(io);
                    }
                }

                for (int ix = 0; ix < bLPlist.Count - 1; ix++)
                {
                    CG.V2D bp1 = bLPlist[ix].p1;
                    CG.V2D bp2 = bLPlist[ix].p2;
                    int ioo = iio[ix];
                    if (ixx[ioo] == 1) continue;

                    for (int i2 = ix + 1; i2 < bLPlist.Count; i2++)
                    {
                        // Two collected edges form a shared boundary when they run in opposite
                        // directions over the same ends, each end matching within 0.1.
                        if (ppd(bp2, bLPlist[i2].p1) > 0.1) continue;
                        if (ppd(bp1, bLPlist[i2].p2) > 0.1) continue;

                        int ic = iio[i2];
                        if (ixx[ic] == 1) continue;
                        barealw.Init();
                        OutList.AddX(ioo, barealw);
                        OutList.AddX(ic, barealw);
                        // The two pieces are joined with joinAA, and the merge is taken only when
                        // it yields a single four-point area. That area goes to olist and both
                        // originals are marked done; otherwise the next candidate edge is tried.
                        joinAA(barealw, polARwork);

                        if (polARwork.Num == 1 && polARwork[0].Num == 4)
                        {
                            polARwork.AddX(0, olist);
                            ixx[ioo] = 1;
                            ixx[ic] = 1;
                            break;
                        }
                    }
                }
            }

            // Pieces that were not merged are appended after the merged ones, and olist then
            // replaces the contents of OutList.
            for (int i = 0; i < OutList.Num; i++)
            {
                if (ixx[i] != 1)
                {
                    OutList.AddX(i, olist);
                }
            }
            olist.Copy(OutList);
        }
        /******************************************************************/
        /// <summary>
        /// 点列を２等辺３角形に分割する
        /// </summary>
        /// <param name="ap"></param>
        /// <param name="xic"></param>
        /// <param name="PolList"></param>
        private static void polX_Decomp3(XAR2D ap, List<int> xic, XAL2D PolList)
        {
            int ilr = -1;
            double[] rr = new double[2];
            CG.V2D[] vv = new CG.V2D[2], qq = new CG.V2D[3];

            // ilr picks the diagonal: 0 means the cut 0–2 and 1 means the cut 1–3. The first
            // vertex with a negative flag decides it: vertices 0 and 2 give 0 and vertices 1 and 3
            // give 1, so the chosen diagonal ends at that vertex.
            for (int i = 0; i < ap.Num; i++)
            {
                if (xic[i] >= 0) continue;
                ilr = i % 2;
                break;
            }

            // With no negative flag, each diagonal is scored by the smaller absolute pvpd value of
            // the two vertices off it, measured from p1 along the direction p1→p2. The diagonal
            // with the larger score wins: scores 2 and 0.5 pick 0–2, and a tie also picks 0–2.
            if (ilr < 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    CG.V2D p1, p2, p3;
                    if (i == 0)
                    {
                        p1 = ap[0];
                        p2 = ap[2];
                        vv[0] = ap[1];
                        vv[1] = ap[3];
                    }
                    else
                    {
                        p1 = ap[1];
                        p2 = ap[3];
                        vv[0] = ap[0];
                        vv[1] = ap[2];
                    }
                    p3 = ppv(p1, p2);
                    double rf1 = pvpd(p1, p3, vv[0]);
                    double rf2 = pvpd(p1, p3, vv[1]);
                    rf1 = Math.Abs(rf1);
                    rf2 = Math.Abs(rf2);
                    if (rf2 < rf1) rf1 = rf2;
                    rr[i] = rf1;
                    continue;
                }
                if (rr[0] >= rr[1])
                {
                    ilr = 0;
                }
                else
                {
                    ilr = 1;
                }
            }

            // Diagonal 0–2 gives the triangles (0,1,2) and (0,2,3); diagonal 1–3 gives (0,1,3) and
            // (1,2,3).
            if (ilr == 0)
            {
                qq[0] = ap[0];
                qq[1] = ap[1];
                qq[2] = ap[2];
                PolList.Add(qq, 3);
                qq[0] = ap[0];
                qq[1] = ap[2];
                qq[2] = ap[3];
                PolList.Add(qq, 3);
                return;
            }

            qq[0] = ap[0];
            qq[1] = ap[1];
            qq[2] = ap[3];
            PolList.Add(qq, 3);
            qq[0] = ap[1];
            qq[1] = ap[2];
            qq[2] = ap[3];
            PolList.Add(qq, 3);
        }
        /******************************************************************/
        /// <summary>
        /// 
        /// </summary>
        /// <param name="area2D"></param>
        /// <param name="NewList"></param>
        private static void polX_DecompDiv(XAR2D ap, XAL2D NewList)
        {
            int io;
            XAR2D area1 = new XAR2D(20);
            XAR2D area2 = new XAR2D(20);
            XAL2D ValList = new XAL2D(20);
            XAL2D PreList = new XAL2D(20);
            XAL2D cutWorks = new XAL2D(20);
            List<int> xic = new List<int>(20);
            XV2D xv = new XV2D(20);
            List<ZTT> ztt = new List<ZTT>(4);

            ValList.Init();
            // PreList holds pieces still to examine and ValList holds pieces with no vertex left
            // to split. Each pass puts its split halves into cutWorks, which becomes the next
            // PreList.
            PreList.InitAdd(ap);
            int initFlg = 0;
            int nn = 0;
            do
            {
                nn++;
                // nn counts passes. After more than ap.Num passes the first time, ValList is
                // cleared and AremoveKousa is given the original points and PreList; a nonzero
                // result restarts the count with initFlg set. A second overrun, or a 0 from
                // AremoveKousa, returns an empty list.
                if (nn > ap.Num)
                {
                    if (initFlg == 0)
                    {
                        ValList.Init();
                    }
                    if (initFlg != 0 || AremoveKousa(ap.Ap, PreList) == 0)
                    {
                        NewList.Init();
                        return;
                    }
                    nn = 0;
                    initFlg = 1;
                }

                // Holding more pieces than the polygon has points also ends the process with an
                // empty list.
                if (PreList.Num > ap.Num)
                {
                    NewList.Init();
                    return;
                }

                cutWorks.Init();
                for (int i = 0; i < PreList.Num; i++)
                {
                    XAR2D dArea = PreList[i];
                    // polX_SetSlowCurveAtr flags vertices whose edges are more than 150 degrees
                    // apart, and those the cross-product test marks -1. A piece with no flag is
                    // final.
                    io = polX_SetSlowCurveAtr(dArea, 150, xic, xv);
                    if (io == 0)
                    {
                        ValList.Add(dArea);
                        continue;
                    }

                    // Flagged vertices are tried in order until polX_DivSlowCurve splits the
                    // piece; if none succeeds, the piece is kept as it is.
                    for (int i2 = 0; i2 < dArea.Num; i2++)
                    {
                        if (xic[i2] == 0) continue;
                        io = polX_DivSlowCurve(dArea, dArea.Box, i2, xv[i2], ztt, area1, area2);
                        if (io == 0) break;
                    }

                    if (io != 0)
                    {
                        ValList.Add(dArea);
                        continue;
                    }
                    cutWorks.Add(area1);
                    cutWorks.Add(area2);
                }

                // The loop ends on a pass that split nothing.
                if (cutWorks.Num == 0) break;
                cutWorks.Copy(PreList);
            } while (true);

            NewList.Init();
            for (int i = 0; i < ValList.Num; i++)
            {
                XAR2D dArea = ValList[i];
                // Final pieces of four points or fewer are kept. Larger ones go through
                // polX_Decomp4, and a piece for which that returns nonzero is left out of NewList.
                if (dArea.Num <= 4)
                {
                    ValList.AddX(i, NewList);
                    continue;
                }
                if (polX_Decomp4(dArea, cutWorks) != 0) continue;
                cutWorks.CopyX(NewList);
            }
        }
        /******************************************************************/
        /// <summary>
        /// 凹凸が極端な箇所を探す。（極端な凸部の指定は -150度を超えるものとして判定しているので
		/// 例外処理がスルーされる＞要改良かも
		/// ） 
        /// </summary>
        /// <remarks>
        /// rDegは反射線が交差する角度　+-がどちらかこの角度を超えるものを対象にする
        /// + は山形　－はUの字形状
        /// </remarks>
        /// <param name="ap"></param>
        /// <param name="rDeg"></param>
        /// <param name="xic"></param>
        /// <param name="xv"></param>
        /// <returns></returns>
        private static int polX_SetSlowCurveAtr(XAR2D ap, double rDeg, List<int> xic, XV2D xv)
        {
            int is1 = 0;
            double rad = deg2rad(rDeg);
            // dlim is cos of rDeg, about -0.866 for 150 degrees. For unit edge directions, a dot
            // below it means the edges are more than 150 degrees apart, a nearly flat vertex,
            // flagged 1.
            double dlim = Math.Cos(rad);
            xic.Clear();
            xv.Clear();
            for (int i = 0; i < ap.Num; i++)
            {
                int ip1 = ap.Next(i);
                int im1 = ap.Prev(i);
                CG.V2D v1, v2;
                v1 = ppv(ap[i], ap[im1]);
                v2 = ppv(ap[i], ap[ip1]);
                var temp = dot(v1, v2);
                int i1 = 0;

                if (temp < dlim) i1 = 1;
                CG.V2D v;

                // A dot below this threshold just above -1 means the edges are practically
                // opposite and their sum would vanish. ccw of v2 is used as the direction instead,
                // and the vertex is flagged -1.
                if (temp < -0.999999500000375)
                {
                    i1 = -1;
                    v = ccw(v2);
                }
                else
                {
                    // Otherwise the direction is the unit bisector of the two edges. When crs(v2,
                    // v1) is negative, it is reversed and the vertex flagged -1 whatever the
                    // angle.
                    v = uni(add(v1, v2));
                    if (crs(v2, v1) < 0)
                    {
                        v = inv(v);
                        i1 = -1;
                    }
                }

                xic.Add(i1);
                xv.Add(v);
                // The result becomes 1 once any vertex carries a nonzero flag, and stays 0
                // otherwise.
                if (i1 != 0) is1 = 1;
            }

            return is1;
        }
        /******************************************************************/
        /// <summary>
        /// polX_SetSlowCurveAtrで極端な箇所を特定し、分割しようとする
        /// 分割は無理やり２面に分割して、４角形に収束させようとする
        /// </summary>
        /// <param name="ap"></param>
        /// <param name="box"></param>
        /// <param name="iseq"></param>
        /// <param name="v"></param>
        /// <param name="xtt"></param>
        /// <param name="area1"></param>
        /// <param name="area2"></param>
        /// <returns></returns>
        private static int polX_DivSlowCurve(XAR2D ap, I2D box, int iseq,
                                              CG.V2D v, List<ZTT> xtt, XAR2D area1, XAR2D area2)
        {
            int i1;
            // A ray from vertex iseq along v is intersected with the polygon. The split is
            // abandoned unless hidAL reports exactly one hit, lying at a t2 of 0 or more.
            hidAL(ap.Ap, new ZPV(ap[iseq], v), xtt);
            if (xtt.Count != 1) return -1;

            var t = xtt[0].t2;
            if (t < 0) return -1;

            CG.V2D p0 = pvt(ap[iseq], v, t);
            int? it_sta = -1;
            int? it_end = -1;
            // seqAPI must return 1 for the hit point, and it gives indices around it. The walk
            // ends at it_end when that is 0 or more, and at it_sta otherwise.
            i1 = seqAPI(ap, box, p0, ref it_sta, ref it_end);
            if (i1 != 1) return -1;

            int ibgn = it_sta.Value;
            if (it_end >= 0)
            {
                ibgn = it_end.Value;
            }

            // area1 runs forward from iseq to ibgn and closes with p0; area2 starts at p0 and runs
            // from the vertex after ibgn round to iseq. Example with eight points, iseq 2 and ibgn
            // 5: area1 is 2, 3, 4, 5, p0 and area2 is p0, 6, 7, 0, 1, 2.
            XAR2D dp = area1;
            dp.InitAdd(ap[iseq]);
            var ie = iseq;
            do
            {
                // The index wraps to 0 past the last point by hand rather than through Next.
                ie = ie + 1;
                if (ie >= ap.Num) ie = 0;
                dp.Add(ap[ie]);
            } while (ie != ibgn);
            dp.Add(p0);

            dp = area2;
            dp.InitAdd(p0);
            ie = ibgn;
            do
            {
                ie = ie + 1;
                if (ie >= ap.Num) ie = 0;
                dp.Add(ap[ie]);
            } while (ie != iseq);
            area1.Remove();
            area2.Remove();
            return 0;
        }
        /******************************************************************/
        /// <summary>
        /// ３角形分割の関数コール回数を初期化	2.1
        /// <para>2回目以降は速度が上がるので初期化する</para>
        /// </summary>
        public static void pol_Start()
        {
            // Both counters used by pol are zeroed, whereas prod_Start zeroes only the first.
            for (int i = 0; i < 2; i++)
            {
                s_NumCall[i] = 0;
            }
        }
        /******************************************************************/
        /// <summary>
        /// ３角形分割の関数コール回数を受け取る		2.1
        /// </summary>
        /// <param name="NumCall">結果を返す配列</param>
        public static void pol_End(int[] NumCall)
        {
            // NumCall must have room for at least two entries.
            for (int i = 0; i < 2; i++)
            {
                NumCall[i] = s_NumCall[i];
            }
        }
        /******************************************************************/
        /// <summary>
        /// 面積交差
        /// </summary>
        /// <param name="area1">面データ１</param>
        /// <param name="area2">面データ２</param>
        /// <param name="OutList">アウトプット用面リスト</param>
        public static void prodAA(XAR2D area1, XAR2D area2, XAL2D OutList)
        {
            s_NumCall[0]++;
            // Areas whose boxes relBB reports as not overlapping yield an empty OutList without
            // any edge work.
            if (relBB(area1.Box, area2.Box) == 0)
            {
                OutList.Init();
                return;
            }

            XV2D tLPlist = new XV2D(20);
            List<ZPP> bLPlist = new List<ZPP>(20);
            List<ZII> bLPlistIex = new List<ZII>(20);
            // Acal_intLA is called for each edge of area1 against area2's points, with 0 and the
            // edge index, filling tLPlist and bLPlistIex. Acal_SetTarray reads these back below
            // for both areas.
            for (int i = 0; i < area1.Num; i++)
            {
                int ip1 = area1.Next(i);
                Acal_intLA(new ZPP(area1[i], area1[ip1]),
                           0, i, area2.Ap, 1, tLPlist, bLPlistIex);
            }

            // There are two passes, with the roles of the areas swapped. Each edge is split at the
            // recorded parameters, and each piece is judged by its midpoint against the other
            // area.
            for (int ix = 0; ix < 2; ix++)
            {
                XAR2D areaw1, areaw2;

                if (ix == 0)
                {
                    areaw1 = area1;
                    areaw2 = area2;
                }
                else
                {
                    areaw1 = area2;
                    areaw2 = area1;
                }

                for (int i = 0; i < areaw1.Num; i++)
                {
                    int ip1 = areaw1.Next(i);
                    ZPP sLP = new ZPP(areaw1[i], areaw1[ip1]);

                    var pOutValue = Acal_SetTarray(sLP, ix, i, tLPlist, bLPlistIex);
                    for (int i2 = 0; i2 < pOutValue.Count - 1; i2++)
                    {
                        double r1 = pOutValue[i2];
                        double r2 = pOutValue[i2 + 1];
                        ZPP slpLine = new ZPP(sLP.PVT(r1), sLP.PVT(r2));
                        CG.V2D c0 = ppm(slpLine.p1, slpLine.p2);

                        int? it = null;
                        int? ij = -1;
                        var temp = relAPI(areaw2, c0, ref it, ref ij);
                        // A relAPI result of 2 drops the piece.
                        if (temp == 2) continue;
                        // A midpoint that relAPI places on an edge of the other area (ij 0 or
                        // more) lies on a shared boundary. Only the first pass keeps it, and only
                        // when that edge runs the same way as this one, with a dot at or above the
                        // threshold just below 1, so a shared edge appears once.
                        if (ij.GetValueOrDefault() >= 0 && ij.HasValue)
                        {
                            if (ix != 0) continue;
                            var temp2 = dot(AHenV(areaw2.Ap, ij.HasValue ? ij.Value : -1), sLP.v);
                            if (temp2 < 0.999999500000375) continue;
                        }

                        bLPlist.Add(slpLine);
                    }
                }
            }


            // Acal_LinkLines joins the kept segments into the areas written to OutList.
            Acal_LinkLines(bLPlist, OutList);
        }
        /******************************************************************/
        /// <summary>
        /// 関数コール回数初期化		2.1
        /// </summary>
        public static void prod_Start()
        {
            // Only s_NumCall[0] is reset, leaving pol's cut total in s_NumCall[1] untouched.
            for (int i = 0; i < 1; i++)
            {
                s_NumCall[i] = 0;
            }
        }
        /******************************************************************/
        /// <summary>
        /// 関数コール回数取得		2.1
        /// </summary>
        /// <param name="NumCall"></param>
        public static void prod_End(int[] NumCall)
        {
            // Copies only the single call counter, so NumCall needs just one entry.
            for (int i = 0; i < 1; i++)
            {
                NumCall[i] = s_NumCall[i];
            }
        }
    }
}
