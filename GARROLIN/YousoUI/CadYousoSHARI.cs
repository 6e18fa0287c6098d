/*
 * Wraps an Item as a two-point CAD element that draws as a thick line with its 荷重 value, and 荷重名称
 * when set, printed beside it. The constructors make a fresh Item through Item.CreateNew, wrap an
 * existing one, or copy another element; CreateCopy and Clone differ only in fClone and the target
 * floor. UpdateFigure rebuilds the MEMBER and TEXT segments on each call, and GetYousoMinMax
 * derives the bounding box from the same two grid points.
 */
using CadDrawControl;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecSHARI;
using static GARROLIN.JDT.JDTFile.ItemBase;
using System.Dynamic;
using System.Windows;
using xframe;

namespace GARROLIN.YousoUI
{
	public class CadYousoSHARI : DrawItemBase
	{
		public static CadYousoSHARI newItemBase = null;

		/// <summary>
		/// Hides the base member and casts jdtItem to Item, so it is null when jdtItem is absent or
		/// of another type; UpdateFigure and GetYousoMinMax test for that.
		/// </summary>
		public new Item item
		{
			get { return jdtItem as Item; }
		}

		public CadYousoSHARI(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef)
		{}

		public CadYousoSHARI(CadYousoDB cadYousoDB, GARROLIN.JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef)
			: base(cadYousoDB, jdtItem, floorDef)
		{ }

		/// <summary>
		/// CreateCopy passes fClone false with a destination floor, while Clone passes true and
		/// keeps this element's floor.
		/// </summary>
		public CadYousoSHARI(DrawItemBase sour, FloorDef floorDef, bool fClone)
			: base(sour, floorDef, fClone)
		{ }

		public static CadYousoSHARI CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
		{
			CadYousoSHARI dst = new CadYousoSHARI(cadYousoDB, floorDef);
			return dst;
		}

		/// <summary>
		/// Rejects a null floor and any floor flagged is基礎; every other floor is accepted.
		/// </summary>
		public override bool IsValid(FloorDef floor)
		{
			if (floor == null)
				return false;

			if (floor.is基礎)
				return false;
			return true;
		}

		public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput = false)
		{
			return new CadYousoSHARI(this, destFloor, false);
		}

		public override XObject Clone()
		{
			return new CadYousoSHARI(this, this.floorDef, true);
		}

		//柱が移動したり部屋を変更したら、ptrと座標を修正する
		public override bool Adjust(FloorDef iFloor)
		{
			// PointAdjust runs only after base.Adjust succeeds, and the result is true only when
			// both succeed.
			if (base.Adjust(iFloor))
			{
				//設置位置修正
				if (this.PointAdjust())
					return true;
			}
			return false;
		}

		//指定階に有効な位置なら真
		public override bool IsValidPosition(FloorDef iFloor)
		{
			if (base.IsValidPosition(iFloor))
				return true;
			return false;
		}

