/*
 * Draws an X marker: the two diagonals of a square with half-side r centred on (x, y), where r and
 * the stroke width may be given in pixels or drawing units. The endpoints p1 to p4, the diagonal
 * Length and strokeWidth are cached. Setters and ReAttachScale set Length to -1, and DoDraw and
 * GetDrawnMinMax call FlushGeo to recompute the cache before using it. DoDraw also rebuilds the
 * stroke style when flagged and picks the brush the same way the other figures do. Distance,
 * IsInside and IsTouch read the endpoints left by the last FlushGeo.
 */
using System;

namespace CadDrawControl
{
    internal class DrawItemX : DrawItemFigure, IDrawItemX
    {
        /// <summary>
        /// Unit direction of the first diagonal, from p1 up to p2; each component is about 1/√2.
        /// </summary>
        private const float vx1 = 0.707106772f;
        private const float vy1 = 0.707106772f;

        /// <summary>
        /// Unit direction of the second diagonal, from p3 down to p4.
        /// </summary>
        private const float vx2 = 0.707106772f;
        private const float vy2 = -0.707106772f;

        public float x;
        public float y;

        /// <summary>
        /// Stroke width in drawing units, computed by FlushGeo and used as-is by DoDraw.
        /// </summary>
        private float strokeWidth = -1;

        private bool invalidStrokeStyle = false;

        /// <summary>
        /// 线宽度
        /// </summary>
        private float Thickness_ = 1;

        /// <summary>
        /// Thickness是pixel还是毫米数
        /// </summary>
        private ESizeType ThicknessType_ = ESizeType.Pixel;

        private ESizeType RType_ = ESizeType.Pixel;
        /// <summary>
        /// Diagonal length. A negative value marks the cached geometry as stale so that the next
        /// DoDraw or GetDrawnMinMax runs FlushGeo.
        /// </summary>
        private float Length;

        private DashStyle lineDashStyle_ = DashStyle.Solid;

        /// <summary>
        /// p1 to p2 is the diagonal from lower-left to upper-right, and p3 to p4 runs from
        /// upper-left to lower-right.
        /// </summary>
        protected internal SharpDX.Mathematics.Interop.RawVector2 p1;
        protected internal SharpDX.Mathematics.Interop.RawVector2 p2;
        protected internal SharpDX.Mathematics.Interop.RawVector2 p3;
        protected internal SharpDX.Mathematics.Interop.RawVector2 p4;
        protected internal SharpDX.Direct2D1.StrokeStyle strokeStyle;

        public DrawItemX(DrawControl0 Owner_) : base(Owner_)
        {
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();
            if (strokeStyle != null) invalidStrokeStyle = true;
            strokeStyle?.Dispose();
            strokeStyle = null;
        }

