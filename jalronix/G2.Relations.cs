/*
 * Tests how 2D areas, point lists, boxes, segments and points relate to each other, and reports
 * each result as a small integer code. Most tests first reject by bounding box. They then look for
 * the point on a vertex (within 0.01) or on an edge (within 0.1), and only after that fall back to
 * a full inside/outside or intersection computation. The optional ref int? and V2D? outputs are
 * written only when the caller passes a non-null value, so passing null skips them. Nearly every
 * call increments a slot of the shared static NumCall array, which rel_Start clears and rel_End
 * copies out.
 */
using System;

using System.Xml.Serialization;

using CG;
using static jalronix.G2;

namespace jalronix
{
    public sealed partial class G2
    {
        /// <summary>
        /// (1) 領域と領域の関係
        /// param area2D 領域
        /// param area2D 領域2
        /// returns 1 2D領域２と2D領域１が包含交差関係にある場合 
        /// returns 0 2D領域２と2D領域１が交差関係にある場合 
        /// returns -1 上記以外の場合
        /// </summary>
        public static int relAA(XAR2D area1, XAR2D area2)
        {
            // Classifies two areas in stages, and each stage can return early. Unrelated boxes
            // give -1. Any edge intersection found by prodAA gives 0. An AlapA result above 0.1
            // gives 1. A vertex of either area lying on a vertex or edge of the other gives 2. If
            // none of these fires, the result is -1. Because of this order, two areas whose edges
            // cross return 0 even when a vertex also touches.
            NumCall[0]++;

            //領域のbox同士が関係しているか
            if (relBB(area1.Box, area2.Box) == 0) { return -1; }

            //領域間の交点チェック
            XAL2D prodA = new XAL2D();
            //交点判定prodAA() //交点ありならprodAは、２回以上登録される
            prodAA(area1, area2, prodA);

            //交点のチェック
            if (prodA.Num > 0) { return 0; }

            //2D領域Aと2D領域Bの面積の差のチェック
            if (AlapA(area1, area2) > 0.1) { return 1; }

            //頂点チェック
            //まず２の点をチェック
            for (int i = 0; i < area1.Num; i++)
            {
                // Null indices tell seqAPI not to report which vertex or edge matched; only its
                // 1-or-0 result is used here.
                int? ipw = null;
                int? ilw = null;
                if (seqAPI(area2, area2.Box, area1[i], ref ipw, ref ilw) == 1) { return 2; }
            }
            //次に１の点をチェック
            for (int i = 0; i < area2.Num; i++)
            {
                // Same test with the roles swapped, so a vertex of area2 touching area1 also
                // yields 2.
                int? ipw = null;
                int? ilw = null;
                if (seqAPI(area1, area1.Box, area2[i], ref ipw, ref ilw) == 1) { return 2; }
            }

            return -1;
        }

        /// <summary>
        /// (2) 領域と点の関係判定　表示しない辺ではチェックしない
        /// 境界点は、領域に含まれるものとする　線上の点は、線分内部点として処理する
        /// param XV2D ap 領域座標リスト
        /// param v2d p 判定点
        /// param returns 2:外部 1:内部 ip:頂点 il:線上 境界点上は、内部とする
        /// </summary>
        public static int relAP(XV2D ap, V2D p, ref int? ipseq, ref int? ilseq) // 以下、
        {
            NumCall[1]++;
            // Resets any index the caller asked for to -1 first, so the outside and fallback paths
            // leave -1 rather than a stale value.
            if (ipseq.HasValue) { ipseq = -1; }
            if (ilseq.HasValue) { ilseq = -1; }

            // Aminmax(ap, 1) supplies the box for relBP, which allows 0.1 of slack on each side
            // and returns 0 for a null box; in both cases the point is reported outside (2) with
            // no further work.
            if (relBP(Aminmax(ap, 1), p) == 0) { return 2; }

            // The working indices start non-null so that seqAP fills them in; they are copied out
            // only if the caller requested them.
            int? ipw = -1;
            int? ilw = -1;
            if (seqAP(ap, p, ref ipw, ref ilw) == 1)
            {
                if (ipseq.HasValue) { ipseq = ipw; }
                if (ilseq.HasValue) { ilseq = ilw; }
                return 1;
            }

            //交点判定
            return (int)領域と点の内外判定(ap, p);
        }

