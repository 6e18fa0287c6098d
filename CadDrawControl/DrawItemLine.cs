/*
 * Draws a straight line segment between two world points, with optional pixel-sized offsets at
 * each end, and answers hit tests against it. The setters for endpoints, offsets and lever mark
 * the cached geometry stale by setting Length to -1. The setters for thickness and dash style flag
 * the Direct2D stroke style for rebuild, and every setter that sees a change asks the owner to
 * redraw. DoDraw, Distance and GetDrawnMinMax call FlushGeo whenever Length is negative, which
 * recomputes the adjusted endpoints p1/p2, the unit direction vx/vy and Length. A Length of
 * exactly 0 marks a degenerate segment that is neither drawn nor hit.
 */
using System;
using System.Linq;

using SharpDX.Mathematics.Interop;
using SharpDX.Direct2D1;
using DxDashStyle = SharpDX.Direct2D1.DashStyle;

namespace CadDrawControl
{
    internal class DrawItemLine : DrawItemFigure, IDrawItemLine
    {
        /// <summary>
        /// Raw endpoint coordinates in world units as set through P1 and P2, before any pixel
        /// offset is added.
        /// </summary>
        public float x1;
        public float y1;
        public float x2;
        public float y2;
        /// <summary>
        /// Unit direction from adjusted point 1 to adjusted point 2, filled in by FlushGeo; both
        /// components are 0 when the segment is degenerate.
        /// </summary>
        public float vx;
        public float vy;
        /// <summary>
        /// -1 means the geometry is stale and forces FlushGeo on the next draw, distance or bounds
        /// query; 0 means the segment is too short to draw or hit.
        /// </summary>
        public float Length;

        /// <summary>
        /// Adjusted endpoints that are actually drawn; FlushGeo only writes them for a
        /// non-degenerate segment, so otherwise they keep their previous values.
        /// </summary>
        protected internal RawVector2 p1;
        protected internal RawVector2 p2;
        protected internal StrokeStyle strokeStyle;

        /// <summary>
        /// Dash pattern used for the Dash2 style, shared with DrawItemRect; Direct2D scales custom
        /// dash values by the stroke width.
        /// </summary>
        public static float[] dashs = new float[] { 6, 6 };

        public (float x,float y) P1 { 
            get { return ( x1 , y1 ); }
            set
            {
                // The non-short-circuit | makes sure both coordinates are assigned, and reports a
                // change if either one changed.
                if (SetProperty(ref x1, value.x, "P1") | SetProperty(ref y1, value.y, "P1"))
                {
                    // Only marks the geometry stale; the recalculation happens lazily in FlushGeo.
                    Length = -1.0f;
                    Owner?.DoDraw();
                }
            }
        }

        public (float x, float y) P2 
        { 
            get { return (x2, y2); } 
            set {
                if (SetProperty(ref x2, value.x, "P2") | SetProperty(ref y2, value.y, "P2"))
                {
                    Length = -1.0f;
                    Owner?.DoDraw();
                }
            }
        }

