/*
 * Builds the on-screen figure for a length annotation between two points of a JDT Item and reports
 * its bounding box. Pos[0] and Pos[1] are the measured ends, and Pos[2] sets where the annotation
 * lines sit. UpdateFigure first sorts the two ends into one of three cases: they share an X, they
 * share a Y, or neither. In the third case it derives an angle value and uses it to pick one of
 * six 60-wide bands. The band decides whether the horizontal span, the vertical span or the full
 * S–E length is measured. It also sets where two extension lines, one inner line and one text
 * label go in segment1. Copying, cloning, validity and adjustment mostly pass through to
 * DrawItemBase, with Adjust adding a point snap after the base step.
 */
using CadDrawControl;
using CG;
using jalronix;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecSUNPOSEN;
using System;
using System.Windows;
using System.Windows.Controls;
using xframe;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace GARROLIN.YousoUI {
    /// <summary>
    /// Holds no geometry of its own. Every call to UpdateFigure clears segment IDs 1 and 2 and
    /// rebuilds the lines and text from item.Pos, so nothing from an earlier draw is kept.
    /// </summary>
    public class CadYousoSUNPOSEN : DrawItemBase {

        public static CadYousoSUNPOSEN newItemBase=null;
        /// <summary>
        /// Casts the base jdtItem on each read. A null jdtItem yields null, which UpdateFigure and
        /// GetYousoMinMax test for; a jdtItem of any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public Item item => (Item)jdtItem;

        /// <summary>
        /// Creates a fresh backing Item inside cadYousoDB.jdtData before the base constructor runs.
        /// CreateDefault goes through this path.
        /// </summary>
        public CadYousoSUNPOSEN(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef) { }
        /// <summary>
        /// Wraps an Item that already exists instead of creating one, for example when loading
        /// stored data.
        /// </summary>
        public CadYousoSUNPOSEN(CadYousoDB cadYousoDB, ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef) { }
        /// <summary>
        /// Copy constructor shared by CreateCopy (fClone false, target floor) and Clone (fClone
        /// true, same floor). What fClone changes is decided in DrawItemBase.
        /// </summary>
        public CadYousoSUNPOSEN(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone) { }
        /// <summary>
        /// Adds nothing beyond the first constructor. The result has a new empty Item and no figure
        /// until UpdateFigure is called.
        /// </summary>
        public static CadYousoSUNPOSEN CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef) {
            var obj = new CadYousoSUNPOSEN(cadYousoDB, floorDef);
            return obj;
        }
        /// <summary>
        /// Accepts any non-null floor without looking at the stored points. Even a zero-length item
        /// counts as valid here; UpdateFigure simply draws nothing for it.
        /// </summary>
        public override bool IsValid(FloorDef floor) {
            if(floor == null)
                return false;
            return true;
        }
        /// <summary>
        /// Makes a copy placed on destFloor with fClone false, so it goes through the same
        /// constructor as Clone but with a different flag and floor.
        /// </summary>
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false) {
            return new CadYousoSUNPOSEN(this, destFloor, false);
        }
        /// <summary>
        /// Unlike CreateCopy, keeps the current floorDef and passes fClone true.
        /// </summary>
        public override xframe.XObject Clone() {
            return new CadYousoSUNPOSEN(this, this.floorDef, true);
        }
        /// <summary>
        /// floor変更時端部ならば１周して終端にする。座標をスナップする。
        /// フロアをまたいだ入力時に呼ばれる。
        /// </summary>
        /// <param name="iFloor"></param>
        public override bool Adjust(FloorDef iFloor) {
            // Because of the nesting, PointAdjust runs only after base.Adjust returns true. If
            // either step returns false, the whole call returns false, so a base refusal skips the
            // snap entirely.
            if(base.Adjust(iFloor)) {
                if(PointAdjust())
                    return true; // 移動するとtrue
            }
            return false;
        }
        /// <summary>
        /// Returns exactly what the base check returns; this override adds no further condition.
        /// </summary>
        public override bool IsValidPosition(FloorDef iFloor) {
            if(base.IsValidPosition(iFloor)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the figure in fixed order: segment cleanup, selection mask, case split (iFlug),
        /// band choice for the diagonal case, extension line ID 1, inner line ID 2, end line ID 3,
        /// the text, and finally UpdateFigureScale. Every later block reuses iFlug,
        /// nagasaHantenKaku and the nagasaLev offsets from the early part. Changing a band boundary
        /// therefore has to be done the same way in all four switch blocks.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control) {

            // 固有属性無し
            drawSegment_.ARGB = Common.ColorSUNPOSEN;
            // Old shapes are removed before the null and zero-length checks, so an item that has
            // become empty or degenerate shows no stale lines or text.
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if(item == null)
                return;

            // The mask starts from the _ALL bits and gains exactly one axis bit. This split uses
            // IsXAxis/IsYAxis on the stored positions and is separate from the 0.001 coordinate
            // test further down, so the two classifications are not tied to each other.
            UInt64 sel = Common.BitMaskSet(0uL, EBitSelect._ALL);
            if(ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1])) {
                //水平軸モード中は水平線のみ選択可能
                Common.BitMaskSet(ref sel, EBitAxis.AxisX);
            }
            else if(ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1])) {
                //垂直軸モード中は垂直線のみ選択可能
                Common.BitMaskSet(ref sel, EBitAxis.AxisY);
            }
            else {
                //任意線モード中は垂直/水平線以外選択可能  
                Common.BitMaskSet(ref sel, EBitAxis.AxisDiagonal);
            }
            // The same mask is used for drawing and for selection, so the axis mode controls both
            // at once.
            drawSegment_.SelectBitMask = drawSegment_.DrawBitMask = sel;

            // All lines and the text go into segment1 (ID 1). Segment2 (ID 2) is created right
            // after and marked not selectable.
            var segment1 = Common.CreateFigSegment(control, drawSegment, 1);
            var segment2 = Common.CreateFigSegment(control, drawSegment, 2);
            segment2.IsSelectable = false;

            // The three points read with the IsDimMode固定 flag drive all geometry below: case
            // choice, offsets, angle value and line positions.
            var posS_ = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            var posE_ = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            var posC_ = item.Pos[2].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);

            // These ends, read with the IsDimMode可変 flag, are used only to build posSS/posEE for
            // the length shown when that flag is false. They are never swapped.
            var posS = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode可変);
            var posE = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode可変);

            // If the two ends coincide there is nothing to measure. The method returns with the
            // segments already cleared and without calling UpdateFigureScale.
            if(Util.IsSame(posS_, posE_)) {
                return;
            }

            // Each nagasaLev value is a signed offset: a coordinate of C minus the same coordinate
            // of S or E. They stay 0 in cases that do not set them. For example, nagasaLev始点 and
            // nagasaLev終点 remain 0 when iFlug is 1.
            float nagasaLev寸 = 0;
            float nagasaLev始点 = 0;
            float nagasaLev終点 = 0;
            float nagasaLev角度１ = 0;
            float nagasaLev角度２ = 0;

            // iFlug records the case: 0 when S and E share X within 0.001, 1 when they share Y, 2
            // otherwise. All later switches branch on it.
            int iFlug = 0;
            double nagasaHantenKaku = 0;

            // Shared-X case, where the offsets are along X toward C. Example: S=(0,0), E=(0,5),
            // C=(3,2) gives nagasaLev寸 = nagasaLev始点 = nagasaLev終点 = 3.
            if(Math.Abs(posS_.X - posE_.X) < 0.001) {
                nagasaLev寸 = 0 - (posE_.X - posC_.X);
                nagasaLev始点 = 0 - (posS_.X - posC_.X);
                nagasaLev終点 = 0 - (posE_.X - posC_.X);
                iFlug = 0;


            }
            else if(Math.Abs(posS_.Y - posE_.Y) < 0.001) {
                // Shared-Y case, where the offsets are along Y toward C. Example: S=(0,0),
                // E=(4,0), C=(2,-3) gives nagasaLev寸 = nagasaLev角度１ = nagasaLev角度２ = -3.
                nagasaLev寸 = 0 - (posE_.Y - posC_.Y);
                nagasaLev角度１ = 0 - (posS_.Y - posC_.Y);
                nagasaLev角度２ = 0 - (posE_.Y - posC_.Y);
                iFlug = 1;

            }
            else {
                // After this swap S is the end with the smaller X, so every later "S" branch
                // refers to the left end. Only the 固定 points are swapped; posS/posE keep their
                // stored order.
                if(posS_.X > posE_.X) {
                    var swap = posE_;
                    posE_ = posS_;
                    posS_ = swap;
                }
                // In this case nagasaLev寸 equals nagasaLev始点, and all four X/Y offsets are filled
                // because the bands use both axes.
                nagasaLev寸 = 0 - (posS_.X - posC_.X);
                nagasaLev始点 = 0 - (posS_.X - posC_.X);
                nagasaLev終点 = 0 - (posE_.X - posC_.X);
                nagasaLev角度１ = 0 - (posS_.Y - posC_.Y);
                nagasaLev角度２ = 0 - (posE_.Y - posC_.Y);
                iFlug = 2;
                // Coordinates are multiplied by 1000000 before the G2 calls here and in the band
                // blocks below, and later results are multiplied by 0.000001 to return to drawing
                // units.
                V2D vec_ = G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                  G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000));
                // vecCenter_ is G2.ppv from the G2.ppm result of S and E to C. Together with vec_,
                // it feeds G2.radvv for the band value.
                V2D vecCenter_ =
                    G2.ppv(G2.ppm(G2.xy(((float)posS_.X * 1000000), ((float)posS_.Y * 1000000)),
                                  G2.xy(((float)posE_.X * 1000000), ((float)posE_.Y * 1000000))),
                           G2.xy(((float)posC_.X * 1000000), ((float)posC_.Y * 1000000)));
                // Only case 2 sets nagasaHantenKaku. Cases 0 and 1 leave it at 0 and no switch
                // reads it there.
                nagasaHantenKaku = 360 - G2.rad2deg(G2.radvv(vecCenter_, vec_)); //3時起点反時計回り。
            }
            // The measured span starts as the full S–E pair. Case 2 may replace the start with a
            // corner point so that only one axis component is measured.
            var posSL = posS_;
            var posEL = posE_;
            var posSS = posS;
            var posEE = posE;

            switch(iFlug) {
                case 0:

                    break;
                case 1:

                    break;
                case 2:
                    // Bands when E has the larger Y: up to 60 measures horizontally, up to 120
                    // keeps the full length, up to 180 vertically, up to 240 horizontally, up to
                    // 300 full, and above 300 vertically. The other Y order uses the mirrored
                    // table below.
                    if(posS_.Y < posE_.Y) {
                        if(nagasaHantenKaku <= 60) {
                            // Example: S=(0,0), E=(4,3) with a band value of 50 gives posSL=(0,3).
                            // The span (0,3)–(4,3) then measures the horizontal 4.
                            posSL = (posS_.X, posE_.Y);
                            posSS = (posS.X, posE.Y);
                        }
                        else if(nagasaHantenKaku <= 120) {
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // The corner (E.X, S.Y) puts the start straight below or above E, so
                            // the span measures only the vertical difference, 3 in the example
                            // above.
                            posSL = (posE_.X, posS_.Y);
                            posSS = (posE.X, posS.Y);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            posSL = (posS_.X, posE_.Y);
                            posSS = (posS.X, posE.Y);
                        }
                        else if(nagasaHantenKaku <= 300) {
                        }
                        else { posSL = (posE_.X, posS_.Y); posSS = (posE.X, posS.Y); }
                    }
                    else {
                        // When E's Y is not larger than S's, the choices for each band swap: up to
                        // 60 and above 240 up to 300 follow the vertical or horizontal opposite of
                        // the table above.
                        if(nagasaHantenKaku <= 60) {
                            posSL = (posE_.X, posS_.Y);
                            posSS = (posE.X, posS.Y);

                        }
                        else if(nagasaHantenKaku <= 120) {
                        }
                        else if(nagasaHantenKaku <= 180) {
                            posSL = (posS_.X, posE_.Y);
                            posSS = (posS.X, posE.Y);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            posSL = (posE_.X, posS_.Y);
                            posSS = (posE.X, posS.Y);
                        }
                        else if(nagasaHantenKaku <= 300) {
                        }
                        else { posSL = (posS_.X, posE_.Y); posSS = (posS.X, posE.Y); }

                    }

                    break;
            }

            // The direction and Item2 value come from the measured span (posSL to posEL), not
            // always from S–E. So for an axis-only band, the text and PixelLever follow that axis.
            var vec1vec2 = Util.NormalVL(posSL, posEL);

            // 回転キョ (0.2) shifts lines in the full-length bands sideways. 移行キョ (0.1) pulls the
            // inner line and some text anchors back from C's offset.
            var 回転キョ = 0.2f;
            var 移行キョ = 0.1f;

            // 延長線

            #region 外枠線
            var line = control.CreateLine(); segment1.AddItem(line); line.ID = 1;
            // Every line and the text share this PixelLever, so their pixel offsets are applied
            // relative to the same direction.
            line.PixelLever = vec1vec2.Item1;

            // 水平線は上に
            switch(iFlug) {
                case 0:

                    // Example for case 0 with S=(0,0) and nagasaLev終点=3: the line runs from (0,0)
                    // to (3,0), and the pixel offset is -10 because the offset is not negative.
                    line.P1 = posS_;
                    line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev終点, posS_.Y);

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev終点 < 0 ? 10 : -10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev終点 < 0 ? 10 : -10);
                    break;
                case 1:
                    // Vertical extension from S to C's Y. With S=(0,0) and nagasaLev寸=-3 it runs
                    // to (0,-3), and the pixel offset flips to -10 for the negative offset.
                    line.P1 = posS_;
                    line.P2 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev寸);

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    break;
                case 2:
                    if(posS_.Y < posE_.Y) {
                        // Horizontal-measure band: a vertical extension from S up or down to C's
                        // Y, since S.Y plus nagasaLev角度１ equals C.Y.
                        if(nagasaHantenKaku <= 60) {
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev角度１);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 120) {
                            // kukan is the G2.cw result for the S–E vector, and len is the G2.ppd
                            // result for S and C. CC is the G2.pvt point from S along the inverted
                            // kukan by len, scaled back down.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000), G2.inv(kukan), len);

                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            // Both ends get the same (-0.2, +0.2) shift, so the line keeps its
                            // direction and only moves sideways. The pixel offsets are zeroed
                            // because the shift is already in drawing units.
                            line.P1 = (posS_.X - 回転キョ, posS_.Y + 回転キョ);
                            line.P2 = (CC.Item1 - 回転キョ, CC.Item2 + 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // Vertical-measure band: a horizontal extension from S to C's X, with
                            // the pixel offset on the +10 side.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点, posS_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // Same geometry as the up-to-60 band, but the pixel offset is -10,
                            // which moves the line to the opposite side.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev角度１);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            // Uses kukan without G2.inv and the opposite (+0.2, -0.2) shift
                            // compared with the 60–120 band.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000), kukan, len);

                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = (posS_.X + 回転キョ, posS_.Y - 回転キョ);
                            line.P2 = (CC.Item1 + 回転キョ, CC.Item2 - 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // Above 300 a horizontal extension to C's X is drawn, like the 120–180
                            // band, with the pixel offset on the -10 side.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点, posS_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    else {
                        if(nagasaHantenKaku <= 60) {
                            // For this Y order, up to 60 measures vertically, so the extension
                            // from S is horizontal toward C's X.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点, posS_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);

                        }
                        else if(nagasaHantenKaku <= 120) {
                            // Same G2 steps as the other 60–120 band, but the sideways shift is
                            // (+0.2, +0.2) for this Y order.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000), G2.inv(kukan), len);

                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = (posS_.X + 回転キョ, posS_.Y + 回転キョ);
                            line.P2 = (CC.Item1 + 回転キョ, CC.Item2 + 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // A vertical extension from S to C's Y, for the horizontal-measure
                            // band in this Y order.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev角度１);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // A horizontal extension to C's X with pixel offset -10, for the
                            // vertical-measure band.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点, posS_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            // This 240–300 band uses the uninverted kukan with a (-0.2, -0.2)
                            // shift.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000), kukan, len);

                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = (posS_.X - 回転キョ, posS_.Y - 回転キョ);
                            line.P2 = (CC.Item1 - 回転キョ, CC.Item2 - 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // Above 300 here measures horizontally, so the extension from S runs
                            // vertically to C's Y.
                            line.P1 = posS_;
                            line.P2 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev角度１);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    break;
            }
            #endregion
            #region 枠内線
            // The inner line lies 移行キョ short of C's offset. Its ends sit on the two extension
            // lines but not quite at their tips.
            line = control.CreateLine(); segment1.AddItem(line); line.ID = 2;
            line.PixelLever = vec1vec2.Item1;
            switch(iFlug) {
                case 0:

                    // Example: S=(0,0), E=(0,5), nagasaLev寸=3 gives x = 3 - 0.1 = 2.9, so the line
                    // runs (2.9,0)–(2.9,5). With nagasaLev寸=-3 the sign flips and x = -2.9.
                    line.P1 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev寸 - 移行キョ * (nagasaLev寸 < 0 ? -1 : 1), posS_.Y);
                    line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev寸 - 移行キョ * (nagasaLev寸 < 0 ? -1 : 1), posE_.Y);

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? 10 : -10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? 10 : -10);
                    break;
                case 1:
                    // Example: S=(0,0), E=(4,0), nagasaLev寸=-3 gives y = -3 + 0.1 = -2.9, so the
                    // line runs (0,-2.9)–(4,-2.9).
                    line.P1 = new ValueTuple<float, float>(posS_.X, posS_.Y + (float)nagasaLev寸 - 移行キョ * (nagasaLev寸 < 0 ? -1 : 1));
                    line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev寸 - 移行キョ * (nagasaLev寸 < 0 ? -1 : 1));

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    break;
                case 2:
                    if(posS_.Y < posE_.Y) {
                        if(nagasaHantenKaku <= 60) {
                            // E.Y plus nagasaLev角度２ equals C.Y, so this horizontal line runs from
                            // S's X to E's X at C's Y, pulled back 0.1.
                            line.P1 = new ValueTuple<float, float>(posS_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 120) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            var cyouten = G2.pvt(G2.xy(((posS_.X - 回転キョ) * 1000000), ((posS_.Y + 回転キョ) * 1000000)),
                                                 G2.inv(kukan), len - 移行キョ * 1000000
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            var cyouten2 = G2.pvt(G2.xy(((posE_.X - 回転キョ) * 1000000), ((posE_.Y + 回転キョ) * 1000000)),
                                                 G2.inv(kukan), len - 移行キョ * 1000000
                                                  );
                            var CC2 = ((float)cyouten2.X * 0.000001f, (float)cyouten2.Y * 0.000001f);

                            line.P1 = new ValueTuple<float, float>(CC.Item1, CC.Item2);
                            line.P2 = new ValueTuple<float, float>(CC2.Item1, CC2.Item2);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);

                        }
                        else if(nagasaHantenKaku <= 180) {
                            // Vertical line at C's X less 0.1, spanning S's Y to E's Y, for the
                            // vertical-measure band.
                            line.P1 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posS_.Y);
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // Same horizontal placement as the up-to-60 band, with the pixel
                            // offset on the -10 side.
                            line.P1 = new ValueTuple<float, float>(posS_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            // Matches the 240–300 extension lines: (+0.2, -0.2) shift, uninverted
                            // kukan, and distance shortened by the scaled 移行キョ.
                            var cyouten = G2.pvt(G2.xy(((posS_.X + 回転キョ) * 1000000), ((posS_.Y - 回転キョ) * 1000000)),
                                                 kukan, len - 移行キョ * 1000000
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            var cyouten2 = G2.pvt(G2.xy(((posE_.X + 回転キョ) * 1000000), ((posE_.Y - 回転キョ) * 1000000)),
                                                 kukan, len - 移行キョ * 1000000
                                                  );
                            var CC2 = ((float)cyouten2.X * 0.000001f, (float)cyouten2.Y * 0.000001f);

                            line.P1 = new ValueTuple<float, float>(CC.Item1, CC.Item2);
                            line.P2 = new ValueTuple<float, float>(CC2.Item1, CC2.Item2);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // Same vertical placement as the 120–180 band, with the pixel offset
                            // on the -10 side.
                            line.P1 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posS_.Y);
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    else {
                        if(nagasaHantenKaku <= 60) {
                            // For this Y order, up to 60 draws a vertical inner line at C's X,
                            // matching its horizontal extension lines.
                            line.P1 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posS_.Y);
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);

                        }
                        else if(nagasaHantenKaku <= 120) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            var cyouten = G2.pvt(G2.xy(((posS_.X + 回転キョ) * 1000000), ((posS_.Y + 回転キョ) * 1000000)),
                                                 G2.inv(kukan), len - 移行キョ * 1000000
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            var cyouten2 = G2.pvt(G2.xy(((posE_.X + 回転キョ) * 1000000), ((posE_.Y + 回転キョ) * 1000000)),
                                                 G2.inv(kukan), len - 移行キョ * 1000000
                                                  );
                            var CC2 = ((float)cyouten2.X * 0.000001f, (float)cyouten2.Y * 0.000001f);

                            line.P1 = new ValueTuple<float, float>(CC.Item1, CC.Item2);
                            line.P2 = new ValueTuple<float, float>(CC2.Item1, CC2.Item2);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // A horizontal inner line at C's Y, for the horizontal-measure band of
                            // this Y order.
                            line.P1 = new ValueTuple<float, float>(posS_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // A vertical inner line at C's X with the pixel offset on the -10
                            // side.
                            line.P1 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posS_.Y);
                            line.P2 = new ValueTuple<float, float>(posS_.X + (float)nagasaLev始点 - 移行キョ * (nagasaLev始点 < 0 ? -1 : 1), posE_.Y);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            // A (-0.2, -0.2) shift with the uninverted kukan, matching this band's
                            // extension lines.
                            var cyouten = G2.pvt(G2.xy(((posS_.X - 回転キョ) * 1000000), ((posS_.Y - 回転キョ) * 1000000)),
                                                 kukan, len - 移行キョ * 1000000
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            var cyouten2 = G2.pvt(G2.xy(((posE_.X - 回転キョ) * 1000000), ((posE_.Y - 回転キョ) * 1000000)),
                                                 kukan, len - 移行キョ * 1000000
                                                  );
                            var CC2 = ((float)cyouten2.X * 0.000001f, (float)cyouten2.Y * 0.000001f);

                            line.P1 = new ValueTuple<float, float>(CC.Item1, CC.Item2);
                            line.P2 = new ValueTuple<float, float>(CC2.Item1, CC2.Item2);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // A horizontal inner line at C's Y, for the above-300 band of this Y
                            // order.
                            line.P1 = new ValueTuple<float, float>(posS_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２ - 移行キョ * (nagasaLev角度２ < 0 ? -1 : 1));

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    break;
            }
            #endregion

            // 終了縦線
            line = control.CreateLine(); segment1.AddItem(line); line.ID = 3;
            line.PixelLever = vec1vec2.Item1;
            switch(iFlug) {
                case 0:
                    // Example: E=(0,5) with nagasaLev終点=3 gives a line from (0,5) to (3,5).
                    line.P1 = posE_;
                    line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev終点, posE_.Y);

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev終点 < 0 ? 10 : -10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev終点 < 0 ? 10 : -10);
                    break;
                case 1:
                    // Uses nagasaLev寸, which in case 1 equals the E-based Y offset, so the line
                    // runs from E to C's Y.
                    line.P1 = posE_;
                    line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev寸);

                    line.PixelOffset1 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    line.PixelOffset2 = new ValueTuple<float, float>(0, nagasaLev寸 < 0 ? -10 : 10);
                    break;
                case 2:
                    if(posS_.Y < posE_.Y) {
                        if(nagasaHantenKaku <= 60) {
                            // A vertical line from E to C's Y, pairing with the vertical extension
                            // from S in this band.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 120) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            // The G2.pvt start is E rather than S. kukan and len are still
                            // computed from S, so both lines have the same length and direction.
                            var cyouten = G2.pvt(G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000),
                                                   G2.inv(kukan), len
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = new ValueTuple<float, float>(posE_.X - 回転キョ, posE_.Y + 回転キョ);
                            line.P2 = new ValueTuple<float, float>(CC.Item1 - 回転キョ, CC.Item2 + 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // A horizontal line from E to C's X, for the vertical-measure band.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev終点, posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // A vertical line from E to C's Y with the pixel offset on the -10
                            // side.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            // The 240–300 end line uses the uninverted kukan from E and a (+0.2,
                            // -0.2) shift, like its extension line.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            var cyouten = G2.pvt(G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000),
                                                   kukan, len
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = new ValueTuple<float, float>(posE_.X + 回転キョ, posE_.Y - 回転キョ);
                            line.P2 = new ValueTuple<float, float>(CC.Item1 + 回転キョ, CC.Item2 - 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // Above 300 a horizontal line is drawn from E to C's X with pixel
                            // offset -10.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev終点, posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    else {
                        if(nagasaHantenKaku <= 60) {
                            // A horizontal line from E to C's X, for the vertical-measure band of
                            // this Y order.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev終点, posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);

                        }
                        else if(nagasaHantenKaku <= 120) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            var cyouten = G2.pvt(G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000),
                                                   G2.inv(kukan), len + 回転キョ
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = new ValueTuple<float, float>(posE_.X + 回転キョ, posE_.Y + 回転キョ);
                            line.P2 = new ValueTuple<float, float>(CC.Item1 + 回転キョ, CC.Item2 + 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // A vertical line from E to C's Y, for the horizontal-measure band of
                            // this Y order.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, 10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 10);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // A horizontal line from E to C's X with the pixel offset on the -10
                            // side.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X + (float)nagasaLev終点, posE_.Y);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));

                            var cyouten = G2.pvt(G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000),
                                                   kukan, len
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);
                            line.P1 = new ValueTuple<float, float>(posE_.X - 回転キョ, posE_.Y - 回転キョ);
                            line.P2 = new ValueTuple<float, float>(CC.Item1 - 回転キョ, CC.Item2 - 回転キョ);
                            line.PixelOffset1 = new ValueTuple<float, float>(0, 0);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // A vertical line from E to C's Y, for the above-300 band of this Y
                            // order.
                            line.P1 = posE_;
                            line.P2 = new ValueTuple<float, float>(posE_.X, posE_.Y + (float)nagasaLev角度２);

                            line.PixelOffset1 = new ValueTuple<float, float>(0, -10);
                            line.PixelOffset2 = new ValueTuple<float, float>(0, -10);
                        }
                    }
                    break;
            }

            // The text uses the same colour and PixelLever as the lines, and ID 1 within segment1.
            var text = control.CreateText(); segment1.AddItem(text); text.ID = 1;
            text.ARGB = Common.ColorSUNPOSEN;
            text.PixelLever = vec1vec2.Item1;
            #region 寸法を調べる場所。余白のこともあるので要注意。
            // The shown value is length times 1000, rounded to 0.1 with halves rounded away from
            // zero. For example, a length of 1.23456 becomes 12345.6, then 12346, then about
            // 1234.6. A true flag measures posSL/posEL, which are built from the 固定 points; a
            // false flag measures posSS/posEE.
            if(cadYousoDB.cadEnv.IsDimMode可変) {
                text.Text = (Math.Round(Util.Length(posSL, posEL) * 10000, MidpointRounding.AwayFromZero) * 0.1).ToString();
            }
            else {
                text.Text = (Math.Round(Util.Length(posSS, posEE) * 10000, MidpointRounding.AwayFromZero) * 0.1).ToString();
            }
            #endregion
            // The text height is given in pixels from TextSizeCad, so the label keeps its screen
            // size when zooming.
            text.HeightType = ESizeType.Pixel;
            text.Height = cadYousoDB.cadEnv.TextSizeCad;
            text.hAlignment = HAlignment.Center;
            switch(iFlug) {
                case 0:
                    text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                    text.vAlignment = VAlignment.Bottom;
                    // Example: S.X=0 with nagasaLev寸=3 gives an anchor x of 3.01, and with -3
                    // gives -3.1. LocalToGlobal then moves the anchor by half of Item2 along the
                    // span direction.
                    text.P = Util.LocalToGlobal((posS_.X + (float)nagasaLev寸 + (nagasaLev寸 < 0 ? -移行キョ : +0.01f), posS_.Y), vec1vec2.Item1,
                                              (vec1vec2.Item2 * 0.5f, 0));
                    text.PixelOffset = new ValueTuple<float, float>(0, 0);
                    break;
                case 1:
                    text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                    text.vAlignment = VAlignment.Bottom;
                    // In case 1 the small and large nudges are the other way round: a negative
                    // offset adds 0.01, a non-negative one adds 移行キョ.
                    text.P = Util.LocalToGlobal((posS_.X, posS_.Y + (float)nagasaLev寸 + (nagasaLev寸 < 0 ? +0.01f : 移行キョ)), vec1vec2.Item1,
                                              (vec1vec2.Item2 * 0.5f, 0));
                    text.PixelOffset = new ValueTuple<float, float>(0, 0);
                    break;
                case 2:
                    if(posS_.Y < posE_.Y) {
                        if(nagasaHantenKaku <= 60) {
                            // The text follows the span direction and sits near C's Y, with the
                            // same 0.01 or 0.1 nudge as in case 1.
                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X, posS_.Y + (float)nagasaLev角度１ + (nagasaLev角度１ < 0 ? +0.01f : 移行キョ)), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 120) {
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                G2.inv(kukan), len
                                 );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            // In the 60–120 band the anchor is moved 0.4 off the normal point, and
                            // bottom alignment places the text clear of the line.
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((CC.Item1 - 0.4f, CC.Item2 + 0.4f), vec1vec2.Item1,
                                                     (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);

                        }
                        else if(nagasaHantenKaku <= 180) {
                            // In the vertical-measure bands the angle comes from (0,1) instead of
                            // the span direction. The anchor sits at C's X, nudged like case 0.
                            text.AngleRad = (float)Util.AngleRad(new ValueTuple<float, float>(0, 1));
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X + (float)nagasaLev始点 + (nagasaLev始点 < 0 ? -移行キョ : +0.01f), posS_.Y), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // Same anchor rule as the up-to-60 band, at C's Y.
                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X, posS_.Y + (float)nagasaLev角度１ + (nagasaLev角度１ < 0 ? +0.01f : 移行キョ)), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            // These recompute the CC point used by this band's lines; the anchor
                            // is then offset by (+0.1, -0.1).
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));

                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                 kukan, len
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);


                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((CC.Item1 + 0.1f, CC.Item2 - 0.1f), vec1vec2.Item1,
                                                                 (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // Above 300 here measures vertically, so the angle again comes from
                            // (0,1), with the anchor at C's X.
                            text.AngleRad = (float)Util.AngleRad(new ValueTuple<float, float>(0, 1));
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X + (float)nagasaLev始点 + (nagasaLev始点 < 0 ? -移行キョ : +0.01f), posS_.Y), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                    }
                    else {
                        if(nagasaHantenKaku <= 60) {
                            // For this Y order, up to 60 measures vertically, so the angle comes
                            // from (0,1) and the anchor sits at C's X.
                            text.AngleRad = (float)Util.AngleRad(new ValueTuple<float, float>(0, 1));
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X + (float)nagasaLev始点 + (nagasaLev始点 < 0 ? -移行キョ : +0.01f), posS_.Y), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);

                        }
                        else if(nagasaHantenKaku <= 120) {
                            // Recomputes the CC point of this band's lines; the anchor is then
                            // offset by (+0.4, +0.4) from it.
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));
                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                G2.inv(kukan), len
                                 );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);

                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((CC.Item1 + 0.4f, CC.Item2 + 0.4f), vec1vec2.Item1,
                                                     (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 180) {
                            // The horizontal-measure band of this Y order keeps the span-direction
                            // angle, with the anchor at C's Y.
                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X, posS_.Y + (float)nagasaLev角度１ + (nagasaLev角度１ < 0 ? +0.01f : 移行キョ)), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 240) {
                            // The vertical-measure band uses the (0,1) angle, with the anchor at
                            // C's X.
                            text.AngleRad = (float)Util.AngleRad(new ValueTuple<float, float>(0, 1));
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X + (float)nagasaLev始点 + (nagasaLev始点 < 0 ? -移行キョ : +0.01f), posS_.Y), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else if(nagasaHantenKaku <= 300) {
                            // The 240–300 band recomputes CC with the uninverted kukan and offsets
                            // the anchor by (-0.1, -0.1).
                            var kukan = G2.cw(G2.ppv(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posE_.X * 1000000, (float)posE_.Y * 1000000)));

                            var len = G2.ppd(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                                                   G2.xy((float)posC_.X * 1000000, (float)posC_.Y * 1000000));
                            var cyouten = G2.pvt(G2.xy((float)posS_.X * 1000000, (float)posS_.Y * 1000000),
                                                 kukan, len
                                                  );
                            var CC = ((float)cyouten.X * 0.000001f, (float)cyouten.Y * 0.000001f);


                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((CC.Item1 - 0.1f, CC.Item2 - 0.1f), vec1vec2.Item1,
                                                                 (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                        else {
                            // The above-300 band of this Y order measures horizontally, so the
                            // anchor sits at C's Y with the span-direction angle.
                            text.AngleRad = (float)Util.AngleRad(vec1vec2.Item1);
                            text.vAlignment = VAlignment.Bottom;
                            text.P = Util.LocalToGlobal((posS_.X, posS_.Y + (float)nagasaLev角度１ + (nagasaLev角度１ < 0 ? +0.01f : 移行キョ)), vec1vec2.Item1,
                                                      (vec1vec2.Item2 * 0.5f, 0));
                            text.PixelOffset = new ValueTuple<float, float>(0, 0);
                        }
                    }
                    break;
            }

            // Runs only after every line and the text exist, so the scale update covers the
            // finished figure. The early returns above skip it.
            UpdateFigureScale(control);
        }

        /// <summary>
        /// The bounds use only the two ends read with the IsDimMode固定 flag. C and the lines offset
        /// toward it are not included, so a label placed far from the ends can extend beyond this
        /// box.
        /// </summary>
        public override (V2D min, V2D max) GetYousoMinMax() {
            // With no item it returns a box with max below min, so taking min and max against any
            // other box leaves that other box unchanged.
            if(item == null)
                return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

            (float, float) posS = item.Pos[0].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);
            (float, float) posE = item.Pos[1].GetGridPos().GetReal(cadYousoDB.cadEnv.IsDimMode固定);

            // Taking min and max per axis gives the right box whatever the stored order of the
            // ends. Example: (4,1) and (0,3) give min (0,1) and max (4,3).
            var minX = posS.Item1 < posE.Item1 ? posS.Item1 : posE.Item1;
            var minY = posS.Item2 < posE.Item2 ? posS.Item2 : posE.Item2;
            var maxX = posS.Item1 > posE.Item1 ? posS.Item1 : posE.Item1;
            var maxY = posS.Item2 > posE.Item2 ? posS.Item2 : posE.Item2;
            return (new V2D(minX, minY), new V2D(maxX, maxY));
        }
    }

}
