/*
 * Hiding shapes (a two-point edge, circles, arcs and polygons) and the routines that work out
 * which parts of a target line, circle, arc or polygon edge they cover. Circle and Arc supply
 * bounding boxes, polyline approximations through Conv, the point-on-circle helper GetPos and the
 * angle-range test CheckArc. ZHIDC, ZHIDA and the HID subclasses add use-attribute and height
 * fields and the hid* routines. Every hid* routine clears the caller's xtt list and refills it
 * with ZTT spans: angles on the target scaled by rBai, or parameters along a line in hidArcL. Most
 * gather crossing points, sort their angles or parameters, test the midpoint between neighbouring
 * pairs against the hiding shape and keep the pair when that midpoint passes; when nothing is
 * kept, a whole-or-nothing test decides whether the entire target span is covered.
 */
using CG;
using System;
using System.Collections.Generic;

// 遮蔽物形状
namespace jalronix
{
    /// <summary>
    /// A straight hiding edge: the two points go to the ZPP base, and the same pair is kept in Box
    /// as an I2D alongside the use attribute iAtr and the height zLevel.
    /// </summary>
    public class ZHIDL : ZPP
    {
        public int iAtr;// 用途属性
        public double zLevel;// 高さ位置
        public I2D Box;

        public ZHIDL(V2D p1, V2D p2, int iAtr, double zLevel) : base(p1, p2)
        {
            this.iAtr = iAtr;
            this.zLevel = zLevel;
            this.Box = new I2D(p1, p2);
        }

        public override string ToString()
        {
            return base.ToString() + string.Format("{0}, {1}, {2}", iAtr, zLevel, this.Box);
        }
    }

    /// <summary>
    /// A circle with centre pc and radius r. Both constructors fill the inherited box once from pc
    /// and r; assigning pc or r afterwards leaves box as it was unless GetMinMax is called again
    /// and stored.
    /// </summary>
    public class Circle : Area
    {
        public V2D pc;
        public double r;

        public Circle(V2D pc, double r)
        {
            this.pc = pc;
            this.r = r;
            // box is computed after pc and r are set because GetMinMax reads both; moving this
            // line up would build the box from unset values.
            this.box = GetMinMax();
        }

        /// <summary>
        /// Copies pc and r from src and rebuilds box from them instead of taking src.box.
        /// </summary>
        public Circle(Circle src)
        {
            this.pc = src.pc;
            this.r = src.r;
            this.box = GetMinMax();
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", this.pc, this.r);
        }

        /// <summary>
        /// Square bounds from the two corners pc - (r, r) and pc + (r, r), passed through
        /// G2.Lminmax before the I2D is built. Example: pc = (2, 3), r = 1 gives corners (1, 2) and
        /// (3, 4).
        /// </summary>
        public I2D GetMinMax()
        {
            V2D min, max;
            G2.Lminmax(G2.xy(this.pc.x - this.r, this.pc.y - this.r),
                G2.xy(this.pc.x + this.r, this.pc.y + this.r), out min, out max);

            return new I2D(min, max);
        }

        /// <summary>
        /// Point on the circle at angle rad, counted from the +x direction with cos for x and sin
        /// for y. Example: pc = (0, 0), r = 2, rad = π/2 gives about (0, 2).
        /// </summary>
        public V2D GetPos(double rad)
        {
            return new V2D(pc.x + r * Math.Cos(rad), pc.y + r * Math.Sin(rad));
        }

        /// <summary>
        /// Same corner points as GetMinMax, but returned as a Box2D started at min and merged with
        /// max.
        /// </summary>
        public Box2D Aminmax(int iOpt = 0)
        {
            V2D min, max;
            G2.Lminmax(G2.xy(this.pc.x - this.r, this.pc.y - this.r),
                G2.xy(this.pc.x + this.r, this.pc.y + this.r), out min, out max);
            Box2D box = new Box2D(min);
            box.Merge(max);
            return box;
        }

        //! 近似配列　rTol:ほんのわずかな張り出しはカットする
        public virtual XAR2D Conv(double rTol, int iAdd)
        {
            // Polygon approximation of the full circle: div vertices from G2.divNumCir(r, rTol),
            // spaced 2π/div apart from angle 0. Example: div = 8 gives dRad = π/4 and eight points
            // at 0, π/4, …, 7π/4; the loop does not repeat the point at 2π.
            int div = G2.divNumCir(this.r, rTol);
            double dRad = Math.PI * 2 / div;
            XAR2D arP = new XAR2D();
            for (int i = 0; i < div; i++)
            {
                double rad = i * dRad;
                arP.Add(this.pc.x + this.r * Math.Cos(rad), this.pc.y + this.r * Math.Sin(rad));
            }
            // With iAdd == 1 the angle-0 point pc + (r, 0) is appended again, so the ring ends
            // where it began; any other iAdd leaves it open.
            if (iAdd == 1) arP.Add(this.pc.x + this.r, this.pc.y);
            return arP;
        }

        //! 穴埋めの直線交差配列を求める
        public void hidCL(ZPV l, List<ZTT> xtt)
        {
            // Span of line l over this circle. tm is G2.dot of G2.sub(l.p1, pc) with l.v, and lp
            // starts as G2.ppd(l.p1, pc); the two values -tm ± sqrt(tm² - (lp² - r²)) are stored
            // together as one ZTT.
            V2D pp = G2.sub(l.p1, this.pc);
            double tm = G2.dot(pp, l.v);
            double lp = G2.ppd(l.p1, this.pc);
            // Worked example: tm = -3, lp = 4, r = 5 gives lp = 16 - 25 = -9, btm = 9 + 9 = 18,
            // sqrt ≈ 4.243, so the span is (3 - 4.243, 3 + 4.243) = (-1.243, 7.243).
            lp = lp * lp - this.r * this.r;
            double btm = tm * tm - lp;
            // xtt is cleared before any add, so a caller's old contents never survive; when btm is
            // 0.01 or less the list is left empty and no span is reported.
            xtt.Clear();
            if (btm > 0.01)
            {
                btm = Math.Sqrt(btm);
                ZTT tt=new ZTT(-tm-btm,-tm+btm);
                xtt.Add(tt);
            }
        }

