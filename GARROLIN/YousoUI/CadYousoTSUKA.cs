/*
 * Draws and manages one grid-placed symbol backed by a SecTSUKA.Item. It decides which floors
 * accept the item, resets or clears the 追加荷重 fields when copying or validating, rebuilds its
 * circle and label figures on each redraw, and reports its extent as a single point.
 */
using CadDrawControl;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecTSUKA;
using static GARROLIN.JDT.JDTFile;
using xframe;

namespace GARROLIN.YousoUI
{
	public class CadYousoTSUKA : DrawItemBase {
		/// <summary>
		/// A direct cast, so a backing item of another type throws and a null one yields null.
		/// </summary>
		new public GARROLIN.JDT.SecTSUKA.Item item => (GARROLIN.JDT.SecTSUKA.Item)jdtItem;

		public static CadYousoTSUKA newItemBase;

		/// <summary>
		/// Creates a fresh backing item through Item.CreateNew instead of reusing an existing one.
		/// </summary>
		public CadYousoTSUKA(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef) {
		}
		public CadYousoTSUKA(CadYousoDB cadYousoDB, ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef) {
		}
		public CadYousoTSUKA(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef,fClone) {
		}

		public static CadYousoTSUKA CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef) {
			return new CadYousoTSUKA(cadYousoDB, floorDef);
		}
		/// <summary>
		/// Accepts only roof or bottom floors. The roof is tested first, so a floor that is both
		/// roof and 基礎 is still accepted.
		/// </summary>
		public override bool IsValid(FloorDef floor) {
			if (floor == null) return false;
			if (floor.isRoof) return true;
			if (floor.isBottomFloor) return true;
			if (floor.is基礎) return false;
			return false;
		}
		public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false) {
			var newItem=new CadYousoTSUKA(this, destFloor,false);
			// Copies to the floor numbered 0 drop every 追加荷重 value and the name.
			if(destFloor.No == 0) {
				newItem.item.追加荷重名称 = "";
				newItem.item.追加荷重Ｐ = 0;
				newItem.item.追加荷重Ｐｅ = 0;
				newItem.item.追加荷重Ｓ = 0;
				newItem.item.追加荷重Ｇ = 0;
			}
			return newItem;
		}

		public override XObject Clone() {
			return new CadYousoTSUKA(this, floorDef, true);
		}

		public override bool Adjust(FloorDef iFloor) {
			var ret=base.Adjust(iFloor);
			return ret;
		}
		public override bool IsValidPosition(FloorDef iFloor) {
			if(base.IsValidPosition(iFloor)) return true;
			return false;
		}
		public override bool Validation() {
			if(!base.Validation()) return false;
			// The name is cleared only when all four values are zero; for example, Ｐｅ = 0.5 with
			// the rest zero keeps it. Once the base check passes, this always returns true.
			if(item.追加荷重Ｇ == 0 && item.追加荷重Ｐ == 0 && item.追加荷重Ｐｅ == 0 && item.追加荷重Ｓ == 0) {
				item.追加荷重名称 = "";
			}
			return true;
		}

		public override void UpdateFigure(DrawControl1 control) {
			drawSegment_.ARGB = Common.ColorTSUKA;

			// Old symbol and weight figures are removed before the null check, so repeated redraws
			// never stack figures and a null item leaves nothing drawn.
			drawSegment_.RemoveItemsByID((int)EIDSeg.Symbol);
			drawSegment_.RemoveItemsByID((int)EIDSeg.Weight);
			drawSegmentOneBelow_.RemoveItemsByID((int)EIDSeg.Symbol);
			drawSegmentOneAbove_.RemoveItemsByID((int)EIDSeg.Symbol);
			drawSegmentRoof_.RemoveItemsByID((int)EIDSeg.Symbol);
			if(item == null) return;

			var drawBitMask = Common.BitMaskSet(0, EBitSelect._ALL);
			Common.BitMaskSet(ref drawBitMask, EBitAxis._MASK);
			drawSegment_.SelectBitMask = drawBitMask;
			drawSegment_.DrawBitMask = drawBitMask;

			var figs = Common.CreateFigSegment(control, drawSegment, (int)EIDSeg.Symbol);
			var txts = Common.CreateFigSegment(control, drawSegment, (int)EIDSeg.Weight);
			txts.IsSelectable = false;
			var pos = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			
			Util.NormalVL((0f, 0f), (1f, 0f));

			var cir = control.CreateCircle();
			figs.AddItem(cir);
			cir.ID = (int)EIDSeg.Symbol;
			cir.Thickness = 2.0f;
			cir.ThicknessType = ESizeType.Pixel;
			cir.P = pos;
			cir.R = 5.0f;
			cir.RType = ESizeType.Pixel;
			// A nonzero 通し束 draws the 5-pixel circle filled; zero draws only its outline.
			cir.Fill = (item.通し束 != 0);

			// The label shows 追加荷重Ｇ formatted "0.0#", overwriting the "X" text: 1.234 gives "1.23"
			// and 2 gives "2.0".
			if(!floorDef.isBottomFloor) {
				txts.ARGB = 0xffffffff;
				txts.IsSelectable = false;
				var text = control.CreateText();
				txts.AddItem(text);
				text.DrawBitMaskText = 0x040000;
				text.HeightType = ESizeType.Pixel;
				text.Height = cadYousoDB.cadEnv.TextSizeCad;
				text.ARGB = Common.ColorCadText;
				text.AngleRad = 0;
				text.hAlignment = HAlignment.Center;
				text.vAlignment = VAlignment.Bottom;
				text.Text = $"X";
				text.P = pos;
				text.PixelLever = (1.0f, 0.0f);
				text.PixelOffset = (0, 5);
				text.Text = ((float)item.追加荷重Ｇ).ToString("0.0#");
			}

			// Marks the same position on the floor above with a small filled circle.
			var fig3 = control.CreateSegment();
			fig3.ID = (int)EIDSeg.Symbol;
			drawSegmentOneAbove.AddItem(fig3);

			var cir2 = control.CreateCircle();
			fig3.AddItem(cir2);
			cir2.ID = (int)EIDSeg.Symbol;
			cir2.Thickness = 2.0f;
			cir2.ThicknessType = ESizeType.Pixel;
			cir2.P = pos;
			cir2.R = 1.0f;
			cir2.RType = ESizeType.Pixel;
			cir2.Fill = true;
		}

		public override (CG.V2D min, CG.V2D max) GetYousoMinMax() {
			// A null item returns inverted extents (max before min), so merging them with other
			// bounds changes nothing.
			if(item == null) return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

			var txt = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			var (x1, y1) = (txt.Item1, txt.Item2);
			var (x2, y2) = (x1, y1);
			// Min and max are the same point; the pixel-sized symbol is not included.
			return (new V2D(x1, y1), new V2D(x2, y2));
		}
	}
}
