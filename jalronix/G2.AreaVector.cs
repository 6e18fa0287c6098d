/*
 * Trims, reorders, splits and cuts closed 2D outlines held as XV2D vertex rings or XAR2D areas,
 * and supplies the small vector helpers that those routines use. AremoveKousa splits an outline at
 * its self-crossings by calling Aseparate repeatedly, then passes each piece through Aremove and
 * Aarea and filters the results. cutAL builds a rectangle covering one side of a line with
 * cutALinfo and passes it to cutAA, which splits edges at crossings, keeps spans by inside/outside
 * tests and hands them to Acal_LinkLines. Static state is shared here: the valbera debug flag and
 * the s_NumCall counters. Most length tolerances are 0.1, and about 0.001 serves as the zero
 * length for unit vectors.
 */
using System;
using CG;

namespace jalronix {
    // 2D図形の切り取りに関するアルゴリズム
    public sealed partial class G2 {
        /// <summary>
        /// Forwards the area's vertex ring to the XV2D overload and does not call UpdateArea
        /// afterwards.
        /// </summary>
        static public void Aorder(XAR2D area2D, int iseq) {
            XV2D ap = area2D.Ap;
            Aorder(ap, iseq);
        }
        static public void AorderX(XV2D ap) {
            //最小位置の決定
            double dYmin = 1e20; int iP0 = 0;
            int icnt = ap.Count;
            // Each edge i→i+1 is scored by the sum of its end Y values, with the last edge
            // wrapping to 0, and the strict < keeps the first edge on ties. Example: for the ring
            // (0,5),(4,1),(8,3) the edge scores are 6, 4 and 8, so iP0 = 1. An empty ring leaves
            // iP0 = 0.
            for (int i = 0; i < icnt; i++) {
                int j = i + 1; if (j >= icnt) j = 0;
                double d = ap[i].Y + ap[j].Y;
                if (d < dYmin) { dYmin = d; iP0 = i; }
            }
            // The start index of the edge with the lowest score is passed to Aorder as its iseq
            // argument.
            Aorder(ap, iP0);
        }
        static public void AorderX(XAR2D area2D) {
            XV2D ap = area2D.Ap;
            AorderX(ap);
        }
        /// <summary>
        /// Returns 0 after removing short edges and nearly straight vertices from a closed ring.
        /// Returns -1 as soon as an AdelP call reports failure, and the ring may already be partly
        /// edited at that point.
        /// </summary>
        static public int Aremove(XV2D ap) {
            //短線削除
            int i, iret;
            // Phase 1 deletes a vertex lying within 0.1 of its predecessor, and through Next the
            // last-to-first pair is checked too. The scan restarts from 0 after each deletion
            // because the indices shift.
            do {
                iret = 0;
                for (i = 0; i < ap.Count; i++) {
                    int ip1 = ap.Next(i, 1);
                    if (ppd(ap[i], ap[ip1]) < 1E-1) {
                        if (AdelP(ap, ip1) != 0) {
                            return -1;
                        } else {
                            iret = 1;
                            break;
                        }
                    }
                }
            } while (iret != 0);
            //削除
            do {
                // Phase 2 runs only after all short edges are gone. It drops the middle vertex of
                // each consecutive triple when that vertex lies within 0.1 of the line through the
                // outer two. Example: for (0,0),(10,0.05),(20,0) the distance is 0.05, so
                // (10,0.05) is removed. If the outer two vertices coincide within about 0.001, ppv
                // returns a zero vector, the distance is 0, and the middle vertex is dropped as
                // well.
                iret = 0;
                for (i = 0; i < ap.Count; i++) {
                    int i1 = ap.Next(i, 1);
                    int i2 = ap.Next(i1, 1);
                    V2D v = ppv(ap[i], ap[i2]);
                    if (Math.Abs(pvpd(ap[i], v, ap[i1])) < 1E-1) {
                        if (AdelP(ap, i1) != 0) {
                            return -1;
                        } else {
                            iret = 1;
                            break;
                        }
                    }
                }
            } while (iret != 0);
            return 0;
        }
        /// <summary>
        /// UpdateArea is skipped when simplification fails, because the ring may be left half
        /// edited.
        /// </summary>
        static public int Aremove(XAR2D area2D) {
            int iret = Aremove(area2D.Ap);
            if (iret == 0) {
                area2D.UpdateArea();
            }
            return iret;
        }
        /// <summary>
        /// Resolves a possibly self-crossing outline into simple pieces stored in OutList. Returns
        /// 0 when no crossing exists, 1 when exactly one piece survives splitting and filtering,
        /// and 2 otherwise, which includes the case where every piece is discarded.
        /// </summary>
        static public int AremoveKousa(XV2D ap, XAL2D OutList) {
            // Debug output is switched off on every call, so the dumps below only appear if
            // valbera is set again inside this method's callees.
            valbera = false;  //デフォルトはfalseにします
            int iret;
            //初期化
            OutList.InitAdd(ap);
            var area1 = new XAR2D(10);
            var area2 = new XAR2D(10);
            // area1 and area2 act only as scratch here; Aseparate fills them only when it finds a
            // crossing.
            if (Aseparate(ap, ref area1, ref area2) == 0) {//交差なし
                iret = 0;//交差なし

                var area1x = new XAR2D(ap);
                //単純化
                if (Aremove(area1x) != 0) {
                    OutList.Init();
                } else {
                    (var area1x_area, var _, var area1x_rot) = G2.Aarea(area1x);
                    // A negative rotation value or an area below 0.1 empties OutList, and the
                    // return value stays 0 in that case.
                    if (area1x_rot < 0 || area1x_area < 1e-1) {//小さい領域はカットする
                        OutList.Init();
                    } else {
                        OutList.InitAdd(area1x);
                    }
                }
            } else {//交差あり
                if (valbera) {
                    area1.DebugDump("area1");
                    area2.DebugDump("area2");
                }
                var SepList = new XAL2D();
                SepList.Add(area1);
                SepList.Add(area2);

                //交差がなくなる迄繰り返す
                int iLoop;
                // Each pass splits every piece that still has a crossing into two, at the first
                // crossing found, and carries over the other pieces unchanged. The passes repeat
                // until one of them makes no split.
                do {
                    iLoop = 0;
                    var xTmp = new XAL2D();
                    for (int i = 0; i < SepList.Num; i++) {
                        XAR2D area2Di = SepList[i];
                        var areaY = new XAR2D(10);
                        var areaN = new XAR2D(10);
                        iret = Aseparate(area2Di.Ap, ref areaY, ref areaN);
                        if (iret == 0) {
                            xTmp.Add(area2Di);
                        } else {
                            xTmp.Add(areaY);
                            xTmp.Add(areaN);
                            iLoop++;
                        }
                    }
                    SepList = xTmp;
                } while (iLoop != 0);

                OutList.Init();
                for (int i = 0; i < SepList.Num; i++) {
                    // Pieces whose stored rotation value is negative are dropped before
                    // simplification. A piece whose Aremove call fails is also silently dropped.
                    if (SepList.GetiRot(i) < 0) continue;
                    XAR2D area2Di = SepList[i];
                    //単純化
                    if (Aremove(area2Di) == 0) {
                        // These are nullable values, so a comparison such as iRot < 0 is false
                        // when the value is null. A null result therefore passes the filter below.
                        double? dA = 0; V2D? vG = null; int? iRot = 0;
                        G2.Aarea(area2Di, ref dA, ref vG, ref iRot);
                        if (!(iRot < 0) && !(dA < 1e-1)) {//小さい領域はカットする
                            OutList.Add(area2Di);
                        }
                    }
                }
                // The code 2 also covers an empty OutList, because only a count of exactly 1 gives
                // 1.
                if (OutList.Num == 1) {
                    iret = 1;//交差フレーム
                } else {
                    iret = 2;//多重フレーム
                }
            }
            if (valbera) {
                OutList.DebugDump("OutList");
            }
            return iret;
        }
        /// <summary>
        /// Variant of Aremove for an open polyline. It never pairs the last vertex with the first,
        /// ignores the result of AdelP and returns nothing. Both phases use the same 0.1 tolerances
        /// and restart the scan after every deletion.
        /// </summary>
        static public void AremoveOre(XV2D ap) {
            //短線削除
            int i, iret;
            do {
                iret = 0;
                for (i = 0; i < ap.Count - 1; i++) {
                    int ip1 = i + 1;
                    if (ppd(ap[i], ap[ip1]) < 1E-1) {
                        AdelP(ap, ip1);
                        iret = 1;
                        break;
                    }
                }
            } while (iret != 0);
            //削除
            do {
                iret = 0;
                for (i = 0; i < ap.Count - 2; i++) {
                    int i1 = i + 1;
                    int i2 = i1 + 1;
                    V2D v = ppv(ap[i], ap[i2]);
                    if (Math.Abs(pvpd(ap[i], v, ap[i1])) < 1E-1) {
                        AdelP(ap, i1);
                        iret = 1;
                        break;
                    }
                }
            } while (iret != 0);
        }
        /// <summary>
        /// Reverses the traversal direction but keeps ap[0] in place. Example: with 5 vertices it
        /// swaps positions (1,4) and (2,3), giving the order 0,4,3,2,1. With 4 vertices only (1,3)
        /// is swapped.
        /// </summary>
        static public void Arev(XV2D ap) {
            int cnt = ap.Count;
            for (int i = 0; i < (cnt - 1) / 2; i++) {
                (ap[i + 1], ap[cnt - i - 1]) = (ap[cnt - i - 1], ap[i + 1]);
            }
        }

