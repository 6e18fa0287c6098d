/*
 * Draws a circle figure for the CAD drawing control with Direct2D and answers the hit tests that
 * the control runs on each item. Each property setter stores its value through SetProperty. When a
 * value changes, the setter marks the cached stroke style stale or refreshes the cached centre
 * point, then asks the owner to redraw. DoDraw rebuilds the stroke style only when needed, picks
 * the brush and converts a pixel radius and thickness into drawing units, then draws the outline
 * and, if requested, the fill. Distance, IsInside, IsTouch and GetDrawnMinMax read the centre from
 * the fields x and y and convert the radius the same way DoDraw does.
 */
using System;

namespace CadDrawControl
{
    internal class DrawItemCircle : DrawItemFigure, IDrawItemCircle
    {
        public float x;
        public float y;

        /// <summary>
        /// Set when the stroke style must be rebuilt on the next DoDraw. It starts false because a
        /// solid line needs no stroke style object, and strokeStyle stays null for it.
        /// </summary>
        private bool invalidStrokeStyle = false;

        /// <summary>
        /// 线宽度
        /// </summary>
        private float Thickness_ = 1;

        /// <summary>
        /// Thickness是pixel还是毫米数
        /// </summary>
        private ESizeType ThicknessType_ = ESizeType.Pixel;

        /// <summary>
        /// R是pixel还是毫米数
        /// </summary>
        private ESizeType RType_ = ESizeType.Pixel;

        private bool Fill_ = false;

        private DashStyle lineDashStyle_ = DashStyle.Solid;

        private double pixelpixelR;

        /// <summary>
        /// Centre point handed to Direct2D in DoDraw. Only FlushGeo copies x and y into it, and the
        /// P setter calls FlushGeo on every change.
        /// </summary>
        protected internal SharpDX.Mathematics.Interop.RawVector2 p;
        protected internal SharpDX.Direct2D1.StrokeStyle strokeStyle;