        /// <summary>
        /// 点元素的中心坐标
        /// </summary>
        public (float, float) P
        {
            get => (x, y);
            set
            {
                // The | operator makes both coordinates get stored even when x already changed.
                // Setting Length to -1 defers the endpoint update to the next draw.
                if (SetProperty(ref this.x, value.Item1, "P")|
                        SetProperty(ref this.y, value.Item2, "P"))
                {
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 点元素的半径
        /// </summary>
        public float R
        {
            // Changing R marks geometry stale and redraws.
            get => R_;
            set
            {
                if (SetProperty(ref this.R_, value, "R"))
                {
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        private float R_;

        /// <summary>
        /// 单位
        /// </summary>
        public ESizeType RType
        {
            get => RType_;
            set
            {
                if (SetProperty(ref this.RType_, value, "RType"))
                {
                    invalidStrokeStyle = true;
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 线宽度
        /// </summary>
        public float Thickness
        {
            get => Thickness_;
            set
            {
                // Thickness feeds strokeWidth, which only FlushGeo computes, so the geometry is
                // marked stale here as well.
                if (SetProperty(ref this.Thickness_, value, "Thickness"))
                {
                    invalidStrokeStyle = true;
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Thickness是pixel还是毫米数
        /// </summary>
        public ESizeType ThicknessType
        {
            get => ThicknessType_;
            set
            {
                if (SetProperty(ref this.ThicknessType_, value, "ThicknessType"))
                {
                    invalidStrokeStyle = true;
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        public DashStyle lineDashStyle
        {
            get => lineDashStyle_;
            set
            {
                if (SetProperty(ref lineDashStyle_, value, "lineDashStyle"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }


        public void FlushGeo()
        {
            // A pixel radius goes through SizeViewToWorld. For example, centre (10,10) with r 5
            // gives p1 (5,5), p2 (15,15), p3 (5,15) and p4 (15,5).
            float r = RType == ESizeType.Pixel ? Owner.SizeViewToWorld(this.R) : this.R;

            this.p1.X = this.x - r;
            this.p1.Y = this.y - r;

            this.p2.X = this.x + r;
            this.p2.Y = this.y + r;

            this.p3.X = this.x - r;
            this.p3.Y = this.y + r;

            this.p4.X = this.x + r;
            this.p4.Y = this.y - r;

            // The diagonal is 2√2·r = √(8r²), so r 5 gives about 14.14. A non-negative value here
            // also clears the stale mark.
            this.Length = (float)Math.Sqrt(r * r * 8);

            // A pixel thickness is converted with the owner's SizeViewToWorld here, whereas the
            // circle and cross divide it by ScaleDotPerMilli at draw time.
            this.strokeWidth = ThicknessType== ESizeType.Pixel?Owner.SizeViewToWorld(Thickness_) : Thickness_;
        }

        public override void ReAttachScale()
        {
            base.ReAttachScale();
            // Marking Length stale makes the next draw or bounds query recompute the pixel-based
            // radius and width for the new scale.
            this.Length = -1;
        }

        public override void DoDraw(DrawParam param, ulong uiDrawMask, SharpDX.Direct2D1.SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            if (param.IsEnableDrawText) return;

            // Endpoints and width are refreshed first, so the lines drawn below and later hit
            // tests use current values.
            if (Length < 0) FlushGeo();

            if (invalidStrokeStyle)
            {
                strokeStyle?.Dispose();
                strokeStyle = null;
                // A solid dash keeps strokeStyle null. Other dashes get a Direct2D style with flat
                // caps, built from the factory passed in param.
                if(lineDashStyle_!= DashStyle.Solid)
                {
                    SharpDX.Direct2D1.StrokeStyleProperties ps = new SharpDX.Direct2D1.StrokeStyleProperties();
                    ps.StartCap = SharpDX.Direct2D1.CapStyle.Flat;
                    ps.EndCap = SharpDX.Direct2D1.CapStyle.Flat;
                    if (lineDashStyle_== DashStyle.Solid) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Solid;
                    else if (lineDashStyle_ == DashStyle.Dot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Dot;
                    else if (lineDashStyle_ == DashStyle.Dash) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Dash;
                    else if (lineDashStyle_ == DashStyle.DashDot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.DashDot;
                    else if (lineDashStyle_ == DashStyle.DashDotDot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.DashDotDot;
                    strokeStyle = new SharpDX.Direct2D1.StrokeStyle(param.paramDX.Factory2D,ps);
                }
                invalidStrokeStyle = false;
            }

            if (ARGB != 0)
            {
                if ((this.brush == null) || fInvalidBrush)
                {
                    DoFixBrush(param, false);
                }
            }

            // Unless the caller forces its brush, the item's brush, then the selecting brush, then
            // the selected brush override the one passed in.
            if (!param.forceBrush)
            {
                if (this.brush != null) brush = this.brush;
                if (fSelecting) brush = param.brushSelecting;
                if (fSelected) brush = param.brushSelected;
            }

            if (brush != null)
            {
                param.rt.DrawLine(p1, p2, brush, strokeWidth, strokeStyle);
                param.rt.DrawLine(p3, p4, brush, strokeWidth, strokeStyle);
            }
        }

        public override double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit)
        {
            double d = double.MaxValue;
            double d1;
            // Each diagonal is passed as its start, its unit direction and Length. For example, p3
            // plus Length along (0.707, -0.707) lands on p4, and the smaller of the two distances
            // is returned.
            d1 = GCommon.Distance(p1.X, p1.Y, vx1, vy1,Length, ptHit);
            if (d1 < d) d = d1;

            d1 = GCommon.Distance(p3.X, p3.Y, vx2, vy2, Length, ptHit);
            if (d1 < d) d = d1;
            return d;
        }

        public override bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault)
        {
            // Both diagonals must lie in the box for the X to count as inside. This call uses the
            // GCommon overload that takes two endpoints.
            return GCommon.IsInside(p1.X, p1.Y, p2.X, p2.Y, boxP1, boxP2) &&
                GCommon.IsInside(p3.X, p3.Y, p4.X, p4.Y, boxP1, boxP2);
        }

        public override bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            // Touching either diagonal is enough.
            return GCommon.IsTouch(p1.X, p1.Y, p2.X, p2.Y, boxLeftBottom, boxRightTop) ||
                    GCommon.IsTouch(p3.X, p3.Y, p4.X, p4.Y, boxLeftBottom, boxRightTop);
        }

        /// <summary>
        /// 元素最小外接矩形左下角和右上角坐标
        /// </summary>
        public override (bool, float, float, float, float) GetDrawnMinMax(ulong ulDispMask)
        {
            bool fr = true;
            // Stale geometry is refreshed first. p1 and p2 hold (x - r, y - r) and (x + r, y + r),
            // so the box has no stroke width added.
            if (Length < 0) FlushGeo();
            return (fr,p1.X, p1.Y, p2.X, p2.Y);
        }
    }
}
