namespace jalronix;

using System;
using System.Collections.Generic;
using System.Linq;
using CG;

/// <summary>
/// FE Data Clipping
/// </summary>
public sealed class G3
{
    /// <summary>
    /// Return in the area's surface plane is 2D<br/>
    /// 入力された面を2次元化する
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="xPV"></param>
    /// <param name="tzArea"></param>
    public static void AconvArea3D(XAR3D area3D, ZPP xPV, XAR2D tzArea)
    {
        // Projects the vertical face onto its base line: x becomes the distance along p1→p2 and y
        // becomes the original z. xPV stores p1 and the direction so convtz can reverse the
        // mapping.
        G2.Line_VertSurf2Line(area3D, out V2D p1, out V2D p2);

        var v = G2.ppv(p1, p2);
        tzArea.Init();
        for (int i = 0; i < area3D.Num; i++)
        {
            double x = G2.pvpt(p1, v, vp(area3D.aq[i]));
            tzArea.Add(x, area3D.aq[i].z);
        }

        xPV.p1 = p1;
        xPV.p2 = v;

    }

    /// <summary>
    /// Delete the element of iseq
    /// </summary>
    /// <param name="ap"></param>
    /// <param name="iseq"></param>
    /// <returns></returns>
    public static int AdelP(XV3D ap, int iseq)
    {
        ap.RemoveAt(iseq);
        // Returns -1 when the polygon has fewer than three points after removal. The point is
        // still removed in that case.
        if (ap.Count < 3) return -1;
        return 0;
    }

    /// <summary>
    /// Delete the element of iseq
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="iseq"></param>
    /// <returns></returns>
    public static int AdelP(XAR3D area3D, int iseq)
    {
        return AdelP(area3D.aq, iseq);
    }

    /// <summary>
    /// Insert an element into xap at the position of iseq
    /// </summary>
    /// <param name="xap"></param>
    /// <param name="iseq"></param>
    /// <param name="p"></param>
    public static void AinsP(XV3D xap, int iseq, V3D p)
    {
        // The new point goes after position iseq, not at it.
        xap.Insert(iseq + 1, p);
    }

    /// <summary>
    /// Insert an element into xap at the position of iseq
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="iseq"></param>
    /// <param name="p"></param>
    public static void AinsP(XAR3D area3D, int iseq, V3D p)
    {
        AinsP(area3D.aq, iseq, p);
    }

    /// <summary>
    /// Returns the maximum and minimum values of the 3D point array<br/>
    /// 3次元点列要素の最大値、最小値を返す
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="qmin"></param>
    /// <param name="qmax"></param>
    /// <param name="iOpt"></param>
    public static void Aminmax(XV3D aq, out V3D qmin, out V3D qmax, int iOpt = 0)
    {
        // aq must hold at least one point. qmin and qmax start as copies of the first point.
        qmin = qmax = aq[0];
        for (int i = 1; i < aq.Count; i++)
        {
            qmin.x = Math.Min(qmin.x, aq[i].x);
            qmax.x = Math.Max(qmax.x, aq[i].x);
            qmin.y = Math.Min(qmin.y, aq[i].y);
            qmax.y = Math.Max(qmax.y, aq[i].y);
            qmin.z = Math.Min(qmin.z, aq[i].z);
            qmax.z = Math.Max(qmax.z, aq[i].z);
        }

        // iOpt 1 widens the box by 0.1 on every axis, which matches the distance tolerance used
        // elsewhere.
        if (iOpt == 1)
        {
            qmin.x -= 0.1;
            qmin.y -= 0.1;
            qmin.z -= 0.1;
            qmax.x += 0.1;
            qmax.y += 0.1;
            qmax.z += 0.1;
        }
    }

    /// <summary>
    /// Returns the unit normal of a collection of coplanar 3D points<br/>
    /// 同一平面上の３次元座標群の単位法線を返す
    /// </summary>
    /// <param name="aq"></param>
    /// <returns></returns>
    public static V3D AnormV(XV3D aq)
    {
        V3D vn = new();
        // Sums the cross products of a fan from aq[0]. Summing over all triangles gives a stable
        // normal even when some points are nearly collinear. With fewer than three points the
        // result is the zero vector.
        for (int i = 0; i < aq.Count - 2; i++)
        {
            vn = add(vn, crs(sub(aq[i + 1], aq[0]), sub(aq[i + 2], aq[0])));
        }

        return uni(vn);
    }

    /// <summary>
    /// Sorts the order of the 3D point array<br/>
    /// 3次原点列の順序を並び替える
    /// </summary>
    /// <param name="ap"></param>
    /// <param name="iseq"></param>
    public static void Aorder(XV3D ap, int iseq)
    {
        // Rotates left by iseq places, so the old point iseq becomes the first one. Each step
        // costs O(n), so the whole call is O(n·iseq).
        V3D q;

        int n = ap.Count;
        for (int i = 0; i < iseq; i++)
        {
            q = ap[0];
            for (int j = 0; j < n - 1; j++)
            {
                ap[j] = ap[j + 1];
            }

            ap[n - 1] = q;
        }
    }

    /// <summary>
    /// Sorts the order of the 3D point array<br/>
    /// 3次原点列の順序を並び替える
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="iseq"></param>
    public static void Aorder(XAR3D area3D, int iseq)
    {
        Aorder(area3D.aq, iseq);
    }

    /// <summary>
    /// Remove Unnecessary Features<br/>
    /// 余分な点、同一直線上にある点を削除する
    /// </summary>
    /// <param name="ap"></param>
    /// <returns></returns>
    public static int Aremove(XV3D ap)
    {
        int f;
        int n;

        // 重複点削除処理
        do
        {
            f = 0;
            for (int i = 0; i < ap.Count; i++)
            {
                // Removes the following point when it lies within 0.1 of point i, then rescans
                // from the start. Stops with -1 as soon as fewer than three points remain.
                if (ppd(ap[i], ap[(n = ap.Next(i))]) < 0.1)
                {
                    if (AdelP(ap, n) != 0)
                    {
                        return -1;
                    }

                    f = 1;
                    break;
                }
            }
        } while (f != 0);

        // V1.245 : ノイズにより直線上に点があるようなもの削除
        do
        {
            f = 0;
            for (int i = 0; i < ap.Count; i++)
            {
                // Removes the middle point j when it lies within 0.1 of the line through its
                // neighbours i and k, then rescans from the start.
                int j = ap.Next(i);
                int k = ap.Next(j);
                // If i and k coincide, v is the zero vector, so t is 0 and the distance is from i
                // to j.
                V3D v = ppv(ap[i], ap[k]);
                if (pvpd(ap[i], v, ap[j]) < 0.1)
                {
                    if (AdelP(ap, j) != 0)
                    {
                        return -1;
                    }

                    f = 1;
                    break;
                }
            }
        } while (f != 0);

        return 0;
    }

    /// <summary>
    /// Remove Unnecessary Features<br/>
    /// 余分な点、同一直線上にある点を削除する
    /// </summary>
    /// <param name="area3D"></param>
    /// <returns></returns>
    public static int Aremove(XAR3D area3D)
    {
        return Aremove(area3D.aq);
    }

    public static void AremoveSamePoints(XV3D qq)
    {
        int f;
        do
        {
            f = 0;
            for (int i = 0; i < qq.Count; i++)
            {
                for (int j = 0; j < qq.Count; j++)
                {
                    // Removes any other point within 0.1 of point i and rescans. It stops silently
                    // when fewer than three points are left.
                    if (j != i && ppd(qq[i], qq[j]) < 0.1)
                    {
                        if (AdelP(qq, j) == -1)
                        {
                            return;
                        }

                        f = 1;
                        break;
                    }
                }

                if (f == 1)
                {
                    break; // 多重ループから抜ける
                }
            }
        } while (f != 0);
    }