        /// <summary>
        /// 領域と点の関係判定
        /// </summary>
        /// <param name="area2D"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static int relAP(XAR2D area2D, V2D p, ref int? ipseq, ref int? ilseq)
        {
            // Forwards only the area's point list; the area's box is not used, unlike
            // relAPI(XAR2D), which also passes area2D.Box.
            return relAP(area2D.Ap, p, ref ipseq, ref ilseq);
        }

        /// <summary>
        /// (3) 領域と点の関係判定　表示しない辺ではチェックしない
        /// 境界点は、領域に含まれるものとする　線上の点は、線分内部点として処理する
        /// param area2D 領域
        /// param p判定点2D
        /// param ipw  点の番号　領域がヌルの場合の点の登録番号 -1
        /// param ilw  線の番号　領域がヌルの場合の線の登録番号　-1
        /// returns int 1:内部 2:外部
        /// </summary>
        public static int relAPI(XAR2D area2D, V2D p, ref int? ipseq, ref int? ilseq)
        {
            return relAPI(area2D.Ap, area2D.Box, p, ref ipseq, ref ilseq);
        }

        /// <summary>
        /// Same classification as relAP, except that the box prefilter uses the integer box ibox
        /// and returns 2 when the point falls beyond it.
        /// </summary>
        public static int relAPI(XV2D ap, I2D ibox, V2D p, ref int? ipseq, ref int? ilseq) // 以下、
        {
            int i;

            NumCall[2]++;
            if (ipseq.HasValue) { ipseq = -1; }
            if (ilseq.HasValue) { ilseq = -1; }

            // チェック
            i = (int)p.X;
            // (int) truncates toward zero before comparing with the integer bounds: with ixmin = 0
            // and ixmax = 10, p.X = -0.7 becomes 0 and passes, and p.X = 10.9 becomes 10 and also
            // passes.
            if (i < ibox.ixmin || i > ibox.ixmax) { return 2; }

            i = (int)p.Y;
            if (i < ibox.iymin || i > ibox.iymax) { return 2; }

            //旧ルーチンでは、境界内点・境界点が点列内部の場合にも、頂点・辺上点
            //とチェックしていたが、今後は直接内部点・線上点と判定する。
            int? ipw = -1;
            int? ilw = -1;
            // A point on a vertex or within 0.1 of an edge is reported as inside (1) here, before
            // the general inside/outside test runs.
            if (seqAP(ap, p, ref ipw, ref ilw) == 1) //何れかの点上か、辺上の点
            {
                if (ipseq.HasValue) { ipseq = ipw; }
                if (ilseq.HasValue) { ilseq = ilw; }
                return 1;
            }

            //交点判定
            return (int)領域と点の内外判定(ap, p);
        }

        /// <summary>
        /// (4)２つのBoxの関係を求める　領域と領域の関係を求める事前チェックに利用
        /// 大きいBoxの中に、小さいBoxが入っているというような関係でも１の答えを返す
        /// param b1 2Dboxの実数値
        /// param b2 2Dboxの実数値
        /// returns int 0の場合関係なし 1の場合関係あり
        /// </summary>
        public static int relBB(Box2D b1, Box2D b2)
        {
            NumCall[3]++;

            // Boxes count as related when they overlap or are separated by no more than 0.1 on
            // each axis: b1.XMax = 10 and b2.XMin = 10.05 gives 10.05 > 10.1, which is false, so
            // the x test passes. Containment also passes, because only separation is tested.
            if (b1.XMin > b2.XMax + 0.1 || b2.XMin > b1.XMax + 0.1) { return 0; }
            if (b1.YMin > b2.YMax + 0.1 || b2.YMin > b1.YMax + 0.1) { return 0; }

            return 1;
        }

        public static int relBB(V2D pmin1, V2D pmax1, V2D pmin2, V2D pmax2)
        {
            // Corner-point form of the same 0.1-slack test; it shares counter slot 3 with the
            // Box2D overload, so their counts are merged.
            NumCall[3]++;

            if (pmin1.x > pmax2.x + 0.1 || pmin2.x > pmax1.x + 0.1) { return 0; }
            if (pmin1.y > pmax2.y + 0.1 || pmin2.y > pmax1.y + 0.1) { return 0; }

            return 1;
        }

