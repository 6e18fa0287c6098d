/*
 * Wraps a wall record (Item) with two end positions as a CAD element. A wall follows the same
 * floor rules as a column, draws as a single line between its ends in plan, and in 3D becomes a
 * thin box between floor levels, shortened at both ends. UpdateFigure removes its line items by ID
 * before drawing again. UpdateFigure3D works only after Create3DNode has set draw3DNode.
 * ConvertFrom builds a wall from a CadYousoTAIRYOKU_KABE and copies only its two positions.
 */
using CadDrawControl;
using CadDrawControl3D;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecKABE;
using xframe;
using static GARROLIN.JDT.GRID;

namespace GARROLIN.YousoUI
{
    public partial class CadYousoKABE : DrawItemBase
    {
        ////////////////////////////////////////////////////////////////////////////////
        static public CadYousoKABE newItemBase = null;

        ////////////////////////////////////////////////////////////////////////////////

        public Item item => (Item)jdtItem;

        ////////////////////////////////////////////////////////////////////////////////

        public CadYousoKABE(CadYousoDB cadYousoDB, FloorDef floorDef)
        : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }
        public CadYousoKABE(CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef)
        : base(cadYousoDB, jdtItem, floorDef)
        {
        }
        public CadYousoKABE(DrawItemBase sour, FloorDef floorDef, bool fClone)
        : base(sour, floorDef, fClone)
        {
        }
        /// <summary>
        /// Builds a wall with the defaults of a new Item; unlike the column version, no field is
        /// set here.
        /// </summary>
        static public CadYousoKABE CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            var item = new CadYousoKABE(cadYousoDB, floorDef);