    /// <summary>
    /// Changes the order of 3D point columns
    /// 3次元点列の順序を反転する
    /// </summary>
    /// <param name="aq"></param>
    public static void Arev(XV3D aq)
    {
        // The first point stays in place and the rest are reversed, so the winding flips while
        // aq[0] is kept. Example: ABCDE becomes AEDCB.
        for (int i = 0; i < (aq.Count - 1) / 2; i++)
        {
            (aq[aq.Count - i - 1], aq[i + 1]) = (aq[i + 1], aq[aq.Count - i - 1]);
        }
    }

    /// <summary>
    /// Changes the order of 3D point columns
    /// 3次元点列の順序を反転する
    /// </summary>
    /// <param name="aq"></param>
    public static void Arev(V3D[] aq)
    {
        for (int i = 0; i < (aq.Length - 1) / 2; i++)
        {
            (aq[aq.Length - i - 1], aq[i + 1]) = (aq[i + 1], aq[aq.Length - i - 1]);
        }
    }

    public static void Arev(V3D[] aq, int index)
    {
        // index is not used; this behaves like Arev(V3D[]).
        for (int i = 0; i < (aq.Length - 1) / 2; i++)
        {
            (aq[aq.Length - i - 1], aq[i + 1]) = (aq[i + 1], aq[aq.Length - i - 1]);
        }
    }

    /// <summary>
    /// Changes the order of 3D point columns
    /// 3次元点列の順序を反転する
    /// </summary>
    /// <param name="area3D"></param>
    public static void Arev(XAR3D area3D)
    {
        Arev(area3D.aq);
    }

    /// <summary>
    /// Move parallel between xaps
    /// 3次元点列を平行移動する。
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="tv"></param>
    public static void Atranslate(XV3D aq, V3D tv)
    {
        for (int i = 0; i < aq.Count; i++)
        {
            aq[i] = add(aq[i], tv);
        }
    }

    /// <summary>
    /// Move parallel between xaps
    /// 3次元点列を平行移動する。
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="tv"></param>
    public static void Atranslate(XAR3D area3D, V3D tv)
    {
        Atranslate(area3D.aq, tv);
    }

    /// <summary>
    /// Returns the area of the region formed by the given list of 3D points.<br/>
    /// 座標点列で作られる領域の面積を返す。
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="rVal"></param>
    public static void Aarea(XV3D aq, out double rVal)
    {
        // The local frame has its origin at aq[0], x along the first edge and y in the face plane,
        // so 2D areas equal 3D areas. This relies on aq[0] and aq[1] being distinct.
        V3D vn = AnormV(aq);
        V3D vx = ppv(aq[0], aq[1]);
        V3D vy = uni(crs(vn, vx));
        V3D qorg = aq[0];

        XAR2D area2D = new(4);
        for (int i = 0; i < aq.Count; i++)
        {
            area2D.Add(convGtoL(qorg, vx, vy, aq[i]));
        }

        rVal = area2D.GetArea();
    }

    /// <summary>
    /// Returns the area of the region formed by the given list of 3D points.<br/>
    /// 座標点列で作られる領域の面積を返す。
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="rVal"></param>
    public static void Aarea(XAR3D area3D, out double rVal)
    {
        Aarea(area3D.aq, out rVal);
    }

    /// <summary>
    /// Returns the area of the given list of 3D points, excluding the areas in hList<br/>
    /// 座標点列で作られた領域をHListに含まれる領域を除き、面積を返す
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="HList"></param>
    /// <param name="rVal"></param>
    public static void Aarea(XV3D aq, XAL3D HList, out double rVal)
    {
        if (HList.Num == 0)
        {
            // 穴がない場合
            Aarea(aq, out rVal);
            return;
        }

        // 実際の処理
        V3D vn = AnormV(aq);
        V3D vx = ppv(aq[0], aq[1]);
        V3D vy = uni(crs(vn, vx));
        V3D qorg = aq[0];

        XAL2D HList2 = new();
        XAL2D pol2 = new();

        XAR3D pol3 = new(4);
        XAR2D pol2s = new(aq.Count);

        for (int i = 0; i < aq.Count; i++)
        {
            pol2s.Add(convGtoL(qorg, vx, vy, aq[i]));
        }

        // The outer outline and the holes are made counter-clockwise before G2.pol is called with
        // option 4.
        pol2s.Ccw();

        for (int i = 0; i < HList.Num; i++)
        {
            HList.Get(i, pol3);

            XAR2D area22 = new(pol3.Num);
            for (int j = 0; j < pol3.Num; j++)
            {
                area22.Add(convGtoL(qorg, vx, vy, pol3.aq[j]));
            }

            // Holes whose bounding box does not meet the outline's box are left out before the
            // subtraction.
            if (G2.relBB(pol2s.Box, area22.Box) != 0)
            {
                area22.Ccw();
                HList2.Add(area22);
            }
        }

        G2.pol(pol2s, HList2, 4, pol2);

        rVal = 0.0;
        // The result is the sum of the areas of all pieces left after the holes are subtracted.
        for (int i = 0; i < pol2.Num; i++)
        {
            XAR2D area22 = pol2.Get(i);
            rVal += area22.GetArea();
        }
    }

    /// <summary>
    /// Returns the area of the given list of 3D points, excluding the areas in hList<br/> 
    /// 座標点列で作られた領域をHListに含まれる領域を除き、面積を返す
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="HList"></param>
    /// <param name="rVal"></param>
    public static void Aarea(XAR3D area3D, XAL3D HList, out double rVal)
    {
        Aarea(area3D.aq, HList, out rVal);
    }

    /// <summary>
    /// size of 3D vector<br/>
    /// ３次元ベクトルの大きさ
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static double abs(V3D v)
    {
        double dist = Math.Sqrt(V3D.length2(v));
        // Lengths below about 0.001 are snapped to exactly 0. ppv, ppvd and uni use the same
        // limit, so small vectors are treated as the zero vector.
        if (dist < 0.000999999500000375)
        {
            dist = 0;
        }

        return dist;
    }

    /// <summary>
    /// 3D vector addition<br/>
    /// ３次元ベクトルの加算
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static V3D add(V3D v1, V3D v2)
    {
        return v1 + v2;
    }

    /// <summary>
    /// Converts the coordinates of point q on the XYZ axis to local XY coordinates<br />
    /// 原点がqOrgでX軸がvx、Y軸がvyの座標系vx,vy,vzの座標系への座標変換
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static V2D convGtoL(V3D qorg, V3D vx, V3D vy, V3D q)
    {
        return new V2D(dot(sub(q, qorg), vx), dot(sub(q, qorg), vy));
    }

    /// <summary>
    /// Converts the coordinates of point q on the XYZ axis to local XY coordinates<br />
    /// 原点がqOrgでX軸がvx、Y軸がvyの座標系vx,vy,vzの座標系への座標変換
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="vz"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static V3D convGtoL(V3D qorg, V3D vx, V3D vy, V3D vz, V3D q)
    {
        V3D v = sub(q, qorg);
        return new V3D(dot(v, vx), dot(v, vy), dot(v, vz));
    }

    /// <summary>
    /// Converts a collection of 3D points in XYZ coordinates to a collection of 2D points in the coordinate system with axes vx & vy and origin qorg.<br />
    /// XYZ座標上の３次元座標点列を、原点がqOrg、座標軸がvx、Vyの座標系での２次元座標点列に変換する。
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="aq"></param>
    /// <param name="area2D"></param>
    public static void convGtoL(V3D qorg, V3D vx, V3D vy, XV3D aq, XAR2D area2D)
    {
        area2D.Init();
        for (int i = 0; i < aq.Count; i++)
        {
            area2D.Add(convGtoL(qorg, vx, vy, aq[i]));
        }
    }

