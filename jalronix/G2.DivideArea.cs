/*
 * Cuts 2D polygon areas against other areas and lines, and splits them into triangles and
 * quadrilaterals for drawing, all as static members of the partial class G2. The cut_ methods pair
 * each area in an XAL2D with the ZPP line entry at the same index of a List<ZPP>, and rebuild or
 * cut those areas with cutAA. They count their calls in the shared s_NumCall array, which
 * cut_Start zeroes and cut_End copies out. DivLineA, DivAreaA and DivCircleA sort a segment, a
 * polygon or a polygon built from a circle into parts inside and outside a cut area, and report 0,
 * 1 or 2. The Draw_ methods split a polygon into pieces (Draw_Add4 splits quadrilaterals, and
 * Draw_Adjust classifies and reorders each piece), handle holes, or slice an area into bands at
 * given coordinates.
 */
using System;
using System.Collections.Generic;
using CG;

namespace jalronix
{
    public sealed partial class G2
    {
        /// <summary>
        /// Rebuilds tzList, whose area i belongs to line entry xPV[i], so xPV must hold at least
        /// tzList.Num entries. Some other entries j count as cutters of area i: those whose p2 has
        /// a dot with xPV[i].p2 at or below the negative threshold, and whose p1 gives a pvp offset
        /// d2 within 0.1 of the line of entry i. Each cutter area is re-expressed along line i, and
        /// area i is cut by all of them. An area with no cutter passes through unchanged.
        /// </summary>
        public static void cut_tzList(
            XAL2D tzList,
            List<ZPP> xPV)
        {
            // Gets one entry per area added to InList, in the same order, so the two can replace
            // tzList and xPV together at the end.
            List<ZPP> PV = new List<ZPP>(10);
            // Increments the shared call counter that cut_Start resets and cut_End reports.
            s_NumCall[(int)CUT_ENUM.CUT_CODE_cut_tzList]++;
            int xListNum;
            xListNum = tzList.Num;
            XAL2D InList = new XAL2D(10);
            for (int i = 0; i < xListNum; i++)
            {
                V2D v3 = xPV[i].p1;
                V2D v4 = xPV[i].p2;
                // Collects the areas of the cutting entries, mapped into the coordinates of entry
                // i, for this i only.
                XAL2D xTzList = new XAL2D(2);
                for (int j = 0; j < xListNum; j++)
                {
                    // Skips the entry itself and any entry whose direction dot with v4 is above
                    // the negative threshold. Only entries whose p2 points opposite to v4 within
                    // that tolerance go on.
                    if (j == i ||
                        dot(v4, xPV[j].p2) > -0.999999500000375)
                        continue;
                    double d1, d2;
                    XAR2D tz, tzWK;
                    // Only d2 is read. Its absolute value must be at most 0.1 for entry j to act
                    // as a cutter.
                    pvp(v3, v4, xPV[j].p1, out d1, out d2);
                    if (Math.Abs(d2) <= 0.1)
                    {
                        tz = tzList[j];
                        tzWK = new XAR2D(20);
                        for (int k = 0; k < tz.Num; k++)
                        {
                            // Takes each vertex X of area j as a parameter along line j, turns it
                            // into a point with pvt, then projects that point onto line i with
                            // pvpt. The vertex Y is kept, so area j is re-expressed in the X/Y
                            // frame of entry i.
                            V2D v5 = pvt(xPV[j].p1, xPV[j].p2, tz[k].X);
                            double d3 = pvpt(v3, v4, v5);
                            tzWK.Add(new V2D(d3, tz[k].Y));
                        }
                        // Runs Ccw on the mapped copy before the copy joins the cutter list.
                        tzWK.Ccw();
                        xTzList.Add(tzWK);
                    }
                }
                XAL2D CutList;
                // With no cutter, area i is copied to the result as-is, with its own entry.
                if (xTzList.Num == 0)
                {
                    tzList.AddX(i, InList);
                    PV.Add(xPV[i]);
                }
                else
                {
                    XAR2D tzAreaOrg = tzList[i];
                    CutList = new XAL2D();
                    // Every piece that cutAA returns from area i gets a copy of xPV[i]. One input
                    // area can therefore yield several output areas that all share the same line
                    // entry.
                    cutAA(tzAreaOrg, xTzList, CutList, false);
                    for (int m = 0; m < CutList.Num; m++)
                    {
                        CutList.AddX(m, InList);
                        PV.Add(xPV[i]);
                    }
                }
            }
            // tzList is replaced by the pieces and xPV by their line entries, so the two stay
            // paired.
            InList.Copy(tzList);
            // Clears xPV and refills it in place, so a caller that holds the list reference sees
            // the new entries.
            xPV.Clear();
            for (int n = 0; n < PV.Count; n++)
                xPV.Add(PV[n]);
        }
        /// <summary>
        /// Cuts tzArea by those areas of tzList whose line entry runs along the line (p1, v), and
        /// returns the pieces. An entry qualifies when the dot of its p2 with v is at least the
        /// threshold and the pvp offset d2 of its p1 is within 0.1. Each qualifying area is shifted
        /// by the offset d1 and is dropped if its bounding box fails relBB against tzArea. tzList
        /// and xPV are only read.
        /// </summary>
        public static XAL2D cut_tzAreaBytzList(
            V2D p1,
            V2D v,
            XAR2D tzArea,
            XAL2D tzList,
            List<ZPP> xPV)
        {
            s_NumCall[(int)CUT_ENUM.CUT_CODE_cut_tzAreaBytzList]++;
            Box2D box = Aminmax(tzArea);
            XAL2D UmeList = new XAL2D(4);
            int xListNum = tzList.Num;
            for (int pnum = 0; pnum < xListNum; pnum++)
            {
                // Keeps only entries whose direction agrees with v, which is the opposite of the
                // test in cut_tzList.
                if (dot(v, xPV[pnum].p2) < 0.999999500000375)
                    continue;
                double d1, d2;
                pvp(p1, v, xPV[pnum].p1, out d1, out d2);
                if (Math.Abs(d2) > 0.1)
                    continue;
                XAR2D tz = tzList[pnum];
                XAR2D tzWK = new XAR2D(10);
                // Shifts every vertex along X by d1 and keeps Y. For example, with d1 = 2.5 the
                // vertex (1, 0) becomes (3.5, 0).
                for (int i = 0; i < tz.Num; i++)
                    tzWK.Add(new V2D(d1 + tz[i].X, tz[i].Y));
                Box2D bx = Aminmax(tzWK);
                // relBB returning 0 drops the candidate. DivAreaA treats that same result as the
                // area lying wholly outside the cut area.
                if (relBB(box, bx) == 0)
                    continue;
                UmeList.Add(tzWK);
            }
            XAL2D CutList = new XAL2D();
            cutAA(tzArea, UmeList, CutList, false);
            return CutList;
        }
        /// <summary>
        /// Zeroes every counter from 0 to CUT_CODE_MAX - 1. The counters are static, so they add up
        /// over all calls until the next reset.
        /// </summary>
        public static void cut_Start()
        {
            for ( int i = 0; i < (int)CUT_ENUM.CUT_CODE_MAX; i++ )
            { s_NumCall[i] = 0; }
        }
        /// <summary>
        /// Copies the counters into NumCall, which needs at least CUT_CODE_MAX elements. Otherwise
        /// the indexing throws IndexOutOfRangeException.
        /// </summary>
        public static void cut_End(int[] NumCall)
        {
            for (int i = 0; i < (int)CUT_ENUM.CUT_CODE_MAX; i++)
            { NumCall[i] = s_NumCall[i]; }
        }
        //==============================================================
        public static int DivLineA(
            V2D p1,    //分割線始点
            V2D p2,    //分割線終点
            XAR2D cutArea,  //切断面
            List<ZPP> xInLine,  //内側分割線リスト
            List<ZPP> xOutLine) //外側分割線リスト
        {
            // Builds the segment p1 to p2 and asks LinArea and LoutArea for its parts against the
            // outline of cutArea, filling xInLine and xOutLine.
            ZPP divLine = new ZPP();
            divLine.p1 = p1;
            divLine.p2 = p2;
            LinArea(divLine, cutArea.Ap, xInLine);
            LoutArea(divLine, cutArea.Ap, xOutLine);
            int retCode = 0;
            // Checks the outside list first. The result is 0 when there is no outside part (even
            // if the inside list is empty as well), 1 when only outside parts exist, and 2 when
            // both exist.
            if (xOutLine.Count == 0)
                retCode = 0;
            else if (xInLine.Count == 0)
                retCode = 1;
            else
                retCode = 2;
            return retCode;
        }
        //===========================================================
        // 分割関数 -------------------------------+
        // retcode 0 : pArea == in  cutArea
        //         1 : pArea == out cutArea
        //         2 : pArea == cross cutArea
        public static int DivAreaA(
            XAR2D area2D,
            XAR2D cutArea,
            XAL2D InList,
            XAL2D OutList,
            ref List<ZPP> xInLine,
            ref List<ZPP> xOutLine)
        {
            // Sorts area2D against cutArea into InList and OutList, which are reset first. When
            // either line list is given, it also gathers the inside and outside parts of every
            // edge of area2D. The edge lists are filled before any early return, so they are
            // filled even when the result is 1. The ref parameters are never reassigned, only
            // cleared and appended to.
            List<ZPP> PPV = new List<ZPP>(10);
            InList.Init();
            OutList.Init();

            if (xInLine != null || xOutLine != null)
            {
                List<ZPP> PV;
                PV = new List<ZPP>(area2D.Num);
                for (int pcount = 0; pcount < area2D.Num; pcount++)
                {
                    // Pairs each vertex with the vertex Next gives, so there is one ZPP edge for
                    // every vertex of area2D.
                    ZPP pv = new ZPP();
                    pv.p1 = area2D[pcount];
                    pv.p2 = area2D[area2D.Next(pcount, 1)];
                    PV.Add(pv);
                }
                // Each list is cleared once, then collects the results of every edge.
                if (xOutLine != null)
                    xOutLine.Clear();
                if (xInLine != null)
                    xInLine.Clear();
                for (int i = 0; i < PV.Count; i++)
                {
                    if (xOutLine != null)
                    {
                        LoutArea(PV[i], cutArea.Ap, PPV);
                        for (int ind = 0; ind < PPV.Count; ind++)
                            xOutLine.Add(PPV[ind]);
                    }
                    if (xInLine != null)
                    {
                        PPV.Clear();
                        LinArea(PV[i], cutArea.Ap, PPV);
                        for (int ind = 0; ind < PPV.Count; ind++)
                            xInLine.Add(PPV[ind]);
                    }
                }
            }

            // A relBB result of 0 puts the whole area in OutList without calling cutAA.
            if (relBB(area2D.Box, cutArea.Box) == 0)
            {
                OutList.Add(area2D);
                return 1;
            }
            XAL2D CutList = new XAL2D();
            CutList.Add(cutArea);
            XAL2D outList = new XAL2D();

            // Uses cutArea as the single cutter. The pieces of area2D that cutAA leaves in outList
            // are the outside part.
            cutAA(area2D, CutList, outList, false);
            // With no outside piece, the whole of area2D counts as inside and is added unchanged.
            if (outList.Num == 0)
            {
                InList.Add(area2D);
                return 0;
            }
            outList.Copy(OutList);

            // When the area crosses the cut area, the outside pieces come from cutAA and the
            // inside pieces from prodAA.
            prodAA(area2D, cutArea, InList);
            return 2;
        }
        // 円の分割関数 -------------------------------+
        // retcode 0 : in  Area
        //         1 : out Area
        //         2 : cut Area
        public static int DivCircleA(
            V2D pc,
            double r,
            XAR2D cutArea,
            XAL2D InList,
            XAL2D OutList,
            List<ZPP> xInLine,  //内側分割線リスト
            List<ZPP> xOutLine) //外側分割線リスト
        {
            // Approximates the circle with centre pc and radius r by an n-gon, then classifies it
            // like DivAreaA. Unlike DivAreaA, it has no bounding-box shortcut, cutAA writes
            // straight into OutList, and xInLine and xOutLine must not be null. They are not
            // cleared, so results are appended to what they already hold.
            InList.Init();
            OutList.Init();

            // divNumCir picks the vertex count from r with 0.2 as its second argument.
            int n = divNumCir(r, 0.2);

            double th = 2.0 * Math.PI / n;
            XV2D area2D = new XV2D(n);
            for (int I = 0; I < n; I++)
            {
                double x = r * Math.Cos(th * I);
                double y = r * Math.Sin(th * I);
                area2D.Add(pvtd(pc, xy(1, 0), x, y));
            }
            List<ZPP> PPV = new List<ZPP>(10);
            for (int I = 0; I < n;I++ )
            {
                ZPP pv = new ZPP();
                pv.p1 = area2D[I];
                // The modulo closes the ring, so the last edge runs from vertex n-1 back to vertex
                // 0.
                pv.p2 = area2D[(I+1) % n];
                LoutArea(pv, cutArea.Ap, PPV);
                for (int ind = 0; ind < PPV.Count; ind++)
                    xOutLine.Add(PPV[ind]);
                PPV.Clear();
                LinArea(pv, cutArea.Ap, PPV);
                for (int ind = 0; ind < PPV.Count; ind++)
                    xInLine.Add(PPV[ind]);
            }
            XAR2D area2Da = new XAR2D(area2D);
            XAL2D CutList = new XAL2D();
            CutList.Add(cutArea);

            cutAA(area2Da, CutList, OutList, false);
            prodAA(area2Da, cutArea, InList);

            // Checks OutList first, so 0 is returned when nothing is outside, 1 when only outside
            // pieces exist, and 2 otherwise.
            int retCode = 2;
            if (OutList.Num == 0)
                retCode = 0;
            else if (InList.Num == 0)
                retCode = 1;
            return retCode;
        }