        /// <summary>
        /// 整数型のBoxの関係
        /// </summary>
        /// <param name="ibox1"></param>
        /// <param name="ibox2"></param>
        /// <returns>0の場合関係なし 1の場合関係あり</returns>
        public static int relBB(I2D ibox1, I2D ibox2)
        {
            NumCall[4]++;

            // Integer boxes get no slack: boxes sharing an edge coordinate, such as ixmax = 5 and
            // ixmin = 5, still count as related, but a one-unit gap does not.
            if (ibox1.ixmin > ibox2.ixmax || ibox2.ixmin > ibox1.ixmax) { return 0; }
            if (ibox1.iymin > ibox2.iymax || ibox2.iymin > ibox1.iymax) { return 0; }

            return 1;
        }

        /// <summary>
        /// bBox boxのチェック (5)
        /// param b Box
        /// param p 判定点
        /// returns int 0:関係なし 1:内部
        /// </summary>
        public static int relBP(Box2D b, V2D p)
        {
            // A null box means no relation, and the method returns before the counter is
            // incremented.
            if (b == null) { return 0; }

            NumCall[5]++;
            // The point may lie up to 0.1 outside the box on any side and still count as inside.
            if (p.X < b.XMin - 0.1 || p.Y < b.YMin - 0.1) { return 0; }
            if (p.X > b.XMax + 0.1 || p.Y > b.YMax + 0.1) { return 0; }

            return 1;
        }

        /// <summary>
        /// 含包関係チェック境界点の扱いは１
        /// （含の判断を経てから処理する）
        /// param FigI2D2.AreaCell area2D 外領域
        /// param FigI2D2.AreaCell area  内領域
        /// returns int 1:内包 0:上記以外
        /// </summary>
        public static int relInChk(XAR2D area2D, XAR2D area)
        {
            NumCall[6]++;

            // Returns 1 as soon as relAPI gives 0 for any vertex of area. Results of 1 (vertex or
            // edge) and 2 (outside) do not stop the loop, and an area with no vertices gives 0.
            for (int i = 0; i < area.Num; i++)
            {
                int? ipw = null;
                int? ilw = null;

                if (relAPI(area2D, area[i], ref ipw, ref ilw) == 0) { return 1; }
            }

            return 0;
        }

        /// <summary>
        ///  (7) 直線と点列との関係
        /// 「境界が繋がっていない場合」には、省略して良い
        ///(使用例) 2Dハッチング領域の処理で携わる
        /// param s 1本の直線情報
        /// param ap XV2D点列情報
        /// param iOpt 省略オプション
        /// returns int 0:交差 1:同一　-1:交差していない
        /// </summary>
        public static int relLA(ZPP s, XV2D ap, int iOpt = 0) // 以下、
        {
            //2016/10/01  vを利用しないチェックに変更した

            NumCall[7]++;

            // Walks each edge from vertex i to ap.Next(i) and returns the first relLL result that
            // is not -1, so no later edge is examined. Null pA and pB mean relLL records no
            // overlap points.
            for (int i = 0; i < ap.Count; i++)
            {
                int j = ap.Next(i);

                V2D? pA = null;
                V2D? pB = null;
                var rc = relLL(s, ap[i], ap[j], ref pA, ref pB, iOpt);
                if (rc >= 0) { return rc; }
            }

            return -1;
        }

        /// <summary>
        /// (8)直線点列との関係判定使用例 port->Ben.AP 上支障物を判定で利用.
        /// p1,p2は、XV2DのAPの辺に存在する必要がある
        /// param p1 直線始端位置
        /// param p2 直線終端位置
        /// param ap 平面領域
        /// param iOpt
        /// returns int 0:交差 1:同一 -1:出会わない（辺上に点が存在しない）
        ///  \nota 直線が点と交差した場合には、直線と判定する。
        /// </summary>
        public static int relLA(V2D p1, V2D p2, XV2D ap, int iOpt)
        {
            NumCall[8]++;
            // A call here increments both this wrapper's slot 8 and relLA's slot 7.
            return relLA(new ZPP(p1, p2), ap, iOpt);
        }