    /// <summary>
    /// Converts a collection of 3D points in XYZ coordinates to a collection of 2D points in the coordinate system with axes vx & vy and origin qorg.<br />
    /// XYZ座標上の３次元座標点列を、原点がqOrg、座標軸がvx、Vyの座標系での２次元座標点列に変換する。
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="area3D"></param>
    /// <param name="area2D"></param>
    public static void convGtoL(V3D qorg, V3D vx, V3D vy, XAR3D area3D, XAR2D area2D)
    {
        area2D.Init();
        for (int i = 0; i < area3D.Num; i++)
        {
            area2D.Add(convGtoL(qorg, vx, vy, area3D[i]));
        }
    }

    /// <summary>
    /// Converts the coordinates of point q, which are local XY coordinates,
    /// to XYZ global 3D coordinates
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static V3D convLtoG(V3D qorg, V3D vx, V3D vy, V2D p)
    {
        return qorg + p.x * vx + p.y * vy;
    }
    
    /// <summary>
    /// 座標値qが上記座標系での局所座標系なっている値をグローバル座標系のXYZ座標を求める
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="vz"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static V3D convLtoG(V3D qorg, V3D vx, V3D vy, V3D vz, V3D q)
    {
        return qorg + q.x * vx + q.y * vy + q.z * vz;
    }

    /// <summary>
    /// 局所座標系での2D座標列をグローバル座標系のXYZ３次元座標列に変換する。
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="ap"></param>
    /// <param name="area3D"></param>
    public static void convLtoG(V3D qorg, V3D vx, V3D vy, XV2D ap, XAR3D area3D)
    {
        area3D.Init();
        for (int i = 0; i < ap.Count; i++)
        {
            area3D.Add(convLtoG(qorg, vx, vy, ap[i]));
        }
    }

    /// <summary>
    /// 局所座標系での2D座標列をグローバル座標系のXYZ３次元座標列に変換する。
    /// </summary>
    /// <param name="qorg"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="area2D"></param>
    /// <param name="area3D"></param>
    void convLtoG(V3D qorg, V3D vx, V3D vy, XAR2D area2D, XAR3D area3D)
    {
        area3D.Init();
        for (int i = 0; i < area2D.Num; i++)
        {
            area3D.Add(convLtoG(qorg, vx, vy, area2D[i]));
        }
    }

    /// <summary>
    /// 2次元化された面情報のZ(厚さ)と領域の座標3次元座標に戻す。
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="v"></param>
    /// <param name="tzArea"></param>
    /// <param name="area3D"></param>
    void convtz(V2D p1, V2D v, XAR2D tzArea, XAR3D area3D)
    {
        area3D.Init();
        for (int i = 0; i < tzArea.Num; i++)
        {
            area3D.Add(G2.pvt(p1, v, tzArea[i].x), tzArea[i].y);
        }
    }

    /// <summary>
    /// v1×v2<br />
    /// ベクトルのクロス積
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static V3D crs(V3D v1, V3D v2)
    {
        return V3D.cross(v1, v2);
    }

    /// <summary>
    /// v1 ・ v2<br />
    /// ベクトルの内積
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static double dot(V3D v1, V3D v2)
    {
        return V3D.dot(v1, v2);
    }

    /// <summary>
    /// Returns the index of the first point within 0.1 of p, or -1. A negative iOpt searches from
    /// the end.
    /// </summary>
    public static int dupeIx(XV3D pp, V3D p, int iOpt = 0)
    {
        for (int m = pp.Count, i = 0; i < m; i++)
        {
            int j = i;
            if (iOpt < 0)
            {
                j = m - i - 1;
            }

            if (ppd(pp[j], p) < 0.1)
            {
                return j;
            }
        }

        return -1;
    }

    /// <summary>
    /// Swap the direction of 3D vectors<br />
    /// 3次元ベクトルの向きを入れ替える
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static V3D inv(V3D v)
    {
        return new V3D(-v.X, -v.Y, -v.Z);
    }

    /// <summary>
    /// Compute a 3D XYZ coordinate system from the target, the reference point, and the orientation of the Z axis.<br />
    /// 対象物の目的点、参照点とZ軸方向から３次元のXYZ座標系を求めます。
    /// </summary>
    /// <param name="qObj"></param>
    /// <param name="qEye"></param>
    /// <param name="vx"></param>
    /// <param name="vy"></param>
    /// <param name="vz"></param>
    public static void isome(V3D qObj, V3D qEye, ref V3D vx, ref V3D vy, ref V3D vz)
    {
        vz = ppv(qObj, qEye);
        // When the view direction is nearly vertical, crossing it with +Z would give the zero
        // vector, so fixed axes are used instead. Looking from below flips y to keep the frame
        // right-handed.
        if (Math.Abs(vz.Z) > 0.999999500000375)
        {
            if (vz.Z > 0)
            {
                vx = xyz(1, 0, 0);
                vy = xyz(0, 1, 0);
                return;
            }

            vx = xyz(1, 0, 0);
            vy = xyz(0, -1, 0);
            return;
        }

        // vx stays horizontal, so the screen x-axis has no tilt.
        vx = uni(crs(xyz(0, 0, 1), vz));
        vy = uni(crs(vz, vx));
    }

    /// <summary>
    /// Return the distance between two points in 3D space<br />
    /// ３次元空間での２点間の距離を返す
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static double ppd(V3D p1, V3D p2)
    {
        double dist = V3D.distance(p1, p2);
        if (dist < 0.000999999500000375)
        {
            dist = 0;
        }

        return dist;
    }
    /// <summary>
    /// Returns the midpoint of two points in 3D space<br />
    /// ３次元空間での２点の中点を返す
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static V3D ppm(V3D p1, V3D p2)
    {
        return (p1 + p2) * 0.5;
    }
    /// <summary>
    /// The point dividing p1p2 internally so that the ratio of distances from p1p2 is s:(1-s)<br />
    /// p1p2をp1,p2からの距離の比がs:(1-s)になるように内分する点
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="s"></param>
    /// <returns></returns>
    public static V3D pps(V3D p1, V3D p2, double s)
    {
        return p1 + s * (p2 - p1);
    }
    /// <summary>
    /// A unit vector from p1 to p2, returns a vector of size 0 for two matching points.<br />
    /// p1からp2に向かう単位ベクトル。2点が一致している場合はベクトルのサイズ0になる。
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <returns></returns>
    public static V3D ppv(V3D p1, V3D p2)
    {
        V3D v;
        double dist = V3D.distance(p1, p2);

        // V1.227:2点が一致している場合
        if (dist < 0.000999999500000375)
        {
            v = new V3D(0.0);
        }
        else
        {
            v = (p2 - p1) / dist;
        }

        return v;
    }

    /// <summary>
    /// p1からp2への単位ベクトル、2点の距離<br />
    /// A unit vector from p1 to p2, and the distance between the two points
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="v"></param>
    /// <param name="dist"></param>
    public static void ppvd(V3D p1, V3D p2, out V3D v, out double dist)
    {
        dist = V3D.distance(p1, p2);

        // V1.227:2点が一致している場合
        if (dist < 0.000999999500000375)
        {
            v = new V3D(0.0);
            dist = 0.0;
            return;
        }

        v = sub(p2, p1) / dist;
    }

    /// <summary>
    /// A point passing through p and having a direction parameter of t<br />
    /// pを通り、方向が 単位ベクトルV で、パラメータがｔ である点
    /// </summary>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static V3D pvt(V3D p, V3D v, double t)
    {
        return p + t * v;
    }

    /// <summary>
    /// A unit vector passing through p, parallel to v...
    /// The foot of the perpendicular to p1 drawn to the straight line formed by p1tv<br />
    /// pを通り、方向が 単位ベクトルV 平行で、
    /// p1tvで作られる直線にp1から下した垂線の足。
    /// </summary>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <param name="p1"></param>
    /// <param name="t"></param>
    /// <param name="d"></param>
    public static void pvp(V3D p, V3D v, V3D p1, out double t, out double d)
    {
        // v must be a unit vector for t to be a distance along the line. d is the distance from p1
        // to the foot of the perpendicular.
        t = dot(sub(p1, p), v);

        // V1.222 multi impliment
        //// p1P.d = p1tv.pvp(p,v,p1) dが0になるように、tで解く
        //// p1P.d = p1-(p+tv).d=p1-p-tv.d=0
        //// t = (p1-p).d/(v.d)
        d = ppd(pvt(p, v, t), p1);
    }

