/*
 * Draws a one-line text label anchored at a world point and supports picking by its rotated box.
 * The label has alignment, rotation, a pixel offset, and a height in millimetres or pixels.
 * Setters store the value, clear the caches they affect (the trimmed drawText, the heights hWorld
 * and hDot, TextFont, validGeo and validRect) and ask the owner to redraw. DoDraw rebuilds those
 * caches in a fixed order: trimmed text, heights, font, the dot-space layout and rotation matrix
 * in FlushGeo, then the world box in SetupTextbox. Hit testing reads only that world box, so
 * Distance and IsInside use real geometry only after the label has been drawn while near the view.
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
using SharpDX.DirectWrite;

namespace CadDrawControl
{
    /// <summary>
    /// 文字アイテムプロパティ
    /// </summary>
    class DrawItemText : DrawItemFigure, IDrawItemText
    {
        /// <summary>
        /// 文字フォント
        /// </summary>
        public TextFormat TextFont;

        /// <summary>
        /// 描画文字列
        /// </summary>
        public string drawText;

        /// <summary>
        /// 文字の表示位置(左下LeftBottom)
        /// </summary>
        public float x;

        /// <summary>
        /// 文字の表示位置(左下LeftBottom)
        /// </summary>
        public float y;

        /// <summary>
        /// 文字列の長方形の左下(LeftBottom)
        /// </summary>
        public (float, float) ptBottomLeft;

        /// <summary>
        /// 単位ベクトル
        /// </summary>
        public (float,float) v;

        /// <summary>
        /// 文字列の長方形のサイズ
        /// </summary>
        public (float, float) size;

        /// <summary>
        /// rect有効
        /// </summary>
        public bool validRect;

        /// <summary>
        /// Geo有効
        /// </summary>
        bool validGeo;

        
        /// <summary>
        /// ドットサイズ文字高さ
        /// </summary>
        private float hDot;
        /// <summary>
        /// ワールドサイズ文字高さ
        /// </summary>
        private float hWorld;

        /// <summary>
        /// 文字数
        /// </summary>
        private int iNumByte;

        /// <summary>
        /// 文字列全体の変換行列
        /// </summary>
        private Matrix textMatrix;

        /// <summary>
        /// 文字列の最大の幅サイズ
        /// </summary>
        private float maxWidth;
        /// <summary>
        /// 文字列の最大の高さサイズ
        /// </summary>
        private float maxHeight;

        /// <summary>
        /// 文字列の水平アラインメント付きの左上位置
        /// </summary>
        private float pLeft;
        /// <summary>
        /// 文字列の垂直アラインメント付きの左上位置
        /// </summary>
        private float pTop;

        /// <summary>
        /// 文字列のボックス 回転前
        /// </summary>
        public (float, float)[] Rect = new (float, float)[4];

        /// <summary>
        /// 文字列全体の回転角
        /// </summary>
        private float AngleRad_;
        public float AngleRad
        {
            set
            {
                if (SetProperty(ref AngleRad_, value))
                {
                    // Rotation changes both the dot-space matrix and the world box, so both are
                    // rebuilt; drawText is also cleared and re-trimmed on the next draw.
                    drawText = null;
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return (AngleRad_); }
        }

        /// <summary>
        /// 描画文字列
        /// </summary>
        private string Text_ = "";

        /// <summary>
        /// 文字列のサイズ透過フラグ
        /// </summary>
        private bool IsTransparency_ = true;

        /// <summary>
        /// 文字の表示位置
        /// </summary>
        public (float, float) P
        {
            set
            {
                // A single | stores both coordinates even when X alone changes.
                if (SetProperty(ref x, value.Item1) | SetProperty(ref y, value.Item2))
                {
                    // The box position depends on P, so Rect is rebuilt on the next draw.
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return ((x, y)); }
        }

        /// <summary>
        /// 描画文字列
        /// </summary>
        public string Text
        {
            set
            {
                if (SetProperty(ref Text_, value))
                {
                    drawText = null;
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return Text_; }
        }

        /// <summary>
        /// 文字サイズ
        /// </summary>
        private float Height_ = 200;
        public float Height
        {
            set
            {
                if (SetProperty(ref Height_, value))
                {
                    // Zero heights mark hWorld and hDot for recomputation in DoDraw. A null
                    // TextFont makes the next visible draw fetch the font for the new dot height.
                    hWorld = 0;
                    hDot = 0;
                    drawText = null;
                    TextFont = null;
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return Height_; }
        }

        /// <summary>
        /// 文字サイズ種別
        /// </summary>
        private ESizeType HeightType_;
        public ESizeType HeightType
        {
            set
            {
                if (SetProperty(ref HeightType_, value))
                {
                    hWorld = 0;
                    hDot = 0;
                    validRect = false;
                    drawText = null;
                    TextFont = null;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return HeightType_; }
        }

        /// <summary>
        /// 水平アラインメント
        /// </summary>
        private HAlignment hAlignment_;
        public HAlignment hAlignment
        {
            set
            {
                if (SetProperty(ref hAlignment_, value))
                {
                    drawText = null;
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return hAlignment_; }
        }

        /// <summary>
        /// 垂直アラインメント
        /// </summary>
        private VAlignment vAlignment_;
        public VAlignment vAlignment
        {
            set
            {
                if (SetProperty(ref vAlignment_, value))
                {
                    drawText = null;
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return vAlignment_; }
        }

        /// <summary>
        /// ピクセルオフセット
        /// </summary>
        public (float, float) PixelOffset_ = (0, 0);
        /// <summary>
        /// The offset is in pixels. AdjustPoint turns it into a world shift at each draw and each
        /// box rebuild, using PixelLever as its direction.
        /// </summary>
        public (float, float) PixelOffset
        {
            set
            {
                if (SetProperty(ref PixelOffset_, value))
                {
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return (PixelOffset_); }
        }

        /// <summary>
        /// 指定点とオフセットの距離の係数
        /// </summary>
        public (float, float) PixelLever_ = (1, 0);
        /// <summary>
        /// PixelLever is the direction vector for the offset's first component, and the second
        /// component runs along that vector turned 90 degrees. The default (1, 0) maps the offset
        /// straight onto the X and Y axes.
        /// </summary>
        public (float, float) PixelLever
        {
            set
            {
                if (SetProperty(ref PixelLever_, value))
                {
                    validRect = false;
                    validGeo = false;
                    Owner?.DoDraw();
                }
            }
            get { return (PixelLever_); }
        }

        /// <summary>
        /// 文字列のサイズ透過フラグ
        /// </summary>
        public bool IsTransparency
        {
            // Unlike the other setters, this one neither invalidates nor redraws; the flag is read
            // at the next draw.
            set
            {
                IsTransparency_ = value;
            }
            get
            {
                return IsTransparency_;
            }
        }

        /// <summary>
        /// 静的メンバ デバッグ用
        /// </summary>
        static int iCount = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Owner_"></param>
        public DrawItemText(DrawControl0 Owner_)
            : base(Owner_)
        {
        }

        /// <summary>
        /// レンダーリソースをクリアする
        /// <para>	DisposeしたりNullを設定する</para>
        /// </summary>
        public override void ClearRenderResource()
        {
            base.ClearRenderResource();

            // Only the reference is dropped. The font object lives in the owner's mapFont cache,
            // where SetupFont shares it with other labels of the same dot height.
            TextFont = null;
        }
        /// <summary>
        /// ジオメトリを(再)生成する
        /// </summary>
        public void FlushGeo()
        {
            // FlushGeo lays the text out in dot space around the origin; DoDraw writes the
            // anchor's view position into textMatrix later. This step therefore needs only
            // drawText, hDot, the alignments and the angle.
            size = (0, 0);
            iNumByte = 0;
            if (!string.IsNullOrEmpty(drawText))
            {
                iNumByte = shiftjisEnc.GetByteCount(drawText);
            }
            textMatrix = identityMatrix;

            // Width is estimated as half the dot height per byte counted by shiftjisEnc: hDot 20
            // with a 4-byte string gives maxWidth 40 and maxHeight 20.
            maxWidth = hDot * iNumByte * 0.5f * 1.00f;
            maxHeight = hDot;

            // The defaults centre the box, and any alignment value not listed keeps them. In view
            // space Y grows downward, so Top makes the anchor the box's top edge (pTop = 0) and
            // Bottom makes it the bottom edge (pTop = -maxHeight).
            pLeft = -maxWidth * 0.5f;
            pTop = -maxHeight * 0.5f;
            if (hAlignment == HAlignment.Left) pLeft = 0;
            if (hAlignment == HAlignment.Center) pLeft = -maxWidth * 0.5f;
            if (hAlignment == HAlignment.Right) pLeft = -maxWidth;
            if (vAlignment == VAlignment.Top) pTop = 0;
            if (vAlignment == VAlignment.Center) pTop = -maxHeight * 0.5f;
            if (vAlignment == VAlignment.Bottom) pTop = -maxHeight;

            textMatrix = new Matrix(1, 0, 0, 1, 0, 0);
            if (AngleRad != 0)
            {
                float angle = AngleRad;

                float sinc = (float)Math.Sin(angle);
                float cosc = (float)Math.Cos(angle);

                // Direct2D multiplies row vectors, so (1, 0) maps to (cos, -sin). With view Y
                // pointing down, this turns the text counter-clockwise on screen for a positive
                // angle.
                textMatrix = new Matrix(cosc, -sinc, sinc, cosc, 0, 0);
            }
            validGeo = true;
        }
        /// <summary>
        /// アイテムに平行移動を加える
        /// </summary>
        public override void DoOffset(float x_, float y_)
        {
            // Moves the anchor directly rather than through the P setter, so no redraw is
            // requested here. Only the world box is invalidated, because FlushGeo's layout doesn't
            // depend on position.
            base.DoOffset(x_, y_);
            validRect = false;
            x = (float)(x + x_);
            y = (float)(y + y_);
        }

        /// <summary>
        /// 変換係数再設定
        /// </summary>
        public override void ReAttachScale()
        {
            base.ReAttachScale();

            // A pixel height has a world size, and an mm height a dot size, that depends on
            // scale, so the box is always rebuilt and, for an mm height, the font too.
            hWorld = 0;
            validRect = false;
            if (HeightType == ESizeType.MM)
            {
                TextFont = null;
            }
            validGeo = false;
        }

        /// <summary>
        /// ピクセルオフセットを適用したワールド座標を取得
        /// <para>【通常位置】 ※PixelOffset=(0,0)</para>
        /// <para>※P(x,y)が文字の左下に来る指定</para>
        /// <para>【PivotLever(0.5,0.5),PivotOffset(0, 10)】</para>
        /// <code>
        /// [通常位置]  [PivotLever  PivotOffset == None) ※PivotLever=(0,0)
        /// 　　┏━━┓　　　　┏━━┓
        /// ●┃　　┃￪10pix　┃　　┃
        /// 　　┗━━┛　　　　┗━━┛
        /// 　　P(x,y)を指定　　￬シフト分のワールド座標を加える
        /// [PivotLever(0.5,0.5),PivotOffset(0, 10)]
        /// 　　　┏━━┓　　　　　　
        /// 　　　┃　　┃￪10pix　
        /// ●━┛　　┗━━
        /// 　　P(x,y)を指定　　￬シフト分のワールド座標を加える
        /// </code>
        /// </summary>
        /// <returns></returns>
        private (float, float) AdjustPoint()
        {
            // Without an offset the anchor is P itself. Otherwise the pixel offset is converted to
            // world units at the current zoom and added, keeping the label a fixed screen distance
            // from P. For example, PixelLever (1, 0) with PixelOffset (0, 10) shifts the anchor by
            // 10 pixels' worth of world units in Y.
            var retPoint = P;
            if (PixelOffset.Item1 != 0 || PixelOffset.Item2 != 0)
            {
                // 指定点とオフセットの距離を求めて加算
                (float shiftX, float shiftY) = GCommon.PixelTransformation(PixelLever.Item1, PixelLever.Item2,
                    PixelOffset.Item1, PixelOffset.Item2,
                    (val) => Owner.SizeViewToWorld(val));

                retPoint = (retPoint.Item1 + shiftX, retPoint.Item2 + shiftY);
            }

            return retPoint;
        }

        /// <summary>
        /// 文字フォントの設定
        /// </summary>
        /// <param name="param">描画パラメータ</param>
        private void SetupFont(DrawParam param)
        {
            // TextFont stays null when there is no DirectWrite factory or the dot height is zero.
            // DoDraw then skips drawing until a later call can create a font.
            TextFont = null;
            if (param.paramDX.FactoryDWrite != null && hDot > 0)
            {
                // Formats are cached on the owner, keyed by dot height, so labels of equal size
                // share one TextFormat created on first use.
                if (!Owner.mapFont.ContainsKey((uint)hDot))
                {
                    // Leading and Far alignment place the text at the left and bottom of the
                    // layout rectangle passed to DrawText.
                    TextFormat f = new TextFormat(param.paramDX.FactoryDWrite, "MS Gothic", (float)(hDot))
                    {
                        TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading, // 要注意
                        ParagraphAlignment = ParagraphAlignment.Far // 要注意
                    };
                    Owner.mapFont[(uint)hDot] = f;
                }
                TextFont = Owner.mapFont[(uint)hDot];
            }
        }

        /// <summary>
        /// 文字列の長方形のセットアップ
        /// </summary>
        private void SetupTextbox()
        {
            // The box is marked invalid first, so an empty drawText leaves validRect false and the
            // label cannot be picked.
            validRect = false;
            size = (0, 0);
            if (!string.IsNullOrEmpty(drawText))
            {
                // The world width uses the same half-height-per-byte estimate plus 5%: hWorld 10
                // and 4 bytes give size (21, 10).
                size = (hWorld * iNumByte * 0.5f * 1.05f, hWorld);

                v = ((float)Math.Cos(AngleRad), (float)Math.Sin(AngleRad));

                float ax = 0;
                float ay = 0;
                // ax and ay move the anchor within the box. Center with width 21 gives ax = 10.5,
                // so the box starts 10.5 back along v. Bottom, or an unlisted value, leaves ay = 0
                // and puts the anchor on the bottom edge.
                if (hAlignment == HAlignment.Center) ax = (size.Item1 * 0.5f);
                if (hAlignment == HAlignment.Right) ax = (size.Item1 * 1);
                if (vAlignment == VAlignment.Top) ay = (size.Item2 * 1);
                if (vAlignment == VAlignment.Center) ay = (size.Item2 * 0.5f);

                // Corners are built in local coordinates along v and its perpendicular: Rect[0] is
                // bottom-left, Rect[1] bottom-right, Rect[2] top-right and Rect[3] top-left.
                var pixP = AdjustPoint();
                ptBottomLeft = Util.LocalToGlobal(pixP, v, (-ax, -ay));
                Rect[0] = ptBottomLeft;
                Rect[1] = Util.LocalToGlobal(ptBottomLeft, v, (size.Item1, 0));
                Rect[2] = Util.LocalToGlobal(ptBottomLeft, v, (size.Item1, size.Item2));
                Rect[3] = Util.LocalToGlobal(ptBottomLeft, v, (0, size.Item2));
                validRect = true;
            }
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
            // Text draws only in the text pass, and only when its DrawBitMaskText bit is set in
            // the display text mask.
            if (!param.IsEnableDrawText) return;
            if ((param.ulDispTextMask & DrawBitMaskText) == 0) return;

            // drawText caches the trimmed text and setters clear it to null. A null Text becomes
            // an empty string so the later length checks hold.
            if (drawText == null) drawText = Text == null ? "" : Text.Trim();

            // hWorld is the height in world units and hDot the height in whole dots. A 5 mm height
            // at 4 dots per millimetre gives hWorld 5 and hDot 20; a pixel height of 12 gives hDot
            // 12 and hWorld SizeViewToWorld(12). The uint cast truncates fractions.
            if (hWorld == 0)
            {
                hWorld = HeightType == ESizeType.MM ? (float)Height : (float)Owner.SizeViewToWorld(Height);
                hDot = (HeightType == ESizeType.MM ? (uint)(Height * Owner.ScaleDotPerMilli) : (uint)Height);
            }

            // Only the adjusted anchor is tested, with a 200-pixel margin on each side of the
            // control. A label whose anchor lies farther outside isn't drawn, and its caches
            // aren't rebuilt.
            var ptRenderStart = AdjustPoint();
            // 表示エリアにない場合は何もしない
            if (!(Owner.WorldToViewX(ptRenderStart.Item1) < 0 - 200))
            {
                if (!(Owner.WorldToViewY(ptRenderStart.Item2) < 0 - 200))
                {
                    if (!(Owner.WorldToViewX(ptRenderStart.Item1) > Owner.ActualWidth + 200))
                    {
                        if (!(Owner.WorldToViewY(ptRenderStart.Item2) > Owner.ActualHeight + 200))
                        {
                            // Order matters: SetupFont needs hDot, FlushGeo needs drawText and
                            // hDot, and SetupTextbox needs hWorld and the adjusted anchor.
                            if (TextFont == null) SetupFont(param);

                            if (!validGeo) FlushGeo();

                            if (!validRect) SetupTextbox();

                            if (TextFont != null && validRect)
                            {
                                if (ARGB != 0)
                                {
                                    if (this.brush == null || fInvalidBrush) DoFixBrush(param, false);
                                }
                                if (!param.forceBrush)
                                {
                                    if (this.brush != null) brush = this.brush;
                                    if (fSelecting) brush = param.brushSelecting;
                                    if (fSelected) brush = param.brushSelected;
                                }

                                if (!string.IsNullOrEmpty(drawText) && brush != null && TextFont != null)
                                {
                                    // The rotation matrix gets the anchor's view position as its
                                    // translation, so the dot-space layout from FlushGeo is drawn
                                    // around the anchor on screen.
                                    textMatrix.M31 = (float)Owner.WorldToViewX(ptRenderStart.Item1);
                                    textMatrix.M32 = (float)Owner.WorldToViewY(ptRenderStart.Item2);

                                    // The render target's transform is saved here and restored
                                    // after drawing, so later items are not drawn with this
                                    // label's rotation.
                                    Matrix transW = param.rt.Transform;
                                    param.rt.Transform = textMatrix;
                                    {
                                        // brushBackground is shared; its colour is restored after
                                        // the fill.
                                        SolidColorBrush backgroundBrush = param.brushBackground;
                                        var colorBackground = backgroundBrush.Color;

                                        // 透過するか
                                        if (IsTransparency_)
                                        {
                                            // 背景不要
                                            backgroundBrush.Color = new SharpDX.Mathematics.Interop.RawColor4(backgroundBrush.Color.R, backgroundBrush.Color.G, backgroundBrush.Color.B, 0);
                                        }

                                        // The background rectangle extends 2 dots left, 1 above
                                        // and 1 right of the text box. With IsTransparency set,
                                        // its alpha is 0 and it draws nothing visible.
                                        param.rt.FillRectangle(
                                            new RawRectangleF((float)pLeft - 2, (float)pTop - 1, (float)pLeft + (float)maxWidth + 1, (float)pTop + (float)maxHeight), backgroundBrush);
                                        backgroundBrush.Color = colorBackground;

                                        // DrawText uses the exact text rectangle, without the
                                        // background's margin.
                                        param.rt.DrawText(drawText, TextFont, new RawRectangleF((float)pLeft, (float)pTop, (float)pLeft + (float)maxWidth, (float)pTop + (float)maxHeight), brush);
                                    }

                                    if (++iCount == 1000)
                                    {
                                        iCount = 0;
                                    }
                                    param.rt.Transform = transW;

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 距離を求める
        /// <code>
        /// ヒット点より長方形が左下にある場合 b.Item1 b.Item2
        /// 　　　│                      　　　　　　　│　　　│
        /// 　　　│　　　　長方形        　　　　───┼─┐　│
        /// 　　　│　　　　　　　　      　　　　　　　│　　│　│
        /// 　　　│　　　　　　　　      　　　　　　　└─┘　│
        /// 　　　○　　　　　　　        　　　　　　　ここに合わせる
        /// 　　　※ここからの距離     　　　　　　　　　　　○
        /// </code>
        /// </summary>
        /// <param name="uiSelectMask">選択対象マスク</param>
        /// <param name="uiDrawMask">描画マスク</param>
        /// <param name="ptHit">ヒット位置</param>
        /// <returns></returns>
        public override double Distance(UInt64 uiSelectMask, UInt64 uiDrawMask, (float, float) ptHit)
        {
            // Returns double.MaxValue while Text is blank or the world box hasn't been built, so
            // such a label scores as far as possible.
            var d = double.MaxValue;
            if (!string.IsNullOrWhiteSpace(Text) && validRect)
            {
                // ローカル座標へ座標を変換
                var b = Util.GlobalToLocal(ptBottomLeft, v, ptHit);
                // b is the hit point in box-local coordinates, first along v and then across it.
                // Outside both the box's width and height, the distance is to the nearest corner.
                // Beside one side it is the straight offset to that side, and inside it is 0.
                // Example: size (21, 10) and b = (25, 5) give d = 4.
                if (b.Item1 < 0)
                {
                    if (b.Item2 < 0) d = Math.Sqrt(Util.SqureDistance(Rect[0], ptHit));
                    else if (b.Item2 > size.Item2) d = Math.Sqrt(Util.SqureDistance(Rect[3], ptHit));
                    else d = -b.Item1;
                }
                else if (b.Item1 > size.Item1)
                {
                    if (b.Item2 < 0) d = Math.Sqrt(Util.SqureDistance(Rect[1], ptHit));
                    else if (b.Item2 > size.Item2) d = Math.Sqrt(Util.SqureDistance(Rect[2], ptHit));
                    else d = b.Item1 - size.Item1;
                }
                else
                {
                    if (b.Item2 < 0) d = -b.Item2;
                    else if (b.Item2 > size.Item2) d = b.Item2 - size.Item2;
                    else d = 0;
                }
            }
            return d;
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
            // Before the box is built, the caller's default is returned. Otherwise all four
            // rotated corners must lie within the axis-aligned box.
            if (!validRect) return fDefault;
            foreach (var e in Rect)
            {
                if (e.Item1 < boxP1.Item1) return false;
                if (e.Item1 > boxP2.Item1) return false;
                if (e.Item2 < boxP1.Item2) return false;
                if (e.Item2 > boxP2.Item2) return false;
            }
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
            // Always reports no contact, whatever the box or masks.
            return false;
        }

        /// <summary>
        /// 描画範囲を取得する。
        /// <para>	[注意点]文字アイテムでの『MinMax』は文字列を囲む四角の長方形の範囲(回転を加味する)</para>
        /// </summary>
        public override (bool, float, float, float, float) GetDrawnMinMax(UInt64 ulDispMask)
        {
            // Always returns a false validity flag with zero coordinates, whatever the text or
            // mask.
            bool fValid = false;
            return (fValid, 0, 0, 0, 0);
        }
    }
}