        //! 穴埋めの円交差配列を求める
        public void hidCC(Circle circle, double rBai, List<ZTT> xtt)
        {
            // Spans of the argument circle that lie inside this one, as angles around circle.pc
            // times rBai. Only the case where G2.intCC returns 0 with num == 2 is processed, so
            // any other result goes straight to the fallback below.
            xtt.Clear();
            V2D[] p = new V2D[2];
            int num;
            if (G2.intCC(this, circle, p, out num) == 0 && num == 2)
            {
                List<double> arRad = new List<double>(2);
                for (int i = 0; i < 2; i++)
                    arRad.Add(G2.radvv(G2.xy(1, 0), G2.ppv(circle.pc, p[i])));

                int crNum = 2;
                // After sorting, each angle is paired with the next and the last wraps to the
                // first, giving the two arcs between the crossings.
                arRad.Sort();
                for (int i = 0; i < crNum; i++)
                {
                    int j = i + 1; if (j >= crNum) j = 0;
                    double rad = (arRad[i] + arRad[j]) * 0.5;
                    // For the wrapping pair the plain average points at the opposite arc, so π is
                    // subtracted. Example: angles 0.5 and 2.5: the pair (0.5, 2.5) tests 1.5; the
                    // pair (2.5, 0.5) tests 1.5 - π ≈ -1.64, the same direction as 4.64, halfway
                    // along the arc from 2.5 through 2π to 0.5.
                    if (arRad[i] > arRad[j])
                    {
                        rad -= Math.PI;
                    }
                    V2D pn = circle.GetPos(rad);
                    // An arc of the given circle is kept only when its middle point lies inside
                    // this circle by the 0.1 margin.
                    if (G2.ppd(pn, this.pc) > this.r - 0.1) continue;

                    ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                    // A pair whose end is not above its start runs through angle 0, so it is
                    // stored as two spans, 0 to arRad[j] and arRad[i] to 2π, each times rBai.
                    // Example with rBai = 1: (2.5, 0.5) becomes (0, 0.5) and (2.5, 6.283).
                    if (tt.t2 > tt.t1)
                    {
                        xtt.Add(tt);
                    }
                    else
                    {
                        xtt.Add(new ZTT( 0,arRad[j]*rBai));
                        xtt.Add(new ZTT(arRad[i]*rBai,2*Math.PI*rBai));
                    }
                }
            }
            // Reached when there were not two crossings or both arcs failed the midpoint test. The
            // whole circle 0..2π·rBai is added only when r exceeds circle.r by more than 0.1 and
            // G2.ppd(pc, circle.pc) is below r - 0.1; otherwise xtt stays empty.
            if (xtt.Count == 0)// 重なる状態と重ならない場合
            {
                // 完全に重なっている
                if (this.r > circle.r + 0.1 && G2.ppd(this.pc, circle.pc) < this.r - 0.1)
                    xtt.Add(new ZTT(0,2*Math.PI*rBai));
            }
        }

        //! 面に含まれるか?　0:含まれる
        public override int IsInsideArea(XAR2D area,double tolerance)
        {
            for (int i = 0; i < area.Num; i++)
            {
                int j = area.Next(i, 1);
                ZPP l = new ZPP(area[i], area[j]);

                double t = l.PVPD(this.pc);
                if (t < tolerance) return 0;

                double r= this.r;
                if (t < r+tolerance) return 0;
            }
            return 1;
        }
    }

    /// <summary>
    /// Arc of a circle from angle srad through rotrad radians, ending at srad + rotrad. Its
    /// constructors go through Circle, so the inherited box is that of the full circle; ZHIDA
    /// replaces it with GetArcMinMax.
    /// </summary>
    public class Arc : Circle
    {
        public double srad;						// 始点角度[rad]
        public double rotrad;					// 回転角度[rad]

        public Arc(V2D pc, double r, double srad, double rotrad) : base(pc, r)
        {
            this.srad = srad;
            this.rotrad = rotrad;
        }

        public Arc(Circle c, double srad, double rotrad) : base(c)
        {
            this.srad = srad;
            this.rotrad = rotrad;
        }


        /// <summary>
        /// Bounds of the arc curve: starts from min and max given by G2.Lminmax for the end points
        /// p1 (at srad) and p2 (at srad + rotrad), then widens for each axis extreme the arc
        /// passes. Example: pc = (0, 0), r = 1, srad = -π/4, rotrad = π/2: ends (0.707, ±0.707),
        /// angle 0 lies inside so max.x becomes 1, giving x 0.707..1, y -0.707..0.707.
        /// </summary>
        public I2D GetArcMinMax(int iOpt = 0)
        {
            double pminx, pmaxx, pminy, pmaxy;
            double rad2 = this.srad + this.rotrad;
            V2D p1 = G2.xy(this.pc.x + r * Math.Cos(this.srad), this.pc.y + r * Math.Sin(this.srad));
            V2D p2 = G2.xy(this.pc.x + r * Math.Cos(rad2), this.pc.y + r * Math.Sin(rad2));
            V2D min, max;
            G2.Lminmax(p1, p2, out min, out max);
            // Angles 0, π/2, π and 3π/2 (i = 0..3) stand for the extremes pc.x + r, pc.y + r, pc.x
            // - r and pc.y - r; each one strictly inside the arc's open range extends the matching
            // side.
            for (int i = 0; i < 4; i++)
            {
                double rad = i * Math.PI * 0.5;
                int ok = 0;
                // The angle is also tried shifted by +2π and -2π so ranges that cross 0 or 2π
                // still catch it. Example: srad = 5.5, rotrad = 1.5 ends at 7.0; angle 0 fails
                // directly but 0 + 2π = 6.283 lies inside, so max.x is extended.
                if (rad > this.srad && rad < rad2) ok = 1;
                if (rad + Math.PI * 2 > this.srad && rad + Math.PI * 2 < rad2) ok = 1;
                if (rad - Math.PI * 2 > this.srad && rad - Math.PI * 2 < rad2) ok = 1;
                if (ok == 0) continue;
                if (i == 0)
                {
                    pmaxx = this.pc.x + this.r;
                    if (pmaxx > max.x) max.x = pmaxx;
                }
                else if (i == 1)
                {
                    pmaxy = this.pc.y + this.r;
                    if (pmaxy > max.y) max.y = pmaxy;
                }
                else if (i == 2)
                {
                    pminx = this.pc.x - this.r;
                    if (pminx < min.x) min.x = pminx;
                }
                else
                {
                    pminy = this.pc.y - this.r;
                    if (pminy < min.y) min.y = pminy;
                }
            }
            // iOpt == 1 also takes in the centre, giving bounds for the pie slice rather than the
            // curve alone; other values leave the centre out.
            if (iOpt == 1)
            {
                if (this.pc.x < min.x) min.x = this.pc.x;
                if (this.pc.y < min.y) min.y = this.pc.y;
                if (this.pc.x > max.x) max.x = this.pc.x;
                if (this.pc.y > max.y) max.y = this.pc.y;
            }
            return new I2D(min, max);
        }