    /// <summary>
    /// A unit vector passing through p, parallel to v...
    /// The foot of the perpendicular to p1 drawn to the straight line formed by p1tv<br />
    /// pを通り、方向が 単位ベクトルV 平行で、
    /// p1tvで作られる直線にp1から下した垂線の足。
    /// </summary>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <param name="p1"></param>
    /// <returns></returns>
    public static V2D pvp(V3D p, V3D v, V3D p1)
    {
        // V1.222 multi impliment
        //// p1P.d = p1tv.pvp(p,v,p1) dが0になるように、tで解く
        //// p1P.d = p1-(p+tv).d=p1-p-tv.d=0
        //// t = (p1-p).d/(v.d)
        double t = dot(sub(p1, p), v);
        return new V2D(t, ppd(pvt(p, v, t), p1));
    }

        /// <summary>
    /// pを通り、方向が 単位ベクトルV 平行で、
    /// p1tvで作られる直線にp1から下した垂線の足。
    /// </summary>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <param name="p1"></param>
    /// <returns></returns>
    public static double pvpd(V3D p, V3D v, V3D p1)
    {
        pvp(p, v, p1, out double t, out double d);
        return d;
    }

    /// <summary>
    /// p1tvで作られる直線にp1から下した垂線の足。
    /// </summary>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <param name="p1"></param>
    /// <returns></returns>
    public static double pvpt(V3D p, V3D v, V3D p1)
    {
        // V1.222 multi impliment
        //// p1P.d = p1tv.pvp(p,v,p1) dが0になるように、tで解く
        //// p1P.d = p1-(p+tv).d=p1-p-tv.d=0
        //// t = (p1-p).d/(v.d)
         return dot(sub(p1, p), v);
    }


    /// <summary>
    ///  2Dの座標の点をＺ軸方向の値を付与し３Dの点に変換する<br/>
    /// Converts a 2D coordinated point to a 3D point by assigning a value in the Z-axis direction<br/>
    /// </summary>
    /// <param name="p"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static V3D pz(V2D p, double z)
    {
        return new V3D(p.X, p.Y, z);
    }

    /// <summary>
    /// 座標系vr,平面法線vz上で、v1を回転させてv2と重ねた時当たる角度を返す。<br />
    /// Returns the angle at which v1 is rotated and superimposed on v2 on the coordinate system vr and the plane normal vz.
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <param name="vz"></param>
    /// <returns></returns>
    public static double radvv(V3D v1, V3D v2, V3D vz)
    {
        V3D vx = uni(v1);
        V3D vy = uni(crs(vz, vx));
        double v2x = dot(v2, vx);
        double v2y = dot(v2, vy);

        return G2.radvv(G2.xy(1, 0), G2.xy(v2x, v2y));
    }

    /// <summary>
    /// Returns an XZArray of 4 points with x-coordinates from p1 x to p2 x, y-coordinates from p1 y to p2 y, and z-coordinates from zL to zU.<br/>
    /// 左下点p1,右上点p2の矩形領域で、z値が、zL〜zUで作られる3D領域を返す。
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="zL"></param>
    /// <param name="zU"></param>
    /// <returns></returns>
    public static XV3D rect(V2D p1, V2D p2, double zL, double zU)
    {
        XV3D aq = new()
        {
            pz(p1, zL),
            pz(p2, zL),
            pz(p2, zU),
            pz(p1, zU),
        };
        return aq;
    }

    /// <summary>
    /// Rotates the 3D vector v around the vAxis axis by rad.<br/>
    /// 3次元ベクトルｖを軸vAxisの周りにradだけ回転させる。
    /// </summary>
    /// <param name="v"></param>
    /// <param name="vAxis"></param>
    /// <param name="rad"></param>
    /// <returns></returns>
    public static V3D rot(V3D v, V3D vAxis, double rad)
    {
        double tz;
        V3D vz;

        // Splits v into a part qo along the axis and a radial part of length tz. Only the radial
        // part is turned by rad. vAxis must be a unit vector.
        double d = dot(v, vAxis);
        V3D qo = scl(vAxis, d);
        ppvd(qo, v, out vz, out tz);

        V3D vtx = uni(crs(vAxis, vz));

        return add(add(qo, scl(vz, tz * Math.Cos(rad))), scl(vtx, tz * Math.Sin(rad)));
    }

    /// <summary>
    /// Scaling 3D vector v<br/>
    /// ３次元ベクトルvのスケーリング
    /// </summary>
    /// <param name="v"></param>
    /// <param name="scl"></param>
    /// <returns></returns>
    public static V3D scl(V3D v, double scl)
    {
        return v * scl;
    }

    /// <summary>
    /// Subtraction of 3D vectors<br/>
    /// ３次元ベクトルの減算
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static V3D sub(V3D v1, V3D v2)
    {
        return v1 - v2;
    }

    /// <summary>
    /// unit vector of v (returns 0 vector if the size of v is 0) <br/>
    /// vの単位ベクトル(ｖのサイズが０の場合は、０ベクトルを返す)
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static V3D uni(V3D v)
    {
        V3D v1;
        double dist = V3D.length(v);
        if (dist < 0.000999999500000375)
        {
            v1 = new V3D(0.0);
        }
        else
        {
            v1 = v / dist;
        }

        return v1;
    }

    /// <summary>
    /// Flatten a 3D point
    /// 3次元の座標点を平面化する
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static V2D vp(V3D p)
    {
        return new V2D(p.X, p.Y);
    }

    /// <summary>
    /// Create a 3D coordinate point
    /// 3次元の座標値を生成する
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static V3D xyz(double x, double y, double z)
    {
        return new V3D(x, y, z);
    }

    /// <summary>
    /// Returns the XY coordinates on the Yane-lower surface based on the slope calculated from the input YDat data.<br/>
    /// 入力したＹＤａｔデータから求めた勾配をもとに、矢根下の面上のＸＹ座標値を返す。
    /// </summary>
    /// <param name="ydt"></param>
    /// <param name="zNoki"></param>
    /// <param name="qPvt"></param>
    /// <param name="qVn"></param>
    /// <param name="iOpt"></param>
    public static void LowS(YDAT ydt, List<double> zNoki, out V3D qPvt, out V3D qVn, int iOpt = 0)
    {
        qVn = YaneV(ydt.rK, ydt.vDir);
        double z = YaneZ(ydt, zNoki, ydt.pvt, iOpt);
        qPvt = pz(ydt.pvt, z);
    }

    /// <summary>
    /// Returns the slope of the Yane-lower surface determined from the input YDat data.<br/>
    /// 入力したＹＤａｔデータから求めた矢根下の面上の勾配を戻す。
    /// </summary>
    /// <param name="rK"></param>
    /// <param name="vDir"></param>
    /// <returns></returns>
    public static V3D YaneV(double rK, V2D vDir)
    {
        V3D qVn = default;
        // rK is a rise per 10 units of run. The normal is (rK·vDir, 10) normalised. Example: rK 4
        // gives len √116 ≈ 10.77 and z ≈ 0.928.
        double len = Math.Sqrt(100 + rK * rK);

        qVn.x = rK / len * vDir.x;
        qVn.y = rK / len * vDir.y;
        qVn.z = 10 / len;

        return qVn;
    }

    /// <summary>
    /// Returns upper arrow information from the input ydat structure.<br/>
    /// 入力したＹＤａｔ構造体から上矢を返す
    /// </summary>
    /// <param name="ydt"></param>
    /// <param name="zNoki"></param>
    /// <param name="qPvt"></param>
    /// <param name="qVn"></param>
    public static void UppS(YDAT ydt, List<double> zNoki, out V3D qPvt, out V3D qVn)
    {
        qVn = YaneV(ydt.rK, ydt.vDir);
        // The top point is lifted by clearance and then moved along the slope normal by rAtu, so
        // the offset is perpendicular to the surface.
        qPvt = pz(ydt.pvt, zNoki[ydt.iLay] + ydt.dz + ydt.rClear);
        qPvt = pvt(qPvt, qVn, ydt.zai.rAtu);
    }