        static public void Arev(XAR2D area2D) {
            XV2D ap = area2D.Ap;
            Arev(ap);
        }
        /// <summary>
        /// Returns 1 when both areas have the same vertex count and, starting from the vertex of
        /// area2 that matches area1's first vertex, every following pair lies within 0.1. Otherwise
        /// it returns 0.
        /// </summary>
        static public int Asame(XAR2D area1, XAR2D area2) {
            //同じ図形かの確認
            if (area1.Num != area2.Num) return 0;

            int? startPt = 0, idir = null;
            // The walk afterwards moves forward only and wraps startPt to 0, so the two rings are
            // compared only in the same vertex order. The idir result is not read.
            seqAPI(area2, area2.Box, area1.Ap[0], ref startPt, ref idir);
            if (startPt < 0) return 0;
            for (int i = 1; i < area1.Num; i++) {
                startPt = startPt + 1;
                if (startPt >= area2.Num) startPt = 0;
                if (ppd(area1.Ap[i], area2.Ap[startPt.GetValueOrDefault()]) > 1e-1) return 0;
            }
            return 1;
        }
        /// <summary>
        /// Finds the first crossing between two non-adjacent edges and splits the ring there into
        /// two outlines, each beginning at the crossing point. Returns 1 in that case and 0
        /// otherwise; rings with fewer than 4 vertices always return 0. Example: for
        /// (0,0),(10,10),(10,0),(0,10), edge 0 crosses edge 2 at (5,5). area1 becomes
        /// (5,5),(10,10),(10,0) and area2 becomes (5,5),(0,10),(0,0).
        /// </summary>
        static public int Aseparate(XV2D ap, ref XAR2D area1, ref XAR2D area2) {
            if (ap.Count < 4) return 0;
            int cnt1 = ap.Count - 2;
            for (int i = 0; i < cnt1; i++) {
                int cnt2 = i + 1;
                var zPV = new ZPP(ap[i], ap[cnt2]);
                for (int j = 0; j < cnt1; j++) {
                    // ip1 runs from i+2 up to Count-1, so each edge is tested only against later
                    // edges past its neighbour. Through Next, the closing edge from the last
                    // vertex back to 0 is included.
                    int ip1 = i + 2 + j;
                    if (ip1 >= ap.Count) continue;
                    int ip2 = ap.Next(ip1, 1);
                    int? iul = -1, ibs = -1;
                    V2D? pt0 = new V2D();
                    int iRet = relLLx(zPV, ap[ip1], ap[ip2], ref pt0, ref iul, ref ibs);
                    // A crossing counts only when iRet, iul and ibs are all 0.
                    if (iRet != 0 || iul != 0 || ibs != 0) continue;
                    //交差あり
                    area1.InitAdd(pt0.Value);
                    area1.Add(ap[cnt2]);
                    for (int k = cnt2 + 1; ; k++) {
                        if (k >= ap.Count) k = 0;
                        if (k == ip2) break;
                        area1.Add(ap[k]);
                    }
                    // area2 takes the crossing point, then the vertices from ip2 around to i, so
                    // each original vertex ends up in exactly one of the two pieces.
                    area2.InitAdd(pt0.Value);
                    area2.Add(ap[ip2]);
                    for (int k = ip2 + 1; ; k++) {
                        if (k >= ap.Count) k = 0;
                        if (k == cnt2) break;
                        area2.Add(ap[k]);
                    }
                    return 1;//交差あり
                }
            }
            return 0;//交差なし
        }
        /// <summary>
        /// Repeatedly splits every piece that AcheckAreaKousa reports as crossing until a full pass
        /// finds none. Each remaining piece is then passed to Accw.
        /// </summary>
        static public void AseparateKousa(XAR2D area2D, XAL2D SepList) {
            if (valbera) {
                area2D.DebugDump("初期area2D");
            }
            SepList.InitAdd(area2D);
            XAL2D NewList;
            //交差がなくなる迄繰り返す
            while (true) {
                int iLoop = 0;
                NewList = new XAL2D();
                for (int k = 0; k < SepList.Num; k++) {
                    XAR2D area = SepList[k];
                    V2D p = default;
                    int i1 = -1, i2 = -1, i3 = -1, i4 = -1;
                    // A return value of 1 means a crossing was found. In that case the crossing
                    // point p and the indices i2 and i4 set where AseparateKousaArea cuts the
                    // piece.
                    if (AcheckAreaKousa(area.Ap, ref p, ref i1, ref i2, ref i3, ref i4) == 1) {
                        iLoop = 1;
                        AseparateKousaArea(SepList, k, p, i1, i2, i3, i4, NewList);
                    } else {
                        NewList.Add(area);
                    }
                }
                if (iLoop == 0) break;
                // The next pass reads SepList, so this Copy must carry the pass result from
                // NewList into SepList; otherwise the loop would never end.
                NewList.Copy(SepList);
            }
            NewList.Copy(SepList);
            for (int k = 0; k < SepList.Num; k++) {
                XAR2D area = SepList[k];
                Accw(area);
            }
        }
        /// <summary>
        /// Splits area SepList[iSeq] at point p into two outlines that both start at p. The first
        /// runs from vertex i2 up to vertex i4, excluding i4, and the second runs from i4 up to i2,
        /// excluding i2, wrapping past the end in both cases.
        /// </summary>
        static public void AseparateKousaArea(XAL2D SepList, int iSeq, V2D p, int i1, int i2, int i3, int i4, XAL2D NewList) {
            var piece = new XAR2D(10);
            XAR2D area = SepList[iSeq];
            piece.Add(p);
            int k = i2;
            do {
                piece.Add(area[k]);
                k++;
                if (k >= area.Num) k = 0;
            } while (k != i4);
            NewList.Add(piece);
            // piece is reused after it was added to NewList; the second piece relies on InitAdd
            // producing a separate outline from the one already stored.
            piece.InitAdd(p);
            k = i4;
            do {
                piece.Add(area[k]);
                k++;
                if (k >= area.Num) k = 0;
            } while (k != i2);
            NewList.Add(piece);
        }
        /// <summary>
        /// pp1 and pp2 are the results of pvt on zPV's two points, evaluated at the X minimum and X
        /// maximum of tzArea's bounding box. zL and zU receive the box's Y minimum and Y maximum.
        /// </summary>
        static public void AtzInfo(ZPP zPV, XAR2D tzArea, ref V2D pp1, ref V2D pp2, ref double zL, ref double zU) {
            //トリム時の情報
            Box2D tzBox = Aminmax(tzArea.Ap, 0);
            pp1 = pvt(zPV.p1, zPV.p2, tzBox.XMin);
            pp2 = pvt(zPV.p1, zPV.p2, tzBox.XMax);
            zL = tzBox.YMin;
            zU = tzBox.YMax;
        }
        /// <summary>
        /// Appends one flag per vertex to xic, 1 for convex and -1 for reflex, without clearing
        /// earlier contents. Returns the number of reflex vertices. The ring must run
        /// counterclockwise for the signs to mean this.
        /// </summary>
        static public int Avertex(XV2D ap, System.Collections.Generic.List<int> xic) {
            //優角凸角の判別(CCWで作業すること)
            int tanknaka = 0;
            for (int i = 0; i < ap.Count; i++) {
                int i1 = ap.Next(i, 1);
                int i2 = ap.Prev(i, 1);
                int i3 = 1;  //凸
                // The cross product of the unit directions toward the next and the previous vertex
                // is used. Example: on the square (0,0),(1,0),(1,1),(0,1), vertex 0 gives
                // cross((1,0),(0,1)) = 1, so the vertex counts as convex.
                double cross = crs(ppv(ap[i1], ap[i]), ppv(ap[i2], ap[i]));
                // Values within about 0.001 of zero count as convex, so straight-through vertices
                // are not reported as reflex.
                if (Math.Abs(cross) > 0.000999999500000375 && cross < 0) {
                    i3 = -1;    //凹
                    tanknaka++;
                }
                xic.Add(i3);
            }
            return tanknaka;
        }
        static public int Avertex(XAR2D area2D, System.Collections.Generic.List<int> xic) {
            XV2D ap = area2D.Ap;
            return Avertex(ap, xic);
        }
        static public void Atranslate(XV2D ap, V2D tv) {
            for (int i = 0; i < ap.Count; i++) {
                ap[i] = add(ap[i], tv);
            }
        }
        /// <summary>
        /// Rebuilds area2D into sArea with extra vertices wherever its edges cross the edges of the
        /// areas in areaList. Each original vertex is followed by the crossing points on its
        /// outgoing edge, in order of distance.
        /// </summary>
        static public void AmergeList(XAR2D area2D, XAL2D areaList, XAR2D sArea) {
            var dLenPPs = new System.Collections.Generic.List<double>(10);
            Box2D area2DBox = Aminmax(area2D, 0);

            sArea.Init();
            int addCount = 0;
            //1:リストデータ辺ごとの、もう1つの図形との分割点を計算しsAreaへ格納している
            for (int i = 0; i < area2D.Num; i++) {
                dLenPPs.Clear();
                V2D a = area2D[i];
                V2D b = area2D.NextVertex(i, 1);
                V2D ba = ppv(a, b);
                for (int j = 0; j < areaList.Num; j++) {
                    XAR2D w = areaList[j];
                    Box2D wBox = Aminmax(w, 0);
                    // The filter compares whole-area bounding boxes, not single edges, so a list
                    // area is skipped only when its box has relation 0 to area2D's box.
                    if (relBB(area2DBox, wBox) == 0) continue;
                    for (int k = 0; k < w.Num; k++) {
                        V2D c = w[k];
                        V2D d = w.NextVertex(k, 1);
                        V2D? cross = new V2D();
                        int? ia1Right = -1, ia2Right = -1;
                        int iRet = relLLx(a, b, c, d, ref cross, ref ia1Right, ref ia2Right);
                        // A crossing is accepted only when iRet is not -1, ia1Right is 0 and
                        // ia2Right is not -1.
                        if (iRet == -1 || ia1Right != 0 || ia2Right == -1) continue;
                        double dLenPP = ppd(a, cross.Value);
                        // Crossings within 0.1 of the edge start are ignored so that vertex a is
                        // not repeated. Crossings repeated at the same spot are not merged.
                        if (dLenPP > 1e-1) {
                            dLenPPs.Add(dLenPP);
                        }
                    }
                }
                // Sorting the distances puts the new points in order along the edge. Example: on
                // the edge (0,0)→(10,0), crossings found at distances 7 and then 3 are added as
                // (3,0) and then (7,0).
                dLenPPs.Sort();

                sArea.Add(a);
                for (int kDic = 0; kDic < dLenPPs.Count; kDic++) {
                    V2D ap = pvt(a, ba, dLenPPs[kDic]);
                    sArea.Add(ap);
                }
                addCount++;
            }
            if (addCount == 0) {
                sArea = area2D;
            }
        }
        /// <summary>
        /// Decides whether p is inside the ring by casting a ray and counting edge crossings. A ray
        /// direction is discarded and the next one tried whenever any vertex lies within 0.01 of
        /// the ray's line.
        /// </summary>
        static G2.領域判定 領域と点の内外判定(XV2D ap, V2D p) //   0-単純一巡に対し平面座標点Pが内部の判定
        {
            int count = 0;
            double Theta = 0.0;
            double d_theta = deg2rad(13.0);
            領域判定 ret = 領域判定.外部;
            for (; ; ) {
                // There are at most 28 directions, stepping 13° from 13° up to 364°.
                _ = ++count; if (count > 28) break;
                Theta += d_theta;
                V2D rV = new(Math.Cos(Theta),
                             Math.Sin(Theta));
                int c = 0;
                int cIn = 0;
                // pvpd gives each vertex's signed distance to the line through p along rV.
                // Opposite signs at the two ends of an edge mean the edge crosses that line.
                double dd = pvpd(p, rV, ap[0]); // 符号付距離
                double adistance1 = Math.Abs(dd);
                for (int i = 0; i < ap.Count; i++) {
                    int i1 = ap.Next(i, 1);
                    double o_dD = dd;  double odistance1 = adistance1;    // 記憶
                    dd = pvpd(p, rV, ap[i1]);
                    adistance1 = Math.Abs(dd);
                    if (odistance1 < 0.01 || adistance1 < 0.01) { c = 1; break; }
                    if (o_dD * dd > 0) continue;
                    // The crossing is found by linear interpolation. Example: distances 2 and 6 on
                    // either side give ratio 0.25, a quarter of the way from ap[i] to ap[i1]. The
                    // crossing is counted only if it lies ahead of p along rV.
                    double ratio = odistance1 / (odistance1 + adistance1);
                    if (pvpt(p, rV, pps(ap[i], ap[i1], ratio)) > 0.0) cIn++;
                }
                if (c == 1) continue;
                // An odd crossing count means inside. An even count exits the loop with the
                // default result, which is outside.
                if (cIn % 2 == 1) return 領域判定.内部;
                break;
            }
            // If all 28 directions were discarded, the result also stays 外部.
            return ret;
        }

