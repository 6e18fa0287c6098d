/*
 * Defines the 地中梁長期 element and draws it on the CAD control as a zero-height rectangle shaped by
 * pixel offsets, with five text attributes. The constructors and the copy methods mirror the other
 * BUZAIX elements and add no section parameter object. UpdateFigure clears the old figure,
 * classifies the axis for the selection bits, draws the shape and the attribute texts, and then
 * rescales.
 */
using CadDrawControl;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using static GARROLIN.JDT.JDTFile;
using xframe;

namespace GARROLIN.YousoUI
{
    // CadYousoDankoBase/CadYousoBUZAIX地中梁長期 --------------------------------------------------------------------------
    public class CadYousoBUZAIX地中梁長期 : CadYousoBUZAIX
    {
        /// <summary>
        /// Hides the base class's static newItemBase with one typed for this class.
        /// </summary>
        static new public CadYousoBUZAIX地中梁長期 newItemBase;
        /// <summary>
        /// Casts jdtItem to BUZAIX地中梁長期, so jdtItem must hold that type.
        /// </summary>
        public new BUZAIX地中梁長期 item { get { return (BUZAIX地中梁長期)jdtItem; } }
        public CadYousoBUZAIX地中梁長期(CadYousoDB cadYousoDB, FloorDef floorDef)
            : base(cadYousoDB, BUZAIX地中梁長期.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }

        public CadYousoBUZAIX地中梁長期(CadYousoDB cadYousoDB, JDTFile.ItemBase jdtItem, FloorDef floorDef)
            : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        public CadYousoBUZAIX地中梁長期(DrawItemBase sour, FloorDef floorDef, bool fClone)
            : base(sour, floorDef, fClone)
        {
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            // The copy goes onto destFloor as a non-clone.
            return new CadYousoBUZAIX地中梁長期(this, destFloor, false);
        }

        public override XObject Clone()
        {
            // The clone keeps this element's floorDef.
            return new CadYousoBUZAIX地中梁長期(this, floorDef, true);
        }

        public override void UpdateFigure(DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorKABE;
            drawSegment_.RemoveItemsByID(Common.ID_MAIN);
            // Clears earlier items so redrawing does not duplicate them.
            drawSegment_.RemoveItemsByID(Common.ID_ATTRIBUTE);

            if (item == null) return;

            ulong bitMask;
            bitMask = Common.BitMaskSet(0, EBitSelect._ALL);
            // Picks exactly one of the X, Y or diagonal axis bits from the two grid positions.
            if (ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisX);
            else if (ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisY);
            else
                Common.BitMaskSet(ref bitMask, EBitAxis.AxisDiagonal);
            drawSegment_.SelectBitMask = bitMask;
            drawSegment_.DrawBitMask = bitMask;

            IDrawItemSegment segMain = Common.CreateFigSegment(control, drawSegment, Common.ID_MAIN);
            IDrawItemSegment segAttr = Common.CreateFigSegment(control, drawSegment, Common.ID_ATTRIBUTE);
            segAttr.IsSelectable = false;

            (float x, float y) p1 = GRID.GetReal(jdtItem.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            (float x, float y) p2 = GRID.GetReal(jdtItem.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // A zero-length segment has no direction, so nothing is drawn after the clear.
            if (Util.IsSame(p1, p2)) return;
            ((float x, float y) dir, float len) normXL = Util.NormalVL(p1, p2);

            (float x, float y) pm = Util.Mul((Util.Add(p1, p2)), 0.5);
            // wh is in pixels, not model units.
            float wh = 5; // ピクセルサイズ

            // Replaces the ColorKABE set at the top before the rectangle is created.
            drawSegment_.ARGB = Common.ColorBUZAIX地中梁長期;
            var rect = control.CreateRect();
            segMain.AddItem(rect);
            rect.CenterP = pm;
            rect.XDir = normXL.Item1;
            // Width is the segment length from NormalVL, so the rectangle spans p1 to p2 around
            // the midpoint pm.
            rect.Width = (float)normXL.Item2;
            // Zero height means the visible shape comes entirely from the pixel corner offsets.
            rect.Height = 0;
            // With wh = 5, the top corners shift ±11 px horizontally and 5 px vertically, and the
            // bottom corners shift ±5 px with no vertical offset.
            rect.PixelOffsetLeftTop = (wh + 6, 5);
            rect.PixelOffsetLeftBottom = (wh, 0);
            rect.PixelOffsetRightTop = (-(wh + 6), 5);
            rect.PixelOffsetRightBottom = (-wh, 0);

            // All five texts use Common.ID_ATTRIBUTE, the ID cleared at the top, and are anchored
            // at p1 along normXL.
            Create2PAttr(control, item.タイトル, segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIX地中梁長期_T, null, p1, normXL);
            Create2PAttr(control, item.梁せい, segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIX地中梁長期_梁成, null, p1, normXL);
            Create2PAttr(control, item.梁幅, segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIX地中梁長期_梁幅, null, p1, normXL);
            // Rebar values go through Get主筋Text instead of being passed as they are.
            Create2PAttr(control, CadYousoBUZAIX.Get主筋Text(item.上部主筋), segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIX地中梁長期_上部主筋, null, p1, normXL);
            Create2PAttr(control, CadYousoBUZAIX.Get主筋Text(item.下部主筋), segAttr, Common.ID_ATTRIBUTE, EBitAttr.BUZAIX地中梁長期_下部主筋, null, p1, normXL);

            // Called last so the newly added rectangle and texts are scaled.
            UpdateFigureScale(control);
        }
    }
}
