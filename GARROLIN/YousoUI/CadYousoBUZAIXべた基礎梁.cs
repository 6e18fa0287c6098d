/*
 * Defines the べた基礎梁 element and draws it on the CAD control as one thick line with four text
 * attributes. The two data constructors attach a CBETA section parameter object; the copy
 * constructor behind CreateCopy and Clone passes everything to the base. Each UpdateFigure call
 * clears the old figure, sets axis selection bits, builds the main and attribute segments, and
 * finishes with UpdateFigureScale, so it can be called again whenever the element changes.
 */
using CadDrawControl;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecHARI;
using static GARROLIN.JDT.JDTFile;
using xframe;

namespace GARROLIN.YousoUI
{
    // CadYousoDankoBase/CadYousoBUZAIXべた基礎梁 --------------------------------------------------------------------------
    public class CadYousoBUZAIXべた基礎梁 : CadYousoBUZAIX
    {
        /// <summary>
        /// Hides the base class's static newItemBase with one typed for this class.
        /// </summary>
        static new public CadYousoBUZAIXべた基礎梁 newItemBase;
        /// <summary>
        /// Casts the base jdtItem to SecHARI.Item, so jdtItem must hold that type when item is
        /// read.
        /// </summary>
        public new Item item { get { return (Item)jdtItem; } }
        public CadYousoBUZAIXべた基礎梁(CadYousoDB cadYousoDB, FloorDef floorDef)
            : base(cadYousoDB, GARROLIN.JDT.SecHARI.Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
            // A new item gets 梁種別 = 64 here; items loaded through the other constructor keep their
            // stored value.
            item.梁種別 = 64;
            this.DanmenParam = new CadYousoBUZAIXDanmen.CBETA();
        }

        public CadYousoBUZAIXべた基礎梁(CadYousoDB cadYousoDB, JDTFile.ItemBase jdtItem, FloorDef floorDef)
            : base(cadYousoDB, jdtItem, floorDef)
        {
            this.DanmenParam = new CadYousoBUZAIXDanmen.CBETA();
        }

        public CadYousoBUZAIXべた基礎梁(DrawItemBase sour, FloorDef floorDef, bool fClone)
            : base(sour, floorDef, fClone)
        {
        }

        /// <summary>
        /// Passes fClone false, and the copy lands on destFloor.
        /// </summary>
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoBUZAIXべた基礎梁(this, destFloor, false);
        }

        /// <summary>
        /// Passes fClone true and keeps the same floorDef.
        /// </summary>
        public override XObject Clone()
        {
            return new CadYousoBUZAIXべた基礎梁(this, this.floorDef, true);
        }

        public override void UpdateFigure(DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorBUZAIXべた基礎梁;
            // Clears earlier main and attribute items so repeated calls do not stack duplicate
            // figures.
            drawSegment_.RemoveItemsByID(Common.ID_MAIN);
            drawSegment_.RemoveItemsByID(Common.ID_ATTRIBUTE);

            if (item == null) return;

            ulong bitMask;
            bitMask = Common.BitMaskSet(0, EBitSelect._ALL);
            // The axis bit comes from the two grid positions: X if IsXAxis holds, else Y if
            // IsYAxis holds, else diagonal.
            if (ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisX);
            else if (ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisY);
            else
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisDiagonal);
            // The same mask is used for selection and drawing.
            drawSegment_.SelectBitMask = bitMask;
            drawSegment_.DrawBitMask = bitMask;

            IDrawItemSegment segMain = Common.CreateFigSegment(control, drawSegment, Common.ID_MAIN);
            IDrawItemSegment segAttr = Common.CreateFigSegment(control, drawSegment, Common.ID_ATTRIBUTE);
            // Only the main line can be picked; the attribute texts cannot.
            segAttr.IsSelectable = false;

            (float x, float y) p1 = GRID.GetReal(jdtItem.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            (float x, float y) p2 = GRID.GetReal(jdtItem.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // Stops when both ends map to the same point, because such a segment has no direction
            // or length; the figure is then left empty.
            if (Util.IsSame(p1, p2)) return;
            ((float x, float y) dir, float len) normXL = Util.NormalVL(p1, p2);
            (float x, float y) pm = Util.Mul((Util.Add(p1, p2)), 0.5);

            drawSegment_.ARGB = Common.ColorBUZAIXべた基礎梁;
            var line = control.CreateLine();
            segMain.AddItem(line);
            line.P1 = p1;
            line.P2 = p2;
            // The pixel offsets are measured along the line's unit direction.
            line.PixelLever = normXL.Item1;
            line.PixelOffset1 = (-3, 0);
            line.PixelOffset2 = (3, 0);
            line.Thickness = 6;
            // Pixel thickness keeps the 6-pixel line the same width at every zoom level.
            line.ThicknessType = ESizeType.Pixel;

            // The first attribute reads "DanmenName" from this element; the other three read from
            // DanmenParam, and IDs ID_ATTRIBUTE+0 to +3 keep them apart.
            Create2PAttr(cadYousoDB, control, this, segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIXべた基礎梁_基礎タイプ, "DanmenName", null, p1, normXL);
            Create2PAttr(cadYousoDB, control, DanmenParam, segAttr, Common.ID_ATTRIBUTE + 1, EBitAttr.BUZAIXべた基礎梁_地中基礎幅, "td_地中基礎幅", null, p1, normXL);
            Create2PAttr(cadYousoDB, control, DanmenParam, segAttr, Common.ID_ATTRIBUTE + 2, EBitAttr.BUZAIXべた基礎梁_立上りh1, "h1_立上り高さ", null, p1, normXL);
            Create2PAttr(cadYousoDB, control, DanmenParam, segAttr, Common.ID_ATTRIBUTE + 3, EBitAttr.BUZAIXべた基礎梁_立上りh2, "h2_地中基礎せい", null, p1, normXL);
            // Runs after all items exist so they are all scaled.
            UpdateFigureScale(control);
        }
    }
}