        /// <summary>
        /// (9)　直線が、2条件を満てしている場合　vCheckNotUse
        /// \note2016/6/27以降のバージョン用で、点が1個ヒットの場合ではなく、2環制のみ判定する。
        /// </summary>
        public static int relLA(ZPP seg, XV2D ap, ref V2D? pA, ref V2D? pB)
        {
            NumCall[9]++;

            for (int i = 0; i < ap.Count; i++)
            {
                int j = ap.Next(i);

                // The caller's pA and pB go to relLL for every edge, but only the edge whose
                // result is returned writes them, because an edge giving -1 exits before writing.
                var rc = relLL(seg, ap[i], ap[j], ref pA, ref pB, 0);
                if (rc >= 0) { return rc; }
            }

            return -1;
        }

        /// <summary>
        /// relLA 上の点判定付き (10)
        /// </summary>
        public static int relLAI(ZPP seg, XV2D ap, I2D ibox, int iOpt)
        {
            NumCall[10]++;

            I2D boxSeg = box_SetLine(seg.p1, seg.p2);
            // box_SetLine builds the segment's integer box. If it misses ibox under the no-slack
            // integer test, -1 is returned without walking any edge.
            if (relBB(ibox, boxSeg) == 0) { return -1; }

            for (int i = 0; i < ap.Count; i++)
            {
                int j = ap.Next(i);

                V2D? pA = null;
                V2D? pB = null;
                var rc = relLL(seg, ap[i], ap[j], ref pA, ref pB, iOpt);
                if (rc >= 0) { return rc; }
            }
            return -1;
        }

        /// <summary>
        /// relLAIの(Opt付き) (11)
        /// </summary>
        public static int relLAI(V2D p1, V2D p2, XV2D ap, I2D ibox, int iOpt)
        {
            NumCall[11]++;

            I2D boxSeg = box_SetLine(p1, p2);
            // After the box prefilter this is plain relLA, so relLA's slot 7 is incremented as
            // well.
            if (relBB(ibox, boxSeg) == 0) { return -1; }

            return relLA(new ZPP(p1, p2), ap, iOpt);
        }

        /// <summary>
        /// (12)
        /// relLAの3引数
        /// </summary>
        public static int relLAI(ZPP seg, XV2D ap, I2D ibox, ref V2D? pA, ref V2D? pB)
        {
            NumCall[12]++;

            I2D boxSeg = box_SetLine(seg.p1, seg.p2);
            // Same prefilter as the iOpt overload. Here iOpt is fixed at 0, and the caller's pA
            // and pB receive the overlap found on the returned edge.
            if (relBB(ibox, boxSeg) == 0) { return -1; }

            for (int i = 0; i < ap.Count; i++)
            {
                int j = ap.Next(i);

                var rc = relLL(seg, ap[i], ap[j], ref pA, ref pB, 0);
                if (rc >= 0) { return rc; }
            }
            return -1;
        }