        public float Thickness
        {
            get { return Thickness_; }
            set
            {
                if (SetProperty(ref Thickness_, value, "Thickness"))
                {
                    // Thickness does not touch the geometry; the drawn width is recomputed on
                    // every DoDraw, and only the stroke style is flagged.
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        public ESizeType ThicknessType
        {
            get { return ThicknessType_; }
            set
            {
                if (SetProperty(ref ThicknessType_, value, "ThicknessType"))
                {
                    invalidStrokeStyle = true;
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
                if (SetProperty( ref lineDashStyle_ , value , "lineDashStyle" ))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
        }

        /// <summary>
        /// Direction passed to GCommon.PixelTransformation together with each pixel offset; it
        /// defaults to (1,0).
        /// </summary>
        private (float x, float y) PixelLever_ = (1.0f,0.0f);
        public (float x, float y) PixelLever
        {
            get { return PixelLever_; }
            set
            {
                if (SetProperty(ref PixelLever_, value, "PixelLever"))
                {
                    // Both endpoint offsets are converted through the lever, so a change here
                    // invalidates the whole segment.
                    Length = -1.0f;
                    Owner?.DoDraw();
                }
            }
        }

        private (float x, float y) PixelOffset1_ = (0.0f, 0.0f);
        public (float x, float y) PixelOffset1
        {
            get { return PixelOffset1_; }
            set
            {
                if (SetProperty(ref PixelOffset1_, value, "PixelOffset1"))
                {
                    Length = -1.0f;
                    Owner?.DoDraw();
                }
            }
        }
        private (float x, float y) PixelOffset2_ = (0.0f, 0.0f);
        public (float x, float y) PixelOffset2
        {
            get { return PixelOffset2_; }
            set
            {
                if (SetProperty(ref PixelOffset2_, value, "PixelOffset2"))
                {
                    Length = -1.0f;
                    Owner?.DoDraw();
                }
            }
        }

        private float Thickness_ = 1.0f;
        private ESizeType ThicknessType_ = ESizeType.Pixel;

        public DrawItemLine(DrawControl0 Owner_) :
            base(Owner_)
        {
            // Computes the geometry up front, so the default coincident endpoints start with
            // Length 0 rather than -1.
            FlushGeo();
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // 替换画笔后, 下次渲染时应该重建
            invalidStrokeStyle |= strokeStyle != null;
            // Raising the flag only when a style existed is enough, because a solid line draws
            // with a null style and then has nothing to rebuild.
            strokeStyle?.Dispose();
            strokeStyle = null;
        }

        /// <summary>
        /// Applies the pixel offsets to both endpoints, then stores the direction and length.
        /// Example: adjusted points (1,1) and (4,5) give (3,4), Length 5 and unit direction
        /// (0.6,0.8).
        /// </summary>
        public void FlushGeo()
        {
            (float r1x, float r1y) = AdjustPoint1();
            (float r2x, float r2y) = AdjustPoint2();
            vx = (float)(r2x - r1x);
            vy = (float)(r2y - r1y);
            Length = (float)Math.Sqrt(vx * vx + vy * vy);
            // Near-coincident points are not divided by a tiny length; they get Length 0 and are
            // skipped by drawing and hit testing.
            if (Length > 0.00000001)
            {
                vx = (float)(vx / Length);
                vy = (float)(vy / Length);
                p1.X = r1x;
                p1.Y = r1y;
                p2.X = r2x;
                p2.Y = r2y;
            }
            else
            {
                Length = 0.0f;
                vx = 0.0f;
                vy = 0.0f;
            }
        }

        public override void ReAttachScale()
        {
            base.ReAttachScale();
            // Pixel offsets depend on the view scale, so a scale change must force FlushGeo.
            Length = -1.0f;
        }

        /// <summary>
        /// Returns P1 shifted by PixelOffset1 after conversion through the owner's SizeViewToWorld;
        /// a zero offset skips both the conversion and any access to Owner.
        /// </summary>
        private (float x, float y) AdjustPoint1()
        {
            (float x, float y) r1 = P1;
            if (PixelOffset1.x != 0 || PixelOffset1.y != 0)
            {
                (float x, float y) off = GCommon.PixelTransformation(PixelLever.x, PixelLever.y, PixelOffset1.x, PixelOffset1.y, Owner.SizeViewToWorld);
                r1 = (r1.x + off.x, r1.y + off.y);
            }
            return r1;
        }

        private (float x, float y) AdjustPoint2()
        {
            (float x, float y) r2 = P2;
            if (PixelOffset2.x != 0 || PixelOffset2.y != 0)
            {
                (float x, float y) off = GCommon.PixelTransformation(PixelLever.x, PixelLever.y, PixelOffset2.x, PixelOffset2.y, Owner.SizeViewToWorld);
                r2 = (r2.x + off.x, r2.y + off.y);
            }
            return r2;
        }

        /// <summary>
        /// Does nothing in the text pass. Otherwise it refreshes the geometry and stroke style
        /// lazily, picks a brush and draws the adjusted segment.
        /// </summary>
        public override void DoDraw(DrawParam param, ulong uiDrawMask, SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            if (param.IsEnableDrawText)
            {
                return;
            }
            if (Length < 0)
            {
                FlushGeo();
            }
            // Degenerate segments are not drawn at all.
            if (Length == 0)
            {
                return;
            }

            // The style is rebuilt only after a thickness, thickness type or dash change, or after
            // resources were cleared. A solid line keeps a null style.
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
                        // Dash2 has no built-in Direct2D style, so it maps to a custom pattern
                        // built from dashs.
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
                        strokeStyle = new StrokeStyle(param.paramDX.Factory2D, properties, DrawItemLine.dashs);
                    }
                }
                invalidStrokeStyle = false;
            }

            // With ARGB 0, no own brush is built or refreshed here.
            if (ARGB != 0) {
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
                // A Pixel thickness goes through Owner.SizeViewToWorld before drawing; other
                // thickness types are used directly as the width.
                float width = ThicknessType_ == ESizeType.Pixel ? Owner.SizeViewToWorld(Thickness_) : Thickness_;
                param.rt.DrawLine(p1, p2, brush, width, strokeStyle);
            }
        }

        /// <summary>
        /// Projects the hit point onto the unit direction. Before the start or past the end it
        /// measures to the nearer endpoint; otherwise it uses the absolute cross product as the
        /// perpendicular distance. Example: p1 (0,0), direction (1,0), Length 10, hit (5,3) gives
        /// dot 5 and distance 3; hit (-4,3) gives dot -4 and distance 5 to p1.
        /// </summary>
        public override double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit)
        {
            if (Length < 0)
            {
                FlushGeo();
            }

            double rtn = double.MaxValue;
            if (Length == 0)
            {
                // Degenerate segments report double.MaxValue, so they never come out nearest.
                return rtn;
            }

            (float x,float y) vub = Util.Sub(ptHit, (p1.X,p1.Y));
            float cross = Util.Crs((vx,vy), vub);
            float dot = Util.Dot((vx,vy) , vub);

            if (dot < 0)
            {
                rtn = Math.Sqrt(Util.SqureDistance((p1.X, p1.Y), ptHit));
            }
            else if (dot > Length)
            {
                rtn = Math.Sqrt(Util.SqureDistance((p2.X, p2.Y), ptHit));
            }
            else
            {
                rtn = Math.Abs(cross);
            }

            return rtn;
        }

        /// <summary>
        /// True only when both adjusted endpoints lie within the box, taking boxP1 as the minimum
        /// corner and boxP2 as the maximum; points on an edge count as inside.
        /// </summary>
        public override bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault = false)
        {
            if (p1.X < boxP1.x) return false;
            if (p2.X < boxP1.x) return false;
            if (p1.X > boxP2.x) return false;
            if (p2.X > boxP2.x) return false;
            if (p1.Y < boxP1.y) return false;
            if (p2.Y < boxP1.y) return false;
            if (p1.Y > boxP2.y) return false;
            if (p2.Y > boxP2.y) return false;
            return true;
        }

