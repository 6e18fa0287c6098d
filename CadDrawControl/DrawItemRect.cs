/*
 * Draws a rectangle given by a center, width, height and x-direction as four separate edge lines,
 * with each corner optionally shifted by its own pixel offset, and answers hit tests against those
 * edges. The setters for shape, direction, offsets and thickness clear validGeom; the dash and
 * thickness setters also flag the stroke style for rebuild; each setter that sees a change asks
 * the owner to redraw. FlushGeo recomputes the four corners, the per-edge tuples PVL1 to PVL4 and
 * the cached stroke width. DoDraw and GetDrawnMinMax call FlushGeo when validGeom is false, while
 * Distance and IsTouch read the PVL tuples and IsInside reads the corners as last computed.
 */
using System;
using System.Linq;

using SharpDX.Mathematics.Interop;
using SharpDX.Direct2D1;
using DxDashStyle = SharpDX.Direct2D1.DashStyle;

namespace CadDrawControl
{
    internal class DrawItemRect : DrawItemFigure, IDrawItemRect
    {
        /// <summary>
        /// Center of the rectangle in world units, set through CenterP.
        /// </summary>
        public float x;

        public float y;

        /// <summary>
        /// Corner points after conversion by XDir and after pixel offsets, as drawn; the names
        /// refer to the corners' local positions before conversion.
        /// </summary>
        protected internal RawVector2 pLT;

        protected internal RawVector2 pLB;

        protected internal RawVector2 pRB;

        protected internal RawVector2 pRT;

        protected internal StrokeStyle strokeStyle;

        /// <summary>
        /// World-space stroke width cached by FlushGeo, which is why thickness changes also clear
        /// validGeom.
        /// </summary>
        private float strokeWidth;

        /// <summary>
        /// Edge tuples built by Util.PVL, in the order LT to LB, LB to RB, RB to RT and RT to LT;
        /// DoDraw draws an edge only when its z is positive.
        /// </summary>
        public ((float x, float y) p, (float x, float y) v, float z) PVL1;

        public ((float x, float y) p, (float x, float y) v, float z) PVL2;

        public ((float x, float y) p, (float x, float y) v, float z) PVL3;

        public ((float x, float y) p, (float x, float y) v, float z) PVL4;