        /// <summary>
        /// (14)
        /// direction_rel 1,2: 省略オプション 符号問わず  1:同一方向  2:反対方向
        /// \break 0  方向が一致して繋がっている場合
        /// \break -1  方向が一致していないもしくは、繋がっていない場合
        /// </summary>
        public static int relLL(ZPP s1, ZPP s2, ref V2D? pA, ref V2D? pB,
            int iOpt = 0)
        {
            NumCall[14]++;

            // PVP splits each endpoint of s2 into a position along s1 (a, then c) and an offset b.
            // If either endpoint is more than 0.1 off s1's line, the segments are not collinear
            // and the result is -1.
            s1.PVP(s2.p1, out double a, out double b);
            if (Math.Abs(b) > 0.1) { return -1; }   //垂線方向の高さで不実在線

            s1.PVP(s2.p2, out double c, out b);
            if (Math.Abs(b) > 0.1) { return -1; }   //垂線方向の高さで不実在線

            // A nonzero iOpt also requires a direction. Positive needs s2 to run the same way as
            // s1 (c > a), and negative needs the opposite (a > c); equal positions fail both.
            if (iOpt != 0) //解釈解除
            {
                if (iOpt > 0 && c <= a) { return -1; }
                if (iOpt < 0 && a <= c) { return -1; }
            }

            // Ordering a ≤ c gives the overlap interval, and reverse records that s2 ran against
            // s1 for the endpoint test below.
            bool reverse = false;
            if (a > c)
            {
                swap(ref a, ref c);
                reverse = true;
            }

            // The overlap must reach at least 0.1 into s1, so touching ends do not count. With
            // s1.Dist = 10, an interval starting at a = 9.95 is rejected, and so is one ending at
            // c = 0.05.
            if (a > s1.Dist - 0.1 || c < 0.1) { return -1; }

            // Clamping to 0..Dist keeps pA and pB on s1. For example, a = 4, c = 12 and Dist = 10
            // put pA at 4 and pB at 10 along s1.
            if (a < 0.0) { a = 0.0; }
            if (c > s1.Dist) { c = s1.Dist; }

            if (pA.HasValue) { pA = s1.PVT(a); }
            if (pB.HasValue) { pB = s1.PVT(c); }

            // Returns 1 when both endpoints match within 0.1 in the same direction, 2 when they
            // match reversed, and 0 for any other overlap.
            if (reverse == false)
            {
                if (ppd(s1.p1, s2.p1) < 0.1 && ppd(s1.p2, s2.p2) < 0.1) { return 1; }
            }
            else
            {
                if (ppd(s1.p1, s2.p2) < 0.1 && ppd(s1.p2, s2.p1) < 0.1) { return 2; }
            }
            return 0;
        }

        /// <summary>
        /// relLL オプション付き (14.5)
        /// </summary>
        public static int relLL(V2D p1S, V2D p1E, V2D p2S, V2D p2E,
            ref V2D? pA, ref V2D? pB, int iOpt = 0)
        {
            return relLL(new ZPP(p1S, p1E), new ZPP(p2S, p2E), ref pA, ref pB, iOpt);
        }

        /// <summary>
        /// relLL 1本描画分 (15)
        /// </summary>
        public static int relLL(ZPP s, V2D p2S, V2D p2E, ref V2D? pA,
            ref V2D? pB, int iOpt = 0)
        {
            return relLL(s, new ZPP(p2S, p2E), ref pA, ref pB, iOpt);
        }

        /// <summary>
        /// (16) 直線の交点判定　旧バージョンから使用されている方法 　使用例：2021/12/9主に定義で使われている
        /// param p1S 直線１の始端位置
        /// param p1E 直線１の終端位置
        /// param p2S 直線２の始端位置
        /// param p2E 直線2の終端位置
        /// param p交点
        /// param irc1 直線１の交点方向
        /// param irc2 直線２の交点方向
        /// returns 0 交点あり　1~6 それぞれの距離関係　-1:交点存在しない。極小垂線
        /// </summary>
        public static int relLLx(V2D p1S, V2D p1E, V2D p2S, V2D p2E,
            ref V2D? p, ref int? irc1, ref int? irc2)
        {
            NumCall[15]++;
            // This wrapper increments slot 15, and the ZPP overload then increments slot 16.
            return relLLx(new ZPP(p1S, p1E), new ZPP(p2S, p2E), ref p, ref irc1, ref irc2);
        }

        /// <summary>
        /// (17) 1本線と1本の線が交差してるかどうかを調べる, vCheckNotUse
        /// </summary>
        public static int relLLx(ZPP seg1, ZPP seg2, ref V2D? p, ref int? irc1, ref int? irc2)
        {
            NumCall[16]++;

            // A nonzero intLL result means there is no intersection point. Both requested
            // direction codes become -1, and p is left untouched.
            int ret = intLL(seg1, seg2, out V2D p2w);

            if (ret != 0)
            {
                if (irc1.HasValue) { irc1 = -1; }
                if (irc2.HasValue) { irc2 = -1; }
                return -1;
            }

            // Each segment classifies the intersection point, and those codes are copied out on
            // request. The result is 0 when both codes are non-negative and 1 otherwise.
            int i1 = (int)seg1.交点との位置関係(p2w);
            int i2 = (int)seg2.交点との位置関係(p2w);

            if (p.HasValue) { p = p2w; }
            if (irc1.HasValue) { irc1 = i1; }
            if (irc2.HasValue) { irc2 = i2; }

            if (i1 >= 0 && i2 >= 0) { return 0; }

            return 1;
        }