    /// <summary>
    /// Calculates the z coordinate of the point in the Yan-lower plane from the p coordinate in the Yan-lower plane determined from the pvt, vDir... in the input YDat data.<br/>
    /// 入力したＹＤａｔデータ内のｐｖｔ，ｖDｉｒ...から求めた矢根下の面上にあるｐ座標から、矢根下の面上にある点のｚ座標を算出する。
    /// </summary>
    /// <param name="ydt"></param>
    /// <param name="zNoki"></param>
    /// <param name="p"></param>
    /// <param name="iOpt"></param>
    /// <returns></returns>
    public static double YaneZ(YDAT ydt, List<double> zNoki, V2D p, int iOpt = 0)
    {
        double t = G2.pvpt(ydt.pvt, ydt.vDir, p);
        // The height falls by rK/10 for each unit of distance t along vDir from pvt.
        double z = zNoki[ydt.iLay] + ydt.dz - t * ydt.rK / 10.0;

        if (iOpt == 0)
        {
            // Option 0 moves the surface down by a thickness measured perpendicular to the slope.
            // Multiplying by √(100+rK²)/10 turns that thickness into a vertical offset, then
            // rClear is added.
            z = z - (ydt.zai.rHafu - (ydt.zai.rAtu - ydt.zai.rSiage)) * Math.Sqrt(100.0 + ydt.rK * ydt.rK) / 10.0 +
                 ydt.rClear;
        }

        return z;
    }


