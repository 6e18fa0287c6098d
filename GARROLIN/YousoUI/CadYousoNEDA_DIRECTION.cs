/*
 * Draws one rectangular grid-cell element on the CAD canvas and reports its bounds and grid lines.
 * The stored item supplies only the lower-left grid point Pos[0]. The opposite corner is the grid
 * intersection one index further in both X and Y, looked up in cadYousoDB.GridX and GridY.
 * UpdateFigure computes that corner and caches it in posRT, then builds a cross figure and up to
 * two text labels from the item's 床種別 and せん断耐力 fields. GetYousoMinMax reads posRT, so it returns
 * a real box only after UpdateFigure has run.
 */
using CadDrawControl;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using System.Collections.Generic;
using System.Linq;
using xframe;

namespace GARROLIN.YousoUI
{
    public class CadYousoNEDA_DIRECTION : DrawItemBase
    {
        /// <summary>
        /// 新規作成したものの元データ
        /// </summary>
        public static CadYousoNEDA_DIRECTION newItemBase = null;

        /// <summary>
        /// Upper-right grid position cached by UpdateFigure. It stays null until the first draw,
        /// and GetYousoMinMax treats null as an empty element.
        /// </summary>
        private ItemBase.Position posRT;

        /// <summary>
        /// データへの参照
        /// </summary>
        public SecNEDA_DIRECTION.Item item => (SecNEDA_DIRECTION.Item)jdtItem;

        /// <summary>
        /// Creates a fresh item through SecNEDA_DIRECTION.Item.CreateNew on the database's jdtData
        /// and wraps it. CreateDefault goes through this constructor.
        /// </summary>
        public CadYousoNEDA_DIRECTION(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, SecNEDA_DIRECTION.Item.CreateNew(cadYousoDB.jdtData), floorDef)
        {
        }