        /// <summary>
        /// (17.1) FigI2D2 FigIHatch2d 未使用 (17)のオプション ZPPを使用する場合
        /// </summary>
        public static int relLLx(ZPP seg, V2D p2S, V2D p2E, ref V2D? p, ref int? irc1, ref int? irc2)
        {
            NumCall[16]++;
            // Slot 16 is incremented here and again by the ZPP overload, so each call through this
            // wrapper counts twice.
            return relLLx(seg, new ZPP(p2S, p2E), ref p, ref irc1, ref irc2);
        }

        /// <summary>
        /// (18) 点の相対判定
        /// param p1 線
        /// param p2 線
        /// param p 判定点
        /// returns int 1:p1側 2:p2側 0:線上
        /// </summary>
        public static int relLP(V2D p1, V2D p2, V2D p)
        {
            NumCall[17]++;

            ZPP seg = new ZPP(p1, p2);

            return (int)seg.交点との位置関係垂直距離含む(p);
        }

        /// <summary>
        /// (19) 線分と点の判定を合体したもの
        /// returns int 1:p1側 2:p2側 0:線上
        /// </summary>
        public static int relLP(ZPP seg, V2D p)
        {
            NumCall[18]++;
            return (int)seg.交点との位置関係垂直距離含む(p);
        }