		public override void UpdateFigure(DrawControl1 control)
		{
			drawSegment_.ARGB = Common.ColorSHARI;
			// Old items are removed before the null check, so they go even when item is null.
			drawSegment_.RemoveItemsByID( (int)EDrawItemSegment.MEMBER);
			drawSegment_.RemoveItemsByID( (int)EDrawItemSegment.TEXT);
			if (this.item == null)
				return;
			// All select bits plus exactly one axis bit (X, Y or diagonal, chosen from the two end
			// points), used for both selecting and drawing.
			ulong mask = Common.BitMaskSet(0, EBitSelect._ALL);
			if (Position.IsXAxis(jdtItem.Pos[0], jdtItem.Pos[1]))	/*X方向壁*/	Common.BitMaskSet(ref mask, EBitAxis.AxisX);
			else if (Position.IsYAxis(jdtItem.Pos[0], jdtItem.Pos[1])) /*Y方向壁*/	Common.BitMaskSet(ref mask, EBitAxis.AxisY);
			else /*斜め壁*/															Common.BitMaskSet(ref mask, EBitAxis.AxisDiagonal);
			drawSegment_.SelectBitMask = mask;
			drawSegment_.DrawBitMask = mask;

			IDrawItemSegment figSegment = Common.CreateFigSegment(control, drawSegment, (int)EDrawItemSegment.MEMBER);
			IDrawItemSegment figSegmentText = Common.CreateFigSegment(control, drawSegment, (int)EDrawItemSegment.TEXT);
			figSegmentText.IsSelectable = false;
			//ここから描画開始
			(float x, float y) pst = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) ped = GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) pct = new(((pst.x + ped.x) * 0.5f), ((pst.y + ped.y) * 0.5f));
			// Coincident end points give no direction, so nothing is drawn and the two segments
			// made above stay empty.
			if (Util.IsSame(pst, ped))
				return;
			// Equal x grid indices put both ends on one x grid line; this choice flips the
			// sideways offsets of the line and both texts.
			bool isXDir = item.Pos[0].x.idx == item.Pos[1].x.idx;
			float pintVt = -6;
			if (isXDir) pintVt = 11;
			((float, float) dirUnit, float len) = Util.NormalVL(pst, ped);
			{
				IDrawItemLine line = control.CreateLine();
				figSegment.AddItem(line);
				line.ID = (int)EDrawItemSegment.MEMBER;
				line.Thickness = 2;
				line.ThicknessType = ESizeType.Pixel;
				line.P1 = pst;
				line.P2 = ped;
				line.PixelLever = dirUnit;
				// The line is shortened by 7 pixels at each end along dirUnit and shifted sideways
				// by pintVt pixels, 11 when isXDir and -6 otherwise.
				line.PixelOffset1 = (7, pintVt);
				line.PixelOffset2 = (-7, pintVt);
			}

			//文字だけは、かならず座標に対し、同じオフセットをしなければならないのでここで宣言
			figSegmentText.ARGB = 0xffffffff;
			figSegmentText.IsSelectable = true;
			float xVt = isXDir ? 7 : -3; //横位置 距離はだいたい同じだが、方向が行を追うごとに入れ替わるので注意
			float vVt = isXDir ? 3 : -7; //縦位置

			IDrawItemText text = control.CreateText();
			figSegmentText.AddItem(text);
			text.ID = (int)EDrawItemSegment.MEMBER;
			text.DrawBitMaskText = 0x20000ul;
			text.HeightType = ESizeType.Pixel;
			text.Height = cadYousoDB.cadEnv.TextSizeCad;
			text.ARGB = Common.ColorCadText;

			float roate = (float)Util.AngleRad(dirUnit);

			text.AngleRad = roate;
			text.hAlignment = HAlignment.Center;
			text.vAlignment = VAlignment.Bottom;
			// The placeholder is replaced below by the formatted load; with "F0", a 荷重 of 12.6
			// prints "13".
			text.Text = "X";
			text.P = pct;
			text.PixelLever = dirUnit;
			text.PixelOffset = (0, xVt);


			//荷重表示
			text.Text = item.荷重.ToString("F0");

			// The name is a second, top-aligned text at the same midpoint but offset by vVt,
			// putting it on the other side of the bottom-aligned load; a blank or whitespace-only
			// name adds nothing.
			if (!string.IsNullOrWhiteSpace(item.荷重名称))
			{
				text = control.CreateText();
				figSegmentText.AddItem(text);
				text.ID = (int)EDrawItemSegment.TEXT;
				text.DrawBitMaskText = 0x20000ul;
				text.HeightType = ESizeType.Pixel;
				text.Height = cadYousoDB.cadEnv.TextSizeCad;


				text.AngleRad = roate;
				text.hAlignment = HAlignment.Center;
				text.vAlignment = VAlignment.Top;
				text.Text = "X";
				text.P = pct;
				text.PixelLever = dirUnit;
				text.PixelOffset = (0, vVt);


				text.Text = item.荷重名称;
			}

			UpdateFigureScale(control);
		}

		//要素集合で持つOBB
		public override (CG.V2D min, CG.V2D max) GetYousoMinMax()
		{
			// With no item an inverted box is returned, min at float.MaxValue and max at
			// float.MinValue.
			if (item == null)
				return (new CG.V2D(float.MaxValue, float.MaxValue), new CG.V2D(float.MinValue, float.MinValue));
			(float x, float y) pst = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) ped = GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

			// Component-wise min and max of the end points, e.g. (3,1) and (1,4) give min (1,1)
			// and max (3,4).
			float xmin = ((pst.x < ped.x) ? pst.x : ped.x);
			float ymin = ((pst.y < ped.y) ? pst.y : ped.y);
			float xmax = ((pst.x > ped.x) ? pst.x : ped.x);
			float ymax = ((pst.y > ped.y) ? pst.y : ped.y);
			return (new CG.V2D(xmin, ymin), new CG.V2D(xmax, ymax));
		}

	}

}