    /// <summary>
    /// Clip the line q1q2 by the surface plane
    /// 直線q1q2を面planeでクリップする
    /// </summary>
    /// <param name="q1"></param>
    /// <param name="q2"></param>
    /// <param name="planes"></param>
    /// <returns></returns>
    public static int clipLineM(ref V3D q1, ref V3D q2, List<Plane> planes)
    {
        // Each plane clips the result of the previous one, so the order of planes does not change
        // the final segment. The first rejection stops the loop and leaves q1 and q2 partly
        // clipped.
        for (int i = 0; i < planes.Count; i++)
        {
            if (clipLineU(ref q1, ref q2, planes[i]) < 0)
            {
                return -1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 直線q1q2を面planeでクリップする
    /// </summary>
    /// <param name="q1"></param>
    /// <param name="q2"></param>
    /// <param name="plane"></param>
    /// <returns></returns>
    public static int clipLineU(ref V3D q1, ref V3D q2, Plane plane)
    {
        int rc = 0;

        // ２点の面上での有効性確認
        double p1 = plane.PVPT(q1); // 符号付きdist P=p1c,v=plane.n
        double p2 = plane.PVPT(q2); // 符号付きdist P=p1c,v=plane.n

        // Both ends lie within 0.1 of the plane, so the segment lies in the plane and is reported
        // as rejected (-1).
        if (Math.Abs(p1) < 0.1 && Math.Abs(p2) < 0.1)
        {
            // 全要素面上にある場合
            rc = -1;
            return rc;
        }

        int f0 = 0;
        int f1 = 0;

        if (p1 > 0.1)
        {
            f0++;
        }

        if (p2 > 0.1)
        {
            f0++;
        }

        if (p1 < -0.1)
        {
            f1++;
        }

        if (p2 < -0.1)
        {
            f1++;
        }

        // f0 == 0 means no end is more than 0.1 on the positive side; the segment is returned
        // unchanged with rc 1.
        if (f0 == 0)
        {
            // 要素が全部有効側にある場合
            rc = 1;
            return rc;
        }

        // f1 == 0 means at least one end is beyond +0.1 and none is beyond -0.1, so the whole
        // segment is rejected.
        if (f1 == 0)
        {
            // 要素が全部無効側にある場合
            rc = -1;
            return rc;
        }

        // Interpolation weight from the unsigned distances, so q is where the signed distance
        // crosses zero. Example: distances +2 and -6 give t = 2/8 = 0.25, a quarter of the way
        // from q1 to q2.
        double t = Math.Abs(p1) / (Math.Abs(p1) + Math.Abs(p2));
        V3D q = pps(q1, q2, t);
        // The endpoint on the positive side is the one replaced by the crossing point, so only the
        // part on the negative side of the plane is kept.
        if (p1 > 0.1)
        {
            q1 = q;
        }
        else
        {
            q2 = q;
        }


        return rc;
    }

    /// <summary>
    /// clip the surface aq with multiple surfaces planes
    /// 面aqを複数の面planesでクリップする
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="planes"></param>
    /// <param name="ZanList"></param>
    /// <returns></returns>
    public static int clipSurfM(XAR3D aq, List<Plane> planes, XAL3D ZanList)
    {
        // Surviving pieces from one plane (xaw) are clipped by the next plane into xaz, so pieces
        // multiply as planes are applied.
        XAL3D xaw = new(planes.Count);
        XAL3D xaz = new(planes.Count);
        XAL3D lwk = new(planes.Count);

        // With no planes, the input face is the whole result.
        if (planes.Count == 0)
        {
            ZanList.InitAdd(aq);
            return 0;
        }

        ZanList.Init();
        xaw.InitAdd(aq);
        for (int i = 0; i < planes.Count; i++)
        {
            // 全ての面に対して処理する
            xaz.Init();
            for (int j = 0; j < xaw.Num; j++)
            {
                // xzsの各要素を処理する。
                if (clipSurfU(xaw[j].aq, planes[i], lwk) < 0)
                {
                    continue;
                }

                lwk.CopyX(xaz);
            }

            // The whole face was cut away by this plane, so the result is -1 and ZanList stays
            // empty.
            if (xaz.Num == 0)
            {
                return -1;
            }

            if (i == planes.Count - 1)
            {
                xaz.Copy(ZanList);
            }
            else
            {
                xaz.Copy(xaw);
            }
        }

        return 0;
    }

    /// <summary>
    /// face aq is clipped by plane
    /// 面aqを面planeでクリップする
    /// </summary>
    /// <param name="aq"></param>
    /// <param name="plane"></param>
    /// <param name="ZanList"></param>
    /// <returns></returns>
    public static int clipSurfU(XV3D aq, Plane plane, XAL3D ZanList)
    {
        XAR3D area3D = new();

        var vn = AnormV(aq);

        ZanList.Init();

        int f0 = 0;
        int f1 = 0;
        var ff = new List<int>(aq.Count);
        var ad = new List<double>(aq.Count);

        for (int i = 0; i < aq.Count; i++)
        {
            double pvpt = plane.PVPT(aq[i]);
            // Each vertex is classified as 0 when within 0.1 of the plane, 1 on the positive side
            // and -1 on the negative side. ad keeps the unsigned distance for the interpolation
            // further down.
            int rlp = -1;
            if (Math.Abs(pvpt) < 0.1)
            {
                rlp = 0;
            }
            else if (pvpt > 0)
            {
                rlp = 1;
            }

            if (rlp > 0)
            {
                f0++;
            }

            if (rlp < 0)
            {
                f1++;
            }

            ad.Add(Math.Abs(pvpt));
            ff.Add(rlp);
        }

        int rc = 1;
        // No vertex is on the positive side, so the face is kept whole and rc is 1.
        if (f0 == 0)
        {
            // 要素が全部無効側にある場合
            ZanList.Add(aq);
            rc = 1;
        }
        else if (f1 == 0)
        {
            // 要素が全部有効(面上or有効)側にある場合
            rc = -1;
        }
        else
        {
            //　交点情報作成
            int f2 = 0;
            for (int i = 0; i < aq.Count; i++)
            {
                // A vertex on the plane whose two neighbours lie strictly on the same side is
                // moved to that side, so it is not treated as a crossing. f2 records that a vertex
                // was moved to the negative side, which later triggers clip_decomp.
                if (ff[i] != 0)
                {
                    continue;
                }

                int j = aq.Prev(i);
                int k = aq.Next(i);
                if (ff[j] * ff[k] <= 0)
                {
                    continue;
                }

                if (ff[j] > 0)
                {
                    ff[i] = 1;
                }
                else
                {
                    ff[i] = -1;
                    f2 = 1;
                }
            }

            // ４面体の場合は処理が変更になります。
            // ZanListはこのままで戻す。

            // clip points作成
            XV3D xaw = new(aq.Count);
            var fw = new List<int>(aq.Count);
            for (int i = 0; i < aq.Count; i++)
            {
                // 残存する点の作成
                int j = aq.Next(i);
                // Vertices on the plane or on the negative side are kept in order; fw mirrors ff
                // for each kept point.
                if (ff[i] <= 0)
                {
                    xaw.Add(aq[i]);
                    fw.Add(ff[i]);
                }

                // The product is negative only when the edge runs from one strict side to the
                // other, which is the only case where a new crossing point is inserted.
                if (ff[i] * ff[j] >= 0)
                {
                    continue;
                }

                // 交点処理
                double r = ad[i] / (ad[i] + ad[j]);
                V3D q = pps(aq[i], aq[j], r);
                xaw.Add(q);
                fw.Add(0);
            }

            // スパイラル除去
            for (int i = 0; i < xaw.Count; i++)
            {
                int j;
                // A crossing point (fw 0) that lies on another segment joining two crossing points
                // is tagged 99. The walk below uses these tags to decide where to split.
                if (fw[i] != 0)
                {
                    continue;
                }

                V3D p1 = xaw[i];
                for (j = 0; j < xaw.Count; j++)
                {
                    int k = xaw.Next(j);
                    if (j == i || k == i || fw[j] != 0 || fw[k] != 0 || relLP(xaw[j], xaw[k], p1) != 0)
                    {
                        continue;
                    }

                    fw[i] = 99;
                    break;
                }
            }

            // 全ての有効区間の始点を見つける。
            int iseq = -1;
            for (int i = 0; i < fw.Count; i++)
            {
                int j = i + 1;
                if (j >= fw.Count)
                {
                    j = 0;
                }

                // The start is a crossing point (0 or 99) whose next point is a kept vertex (fw <
                // 0), which is where a kept run begins.
                if ((fw[i] != 0) & (fw[i] != 99))
                {
                    continue;
                }

                if (fw[j] >= 0)
                {
                    continue;
                }

                iseq = i;
                break;
            }

            // No start was found, so the original face is returned unclipped.
            if (iseq < 0)
            {
                ZanList.Add(aq);
                rc = 1;
                return rc;
            }

            var p0 = xaw[iseq];

            area3D.InitAdd(p0);
            int f4 = 0;
            int iseq0 = iseq;
            for (; ;)
            {
                // 始点からの繰り返
                iseq++;
                if (iseq >= xaw.Count)
                {
                    iseq = 0;
                }

                // The walk ends when it reaches the start point again, within 0.1.
                if (ppd(p0, xaw[iseq]) < 0.1)
                {
                    // 始点から繰り返している状況の終了判定
                    break;
                }

                // 点列を追加
                area3D.Add(xaw[iseq]);

                // A part is closed only while its normal still agrees with the original face
                // normal, within the tolerance. Then walking restarts from the next point.
                if (f4 == 1 && fw[iseq] >= 0)
                {
                    //　要素凸判定
                    V3D vn2 = AnormV(area3D.aq);
                    if (dot(vn, vn2) >= 0.999999500000375)
                    {
                        //　３角形以上なら、
                        if (area3D.Num > 2)
                        {
                            clip_RemoveAdd(area3D, ZanList);
                        }

                        //　終了端を始点に設定
                        iseq++;
                        if (iseq >= xaw.Count)
                        {
                            iseq = 0;
                        }

                        if (ppd(p0, xaw[iseq]) < 0.1)
                        {
                            area3D.Init();
                            break;
                        }

                        area3D.InitAdd(xaw[iseq]);
                        f4 = 1;
                    }
                }
                else if ((fw[iseq0] == 0 && fw[iseq] == 99) || (fw[iseq0] == 99 && fw[iseq] == 0) ||
                         (fw[iseq0] == 99 && fw[iseq] == 99))
                {
                    //　要素凸判定
                    V3D vn2 = AnormV(area3D.aq);
                    if (dot(vn, vn2) >= 0.999999500000375)
                    {
                        //　３角形を作る
                        if (area3D.Num > 2)
                        {
                            clip_RemoveAdd(area3D, ZanList);
                        }

                        //　終了端を始点に設定
                        iseq++;
                        if (iseq >= xaw.Count)
                        {
                            iseq = 0;
                        }

                        if (ppd(p0, xaw[iseq]) < 0.1)
                        {
                            area3D.Init();
                            break;
                        }

                        area3D.InitAdd(xaw[iseq]);
                        f4 = 1;
                    }
                }
            }

            // Whatever is left after the walk becomes the last part, if it has at least three
            // points.
            if (area3D.Num > 2)
            {
                clip_RemoveAdd(area3D, ZanList);
            }

            // Only runs when a vertex on the plane was moved to the negative side, which can
            // produce an outline that passes through itself.
            if (f2 == 1)
            {
                clip_decomp(ZanList);
            }

            rc = 1;
        }

        return rc;
    }

    /// <summary>
    /// Handles decomposition of 3D areas
    /// 3次元領域の分解処理を行う
    /// </summary>
    /// <param name="ZanList"></param>
    static void clip_decomp(XAL3D ZanList)
    {
        XAL3D ZanList2 = new(0);

        // 5角形以上で一筆で描かれていないものを分解する。
        for (int i = 0; i < ZanList.Num; i++)
        {
            XAR3D area3D = ZanList[i];

            // Outlines of four points or fewer are passed through unchanged.
            if (area3D.Num <= 4)
            {
                // 4角形以下は処理対象からはずす。
                ZanList.AddX(i, ZanList2);
                continue;
            }

            var tag = new List<int>(area3D.Num);

            // タグ情報を初期化する。
            for (int j = 0; j < area3D.Num; j++)
            {
                tag.Add(0);
            }

            int f = 0;
            for (int j = 0; j < area3D.Num; j++)
            {
                int j1 = area3D.Next(j);
                var zPP = new ZQQ(area3D[j], area3D[j1]);
                for (int k = 0; k < area3D.Num; k++)
                {
                    if (k == j || k == j1)
                    {
                        continue;
                    }

                    zPP.PVP(area3D[k], out var d, out var d2);
                    // Vertex k counts as touching edge j only if it lies within 0.1 of the edge's
                    // line and more than 0.1 inside both ends, so shared corners are not tagged.
                    if (d2 > 0.1 || d < 0.1 || d > zPP.Dist - 0.1)
                    {
                        continue;
                    }

                    tag[k] = 1;
                    f = 1;
                }
            }

            if (f == 0)
            {
                // 分解する必要がない。
                ZanList.AddX(i, ZanList2);
                continue;
            }

            // 分解する必要がある
            XAR3D zAR3 = new(10);

            // The outline is cut at every tagged vertex. Each cut vertex ends one piece and starts
            // the next, so it appears in both pieces.
            for (int j = 0; j < area3D.Num; j++)
            {
                zAR3.Add(area3D[j]);
                if (tag[j] != 1)
                {
                    continue;
                }

                ZanList2.Add(zAR3);
                zAR3.InitAdd(area3D[j]);
            }

            // The points after the last tagged vertex make the final piece. That piece does not
            // wrap around to the points before the first tag.
            ZanList2.Add(zAR3);
        }

        ZanList2.Copy(ZanList);
    }

    /// <summary>
    /// 3次元Areaのリムーブの結果を入力することでＺａｎＬｉｓｔに追加する
    /// </summary>
    /// <param name="area3D"></param>
    /// <param name="ZanList"></param>
    static void clip_RemoveAdd(XAR3D area3D, XAL3D ZanList)
    {
        // Duplicate and collinear points are removed before the outline is stored. An outline that
        // drops below three points is discarded.
        if (0 == Aremove(area3D))
        {
            ZanList.Add(area3D);
        }
    }

    // 3D intermediate processing
    #region _3D中間関数処理

    /// <summary>
    /// Calculate the point q of the intersection of two surfaces plane 1 and plane 2
    /// 二つの面plane1とplane2に対しての交点ｑを求める
    /// </summary>
    /// <param name="qL1"></param>
    /// <param name="vL1"></param>
    /// <param name="qL2"></param>
    /// <param name="vL2"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static int intLL(
        V3D qL1, V3D vL1,
        V3D qL2, V3D vL2,
        ref V3D q)
    {
        V3D vnn = crs(vL1, vL2);
        // The lines are parallel. The next check rejects them when they do not lie in a common
        // plane (more than 0.1 apart).
        if (abs(vnn) < 0.000000000100)
        {
            return -1;
        }

        vnn = uni(vnn);
        if (Math.Abs(dot(vnn, sub(qL2, qL1))) > 0.1)
        {
            return -1;
        }

        // A plane is built that contains line 1 and is normal to the common plane. Intersecting
        // line 2 with that plane gives the crossing point.
        vnn = uni(crs(vnn, vL1));
        return intSL(qL1, vnn, qL2, vL2, ref q);
    }

    /// <summary>
    /// Compute the intersection point p with a plane pA, a plane normal vn, a line pL, and a line vector vL.
    /// 面pAと面法線vn、直線pLと直線vｌが交わる交点ｑを求める。
    /// </summary>
    /// <param name="pA"></param>
    /// <param name="vn"></param>
    /// <param name="pL"></param>
    /// <param name="vL"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static int intSL(
        V3D pA, V3D vn,
        V3D pL, V3D vL,
        ref V3D p)
    {
        double denom = dot(vL, vn);
        // The line is parallel to the plane (or v is zero), so there is no single crossing point.
        if (Math.Abs(denom) < 0.0000000001)
        {
            return -1;
        }

        double t = dot(sub(pA, pL), vn);

        // t/denom is the line parameter. vL does not have to be a unit vector.
        p = pvt(pL, vL, t / denom);
        return 0;
    }
    /// <summary>
    /// Compute the intersection point p with plane, a plane normal plane.N, a line pL, and a line vector vL.
    /// 面plane.Pと面法線plane.N、直線pLと直線vｌが交わる交点ｑを求める。
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="pL"></param>
    /// <param name="vL"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static int intSL(Plane plane, V3D pL, V3D vL, ref V3D p)
    {
        double denom = dot(vL, plane.N);
        if (Math.Abs(denom) < 0.0000000001)
        {
            return -1;
        }

        double t = dot(sub(plane.P, pL), plane.N);
        p = pvt(pL, vL, t / denom);
        return 0;
    }

    /// <summary>
    /// 面plane.Pと面法線plane.N、直線pLと直線vｌが交わる時の直線の媒介変数ｔを求める。
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="pL"></param>
    /// <param name="vL"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static int intSL(Plane plane, V3D pL, V3D vL, ref double t)
    {
        double denom = dot(vL, plane.N);
        if (Math.Abs(denom) < 0.0000000001)
        {
            return -1;
        }

        double t1 = dot(sub(plane.P, pL), plane.N);

        t = t1 / denom;
        return 0;
    }

    /// <summary>
    /// planeﾄｽ平面化された点pの高さzを求める。
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="p"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static int intSLZ(Plane plane, V2D p, ref double z)
    {
        // Casts a vertical line up from (p, 0), so the parameter it returns is the height z of the
        // plane above p.
        if (0 != intSL(plane, pz(p, 0), xyz(0, 0, 1), ref z))
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// 傾いた面troｱに対して直線を２次元化した直線がＸ軸ではなく任意方向の直線と交わる交点を求める
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="p"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static int intSLZ(Plane plane, V2D p, ref V3D q)
    {
        return intSL(plane, pz(p, 0), xyz(0, 0, 1), ref q);
    }

    /// <summary>
    /// 2直線が交わる交点を求める
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="v1"></param>
    /// <param name="p2"></param>
    /// <param name="v2"></param>
    /// <param name="p"></param>
    /// <param name="v"></param>
    /// <returns></returns>
    public static int intSS(
        V3D p1, V3D v1,
        V3D p2, V3D v2,
        ref V3D p, ref V3D v)
    {
        v = crs(v2, v1);
        double denom = abs(v);
        if (denom < 0.000999999500000375)
        {
            return -1;
        }

        v = uni(v);
        // a1 lies in plane 1 and is normal to the intersection direction, so intersecting it with
        // plane 2 gives one point on the common line. The return code of intSL is not checked.
        V3D a1 = uni(crs(v, v1));
        intSL(p2, v2, p1, a1, ref p);

        return 0;
    }

    public static int intSS(Plane s1, Plane s2, ref V3D p, ref V3D v)
    {
        return intSS(s1.P, s1.N,
            s2.P, s2.N, ref p, ref v);
    }

    /// <summary>
    /// ３面の作る輩新方向に対して、hidにある二つの交差線を求め、また、線の交点ｑおｑNewを求める。
    /// </summary>
    /// <param name="qs"></param>
    /// <param name="vN"></param>
    /// <param name="xVQQ"></param>
    /// <param name="id"></param>
    /// <param name="qNew">３つの面の交点</param>
    /// <returns></returns>
    int int3Surf(V3D qs, V3D vN, List<ZQQ> xVQQ, int[] id, ref V3D qNew)
    {
        for (int j = 0; j < 2; j++)
        {
            int i1 = id[1];
            int i2 = id[0];
            if (j == 1)
            {
                i1 = id[0];
                i2 = id[1];
            }

            V3D q3 = default;
            V3D vL = default;
            V3D q = default;
            if (intSS(xVQQ[i1].q1, xVQQ[i1].q2, qs, vN, ref q3, ref vL) == 0)
            {
                if (intSL(xVQQ[i2].q1, xVQQ[i2].q2, q3, vL, ref q) == 0)
                {
                    qNew = q;
                    return 0;
                }
            }
        }

        return -1;
    }

    #endregion

    //2D data process
    #region _2次元中間処理

    /// <summary>
    /// 3次元直線q1q2をCutListでクリップしOut3DLに格納する
    /// </summary>
    /// <param name="q1"></param>
    /// <param name="q2"></param>
    /// <param name="CutList"></param>
    /// <param name="Out3DL"></param>
    public static void LcutBy2DList(
        V3D q1, V3D q2,
        XAL2D CutList,
        List<ZQQ> Out3DL)
    {
        List<ZPP> xzPP = new(4);

        Out3DL.Clear();

        ZPP line = new(vp(q1), vp(q2));

        G2.ppvd(line.p1, line.p2, out V2D vP, out double dist);

        G2.LoutList(line, CutList, xzPP, 0);

        for (int i = 0; i < xzPP.Count; i++)
        {
            // Parameters along the 2D projection are turned into fractions of its length and
            // applied to the 3D segment, so z is interpolated linearly. A segment with zero
            // projected length divides by zero here.
            double t1 = G2.pvpt(line.p1, vP, xzPP[i].p1);
            double t2 = G2.pvpt(line.p1, vP, xzPP[i].p2);
            ZQQ zPP = new(pps(q1, q2, t1 / dist), pps(q1, q2, t2 / dist));
            Out3DL.Add(zPP);
        }
    }

    /// <summary>
    /// 3次元線分リストを要素間が繋がっている線も１本とみなせる場合にを結合する
    /// </summary>
    /// <param name="xzqq"></param>
    /// <param name="iOpt"></param>
    public static void Ljoin(List<ZQQ> xzqq, int iOpt = 0)
    {
        List<ZTT> ztts = new(10);

        if (xzqq.Count < 2)
        {
            return;
        }

        int m = xzqq.Count;
        var iTag = new int[m];
        Array.Clear(iTag, 0, iTag.Length);

        List<ZQQ> zqqNew = new(xzqq.Count);

        for (int i = 0; i < m; i++)
        {
            if (iTag[i] != 0)
            {
                continue;
            }

            ZQQ ia = xzqq[i];
            ppvd(ia.q1, ia.q2, out V3D v, out double dist);

            iTag[i] = 1;

            // 間に直線を含めても当てはまる直線を線の追加して１本にする
            ZTT ztt0 = new(0, dist);
            ztts.Clear();
            ztts.Add(ztt0); // 初期状態

            for (int j = i + 1; j < m; j++)
            {
                if (iTag[j] != 0)
                {
                    continue;
                }

                ZQQ ib = xzqq[j];

                // Segment j is merged only when both of its ends lie within 0.1 of the line
                // through segment i. With iOpt 1 the directions must also match.
                pvp(ia.q1, v, ib.q1, out double a1, out double d);
                if (Math.Abs(d) > 0.1)
                {
                    continue;
                }

                pvp(ia.q1, v, ib.q2, out double a2, out d);
                if (Math.Abs(d) > 0.1)
                {
                    continue;
                }

                // 必要ならさらに傾きを調べる
                if (iOpt == 1)
                {
                    V3D v2 = ib.PPV();
                    if (dot(v, v2) < 0.999999500000375)
                    {
                        continue;
                    }
                }

                // tt処理追加
                // 小さい方ai.q1,大きい方が、ai.q2になるように交換する
                if (a1 > a2)
                {
                    G2.swap(ref a1, ref a2);
                }

                G2.Ljoin_ttAdd(a1, a2, ztts);
                iTag[j] = 1;
            }

            // ここで、ZTTSに入っている線を結合して、出力値zPPsにセットする
            for (int j = 0; j < ztts.Count; j++)
            {
                // Each merged range is written out once, and the first segment tagged 1 is marked
                // 2. This caps the output at one segment per source segment.
                ZQQ zqq1 = new(pvt(ia.q1, v, ztts[j].t1),
                    pvt(ia.q1, v, ztts[j].t2));
                for (int k = 0; k < m; k++)
                {
                    if (iTag[k] == 1)
                    {
                        zqqNew.Add(zqq1);
                        iTag[k] = 2;
                        break;
                    }
                }
            }
        }

        xzqq.Clear();
        for (int i = 0; i < zqqNew.Count; i++)
        {
            xzqq.Add(zqqNew[i]);
        }
    }

    /// <summary>
    /// 3次元線分のmin,maxを返す
    /// </summary>
    /// <param name="q1"></param>
    /// <param name="q2"></param>
    /// <param name="qmin"></param>
    /// <param name="qmax"></param>
    public static void Lminmax(V3D q1, V3D q2, out V3D qmin, out V3D qmax)
    {
        qmin = q1;
        qmax = q1;

        qmin.x = Math.Min(qmin.x, q2.x);
        qmax.x = Math.Max(qmax.x, q2.x);
        qmin.y = Math.Min(qmin.y, q2.y);
        qmax.y = Math.Max(qmax.y, q2.y);
        qmin.z = Math.Min(qmin.z, q2.z);
        qmax.z = Math.Max(qmax.z, q2.z);
    }

    #endregion

    //基本関数
    #region _基本的な関数

    /// <summary>
    /// 登録されているか判定する。<br />
    /// 戻りは登録済み1:未登録0
    /// </summary>
    /// <param name="qq"></param>
    /// <param name="q"></param>
    /// <returns></returns>
    public static int dupe(XV3D qq, V3D q)
    {
        for (int i = 0; i < qq.Count; i++)
        {
            if (ppd(qq[i], q) < 0.1)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 点pが直線p1,p2上にあるか判定する。<br />
    /// pが直線p1,p2上にあれば0、pが直線p1,p2に対して左外側にあれば-1、<br />
    /// p1側端点側の点上にあれば1,p2側端点側の点上にあれば2
    /// </summary>
    /// <param name="p1"></param>
    /// <param name="p2"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public static int relLP(V3D p1, V3D p2, V3D p)
    {
        ppvd(p1, p2, out V3D v, out double dist);

        pvp(p1, v, p, out double t, out double d);
        if (d > 0.1)
        {
            return -1;
        }

        // t is measured from p1. Points within 0.1 of an end return 1 or 2, and points beyond an
        // end by more than 0.1 return -1.
        if ((t < -0.1) || (t > dist + 0.1))
        {
            return -1;
        }

        if (t < 0.1)
        {
            return 1;
        }

        if (t > dist - 0.1)
        {
            return 2;
        }

        return 0;
    }

    public static int relLL(V3D p1, V3D v, double dist, V3D p2S, V3D p2E,
        ref V3D? pA, ref V3D? pB)
    {
        int iSwap;
        pvp(p1, v, p2S, out double tS, out double d);
        if (d > 0.1)
        {
            return -1;
        }

        pvp(p1, v, p2E, out double tE, out d);
        if (d > 0.1)
        {
            return -1;
        }

        iSwap = 0;
        if (tS > tE)
        {
            G2.swap(ref tS, ref tE);
            iSwap = 1;
        }

        // Segment 2 is projected onto line 1 and the overlap is clamped to [0, dist]. Outputs are
        // written only when the caller passes a value.
        if ((tS > dist - 0.1) || (tE < 0.1))
        {
            return -1;
        }

        if (tS < 0)
        {
            tS = 0;
        }

        if (tE > dist)
        {
            tE = dist;
        }

        if (pA.HasValue)
        {
            pA = (pvt(p1, v, tS));
        }

        if (pB.HasValue)
        {
            pB = pvt(p1, v, tE);
        }

        // Returns 1 or 2 when the overlap covers the whole of line 1; 2 means segment 2 ran the
        // opposite way.
        if (tE - tS > dist - 0.1)
        {
            if (iSwap == 0)
            {
                return 1;
            }

            return 2;
        }

        return 0;
    }

    /// <summary>
    /// 点pが何番目の要素と同じか調べる。<br />
    /// 見つかった場合は1、見つからない場合は0、<br />
    /// ipseqは見つかったseq番地、見つからなかった場合は-1<br />
    /// ilseqはip-点列=線分　の番地、見つからなかった場合は-1
    /// </summary>
    /// <param name="ap"></param>
    /// <param name="p"></param>
    /// <param name="ipseq"></param>
    /// <param name="ilseq"></param>
    /// <returns></returns>
    public static int seqAP(XV3D ap, V3D p, ref int? ipseq, ref int? ilseq)
    {
        if (ipseq != null)
        {
            ipseq = -1;
        }

        if (ilseq != null)
        {
            ilseq = -1;
        }

        for (int i = 0; i < ap.Count; i++)
        {
            // The vertex test uses a tolerance of 0.1. The edge test below uses 0.1 and leaves
            // out points within 0.1 of either end.
            if (V3D.distance(ap[i], p) < 0.1)
            {
                if (ipseq != null)
                {
                    ipseq = i;
                }

                return 1;
            }
        }

        for (int i = 0; i < ap.Count; i++)
        {
            int j = ap.Next(i);
            ppvd(ap[i], ap[j], out V3D v, out double dist);

            pvp(ap[i], v, p, out double t, out double d);
            if (d > 0.1)
            {
                continue;
            }

            if ((t < 0.1) || (t > dist - 0.1))
            {
                continue;
            }

            if (ilseq != null)
            {
                ilseq = i;
            }

            return 1;
        }

        return 0;
    }

    int seqAP(XAR3D area3D, V3D p, ref int? ipseq, ref int? ilseq)
    {
        return seqAP(area3D.aq, p, ref ipseq, ref ilseq);
    }

    #endregion
}