        //グローバル関数(名前空間ユーザー側からは原則この関数を使用する)
        static public double abs(V2D v) {
            return V2D.Length(v);
        }
        static public V2D add(V2D v1, V2D v2) {
            return v1 + v2;
        }
        /// <summary>
        /// Maps (x,y) to (−y,x), a quarter turn counterclockwise; cw makes the opposite turn.
        /// </summary>
        static public V2D ccw(V2D v) {
            return new( -v.Y, v.X );
        }
        static public double crs(V2D v1, V2D v2) {
            return V2D.Cross(v1, v2);
        }
        static public V2D cw(V2D v) {
            return new( v.Y, -v.X ); 
        }
        static public double deg2rad(double deg) {
            return GMath.Radians(deg);
        }
        static public double dot(V2D v1, V2D v2) {
            return V2D.Dot(v1, v2);
        }
        static public V2D inv(V2D v) {
            return -v;
        }
        /// <summary>
        /// Mirrors p across the line through p1 along v by splitting p into its along and side
        /// components and negating the side component. v is assumed to be a unit vector.
        /// </summary>
        static public V2D mir(V2D p1, V2D v, V2D p) {
            pvp(p1, v, p, out double t, out double d); return pvtd(p1, v, t, -d);
        }
        /// <summary>
        /// Replaces each list element in place with its mirror image.
        /// </summary>
        static public void mir(V2D p1, V2D v, ref System.Collections.Generic.List<V2D> ap) {
            for (int i = 0; i < ap.Count; i++) ap[i] = mir(p1, v, ap[i]);
        }