        /// <summary>
        /// Same bounds as GetArcMinMax, built as a Box2D from min merged with max. Because it is
        /// private, callers outside Arc that write Aminmax() on an Arc reach Circle.Aminmax
        /// instead, which gives the full-circle square.
        /// </summary>
        private Box2D Aminmax(int iOpt = 0)
        {
            double pminx, pmaxx, pminy, pmaxy;
            double rad2 = this.srad + this.rotrad;
            V2D p1 = G2.xy(this.pc.x + r * Math.Cos(this.srad), this.pc.y + r * Math.Sin(this.srad));
            V2D p2 = G2.xy(this.pc.x + r * Math.Cos(rad2), this.pc.y + r * Math.Sin(rad2));
            V2D min, max;
            G2.Lminmax(p1, p2, out min, out max);
            for (int i = 0; i < 4; i++)
            {
                double rad = i * Math.PI * 0.5;
                int ok = 0;
                if (rad > this.srad && rad < rad2) ok = 1;
                if (rad + Math.PI * 2 > this.srad && rad + Math.PI * 2 < rad2) ok = 1;
                if (rad - Math.PI * 2 > this.srad && rad - Math.PI * 2 < rad2) ok = 1;
                if (ok == 0) continue;
                if (i == 0)
                {
                    pmaxx = this.pc.x + this.r;
                    max.x = Math.Max(max.x, pmaxx);
                }
                else if (i == 1)
                {
                    pmaxy = this.pc.y + this.r;
                    max.y = Math.Max(max.y, pmaxy);
                }
                else if (i == 2)
                {
                    pminx = this.pc.x - this.r;
                    min.x = Math.Min(min.x, pminx);
                }
                else
                {
                    pminy = this.pc.y - this.r;
                    min.y = Math.Min(min.y, pminy);
                }
            }
            if (iOpt == 1)
            {
                if (this.pc.x < min.x) min.x = this.pc.x;
                if (this.pc.y < min.y) min.y = this.pc.y;
                if (this.pc.x > max.x) max.x = this.pc.x;
                if (this.pc.y > max.y) max.y = this.pc.y;
            }
            Box2D box = new Box2D(min);
            box.Merge(max);
            return box;
        }

        // 点があるかチェック    used
        // 戻り    0:中 1:ON 2:外
        public int CheckArc(V2D p)
        {
            double rad = G2.radvv(G2.xy(1, 0), G2.ppv(pc, p));
            double rad2 = srad + rotrad;
            double smallk = 0.002;
            if (rad > srad + smallk && rad < rad2 - smallk) return 0;
            // The ±2π copies cover ranges that cross 0 or 2π. Example: srad = 5.5, rotrad = 1.5:
            // an angle of 0.3 becomes 6.583 after adding 2π, which lies in (5.502, 6.998), so the
            // result is 0.
            if (rad + Math.PI * 2 > srad + smallk && rad + Math.PI * 2 < rad2 - smallk) return 0;
            if (rad - Math.PI * 2 > srad + smallk && rad - Math.PI * 2 < rad2 - smallk) return 0;
            if (Math.Abs(rad - srad) <= smallk || Math.Abs(rad - rad2) <= smallk) return 1;
            if (Math.Abs(rad + Math.PI * 2 - srad) <= smallk || Math.Abs(rad + Math.PI * 2 - rad2) <= smallk) return 1;
            if (Math.Abs(rad - Math.PI * 2 - srad) <= smallk || Math.Abs(rad - Math.PI * 2 - rad2) <= smallk) return 1;
            return 2;
        }

        //! 円弧をライン化する
        public override XAR2D Conv(double rTol, int iAdd)
        {
            // Polyline along the arc with div segments from G2.divNumArc(r, rotrad, rTol); i runs
            // to div inclusive so both ends are emitted. Example: rotrad = π/2 and div = 4 give
            // dRad = π/8 and five points from srad to srad + π/2; iAdd == 1 then appends pc,
            // closing a pie-slice outline.
            int div = G2.divNumArc(this.r, this.rotrad, rTol);

            double dRad = this.rotrad / div;
            XAR2D arP = new XAR2D();
            for (int i = 0; i <= div; i++)
            {
                double rad = this.srad + i * dRad;
                arP.Add(this.pc.x + this.r * Math.Cos(rad), this.pc.y + this.r * Math.Sin(rad));
            }
            if (iAdd == 1) arP.Add(this.pc); // 中心点追加
            return arP;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", this.pc, this.r, this.srad, this.rotrad);
        }
    }

    // H390拡張 遮蔽領域（円） ID=H3 or H5  1200
    public class ZHIDC : Circle
    {
        public int iAtr;// 遮蔽体の用途属性	0:無し	1:道路と歩道	2:建物	3:堤防（川）	4:鉄塔	5:歩道橋	6:地形遮蔽	7:掘割	8:空隙領域	9:津波遮蔽
        public double zLevel;// 遮蔽体の高さ位置

        public ZHIDC(V2D pc, double r) : base(pc, r)
        {
            this.pc = pc;
            this.r = r;
            this.Box = GetMinMax();
        }