            return item;
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override bool IsValid(FloorDef floor)
        {
            // Uses the same floor rule as columns: null, roof, bottom and foundation floors are
            // refused.
            if (floor == null)
                return false;
            if (floor.isRoof)
                return false;
            if (floor.isBottomFloor)
                return false;
            if (floor.is基礎)
                return false;

            return true;
        }
        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            // Unlike the column version, no field is reset, and forPasteInput is ignored.
            return new CadYousoKABE(this, destFloor, false);
        }
        public override xframe.XObject Clone()
        {
            return new CadYousoKABE(this, floorDef, true);
        }
        public static CadYousoKABE ConvertFrom(CadYousoTAIRYOKU_KABE sour)
        {
            // A new Item with defaults is created, and the initializer assigns indexes 0 and 1 of
            // its existing Positions; no other field of the source is carried over.
            return new CadYousoKABE(sour.cadYousoDB, sour.floorDef)
            {
                Positions =
                {
                    [0] = sour.Positions[0],
                    [1] = sour.Positions[1],
                },
            };
        }
        ////////////////////////////////////////////////////////////////////////////////

        public override bool Adjust(FloorDef iFloor)
        {
            // Succeeds only when both the base adjustment and PointAdjust succeed; because of the
            // short circuit, PointAdjust is skipped when the base fails.
            if (base.Adjust(iFloor) && PointAdjust())
                return true;

            return false;
        }
        public override bool IsValidPosition(FloorDef iFloor)
        {
            if (base.IsValidPosition(iFloor))
                return true;

            return false;
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override void UpdateFigure(CadDrawControl.DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorKABE;
            // Both line IDs are removed because 壁種別 may have changed since the last call.
            drawSegment_.RemoveItemsByID((int)EItemId.線);
            drawSegment_.RemoveItemsByID((int)EItemId.シアノ);

            if (item == null)
                return;

            ulong mask = 0;
            Common.BitMaskSet(ref mask, EBitSelect._ALL);
            // The axis bit follows the direction of the two ends: X, Y, or diagonal for anything
            // else.
            if (JDTFile.ItemBase.Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisX);
            }
            else if (JDTFile.ItemBase.Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1]))
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisY);
            }
            else
            {
                Common.BitMaskSet(ref mask, EBitAxis.AxisDiagonal);
            }
            drawSegment_.SelectBitMask = mask;
            drawSegment_.DrawBitMask = mask;

            // 図形
            CadDrawControl.IDrawItemSegment figSegmentDef = Common.CreateFigSegment(control, drawSegment, 1);
            CadDrawControl.IDrawItemSegment figSegmentText = Common.CreateFigSegment(control, drawSegment, 2);
            // The text segment is not selectable, and this method adds no text to it.
            figSegmentText.IsSelectable = false;

            var pos0 = GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            var pos1 = GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

            // When both ends coincide nothing is drawn; the old lines are already removed and
            // UpdateFigureScale is skipped.
            if (Util.IsSame(pos0, pos1))
                return;

            // Both line kinds use this normal as the pixel lever and are trimmed 5 pixels at each
            // end.
            var normalV = Util.NormalVL(pos0, pos1);

            // 基準線
            if (item.壁種別 != 1)
            {
                // 壁種別 1 draws a 4-pixel line with ID シアノ, and any other value draws a default line
                // with ID 線, so exactly one line is drawn.
                CadDrawControl.IDrawItemLine line = control.CreateLine();
                figSegmentDef.AddItem(line);
                line.ID = (int)EItemId.線;
                line.P1 = pos0;
                line.P2 = pos1;
                line.PixelLever = normalV.VL;
                line.PixelOffset1 = (5, 0);
                line.PixelOffset2 = (-5, 0);
            }

            // 太線で表示
            if (item.壁種別 == 1)
            {
                CadDrawControl.IDrawItemLine line = control.CreateLine();
                figSegmentDef.AddItem(line);
                line.ID = (int)EItemId.シアノ;
                line.P1 = pos0;
                line.P2 = pos1;
                line.Thickness = 4;
                line.ThicknessType = CadDrawControl.ESizeType.Pixel;
                line.PixelLever = normalV.VL;
                line.PixelOffset1 = (5, 0);
                line.PixelOffset2 = (-5, 0);
            }

            UpdateFigureScale(control);
        }

        ////////////////////////////////////////////////////////////////////////////////

        public override (V2D min, V2D max) GetYousoMinMax()
        {
            if (item == null)
                return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

            (float px, float py) pos0 = GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            (float px, float py) pos1 = GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // The box is the per-axis minimum and maximum of the two ends.
            float x0 = (pos0.px < pos1.px) ? pos0.px : pos1.px;
            float y0 = (pos0.py < pos1.py) ? pos0.py : pos1.py;
            float x1 = (pos0.px > pos1.px) ? pos0.px : pos1.px;
            float y1 = (pos0.py > pos1.py) ? pos0.py : pos1.py;
            return (new V2D(x0, y0), new V2D(x1, y1));
        }

        // ////////////////////////////////////////////////////////////////////////////////

        public override CadDrawControl3D.IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
        {
            // The node is stored before UpdateFigure3D, which returns false while draw3DNode is
            // null.
            this.draw3DNode = control.CreateNode();
            draw3DNode.Name = $"壁";
            draw3DNode.UserObject = this;

            UpdateFigure3D(control);

            return draw3DNode;
        }
        public override bool UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
        {
            if (draw3DNode == null)
                return false;

            draw3DNode.ClearItems();
            draw3DNode.RGBA = Common.ColorFromUint(Common.ColorPersKabe);

            var pos0 = GetReal(item.Pos[0].GetGridPos(), false);
            var pos1 = GetReal(item.Pos[1].GetGridPos(), false);

            // Each end is pulled in by 0.0525; ends 0 and 0.91 become 0.0525 and 0.8575, giving a
            // length of 0.805 centred at 0.455. Walls shorter than 0.105 return false with the
            // node left empty.
            float takeba = 0.0525f; // 壁の芯から座標点までが5.25cmあるので。
            if (Util.SqureDistance(pos0, pos1) < (takeba * 2.0f) * (takeba * 2.0f))
                return false;

            (pos0, pos1) = Common.ExpandPoint(pos0, pos1, -takeba, -takeba);

            (float px, float py) zero = Util.Mul(Util.Add(pos0, pos1), 0.5);

            float height0 = Common.LevelOffset(cadYousoDB, floorDef, -1);
            float height1 = Common.LevelOffset(cadYousoDB, floorDef, 0);
            height1 -= Common.最小梁せい(cadYousoDB, floorDef) / 100f;
            // The height is the level span minus the minimum beam depth / 100; a span that is zero
            // or negative becomes 0.105.
            float height = height1 - height0;
            if (height <= 0)
            {
                height = 0.105f;
            }

            // The wall thickness is fixed at 6 / 100 = 0.06.
            float thickn = 6f / 100;
            if (thickn <= 0)
            {
                thickn = 0.06f;
            }

            // The angle of this vector becomes the box's Z rotation, so the box length lies along
            // the wall.
            var normalV = Util.NormalV(pos1, pos0); // 逆向き
            float kakudo = (float)Util.AngleRad(normalV);
            float length = (float)Util.Length(pos0, pos1);

            // C.壁
            {
                var item3D = control.CreateGNode();
                draw3DNode.AddNode(item3D);
                {
                    var box = control.CreateDrawGeoCube();
                    // The box is (length, thickness, height), centred at the wall midpoint and at
                    // mid-height.
                    box.Size = (length, thickn, height);
                    box.Position = (zero.px, zero.py, (height0 + height1) * 0.5f);
                    box.RotateAxisZ = kakudo;
                    item3D.AddGeometry(box);
                }
            }

            // The control is redrawn right after each update.
            control.Draw();

            return true;
        }
        public override void Delete3DNode()
        {
            // Only the base removal runs.
            base.Delete3DNode();
        }

    }
}