        /// <summary>
        /// (19) 1本の線ともう1つの点との位置関係
        /// param p1 線始点
        /// param p2 線終点
        /// param pt 判定点
        /// returns bool trueの場合は’前’側
        /// </summary>
        public static bool relTR(V2D p1, V2D p2, V2D pt)
        {
            NumCall[19]++;

            // pvp projects p2 and pt onto the direction from p1 to p2 and discards the
            // perpendicular part, so only the position along the line matters.
            V2D v = ppv(p1, p2);

            pvp(p1, v, p2, out double len, out _);
            pvp(p1, v, pt, out double l, out _);

            // True when pt's projection l lies between 0 and len with 0.1 slack at both ends. With
            // len = 10, l = -0.05 and l = 10.05 give true, and l = 10.2 gives false.
            if (Math.Abs(l - 0.0) < 0.1 || Math.Abs(l - len) < 0.1 || (0.0 < l && l < len))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// (20) 点列のチェック　線上点チェック
        /// param ap
        /// param p 判定点
        /// param ipseq 頂点セグメント番号
        /// param ilseq 辺番号
        /// returns int 1:頂点上または線上　0:上記以外
        /// </summary>
        public static int seqAP(XV2D ap, V2D p, ref int? ipseq, ref int? ilseq) //使用例　関数 relAP()から使われている
        {
            NumCall[20]++;

            // Reset first so that any requested index stays -1 unless a match sets it.
            if (ipseq.HasValue) { ipseq = -1; }
            if (ilseq.HasValue) { ilseq = -1; }

            //頂点上チェック
            for (int i = 0; i < ap.Count; i++)
            {
                // All vertices are tried before any edge, so a point within 0.01 of a vertex
                // reports that vertex in ipseq and leaves ilseq at -1.
                if (ppd(ap[i], p) < 0.01)
                {
                    if (ipseq.HasValue) { ipseq = i; }
                    return 1;
                }
            }

            //辺上点チェック
            for (int i = 0; i < ap.Count; i++)
            {
                int j = ap.Next(i);
                ZPP seg = new ZPP(ap[i], ap[j]);
                // a is the position along the edge and b the perpendicular offset, as the 0.1 test
                // and the boundary check below use them.
                seg.PVP(p, out double a, out double b);

                //垂線の距離が0.1以上なら不実在線
                if (Math.Abs(b) > 0.1) { continue; }

                //０以下か、距離を超える場合、境界上にも含まれない場合は線上にない
                if (seg.交点が境界点も含めて外部に存在する(a, 0.1)) { continue; }

                // Only the first matching edge is reported, identified by the index of its
                // starting vertex.
                if (ilseq.HasValue) { ilseq = i; }
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// 線上点または頂点上にあるかの判定
        /// </summary>
        /// <param name="area2D"></param>
        /// <param name="p"></param>
        /// <param name="ipseq"></param>
        /// <param name="ilseq"></param>
        /// <returns></returns>
        public static int seqAP(XAR2D area2D, V2D p, ref int? ipseq, ref int? ilseq)
        {
            // This overload goes through seqAPI, so it also applies the area's integer box check
            // and is counted under slot 21, not 20.
            return seqAPI(area2D, area2D.Box, p, ref ipseq, ref ilseq);
        }

        /// <summary>
        /// (21) 領域上の点の判定
        /// </summary>
        public static int seqAPI(XAR2D area2D, V2D p, ref int? ipseq, ref int? ilseq)
        {
            return seqAPI(area2D, area2D.Box, p, ref ipseq, ref ilseq);
        }

        public static int seqAPI(XAR2D ap, I2D ibox, V2D p, ref int? ipseq, ref int? ilseq) // 以下、
        {
            int i, j;
            int n;
            ZPP seg;
            n = ap.Num;

            NumCall[21]++;

            if (ipseq.HasValue) { ipseq = -1; }
            if (ilseq.HasValue) { ilseq = -1; }

            // チェック
            i = (int)p.X;
            // Unlike relAPI, a point outside the integer box gives 0 here, meaning not on the
            // boundary; (int) truncation works the same way as there.
            if (i < ibox.ixmin || i > ibox.ixmax) { return 0; }

            i = (int)p.Y;
            if (i < ibox.iymin || i > ibox.iymax) { return 0; }

            //頂点上チェック
            for (i = 0; i < n; i++)
            {
                // As in seqAP, vertices are matched within 0.01 before any edge is tried.
                if (V2D.Distance(ap[i], p) < 0.01)
                {
                    if (ipseq.HasValue) { ipseq = i; }
                    return 1;
                }
            }

            //辺上点チェック
            for (i = 0; i < n; i++)
            {
                j = ap.Next(i);
                seg = new ZPP(ap[i], ap[j]);
                // Edge membership is decided by ZPP.IsInside with 0.1 tolerance, not by the
                // projection test that seqAP uses.
                if (seg.IsInside(p, 0.1))
                {
                    if (ilseq.HasValue) { ilseq = i; }
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// One call counter per slot, indexed by the number each method passes; slots 3 and 16 are
        /// shared by more than one overload.
        /// </summary>
        static int[] NumCall = new int[22];

        public static void rel_Start()
        {
            // Clears only the first NumArray slots, so NumArray must not exceed the array's 22
            // entries.
            for (int i = 0; i < NumArray; i++)
            {
                NumCall[i] = 0;
            }
        }

        public static void rel_End(ref int[] NumCall)
        {
            for (int i = 0; i < NumArray; i++)
            {
                // The parameter shadows the static field, hence the G2. qualification when
                // reading; the caller's array must hold at least NumArray elements.
                NumCall[i] = G2.NumCall[i];
            }
        }

        private static bool valbera = false;

        public class ElevShas
        {
            public ZPP zpp { get; set; }
            public int typ { get; set; }
            public int seq { get; set; }
            public int ore { get; set; }
            public V2D cut { get; set; }

            /// <summary>
            /// Type is private to ElevShas, while typ is a plain int, so code outside can only set
            /// typ by number.
            /// </summary>
            private enum Type
            {
                北側斜線,
                道路斜線,
                北側立上がり垂直線,
                敷地境界線
            };
        }

        internal class Elev
        {
            public V3D q1;
            public V3D q2;
            public V3D vL;
            public double dd;
            public V3D qv;
            public V3D Vn;
        }

        private enum ShasView
        {
            東立面図 = 1,
            南立面図 = 2,
            西立面図 = 3,
            北立面図 = 4,

            /// <summary>
            /// These names repeat the values 1 to 4 of the names above, so the two sets are
            /// aliases, and converting a value back to a name may return either spelling.
            /// </summary>
            EAST_RICH = 1,
            SOUTH_RICH = 2,
            WEST_RICH = 3,
            NORTH_RICH = 4,
        }

        private enum 領域判定
        {
            /// <summary>
            /// The values 1 for boundary and 2 for outside match the codes that relAP and relAPI
            /// return in those cases.
            /// </summary>
            内部 = 0,
            境界上 = 1,
            外部 = 2
        }
    }
}