        static public double ppd(V2D p1, V2D p2) {
            return V2D.Distance(p1, p2);
        }
        static public V2D ppm(V2D p1, V2D p2) {
            return ( p1 + p2 ) * 0.5;
        }
        static public V2D pps(V2D p1, V2D p2, double s) {
            return GMath.Mix(p1, p2, s);
        }
        /// <summary>
        /// Returns the unit direction from p1 to p2, or the zero vector when the points are closer
        /// than about 0.001.
        /// </summary>
        static public   V2D ppv(V2D p1, V2D p2) {
            V2D v = p2 - p1;
            double l = V2D.Length(v);
            if (l >= 0.000999999500000375) v /= l;
            else v = new();
            return v;
        }
        /// <summary>
        /// Like ppv, but also returns the length; both outputs are zeroed under the same 0.001
        /// threshold.
        /// </summary>
        static public void ppvd(V2D p1, V2D p2, out V2D v, out double d) {
            V2D temp = p2 - p1;
            d = V2D.Length(temp);
            if (d < 0.000999999500000375) {
                v = new(0.0);
                d = 0.0;
            } else {
                v = temp / d;
            }
        }
        /// <summary>
        /// Offsets p by d to the left of direction v, or to the right when d is negative.
        /// </summary>
        static public V2D pvd(V2D p, V2D v, double d) {
            return p + ccw(v) * d;
        }
        static public V2D pvt(V2D p, V2D v, double t) {
            return p + v * t;
        }
        static public V2D pvtd(V2D p, V2D v, double t, double d) {
            return pvd(pvt(p, v, t), v, d);
        }
        /// <summary>
        /// Expresses p1 in the frame at p: t is the distance along v and d the signed distance to
        /// the left of v. Both are true lengths only when v is a unit vector.
        /// </summary>
        static public void pvp(V2D p, V2D v, V2D p1, out double t, out double d) {
            V2D a = p1 - p;
            t = V2D.Dot(v, a);
            d = V2D.Cross(v, a);
        }
        static public V2D pvp(V2D p, V2D v, V2D p1) {
            V2D a = p1 - p;
            return new( V2D.Dot(v, a), V2D.Cross(v, a) );
        }
        static public double pvpd(V2D p, V2D v, V2D p1) {
            return V2D.Cross(v, p1 - p);
        }
        static  public   double pvpt(V2D p, V2D v, V2D p1) {
                return V2D.Dot(v, p1 - p);
        }
        static  public   double pvpt(Line2D line, V2D p1) {
            return V2D.Dot(line.V, p1 - line.P);
        }
        static  public   double rad2deg(double rad) {
            return (180 / System.Math.PI) * rad;
        }
        // 戻り値はradian ０～ＰＩ
        static public double radcos(V2D v1, V2D v2) {
            // The dot product of the unit vectors is clamped to [-1,1] so rounding cannot make
            // Acos return NaN. A zero vector gives a dot product of 0, hence π/2.
            return Math.Acos(Math.Min(Math.Max(dot(uni(v1), uni(v2)), -1.0), 1.0));
        }
        /// <summary>
        /// Measures counterclockwise from v1 to v2. Example: from (1,0) to (0,-1), radcos gives π/2
        /// and the cross product is -1, so the result is 3π/2.
        /// </summary>
        static public double radvv(V2D v1, V2D v2) {
            double dRad = radcos(v1, v2);
            if (crs(v1, v2) < 0.0) dRad = 2 * Math.PI - dRad;
            return dRad;    //0～２ＰＩ
        }
        /// <summary>
        /// Square with half side rWH centred on p, in the frame of v. The corners run
        /// (−,−),(+,−),(+,+),(−,+), which is counterclockwise when v is a unit vector.
        /// </summary>
        static public XV2D rect(V2D p, V2D v, double rWH) {
            return new( 4){
            pvtd(p,v,-rWH,-rWH),pvtd(p,v,rWH, -rWH),
            pvtd(p,v, rWH, rWH),pvtd(p,v,-rWH,  rWH)};
        }

