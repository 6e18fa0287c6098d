/*
 * Represents a circle centred at a world point, with a radius in either world millimetres or
 * screen pixels; it draws itself with Direct2D and answers hit tests. Property setters store the
 * value, mark what must be rebuilt (the Direct2D centre through FlushGeo, or the stroke style
 * through invalidStrokeStyle) and ask the owner to redraw. DoDraw rebuilds the stroke style lazily
 * and picks a brush. On every draw it also converts the radius and line width to world units, so
 * zoom changes need no cached size. Distance, IsInside and IsTouch recompute the radius the same
 * way, while GetDrawnMinMax counts only a millimetre radius.
 */
using System.Numerics;
using System;



using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.Mathematics.Interop;
using SharpDX.Direct3D;

using System.Windows;
using System.Windows.Media;

using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;
using Ellipse = SharpDX.Direct2D1.Ellipse;
using Rectangle = SharpDX.Mathematics.Interop.RawRectangle;
using Factory = SharpDX.DXGI.Factory;
using MapFlags = SharpDX.Direct3D11.MapFlags;
using Matrix = SharpDX.Mathematics.Interop.RawMatrix3x2;
using Point = System.Windows.Point;
using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;

namespace CadDrawControl
{
    /// <summary>
    /// 楕円クラス
    /// </summary>
    class DrawItemCircleByEccentricity : DrawItemFigure, IDrawItemCircleByEccentricity
    {
        /// <summary>
        /// 楕円の中心位置Ｘ
        /// </summary>
        public float x;

        /// <summary>
        /// 楕円の中心位置Ｙ
        /// </summary>
        public float y;

        /// <summary>
        /// 楕円の中心位置(Direct2D用)
        /// </summary>
        protected internal RawVector2 p;

        /// <summary>
        /// 楕円の中心
        /// </summary>
        public (float, float) P
        {
            set
            {
                // A single | runs both SetProperty calls, so X and Y are both stored even when the
                // first one changes; || would skip Y.
                if (SetProperty(ref x, value.Item1) | SetProperty(ref y, value.Item2))
                {
                    // The Direct2D centre p is a separate copy of x and y, so it must be refreshed
                    // here or the circle is drawn at the old place.
                    FlushGeo();
                    Owner?.DoDraw();
                }
            }
            get { return ((x, y)); }
        }

        /// <summary>
        /// ストロークスタイル
        /// </summary>
        protected internal StrokeStyle strokeStyle;

        /// <summary>
        /// Set whenever a stroke-related property changes or render resources are cleared; DoDraw
        /// rebuilds strokeStyle on the next draw and then resets the flag.
        /// </summary>
        bool invalidStrokeStyle;

        /// <summary>
        /// 楕円の半径 pixel
        /// </summary>
        double pixelpixelR;

        /// <summary>
        /// 楕円半径
        /// </summary>
        public double Dist { get; set; }