        /// <summary>
        /// Starts false, so the first draw or bounds query computes the geometry.
        /// </summary>
        private bool validGeom;
        public (float x, float y) CenterP
        {
            get
            {
                return (x, y);
            }
            set
            {
                // The non-short-circuit | makes sure both coordinates are assigned, and reports a
                // change if either one changed.
                if (SetProperty(ref x, value.x, "CenterP") | SetProperty(ref y, value.y, "CenterP"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }
        /// <summary>
        /// Width and height both default to 1 world unit.
        /// </summary>
        private float Width_ = 1.0f;
        public float Width
        {
            get
            {
                return Width_;
            }
            set
            {
                if (SetProperty(ref Width_, value, "Width"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private float Height_ = 1.0f;
        public float Height
        {
            get
            {
                return Height_;
            }
            set
            {
                if (SetProperty(ref Height_, value, "Height"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private float Thickness_ = 1.0f;
        public float Thickness
        {
            get
            {
                return Thickness_;
            }
            set
            {
                if (SetProperty(ref Thickness_, value, "Thickness"))
                {
                    invalidStrokeStyle = true;
                    // Thickness feeds the cached strokeWidth, so the geometry is invalidated along
                    // with the stroke style.
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private ESizeType ThicknessType_ = ESizeType.Pixel;
        public ESizeType ThicknessType
        {
            get
            {
                return ThicknessType_;
            }
            set
            {
                if (SetProperty(ref ThicknessType_, value, "ThicknessType"))
                {
                    invalidStrokeStyle = true;
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private bool invalidStrokeStyle = true;
        private DashStyle lineDashStyle_;
        public DashStyle lineDashStyle
        {
            get { return lineDashStyle_; }
            set
            {
                if (SetProperty(ref lineDashStyle_, value, "lineDashStyle"))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Local x axis passed to Util.LocalToGlobal for every corner and to
        /// GCommon.PixelTransformation for every offset; it defaults to (1,0).
        /// </summary>
        private (float x, float y) XLever_ = (1.0f,0.0f);
        public (float x, float y) XDir
        {
            get { return XLever_; }
            set
            {
                if (SetProperty(ref XLever_, value, "XDir"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Per-corner pixel offsets default to (0,0), so only corners with a nonzero offset are
        /// shifted.
        /// </summary>
        private (float x, float y) PixelOffsetLeftTop_;
        public (float x, float y) PixelOffsetLeftTop
        {
            get { return PixelOffsetLeftTop_; }
            set
            {
                if (SetProperty(ref PixelOffsetLeftTop_, value, "PixelOffsetLeftTop"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private (float x, float y) PixelOffsetLeftBottom_;
        public (float x, float y) PixelOffsetLeftBottom
        {
            get { return PixelOffsetLeftBottom_; }
            set
            {
                if (SetProperty(ref PixelOffsetLeftBottom_, value, "PixelOffsetLeftBottom"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private (float x, float y) PixelOffsetRightTop_;
        public (float x, float y) PixelOffsetRightTop
        {
            get { return PixelOffsetRightTop_; }
            set
            {
                if (SetProperty(ref PixelOffsetRightTop_, value, "PixelOffsetRightTop"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        private (float x, float y) PixelOffsetRightBottom_;
        public (float x, float y) PixelOffsetRightBottom
        {
            get { return PixelOffsetRightBottom_; }
            set
            {
                if (SetProperty(ref PixelOffsetRightBottom_, value, "PixelOffsetRightBottom"))
                {
                    validGeom = false;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Unlike DrawItemLine, no geometry is computed here; validGeom stays false until the first
        /// DoDraw or GetDrawnMinMax.
        /// </summary>
        public DrawItemRect(DrawControl0 Owner_) :
            base(Owner_)
        {
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // 替换画笔后, 下次渲染时应该重建
            invalidStrokeStyle |= strokeStyle != null;
            // Raising the flag only when a style existed is enough, because a solid border draws
            // with a null style.
            strokeStyle?.Dispose();
            strokeStyle = null;
        }

        /// <summary>
        /// Each corner is the center plus a local half-size vector of (±Width/2, ±Height/2),
        /// converted by XDir and then shifted by its pixel offset. Example: Width 4 and Height 2
        /// give a local left-top vector of (-2, 1) before LocalToGlobal.
        /// </summary>
        public void FlushGeo()
        {
            (float x, float y) leftTop = AdjustPoint(Util.Add((x, y), Util.LocalToGlobal(XLever_, (Width_ * -0.5f, Height * 0.5f))), PixelOffsetLeftTop);
            (float x, float y) leftBottom = AdjustPoint(Util.Add((x, y), Util.LocalToGlobal(XLever_, (Width_ * -0.5f, Height * -0.5f))), PixelOffsetLeftBottom);
            (float x, float y) rightTop = AdjustPoint(Util.Add((x, y), Util.LocalToGlobal(XLever_, (Width_ * 0.5f, Height * 0.5f))), PixelOffsetRightTop);
            (float x, float y) rightBottom = AdjustPoint(Util.Add((x, y), Util.LocalToGlobal(XLever_, (Width_ * 0.5f, Height * -0.5f))), PixelOffsetRightBottom);

            pLT.X = leftTop.x; pLT.Y = leftTop.y;
            pLB.X = leftBottom.x; pLB.Y = leftBottom.y;
            pRB.X = rightBottom.x; pRB.Y = rightBottom.y;
            pRT.X = rightTop.x; pRT.Y = rightTop.y;

            // The edges walk the corners LT, LB, RB, RT and back to LT, which fixes which tuple is
            // which side.
            PVL1 = Util.PVL(leftTop, leftBottom);
            PVL2 = Util.PVL(leftBottom, rightBottom);
            PVL3 = Util.PVL(rightBottom, rightTop);
            PVL4 = Util.PVL(rightTop, leftTop);

            // The width is fixed here rather than at draw time, so a pixel-based width is
            // refreshed only when validGeom is cleared, for example by ReAttachScale.
            strokeWidth = ThicknessType_ == ESizeType.Pixel ? Owner.SizeViewToWorld(Thickness_) : Thickness_;

            validGeom = true;
        }

        public override void ReAttachScale()
        {
            base.ReAttachScale();
            // Pixel offsets and the pixel stroke width both depend on the view scale, so all
            // cached geometry must be rebuilt.
            validGeom = false;
        }

        /// <summary>
        /// Shared by all four corners. It uses XDir as the direction for the pixel conversion and
        /// skips the conversion for zero offsets.
        /// </summary>
        private (float x, float y) AdjustPoint((float x, float y) P, (float x, float y) PixelOffset)
        {
            (float x, float y) rtn = P;
            if (PixelOffset.x != 0 || PixelOffset.y != 0)
            {
                (float x, float y) off = GCommon.PixelTransformation(XLever_.x, XLever_.y, PixelOffset.x, PixelOffset.y, Owner.SizeViewToWorld);
                rtn = (rtn.x + off.x, rtn.y + off.y);
            }
            return rtn;
        }

        /// <summary>
        /// Does nothing in the text pass. Otherwise it refreshes the geometry and stroke style
        /// lazily, picks a brush and draws each edge.
        /// </summary>
        public override void DoDraw(DrawParam param, ulong uiDrawMask, SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            if (param.IsEnableDrawText)
            {
                return;
            }

            if (!validGeom)
            {
                FlushGeo();
            }

            // The style is rebuilt only after a thickness, thickness type or dash change, or after
            // resources were cleared. A solid border keeps a null style.
            if (invalidStrokeStyle)
            {
                strokeStyle?.Dispose();
                strokeStyle = null;
                if (lineDashStyle_ != DashStyle.Solid)
                {
                    StrokeStyleProperties properties = new StrokeStyleProperties();
                    properties.StartCap = CapStyle.Flat;
                    properties.EndCap = CapStyle.Flat;
                    if (lineDashStyle_ == DashStyle.Solid)
                    {
                        properties.DashStyle = DxDashStyle.Solid;
                    }
                    else if (lineDashStyle_ == DashStyle.Dot)
                    {
                        properties.DashStyle = DxDashStyle.Dot;
                    }
                    else if (lineDashStyle_ == DashStyle.Dash)
                    {
                        properties.DashStyle = DxDashStyle.Dash;
                    }
                    else if (lineDashStyle_ == DashStyle.Dash2)
                    {
                        // Dash2 has no built-in Direct2D style and maps to a custom pattern.
                        properties.DashStyle = DxDashStyle.Custom;
                    }
                    else if (lineDashStyle_ == DashStyle.DashDot)
                    {
                        properties.DashStyle = DxDashStyle.DashDot;
                    }
                    else if (lineDashStyle_ == DashStyle.DashDotDot)
                    {
                        properties.DashStyle = DxDashStyle.DashDotDot;
                    }
                    if (properties.DashStyle != DxDashStyle.Custom)
                    {
                        strokeStyle = new StrokeStyle(param.paramDX.Factory2D, properties);
                    }
                    else
                    {
                        // The custom pattern is the one defined on DrawItemLine, so both figures
                        // dash Dash2 the same way.
                        strokeStyle = new StrokeStyle(param.paramDX.Factory2D, properties, DrawItemLine.dashs);
                    }
                }
                invalidStrokeStyle = false;
            }

            // With ARGB 0, no own brush is built or refreshed here.
            if (ARGB != 0)
            {
                if (this.brush == null || fInvalidBrush)
                { 
                    DoFixBrush(param, false);
                }
            }

            // When the brush is not forced, each later assignment overrides the earlier ones: the
            // passed brush, then the item's own, then the selecting brush, then the selected
            // brush. With forceBrush, the passed brush is used as is.
            if (!param.forceBrush)
            {
                if (this.brush != null)
                    brush = (SolidColorBrush)this.brush;

                if (fSelecting)
                    brush = param.brushSelecting;

                if (fSelected)
                    brush = param.brushSelected;
            }

            if (brush != null)
            {
                // Each edge is a separate DrawLine call, so no line joins are drawn at the
                // corners. An edge whose z is not positive is skipped.
                if (PVL1.z > 0) param.rt.DrawLine(pLT, pLB, brush, strokeWidth, strokeStyle);
                if (PVL2.z > 0) param.rt.DrawLine(pLB, pRB, brush, strokeWidth, strokeStyle);
                if (PVL3.z > 0) param.rt.DrawLine(pRB, pRT, brush, strokeWidth, strokeStyle);
                if (PVL4.z > 0) param.rt.DrawLine(pRT, pLT, brush, strokeWidth, strokeStyle);
            }
        }

        /// <summary>
        /// Takes the smallest GCommon.Distance over the four edge tuples as they stand. Starting at
        /// double.MaxValue means an edge returning that value never wins.
        /// </summary>
        public override double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit)
        {
            double rtn = double.MaxValue;
            double value = GCommon.Distance(PVL1.p.x, PVL1.p.y, PVL1.v.x, PVL1.v.y, PVL1.z, ptHit);
            if (value < rtn) rtn = value;
            value = GCommon.Distance(PVL2.p.x, PVL2.p.y, PVL2.v.x, PVL2.v.y, PVL2.z, ptHit);
            if (value < rtn) rtn = value;
            value = GCommon.Distance(PVL3.p.x, PVL3.p.y, PVL3.v.x, PVL3.v.y, PVL3.z, ptHit);
            if (value < rtn) rtn = value;
            value = GCommon.Distance(PVL4.p.x, PVL4.p.y, PVL4.v.x, PVL4.v.y, PVL4.z, ptHit);
            if (value < rtn) rtn = value;
            return rtn;
        }

        public override bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault = false)
        {
            // True only when all four corners pass GCommon.IsInside; the first corner found
            // outside ends the check.
            if (!GCommon.IsInside(pLT.X, pLT.Y, boxP1, boxP2)) return false;
            if (!GCommon.IsInside(pLB.X, pLB.Y, boxP1, boxP2)) return false;
            if (!GCommon.IsInside(pRB.X, pRB.Y, boxP1, boxP2)) return false;
            if (!GCommon.IsInside(pRT.X, pRT.Y, boxP1, boxP2)) return false;
            return true;
        }

        public override bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            // True as soon as any edge touches the box according to GCommon.IsTouch; the edges are
            // tried in PVL order.
            if (GCommon.IsTouch(PVL1.p.x, PVL1.p.y, PVL1.v.x, PVL1.v.y, PVL1.z, boxLeftBottom, boxRightTop)) return true;
            if (GCommon.IsTouch(PVL2.p.x, PVL2.p.y, PVL2.v.x, PVL2.v.y, PVL2.z, boxLeftBottom, boxRightTop)) return true;
            if (GCommon.IsTouch(PVL3.p.x, PVL3.p.y, PVL3.v.x, PVL3.v.y, PVL3.z, boxLeftBottom, boxRightTop)) return true;
            if (GCommon.IsTouch(PVL4.p.x, PVL4.p.y, PVL4.v.x, PVL4.v.y, PVL4.z, boxLeftBottom, boxRightTop)) return true;
            return false;
        }

        /// <summary>
        /// It always reports success, and the stroke width is not added to the bounds.
        /// </summary>
        public override (bool fIsOK, float xMin, float yMin, float xMax, float yMax) GetDrawnMinMax(ulong ulDispMask)
        {
            bool rtnSucceeded = true;

            if (!validGeom)
            {
                FlushGeo();
            }

            // All four corners are compared, because after conversion by XDir or uneven pixel
            // offsets any corner can be the extreme one on an axis.
            float xMin = Math.Min(pLT.X, Math.Min(pLB.X, Math.Min(pRT.X, pRB.X)));
            float xMax = Math.Max(pLT.X, Math.Max(pLB.X, Math.Max(pRT.X, pRB.X)));
            float yMin = Math.Min(pLT.Y, Math.Min(pLB.Y, Math.Min(pRT.Y, pRB.Y)));
            float yMax = Math.Max(pLT.Y, Math.Max(pLB.Y, Math.Max(pRT.Y, pRB.Y)));
            return (rtnSucceeded, xMin, yMin, xMax, yMax);
        }
    }
}