        /// <summary>
        /// The arc template is rotated by the angle of v plus i_dir quarter turns and then shifted
        /// to the corner centre po.
        /// </summary>
        static void rect_AddCornerR(V2D v, int i_dir, V2D po, XV2D ArcP, XAR2D area) {
            //コーナーR生成(rect用)
            double rad = radvv(xy(1, 0), v) + (Math.PI / 2) * i_dir;
            for (int k = 0; k < ArcP.Count; k++) {
                V2D v2 = rot(ArcP[k], rad);
                area.Add(add(po, v2));    //回転させる
            }
        }
        /// <summary>
        /// Builds a rectangle with half widths rW and rH, and optionally rounds its corners with
        /// radius rR.
        /// </summary>
        static public void rect(V2D p, V2D v, double rW, double rH, double rR, XAR2D area, int iPos = 4, double rTol = 1.0) {
            //矩形(コーナーR付)
            area.Init();
            V2D pc = p;
            // iPos chooses which point of the rectangle p stands for. The default 4, and any value
            // not listed, makes p the centre. Example: iPos 1 gives pc = p + rW along v, so p lies
            // at the middle of the −rW side.
            switch (iPos) {
                case 0: pc = pvtd(p, v, rW, -rH); break;
                case 1: pc = pvtd(p, v, rW, 0); break;
                case 2: pc = pvtd(p, v, rW, rH); break;
                case 3: pc = pvtd(p, v, 0, -rH); break;
                case 5: pc = pvtd(p, v, 0, rH); break;
                case 6: pc = pvtd(p, v, -rW, -rH); break;
                case 7: pc = pvtd(p, v, -rW, 0); break;
                case 8: pc = pvtd(p, v, -rW, rH); break;
            }
            V2D[] ap = [pvtd(pc,v,-rW,-rH),pvtd(pc,v,rW,-rH)
                               ,pvtd(pc,v,rW,rH),pvtd(pc,v,-rW,rH)];
            area.Make(ap);
            //コーナーR付
            if (rR > 0.1 && rW > rR && rH > rR) {
                int iArcCount = divNumArc(rR, Math.PI / 2, rTol);
                double dArc = (Math.PI / 2) / iArcCount;
                // The arc points start at 270° and step by dArc, but never reach 360°. The missing
                // end point is exactly the next side's first point, added in the following
                // iteration.
                XV2D ArcP = new(iArcCount);    //事前計算
                double deg = deg2rad(270);
                for (int i = 0; i < iArcCount; i++) {
                    double rad = deg + (i * dArc);
                    ArcP.Add(xy(rR * Math.Cos(rad), rR * Math.Sin(rad)));
                }
                area.Init();
                // For each side, two points are added at rR in from each end. The arc centre is
                // then placed rR to the left of the second point, which is inward for this
                // counterclockwise order, and the rotated arc is appended.
                for (int i = 0; i < 4; i++) {
                    int j = i + 1; if (j >= 4) j = 0;
                    V2D vi = ppv(ap[i], ap[j]);
                    V2D vt = pvt(ap[i], vi, rR);
                    area.Add(vt);
                    vt = pvt(ap[j], vi, -rR);
                    area.Add(vt);
                    vt = pvd(vt, vi, rR);
                    rect_AddCornerR(  v, i, vt, ArcP, area);
                }
            }
        }
        /// <summary>
        /// Rotates v counterclockwise by rad.
        /// </summary>
        static public   V2D rot(V2D v, double rad) {
            return v * Math.Cos(rad) + ccw(v) * Math.Sin(rad);
        }
        static public   V2D scl(V2D v, double scl) {
            return v * scl;
        }
        static public V2D sub(V2D v1, V2D v2) {
            return v1 - v2;
        }
        /// <summary>
        /// Returns the zero vector instead of dividing by a length of about 0.001 or less.
        /// </summary>
        static public V2D uni(V2D v) {    //単位長さベクトル化
            double einman = V2D.Length(v);
            V2D temp = new(0.0);
            if (einman > 0.000999999500000375)
                temp = v / einman;
            return temp;
        }
        static public V2D xy(double x, double y) {
            return new(x, y);
        }