        //! 面に対する穴埋め配列を求める
        public void hidSurfC(XAR2D ap, double rBai, List<ZTT> xtt)
        {
            // Spans of this circle covered by polygon ap, as angles around pc times rBai. Each
            // edge from ap[i] to ap.Next(i, 1) is crossed with the circle; a crossing is kept only
            // when it lies within the finite edge and G2.dupe does not find it in pArea. arRad and
            // pArea grow together, so their counts match.
            List<double> arRad = new List<double>(4);
            XV2D pArea = new XV2D(4);
            V2D[] p = new V2D[2];
            I2D box = ap.box;
            for (int i = 0; i < ap.Num; i++)
            {
                int j = ap.Next(i, 1);
                ZPP l = new ZPP(ap[i], ap[j]);
                if (G2.intCL(this, l, p, out int num) == 0 && num == 2)
                {
                    j = 0;
                    for (; j < 2; j++)
                    {
                        double t = l.PVPT(p[j]);
                        bool badT = l.交点が有限直線外部に存在する(t);
                        if (badT) continue; // 線外部は除く
                        if (G2.dupe(pArea, p[j]) != 0) continue;
                        double rad = G2.radvv(G2.xy(1, 0), G2.ppv(this.pc, p[j]));
                        arRad.Add(rad);
                        pArea.Add(p[j]);
                    }
                }
            }
            xtt.Clear();
            // Fewer than two kept crossings leave nothing to pair, so the fallback decides. Sorted
            // angles are paired cyclically with the same π shift for the wrapping pair as in
            // Circle.hidCC, and a pair is kept when G2.relAPI gives 0 for its midpoint on this
            // circle.
            if (pArea.Count >= 2)
            {
                arRad.Sort();
                for (int i = 0; i < pArea.Count; i++)
                {
                    // 中間角を求める
                    int j = i + 1; if (j >= pArea.Count) j = 0;
                    double rad = (arRad[i] + arRad[j]) * 0.5;
                    if (arRad[i] > arRad[j])
                    {
                        rad -= Math.PI;
                    }
                    // 中間角の位置は内か外か
                    V2D pn = GetPos(rad);
                    int? res1 = null;
                    int? res2 = null;
                    if (G2.relAPI(ap, pn, ref res1, ref res2) != 0) continue;// 中間角の位置が面の外部にあればスキップ

                    ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                    if (tt.t2 > tt.t1)// | 2π方向でなければ
                    {
                        xtt.Add(tt);
                    }
                    else
                    {
                        // A pair that does not increase runs through angle 0 and is stored as
                        // 0..arRad[j] and arRad[i]..2π, each times rBai.
                        xtt.Add(new ZTT(0,arRad[j]*rBai));
                        xtt.Add(new ZTT(arRad[i]*rBai,2*Math.PI*rBai));
                    }
                }
            }
            // With no span, the whole circle 0..2π·rBai is added only when G2.relAPI gives 0 for
            // pc and every vertex of ap has G2.ppd from pc of at least r + 0.1; any closer vertex
            // stops the loop and leaves xtt empty.
            if (xtt.Count == 0)
            {
                // 交点がない場合は、中心点がどちらにあるかで決定する
                int? res1 = null;
                int? res2 = null;
                if (G2.relAPI(ap, pc, ref res1, ref res2)==0)
                {
                    // 中点が面の外部で面との交点がない場合
                    int badCount = 0;
                    for (int i = 0; i < ap.Num; i++)
                    {

                        if (G2.ppd(ap[i], this.pc) < this.r + 0.1)// 円外領域に付き
                        {
                            badCount = 1;
                            break;
                        }
                    }
                    if (badCount == 0)
                    {
                        xtt.Add(new ZTT(0,2*Math.PI*rBai));
                    }
                }
            }
        }
    }

    //! H390拡張	遮蔽領域（円弧） ID=H4 or H7  1200
    public class ZHIDA : Arc
    {
        public int iAtr;// 遮蔽体の用途属性	0:無し	1:道路と歩道	2:建物	3:堤防（川）	4:鉄塔	5:歩道橋	6:地形遮蔽	7:掘割	8:空隙領域	9:津波遮蔽
        public double zLevel;// 遮蔽体の高さ位置

        /// <summary>
        /// Both constructors replace the full-circle box set through Circle with GetArcMinMax(0),
        /// the bounds of the arc curve only.
        /// </summary>
        public ZHIDA(V2D pc, double r, double srad, double rotrad) : base(pc, r, srad, rotrad)
        {
            this.box = GetArcMinMax(0);
        }

        public ZHIDA(Circle c, double srad, double rotrad) : base(c, srad, rotrad)
        {
            this.box = GetArcMinMax(0);
        }

