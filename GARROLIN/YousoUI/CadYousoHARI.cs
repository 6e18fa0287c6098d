/*
 * Wraps one beam record from the JDT data as a CAD element: it tells beam kinds apart by masking
 * the kind code, checks which floors a kind may sit on, and clears fields that a kind does not
 * use. It draws the beam as a 2D figure with text labels and as a 3D box with label seals. Every
 * kind test masks 梁種別 with Kn_MASK and compares it with one of the codes in E種別_UI. The variants
 * 36 and 288 keep their end points in reverse order, so Positions and both drawing methods swap or
 * flip those ends. The labels are built from 材種, 梁幅, 梁せい and the end hardware numbers looked up in
 * the data's hardware list.
 */
using CadDrawControl;
using CadDrawControl3D;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecHARI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;
using System.Windows.Media;
using xframe;
using static CadDrawControl3D.IDrawNodeBase;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// CAD element for one beam; the record itself lives in jdtItem and is read through the item
    /// property, so a jdtItem that is not an Item makes that cast throw.
    /// </summary>
    public class CadYousoHARI : DrawItemBase
    {
        /// <summary>
        /// 梁の種別のタイプを定義します
        /// </summary>
        public enum E種別_UI
        {
            //  一般梁
            Kn_HARI = 1,
            //  小梁
            Kn_KOBARI = 2,
            //  跳ね出し梁
            Kn_HaneHARI = 4,
            /// <summary>
            /// Equals Kn_HaneHARI plus Kn_DUMMY (4 + 16); with 36 (4 + 32) it is one of the two
            /// stored variants of the 跳ね出し kind, and 36 marks the swapped end order.
            /// </summary>
            Kn_HaneHARI1 = 20,
            Kn_HaneHARI2 = 36,
            //  丸太
            Kn_MARUTA = 8,
            //  小屋梁
            Kn_DUMMY = 16,
            //  土台
            Kn_Dodai = 32,
            //  べた基礎立上り
            Kn_Beta = 64,
            //  片持ち梁(UI)
            Kn_kataHARI = 256,
            /// <summary>
            /// Equals Kn_kataHARI plus Kn_DUMMY (256 + 16); with 288 (256 + 32) it is one of the
            /// two stored 片持ち variants, and 288 marks the swapped end order.
            /// </summary>
            Kn_kataHARI1 = 272,
            Kn_kataHARI2 = 288,
            //  マスク
            _Kn_MASK = 383,
        }

        //  梁種別のマスク
        private const long Kn_MASK = 383;
        //  梁種別のマスク（べた基礎立上りのビットを除く）
        private const long Kn_MASK_SUB = 319;

        /// <summary>
        /// Template for newly input beams, held once for the whole class.
        /// </summary>
        private static CadYousoHARI newItemBase_;
        public static new CadYousoHARI newItemBase
        {
            get
            {
                return newItemBase_;
            }
            set
            {
                // The stored kind is normalized only when a different object is assigned, so
                // setting the same template again leaves its kind untouched.
                if (newItemBase_ != value)
                {
                    newItemBase_ = value;
                    // The directional variants fold back to their base kind here: 20 and 36 become
                    // 4, and 272 and 288 become 256, so a new beam starts without a stored end
                    // order.
                    if ((newItemBase_.jdtItem as Item).梁種別 == 20) { (newItemBase_.jdtItem as Item).梁種別 = 4; }
                    if ((newItemBase_.jdtItem as Item).梁種別 == 36) { (newItemBase_.jdtItem as Item).梁種別 = 4; }
                    if ((newItemBase_.jdtItem as Item).梁種別 == 272) { (newItemBase_.jdtItem as Item).梁種別 = 256; }
                    if ((newItemBase_.jdtItem as Item).梁種別 == 288) { (newItemBase_.jdtItem as Item).梁種別 = 256; }
                }
            }
        }

        public Item item
        {
            get
            {
                return (Item)jdtItem;
            }
        }

        /// <summary>
        /// Makes a fresh record in the DB's JDT data and marks it as a general beam (kind 1).
        /// </summary>
        public CadYousoHARI(CadYousoDB cadYousoDB, FloorDef floorDef)
            : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
            item.梁種別 = 1;
        }

        public CadYousoHARI(CadYousoDB cadYousoDB, ItemBase jdtItem, FloorDef floorDef)
            : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        /// <summary>
        /// Builds from an existing element; fClone is passed to the base, where Clone sets it to
        /// true and CreateCopy sets it to false.
        /// </summary>
        public CadYousoHARI(DrawItemBase sour, FloorDef floorDef, bool fClone)
            : base(sour, floorDef, fClone)
        {
        }

        public override void Copy(XObject sour)
        {
            base.Copy(sour);
        }

        public static CadYousoHARI CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            return new CadYousoHARI(cadYousoDB, floorDef);
        }

        /// <summary>
        /// 梁-小屋梁の特殊チェックも行います（梁深さ梁幅などをゼロにする）
        /// </summary>
        /// <returns></returns>
        public override bool Validation()
        {
            // The base checks run first, and their failure ends validation before any field is
            // reset.
            if (!base.Validation())
            {
                return false;
            }

            if (Is小梁)
            {
                // This applies only when both grid indices differ between the two ends, that is, a
                // diagonal 小梁; its end hardware numbers are then set to -1.
                if (item.Pos[0].x.idx != item.Pos[1].x.idx && item.Pos[0].y.idx != item.Pos[1].y.idx)
                {
                    //  小梁の金物番号をチェックする
                    item.左端金物番号 = -1;
                    item.右端金物番号 = -1;
                }
            }

            // 土台 and 小屋梁 carry no section, material, hardware or wind-beam data, so all of these
            // fields are zeroed and 耐風梁か is cleared.
            if (Is土台 || Is小屋梁)
            {
                //  土台、小屋梁の時
                item.材種 = 0;
                item.梁幅 = 0;
                item.梁せい = 0;
                item.左端金物番号 = -1;
                item.右端金物番号 = -1;
                item.たわみ種別 = 0;
                //  耐風梁チェックボックス
                item.耐風梁か = false;
                //  耐風梁スパン
                item.耐風梁スパン = 0.0;
                //  耐風梁風圧力負担高さ
                item.耐風梁風圧力負担高さ = 0.0;
                //  耐風梁風力係数
                item.耐風梁風力係数 = 0.0;
                //  耐風梁鉛直等分布荷重
                item.耐風梁鉛直等分布荷重 = 0.0;
            }

            // This also runs right after the block above, because that block clears 耐風梁か; for a 土台
            // the wind coefficient first set to 0.0 ends up as 1.0.
            if (!item.耐風梁か)
            {
                //  耐風梁スパン
                item.耐風梁スパン = 0.0;
                //  耐風梁鉛直等分布荷重
                item.耐風梁鉛直等分布荷重 = 0.0;
                //  耐風梁風力係数
                item.耐風梁風力係数 = 1.0;
                //  耐風梁風圧力負担高さ
                item.耐風梁風圧力負担高さ = 0.0;
            }

            return true;
        }

        /// <summary>
        /// A beam may sit on any floor that is not null and not the foundation floor.
        /// </summary>
        public override bool IsValid(FloorDef floor)
        {
            if (floor == null)
            {
                return false;
            }

            //  基礎階にはない
            if (floor.is基礎)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Picks the placement rule for the beam's own kind; a kind that matches none of the tests,
        /// such as a code with unknown bits, is allowed on any floor.
        /// </summary>
        public override bool IsValidForPaste(FloorDef floorTarget)
        {
            if (Is一般梁)
            {
                return IsValid一般梁(floorTarget);
            }
            else if (Is小梁)
            {
                return IsValid小梁(floorTarget);
            }
            else if (Is丸太)
            {
                return IsValid丸太(floorTarget);
            }
            else if (Isはね出し)
            {
                return IsValidはね出し(floorTarget);
            }
            else if (Is片持ち)
            {
                return IsValid片持ち(floorTarget);
            }
            else if (Is土台)
            {
                return IsValid土台(floorTarget);
            }
            else if (Is小屋梁)
            {
                return IsValid小屋梁(floorTarget);
            }
            else if (Isべた基礎立上り)
            {
                return IsValidべた基礎立上り(floorTarget);
            }

            return true;
        }

        //  設置可能な階が存在するタイプ

        public static bool IsValid一般梁(FloorDef floor)
        {
            return true;
        }

        public static bool IsValid小梁(FloorDef floor)
        {
            return true;
        }

        /// <summary>
        /// 丸太 is not allowed on the bottom floor.
        /// </summary>
        public static bool IsValid丸太(FloorDef floor)
        {
            //  １Fにはない
            return !floor.isBottomFloor;
        }

        /// <summary>
        /// 跳ね出し beams are not allowed on the bottom floor or the roof floor.
        /// </summary>
        public static bool IsValidはね出し(FloorDef floor)
        {
            //  １階と小屋梁にはない
            return (!(floor.isBottomFloor || floor.isRoof));
        }

        public static bool IsValid片持ち(FloorDef floor)
        {
            //  １階と小屋梁にはない
            return (!(floor.isBottomFloor || floor.isRoof));
        }

        /// <summary>
        /// 土台 is allowed only on the bottom floor, 小屋梁 only on the roof floor, and べた基礎立上り only on
        /// the foundation floor.
        /// </summary>
        public static bool IsValid土台(FloorDef floor)
        {
            //  １階以外にはない
            return floor.isBottomFloor;
        }

        public static bool IsValid小屋梁(FloorDef floor)
        {
            //  小屋梁フロアにのみある
            return floor.isRoof;
        }

        public static bool IsValidべた基礎立上り(FloorDef floor)
        {
            //  べた基礎フロアにのみある
            return floor.is基礎;
        }
        /// <summary>
        /// 梁種別の判定
        /// </summary>
        public bool Is一般梁
        {
            // Kind tests mask with Kn_MASK so that bits outside 383 are ignored; for example, a
            // stored 513 gives 513 & 383 = 1 and counts as a general beam.
            get { return (item.梁種別 & Kn_MASK) == 1; }

        }
        public bool Is小梁
        {
            get { return (item.梁種別 & Kn_MASK) == 2; }

        }

        public bool Is丸太
        {
            get { return (item.梁種別 & Kn_MASK) == (8); }
        }

        public bool Isはね出し
        {
            // Each 跳ね出し kind is accepted as the base 4 or as either directional variant 20 or 36.
            get { return (item.梁種別 & Kn_MASK) == (20) || (item.梁種別 & Kn_MASK) == (36) || (item.梁種別 & Kn_MASK) == (4); }
        }

        public bool Is片持ち
        {
            // Each 片持ち kind is accepted as the base 256 or as either directional variant 272 or
            // 288.
            get { return (item.梁種別 & Kn_MASK) == (272) || (item.梁種別 & Kn_MASK) == (288) || (item.梁種別 & Kn_MASK) == (256); }
        }

        public bool Is土台
        {
            get { return (item.梁種別 & Kn_MASK) == (32); }
        }

        public bool Is小屋梁
        {
            // This is an exact match with 16, so 272 and 288 do not count as 小屋梁 even though they
            // contain that bit.
            get { return (item.梁種別 & Kn_MASK) == (16); }
        }

        public bool Isべた基礎立上り
        {
            get { return (item.梁種別 & Kn_MASK) == (64); }
        }


        /// <summary>
        /// Static form of the kind tests for any drawing item; null or a non-beam item returns
        /// false.
        /// </summary>
        public static bool Is一般梁f(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && (b.item.梁種別 & Kn_MASK) == 1;
        }
        public static bool Is小梁f(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && (b.item.梁種別 & Kn_MASK) == 2;
        }

        public static bool Is丸太f(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && (b.item.梁種別 & Kn_MASK) == (8);
        }

        public static bool Isはね出しf(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && ((b.item.梁種別 & Kn_MASK) == (20) || (b.item.梁種別 & Kn_MASK) == (36) || (b.item.梁種別 & Kn_MASK) == (4));
        }

        public static bool Is片持ちf(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && ((b.item.梁種別 & Kn_MASK) == (272) || (b.item.梁種別 & Kn_MASK) == (288) || (b.item.梁種別 & Kn_MASK) == (256));
        }

        public static bool Is土台f(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && (b.item.梁種別 & Kn_MASK) == (32);
        }

        public static bool Is小屋梁f(DrawItemBase a)
        {
            var b = a as CadYousoHARI;
            return b != null && (b.item.梁種別 & Kn_MASK) == (16);
        }

        /// <summary>
        /// 入力時に始点と終点を左右でスワップしていたかどうかのチェック
        /// </summary>
        public bool IsSwapedPoint
        {
            // True for the two variants whose stored ends are reversed relative to the CAD input:
            // 288 (片持ち) and 36 (跳ね出し).
            get { return (item.梁種別 & Kn_MASK) == (288) || (item.梁種別 & Kn_MASK) == (36); }
        }

        /// <summary>
        /// CADの座標と、JDT内部の座標は対応していないかもしれない
        /// </summary>
        public override IList<ItemBase.Position> Positions
        {
            get
            {
                // Swapped variants return the two ends reversed in a new list; other kinds return
                // a copy of Pos in stored order.
                if (IsSwapedPoint) { return new List<ItemBase.Position>() { jdtItem.Pos[1], jdtItem.Pos[0] }; }

                return jdtItem.Pos.ToList();
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        /// <param name="destFloor"></param>
        /// <param name="forPasteInput"></param>
        /// <returns></returns>
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            // The paste copy is built for destFloor with fClone set to false, whatever
            // forPasteInput says.
            return new CadYousoHARI(this, destFloor, false);
        }

        /// <summary>
        /// コピペで複製を作成する
        /// </summary>
        /// <returns></returns>
        public override XObject Clone()
        {
            // The clipboard clone stays on the current floor and passes fClone as true.
            return new CadYousoHARI(this, floorDef, true);
        }

        /// <summary>
        /// 始点終点を調整
        /// </summary>
        /// <param name="iFloor"></param>
        /// <returns></returns>
        public override bool Adjust(FloorDef iFloor)
        {
            // Ends are adjusted only after the base adjustment succeeds.
            if (base.Adjust(iFloor))
            {
                // This groups as (roof floor and raw kind 2) or PointAdjust(), so a 小梁 on the roof
                // floor skips PointAdjust entirely; the kind here is compared unmasked.
                if (iFloor.isRoof && item.梁種別 == 2 || PointAdjust())
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 終点始点がおかしい
        /// </summary>
        /// <param name="iFloor"></param>
        /// <returns></returns>
        public override bool IsValidPosition(FloorDef iFloor)
        {
            if (base.IsValidPosition(iFloor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the 2D figure: clears the old segments, picks one shape per beam kind, then
        /// adds text labels for kinds that show them, unless the beam is diagonal.
        /// </summary>
        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorHARI;
            // Segments with ID 1 (shape) and ID 2 (text) are removed first so that repeated
            // updates do not pile up figures.
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);

            if (item == null)
            {
                return;
            }

            // Starts from the _ALL select bits and adds one axis bit, X, Y or diagonal, which is
            // used for both selection and drawing.
            ulong mask = Common.BitMaskSet(0, EBitSelect._ALL);
            if (ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisX);
            }
            else if (ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisY);
            }
            else
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisDiagonal);
            }

            drawSegment_.SelectBitMask = mask;
            drawSegment_.DrawBitMask = mask;


            // Segment 1 holds the beam shape and segment 2 holds the labels; labels stay
            // unselectable unless the label block below runs.
            CadDrawControl.IDrawItemSegment sZai = Common.CreateFigSegment(control, drawSegment, 1);
            CadDrawControl.IDrawItemSegment sText = Common.CreateFigSegment(control, drawSegment, 2);

            sText.IsSelectable = false;

            // Half-width in pixels of the drawn center band; many shape offsets below are measured
            // from it.
            float pitchH = 5.0f;    //  パース上での見かけの中心線の幅
            (float, float) P1 = GARROLIN.JDT.GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            (float, float) P2 = GARROLIN.JDT.GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // With both ends at the same real position the method returns here, leaving the two
            // new segments empty and skipping UpdateFigureScale.
            if (Util.IsSame(P1, P2))
            {
                return;
            }

            ((float, float), float) VL = Util.NormalVL(P1, P2);
            (float, float) PC = Util.Mul(Util.Add(P1, P2), 0.5);

            // VL.Item1 is the unit direction from P1 to P2 and VL.Item2 is the length; PC is the
            // midpoint.
            if ((item.梁種別 & Kn_MASK) == 2)
            {
                //  小梁
                {   //  小梁

                    drawSegment.Name = E梁種別_JDT.Kn_KOBARI.ToString();

                    CadDrawControl.IDrawItemLine l = control.CreateLine();
                    sZai.AddItem(l);
                    l.ID = 1;
                    l.P1 = P1;
                    l.P2 = P2;
                    // PixelLever sets the axis for the pixel offsets, so each end of the line is
                    // pulled inward along the beam by pitchH pixels.
                    l.PixelLever = VL.Item1;
                    l.PixelOffset1 = (+pitchH, 0);
                    l.PixelOffset2 = (-pitchH, 0);
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 1)
            {
                //  一般梁
                {   //  一般梁

                    drawSegment.Name = E梁種別_JDT.Kn_HARI.ToString();

                    // Drawn as a zero-height rectangle along the beam; its top corners are pushed
                    // 6 pixels sideways and 6 further inward, which gives a trapezoid outline.
                    CadDrawControl.IDrawItemRect r = control.CreateRect();
                    sZai.AddItem(r);
                    r.CenterP = PC;
                    r.XDir = VL.Item1;
                    r.Width = VL.Item2;
                    r.Height = 0;
                    r.PixelOffsetLeftTop = (+pitchH + 6, 6);
                    r.PixelOffsetLeftBottom = (+pitchH, 0);
                    r.PixelOffsetRightTop = (-pitchH - 6, 6);
                    r.PixelOffsetRightBottom = (-pitchH, 0);
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 20 || (item.梁種別 & Kn_MASK) == 36)
            {
                //  跳ね出し梁
                {   //  跳ね出し梁(両入力時)

                    CadDrawControl.IDrawItemLine a1;

                    //  左右
                    int g = 1;
                    // Variant 36 stores its ends reversed, so the points are swapped and the
                    // direction is recomputed, and g flips which side the side marks fall on.
                    if ((item.梁種別 & Kn_MASK) == 36)
                    {
                        g = -1;
                        (float, float) PP = P1;
                        P1 = P2;
                        P2 = PP;
                        VL = Util.NormalVL(P1, P2);
                    }

                    drawSegment.Name = E梁種別_JDT.Kn_HaneHARI.ToString();

                    //  跳ね出し梁（全体）
                    a1 = control.CreateLine();
                    sZai.AddItem(a1);
                    a1.P1 = P1;
                    a1.P2 = P2;
                    a1.PixelLever = VL.Item1;
                    a1.PixelOffset1 = (pitchH, 0);
                    a1.PixelOffset2 = (6, 0);

                    //  跳ね出し梁（手前）
                    a1 = control.CreateLine();
                    sZai.AddItem(a1);
                    a1.P1 = P1;
                    a1.P2 = P2;
                    a1.PixelLever = VL.Item1;
                    a1.PixelOffset1 = (pitchH, 6 * g);
                    a1.PixelOffset2 = (6, 0);

                    //  跳ね出し梁（奥）
                    a1 = control.CreateLine();
                    sZai.AddItem(a1);
                    a1.P1 = P1;
                    a1.P2 = P1;
                    a1.PixelLever = VL.Item1;
                    a1.PixelOffset1 = (pitchH, 6 * g);
                    a1.PixelOffset2 = (pitchH, 0);
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 8)
            {
                //  丸太
                {
                    //  丸太

                    drawSegment.Name = E梁種別_JDT.Kn_MARUTA.ToString();

                    // 丸太 is drawn as the main line plus two lines from each end to a point 30% of
                    // the way from P1, lifted 8 pixels to one side; for a length of 10 that point
                    // lies 3 along the beam.
                    CadDrawControl.IDrawItemLine l = control.CreateLine();
                    sZai.AddItem(l);
                    l.P1 = P1;
                    l.P2 = P2;
                    l.PixelLever = VL.Item1;
                    l.PixelOffset1 = (pitchH, 0);
                    l.PixelOffset2 = (-pitchH, 0);

                    l = control.CreateLine();
                    sZai.AddItem(l);
                    l.P1 = P1;
                    l.P2 = Util.LocalToGlobal(P1, VL.Item1, ((float)(VL.Item2 * 0.3), 0));
                    l.PixelLever = VL.Item1;
                    l.PixelOffset1 = (pitchH, 0);
                    l.PixelOffset2 = (0, 8);

                    l = control.CreateLine();
                    sZai.AddItem(l);
                    l.P1 = P2;
                    l.P2 = Util.LocalToGlobal(P1, VL.Item1, ((float)(VL.Item2 * 0.3), 0));
                    l.PixelLever = VL.Item1;
                    l.PixelOffset1 = (-pitchH, 0);
                    l.PixelOffset2 = (0, 8);
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 32)
            {
                //  土台

                drawSegment_.ARGB = Common.ColorHARI_DODAI;
                {
                    CadDrawControl.IDrawItemRect r = control.CreateRect();
                    sZai.AddItem(r);
                    r.CenterP = PC;
                    r.XDir = VL.Item1;
                    r.Width = VL.Item2;
                    r.Height = 0;
                    r.PixelOffsetLeftTop = (4, +2);
                    r.PixelOffsetLeftBottom = (4, -2);
                    r.PixelOffsetRightTop = (-4, +2);
                    r.PixelOffsetRightBottom = (-4, -2);
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 64)
            {
                //  べた基礎立上り
                drawSegment_.ARGB = Common.ColorBUZAIXべた基礎梁;
                {
                    CadDrawControl.IDrawItemLine l = control.CreateLine();
                    sZai.AddItem(l);
                    l.P1 = P1;
                    l.P2 = P2;
                    l.PixelLever = VL.Item1;
                    l.PixelOffset1 = (-3, 0);
                    l.PixelOffset2 = (+3, 0);
                    l.Thickness = 6;
                    l.ThicknessType = CadDrawControl.ESizeType.Pixel;
                }
            }
            else if ((item.梁種別 & Kn_MASK) == 272 || (item.梁種別 & Kn_MASK) == 288)
            {
                //  片跳ね出し梁
                {   //  片跳ね出し梁

                    //  左右
                    if ((item.梁種別 & Kn_MASK) == 288)
                    {
                        (float, float) PP = P1;
                        P1 = P2;
                        P2 = PP;
                        VL = ((-VL.Item1.Item1, -VL.Item1.Item2), VL.Item2);
                    }

                    drawSegment.Name = E梁種別_JDT.Kn_kataHARI.ToString();

                    //  片跳ね出し梁（下側）
                    CadDrawControl.IDrawItemLine a1 = control.CreateLine();
                    sZai.AddItem(a1);
                    a1.P1 = P1;
                    a1.P2 = P2;
                    a1.PixelLever = VL.Item1;
                    a1.PixelOffset1 = (10, 0);
                    a1.PixelOffset2 = (6, 0);

                    //  片跳ね出し梁（先に）
                    a1 = control.CreateLine();
                    sZai.AddItem(a1);
                    a1.P1 = P1;
                    a1.P2 = P1;
                    a1.PixelLever = VL.Item1;
                    a1.PixelOffset1 = (10, -10);
                    a1.PixelOffset2 = (10, +10);
                }
            }
            else
            {
                //  ダミー小屋梁or想定外
                if ((item.梁種別 & Kn_MASK_SUB) == 16)
                {
                    drawSegment.Name = E梁種別_JDT.Kn_DUMMY.ToString();
                    CadDrawControl.IDrawItemRect r = control.CreateRect();
                    sZai.AddItem(r);
                    r.CenterP = PC;
                    r.XDir = VL.Item1;
                    r.Width = VL.Item2;
                    r.Height = 0;
                    r.PixelOffsetLeftTop = (4, +2);
                    r.PixelOffsetLeftBottom = (4, -2);
                    r.PixelOffsetRightTop = (-4, +2);
                    r.PixelOffsetRightBottom = (-4, -2);
                }
                else
                {
                    // Any other code, including the plain bases 4 and 256 (for example 4 & 319 =
                    // 4), is drawn as a bare line with ID 21 and named by its kind code in four
                    // hex digits, such as "0004".
                    drawSegment.Name = item.梁種別.ToString("X4");
                    CadDrawControl.IDrawItemLine l = control.CreateLine();
                    sZai.AddItem(l);
                    l.ID = 21;
                    l.P1 = P1;
                    l.P2 = P2;
                }
            }

            //  黒いラインで中心線を表示
            if (!ItemBase.Position.Is斜め(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                if ((item.梁種別 & Kn_MASK_SUB) != 16)
                {
                    if ((item.梁種別 & Kn_MASK_SUB) != 32)
                    {
                        if ((item.梁種別 & Kn_MASK) != 64)
                        {
                            // The ends are read again because the kind branches above may have
                            // swapped P1 and P2; the labels always follow the stored order.
                            P1 = GARROLIN.JDT.GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                            P2 = GARROLIN.JDT.GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
                            VL = Util.NormalVL(P1, P2);

                            // Once labels exist the text segment becomes visible in every color
                            // channel and selectable.
                            sText.ARGB = ~0U;
                            sText.IsSelectable = true;

                            {
                                CadDrawControl.IDrawItemText txt = control.CreateText();
                                sText.AddItem(txt);

                                txt.ID = 1;
                                // Each label has its own DrawBitMaskText bit (256 material, 512
                                // width, 1024 depth, 2048 hardware), which lets the label classes
                                // be shown or hidden one by one.
                                txt.DrawBitMaskText = 256;
                                txt.HeightType = CadDrawControl.ESizeType.Pixel;
                                txt.Height = cadYousoDB.cadEnv.TextSizeCad;
                                txt.ARGB = Common.ColorCadText;
                                txt.AngleRad = (float)Util.AngleRad(VL.Item1);
                                txt.hAlignment = CadDrawControl.HAlignment.Center;
                                txt.vAlignment = CadDrawControl.VAlignment.Bottom;

                                // Material label: 0 shows "A", 1 to 9 show the digit, 10 and above
                                // show letters from 'A' (10 gives "A", 12 gives "C"), and negative
                                // values keep "X".
                                txt.Text = "X";
                                // Placed at the middle of the beam, 6 pixels off the line, with
                                // its baseline along the beam angle.
                                txt.P = Util.LocalToGlobal(P1, VL.Item1, ((float)(VL.Item2 * 0.5f), 0)); ;
                                txt.PixelLever = VL.Item1;
                                txt.PixelOffset = (0, 6);
                                if (item.材種 == 0)
                                {
                                    txt.Text = "A";
                                }
                                else if (item.材種 >= 1 && item.材種 <= 9)
                                {
                                    txt.Text = item.材種.ToString();
                                }
                                else if (item.材種 >= 10)
                                {
                                    txt.Text = ((char)('A' + (item.材種 - 10))).ToString();
                                }
                            }

                            {
                                CadDrawControl.IDrawItemText txt = control.CreateText();
                                sText.AddItem(txt);

                                txt.ID = 2;
                                txt.DrawBitMaskText = 512;
                                txt.HeightType = CadDrawControl.ESizeType.Pixel;
                                txt.Height = cadYousoDB.cadEnv.TextSizeCad;
                                txt.ARGB = Common.ColorCadText;
                                txt.AngleRad = (float)Util.AngleRad(VL.Item1);
                                txt.hAlignment = CadDrawControl.HAlignment.Center;
                                txt.vAlignment = CadDrawControl.VAlignment.Bottom;
                                txt.P = Util.LocalToGlobal(P1, VL.Item1, ((float)(VL.Item2 * 0.5f), 0)); ;
                                txt.PixelLever = VL.Item1;
                                txt.PixelOffset = (0, 6);
                                // The width is shown in tenths with at most one decimal: 120 gives
                                // "12" and 105 gives "10.5"; zero shows "A".
                                txt.Text = (item.梁幅 == 0) ? ("A") : ((item.梁幅 / 10f).ToString("0.#"));
                            }

                            {
                                CadDrawControl.IDrawItemText txt = control.CreateText();
                                sText.AddItem(txt);

                                txt.ID = 3;
                                txt.DrawBitMaskText = 1024;
                                txt.HeightType = CadDrawControl.ESizeType.Pixel;
                                txt.Height = cadYousoDB.cadEnv.TextSizeCad;
                                txt.ARGB = Common.ColorCadText;
                                txt.AngleRad = (float)Util.AngleRad(VL.Item1);
                                txt.hAlignment = CadDrawControl.HAlignment.Center;
                                txt.vAlignment = CadDrawControl.VAlignment.Bottom;
                                txt.P = Util.LocalToGlobal(P1, VL.Item1, ((float)(VL.Item2 * 0.5f), 0)); ;
                                txt.PixelLever = VL.Item1;
                                txt.PixelOffset = (0, 6);
                                txt.Text = (item.梁せい == 0) ? ("A") : ((item.梁せい / 10f).ToString("0.#"));
                                // For 丸太 the depth label repeats the width, since a log has only
                                // one size.
                                if ((item.梁種別 & Kn_MASK) == 8)
                                {
                                    txt.Text = (item.梁幅 == 0) ? ("A") : ((item.梁幅 / 10f).ToString("0.#"));
                                }
                            }

                            IEnumerable<Tuple<int, string, string>> list = cadYousoDB.jdtData.梁金物s();
                            {
                                // A hardware number of -2 draws no end label at all; any other
                                // number that is missing from the list, such as the -1 set by
                                // Validation, draws an empty label.
                                if (item.左端金物番号 != -2)
                                {
                                    CadDrawControl.IDrawItemText txt = control.CreateText();
                                    sText.AddItem(txt);

                                    txt.ID = 4;
                                    txt.DrawBitMaskText = 2048;
                                    txt.HeightType = CadDrawControl.ESizeType.Pixel;
                                    txt.Height = cadYousoDB.cadEnv.TextSizeCad;
                                    txt.ARGB = Common.ColorCadText;
                                    txt.AngleRad = (float)Util.AngleRad(VL.Item1);
                                    txt.hAlignment = CadDrawControl.HAlignment.Left;
                                    txt.vAlignment = CadDrawControl.VAlignment.Top;
                                    txt.P = P1;
                                    txt.PixelLever = VL.Item1;
                                    txt.PixelOffset = (7, -6);
                                    txt.Text = "";

                                    // The label shows the third field of the first list entry
                                    // whose first field equals the end's hardware number.
                                    Tuple<int, string, string> t = list.FirstOrDefault(a => a.Item1 == item.左端金物番号);
                                    if (t != null)
                                    {
                                        txt.Text = t.Item3;
                                    }
                                }

                                // The right-end label is anchored at P2 and mirrors the left one's
                                // alignment and offset, so the two sit on opposite sides of the
                                // line.
                                if (item.右端金物番号 != -2)
                                {
                                    CadDrawControl.IDrawItemText txt = control.CreateText();
                                    sText.AddItem(txt);

                                    txt.ID = 5;
                                    txt.DrawBitMaskText = 2048;
                                    txt.HeightType = CadDrawControl.ESizeType.Pixel;
                                    txt.Height = cadYousoDB.cadEnv.TextSizeCad;
                                    txt.ARGB = Common.ColorCadText;
                                    txt.AngleRad = (float)Util.AngleRad(VL.Item1);
                                    txt.hAlignment = CadDrawControl.HAlignment.Right;
                                    txt.vAlignment = CadDrawControl.VAlignment.Bottom;
                                    txt.P = P2;
                                    txt.PixelLever = VL.Item1;
                                    txt.PixelOffset = (-7, 6);
                                    txt.Text = "";

                                    Tuple<int, string, string> t = list.FirstOrDefault(a => a.Item1 == item.右端金物番号);
                                    if (t != null)
                                    {
                                        txt.Text = t.Item3;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when the ends differ, because of the early return above.
            UpdateFigureScale(control);
        }

        /// <summary>
        /// Returns the axis-aligned box of the two real end points; a null item gives an inverted
        /// box (max above min) that adds nothing to a min/max accumulation.
        /// </summary>
        public override (CG.V2D min, CG.V2D max) GetYousoMinMax()
        {
            if (item == null)
            {
                return (new CG.V2D(float.MaxValue, float.MaxValue), new CG.V2D(float.MinValue, float.MinValue));
            }
            var P1 = JDT.GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            var P2 = JDT.GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            var L = P1.Item1 < P2.Item1 ? P1.Item1 : P2.Item1;
            var B = P1.Item2 < P2.Item2 ? P1.Item2 : P2.Item2;
            var R = P1.Item1 > P2.Item1 ? P1.Item1 : P2.Item1;
            var T = P1.Item2 > P2.Item2 ? P1.Item2 : P2.Item2;
            return (new CG.V2D(L, B), new CG.V2D(R, T));
        }


        public override string ToString()
        {
            var sb = new StringBuilder();
            // The raw, unmasked kind is switched on, so the plain bases 4 and 256 and any code
            // with extra bits add no type line, and only the material line is written.
            switch ((E種別_UI)(item.梁種別))
            {
                case E種別_UI.Kn_HARI: sb.Append("種類:一般\n"); break;
                case E種別_UI.Kn_KOBARI: sb.Append("種類:小梁\n"); break;
                case E種別_UI.Kn_HaneHARI1: sb.Append("種類:はねだし梁\n"); break;
                case E種別_UI.Kn_HaneHARI2: sb.Append("種類:はねだし梁\n"); break;
                case E種別_UI.Kn_MARUTA: sb.Append("種類:丸太\n"); break;
                case E種別_UI.Kn_DUMMY: sb.Append("種類:小屋梁(ダミー)\n"); break;
                case E種別_UI.Kn_Dodai: sb.Append("種類:土台\n"); break;
                case E種別_UI.Kn_Beta: sb.Append("種類:べた基礎立上り\n"); break;
                case E種別_UI.Kn_kataHARI1: sb.Append("種類:片持ち梁\n"); break;
                case E種別_UI.Kn_kataHARI2: sb.Append("種類:片持ち梁\n"); break;
                default: break;
            }

            // Material 0 is shown as "Auto"; any other value is printed as a number.
            sb.Append(string.Format("材種:{0}\n", (item.材種 == 0) ? ("Auto") : (item.材種.ToString())));

            return sb.ToString();
        }

        public override IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
        {
            // A new node is made on each call, given the element as its user object, and filled by
            // UpdateFigure3D.
            draw3DNode = control.CreateNode();
            draw3DNode.Name = "梁";
            draw3DNode.UserObject = this;
                    
            UpdateFigure3D(control);

            return draw3DNode;
        }

        /// <summary>
        /// Rebuilds the 3D box and label seals; it returns false without drawing when there is no
        /// node, on the foundation floor (where old items are left as they are), or when the span
        /// is too short.
        /// </summary>
        public override bool UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
        {
            if (draw3DNode == null)
            {
                return false;
            }

            if (floorDef.is基礎)
            {
                return false;
            }

            draw3DNode.ClearItems();
            // Color rule: grey when a size the box needs is missing (depth or width, or only width
            // for 丸太), and the 土台 color overrides grey.
            draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersHari);
            //  丸太以外
            if ((item.梁種別 & Kn_MASK) != 8)
            {
                if (item.梁せい <= 0
                    || item.梁幅 <= 0)
                {
                    draw3DNode.RGBA = Color.FromArgb(255, 200, 200, 200);
                }
                if ((item.梁種別 & Kn_MASK) == 32)
                {
                    draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersDodai);
                }
            }
            else
            {
                if (item.梁幅 <= 0)
                {
                    draw3DNode.RGBA = Color.FromArgb(255, 200, 200, 200);
                }
            }

            var p1 = JDT.GRID.GetReal(item.Pos[0].GetGridPos(), false);
            var p2 = JDT.GRID.GetReal(item.Pos[1].GetGridPos(), false);

            // Both end adjustments start at -0.0525; for spans under 2 × 0.0525 (squared distance
            // below 0.011025) nothing is drawn after the items have already been cleared.
            float kobariExpand = -0.0525f;
            float hariExpand = -0.0525f;

            if (Util.SqureDistance(p1, p2) < kobariExpand * 2 * (kobariExpand * 2))
            {
                return false;
            }

            // Kinds 20 and 272 flip the sign of the second adjustment, and 36 and 288 flip the
            // first, so the two stored orders of the same kind are adjusted at opposite ends.
            if ((item.梁種別 & Kn_MASK) == 20 || (item.梁種別 & Kn_MASK) == 272)
            {
                hariExpand *= -1;
            }

            if ((item.梁種別 & Kn_MASK) == 36 || (item.梁種別 & Kn_MASK) == 288)
            {
                kobariExpand *= -1;
            }

            var expanded = Common.ExpandPoint(p1, p2, kobariExpand, hariExpand);
            p1 = expanded.Item1;
            p2 = expanded.Item2;

            (float, float) pc = Util.Mul(Util.Add(p1, p2), 0.5);

            // Sizes are divided by 1000 for the 3D scale, with 105 / 1000 as the fallback when a
            // size is zero or negative; 丸太 uses its width as its height too.
            float hari_sei = item.梁せい / 1000.0f;
            if (hari_sei <= 0)
            {
                hari_sei = 105 / 1000.0f;
            }
            if ((item.梁種別 & Kn_MASK) == 8)
            {
                hari_sei = item.梁幅 / 1000.0f;
                if (hari_sei <= 0)
                {
                    hari_sei = 105 / 1000.0f;
                }
            }

            float hari_hab = item.梁幅 / 1000.0f;
            if (hari_hab <= 0)
            {
                hari_hab = 105 / 1000.0f;
            }

            float length = (float)Util.Length(p1, p2);

            {
                var node1 = control.CreateGNode();
                draw3DNode.AddNode(node1);
                var cube = control.CreateDrawGeoCube();
                // The box is length × width × depth and is centered at -depth/2, so its top face
                // lies at z = 0.
                cube.Size = (length, hari_hab, hari_sei);
                cube.Position = (pc.Item1, pc.Item2, -hari_sei / 2);
                cube.RotateAxisZ = (float)Util.AngleRad(Util.NormalV(p2, p1));

                node1.AddGeometry(cube);
            }
            // 表面表示（中心線）
            if (!ItemBase.Position.Is斜め(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                if ((item.梁種別 & Kn_MASK_SUB) != 16)
                {
                    if ((item.梁種別 & Kn_MASK_SUB) != 32)
                    {
                        var node1 = control.CreateGNode();
                        // The label node sits 1e-7 above z = 0, just over the box's top face, and
                        // is turned along p1 to p2.
                        node1.Position = (pc.Item1, pc.Item2, 0.0000001f);
                        node1.RotateAxisZ = (float)Util.AngleRad(Util.NormalV(p1, p2));
                        draw3DNode.AddNode(node1);
                        CadDrawControl3D.IDrawGeoTextSeal text = control.CreateDrawGeoTextSeal();
                        text.Color = Common.ColorFromUint(Common.ColorPersText);
                        text.DrawBitMaskText = 1024;
                        text.Text = (item.梁せい == 0) ? ("A") : ((item.梁せい / 10f).ToString("0.#"));
                        if ((item.梁種別 & Kn_MASK) == 8)
                        {
                            text.Text = (item.梁幅 == 0) ? ("A") : ((item.梁幅 / 10f).ToString("0.#"));
                        }

                        // Seal width is 0.1 per character and its height is 90% of the beam width,
                        // so "10.5" is 0.4 wide.
                        text.Size = (text.Text.Length * 0.1f, hari_hab * 0.9f);
                        node1.AddGeometry(text);

                        text = control.CreateDrawGeoTextSeal();
                        text.Color = Common.ColorFromUint(Common.ColorPersText);
                        text.DrawBitMaskText = 256;
                        text.Text = "X";
                        // Same material code rule as the 2D label: 0 gives "A", 1 to 9 give the
                        // digit, 10 and above give letters from 'A', and negative values keep "X".
                        if (item.材種 == 0)
                        {
                            text.Text = "A";
                        }
                        else if (item.材種 >= 1 && item.材種 <= 9)
                        {
                            text.Text = item.材種.ToString();
                        }
                        else if (item.材種 >= 10)
                        {
                            text.Text = ((char)('A' + (item.材種 - 10))).ToString();
                        }

                        text.Size = (text.Text.Length * 0.1f, hari_hab * 0.9f);
                        node1.AddGeometry(text);

                        text = control.CreateDrawGeoTextSeal();
                        text.Color = Common.ColorFromUint(Common.ColorPersText);
                        text.DrawBitMaskText = 512;
                        text.Text = (item.梁幅 == 0) ? ("A") : ((item.梁幅 / 10f).ToString("0.#"));
                        text.Size = (text.Text.Length * 0.1f, hari_hab * 0.9f);
                        node1.AddGeometry(text);

                        // Hardware names are found as in 2D, but both ends go into a single seal
                        // formatted "left / right"; an end with -2 or no match adds an empty side.
                        IEnumerable<Tuple<int, string, string>> list = cadYousoDB.jdtData.梁金物s();
                        string l = "";
                        string r = "";
                        if (item.左端金物番号 != -2)
                        {
                            l = "";
                            Tuple<int, string, string> t = list.FirstOrDefault(a => a.Item1 == item.左端金物番号);
                            if (t != null)
                            {
                                l = t.Item3;
                            }
                        }

                        if (item.右端金物番号 != -2)
                        {
                            r = "";
                            Tuple<int, string, string> t = list.FirstOrDefault(a => a.Item1 == item.右端金物番号);
                            if (t != null)
                            {
                                r = t.Item3;
                            }
                        }

                        {
                            text = control.CreateDrawGeoTextSeal();
                            text.Color = Common.ColorFromUint(Common.ColorPersText);
                            text.DrawBitMaskText = 2048;
                            text.Text = string.Format("{0} / {1}", l, r);
                            text.Size = (text.Text.Length * 0.1f, hari_hab * 0.9f);
                            node1.AddGeometry(text);
                        }
                    }
                }
            }

            // The control is redrawn once, after all geometry has been added.
            control.Draw();

            return true;
        }

        public override void Delete3DNode()
        {
            base.Delete3DNode();
        }
    }
}