        /// <summary>
        /// Tests whether the direction from pc to pt, in degrees, lies in the sweep that starts at
        /// sdo and spans rdo; a negative rdo sweeps clockwise. Example: sdo 350, rdo 20, angle 5
        /// gives 5−350 = −345, which packs to 15, inside [0,20], so the result is true.
        /// </summary>
        static public bool inAngle(V2D pt, V2D pc, double sdo, double rdo) {
            //ptがpc中心でsdoから相対角度rdoの角度中にいるかどうか

            double angle = rad2deg(radFromX(pc, pt));//pcを中心に点ptの角度を求める。

            double p0 = 0;//下限角度
            double p1 = 0;//上限角度
            double p2 = 0;//測点角度
            double p3 = 0;//リセット角度
            if (rdo < 0) {
                p3 = sdo + rdo; p1 = sdo; p0 = 0; p2 = p1 - p3; p3 = angle - p3;
                return inAngleL(p0, p2, p3);
            } else {
                p0 = 0; p1 = rdo; p2 = angle - sdo;
                return inAngleL(p0, p1, p2);
            }
        }
        /// <summary>
        /// The bounds are packed too, so a span of exactly 360 packs to 0 and then matches only
        /// angle 0.
        /// </summary>
        static public bool inAngleL(double min, double max, double deg) {
            min = packIn360(min);
            max = packIn360(max);
            deg = packIn360(deg);
            if (deg < min || max < deg) return false;
            return true;
        }
        /// <summary>
        /// In C#, % keeps the sign of the dividend, so −30 stays −30 and the adjustment turns it
        /// into 330.
        /// </summary>
        static public double packIn360(double deg) {
            deg %= 360;
            if (deg < 0) deg += 360;
            return deg;
        }
        /// <summary>
        /// A chord longer than the diameter makes Math.Asin return NaN.
        /// </summary>
        static public double chord2rad(double chord, double radius) {
            //渡された弦長と半径から角度(rad)を求める
            return Math.Asin(chord / radius / 2) * 2;
        }
        static public double arc2rad(double arc, double radius) {
            //渡された弧長と半径から角度(rad)を求める
            return arc / radius;
        }
        /// <summary>
        /// Coinciding points give a zero direction, and radvv then returns π/2.
        /// </summary>
        static public double radFromX(V2D p0, V2D p1) {
            return radvv(xy(1, 0), ppv(p0, p1));
        }
        static public V2D rad2uni(double rad) {
            //与えられた角度(rad)の方向ベクトルを求める
            return xy(Math.Cos(rad), Math.Sin(rad));
        }
        static public V2D deg2uni(double deg) {
            //与えられた角度(deg)の方向ベクトルを求める
            return rad2uni(deg2rad(deg));
        }
        /// <summary>
        /// When the two distances are equal, p2 is returned.
        /// </summary>
        static public V2D near(V2D p0, V2D p1, V2D p2) {
            //p0に最も近い点はどっち
            //     戻値 点
            double b = ppd(p0, p1);
            double a = ppd(p0, p2);
            if (b < a) return p1;//近い
            else return p2;
        }
        /// <summary>
        /// Computes po + p.x·vx + p.y·vy, where vx and vy are the local axes expressed in global
        /// coordinates.
        /// </summary>
        static public V2D convLtoG(V2D po, V2D vx, V2D vy, V2D p) {//ローカル座標をグローバル座標に変換
            return new V2D(po.x + p.x * vx.x + p.y * vy.x,
                                po.y + p.x * vx.y + p.y * vy.y);
        }