        public DrawItemCircle(DrawControl0 Owner_) : base(Owner_)
        {
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // Raise the rebuild flag only when a stroke style object existed, so the next DoDraw
            // recreates it from the factory. A null style means solid and has nothing to recreate.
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
                // The non-short-circuit | makes both SetProperty calls run, so y is still stored
                // when x has already changed. With || the second assignment would be skipped
                // whenever the first reported a change.
                if (SetProperty(ref this.x, value.Item1, "P")|
                        SetProperty(ref this.y, value.Item2, "P"))
                {
                    // FlushGeo runs before the redraw request so that DoDraw draws at the new
                    // centre rather than the old cached point.
                    FlushGeo();
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 点元素的半径
        /// </summary>
        public float R
        {
            get;
            set;
        }

        /// <summary>
        /// 单位
        /// </summary>
        public ESizeType RType
        {
            get => RType_;
            set
            {
                if (SetProperty(ref this.RType_, value,"RType"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        public bool Fill
        {
            get => Fill_;
            set
            {
                if (SetProperty(ref this.Fill_, value, "Fill"))
                {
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
                if (SetProperty(ref this.Thickness_, value, "Thickness"))
                {
                    invalidStrokeStyle = true;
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
                if (SetProperty(ref this.ThicknessType_, value,"ThicknessType"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        public DashStyle lineDashStyle
        {
            get => lineDashStyle_;
            set
            {
                if (SetProperty(ref lineDashStyle_, value,"lineDashStyle"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        public void FlushGeo()
        {
            this.p = new SharpDX.Mathematics.Interop.RawVector2(this.x, this.y);
        }

        public override void ReAttachScale()
        {
            base.ReAttachScale();
        }

        public override void DoDraw(DrawParam param, ulong uiDrawMask, SharpDX.Direct2D1.SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            // A circle draws only in the non-text pass; in a text pass it returns without drawing.
            if (param.IsEnableDrawText) return;

            // The stroke style is rebuilt here, where the Direct2D factory is at hand. A Solid
            // dash leaves strokeStyle null, which Direct2D draws as a plain line. Every other
            // value maps onto the matching Direct2D dash style, with flat caps at both ends.
            if(invalidStrokeStyle)
            {
                strokeStyle?.Dispose();
                strokeStyle = null;
                if (lineDashStyle_ != DashStyle.Solid)
                {
                    SharpDX.Direct2D1.StrokeStyleProperties ps = new SharpDX.Direct2D1.StrokeStyleProperties();
                    ps.StartCap = SharpDX.Direct2D1.CapStyle.Flat;
                    ps.EndCap = SharpDX.Direct2D1.CapStyle.Flat;
                    if (lineDashStyle_ == DashStyle.Solid) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Solid;
                    else if (lineDashStyle_ == DashStyle.Dot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Dot;
                    else if (lineDashStyle_ == DashStyle.Dash) ps.DashStyle = SharpDX.Direct2D1.DashStyle.Dash;
                    else if (lineDashStyle_ == DashStyle.DashDot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.DashDot;
                    else if (lineDashStyle_ == DashStyle.DashDotDot) ps.DashStyle = SharpDX.Direct2D1.DashStyle.DashDotDot;
                    strokeStyle = new SharpDX.Direct2D1.StrokeStyle(param.paramDX.Factory2D, ps);
                }
                invalidStrokeStyle = false;
            }

            // An ARGB of 0 builds no brush of the item's own here. Any other value recreates the
            // brush through DoFixBrush when it is missing or flagged invalid.
            if (ARGB != 0)
            {
                if ((this.brush == null) || fInvalidBrush)
                {
                    DoFixBrush(param, false);
                }
            }

            // Unless the caller forces its own brush, the item's brush replaces the caller's, then
            // the selecting brush replaces that, and the selected brush comes last. A selected
            // item therefore always shows the selected brush.
            if(!param.forceBrush)
            {
                if (this.brush != null) brush = this.brush;
                if (fSelecting) brush = param.brushSelecting;
                if (fSelected) brush = param.brushSelected;
            }

            if(brush!=null)
            {
                // A pixel thickness is divided by ScaleDotPerMilli, while a millimetre thickness
                // passes through unchanged. For example, 2 px at a ScaleDotPerMilli of 4 gives a
                // stroke width of 0.5.
                float t1 = ThicknessType == ESizeType.Pixel ? Thickness_ / param.ScaleDotPerMilli : Thickness_;

                SharpDX.Direct2D1.Ellipse el = new SharpDX.Direct2D1.Ellipse();
                el.Point = p;
                // A pixel radius goes through the owner's SizeViewToWorld, while a millimetre
                // radius is used as given. RadiusY copies RadiusX so the ellipse is a circle.
                el.RadiusX = (RType == ESizeType.Pixel) ? Owner.SizeViewToWorld(R) : R;
                el.RadiusY = el.RadiusX;
                param.rt.DrawEllipse(el, brush, t1,strokeStyle);

                // The fill is painted after the outline, with the same brush.
                if (Fill)
                {
                    param.rt.FillEllipse(el, brush);
                }
            }
        }

        public override double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit)
        {
            // This measures distance to the ring, not the disc. With centre (0,0) and r 5, a hit
            // at (3,4) gives |5 - 5| = 0, a hit at (6,8) gives 5, and the centre itself gives 5.
            float r = (RType == ESizeType.Pixel) ? Owner.SizeViewToWorld(R) : R;
            return Math.Abs(Math.Sqrt(Util.SqureDistance( (x, y), ptHit)) - r);
        }

        public override bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault)
        {
            float r = (RType == ESizeType.Pixel) ? Owner.SizeViewToWorld(R) : R;
            // The circle counts as inside only if its whole bounding square lies in the box, with
            // boxP1 as the lower-left corner. Centre (10,10) with r 2 fits in (0,0)-(20,20) but
            // not in (9,0)-(20,20), because 8 < 9.
            if (x - r < boxP1.Item1) return false;
            if (y - r < boxP1.Item2) return false;
            if (x + r > boxP2.Item1) return false;
            if (y + r > boxP2.Item2) return false;
            return true;
        }

        public override bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            float r = (RType == ESizeType.Pixel) ? Owner.SizeViewToWorld(R) : R;
            // Overlap is tested between the circle's bounding square and the box. Each check
            // rejects the case where the square lies wholly on one side of the box.
            if (x + r < boxLeftBottom.Item1) return false;
            if (x - r > boxRightTop.Item1) return false;
            if (y + r < boxLeftBottom.Item2) return false;
            if (y - r > boxRightTop.Item2) return false;
            return true;
        }

        /// <summary>
        /// 元素最小外接矩形左下角和右上角坐标
        /// </summary>
        public override (bool, float, float, float, float) GetDrawnMinMax(ulong ulDispMask)
        {
            // The flag is always true. The box is the centre plus or minus r, with r converted as
            // in DoDraw; stroke width is not added.
            bool fr = true;
            float r = (RType == ESizeType.Pixel) ? Owner.SizeViewToWorld(R) : R;
            float minX = x - r;
            float minY = y - r;
            float maxX = x + r;
            float maxY = y + r;
            return (fr,minX, minY, maxX, maxY);
        }
    }
}