        //===========================================================
        public static void Draw_DivideArea(
            XAR2D InpArea,
            XAL2D DrawList,
            List<int> DrawType)
        {
            int i, j, k, n;
            // Splits a copy of InpArea into triangles and quadrilaterals. Each pass tries one
            // search after another until one finds a piece that Draw_Check accepts. That piece
            // goes through Draw_Add4 and is cut off with cutAA, and the first remaining piece
            // carries on to the next pass. The loop ends when 3 or 4 vertices remain, or when no
            // search succeeds. The pieces are then typed by Draw_Adjust and sorted, and their
            // types are appended to DrawType.
            DrawList.Init();

            XAR2D area2D = new XAR2D(InpArea);
            int debug = 0;
            if (debug == 1)
                area2D.DebugDump("area2D");
            int endFlag = 0;
            for (; ; )
            {
                // A triangle or quadrilateral left over is added directly. endFlag = 1 skips the
                // pol fallback after the loop.
                if (area2D.Num == 3 || area2D.Num == 4)
                {
                    Draw_Add4(area2D.Ap, DrawList);
                    endFlag = 1;
                    break;
                }
                List<int> xTyp = new List<int>(20);
                // xTyp gets one signed value per vertex. Every search below picks vertices by
                // whether that sign is positive, negative or zero.
                Avertex(area2D.Ap, xTyp);

                int setFlag = 0;
                XV2D wp = new XV2D(4);
                // First search: a run of four vertices typed ≤0, ≥0, ≥0, ≤0. The fourth vertex
                // must lie within 0.1 (by pvpd) of the line through vertex i along the direction
                // from i towards its previous vertex.
                for (i = 0; i < area2D.Num; i++)
                {
                    if (xTyp[i] > 0)
                        continue;
                    wp.Clear();
                    wp.Add(area2D[i]);
                    n = area2D.Prev(i, 1);
                    V2D ap = ppv(area2D[i], area2D[n]);
                    n = area2D.Next(i, 1);
                    if (xTyp[n] < 0)
                        continue;
                    wp.Add(area2D[n]);
                    n = area2D.Next(n, 1);
                    if (xTyp[n] < 0)
                        continue;
                    wp.Add(area2D[n]);
                    n = area2D.Next(n, 1);
                    if (xTyp[n] > 0)
                        continue;
                    if (Math.Abs(pvpd(area2D[i], ap, area2D[n])) > 0.1)
                        continue;
                    wp.Add(area2D[n]);
                    // A nonzero Draw_Check result rejects the candidate, and the search moves on
                    // to the next starting vertex.
                    if (Draw_Check(area2D, wp) != 0)
                        continue;
                    setFlag = 1;
                    break;
                }
                if (setFlag == 1)
                {
                    if (debug == 1)
                    {
                        for (i = 0; i < 4; i++)
                        { }
                    }
                    Draw_Add4(wp, DrawList);
                    XAL2D xInList1 = new XAL2D(wp);
                    XAL2D xOutList1 = new XAL2D();
                    cutAA(area2D, xInList1, xOutList1, false);
                    // Keeps only piece 0 of the cut result as the area for the next pass. Any
                    // further pieces cutAA returns are not subdivided.
                    area2D = xOutList1.Get(0);
                    continue;
                }
                // Second search: Draw_KataIri in mode 1 either fills wp and returns 99, or the
                // next search runs.
                int rtnsw = Draw_KataIri(area2D, xTyp, 1, wp);
                if (rtnsw == 99)
                {
                    if (debug == 1)
                    {
                        for (i = 0; i < 4; i++)
                        { }
                    }
                    Draw_Add4(wp, DrawList);
                    XAL2D xInList1 = new XAL2D(wp);
                    XAL2D xOutList1 = new XAL2D();
                    cutAA(area2D, xInList1, xOutList1, false);
                    area2D = xOutList1.Get(0);
                    continue;
                }
                rtnsw = 0;
                // Third search: an edge i→j with at least one endpoint typed ≤0 that is nearly
                // axis-aligned. It then looks for a triangle whose third corner lies within 0.1 of
                // that edge's line, two vertices back from i or two forward from j.
                for (i = 0; i < area2D.Num; i++)
                {
                    j = area2D.Next(i, 1);
                    if (xTyp[i] <= 0 || xTyp[j] <= 0)
                    {
                        double xdiff = Math.Abs(area2D[i].X - area2D[j].X);
                        double ydiff = Math.Abs(area2D[i].Y - area2D[j].Y);
                        // Skips the edge only when both its X and Y spans exceed 0.1.
                        // (0,0)-(5,0.05) passes, while (0,0)-(3,4) is skipped.
                        if (xdiff > 0.1 && ydiff > 0.1)
                            continue;
                        V2D ap = ppv(area2D[i], area2D[j]);
                        if (xTyp[i] < 0)
                        {
                            k = area2D.Prev(i, 1);
                            n = area2D.Prev(k, 1);
                            if (xTyp[k] > 0 && Math.Abs(pvpd(area2D[i], ap, area2D[n])) < 0.1)
                            {
                                wp.Clear();
                                wp.Add(area2D[i]);
                                wp.Add(area2D[n]);
                                wp.Add(area2D[k]);
                                if (Draw_Check(area2D, wp) != 0)
                                    continue;
                                rtnsw = 99;
                                break;
                            }
                        }
                        if (xTyp[j] < 0)
                        {
                            k = area2D.Next(j, 1);
                            n = area2D.Next(k, 1);
                            if (xTyp[k] > 0 && Math.Abs(pvpd(area2D[i], ap, area2D[n])) < 0.1)
                            {
                                wp.Clear();
                                wp.Add(area2D[n]);
                                wp.Add(area2D[j]);
                                wp.Add(area2D[k]);
                                if (Draw_Check(area2D, wp) != 0)
                                    continue;
                                rtnsw = 99;
                                break;
                            }
                        }
                    }
                }
                if (rtnsw == 99)
                {
                    if (debug == 1)
                    {
                        for (i = 0; i < 3; i++)
                        { }
                    }
                    Draw_Add4(wp, DrawList);
                    XAL2D xInList1 = new XAL2D(wp);
                    XAL2D xOutList1 = new XAL2D();
                    cutAA(area2D, xInList1, xOutList1, false);
                    area2D = xOutList1.Get(0);
                    continue;
                }
                rtnsw = 0;
                // Fourth search: four consecutive vertices n, i, j, k all typed ≥0, where the
                // edges i→n and j→k are both within the small dot threshold of perpendicular to
                // i→j. They form a quadrilateral whose far corner depends on which side is longer.
                for (i = 0; i < area2D.Num; i++)
                {
                    if (xTyp[i] < 0)
                        continue;
                    j = area2D.Next(i, 1);
                    if (xTyp[j] < 0)
                        continue;
                    V2D ap = ppv(area2D[i], area2D[j]);
                    k = area2D.Next(j, 1);
                    if (xTyp[k] < 0)
                        continue;
                    ZPP ppv1 = new ZPP(area2D[j], area2D[k]);
                    if (Math.Abs(dot(ap, ppv1.V)) > 0.000999999500000375)
                        continue;
                    n = area2D.Prev(i, 1);
                    if (xTyp[n] < 0)
                        continue;
                    ZPP ppv2 = new ZPP(area2D[i], area2D[n]);
                    if (Math.Abs(dot(ap, ppv2.V)) > 0.000999999500000375)
                        continue;
                    wp.Clear();
                    // Sides equal within 0.1 use all four vertices. Otherwise the longer side is
                    // cut back: with j→k 5 long and i→n 3 long, the fourth point comes from pvd at
                    // j along ap with distance 3.
                    if (Math.Abs(ppv1.Dist - ppv2.Dist) < 0.1)
                    {
                        wp.Add(area2D[i]);
                        wp.Add(area2D[j]);
                        wp.Add(area2D[k]);
                        wp.Add(area2D[n]);
                    }
                    else
                    if (ppv1.Dist > ppv2.Dist)
                    {
                        wp.Add(area2D[i]);
                        wp.Add(area2D[j]);
                        wp.Add(pvd(area2D[j], ap, ppv2.Dist));
                        wp.Add(area2D[n]);
                    }
                    else
                    {
                        wp.Add(area2D[i]);
                        wp.Add(area2D[j]);
                        wp.Add(area2D[k]);
                        wp.Add(pvd(area2D[i], ap, ppv1.Dist));
                    }
                    if (Draw_Check(area2D, wp) != 0)
                        continue;

                    if (debug == 1)
                    {
                        for (n = 0; n < 4; n++)
                        { }
                    }
                    Draw_Add4(wp, DrawList);
                    XAL2D xInList1 = new XAL2D(wp);
                    XAL2D xOutList1 = new XAL2D();
                    cutAA(area2D, xInList1, xOutList1, false);
                    if (debug == 1)
                        area2D.DebugDump("area2D");
                    area2D = xOutList1.Get(0);
                    // This search cuts inside its own loop. Setting rtnsw to 99 skips the fallback
                    // below, and the outer loop runs again.
                    rtnsw = 99;
                    break;
                }
                if (rtnsw != 99)
                {
                    // Fifth search: for each nearly axis-aligned edge with both ends typed ≥0, it
                    // builds a quadrilateral from the edge and from its crossing points with the
                    // neighbouring edges. The crossings are taken on a parallel line at the
                    // smaller PVPD distance of the two neighbours. The candidate with the smallest
                    // Aarea wins.
                    double lmin = 1e20;
                    int lmini = -1;
                    XV2D wpb = new XV2D(4);
                    for (i = 0; i < area2D.Num; i++)
                    {
                        if (xTyp[i] < 0)
                            continue;
                        j = area2D.Next(i, 1);
                        if (xTyp[j] < 0)
                            continue;

                        double xdiff = Math.Abs(area2D[i].X - area2D[j].X);
                        double ydiff = Math.Abs(area2D[i].Y - area2D[j].Y);
                        if (xdiff > 0.1 && ydiff > 0.1)
                            continue;
                        int avx = area2D.Next(j, 1);
                        int avz = area2D.Prev(i, 1);
                        // Needs at least one neighbour typed ≥0 to take part.
                        if (xTyp[avz] < 0 && xTyp[avx] < 0)
                            continue;
                        ZPP ppv1 = new ZPP(area2D[i], area2D[j]);
                        double xda = ppv1.PVPD(area2D[avz]);
                        double xdb = ppv1.PVPD(area2D[avx]);
                        double xd = xda;
                        if (xdb < xd)
                            xd = xdb;
                        // Uses the smaller of the two neighbour distances, so the quadrilateral
                        // only reaches as far as the nearer neighbour.
                        V2D cp1 = ppv1.PVD(xd);
                        wp.Clear();
                        wp.Add(area2D[i]);
                        wp.Add(area2D[j]);

                        // A nonzero intLL result means no usable crossing, so the edge is skipped.
                        if (intLL(
                            new ZPV(cp1, ppv1.V),
                            new ZPV(area2D[j], ppv(area2D[j], area2D[avx])), out V2D INT2) != 0)
                            continue;
                        if (intLL(
                            new ZPV(cp1, ppv1.V),
                            new ZPV(area2D[i], ppv(area2D[i], area2D[avz])), out V2D INT1) != 0)
                            continue;
                        wp.Add(INT2);
                        wp.Add(INT1);
                        setFlag = 0;
                        for (int pnum = 0; pnum < area2D.Num; pnum++)
                        {
                            int? resp = null, resl = null;
                            // A relAP result of 0 for any polygon vertex against the candidate
                            // rejects it.
                            if (relAP(wp, area2D[pnum], ref resp, ref resl) == 0)
                            {
                                setFlag = 1;
                                break;
                            }
                        }
                        if (setFlag == 1)
                            continue;
                        double? land = 0;
                        V2D? xcg = null;
                        int? xiMax = null;
                        Aarea(wp, ref land, ref xcg, ref xiMax);
                        // lmin starts at 1e20 and lmini at -1, so lmini stays -1 only when no
                        // candidate survives.
                        if (land < lmin)
                        {
                            lmin = (double)land;
                            wp.Copy(wpb);
                            lmini = i;
                        }
                    }

                    if (lmini >= 0)
                    {
                        if (debug == 1)
                        {
                            for (i = 0; i < 4; i++)
                            { }
                        }
                        Draw_Add4(wpb, DrawList);
                        XAL2D xInList1 = new XAL2D(wpb);
                        XAL2D xOutList1 = new XAL2D(wpb);
                        cutAA(area2D, xInList1, xOutList1, false);
                        area2D = xOutList1.Get(0);
                        continue;
                    }

                    // Last search: Draw_KataIri in mode 0. If it does not return 99, the loop
                    // stops and the remainder goes to pol.
                    rtnsw = Draw_KataIri(area2D, xTyp, 0, wp);
                    if (rtnsw == 99)
                    {
                        if (debug == 1)
                        {
                            for (i = 0; i < 4; i++)
                            { }
                        }
                        Draw_Add4(wp, DrawList);
                        XAL2D xInList1 = new XAL2D(wp);
                        XAL2D xOutList1 = new XAL2D(wp);
                        cutAA(area2D, xInList1, xOutList1, false);
                        area2D = xOutList1.Get(0);
                        continue;
                    }
                    else
                        break;
                }
            }
            if (endFlag == 0)
            {
                if (debug == 1)
                {
                    for (i = 0; i < area2D.Num; i++)
                    {
                    }
                }
                XAL2D xDrawList = new XAL2D();
                XAL2D xDrawTyp = new XAL2D();
                // The area left when no search succeeds is split by pol with 3 as its argument.
                // The result is appended to DrawList.
                pol(area2D, xDrawList, 3, xDrawTyp);
                xDrawTyp.CopyX(DrawList);
            }

            List<int> plx = new List<int>(20);
            for (int k1 = 0; k1 < DrawList.Num; k1++)
            {
                int it;
                // Gets a type for each piece: -1, 0, 1 or 2, as Draw_Adjust assigns.
                Draw_Adjust(DrawList[k1].Ap, out it);
                plx.Add(it);
            }
            List<double> sc = new List<double>(DrawList.Num + 1);
            List<int> ri = new List<int>(DrawList.Num + 1);
            for (int k2 = 0; k2 < (DrawList.Num + 1); k2++)
                ri.Add(0);
            for (int k3 = 0; k3 < DrawList.Num; k3++)
            {
                // Sort key = type·1e8 + YMin·1000 + XMin. A piece of type 1 with YMin 2.5 and XMin
                // 7 gets 100002507, so pieces order by type, then lowest Y, then lowest X, while
                // the coordinate part stays below the 1e8 step.
                double dw = plx[k3] * 100000000.0;
                Box2D bx = Aminmax(DrawList[k3]);
                dw += bx.YMin * 1000 + bx.XMin;
                sc.Add(dw);
            }
            // sortFx fills ri so that ri[k] is the index of the k-th piece in the order used
            // below. ri has Num+1 zero slots.
            sortFx(sc, ri);
            XAL2D WKList = new XAL2D();
            // Rebuilds DrawList in sorted order and appends each piece's type to DrawType in step.
            // DrawType is not cleared here.
            DrawList.Copy(WKList);
            DrawList.Init();
            for (int k4 = 0; k4 < WKList.Num; k4++)
            {
                n = ri[k4];
                WKList.AddX(n, DrawList);
                DrawType.Add(plx[n]);
            }
        }
        // Hole分割を考慮した描画処理
        public static void Draw_DivideAreaHole(
            XAL2D areaList,
            List<int> xTyp,   //1:通常 -1:穴
            XAL2D DrawList,
            List<int> DrawType)
        {
            // Draws every area with xTyp ≥ 0, where xTyp must have an entry for each area. Each
            // such area is first cut by all the areas marked as holes (xTyp < 0). The cut pieces
            // are then drawn by Draw_DivideArea, or by Draw_DivideByHole when hole pieces touch
            // them. All results go into WDrawList and wTyp, then replace DrawList and DrawType,
            // and finally go through Draw_JoinKukei.
            int i, j;
            XAL2D holeList = new XAL2D(2);
            List<int> wTyp = new List<int>(40);

            int debug = 0;
            if (debug == 1)
            {
                for (i = 0; i < areaList.Num; i++)
                    areaList[i].DebugDump("areaLists");
            }
            XAL2D xInList = new XAL2D(4);
            // Collects every hole into xInList, to serve as the cutter list for each normal area.
            for (i = 0; i < areaList.Num; i++)
            {
                if (xTyp[i] < 0)
                    areaList.AddX(i, xInList);
            }
            XAL2D WDrawList = new XAL2D(40);
            for (i = 0; i < areaList.Num; i++)
            {
                if (xTyp[i] < 0)
                    continue;
                XAR2D area2D = areaList.Get(i);
                if (debug == 1)
                    area2D.DebugDump("area2D");

                XAL2D xOutList = new XAL2D();
                cutAA(area2D, xInList, xOutList, false);

                XAL2D xAreaPlus = new XAL2D(4);
                XAL2D xAreaMinus = new XAL2D(4);
                // The sign of GetiRot splits the cut pieces. Positive pieces are drawn, and the
                // others are held as possible holes.
                for (j = 0; j < xOutList.Num; j++)
                {
                    if (xOutList.GetiRot(j) > 0)
                        xOutList.AddX(j, xAreaPlus);
                    else
                        xOutList.AddX(j, xAreaMinus);
                }
                for (j = 0; j < xAreaPlus.Num; j++)
                {
                    area2D = xAreaPlus.Get(j);
                    if (debug == 1)
                        area2D.DebugDump("area2D");

                    if (xAreaMinus.Num == 0)
                    {
                        // DrawType is cleared before each call because Draw_DivideArea appends to
                        // it. That keeps DrawType[j1] aligned with DrawList[j1] in the copy loop.
                        DrawType.Clear();
                        Draw_DivideArea(area2D, DrawList, DrawType);
                        for (int j1 = 0; j1 < DrawList.Num; j1++)
                        {
                            wTyp.Add(DrawType[j1]);
                            DrawList.AddX(j1, WDrawList);
                        }
                        continue;
                    }

                    holeList.Init();
                    for (int k = 0; k < xAreaMinus.Num; k++)
                    {
                        XAR2D holeArea = xAreaMinus[k];
                        int setFlag = 0;
                        // A hole piece is used for this area only when at least one of its
                        // vertices gets relAPI = 0 against the area. Accw is applied to it before
                        // it is added to holeList.
                        for (int pnum = 0; pnum < holeArea.Num; pnum++)
                        {
                            int? resp = null, resl = null;
                            if (relAPI(area2D.Ap, area2D.Box,
                                holeArea[pnum],
                                ref resp, ref resl) == 0)
                            {
                                setFlag = 1;
                                break;
                            }
                        }
                        if (setFlag == 1)
                        {
                            Accw(holeArea);
                            xAreaMinus.AddX(k, holeList);
                        }
                    }
                    if (holeList.Num == 0)
                    {
                        DrawType.Clear();
                        Draw_DivideArea(area2D, DrawList, DrawType);
                        for (int j1 = 0; j1 < DrawList.Num; j1++)
                        {
                            wTyp.Add(DrawType[j1]);
                            DrawList.AddX(j1, WDrawList);
                        }
                        continue;
                    }

                    DrawType.Clear();
                    Draw_DivideByHole(area2D, holeList, DrawList, DrawType);
                    for (int j1 = 0; j1 < DrawList.Num; j1++)
                    {
                        wTyp.Add(DrawType[j1]);
                        DrawList.AddX(j1, WDrawList);
                    }
                }
            }
            // DrawList and DrawType serve as scratch inside the loop and are refilled here from
            // the collected results.
            DrawList.Init();
            DrawType.Clear();
            for (j = 0; j < WDrawList.Num; j++)
            {
                DrawType.Add(wTyp[j]);
                WDrawList.AddX(j, DrawList);
            }
            Draw_JoinKukei(DrawList, DrawType);
            if (debug == 1)
            {
                for (j = 0; j < DrawList.Num; j++)
                    DrawList[j].DebugDump("DrawList");
            }
        }
        /// <summary>
        /// Slices area2D into bands between consecutive values of xs, which is sorted in place, so
        /// the caller's list changes. A |dir| of 1 cuts at X values, and any other dir cuts at Y
        /// values. A negative dir walks the bands in reverse. Fewer than two values give no bands
        /// and return 0.
        /// </summary>
        public static int Draw_DivideArea(XAR2D area2D,
                                          int dir,
                                          List<double> xs,
                                          XAL2D DrawList,
                                          ref List<int> xType)
        {
            xs.Sort();
            DrawList.Init();
            V2D v;
            V2D wh1;
            V2D wh2;
            // cutAL is given a point and a side vector. wh1 and wh2 point opposite ways, so each
            // band is cut at its lower and at its upper coordinate.
            if (Math.Abs(dir) == 1)
            {
                v = xy(1, 0);
                wh1 = xy(0, 1);
                wh2 = xy(0, -1);
            }
            else
            {
                v = xy(0, 1);
                wh1 = xy(-1, 0);
                wh2 = xy(1, 0);
            }
            if (xType != null)
                xType.Capacity = xs.Count;
            for (int i = 0; i < xs.Count - 1; i++)
            {
                int i1 = i;
                // Reverse order: with xs = {0, 5, 10} and dir = -1, i = 0 gives band 1 (5..10) and
                // i = 1 gives band 0.
                if (dir < 0)
                    i1 = xs.Count - 2 - i;
                // Values closer than 0.1 form no band.
                if (Math.Abs(xs[i1] - xs[i1 + 1]) < 0.1)
                    continue;
                XAL2D pwl = cutAL(area2D,
                                    xy(v.x * xs[i1], v.y * xs[i1]),
                                    wh1);
                for (int j = 0; j < pwl.Num; j++)
                {
                    XAL2D pcl = cutAL(pwl.Get(j),
                                        xy(v.x * xs[i1 + 1], v.y * xs[i1 + 1]),
                                        wh2);
                    pcl.CopyX(DrawList);
                    // Each piece is tagged with the index of its band, not with the position at
                    // which it was produced.
                    if (xType != null)
                        for (int k = 0; k < pcl.Num; k++)
                            xType.Add(i1);
                }
            }
            return DrawList.Num;
        }
        /// <summary>
        /// Copies areaOrg, removes short lines with Draw_DeleteShortYaneLine, and runs three
        /// separation passes that may modify BuffArea and fill SepList. Each non-empty SepList is
        /// appended to xDrawList. The remaining area is then sliced horizontally at its distinct
        /// vertex Y values plus the first nCut values of xCut, so nCut must not exceed xCut.Count.
        /// The separated pieces are merged back at the end.
        /// </summary>
        public static int Draw_DivideAreaX(
            XAR2D areaOrg,
            List<double> xCut, int nCut,
            XAL2D DrawList)
        {
            XAR2D BuffArea = new XAR2D(areaOrg);
            List<double> wp = new List<double>();
            XAL2D SepList = new XAL2D(4);
            int debug = 0;
            if (debug == 1)
            {
                for (int j = 0; j < BuffArea.Num; j++)
                { }
            }
            XAL2D xDrawList = new XAL2D(8);
            Draw_DeleteShortYaneLine(BuffArea);

            Draw_SeparateYaneTokki(BuffArea, SepList);
            if (SepList.Num == 0)
            {
                if (debug == 1)
                { }
            }
            else
            {
                if (debug == 1)
                {
                    SepList.DebugDump("SepList");
                    BuffArea.DebugDump("area2D");
                }
                SepList.CopyX(xDrawList);
            }
            Draw_SeparateGaihekiTokki(BuffArea, SepList);
            if (SepList.Num == 0)
            {
                if (debug == 1)
                { }
            }
            else
            {
                if (debug == 1)
                {
                    SepList.DebugDump("SepList");
                    BuffArea.DebugDump("area2D");
                }
                SepList.CopyX(xDrawList);
            }
            Draw_SeparateTriangle(BuffArea, SepList);
            if (SepList.Num == 0)
            {
                if (debug == 1)
                { }
            }
            else
            {
                if (debug == 1)
                {
                    for (int k = 0; k < SepList.Num; k++)
                    {
                        XAR2D area21 = SepList[k];
                        for (int j = 0; j < area21.Num; j++)
                        { }
                    }
                    for (int j = 0; j < BuffArea.Num; j++)
                    {
                    }
                }
                SepList.CopyX(xDrawList);
            }

            int snum = BuffArea.Num;

            DrawList.Init();
            if (snum > 0)
            {
                wp.Capacity = snum;
                // dupe returning 0 admits a value. Vertex Y values come first, then the extra cut
                // values.
                for (int j = 0; j < snum; j++)
                    if (dupe(wp, BuffArea[j].y) == 0)
                        wp.Add(BuffArea[j].y);
                for (int j = 0; j < nCut; j++)
                    if (dupe(wp, xCut[j]) == 0)
                        wp.Add(xCut[j]);
                List<int> DrawType = null;
                // dir 2 slices at Y values. The null DrawType means no band indices are collected.
                Draw_DivideArea(BuffArea, 2, wp, DrawList, ref DrawType);
            }
            Draw_AppendSepList(xDrawList, DrawList);

            return DrawList.Num;
        }
        // 三角形、四角形
        private static void Draw_Add4(XV2D ap, XAL2D DrawList)
        {
            // Triangles are added as they are, and anything other than 3 or 4 points is ignored. A
            // quadrilateral with either pair of opposite edges parallel, within the dot threshold,
            // is added whole. Any other quadrilateral is split into two triangles along the
            // diagonal that stays farther from the nearer of its two off-diagonal vertices.
            if (ap.Count != 4)
            {
                if (ap.Count == 3)
                    DrawList.Add(ap);
                return;
            }
            int ir1 = 0, ir2 = 0, iret = 0;
            V2D v;
            v = ppv(ap[0], ap[1]);
            V2D w2 = ppv(ap[3], ap[2]);
            if (dot(v, w2) > 0.999999500000375)
                ir1 = 1;
            v = ppv(ap[1], ap[2]);
            w2 = ppv(ap[0], ap[3]);
            if (dot(v, w2) > 0.999999500000375)
                ir2 = 1;
            if (ir1 + ir2 > 0)
            {
                DrawList.Add(ap);
                return;
            }
            V2D[] wp = new V2D[2];
            double[] adp = new double[2];
            // adp[i] is the smaller |pvpd| of the two remaining vertices from diagonal 0-2 (i = 0)
            // or diagonal 1-3 (i = 1).
            for (int i = 0; i < 2; i++)
            {
                V2D wp1, wp2;
                if (i == 0)
                {
                    wp1 = ap[0];
                    wp2 = ap[2];
                    wp[0] = ap[1];
                    wp[1] = ap[3];
                }
                else
                {
                    wp1 = ap[1];
                    wp2 = ap[3];
                    wp[0] = ap[0];
                    wp[1] = ap[2];
                }
                V2D wc = ppv(wp1, wp2);
                double dt1 = Math.Abs(pvpd(wp1, wc, wp[0]));
                double dt2 = Math.Abs(pvpd(wp1, wc, wp[1]));
                if (dt2 < dt1)
                    dt1 = dt2;
                adp[i] = dt1;
            }
            // Ties go to diagonal 0-2. With adp = {2, 0.5}, the triangles are (0,1,2) and (0,2,3).
            if (adp[0] >= adp[1])
                iret = 0;
            else
                iret = 1;
            XV2D wp3 = new XV2D(3);
            if (iret == 0)
            {
                wp3.Add(ap[0]);
                wp3.Add(ap[1]);
                wp3.Add(ap[2]);
                DrawList.Add(wp3);
                wp3.Clear();
                wp3.Add(ap[0]);
                wp3.Add(ap[2]);
                wp3.Add(ap[3]);
                DrawList.Add(wp3);
            }
            else
            {
                wp3.Add(ap[0]);
                wp3.Add(ap[1]);
                wp3.Add(ap[3]);
                DrawList.Add(wp3);
                wp3.Clear();
                wp3.Add(ap[1]);
                wp3.Add(ap[2]);
                wp3.Add(ap[3]);
                DrawList.Add(wp3);
            }
        }
        // 指定段線上にあるTOKKI点のチェック
        private static int Draw_OnLine(V2D p1,
                                       V2D v,
                                       List<ZTT> xtt,
                                       V2D ps, V2D pe,
                                       out V2D? p)
        {
            // Tries each ZTT entry in list order, t1 before t2. It turns the parameter into a
            // point on line (p1, v) with pvt and returns 1 with the first point for which relLP
            // against segment ps-pe is 0. Otherwise it returns 0 with p set to null.
            ZPP ppv = new ZPP(ps, pe);
            for (int ind = 0; ind < xtt.Count; ind++)
            {
                for (int i = 0; i < 2; i++)
                {
                    double xt = xtt[ind].t1;
                    if (i != 0)
                        xt = xtt[ind].t2;
                    V2D wp = pvt(p1, v, xt);
                    if (relLP(ppv, wp) == 0)
                    {
                        p = wp;
                        return 1;
                    }
                }
            }
            p = null;
            return 0;
        }
        #region AreaDivDraw
        /// <summary>
        /// Classifies a piece and reorders its vertices through Aorder. The types are: -1 for an
        /// empty list or more than 4 points, 2 for a triangle, 0 when both pairs of opposite edges
        /// are parallel and edges 0→1 and 1→2 are perpendicular, 1 when at least one pair is
        /// parallel, and -1 for any other quadrilateral. A list of 1 or 2 points passes the first
        /// test and reaches the four-point code, which reads ap[3].
        /// </summary>
        public static void Draw_Adjust(XV2D ap, out int iType, int iOpt = 0)
        {
            if (ap.Count > 4 || ap.Count == 0)
            {
                iType = -1;
                return;
            }
            int ir1, ir2, ir3;

            if (ap.Count == 3)
            {
                iType = 2;
                // With iOpt 1, a triangle whose edge has |Y| below the small threshold passes that
                // edge's start index to Aorder. Aorder is not called when that index is 0.
                if (iOpt == 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        int k = ap.Next(i, 1);
                        V2D v = ppv(ap[i], ap[k]);
                        if (Math.Abs(v.Y) < 0.000999999500000375)
                        {
                            if (i != 0)
                                Aorder(ap, i);
                            return;
                        }
                    }
                }
                double dx = -1.0e20;
                int kmax = 0;
                // Otherwise the start of the longest edge is passed to Aorder, and the first of
                // equal lengths wins. Edge lengths 3, 5, 4 give kmax = 1.
                for (int i = 0; i < ap.Count; i++)
                {
                    int j = ap.Next(i, 1);
                    double wdx = ppd(ap[i], ap[j]);
                    if (wdx > dx)
                    {
                        dx = wdx;
                        kmax = i;
                    }
                }
                Aorder(ap, kmax);
                return;
            }
            ir3 = ir2 = ir1 = 0;
            V2D v1, wv1;
            v1 = ppv(ap[0], ap[1]);
            wv1 = ppv(ap[3], ap[2]);
            if (dot(v1, wv1) >
                0.999999500000375)
                ir1 = 1;
            V2D v2 = ppv(ap[1], ap[2]);
            wv1 = ppv(ap[0], ap[3]);
            if (dot(v2, wv1) >
                0.999999500000375)
                ir2 = 1;
            if (Math.Abs(dot(v1, v2)) < 0.000999999500000375)
                ir3 = 1;
            V2D wv2;
            if (ir1 + ir2 + ir3 == 3)
            {
                iType = 0;
                double dyy = 1e20;
                int iymini = 0;
                // For a rectangle it picks the edge whose two end Y values have the smallest sum.
                // With corner Y values 0, 0, 2, 2, edge 0 wins.
                for (int i = 0; i < ap.Count; i++)
                {
                    int j = ap.Next(i, 1);
                    wv1 = ap[i];
                    wv2 = ap[j];
                    double dyx = wv1.Y + wv2.Y;
                    if (dyx < dyy)
                    {
                        dyy = dyx;
                        iymini = i;
                    }
                }
                Aorder(ap, iymini);
                return;
            }
            if (ir1 + ir2 == 0)
            {
                iType = -1;                 //　平行四辺形以外　
                return;
            }
            iType = 1;
            // 平行四辺形
            int iOrder = 0;
            // For a parallelogram it takes the longer of edges 0→1 and 1→2. The order goes to 2 or
            // 3 when that edge's X is negative (if |X| > 0.7071), otherwise when its Y is
            // negative. A longer 0→1 with direction (-0.9, 0.1) gives iOrder 2.
            if (ir1 + ir2 == 2)
            {
                ZPP ppv1 = new ZPP(ap[0], ap[1]);
                ZPP ppv2 = new ZPP(ap[1], ap[2]);
                iOrder = 0;
                if (ppv1.Dist >= ppv2.Dist)
                {
                    iOrder = 0;
                    wv1 = ppv1.V;
                    if (Math.Abs(wv1.X) > 0.7071)
                    {
                        wv1 = ppv1.V;
                        if (wv1.X < 0.0)
                            iOrder = 2;
                    }
                    else
                    {
                        wv1 = ppv1.V;
                        if (wv1.Y < 0.0)
                            iOrder = 2;
                    }
                }
                else
                {
                    iOrder = 1;
                    wv1 = ppv2.V;
                    if (Math.Abs(wv1.X) > 0.7071)
                    {
                        wv1 = ppv2.V;
                        if (wv1.X < 0.0)
                            iOrder = 3;
                    }
                    else
                    {
                        wv1 = ppv2.V;
                        if (wv1.Y < 0.0)
                            iOrder = 3;
                    }
                }
                Aorder(ap, iOrder);
                return;
            }
            // 台形
            iOrder = 0;
            // For a trapezoid the order starts at the longer edge of the parallel pair: edge 0 or
            // 2 when 0→1 ∥ 3→2, otherwise edge 1 or 3.
            if (ir1 == 1)
            {
                if (ppd(ap[2], ap[3]) > ppd(ap[0], ap[1]))
                    iOrder = 2;
            }
            else
            {
                iOrder = 1;
                if (ppd(ap[3], ap[0]) > ppd(ap[1], ap[2]))
                    iOrder = 3;
            }
            Aorder(ap, iOrder);
            return;
        }
        #endregion
    }
}