        /// <summary>
        /// 同一座標か判定
        /// </summary>
        /// <param name="p1">対象座標１</param>
        /// <param name="p2">対象座標２</param>
        /// <returns>true:同一座標</returns>
        static public bool IsEqualPos(V2D p1, V2D p2) {
            // Uses a 0.2 distance tolerance, which is looser than the 0.1 used by the area
            // routines.
            return (ppd(p1, p2) < 2e-1) ? true : false;
        }
        /// <summary>
        /// 方向ベクトル一致判定。同じ方向か？
        /// </summary>
        /// <param name="v1">方向ベクトル１</param>
        /// <param name="v2">方向ベクトル２</param>
        /// <returns>true: 同一方向</returns>
        static public bool IsEqualDir(V2D v1, V2D v2) {
            // This returns true when the dot product is within 0.01 of 1, so perpendicular and
            // opposite directions both return false.
            return (1.0 - dot(v1, v2) < 1e-2) ? true : false;
        }
        /// <summary>
        /// 直交判定
        /// </summary>
        /// <param name="v1">方向ベクトル１</param>
        /// <param name="v2">方向ベクトル２</param>
        /// <returns>true: 直交</returns>
        static public bool IsOrthogonal(V2D v1, V2D v2) {
            // Meaningful only for unit vectors, because the test compares the raw dot product with
            // about 0.001.
            return (Math.Abs(dot(v1, v2)) < 0.000999999500000375) ? true : false;
        }
        /// <summary>
        /// The absolute value makes opposite directions count as parallel as well.
        /// </summary>
        static public bool IsParallel(V2D v1, V2D v2) {
            return (Math.Abs(dot(v1, v2)) > 0.999999500000375) ? true : false;
        }