        /// <summary>
        /// 半径種別
        /// </summary>
        private ESizeType RType_;
        public ESizeType RType
        {
            set
            {
                if (SetProperty(ref RType_, value))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
            get { return (RType_); }
        }

        /// <summary>
        /// 線の太さ種別
        /// </summary>
        private ESizeType ThicknessType_ = ESizeType.Pixel;

        /// <summary>
        /// 線の太さ
        /// </summary>
        private float Thickness_ = 1;

        /// <summary>
        /// 中を塗りつぶすフラグ
        /// </summary>
        private bool Fill_ = false;
        public bool Fill
        {
            set
            {
                if (SetProperty(ref Fill_, value))
                {
                    Owner?.DoDraw();
                }
            }
            get { return (Fill_); }
        }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public float Thickness
        {
            set
            {
                if (SetProperty(ref Thickness_, value))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
            get { return Thickness_; }
        }

        /// <summary>
        /// 線の太さ種別
        /// </summary>
        public ESizeType ThicknessType
        {
            set
            {
                if (SetProperty(ref ThicknessType_, value))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
            get { return ThicknessType_; }
        }

        /// <summary>
        /// 線の種別
        /// </summary>
        private DashStyle lineDashStyle_;
        public DashStyle lineDashStyle
        {
            set
            {
                if (SetProperty(ref lineDashStyle_, value))
                {
                    invalidStrokeStyle = true;
                    Owner?.DoDraw();
                }
            }
            get { return lineDashStyle_; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Owner_">コントロールオーナー</param>
        public DrawItemCircleByEccentricity(DrawControl0 Owner_) : base(Owner_)
        {
        }

        /// <summary>
        /// レンダーリソースをクリアする
        /// <para>	DisposeしたりNullを設定する</para>
        /// </summary>
        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // Marks the stroke style for rebuild only if one existed, so the next DoDraw recreates
            // it; a null style with the flag clear simply stays null.
            invalidStrokeStyle |= strokeStyle != null;
            if (strokeStyle != null) strokeStyle.Dispose();
            strokeStyle = null;
        }

        /// <summary>
        /// ジオメトリを(再)生成する
        /// </summary>
        public void FlushGeo()
        {
            p = new RawVector2(x, y);
        }
        public override void ReAttachScale()
        {
            base.ReAttachScale();
        }

        /// <summary>
        /// Direct2Dイベントハンドラ 描画
        /// </summary>
        /// <param name="param">描画パラメータ</param>
        /// <param name="uiDrawMask">描画マスク</param>
        /// <param name="brush">筆</param>
        /// <param name="fSelected">選択中フラグ</param>
        /// <param name="fSelecting">選択指示</param>
        public override void DoDraw(DrawParam param, UInt64 uiDrawMask, SolidColorBrush brush, bool fSelected, bool fSelecting)
        {
            // Circles draw only in the pass where text drawing is off, and text items use the
            // opposite test, so each pass draws one kind of item.
            if (param.IsEnableDrawText) return;

            if (invalidStrokeStyle)
            {
                if (strokeStyle != null) strokeStyle.Dispose();
                strokeStyle = null;

                // A custom stroke is needed only for a dash pattern, a pixel width above 1, or a
                // millimetre width. Otherwise strokeStyle stays null and DrawEllipse uses its
                // default solid stroke.
                if (lineDashStyle_ != DashStyle.Solid || (ThicknessType_ == ESizeType.Pixel && Thickness_ > 1) || ThicknessType_ == ESizeType.MM)
                {
                    StrokeStyleProperties dash = new StrokeStyleProperties();
                    dash.StartCap = SharpDX.Direct2D1.CapStyle.Flat;
                    dash.EndCap = SharpDX.Direct2D1.CapStyle.Flat;
                    // Flat caps keep dash ends at their exact length. DashStyle.Dash2 has no
                    // branch here and keeps the struct's default dash style.
                    if (lineDashStyle_ == DashStyle.Solid)
                        dash.DashStyle = SharpDX.Direct2D1.DashStyle.Solid;
                    else if (lineDashStyle_ == DashStyle.Dot)
                        dash.DashStyle = SharpDX.Direct2D1.DashStyle.Dot;
                    else if (lineDashStyle_ == DashStyle.Dash)
                        dash.DashStyle = SharpDX.Direct2D1.DashStyle.Dash;
                    else if (lineDashStyle_ == DashStyle.DashDot)
                        dash.DashStyle = SharpDX.Direct2D1.DashStyle.DashDot;
                    else if (lineDashStyle_ == DashStyle.DashDotDot)
                        dash.DashStyle = SharpDX.Direct2D1.DashStyle.DashDotDot;
                    strokeStyle = new StrokeStyle(param.paramDX.Factory2D, dash);
                }
                invalidStrokeStyle = false;
            }

            // A zero ARGB means the item has no colour of its own, so no per-item brush is made
            // and the caller's brush is used.
            if (ARGB != 0)
            {
                if (this.brush == null || fInvalidBrush) DoFixBrush(param, false);
            }
            // Unless the caller forces its brush, the item's own brush replaces it, and then the
            // selection colours override. fSelected is assigned last, so it wins over fSelecting.
            if (!param.forceBrush)
            {
                if (this.brush != null) brush = this.brush;
                if (fSelecting) brush = param.brushSelecting;
                if (fSelected) brush = param.brushSelected;
            }
            if (brush != null)
            {
                // A pixel thickness becomes world units by dividing by dots per millimetre:
                // Thickness 2 at ScaleDotPerMilli 4 gives 0.5. A millimetre thickness is used as
                // is.
                float lineWidth = ThicknessType_ == ESizeType.Pixel ? Thickness_ / param.ScaleDotPerMilli : Thickness_;

                Ellipse e = new SharpDX.Direct2D1.Ellipse();
                e.Point = p;
                // The radius is recomputed on each draw, so a pixel radius keeps its screen size
                // at any zoom. RadiusY is copied from RadiusX, so the shape is always a circle.
                e.RadiusX = RType == ESizeType.MM ? (float)Dist : (float)Owner.SizeViewToWorld(Dist);
                e.RadiusY = e.RadiusX;

                param.rt.DrawEllipse(e, brush, lineWidth, strokeStyle);
                // The outline is stroked first and then, when Fill is set, filled with the same
                // brush.
                if (Fill) param.rt.FillEllipse(e, brush);
            }
        }

        /// <summary>
        /// 選択対象からの距離
        /// </summary>
        /// <param name="uiSelectMask">選択対象マスク</param>
        /// <param name="uiDrawMask">描画マスク</param>
        /// <param name="ptHit">ヒット位置</param>
        /// <returns>小さいほど良い</returns>
        public override double Distance(UInt64 uiSelectMask, UInt64 uiDrawMask, (float, float) ptHit)
        {
            // Distance is measured to the ring, not the disc. For centre (0,0), r = 10 and a hit
            // at (6,8) the result is |10 - 10| = 0, while a hit at the centre gives 10.
            float r = RType == ESizeType.MM ? (float)Dist : (float)Owner.SizeViewToWorld(Dist);
            return Math.Abs(Math.Sqrt(Util.SqureDistance((x, y), ptHit)) - r);
        }

        /// <summary>
        /// 完全に内包しているか
        /// </summary>
        /// <param name="uiSelectMask">選択対象マスク</param>
        /// <param name="uiDrawMask">描画マスク</param>
        /// <param name="boxP1">最小値</param>
        /// <param name="boxP2">最大値</param>
        /// <param name="fDefault">デフォルト値</param>
        /// <returns></returns>
        public override bool IsInside(UInt64 uiSelectMask, UInt64 uiDrawMask, (float, float) boxP1, (float, float) boxP2, bool fDefault)
        {
            // The circle's bounding square is tested against the box; fDefault and the masks are
            // not consulted.
            float r = RType == ESizeType.MM ? (float)Dist : (float)Owner.SizeViewToWorld(Dist);

            if (x - r < boxP1.Item1) return false;
            if (y - r < boxP1.Item2) return false;
            if (x + r > boxP2.Item1) return false;
            if (y + r > boxP2.Item2) return false;

            return true;
        }

        /// <summary>
        /// 交差しているか
        /// </summary>
        /// <param name="uiSelectMask">選択対象マスク</param>
        /// <param name="uiDrawMask">描画マスク</param>
        /// <param name="boxLeftBottom">最小値</param>
        /// <param name="boxRightTop">最大値</param>
        /// <returns></returns>
        public override bool IsTouch(UInt64 uiSelectMask, UInt64 uiDrawMask, (float, float) boxLeftBottom, (float, float) boxRightTop)
        {
            float r = RType == ESizeType.MM ? (float)Dist : (float)Owner.SizeViewToWorld(Dist);

            // Overlap is tested between the bounding square and the box. A box covering only a
            // corner of the square, outside the circle itself, still counts as touching.
            if (x + r < boxLeftBottom.Item1) return false;
            if (x - r > boxRightTop.Item1) return false;
            if (y +r < boxLeftBottom.Item2) return false;
            if (y -r > boxRightTop.Item2) return false;
            return true;
        }

        /// <summary>
        /// 描画範囲を取得する。
        /// <para>	[注意点]文字アイテムでの『MinMax』は文字列を囲む四角の長方形の範囲(回転を加味する)</para>
        /// </summary>
        public override (bool, float, float, float, float) GetDrawnMinMax(UInt64 ulDispMask)
        {
            bool fValid = true;

            // A pixel radius contributes zero here, so for such circles the range collapses to the
            // centre point (x, y, x, y).
            var r = RType == ESizeType.MM ? (float)Dist : 0;
            float xLeft = x - r;
            float yBottom = y -  r;
            float xRight    = x + r;
            float yTop      = y + r;
            return (fValid, xLeft, yBottom, xRight, yTop);
        }

    }
}