        public CadYousoNEDA_DIRECTION(CadYousoDB cadYousoDB, ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
        {
        }

        /// <summary>
        /// Copy constructor. CreateCopy calls it with fClone false and the target floor; Clone
        /// calls it with fClone true and the same floor.
        /// </summary>
        public CadYousoNEDA_DIRECTION(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
        {
        }

        public override void Rep(XDataBase db)
        {
            base.Rep(db);
            // Grid listeners are notified after the base update. The element's extent is tied to
            // grid lines through GridX and GridY.
            cadYousoDB.FireReratedGrid();
        }

        public static CadYousoNEDA_DIRECTION CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
        {
            return new CadYousoNEDA_DIRECTION(cadYousoDB, floorDef);
        }

        /// <summary>
        /// 指定された階に入力可能か。
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public override bool IsValid(FloorDef floor)
        {
            // Null floors and 基礎 floors reject the element. Every other floor accepts it, roof
            // floors included.
            if (floor == null)
            { return false; }
            if (floor.is基礎 == true)
            { return false; }
            return true;
        }

        public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
        {
            return new CadYousoNEDA_DIRECTION(this, destFloor, false);
        }

        public override xframe.XObject Clone()
        {
            return new CadYousoNEDA_DIRECTION(this, this.floorDef, true);
        }

        public override bool Adjust(FloorDef iFloor)
        {
            // PointAdjust runs only when the base adjustment succeeds, and both must succeed for
            // the result to be true.
            if (base.Adjust(iFloor))
            {
                if (PointAdjust())
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsValidPosition(FloorDef iFloor)
        {
            // Adds no checks of its own, so the result is exactly the base test.
            if (base.IsValidPosition(iFloor))
            {
                return true;
            }
            return false;
        }

        public override IEnumerable<GRID> GridX()
        {
            foreach (var item in base.GridX())
                yield return item;

            // Besides the base grid lines, this also yields the X line at the next index past
            // Pos[0], which forms the right edge. For example, Pos[0].x.idx 3 adds the line with
            // idx 4. Nothing extra is yielded if no line has that index.
            int idx = this.jdtItem.Pos[0].x.idx + 1;
            var find = cadYousoDB.GridX.FirstOrDefault(a => a.idx == idx);
            if (find != null)
                yield return find;
        }

        public override IEnumerable<GRID> GridY()
        {
            foreach (var item in base.GridY())
                yield return item;

            // Same rule for Y: the line one index above Pos[0] forms the top edge.
            int idx = this.jdtItem.Pos[0].y.idx + 1;
            var find = cadYousoDB.GridY.FirstOrDefault(a => a.idx == idx);
            if (find != null)
                yield return find;
        }

        public override void UpdateFigure(DrawControl1 control)
        {
            drawSegment_.ARGB = Common.ColorNEDA_DIRECTION;
            // The cross segment and label segment are cleared before anything else, so repeated
            // redraws do not stack items. A null item then leaves the element empty.
            drawSegment_.RemoveItemsByID(1);
            drawSegment_.RemoveItemsByID(2);
            if (item == null)
                return;
            // An inset of 5 view pixels converted to world units, so the gap looks the same at any
            // zoom.
            float pad = control.SizeViewToWorld(5f);
            var LB = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            // The opposite corner is the grid intersection at indices x+1 and y+1. It is stored in
            // posRT for GetYousoMinMax.
            posRT = ItemBase.Position.IndexToReal(cadYousoDB.GridX, cadYousoDB.GridY, this.jdtItem.Pos[0].x.idx + 1, this.jdtItem.Pos[0].y.idx + 1);
            var RT = GRID.GetReal(posRT.GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            
            // A zero-size cell draws nothing further and skips UpdateFigureScale. So does a cell
            // that collapses after being inset by pad on each side.
            if (Util.IsSame(LB, RT))
                return;
            var LB2 = (LB.Item1 + pad, LB.Item2 + pad);
            var RT2 = (RT.Item1 - pad, RT.Item2 - pad);
            if (Util.IsSame(LB2, RT2))
                return;
            Util.NormalVL(LB2, RT2);
            // pada is the midpoint of the inset corners, which is the cell centre. Both labels are
            // anchored there.
            var pada = ((LB2.Item1 + RT2.Item1) / 2f, (LB2.Item2 + RT2.Item2) / 2f);

            ulong x = Common.BitMaskSet(0, EBitSelect._ALL);
            Common.BitMaskSet(ref x, EBitAxis._MASK);
            drawSegment_.SelectBitMask = x;
            drawSegment_.DrawBitMask = x;

            var s1 = Common.CreateFigSegment(control, drawSegment, 1);
            {

                var cross = control.CreateCross();
                s1.AddItem(cross);
                cross.ID = 1;
                cross.LeftBottom = LB;
                cross.RightTop = RT;
                cross.Padding = 5f;
                cross.VisibleHorizontal = false;
                cross.VisibleVertical = false;
                // The low 4 bits of 床種別 choose the cross lines: 0 gives horizontal only, 1 gives
                // vertical only, 2 gives both, and any other value gives neither.
                if ((item.床種別 & 15) == 0 || (item.床種別 & 15) == 2)
                    cross.VisibleHorizontal = true;
                if ((item.床種別 & 15) == 1 || (item.床種別 & 15) == 2)
                    cross.VisibleVertical = true;
            }
            // The label segment is created directly with ID 2, matching the RemoveItemsByID(2)
            // call above.
            var s2 = control.CreateSegment();
            s2.ID = 2;
            drawSegment.AddItem(s2);
            s2.ARGB = uint.MaxValue;
            s2.IsSelectable = true;
            {
                var text = control.CreateText();
                s2.AddItem(text);
                text.ID = 1;
                text.DrawBitMaskText = 8192ul;
                text.HeightType = ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0.0f;
                text.hAlignment = HAlignment.Right;
                text.vAlignment = VAlignment.Bottom;
                // The text stays X when the masked upper bits match none of the listed values.
                text.Text = "X";
                text.P = pada;
                text.PixelLever = (1f, 0f);
                text.PixelOffset = (0f, 5f);

                // Mask 65520 keeps bits 4–15 and drops the low 4 bits used for the cross, so one
                // field holds both settings. Example: 床種別 82 gives 82 & 15 = 2 (both cross lines)
                // and 82 & 65520 = 80 (label 2).
                if ((item.床種別 & 65520) == 128)
                    text.Text = "A";
                else if ((item.床種別 & 65520) == 1024)
                    text.Text = "B";
                else if ((item.床種別 & 65520) == 768)
                    text.Text = "C";
                else if ((item.床種別 & 65520) == 512)
                    text.Text = "D";
                else if ((item.床種別 & 65520) == 256)
                    text.Text = "E";
                else if ((item.床種別 & 65520) == 64)
                    text.Text = "1";
                else if ((item.床種別 & 65520) == 80)
                    text.Text = "2";
                else if ((item.床種別 & 65520) == 96)
                    text.Text = "3";
                else if ((item.床種別 & 65520) == 112)
                    text.Text = "4";
                else if ((item.床種別 & 65520) == 4160)
                    text.Text = "5";
                else if ((item.床種別 & 65520) == 4176)
                    text.Text = "6";
                else if ((item.床種別 & 65520) == 4192)
                    text.Text = "7";
                else if ((item.床種別 & 65520) == 4208)
                    text.Text = "8";
                else if ((item.床種別 & 65520) == 8256)
                    text.Text = "9";
                else if ((item.床種別 & 65520) == 8272)
                    text.Text = "10";
                else if ((item.床種別 & 65520) == 8288)
                    text.Text = "11";
                else if ((item.床種別 & 65520) == 8304)
                    text.Text = "12";
                else if ((item.床種別 & 65520) == 16448)
                    text.Text = "13";
                else if ((item.床種別 & 65520) == 16464)
                    text.Text = "14";
            }
            // Roof floors get no strength label, only the type label.
            if (!floorDef.isRoof)
            {
                var text = control.CreateText();
                s2.AddItem(text);
                text.ID = 2;
                text.DrawBitMaskText = 16384ul;
                text.HeightType = ESizeType.Pixel;
                text.Height = cadYousoDB.cadEnv.TextSizeCad;
                text.ARGB = Common.ColorCadText;
                text.AngleRad = 0.0f;
                // Right-aligned like the type label, except when the low nibble is 0. Then it is
                // left-aligned, so the two labels sit on opposite sides of the shared anchor.
                text.hAlignment = (item.床種別 & 15) == 0 ? HAlignment.Left : HAlignment.Right;
                text.vAlignment = VAlignment.Bottom;
                text.Text = "X";
                text.P = pada;
                text.PixelLever = (1f, 0f);
                text.PixelOffset = (0f, 5f);
                // A value of -1 is shown as A. Any other value is divided by 1000 and shown with
                // one to three decimals: 12345 gives 12.345 and 1500 gives 1.5.
                if (item.せん断耐力 == -1)
                    text.Text = "A";
                else
                {
                    text.Text = (item.せん断耐力 / 1000.0).ToString("0.0##");
                }
            }
            // Scale-dependent parts are refreshed last, and only when the figure was fully built.
            UpdateFigureScale(control);
        }

        public override (V2D min, V2D max) GetYousoMinMax()
        {
            // Without an item or a cached posRT, this returns an inverted box with min at
            // float.MaxValue and max at float.MinValue.
            if (item == null || posRT == null)
                return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

            var posLB = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
            var posRT1 = GRID.GetReal(posRT.GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

            // Corners are ordered per axis, so the box is correct even if the next grid line has a
            // smaller coordinate than Pos[0].
            var left = posLB.Item1 < posRT1.Item1 ? posLB.Item1 : posRT1.Item1;
            var bottom = posLB.Item2 < posRT1.Item2 ? posLB.Item2 : posRT1.Item2;
            var right = posLB.Item1 > posRT1.Item1 ? posLB.Item1 : posRT1.Item1;
            var top = posLB.Item2 > posRT1.Item2 ? posLB.Item2 : posRT1.Item2;
            return (new V2D(left, bottom), new V2D(right, top));
        }
    }
}