        /// <summary>
        /// Cuts the areas in CutList out of area2D. It collects spans of area2D edges lying outside
        /// the overlapping cut areas, together with reversed spans of cut-area edges lying within
        /// area2D, and lets Acal_LinkLines join them into OutList. Daltato only turns on the debug
        /// dumps.
        /// </summary>
        static public void cutAA(XAR2D area2D, XAL2D CutList, XAL2D OutList, bool Daltato = false) {
            // Shared call statistics: slot 0 counts calls and slot 1 accumulates the number of cut
            // areas.
            s_NumCall[0]++;
            s_NumCall[1] += CutList.Num;
            // With nothing to cut, the result is area2D unchanged.
            if (CutList.Num == 0) {
                OutList.InitAdd(area2D); return;
            }
            if (Daltato) area2D.DebugDump("area2D");
            if (Daltato) CutList.DebugDump("CutList");
            I2D Area2Box = area2D.Box;



            //			1.CutListとの関係(BB)を作る
            var brel1 = new System.Collections.Generic.List<int>(100);
            // A box relation of 0 makes every later step skip that cut area.
            for (int i = 0; i < CutList.Num; i++) {
                int iRet = relBB(Area2Box, CutList[i].Box);
                brel1.Add(iRet);
            }

            //			2.CutList同士の関係(BB)を作る
            var brel2 = new System.Collections.Generic.List<int>(200);
            // Pair relations are stored in upper-triangle order (0,1),(0,2)…(1,2)…, and
            // Acal_CheckBrel reads them back by index pair and CutList.Num.
            for (int i = 0; i < CutList.Num - 1; i++) {
                for (int j = i + 1; j < CutList.Num; j++) {
                    int iRet = relBB(CutList[i].Box, CutList[j].Box);
                    brel2.Add(iRet);
                }
            }

            //			3.CutListの交点を調べる
            var CutCross = new XV2D(300);
            var CutInfo = new System.Collections.Generic.List<ZII>(300);
            // area2D edges are tagged with owner -1 so that Acal_SetTarray can later pick out the
            // crossings on each edge by owner and edge index.
            for (int i = 0; i < area2D.Num; i++) {
                int i1 = area2D.Next(i, 1);
                var zL1 = new ZPP(area2D[i], area2D[i1]);
                for (int j = 0; j < CutList.Num; j++) {
                    if (brel1[j] == 0) continue;
                    XAR2D area = CutList[j];

                    Acal_intLA(zL1, -1, i, area.Ap, j, CutCross, CutInfo);
                }
            }
            for (int j = 0; j < CutList.Num - 1; j++) {
                XAR2D area1 = CutList[j];
                for (int k = j + 1; k < CutList.Num; k++) {
                    if (Acal_CheckBrel(brel2, CutList.Num, j, k) == 0) continue;
                    XAR2D area2 = CutList[k];
                    for (int i = 0; i < area1.Num; i++) {
                        int i1 = area1.Next(i, 1);
                        Acal_intLA(new ZPP(area1[i], area1[i1]),
                                   j, i, area2.Ap, k, CutCross, CutInfo);
                    }
                }
            }

            //           4.基準図形に対する処理
            var SpanL = new System.Collections.Generic.List<ZPP>(200);
            // Step 4 splits each area2D edge at its recorded crossings and tests the midpoint of
            // every sub-span. The span is kept only if Acal_relAP returns 2 for every overlapping
            // cut area.
            for (int i = 0; i < area2D.Num; i++) {
                int i1 = area2D.Next(i, 1);
                var zL1 = new ZPP(area2D[i], area2D[i1]);
                System.Collections.Generic.List<double> tArray = Acal_SetTarray( zL1, -1, i, CutCross, CutInfo);
                for (int k = 0; k < tArray.Count - 1; k++) {
                    var zL2 = new ZPP(zL1.PVT(tArray[k]), zL1.PVT(tArray[k + 1]));
                    V2D zMid = ppm(zL2.p1, zL2.p2);
                    int ipn = 0;
                    for (int l = 0; l < CutList.Num; l++) {
                        if (brel1[l] == 0) continue;
                        XAR2D area1 = CutList[l];
                        int? iSeg = null, iRot = null;
                        if (Acal_relAP(area1.Ap, area1.Box, zMid, ref iSeg, ref iRot) != 2) {
                            ipn = 1; break;
                        }
                    }
                    if (ipn == 1) continue;
                    SpanL.Add(zL2);
                }
            }

            //			5.切取図形に対する処理

            for (int ln = 0; ln < CutList.Num; ln++) {
                XAR2D area1 = CutList[ln];
                for (int i2 = 0; i2 < area1.Num; i2++) {
                    int i3 = area1.Next(i2, 1);
                    var zL1 = new ZPP(area1[i2], area1[i3]);
                    System.Collections.Generic.List<double> trray = Acal_SetTarray( zL1, ln, i2, CutCross, CutInfo);
                    for (int i4 = 0; i4 < trray.Count - 1; i4++) {
                        var zP = new ZPP( zL1.PVT(trray[i4]), zL1.PVT(trray[i4 + 1]));
                        V2D v2 = zP.Center();
                        // Cut areas whose box does not relate to area2D add no spans.
                        if (brel1[ln] != 0) {
                            int? iSeg2 = null, nSeg2 = -1;
                            if (Acal_relAP(area2D.Ap, Area2Box, v2, ref iSeg2, ref nSeg2) != 2) {
                                // The span goes on only when its midpoint is not on an area2D
                                // edge, or lies on one running the opposite way, within about
                                // 0.0000005 of −1 in the dot product.
                                if (!(nSeg2 >= 0) || !(dot(AHenV(area2D.Ap, nSeg2.GetValueOrDefault(-1)), zL1.V) > -0.999999500000375)) {
                                    //区間分割の中点が、A2Dの内外判定
                                    int i5 = 0; for (i3 = 0; i3 < CutList.Num; i3++) {
                                        if (i3 == ln) continue;
                                        if (Acal_CheckBrel(brel2, CutList.Num, ln, i3) == 0) continue;
                                        XAR2D area2bat2 = CutList[i3];
                                        int? iSegK = null, iRotK = -1;
                                        if (Acal_relAP(area2bat2.Ap, area2bat2.Box, v2, ref iSegK, ref iRotK) == 0) {//内部はCutList領域内に含まれているので採用しない
                                            i5 = 1; break;
                                        }
                                        if (iRotK >= 0) {
                                            double dDot = dot(AHenV(area2bat2.Ap, iRotK.GetValueOrDefault(-1)), zL1.V);
                                            if (dDot < -0.999999500000375) {
                                                i5 = 1; break;
                                            }
                                            if (i3 <= ln || !(dDot > 0.999999500000375)) {
                                                i5 = 1; break;
                                            }
                                        }
                                    }
                                    if (i5 != 1) {
                                        // Reversing makes the cut-area spans run opposite to their
                                        // own area's edge order before they join SpanL.
                                        zP.Swap();
                                        SpanL.Add(zP);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Acal_LinkLines( SpanL, OutList);
            if (Daltato) OutList.DebugDump("OutList");
        }
        /// <summary>
        /// Removes the part of area2D lying to the left of the line through p along v. An area
        /// entirely on that side gives an empty list, and an area entirely to the right is returned
        /// unchanged.
        /// </summary>
        static public XAL2D cutAL(XAR2D area2D, V2D p, V2D v) {
            XV2D apCut = new(4);
            s_NumCall[2]++;
            int i = cutALinfo(area2D, p, v, apCut);
            if (i < 0) return new();
            if (i > 0) return new(area2D);
            var areaCut = new XAL2D();
            areaCut.InitAdd(apCut);
            var OutList = new XAL2D();
            cutAA(area2D, areaCut, OutList);
            return OutList;
        }
        /// <summary>
        /// Returns -1 when every vertex has a side offset above −0.1, 1 when every offset is below
        /// 0.1, and otherwise 0 together with a rectangle in apCut. The rectangle covers the left
        /// side of the line.
        /// </summary>
        static public int cutALinfo(XAR2D area2D, V2D p, V2D v, XV2D apCut) {
            s_NumCall[3]++;
            double xmin, ymin; xmin = ymin = 1e20;
            double xmax, ymax; xmax = ymax = -1e20;
            for (int i = 0; i < area2D.Num; i++) {
                pvp(p, v, area2D[i], out double px, out double py);
                xmin = Math.Min(xmin, px); xmax = Math.Max(xmax, px);
                ymin = Math.Min(ymin, py); ymax = Math.Max(ymax, py);
            }
            if (ymin > -1e-1) return -1;
            if (ymax < 1e-1) return 1;
            // Adds a 10-unit margin and starts the rectangle on the line itself. Example: vertex
            // extents x 2..8 and y −3..4 give a rectangle spanning x −8..18 and y 0..14 in the
            // line's frame.
            xmin -= 10.0; xmax += 10.0; ymin = 0.0; ymax += 10.0;
            apCut.Add(pvtd(p, v, xmin, ymin));
            apCut.Add(pvtd(p, v, xmax, ymin));
            apCut.Add(pvtd(p, v, xmax, ymax));
            apCut.Add(pvtd(p, v, xmin, ymax));
            return 0;
        }
        /// <summary>
        /// CutList is cleared first and then receives, through AddX, each area whose box relation
        /// to area2D is nonzero.
        /// </summary>
        static public void cut_SelEffCutList(XAR2D area2D, XAL2D CutAllList, XAL2D CutList) {
            CutList.Init();
            for (int i = 0; i < CutAllList.Num; i++) {
                if (relBB(area2D.Box, CutAllList[i].Box) != 0) CutAllList.AddX(i, CutList);
            }
        }
    }
}
