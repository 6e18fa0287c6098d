/*
 * Draws a cross made of one horizontal and one vertical line through the middle of the rectangle
 * held in left, bottom, right and top, and each line can be shown or hidden. Setters store values
 * through SetProperty, flag the stroke style for rebuild when thickness, thickness type or dash
 * changes, and ask the owner to redraw. DoDraw rebuilds the stroke style when flagged and picks
 * the brush. It then converts pixel thickness and padding into drawing units and draws each
 * visible line with both ends shortened by the padding. Hit testing and bounds hand each visible
 * line to GCommon as a start point, an axis direction and a length, over the full span without
 * padding.
 */
namespace CadDrawControl
{
    internal class DrawItemCross : DrawItemFigure, IDrawItemCross
    {
        /// <summary>
        /// Rectangle edges in drawing units, written through LeftBottom and RightTop. The cross
        /// lines run through the rectangle's midpoints.
        /// </summary>
        public float left;
        public float right;
        public float top;
        public float bottom;

        /// <summary>
        /// Starts true so that the first DoDraw builds the stroke style; each rebuild clears it.
        /// </summary>
        private bool invalidStrokeStyle = true;

        /// <summary>
        /// 垂直线是否可见
        /// </summary>
        private bool VisibleVertical_ = true;

        /// <summary>
        /// 水平线是否可见
        /// </summary>
        private bool VisibleHorizontal_ = true;

        /// <summary>
        /// Padding是pixel还是毫米数
        /// </summary>
        private ESizeType PaddingType_ = ESizeType.Pixel;

        /// <summary>
        /// 例如，left=bottom=0，right=top=500，padding开始之后，直线只会从5，5绘制到495，495
        /// </summary>
        private float Padding_;

        /// <summary>
        /// 线宽度
        /// </summary>
        private float Thickness_ = 1;

        /// <summary>
        /// Thickness是pixel还是毫米数
        /// </summary>
        private ESizeType ThicknessType_ = ESizeType.Pixel;

        private DashStyle lineDashStyle_ = DashStyle.Solid;

        public float vx;
        public float vy;

        public float Length;

        /// <summary>
        /// Scratch endpoints, overwritten for each line that DoDraw draws.
        /// </summary>
        protected internal SharpDX.Mathematics.Interop.RawVector2 p1;
        protected internal SharpDX.Mathematics.Interop.RawVector2 p2;
        protected internal SharpDX.Direct2D1.StrokeStyle strokeStyle;

        public DrawItemCross(DrawControl0 Owner_) : base(Owner_)
        {
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // A rebuild is flagged only when a style object existed; a solid dash keeps
            // strokeStyle null and needs no rebuild.
            if (strokeStyle != null) invalidStrokeStyle = true;

            strokeStyle?.Dispose();
            strokeStyle = null;
        }

