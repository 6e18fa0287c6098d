/*
 * Generates hatch line segments from a pattern of MEJI elements clipped to a boundary polygon with
 * optional holes, and supplies the interval and intersection helpers that work needs. hatMeji
 * turns each element into a family of candidate lines. It asks hidAL or hidALHole for the
 * parameter intervals (ZTT t1..t2) that the boundary keeps along each line, then trims or dashes
 * them and appends ZPP segments to the caller's list. hidtt, hidttDel and hidttAdd subtract and
 * merge such intervals with a 0.1 tolerance. The int* methods intersect lines, circles and arcs,
 * and joinAA splits area outlines at their mutual crossings and links the surviving pieces.
 */
using CG;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalronix
{
    public sealed partial class G2
    {
        /// <summary>
        /// Appends to xline the segments of every usable element of xMeji, clipped to ap and to
        /// HList when given; xline is never cleared here. Each element is classed by direction:
        /// vertical (1), horizontal (2), or slanted along (xPit, yPit) (3) or (xPit, -yPit) (4).
        /// Any other element, or any element when iFig is 1, uses the tiled-grid path (0). Elements
        /// shorter than 0.1 are skipped.
        /// </summary>
        public static void hatMeji(XV2D ap, XAL2D HList, V2D pass, XMeji xMeji, List<ZPP> xline, int iFig = 0)
        {
            // ttZan is refilled by every hidAL or hidALHole call and read straight after, so one
            // buffer serves all candidate lines.
            List<ZTT> ttZan = new List<ZTT>(4);
            List<ZTT> ttZan2 = new List<ZTT>(20);
            List<ZPP> xlineZan = new List<ZPP>(20);
            V2D pmin, pmax;
            // pmin and pmax bound the boundary in the pattern frame (origin pass, direction
            // xMeji.Angle), the same frame the MEJI points and pitches are given in. The grid
            // index ranges below are computed from them.
            local_minmax(ap, pass, xMeji.Angle, out pmin, out pmax);
            V2D vDir = xMeji.Angle;
            for (int i = 0; i < xMeji.Count(); i++)
            {
                MEJI meji = xMeji.Get(i);
                V2D p1 = meji.p1;
                V2D p2 = meji.p2;
                double xPit = meji.xPit;
                double yPit = meji.yPit;
                //標準方向(vDir)とppの関係を調べる（平行又は直交）
                if (ppd(p1, p2) < 0.1) continue;
                int iType = 0;
                // Endpoints are ordered bottom to top for vertical elements and left to right
                // otherwise, so p1 is the start from which the repeated lines are laid out.
                if (System.Math.Abs(p1.x - p2.x) < 0.01) //直交 縦線
                {
                    if (p1.y > p2.y) swap(ref p1, ref p2);
                    iType = 1;
                }
                else
                {
                    if (p1.x > p2.x) swap(ref p1, ref p2);
                    if (System.Math.Abs(p1.y - p2.y) < 0.01)//直交　横線
                    {
                        iType = 2;
                    }
                    else // 傾き線
                    {
                        V2D v = ppv(p1, p2);
                        // A slant counts only when the element direction matches the unit pitch
                        // diagonal with a dot product above the near-one threshold. Otherwise
                        // iType stays 0 and the grid path is used.
                        if (dot(v, uni(xy(xPit, yPit))) > 0.999999500000375) iType = 3;
                        if (dot(v, uni(xy(xPit, -yPit))) > 0.999999500000375) iType = 4;
                    }
                }

                if (iFig == 1) iType = 0;
                V2D pmin1, pmax1;
                // Subtracting the pitch from the upper corner lets one test check that the element
                // lies inside the cell [0,xPit]x[0,yPit] within 0.1. An element that pokes outside
                // the cell is sent to the grid path instead of being drawn as dashed parallels.
                Lminmax(p1, p2, out pmin1, out pmax1);
                pmax1.x -= xPit;
                pmax1.y -= yPit;
                if (iType != 0)
                {
                    if (pmin1.x < -0.1 || pmax1.x > 0.1) iType = 0;
                    if (pmin1.y < -0.1 || pmax1.y > 0.1) iType = 0;
                }
                // p22 is p1 moved by one pitch along the element's own direction, where the next
                // repetition starts. d0 is the spacing between neighbouring parallel lines: xPit
                // for vertical, yPit for horizontal.
                V2D p22 = p1;
                double d0 = 0;
                if (iType == 1) //縦線
                {
                    p22.y += yPit;
                    d0 = xPit;
                }
                else if (iType == 2) // 横線
                {
                    p22.x += xPit;
                    d0 = yPit;
                }
                else if (iType >= 3) //傾き線
                {
                    p22.x += xPit;
                    if (iType == 3)
                    {
                        p22.y += yPit;
                    }
                    else
                    {
                        p22.y -= yPit;
                    }
                    V2D p23 = p1;
                    p23.y += yPit;
                    V2D v1 = ppv(p1, p2);
                    // For slanted lines the spacing is the perpendicular distance from p1 shifted
                    // up by yPit to the element's line, because neighbours are offset by one yPit
                    // step in pattern y.
                    d0 = Math.Abs(pvpd(p1, v1, p23));
                }
                double dL1 = 0;
                double dL2 = 0;
                int iT2 = 0;
                if (iType != 0)
                {
                    dL1 = ppd(p1, p2);
                    dL2 = ppd(p2, p22);
                    if (dL2 < 0.1) iT2 = 1;
                }
                if (iType == 0)
                {
                    // Index ranges of the tiles covering the boundary box. The -1 on the lower
                    // ends adds one tile of margin, so elements that start just outside the box
                    // still reach into it.
                    int iRL = (int)((pmin.x - pmin1.x) / xPit) - 1;
                    int iD = (int)((pmin.y - pmin1.y) / yPit) - 1;
                    int iRU = (int)((pmax.x - pmax1.x) / xPit);
                    int iU = (int)((pmax.y - pmax1.y) / yPit);
                    int flag = 0;
                    V2D vv = new V2D();
                    double dL = 0;
                    for (int r = iRL; r <= iRU; r++)// パターンの線形配置を作成
                    {
                        double dx = r * xPit;
                        for (int l = iD; l <= iU; l++)
                        {
                            //基準線に平行して線列を作る処理(パターンの方向に対して一定間隔で線列配置)
                            double dy = l * yPit;
                            //パターン内区間のベクトルと長さ
                            V2D t1 = pvtd(pass, vDir, dx + p1.x, dy + p1.y);//ポリラインの座標系へ戻す(角度が入っている場合）
                            // Every tile holds the same element shifted, so the direction vv and
                            // length dL only need computing from the first tile.
                            if (flag == 0)
                            {
                                V2D t2 = pvtd(pass, vDir, dx + p2.x, dy + p2.y);//ポリラインの座標系へ戻す(角度が入っている場合）
                                ppvd(t1, t2, out vv, out dL);
                                flag = 1;
                            }

                            if (HList != null)
                            {
                                hidALHole(ap, HList, new ZPV(t1, vv), ttZan, 1);
                            }
                            else
                            {
                                hidAL(ap, new ZPV(t1, vv), ttZan, 1);
                            }
                            for (int i1 = 0; i1 < ttZan.Count; i1++)
                            {
                                double tt1 = ttZan[i1].t1;
                                double tt2 = ttZan[i1].t2;
                                // Intervals are kept only where they overlap [0, dL] by more than
                                // 0.1, then clamped to it. Only the part of the clipped line on
                                // the element itself becomes a segment.
                                if (tt1 > dL - 0.1 || tt2 < 0.1) continue;
                                if (tt1 < 0) tt1 = 0; if (tt2 > dL) tt2 = dL;
                                if (tt2 - tt1 < 0.1) continue;
                                ZPP addZPP = new ZPP(pvt(t1, vv, tt1), pvt(t1, vv, tt2));
                                xline.Add(addZPP);
                            }
                        }
                    }
                }
                else
                {
                    V2D pp1 = pvtd(pass, vDir, p1.x, p1.y);//ポリラインの座標系へ戻す(角度が入っている場合）
                    V2D pp2 = pvtd(pass, vDir, p2.x, p2.y);
                    //基準線(p1,p2)に対して、外接矩形の２つの角から距離を距離yPitピッチにとり
                    //基準線に平行の線を距離yPitピッチで作る
                    //その線のポリラインに対する区間内のt1,t2を求める
                    ZPP line1 = new ZPP(pp1, pp2);
                    // r1 and r2 become the smallest and largest signed offsets of the boundary
                    // vertices from the element's line. The step range is widened by one on each
                    // side so the outermost parallels are not lost to integer truncation.
                    double r1 = 1.0e20;
                    double r2 = -r1;
                    for (int i1 = 0; i1 < ap.Count; i1++) //境界ポリラインとの要素間で処理
                    {
                        double r = line1.PVPD(ap[i1]);
                        if (r < r1) r1 = r;
                        if (r > r2) r2 = r;
                    }
                    int iRL = (int)(r1 / d0) - 1;
                    int iRU = (int)(r2 / d0) + 1;
                    for (int l = iRL; l <= iRU; l++) // p1,p2方向で外接矩形達成をd0ピッチで配置
                    {
                        V2D pp; //区間の始点
                        // Vertical and horizontal lines are offset straight across by l*d0.
                        // Slanted ones are moved l*yPit in pattern y from p1 and transformed back,
                        // which keeps their dash phase tied to the pattern grid.
                        if (iType < 3)
                        {
                            pp = line1.PVD(l * d0);//点(線方向,距離）
                        }
                        else
                        {
                            pp = pvtd(pass, vDir, p1.x, p1.y + l * yPit);
                        }
                        if (HList != null)
                        {
                            hidALHole(ap, HList, new ZPV(pp, line1.V), ttZan, 1);
                        }
                        else
                        {
                            hidAL(ap, new ZPV(pp, line1.V), ttZan, 1);
                        }
                        for (int k = 0; k < ttZan.Count; k++)
                        {
                            double t1 = ttZan[k].t1; double t2 = ttZan[k].t2;
                            if (t2 - t1 < 0.1) continue;
                            if (iT2 == 1)
                            {
                                ZPP addZPP = new ZPP(pvt(pp, line1.V, t1), pvt(pp, line1.V, t2));
                                xline.Add(addZPP);
                            }
                            else
                            {
                                // hatMeji_SplitSpace cuts the exposed interval into dashes of dL1
                                // separated by gaps of dL2, measured from the line start pp.
                                hatMeji_SplitSpace(t1, t2, dL1, dL2, ttZan2);
                                for (int i1 = 0; i1 < ttZan2.Count; i1++)
                                {
                                    t1 = ttZan2[i1].t1; t2 = ttZan2[i1].t2;
                                    ZPP addZPP = new ZPP(pvt(pp, line1.V, t1), pvt(pp, line1.V, t2));
                                    // With holes, each dash is passed through LoutList against
                                    // HList, and the pieces it leaves in xlineZan are appended.
                                    if (HList != null)
                                    {
                                        LoutList(addZPP, HList, xlineZan, 0);
                                        for (int ii = 0; ii < xlineZan.Count; ii++)
                                        {
                                            xline.Add(xlineZan[ii]);
                                        }
                                    }
                                    else
                                    {
                                        xline.Add(addZPP);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes the min and max of ap's vertex coordinates as returned by pvp relative to pass
        /// and vDir. With an empty ap the results stay at +1e20 and -1e20.
        /// </summary>
        private static void local_minmax(XV2D ap, V2D pass, V2D vDir, out V2D pmin, out V2D pmax)
        {
            pmin.x = pmin.y = 1e20;
            pmax.x = pmax.y = -1e20;
            for (int i = 0; i < ap.Count; i++)
            {
                pvp(pass, vDir, ap[i], out double px, out double py);
                pmin.x = Math.Min(pmin.x, px); pmax.x = Math.Max(pmax.x, px);
                pmin.y = Math.Min(pmin.y, py); pmax.y = Math.Max(pmax.y, py);
            }
        }


        /// <summary>
        /// Writes into ttZan the dash intervals of [t1,t2] for a repeating pattern of rReal dash
        /// then rSpace gap, starting at parameter 0. Gap intervals overlapping [t1,t2] by more than
        /// 0.1 are collected and removed via hidtt. Example: rReal=10, rSpace=5, t1=0, t2=32 gives
        /// gaps [10,15] and [25,30], and the output is [0,10], [15,25], [30,32].
        /// </summary>
        private static void hatMeji_SplitSpace(double t1, double t2, double rReal, double rSpace, List<ZTT> ttZan)
        {
            List<ZTT> ts = new List<ZTT>(20);
            double rTotal = rReal + rSpace;
            // One extra repetition on each side covers gaps that straddle the ends after
            // truncation toward zero.
            int il = (int)(t1 / rTotal) - 1;
            int iu = (int)(t2 / rTotal) + 1;
            for (int i = il; i <= iu; i++)
            {
                ZTT tt = new ZTT();
                tt.t1 = i * rTotal + rReal;
                tt.t2 = tt.t1 + rSpace;
                if (tt.t2 < t1 + 0.1 || tt.t1 > t2 - 0.1) continue;
                ts.Add(tt);
            }
            hidtt(t1, t2, ts, ttZan);
        }

        public static XMeji hat_LoadMeji(string cFile)
        {
            return new XMeji(XMeji.Style.None, 0, 0, 0);
        }

        /// <summary>
        /// Fills xtt with parameter intervals along line between its crossings with the closed
        /// polygon ap. Vertices are classed +1 or -1 by the sign of line.PVPD, or 0 when within 0.1
        /// of the line. Plain crossings are paired directly, while touches or an odd count switch
        /// to a midpoint test per interval. With iOpt 0, intervals for which relAPI reports a
        /// non-negative ii2 are dropped.
        /// </summary>
        public static void hidAL(XV2D ap, ZPV line, List<ZTT> xtt, int iOpt = 0)
        {
            // 指定した直線列がポリラインに隠されるかどうかを判断して、
            // 指定した直線をt1,t2で切断して、露出するパラメータを計算し、
            // その分割点を呼び出し側の変数に格納して返却する。これを繰りかえす。
            List<int> i1s = new List<int>(ap.Count);
            List<double> d1s = new List<double>(ap.Count);
            for (int i = 0; i < ap.Count; i++)
            {
                double t = line.PVPD(ap[i]);
                double tt = Math.Abs(t);
                int i1;
                if (tt < 0.1)
                {
                    i1 = 0;
                }
                else if (t > 0)
                {
                    i1 = 1;
                }
                else
                {
                    i1 = -1;
                }
                d1s.Add(tt); i1s.Add(i1);
            }

            // i2 set to 1 means the simple pairing cannot be used, because a vertex lies on the
            // line with neighbours not on the same side.
            int i2 = 0;
            List<double> dL = new List<double>(ap.Count);
            // xtt is cleared before the early return below, so fewer than two crossings leave it
            // empty.
            xtt.Clear();
            for (int i = 0; i < ap.Count; i++)
            {
                if (i1s[i] == 0)
                {
                    int next = ap.Next(i); int prev = ap.Prev(i);
                    // A product of 1 means both neighbours are on the same side, a touch that does
                    // not cross, so the vertex is ignored. Anything else (opposite sides, or a
                    // neighbour also on the line) is recorded as a crossing.
                    if (i1s[next] * i1s[prev] != 1)
                    {
                        i2 = 1;
                        double d0 = line.PVPT(ap[i]);
                        dL.Add(d0);
                    }
                }
            }

            for (int i = 0; i < ap.Count; i++)
            {
                int next = ap.Next(i);
                if (i1s[i] * i1s[next] < 0)
                {
                    // The crossing on an edge whose ends lie on opposite sides is found by linear
                    // interpolation of the unsigned distances. Distances 2 and 6 give u0 = 0.25, a
                    // quarter of the way to the next vertex.
                    double u0 = d1s[i] / (d1s[i] + d1s[next]);
                    V2D p1 = pps(ap[i], ap[next], u0);
                    double d0 = line.PVPT(p1);
                    dL.Add(d0);
                }
            }

            // Fewer than two crossings cannot bound an interval.
            if (dL.Count < 2) return;
            // 交点ゼロ交差名し ===> 隠されていた
            if (dL.Count == 2)
            {
                if (dL[0] > dL[1])
                {
                    (dL[1], dL[0]) = (dL[0], dL[1]);
                }
            }
            else
            {
                dL.Sort();
            }

            // An odd count would leave one parameter unpaired, so the midpoint test is used
            // instead.
            if (dL.Count % 2 != 0)
            {
                i2 = 1;
            }

            if (i2 == 0)
            {
                // In the simple case the sorted crossings alternate entry and exit, so pairs
                // (0,1), (2,3), and so on are the inside spans.
                for (int i = 0; i < dL.Count / 2; i++)
                {
                    xtt.Add(new ZTT(dL[i * 2], dL[i * 2 + 1]));
                }
                return;
            }

            I2D box = box_SetArea(ap);
            // Every gap between consecutive crossings is tested at its midpoint, and a relAPI
            // result of 2 excludes it.
            for (int i = 0; i < dL.Count - 1; i++)
            {
                int? iK = default;
                int? ii2 = new int?(-1);
                if (relAPI(ap, box, line.PVT((dL[i] + dL[i + 1]) * 0.5), ref iK, ref ii2) == 2)
                {
                    continue;
                }

                if (iOpt == 0 && ii2 >= 0) continue;
                xtt.Add(new ZTT(dL[i], dL[i + 1]));
            }
        }
        /// <summary>
        /// Same procedure as the ZPV overload, with the line given as point p and direction v and
        /// the projections done by pvpd, pvpt and pvt. Here xtt is cleared only after the
        /// fewer-than-two-crossings check, so in that case it keeps its previous contents.
        /// </summary>
        public static void hidAL(XV2D ap, V2D p, V2D v, List<ZTT> xtt, int iOpt = 0)
        {
            // 指定した直線列がポリラインに隠されるかどうかを判断して、
            // 指定した直線をt1,t2で切断して、露出するパラメータを計算し、
            // その分割点を呼び出し側の変数に格納して返却する。これを繰りかえす。
            List<int> i1s = new List<int>(ap.Count);
            List<double> d1s = new List<double>(ap.Count);
            for (int i = 0; i < ap.Count; i++)
            {
                double t = pvpd(p, v, ap[i]);
                double tt = Math.Abs(t);
                int i1;
                if (tt < 0.1)
                {
                    i1 = 0;
                }
                else if (t > 0)
                {
                    i1 = 1;
                }
                else
                {
                    i1 = -1;
                }
                d1s.Add(tt); i1s.Add(i1);
            }

            int i2 = 0;
            List<double> dL = new List<double>(ap.Count);
            for (int i = 0; i < ap.Count; i++)
            {
                if (i1s[i] == 0)
                {
                    int next = ap.Next(i); int prev = ap.Prev(i);
                    if (i1s[next] * i1s[prev] != 1)
                    {
                        i2 = 1;
                        dL.Add(pvpt(p, v, ap[i]));//同一線上の点が指定した直線と交差するかどうかを調べて座標をr1,r2（直線に対する距離）に格納
                    }
                }
            }

            for (int i = 0; i < ap.Count; i++)
            {
                int next = ap.Next(i);
                if (i1s[i] * i1s[next] < 0)
                {
                    double u0 = d1s[i] / (d1s[i] + d1s[next]);
                    V2D p1 = pps(ap[i], ap[next], u0);
                    dL.Add(pvpt(p, v, p1));//指定した直線と交差する、ポリラインの線分が存在するかどうかを調べて座標をr1,r2（直線に対する距離）に格納
                }
            }

            if (dL.Count < 2) return;
            // 交点ゼロ交差名し ===> 隠されていた
            if (dL.Count == 2)
            {
                if (dL[0] > dL[1])
                {
                    (dL[1], dL[0]) = (dL[0], dL[1]);
                }
            }
            else
            {
                dL.Sort();
            }

            if (dL.Count % 2 != 0)
            {
                i2 = 1;
            }

            xtt.Clear();
            if (i2 == 0)
            {
                for (int i = 0; i < dL.Count / 2; i++)
                {
                    ZTT tt = new ZTT(dL[i * 2], dL[i * 2 + 1]);
                    xtt.Add(tt);
                }
                return;
            }

            I2D box = new I2D(ap);
            int? iK = new int?(-1);
            int? ii2 = default;
            for (int i = 0; i < dL.Count - 1; i++)
            {
                // In this overload relAPI receives ii2 third and iK fourth, and iOpt 0 drops an
                // interval when iK comes back non-negative.
                if (relAPI(ap, box, pvt(p, v, (dL[i] + dL[i + 1]) * 0.5), ref ii2, ref iK) == 2)
                {
                    continue;
                }

                if (iOpt == 0 && iK >= 0) continue;
                ZTT zTT = new ZTT(dL[i], dL[i + 1]);
                xtt.Add(zTT);
            }
        }
        /// <summary>
        /// Delegates to the point-list overload using the area's outline.
        /// </summary>
        public static void hidAL(XAR2D area2D, ZPV l, List<ZTT> xtt, int iOpt)
        {
            hidAL(area2D.Ap, l, xtt, iOpt);
        }

        /// <summary>
        /// Clips line to ap, then removes from the result every interval that a hole in HList
        /// yields. Holes are clipped with the opposite iOpt (0 becomes 1, anything else becomes 0).
        /// Returns as soon as nothing is left.
        /// </summary>
        public static void hidALHole(XV2D ap, XAL2D HList, ZPV line, List<ZTT> xtt, int iOpt)
        {
            hidAL(ap, line, xtt, iOpt);
            if (xtt.Count == 0) return;
            int iOpt1;
            if (iOpt == 0) iOpt1 = 1; else iOpt1 = 0;
            List<ZTT> ttZan = new List<ZTT>(4);
            for (int i = 0; i < HList.Num; i++)
            {
                hidAL(HList[i].Ap, line, ttZan, iOpt1);
                if (ttZan.Count == 0) continue;
                hidttDel(xtt, ttZan);
                if (xtt.Count == 0) return;
            }
        }

        public static void hidALHole(XAR2D area2D, XAL2D HList, ZPV line, List<ZTT> xtt, int iOpt)
        {
            hidALHole(area2D.Ap, HList, line, xtt, iOpt);
        }

        /// <summary>
        /// Writes into ttOut the interval [ts,te] minus each interval of ttDel in turn. A deletion
        /// covering a piece to within 0.1 removes it, one strictly inside splits it in two, and one
        /// overlapping an end trims that end. Any other deletion leaves the piece unchanged. The
        /// ZTT objects made here are modified in place.
        /// </summary>
        public static void hidtt(double ts, double te, List<ZTT> ttDel, List<ZTT> ttOut)
        {
            List<ZTT> ts2 = new List<ZTT>(20);
            ZTT tti = new ZTT(ts, te);
            ttOut.Clear();
            ttOut.Add(tti);//tへ位置している配列に対して処理
            for (int i1 = 0; i1 < ttDel.Count; i1++)
            {
                double d1 = ttDel[i1].t1;
                double d2 = ttDel[i1].t2;
                ts2.Clear();
                for (int i = 0; i < ttOut.Count; i++)
                {
                    tti = ttOut[i]; //tへ位置している配列に対して処理
                    // Example: piece [0,32] with deletion [10,15] becomes [0,10] and [15,32]; a
                    // later deletion [25,30] then splits [15,32] into [15,25] and [30,32].
                    if (d1 < tti.t1 + 0.1 && d2 > tti.t2 - 0.1) continue;
                    int i2 = 0;
                    ZTT tt1 = null;
                    if (d1 > tti.t1 + 0.1 && d2 < tti.t2 - 0.1)
                    {
                        i2 = 1;
                        tt1 = new ZTT(d2, tti.t2);
                        tti.t2 = d1;
                    }
                    else if (d2 > tti.t1 + 0.1 && d2 < tti.t2 - 0.1)
                    {
                        tti.t1 = d2;
                    }
                    else if (d1 > tti.t1 + 0.1 && d1 < tti.t2 - 0.1)
                    {
                        tti.t2 = d1;
                    }
                    ts2.Add(tti);
                    if (i2 == 1)
                    {
                        ts2.Add(tt1);
                    }
                }
                // ttOut is replaced by this round's result, so the next deletion applies to the
                // already reduced pieces.
                ttOut.Clear();
                for (int i = 0; i < ts2.Count; i++)
                {
                    ttOut.Add(ts2[i]);
                }
            }
        }
        /// <summary>
        /// Merges each interval of ttDel, clamped to [0,dist], into the ordered list ttAll. Returns
        /// 1 as soon as the union spans the whole range within 0.1, with ttAll then holding only
        /// [0,dist]; otherwise returns 0. Intervals ending below 0.1 or starting after dist-0.1 are
        /// ignored.
        /// </summary>
        public static int hidttAdd(double dist, List<ZTT> ttDel, List<ZTT> ttAll)
        {
            for (int i1 = 0; i1 < ttDel.Count; i1++)
            {
                double t1 = ttDel[i1].t1;
                double t2 = ttDel[i1].t2;
                if (t2 < 0.1 || t1 > dist - 0.1) continue;
                if (t1 < 0) t1 = 0;
                if (t2 > dist) t2 = dist;
                if (t2 - t1 > dist - 0.1)
                {
                    ZTT ttz = new ZTT(0, dist);
                    ttAll.Clear();
                    ttAll.Add(ttz);
                    return 1;
                }
                int d1 = 0;
                for (int j = 0; j < ttAll.Count; j++)
                {
                    if (t1 < ttAll[j].t1 || t2 > ttAll[j].t2) continue;
                    d1 = 1;
                    break;
                }

                // Ends that fall inside an existing interval, or within 0.1 of its end for t1 or
                // its start for t2, are stretched to that interval's bounds. Example: with ttAll
                // [0,3],[8,10], adding [2,9] becomes [0,10].
                for (int i = 0; i < ttAll.Count; i++)
                {
                    if (t1 > ttAll[i].t1 && t1 < ttAll[i].t2 + 0.1)
                    {
                        t1 = ttAll[i].t1;
                    }
                    if (t2 > ttAll[i].t1 - 0.1 && t2 < ttAll[i].t2)
                    {
                        t2 = ttAll[i].t2;
                    }
                }
                if (t2 - t1 > dist - 0.1)
                {
                    ZTT ttz = new ZTT(0, dist);
                    ttAll.Clear();
                    ttAll.Add(ttz);
                    return 1;
                }
                // Existing intervals inside the widened one are dropped. The new one is inserted
                // after those ending before t1, which keeps ttAll in ascending order.
                ttAll.RemoveAll(z => z.t1 > t1 - 0.1 && z.t2 < t2 + 0.1);
                int i2 = 0;
                for (int j = 0; j < ttAll.Count; j++)
                {
                    if (t1 <= ttAll[j].t2) continue;
                    i2++;
                }

                ttAll.Insert(i2, new ZTT(t1, t2));
            }

            return 0;
        }
        /// <summary>
        /// Replaces each interval in xtt with the pieces left after removing every ttDel interval
        /// via hidtt, keeping xtt's order.
        /// </summary>
        public static void hidttDel(List<ZTT> xtt, List<ZTT> ttDel)
        {
            List<ZTT> ts1 = new List<ZTT>(8);
            List<ZTT> ts2 = new List<ZTT>(8);
            for (int i = 0; i < xtt.Count; i++) //削除区間配列(xtt)を操作
            {
                hidtt(xtt[i].t1, xtt[i].t2, ttDel, ts1);
                for (int i1 = 0; i1 < ts1.Count; i1++)
                {
                    ts2.Add(ts1[i1]);
                }
            }

            xtt.Clear();
            for (int i1 = 0; i1 < ts2.Count; i1++)//s2をアウトプットへ値渡し
            {
                xtt.Add(ts2[i1]);
            }
        }
        /// <summary>
        /// Intersects circle c with line l by solving t^2 + 2bt + d = 0 for the parameter t of
        /// l.PVT. b is the projection of p1 - centre on l.v and d is |p1 - centre|^2 - r^2; this
        /// form assumes l.v has unit length. Returns -1 with count 0 when they do not meet, and pp
        /// needs room for two points.
        /// </summary>
        public static int intCL(Circle c, ZPV l, V2D[] pp, out int count)
        {
            double b = dot(sub(l.p1, c.pc), l.v);
            double d = ppd(l.p1, c.pc);
            d = d * d - c.r * c.r;
            double d2 = b * b - d;
            count = 0;
            // A discriminant within 0.01 of zero is taken as tangent, giving one point.
            if (System.Math.Abs(d2) < 0.01) //一つ
            {
                count = 1;
                pp[0] = l.PVT(-b);
            }
            else
            {
                if (d2 < 0) return -1;
                count = 2;
                // Example: centre (0,0), r=5, line from (-10,3) along (1,0): b=-10, d=84,
                // discriminant 16, root 4, so t=6 and 14, giving points (-4,3) and (4,3).
                d2 = Math.Sqrt(d2);
                pp[0] = l.PVT(-b - d2);
                pp[1] = l.PVT(-b + d2);
            }
            return 0;
        }
        /// <summary>
        /// Intersects two circles and returns -1 with n 0 when the centres are closer than 0.1 or
        /// the circles do not meet. u is the distance from c1's centre along the centre line to the
        /// common chord, and d is the squared half-chord length.
        /// </summary>
        public static int intCC(Circle c1, Circle c2, V2D[] pp, out int n)
        {
            ppvd(c1.pc, c2.pc, out var v2, out var u1);
            if (u1 < 0.1) //同一点である
            {
                n = 0;
                return -1;
            }
            double u = (u1 * u1 + c1.r * c1.r - c2.r * c2.r) / (u1 + u1); //一方の円の中心から他方の円の中心におろした垂線の足と距離
            double d = c1.r * c1.r - u * u;
            if (System.Math.Abs(d) < 0.01)
            {
                pp[0] = pvt(c1.pc, v2, u);
                n = 1;
            }
            else
            {
                if (d < 0)
                {
                    n = 0;
                    return -1;
                }
                // Example: centres (0,0) and (8,0), both r=5: u=(64+25-25)/16=4, d=25-16=9, w=3.
                // The points lie 4 along the centre line and 3 to either side of it.
                double w = Math.Sqrt(d);
                pp[0] = pvtd(c1.pc, v2, u, -w);
                pp[1] = pvtd(c1.pc, v2, u, w);
                n = 2;
            }
            return 0;
        }
        /// <summary>
        /// Intersects two infinite lines, using p3 = ccw(l2.v) as the normal of l2. Dotting with it
        /// removes l2's own parameter and leaves u1 as l1's parameter at the crossing. Returns -1
        /// with p zero when the dot is within 1e-10 of zero (parallel).
        /// </summary>
        public static int intLL(ZPV l1, ZPV l2, out V2D p)
        {
            V2D p3 = ccw(l2.v);
            double d = dot(l1.v, p3);
            if (System.Math.Abs(d) < 1e-10) //平行
            {
                p = new V2D(0);
                return -1;
            }
            else
            {
                double u1 = dot(sub(l2.p1, l1.p1), p3) / d;
                p = l1.PVT(u1);
            }
            return 0;
        }
        public static int intLL(V2D p1, V2D v1, V2D p2, V2D v2, out V2D p)
        {
            return intLL(new ZPV(p1, v1), new ZPV(p2, v2), out p);
        }
        /// <summary>
        /// The segments are converted to ZPV lines, so the result is the infinite-line crossing
        /// even beyond the segment ends.
        /// </summary>
        public static int intPP(ZPP s, V2D p2S, V2D p2E, out V2D p)
        {
            return intLL((ZPV)s, (ZPV)new ZPP(p2S, p2E), out p);
        }
        public static int intPP(V2D p1s, V2D p1e, V2D p2S, V2D p2E, out V2D p)
        {
            return intLL((ZPV)new ZPP(p1s, p1e), (ZPV)new ZPP(p2S, p2E), out p);
        }

        /// <summary>
        /// Adds to xKp each crossing of line with the edges of ap taken as an open polyline, with
        /// no closing edge from last vertex to first. Parallel edges, crossings outside an edge's
        /// finite extent and points that dupe reports as present are skipped.
        /// </summary>
        public static void intPolLine(XV2D ap, ZPV line, V2D v, XV2D xKp)
        {
            for (int i = 0; i < ap.Count - 1; i++)
            {
                ZPP l1 = new ZPP(ap[i], ap[i + 1]);
                V2D pp;
                if (intLL(line, (ZPV)l1, out pp) != 0) continue;
                double t = l1.PVPT(pp);
                if (l1.交点が有限直線外部に存在する(t)) continue;
                if (dupe(xKp, pp) != 0) continue;
                xKp.Add(pp);
            }

            return;
        }

        /// <summary>
        /// Writes cross and returns 0 only when the lines cross at a point relTR accepts for both
        /// segments; otherwise returns -1 and leaves cross unchanged.
        /// </summary>
        public static int intPPS(V2D a1, V2D a2, V2D b1, V2D b2, ref V2D cross)
        {
            if (intPP(new ZPP(a1, a2), b1, b2, out var ppr) != 0)
            {
                return -1;
            }

            if (!relTR(a1, a2, ppr)) return -1;
            if (!relTR(b1, b2, ppr)) return -1;
            cross = ppr;
            return 0;
        }

        /// <summary>
        /// Appends to cross the points where segment p1-p2 meets the circle (pc, rr), filtered by
        /// relTR against the segment and, when bArc is set, by inAngle with sdo and rdo. The final
        /// test counts points already in cross, so it returns 0 whenever cross is non-empty
        /// afterwards.
        /// </summary>
        public static int intAL(bool bArc, V2D p1, V2D p2, V2D pc, double rr, double sdo, double rdo, XV2D cross)
        {
            V2D ueLp = ppv(p1, p2);
            V2D[] v2s = new V2D[2];
            if (intCL(new Circle(pc, rr), new ZPV(p1, ueLp), v2s, out var n2) != 0)
            {
                return -1;
            }

            for (int i = 0; i < n2; i++)
            {
                if (bArc && !inAngle(v2s[i], pc, sdo, rdo)) continue;
                if (!relTR(p1, p2, v2s[i])) continue;
                cross.Add(v2s[i]);
            }

            if (cross.Count < 1) return -1;
            return 0;
        }

        /// <summary>
        /// Same for two circles: points must always pass the first arc's angle test, and the second
        /// arc's only when bArc is set.
        /// </summary>
        public static int intAA(bool bArc, V2D pc1, double r1, double sdo1, double rdo1, V2D pc2, double r2, double sdo2, double rdo2, XV2D cross)
        {
            V2D[] v2s = new V2D[2];
            if (intCC(new Circle(pc1, r1), new Circle(pc2, r2), v2s, out var n2) != 0)
            {
                return -1;
            }

            for (int i = 0; i < n2; i++)
            {
                if (!inAngle(v2s[i], pc1, sdo1, rdo1)) continue;
                if (bArc && !inAngle(v2s[i], pc2, sdo2, rdo2)) continue;
                cross.Add(v2s[i]);
            }

            if (cross.Count < 1) return -1;
            return 0;
        }
        /// <summary>
        /// Increments s_NumCall[0] once per call and adds the input area count to s_NumCall[1]. An
        /// empty input clears OutList. Up to 12 areas whose bounding boxes have relBB 0 for every
        /// pair are copied unchanged. Otherwise each outline is split at crossings with the other
        /// areas, pieces are filtered by a midpoint test, and the rest are linked.
        /// </summary>
        public static void joinAA(XAL2D JoinList, XAL2D OutList)
        {
            s_NumCall[0]++;
            s_NumCall[1] += JoinList.Num;
            if (JoinList.Num == 0)
            {
                OutList.Init();
                return;
            }

            if (JoinList.Num <= 12)
            {
                int icase = 0;
                for (int i = 0; i < JoinList.Num - 1; i++)
                {
                    for (int j = i + 1; j < JoinList.Num; j++)
                    {
                        if (relBB(JoinList[i].Box, JoinList[j].Box) == 0) continue;
                        icase = 1; break;
                    }

                    if (icase == 1) break;
                }

                if (icase == 0)
                {
                    JoinList.Copy(OutList);
                    return;
                }
            }

            // bijRel stores relBB for each pair i<j in row order; Acal_CheckBrel is given the area
            // count and the pair indices to look an entry up.
            List<int> bijRel = new List<int>(JoinList.Num * JoinList.Num);
            for (int i = 0; i < JoinList.Num - 1; i++)
            {
                for (int j = i + 1; j < JoinList.Num; j++)
                {
                    int rel = relBB(JoinList[i].Box, JoinList[j].Box);
                    bijRel.Add(rel);
                }
            }

            XV2D v2s = new XV2D(200);
            List<ZII> iis = new List<ZII>(200);
            // For pairs whose boxes relate, crossings between every edge of area i and area j's
            // outline are collected in v2s, with their area and edge indices in iis.
            for (int i = 0; i < JoinList.Num - 1; i++)
            {
                XAR2D A1 = JoinList[i];
                for (int j = i + 1; j < JoinList.Num; j++)
                {
                    if (Acal_CheckBrel(bijRel, JoinList.Num, i, j) == 0) continue;

                    XAR2D A2 = JoinList[j];
                    for (int i1 = 0; i1 < A1.Num; i1++)//A1の要素との関係で全てのA2の間で追加
                    {
                        int next = A1.Next(i1);
                        Acal_intLA(new ZPP(A1[i1], A1[next]), i, i1, A2.Ap, j, v2s, iis);
                    }
                }
            }
            //交点を処理
            List<ZPP> ppList = new List<ZPP>(200);
            for (int i = 0; i < JoinList.Num; i++)
            {
                XAR2D AP = JoinList[i];
                for (int j = 0; j < AP.Num; j++)
                {
                    int next = AP.Next(j);
                    V2D pt1 = AP[j];
                    V2D pt2 = AP[next];
                    ZPP apezL = new ZPP(pt1, pt2);
                    // Acal_SetTarray gives the cut parameters for this edge. Each consecutive pair
                    // is one sub-piece, tested at its midpoint pm2.
                    List<double> ttL = Acal_SetTarray(apezL, i, j, v2s, iis);
                    for (int t = 0; t < ttL.Count - 1; t++)
                    {
                        ZPP ppezL = new ZPP();
                        ppezL.p1 = apezL.PVT(ttL[t]);
                        ppezL.p2 = apezL.PVT(ttL[t + 1]);
                        V2D pm2 = ppm(ppezL.p1, ppezL.p2);
                        int iCNT = 0;
                        for (int k = 0; k < JoinList.Num; k++)
                        {
                            if (k == i) continue; //同一事
                            if (Acal_CheckBrel(bijRel, JoinList.Num, i, k) == 0) continue; //==2 交差のとき，たんに外接矩形が重なっていても判定されている。

                            int? i2 = default;
                            int? ii1 = new int?(-1);
                            // A relAPI result of 0 against another related area (marked in the
                            // code as outside) discards the piece.
                            if (relAPI(JoinList[k], pm2, ref i2, ref ii1) == 0) //この位置が指定カットの外
                            {
                                iCNT = 1; break;
                            }

                            // A null or negative ii1 moves on to the next area. Otherwise the
                            // piece is discarded, unless k > i and area k's edge runs the same way
                            // (dot above the threshold). A coincident same-direction edge is
                            // therefore kept only on the area with the lower index.
                            if (!(ii1 >= 0)) continue;
                            if (k > i)
                            {
                                XAR2D AP1 = JoinList[k];
                                var AP1env2 = AHenV(AP1, ii1 ?? 0);
                                if (dot(AP1env2, apezL.v) > 0.999999500000375) continue;
                            }
                            iCNT = 1;
                            break;
                        }

                        if (iCNT == 1) continue;
                        ppList.Add(ppezL);
                    }
                }
            }
            // Acal_LinkLines joins the remaining pieces into OutList.
            Acal_LinkLines(ppList, (OutList));
        }
    }
}