        //! 面に対する穴埋め配列を求める
        public void hidSurfArc(XAR2D ap, double rBai, List<ZTT> xtt)
        {
            // Spans of this arc covered by polygon ap, as angles measured from srad times rBai, so
            // 0 is the arc start and rotrad·rBai its end. A crossing must lie on the finite edge,
            // not be outside the arc by CheckArc, and not already be in pArea.
            xtt.Clear();
            I2D box = ap.box;

            //  面の交点配列を求める
            V2D[] p = new V2D[2];
            List<double> arRad = new List<double>(4);
            XV2D pArea = new XV2D(4);
            for (int i = 0; i < ap.Num; i++)
            {
                int j = ap.Next(i, 1);
                ZPP l = new ZPP(ap[i], ap[j]);
                if (G2.intCL(this, l, p, out int num) == 0 && num == 2)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        double t = l.PVPT(p[k]);
                        bool badT = l.交点が有限直線外部に存在する(t);
                        if (badT) continue; // 線外部は除く
                        if (CheckArc(p[k]) == 2) continue;// 外
                        if (G2.dupe(pArea, p[k]) != 0) continue;// 重複判定
                        // Subtracting srad makes angles relative to the start. Example: srad = 1.0
                        // and a crossing at 1.4 gives 0.4; the midpoint test below adds srad back
                        // before GetPos.
                        double rad = G2.radvv(G2.xy(1, 0), G2.ppv(this.pc, p[k])) - srad;
                        arRad.Add(rad);
                        pArea.Add(p[k]);
                    }
                }
            }
            // Sorted offsets are paired with the next, the last with the first, without the π
            // shift used for full circles; a pair is kept when G2.relAPI gives 0 for its midpoint.
            if (arRad.Count >= 2)
            {
                arRad.Sort();
                for (int i = 0; i < arRad.Count; i++)
                {
                    // 中間角を求める
                    int j = i + 1; if (j >= arRad.Count) j = 0;
                    double rad = (arRad[i] + arRad[j]) * 0.5 + srad;
                    // 中間角が面の外部にあれば捨てる
                    V2D pn = GetPos(rad);
                    int? res1 = null;
                    int? res2 = null;
                    if (G2.relAPI(ap, pn, ref res1, ref res2)!=0) continue;

                    ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                    xtt.Add(tt);
                }
            }
            // With no span, the whole arc 0..rotrad·rBai is added only when the start, end and
            // middle points (i = 0, 1, 2) all give 0 from G2.relAPI; the first point giving
            // anything else stops the check.
            if (xtt.Count == 0)
            {
                //	交点がない場合は印加部と重なっている
                int badCount = 0;
                for (int i = 0; i < 3; i++)//!追加	印加部の有無をチェックするのに開始点、Medium点、終点の３ついずれか面外部になければよい
                {
                    double rad = srad;
                    if (i == 1)
                    {
                        rad = srad + rotrad;
                    }
                    else if (i == 2)
                    {
                        rad = srad + rotrad * 0.5;
                    }
                    V2D pn1 = GetPos(rad);
                    int? res1 = null;
                    int? res2 = null;
                    if (G2.relAPI(ap, pn1, ref res1, ref res2)!=0)
                    {
                        badCount = 1;
                        break;
                    }
                }
                if (badCount == 0)
                {
                    xtt.Add(new ZTT(0, rotrad * rBai));
                }
            }
        }

    }

    /// <summary>
    /// Base for the wrapper shapes: holds the use attribute and height in public fields, exposes
    /// them read-only through Attribute and ZLevel, and makes each subclass supply its Area and a
    /// polyline from Convert.
    /// </summary>
    public abstract class HID
    {
        public int iAtr;
        public double zLevel;

        public abstract Area GetArea();//! 領域を取り出す

        public HID() { }

        public int Attribute => iAtr;

        public double ZLevel => zLevel;

        public abstract XAR2D Convert(double rTol, int iAdd);
    }

    //! H390拡張	遮蔽領域（多角形） ID=H1 or H6  1200
    public class ZHIDS : HID
    {
        /// <summary>
        /// Polygon held by the shape; both constructors build a new XAR2D from the argument.
        /// </summary>
        public XAR2D m_area2D;
        public int iHole;

        public ZHIDS(V2D[] ap)
        {
            this.m_area2D = new XAR2D(ap);
        }

        public ZHIDS(XAR2D ap)
        {
            this.m_area2D = new XAR2D(ap);
        }

        public override Area GetArea() => m_area2D;

        /// <summary>
        /// Ignores rTol and iAdd and returns m_area2D itself, so changes a caller makes to the
        /// result reach this shape.
        /// </summary>
        public override XAR2D Convert(double rTol, int iAdd) => m_area2D;
    }

    //! H390拡張	遮蔽領域（円） ID=H3 or H5  1200
    public class ZHIDSC : HID
    {
        /// <summary>
        /// Wrapped circle; GetArea, Convert and hidCL pass straight through to it.
        /// </summary>
        public Circle m_circle;

        public ZHIDSC(V2D pc, double r)
        {
            m_circle = new Circle(pc, r);
        }

        public override Area GetArea() => m_circle;

        // 近似配列　rTol:ほんのわずかな張り出しはカットする
        public override XAR2D Convert(double rTol, int iAdd)
        {
            return m_circle.Conv(rTol, iAdd);
        }
        
        // 穴埋めの直線交差配列を求める
        public void hidCL(ZPV l, List<ZTT> xtt)
        {
            m_circle.hidCL(l, xtt);
        }
        //! 穴埋めの円交差配列を求める
        public void hidCC(Circle circle, double rBai, List<ZTT> xtt)
        {
            // Same steps as Circle.hidCC with m_circle as the covering circle: spans of the
            // argument circle, as angles around circle.pc times rBai, whose midpoints lie within
            // m_circle.r - 0.1, else the whole circle under the same radius and centre margins.
            xtt.Clear();
            V2D[] p = new V2D[2];
            int num;
            if (G2.intCC(this.m_circle, circle, p, out num) == 0 && num == 2)
            {
                List<double> arRad = new List<double>(2);
                for (int i = 0; i < 2; i++)
                    arRad.Add(G2.radvv(G2.xy(1, 0), G2.ppv(circle.pc, p[i])));

                int crNum = 2;
                arRad.Sort();
                for (int i = 0; i < crNum; i++)
                {

                    int j = i + 1; if (j >= crNum) j = 0;
                    double rad = (arRad[i] + arRad[j]) * 0.5;// 中間点を求める
                    if (arRad[i] > arRad[j])
                    {
                        rad -= Math.PI;
                    }
                    if (G2.ppd(circle.GetPos(rad), this.m_circle.pc) > this.m_circle.r - 0.1) continue;

                    ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                    if (tt.t2 > tt.t1)
                    {
                        xtt.Add(tt);
                    }
                    else
                    {
                        xtt.Add(new ZTT(0,arRad[j]*rBai));
                        xtt.Add(new ZTT(arRad[i]*rBai,2*Math.PI*rBai));
                    }
                }
            }
            if (xtt.Count == 0)// 重なる状態と重ならない場合
            {
                // 完全に重なっている
                if (this.m_circle.r > circle.r + 0.1 && G2.ppd(this.m_circle.pc, circle.pc) < this.m_circle.r - 0.1)
                    xtt.Add(new ZTT(0,2*Math.PI*rBai));
            }
        }

        // 穴埋めの円交差配列を求める
        public void hidCArc(ZHIDA arc, double rBai, List<ZTT> xtt)
        {
            // Spans of the arc argument covered by m_circle, as angles measured from arc.srad
            // times rBai. Crossings come from G2.intCC of m_circle and the arc's circle; those
            // outside the arc's range or already in pArea are dropped.
            int badCount = 0;
            xtt.Clear();
            V2D[] p = new V2D[2];
            List<double> arRad = new List<double>(4);
            XV2D pArea = new XV2D(4);
            //  面の交点配列を求める
            if (G2.intCC(this.m_circle, arc, p, out int num) == 0 && num == 2)
            {
                for (int j = 0; j < 2; j++)
                {
                    // 交点の位置をチェック
                    if (arc.CheckArc(p[j]) == 2) continue;// 外側は除外 
                    if (G2.dupe(pArea, p[j]) != 0) continue;// 重複判定
                    double rad = G2.radvv(G2.xy(1, 0), G2.ppv(arc.pc, p[j])) - arc.srad;
                    arRad.Add(rad);
                    pArea.Add(p[j]);
                }
            }
            if (arRad.Count > 0)
            {
                // When only one crossing lies on the arc, both raw crossings are taken again
                // without the range filter, so the off-arc one can bound the span at an arc end.
                if (arRad.Count == 1)
                {
                    // 円弧とサークルが１点以上交差状態にない場合
                    List<double> mrad = new List<double>(4);
                    XV2D mpArea = new XV2D(4);
                    for (int j = 0; j < 2; j++)
                    {
                        if (G2.dupe(mpArea, p[j]) != 0) continue;// 重複判定
                        double rad = G2.radvv(G2.xy(1, 0), G2.ppv(arc.pc, p[j])) - arc.srad;
                        if (rad < 0) rad += Math.PI * 2;
                        // Offsets below 0 are raised by 2π and those above rotrad clamped to it.
                        // Example: srad = 0, rotrad = π/2, crossings at 0.5 and 3.0 give 0.5 and
                        // 1.571, so the candidate span runs from 0.5 to the arc end.
                        if (rad > arc.rotrad) rad = arc.rotrad;
                        mrad.Add(rad);
                        mpArea.Add(p[j]);
                    }
                    arRad = mrad;
                    pArea = mpArea;
                }
                if (arRad.Count == 2)
                {
                    // Sorted offsets are paired cyclically; a pair is kept when its midpoint, with
                    // srad added back and π subtracted for the wrapping pair, is not outside the
                    // arc and has G2.ppd from m_circle.pc of at most r - 0.1.
                    arRad.Sort();
                    for (int i = 0; i < arRad.Count; i++)
                    {
                        // 中間点を求める
                        int j = i + 1; if (j >= arRad.Count) j = 0;
                        double rad = (arRad[i] + arRad[j]) * 0.5 + arc.srad;
                        if (arRad[i] > arRad[j])
                        {
                            rad -= Math.PI;
                        }
                        // 交点の位置をチェック
                        V2D pn = arc.GetPos(rad);
                        if (arc.CheckArc(pn) == 2 || G2.ppd(pn, this.m_circle.pc) > this.m_circle.r - 0.1) continue;

                        ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                        // Ends are swapped so each stored span has t1 ≤ t2; no split at 0 is made
                        // here.
                        if (tt.t1 > tt.t2) G2.swap(ref tt.t1, ref tt.t2);
                        xtt.Add(tt);
                    }
                }
            }
            // With no span, the whole arc 0..arc.rotrad·rBai is added only when its start, end and
            // middle all have G2.ppd from m_circle.pc of at most r - 0.1.
            if (xtt.Count == 0)
            {
                // 交点がない場合
                for (int i = 0; i < 3; i++)//!追加	印加部の有無をチェックするのに開始点、Medium点、終点の３ついずれか面外部になければよい
                {
                    double rad = arc.srad;
                    if (i == 1)
                    {
                        rad = arc.srad + arc.rotrad;
                    }
                    else if (i == 2)
                    {
                        rad = arc.srad + arc.rotrad * 0.5;
                    }
                    V2D pn1 = arc.GetPos(rad);
                    if (G2.ppd(this.m_circle.pc, pn1) > this.m_circle.r - 0.1)
                    {
                        badCount = 1;
                        break;
                    }
                }
                if (badCount == 0)
                {
                    xtt.Add(new ZTT(0, arc.rotrad * rBai));
                }
            }
        }
    }

    //! H390拡張 遮蔽領域（円弧） ID=H4 or H7  1200
    public class ZHIDSA : HID
    {
        /// <summary>
        /// Wrapped arc, treated by the hid* routines here as a pie slice: the arc plus the two
        /// radii from pc to its ends.
        /// </summary>
        public Arc m_arc;

        public ZHIDSA(V2D pc, double r, double srad, double rotrad)
        {
            m_arc = new Arc(pc, r, srad, rotrad);
        }

        public override Area GetArea() => m_arc;

        public override XAR2D Convert(double rTol, int iAdd)
        {
            return m_arc.Conv(rTol, iAdd);
        }       

        // 穴埋めのライン交差配列を求める   used
        public void hidArcL(V2D p1, V2D p2, List<ZTT> xtt)
        {
            // Spans of segment p1–p2 covered by the slice, as parameters from l.PVPT, with 0 and
            // l.Dist as its ends; rBai is not used. First cut points are crossings with the circle
            // that are not outside the arc, lie within the segment and are new.
            V2D[] p = new V2D[2];
            xtt.Clear();
            ZPP l = new ZPP(p1, p2);
            List<double> ct = new List<double>(6);
            if (G2.intCL(m_arc, l, p, out int num) == 0 && num == 2)//円と交点のチェック
            {
                for (int j = 0; j < 2; j++)//! 交差点の数だけ、立ち上げて時計回り方向に見る。
                {
                    double rad0 = G2.radvv(G2.xy(1, 0), G2.ppv(m_arc.pc, p[j]));
                    if (m_arc.CheckArc(p[j]) == 2) continue; // 円弧外部

                    // 交差点位置＝線位置
                    double t = l.PVPT(p[j]);
                    if (l.交点が有限直線外部に存在する(t)) continue;// 線外部は除く
                    if (G2.dupe(ct, t) != 0) continue;// 重複判定						
                    ct.Add(t);
                }
            }
            // チェック
            // 円弧の始点角度と終点角度から直線を引く
            for (int i = 0; i < 2; i++)
            {
                double rad = this.m_arc.srad;
                if (i == 1)
                {
                    rad = this.m_arc.srad + this.m_arc.rotrad;
                }
                V2D pp = this.m_arc.GetPos(rad);
                ZPP l2 = new ZPP(this.m_arc.pc, pp);
                if (G2.intLL(l, l2, out V2D pi) == 0)//直線同志の交点のチェック
                {
                    double t = l2.PVPT(pi);
                    if (l2.交点が有限直線外部に存在する(t)) continue;	// 交点位置が線外部
                    t = l.PVPT(pi);
                    if (l.交点が有限直線外部に存在する(t)) continue;// 線外部は除く
                    if (G2.dupe(ct, t) != 0) continue;// 重複判定
                    ct.Add(t);
                }
            }

            // With any cut found, 0 and l.Dist are added unless already present and the list is
            // sorted, so consecutive values split the whole segment. Example: cuts {3} with Dist
            // 10 become {0, 3, 10}, giving intervals 0..3 and 3..10.
            if (ct.Count > 0)
            {
                // 交点位置に含まれない線始点／線終点を追加
                for (int i = 0; i < 2; i++)
                {
                    double t = 0;
                    if (i != 0) t = l.Dist;
                    if (G2.dupe(ct, t) != 0) continue;
                    ct.Add(t);
                }
                ct.Sort();
                // 交点一つ前を調べて、交点位置の区間を求める
                for (int i = 0; i < ct.Count - 1; i++)
                {
                    // An interval is kept when the point at its middle parameter has G2.ppd from
                    // the arc centre of at most r - 0.1 and CheckArc gives 0, so middles within
                    // smallk of a range end are rejected.
                    double tc = (ct[i] + ct[i + 1]) * 0.5; // 区間の中心点
                    V2D pc = l.PVT(tc); // 中心から接続線との角度求める
                    if (G2.ppd(this.m_arc.pc, pc) > this.m_arc.r - 0.1) continue; // 円弧外周点に付き
                    if (m_arc.CheckArc(pc) != 0) continue; // 要マージン 外部弾く(0:中 1:ON 2:外 )

                    ZTT t=new ZTT(ct[i],ct[i+1]);
                    xtt.Add(t);
                }
            }
            // With no kept interval, the whole segment 0..l.Dist counts only when both ends are
            // within r + 0.1 of the centre by G2.ppd and G2.ppm(p1, p2) is strictly inside the
            // arc's range.
            if (xtt.Count == 0)
            {
                // 交点がない場合は、直線は円弧の中にはある可能性有
                if (G2.ppd(this.m_arc.pc, p1) < this.m_arc.r + 0.1 && G2.ppd(m_arc.pc, p2) < m_arc.r + 0.1
                    && this.m_arc.CheckArc(G2.ppm(p1, p2)) == 0)// 2020.2.6
                {
                    ZTT t=new ZTT(0,l.Dist);
                    xtt.Add(t);
                }
            }
        }

        // 穴埋めの直線交差配列を求める
        public void hidArcC(Circle circle, double rBai, List<ZTT> xtt)
        {
            // Spans of the argument circle covered by the slice, as angles around circle.pc times
            // rBai. Cut points are crossings with the arc whose CheckArc is 0, so points within
            // smallk of an arc end are dropped, plus crossings with either bounding radius within
            // that finite segment.
            xtt.Clear();
            V2D[] p = new V2D[2];
            XV2D pArea = new XV2D(4);
            //  ⅰ)	円の交点配列を求める（円と遮蔽円弧の交点）
            if (G2.intCC(m_arc, circle, p, out int num) == 0 && num == 2)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (m_arc.CheckArc(p[j]) != 0) continue;// 遮蔽円弧外部 or 線上の除外
                    if (G2.dupe(pArea, p[j]) != 0) continue;// 重複判定					   
                    pArea.Add(p[j]);
                }
            }
            //  ⅱ)	直線の交点配列を求める（円と遮蔽直線の交点）					
            for (int j = 0; j < 2; j++)
            {
                double rad1 = this.m_arc.srad;
                if (j == 1) rad1 = this.m_arc.srad + this.m_arc.rotrad;
                V2D pn = this.m_arc.GetPos(rad1);// 遮蔽直線	始点٬終点
                ZPP l = new ZPP(this.m_arc.pc, pn);
                //  円のといの交点配列を求める							
                if (G2.intCL(circle, l, p, out num) == 0 && num == 2)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        double t = l.PVPT(p[i]);
                        bool badT = l.交点が有限直線外部に存在する(t);
                        if (badT) continue; // 線外部は除く
                        if (G2.dupe(pArea, p[i]) != 0) continue;
                        pArea.Add(p[i]);
                    }
                }
            }
            // Angles are sorted and paired cyclically with the π shift for the wrapping pair; a
            // pair that does not increase is split at 0 into two spans, as in Circle.hidCC.
            if (pArea.Count >= 2)
            {
                List<double> arRad = new List<double>(pArea.Count);
                for (int i = 0; i < pArea.Count; i++)
                {
                    arRad.Add(G2.radvv(G2.xy(1, 0), G2.ppv(circle.pc, pArea[i])));
                }
                arRad.Sort();
                for (int i = 0; i < arRad.Count; i++)
                {
                    //中間点を求める
                    int j = i + 1; if (j >= arRad.Count) j = 0;
                    double rad = (arRad[i] + arRad[j]) * 0.5;
                    if (arRad[i] > arRad[j])
                    {
                        rad -= Math.PI;
                    }
                    // 中間点は円弧外部 or 線上
                    V2D pn = circle.GetPos(rad);
                    // As in Circle.hidCC, a pair is kept only when its middle point on the given
                    // circle lies inside the hiding arc's sector by the 0.1 margin.
                    if (G2.ppd(pn, m_arc.pc) > m_arc.r - 0.1 || m_arc.CheckArc(pn) != 0) continue;

                    ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                    if (tt.t2 > tt.t1)
                    {
                        xtt.Add(tt);
                    }
                    else
                    {
                        xtt.Add(new ZTT(0,arRad[j]*rBai));
                        xtt.Add(new ZTT(arRad[i]*rBai,2*Math.PI*rBai));
                    }
                }
            }
            // Whole circle 0..2π·rBai only when m_arc.r exceeds circle.r by more than 0.1,
            // circle.pc is within r - 0.1 of the arc centre and strictly inside the arc's range.
            if (xtt.Count == 0)// 重なる状態と重ならない場合
            {
                // 完全に重なっている
                if (m_arc.r > circle.r + 0.1 && G2.ppd(circle.pc, this.m_arc.pc) < this.m_arc.r - 0.1
                    && m_arc.CheckArc(circle.pc) == 0)// 要マージン 外部弾く(0:中 1:ON 2:外 )
                {
                    xtt.Add(new ZTT(0,2*Math.PI*rBai));
                }
            }
        }

        // 穴埋め交点配列を求める
        public void hidArcArc(Arc arc, double rBai, List<ZTT> xtt)
        {
            // Spans of the argument arc covered by the slice m_arc, as angles from arc.srad times
            // rBai. Cut points are crossings of the two circles outside neither arc, then
            // crossings of arc's circle with each bounding radius of m_arc that lie within that
            // radius and not outside arc.
            xtt.Clear();
            List<double> arRad = new List<double>(4);
            XV2D pArea = new XV2D(4);
            V2D[] pp = new V2D[2];
            // 交点の内、各円弧の範囲内の点を返す
            // チェック
            if (G2.intCC(m_arc, arc, pp, out int num) == 0 && num == 2)// 円と円弧の交点
            {
                for (int j = 0; j < 2; j++)
                {
                    if (arc.CheckArc(pp[j]) == 2) continue;// 遮蔽円弧外部の除外
                    if (m_arc.CheckArc(pp[j]) == 2) continue;// 本円弧外部の除外
                    if (G2.dupe(pArea, pp[j]) != 0) continue;// 重複判定
                    // Angles here are measured from arc's centre and offset by arc.srad, like the
                    // radius crossings below.
                    double rad = G2.radvv(G2.xy(1, 0), G2.ppv(arc.pc, pp[j])) - arc.srad;
                    arRad.Add(rad);
                    pArea.Add(pp[j]);
                }
            }
            //  ⅲ)	直線の交点配列を求める（直線と（2つの半径を伸ばした場合の円弧との）交点）
            for (int j = 0; j < 2; j++)
            {
                double rad1 = m_arc.srad;
                if (j == 1) rad1 = this.m_arc.srad + this.m_arc.rotrad;
                V2D pn = m_arc.GetPos(rad1);
                ZPP l = new ZPP(m_arc.pc, pn);
                if (G2.intCL(arc, l, pp, out num) == 0 && num == 2)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        double t = l.PVPT(pp[i]);
                        bool badT = l.交点が有限直線外部に存在する(t);
                        if (badT) continue; // 線外部は除く
                        if (arc.CheckArc(pp[i]) == 2) continue;// 遮蔽円弧外部の除外
                        if (G2.dupe(pArea, pp[i]) != 0) continue;// 重複判定
                        double rad = G2.radvv(G2.xy(1, 0), G2.ppv(arc.pc, pp[i])) - arc.srad;
                        arRad.Add(rad);
                        pArea.Add(pp[i]);
                    }
                }
            }
            // ⅳ)	遮蔽円弧の交点配列を求める（遮蔽円弧始点角度・終点角での）（-ⅲと重複）
            // 半径を伸ばした場合の直線と最も近い円弧の交点
            if (arRad.Count > 0)
            {
                // When any cut exists, each end of arc whose point is outside m_arc's range by
                // CheckArc and not in pArea adds its own offset from arc.srad, so a span can run
                // to that end.
                for (int j = 0; j < 2; j++)
                {
                    double rad1 = arc.srad;
                    if (j == 1) rad1 = arc.srad + arc.rotrad;
                    V2D pn2 = arc.GetPos(rad1);// 遮蔽円弧の始点角度または終点角度での直線を求め、直線と円弧との交点を求める
                    if (m_arc.CheckArc(pn2) == 2 && G2.dupe(pArea, pn2) == 0)
                    {
                        rad1 = G2.radvv(G2.xy(1, 0), G2.ppv(arc.pc, pn2)) - arc.srad;
                        arRad.Add(rad1);
                        pArea.Add(pp[j]);
                    }
                }
                if (arRad.Count >= 2)
                {
                    arRad.Sort();
                    // Only neighbouring pairs in sorted order are tested, with no closing pair
                    // from last to first. A pair is kept when its midpoint on arc has G2.ppd from
                    // m_arc.pc of at most r + 0.1 and is not outside m_arc's range.
                    for (int i = 0; i < arRad.Count - 1; i++)
                    {
                        int j = i + 1;
                        double rad = (arRad[i] + arRad[j]) * 0.5 + arc.srad;
                        V2D pn3 = arc.GetPos(rad);
                        if (G2.ppd(pn3, m_arc.pc) > m_arc.r + 0.1) continue;

                        if (m_arc.CheckArc(pn3) == 2) continue;// 本円弧外部の除外
                        ZTT tt=new ZTT(arRad[i]*rBai,arRad[j]*rBai);
                        xtt.Add(tt);
                    }
                }
            }
            // With no span, the whole arc 0..arc.rotrad·rBai is added only when its start, end and
            // middle each have G2.ppd from m_arc.pc of at most r - 0.1 and are not outside m_arc's
            // range; the first failing point stops the check.
            if (xtt.Count == 0)
            {
                // 交点がない場合	中心点位置（円弧始点、円弧終点、中点位置の３つについて、どこか一つが外周外部ならＯＫ）
                int badCount = 0;
                for (int i = 0; i < 3; i++)
                {
                    double rad = arc.srad;
                    if (i == 1)
                    {
                        rad = arc.srad + arc.rotrad;
                    }
                    else if (i == 2)
                    {
                        rad = arc.srad + arc.rotrad * 0.5;
                    }
                    V2D pn = arc.GetPos(rad);
                    if (G2.ppd(m_arc.pc, pn) > m_arc.r - 0.1)
                    {
                        badCount = 1;
                        break;
                    }
                    if (m_arc.CheckArc(pn) == 2)
                    {
                        badCount = 1;
                        break;
                    }
                }
                if (badCount == 0)
                {
                    xtt.Add(new ZTT(0,arc.rotrad*rBai));
                }
            }
        }
    }
}