        public override bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop)
        {
            // A zone code of 0 is taken as inside the box, so the line touches. Codes that share a
            // bit are taken as both ends lying beyond the same side, so it cannot touch.
            short pt1ZoneBit = Util.ZoneBit(boxLeftBottom, boxRightTop, p1.X, p1.Y);
            short pt2ZoneBit = Util.ZoneBit(boxLeftBottom, boxRightTop, p2.X, p2.Y);
            if (pt1ZoneBit == 0 || pt2ZoneBit == 0) return true;
            if ((pt1ZoneBit & pt2ZoneBit) != 0) return false;
            // Otherwise the segment is tested against box edges with Util.IsIntersect, each
            // starting at a given corner and running along the given axis for the box width or
            // height.
            float boxWidth = boxRightTop.x - boxLeftBottom.x;
            float boxHeight = boxRightTop.y - boxLeftBottom.y;
            if (Util.IsIntersect(boxLeftBottom, (1, 0), boxWidth, (x1, y1), (vx, vy), Length)) return true;
            if (Util.IsIntersect(boxLeftBottom, (0, 1), boxHeight, (x1, y1), (vx, vy), Length)) return true;
            if (Util.IsIntersect(boxRightTop, (-1, 0), boxWidth, (x1, y1), (vx, vy), Length)) return true;
            return false;
        }

        /// <summary>
        /// Axis-aligned bounds of the adjusted endpoints. It always reports success, and the stroke
        /// thickness is not added.
        /// </summary>
        public override (bool fIsOK, float xMin, float yMin, float xMax, float yMax) GetDrawnMinMax(ulong ulDispMask)
        {
            bool rtnSucceeded = true;

            if (Length < 0)
            {
                FlushGeo();
            }

            float xMin = Math.Min(p1.X, p2.X);
            float yMin = Math.Min(p1.Y, p2.Y);
            float xMax = Math.Max(p1.X, p2.X);
            float yMax = Math.Max(p1.Y, p2.Y);
            return (rtnSucceeded, xMin, yMin, xMax, yMax);
        }
    }
}