        /// <summary>
        /// 左-下
        /// </summary>
        public (float,float) LeftBottom
        {
            get => (left,bottom);
            set
            {
                // The | operator, rather than ||, makes both coordinates get stored even when the
                // first one already changed.
                if (		SetProperty(ref this.left, value.Item1, "LeftBottom")| 
                            SetProperty(ref this.bottom, value.Item2,"LeftBottom")
                    )
                {
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 右-上
        /// </summary>
        public (float, float) RightTop
        {
            get => (right, top);
            set
            {
                // The | operator here likewise makes right and top both get stored in one
                // assignment.
                if (		SetProperty(ref this.right, value.Item1, "RightTop") |
                            SetProperty(ref this.top, value.Item2, "RightTop")
                    )
                {
                    Length = -1;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 垂直线是否可见
        /// </summary>
        public bool VisibleVertical
        {
            get => VisibleVertical_;
            set
            {
                if (SetProperty(ref this.VisibleVertical_, value, "VisibleVertical"))
                {
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 水平线是否可见
        /// </summary>
        public bool VisibleHorizontal
        {
            get => VisibleHorizontal_;
            set
            {
                if (SetProperty(ref this.VisibleHorizontal_, value, "VisibleHorizontal"))
                {
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// 例如，left=bottom=0，right=top=500，padding开始之后，直线只会从5，5绘制到495，495
        /// </summary>
        public float Padding
        {
            get => Padding_;
            set
            {
                // Padding only moves the line endpoints, so this setter leaves the stroke style
                // alone and just redraws.
                if(SetProperty(ref this.Padding_, value, "Padding"))
                {
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Padding是pixel还是毫米数
        /// </summary>
        public ESizeType PaddingType
        {
            get => PaddingType_;
            set
            {
                // Padding type only changes how DoDraw converts Padding, so no stroke style
                // rebuild is needed.
                if (SetProperty(ref this.PaddingType_, value, "PaddingType"))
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
                if (SetProperty(ref this.ThicknessType_, value, "ThicknessType"))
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
                if (SetProperty(ref lineDashStyle_, value, "lineDashStyle"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }


        public override void ReAttachScale()
        {
            base.ReAttachScale();
        }

        public override void DoDraw(DrawParam param, ulong uiDrawMask, SharpDX.Direct2D1.SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            if (param.IsEnableDrawText) return;

            // The stroke style is built here, where the Direct2D factory is available. A solid
            // dash keeps it null, and other dashes map onto Direct2D dash styles with flat caps.
            if (invalidStrokeStyle)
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

            // With ARGB 0 no brush of the item's own is created; otherwise a missing or
            // invalidated brush is rebuilt through DoFixBrush.
            if (ARGB != 0)
            {
                if ((this.brush == null) || fInvalidBrush)
                {
                    DoFixBrush(param, false);
                }
            }

            // Unless the caller forces its brush, the item's brush, then the selecting brush, then
            // the selected brush override the one passed in, in that order.
            if(!param.forceBrush)
            {
                if (this.brush != null) brush = this.brush;
                if (fSelecting) brush = param.brushSelecting;
                if (fSelected) brush = param.brushSelected;
            }

            if(brush!=null)
            {
                // t1 is the stroke width: a pixel thickness divided by ScaleDotPerMilli, or a
                // millimetre thickness as given. t2 is the padding in drawing units, with a pixel
                // padding converted through SizeViewToWorld.
                float t1 = ThicknessType_== ESizeType.Pixel ? Thickness_ / param.ScaleDotPerMilli : Thickness_;
                float t2 = PaddingType == ESizeType.Pixel ? Owner.SizeViewToWorld(Padding) : Padding;

                // The horizontal line sits at the vertical midpoint, pulled in by t2 at both ends.
                // For example, left 0, right 100, bottom 0, top 40 and a padding of 10 draw from
                // (10,20) to (90,20).
                if(VisibleHorizontal)
                {
                    p1.X = left + t2;
                    p1.Y = (top + bottom) * 0.5f;
                    p2.X = right - t2;
                    p2.Y = (top + bottom) * 0.5f;
                    param.rt.DrawLine(p1, p2, brush, t1,strokeStyle);
                }

                // The vertical line sits at the horizontal midpoint and runs from top - t2 to
                // bottom + t2. The same example draws from (50,30) to (50,10).
                if (VisibleVertical)
                {
                    p1.X = (left + right) * 0.5f;
                    p1.Y = top - t2;
                    p2.X = (left + right) * 0.5f;
                    p2.Y = bottom + t2;
                    param.rt.DrawLine(p1, p2, brush, t1, strokeStyle);
                }
            }
        }

        public override double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit)
        {
            // Starts at double.MaxValue and stays there when neither line is visible; otherwise
            // the nearer of the visible lines sets the result.
            double d = double.MaxValue;

            if(VisibleHorizontal)
            {
                // The horizontal line is passed as start (left, middle y), direction (1,0) and
                // length right - left, so padding plays no part in hit distance.
                double d1 = GCommon.Distance(left, (bottom+top) * 0.5f, 1, 0, right - left, ptHit);
                if (d1 < d) d = d1;
            }

            if (VisibleVertical)
            {
                // The vertical line is passed as start (middle x, bottom), direction (0,1) and
                // length top - bottom.
                double d1 = GCommon.Distance((left+right) * 0.5f, bottom, 0, 1, top-bottom, ptHit);
                if (d1 < d) d = d1;
            }

            return d;
        }

        public override bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault)
        {
            // With both lines shown, both must lie in the box. A hidden line is left out of the
            // test, and with no line shown the method returns false.
            if(VisibleHorizontal && VisibleVertical)
            {
                bool fr1 = GCommon.IsInside(left, (bottom + top) * 0.5f, 1 , 0, right - left, boxP1, boxP2);
                bool fr2 = GCommon.IsInside((left + right) * 0.5f, bottom , 0 , 1, top-bottom, boxP1, boxP2);
                return fr1 && fr2;
            }
            else if (VisibleHorizontal)
            {
                return GCommon.IsInside(left, (bottom + top) * 0.5f, 1 , 0, right - left, boxP1, boxP2);
            }
            else if (VisibleVertical)
            {
                return GCommon.IsInside((left + right) * 0.5f, bottom , 0 , 1, top - bottom, boxP1, boxP2);
            }

            return false;
        }

        public override bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            // Touching either visible line is enough, whereas IsInside needs both inside.
            if (VisibleHorizontal && VisibleVertical)
            {
                // Each visible line is tested against the box with the same start, direction and
                // length as in Distance.
                bool fr1 = GCommon.IsTouch(left, (bottom + top) * 0.5f, 1, 0, right - left, boxLeftBottom, boxRightTop);
                bool fr2 = GCommon.IsTouch((left + right) * 0.5f, bottom , 0 , 1, top - bottom, boxLeftBottom, boxRightTop);
                return fr1 || fr2;
            }
            else if (VisibleHorizontal)
            {
                return GCommon.IsTouch(left, (bottom + top) * 0.5f, 1, 0, right - left, boxLeftBottom, boxRightTop);
            }
            else if (VisibleVertical)
            {
                return GCommon.IsTouch((left + right) * 0.5f, bottom, 0, 1, top - bottom, boxLeftBottom, boxRightTop);
            }
            return false;
        }

        /// <summary>
        /// 元素最小外接矩形左下角和右上角坐标
        /// </summary>
        public override (bool, float, float, float, float) GetDrawnMinMax(ulong ulDispMask)
        {
            // With both lines shown the bounds are the full rectangle. A single line gives a
            // zero-height or zero-width box on its midline; for example, only the horizontal line
            // of (0,0)-(100,40) gives (0,20)-(100,20). With no line shown the flag is false and
            // the zeros carry no meaning. Padding and stroke width are never included.
            if (VisibleHorizontal && VisibleVertical)
            {
                return (true, left, bottom, right, top);
            }
            else if (VisibleHorizontal)
            {
                return (true, left, (bottom + top) * 0.5f, right, (bottom + top) * 0.5f);
            }
            else if (VisibleVertical)
            {
                return (true, (left + right) * 0.5f, bottom, (left + right) * 0.5f, top);
            }
            return (false, 0, 0, 0, 0);
        }
    }
}
