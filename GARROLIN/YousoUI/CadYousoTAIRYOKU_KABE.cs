/*
 * Wraps an Item as a two-point wall element drawn in plan as a thin bar with optional brace marks
 * and labels, and in 3D as an optional panel box plus up to two diagonal brace boxes. item.alpNZX
 * packs two brace codes, the low byte read as alpR and the high byte as alpL, and UpdateFigure and
 * UpdateFigure3D decode it the same way. Create3DNode makes the node and hands it to
 * UpdateFigure3D, which clears and refills it on each call. Validation can rewrite 筋違タイプ, and
 * ConvertFrom builds one of these from a CadYousoKABE by its end points.
 */
using CadDrawControl;
using CadDrawControl3D;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecTAIRYOKU_KABE;
using static GARROLIN.JDT.JDTFile.ItemBase;
using System.Drawing;
using System.Dynamic;
using System.Windows;
using xframe;

namespace GARROLIN.YousoUI
{
	public class CadYousoTAIRYOKU_KABE : DrawItemBase
	{
		public static CadYousoTAIRYOKU_KABE newItemBase = null;

		/// <summary>
		/// Casts jdtItem to Item; null when jdtItem is absent or of another type.
		/// </summary>
		public Item item
		{
			get { return jdtItem as Item; }
		}

		public CadYousoTAIRYOKU_KABE(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, Item.CreateNew(cadYousoDB.jdtData), floorDef)
		{ }

		public CadYousoTAIRYOKU_KABE(CadYousoDB cadYousoDB, GARROLIN.JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef)
			: base(cadYousoDB, jdtItem, floorDef)
		{ }

		public CadYousoTAIRYOKU_KABE(DrawItemBase sour, FloorDef floorDef, bool fClone)
			: base(sour, floorDef, fClone)
		{ }

		public static CadYousoTAIRYOKU_KABE CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
		{
			CadYousoTAIRYOKU_KABE dst = new CadYousoTAIRYOKU_KABE(cadYousoDB, floorDef);
			return dst;
		}

		/// <summary>
		/// Null, roof, bottom and 基礎 floors are rejected; any other floor accepts the wall.
		/// </summary>
		public override bool IsValid(FloorDef floor)
		{
			if (floor == null)
				return false;

			if (floor.isRoof)		//一番上は無し
				return false;
			if (floor.isBottomFloor)	//一番下は無し
				return false;

			if (floor.is基礎)
				return false;
			return true;
		}

		//整合性チェック。不正値有ればfalseを返す。
		public override bool Validation()
		{
			// Base checks run first; once they pass this always returns true, though it may change
			// the item.
			if (!base.Validation())
				return false;

			//筋違寸法=0の場合、筋違タイプを「筋違無し」とする
			if(item.筋違寸法 == 0)
			{
				item.筋違タイプ = 0;	//筋違無し
			}

			return true;

		}

		public override DrawItemBase CreateCopy(FloorDef destFloor, bool forPasteInput=false)
		{
			return new CadYousoTAIRYOKU_KABE(this, destFloor, false);
		}

		public override XObject Clone()
		{
			return new CadYousoTAIRYOKU_KABE(this, this.floorDef, true);
		}

		/// <summary>
		/// Only the two end positions are carried over; every other item field keeps the value
		/// Item.CreateNew gives.
		/// </summary>
		static public CadYousoTAIRYOKU_KABE ConvertFrom(CadYousoKABE sour)
		{
			CadYousoTAIRYOKU_KABE dst = new CadYousoTAIRYOKU_KABE(sour.cadYousoDB, sour.floorDef);
			dst.Positions[0] = sour.Positions[0];
			dst.Positions[1] = sour.Positions[1];

			return dst;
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
			if( base.IsValidPosition(iFloor) )
				return true;
			return false;
		}

		public override void UpdateFigure(DrawControl1 control)
		{
			drawSegment_.ARGB = Common.ColorTAIRYOKUKABE;
			// Old items are removed before the null check, so they go even when item is null.
			drawSegment_.RemoveItemsByID( (int)EDrawItemSegment.MEMBER);
			drawSegment_.RemoveItemsByID((int)EDrawItemSegment.TEXT);
			if (this.item == null)
				return;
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
			// Coincident ends give no direction, so the figure is left empty.
			if (Util.IsSame(pst, ped))
				return;
			(float x, float y) pct = new ( ( (pst.x + ped.x) * 0.5f), ((pst.y + ped.y) * 0.5f));
			((float, float) dirUnit, float len) = Util.NormalVL(pst, ped);
			// For example alpNZX 0x0203 gives alpR 3 and alpL 2.
			int alpR = (item.alpNZX & 0x00ff);
			int alpL = (item.alpNZX & 0xff00) >> 8;
			{
				IDrawItemRect rect = control.CreateRect();
				figSegment.AddItem(rect);
				rect.CenterP = pct;
				rect.XDir = dirUnit;
				rect.Width = len;
				// A zero-height rect widened by 2 pixels to each side gives a 4-pixel bar, pulled
				// in 5 pixels at each end along dirUnit.
				rect.Height = 0;
				rect.PixelOffsetLeftTop = (5, 2);
				rect.PixelOffsetLeftBottom = (5, -2);
				rect.PixelOffsetRightTop = (-5, 2);
				rect.PixelOffsetRightBottom = (-5, -2);
			}
			// 真壁 adds a 7.05-pixel X mark at the midpoint that cannot be selected.
			if(item.真壁 == true)
			{
				IDrawItemX xx = control.CreateX();
				figSegment.AddItem(xx);
				xx.IsSelectable = false;
				xx.P = pct;
				xx.R = 7.05f;
				xx.RType = ESizeType.Pixel;
			}
			// Any brace code draws a 20-pixel bar offset -17 pixels from the wall; alpR adds a
			// post at -offA and a diagonal to the far end, alpL the mirror image, so both codes
			// together show crossed diagonals.
			if (alpR != 0 || alpL != 0)
			{
				const float	offV = 10;
				const float	offH = 17;
				const float	offA = 10;
				IDrawItemLine line = control.CreateLine();
				figSegment.AddItem(line);
				line.IsSelectable = true;
				line.P1 = pct;
				line.P2 = pct;
				line.PixelLever = dirUnit;
				line.PixelOffset1 = (-offA, -offH);
				line.PixelOffset2 = (offA, -offH);
				if (alpR != 0)
				{
					line = control.CreateLine();
					figSegment.AddItem(line);
					line.P1 = pct;
					line.P2 = pct;
					line.PixelLever = dirUnit;
					line.PixelOffset1 = (-offA, -offV);
					line.PixelOffset2 = (-offA, -offH);
					line = control.CreateLine();
					figSegment.AddItem(line);
					line.P1 = pct;
					line.P2 = pct;
					line.PixelLever = dirUnit;
					line.PixelOffset1 = (-offA, -offV);
					line.PixelOffset2 = (offA, -offH);
				}
				if (alpL != 0)
				{
					line = control.CreateLine();
					figSegment.AddItem(line);
					line.P1 = pct;
					line.P2 = pct;
					line.PixelLever = dirUnit;
					line.PixelOffset1 = (offA, -offV);
					line.PixelOffset2 = (offA, -offH);
					line = control.CreateLine();
					figSegment.AddItem(line);
					line.P1 = pct;
					line.P2 = pct;
					line.PixelLever = dirUnit;
					line.PixelOffset1 = (offA, -offV);
					line.PixelOffset2 = (-offA, -offH);
				}
			}

			//斜め壁ではない
			if (!Position.Is斜め(jdtItem.Pos[0], jdtItem.Pos[1]))
			{
				//文字だけは、かならず座標に対し、同じオフセットをしなければならないのでここで宣言
				figSegmentText.ARGB = 0xffffffff;
				// Labels are drawn only for walls that are not diagonal; a diagonal wall shows
				// just the bar and marks.
				figSegmentText.IsSelectable = true;

				IDrawItemText text = control.CreateText();
				figSegmentText.AddItem(text);
				text.ID = (int)EDrawItemSegment.MEMBER;
				text.DrawBitMaskText = 0x40ul;
				text.HeightType = ESizeType.Pixel;
				text.Height = cadYousoDB.cadEnv.TextSizeCad;
				text.ARGB = Common.ColorCadText;

				float roate = (float)Util.AngleRad(dirUnit);

				text.AngleRad = roate;
				text.hAlignment = HAlignment.Center;
				text.vAlignment = VAlignment.Bottom;
				text.Text = "X";
				text.P = pct;
				text.PixelLever = dirUnit;
				text.PixelOffset = (0, 5);
				{
					//面材壁倍率
					string strMen = item.面材壁倍率.ToString("F1");
					// A letter follows the value, alpR taking priority over alpL: 面材壁倍率 2.5 with
					// alpR 3 prints "2.5C", and with no code just "2.5".
					int alpmask = alpR != 0 ? alpR : alpL;
					if (alpmask != 0)
						strMen += (char)(((int)'A') + alpmask - 1);

					text.Text = strMen;
				}
				// Same anchor, alignment and offset as the first label but with different
				// DrawBitMaskText bits; with "0.0##" a 横架材天端間高さ of 3 prints "3.0" and 2.735 prints
				// "2.735".
				text = control.CreateText();
				figSegmentText.AddItem(text);
				text.ID = (int)EDrawItemSegment.TEXT;
				text.DrawBitMaskText = 0x80ul;
				text.HeightType = ESizeType.Pixel;
				text.Height = cadYousoDB.cadEnv.TextSizeCad;
				text.ARGB = Common.ColorCadText;
				text.AngleRad = roate;
				text.hAlignment = HAlignment.Center;
				text.vAlignment = VAlignment.Bottom;
				text.P = pct;
				text.PixelLever = dirUnit;
				text.PixelOffset = (0, 5);
				//横架材天端間高さ(未設定時は"A")
				text.Text = (item.横架材天端間高さ != 0) ? item.横架材天端間高さ.ToString("0.0##") : "A";
			}

			UpdateFigureScale(control);
		}

		//要素集合で持つOBB
		public override (CG.V2D min, CG.V2D max) GetYousoMinMax()
		{
			if (item == null)
				return (new CG.V2D(float.MaxValue, float.MaxValue), new CG.V2D(float.MinValue, float.MinValue));
			(float x, float y) pst = GRID.GetReal(item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) ped = GRID.GetReal(item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

			float xmin = ((pst.x < ped.x) ? pst.x : ped.x);
			float ymin = ((pst.y < ped.y) ? pst.y : ped.y);
			float xmax = ((pst.x > ped.x) ? pst.x : ped.x);
			float ymax = ((pst.y > ped.y) ? pst.y : ped.y);
			return (new CG.V2D(xmin, ymin), new CG.V2D(xmax, ymax));
		}

		/*3次元表示*/
		public override IDrawNode Create3DNode(CadDrawControl.CadDrawControl3D1 control)
		{
			// UserObject points back to this element, and the node's contents come from
			// UpdateFigure3D.
			draw3DNode = control.CreateNode();
			//名前
			draw3DNode.Name = "耐力壁";
			//UserObjectを設定する
			draw3DNode.UserObject = this;
			//個表示設定
			UpdateFigure3D(control);

			return draw3DNode;
		}
		//3次元表示
		public override bool UpdateFigure3D(CadDrawControl.CadDrawControl3D1 control)
		{
			if (draw3DNode == null)
				return false;

			// alpR wins over alpL, so when both are set the two braces share the section chosen
			// from alpR.
			int alp = 0;
			int alpR = (item.alpNZX & 0x00ff);
			int alpL = (item.alpNZX & 0xff00) >> 8;
			alp = (alpR != 0) ? alpR : alpL;

			// Old geometry is cleared first so each call rebuilds the node.
			draw3DNode.ClearItems();
			// The wall spans from the level at offset -1 up to the level at offset 0, lowered
			// below by 最小梁せい divided by 100.
			float hBa = Common.LevelOffset(cadYousoDB, floorDef, -1);
			float hTp = Common.LevelOffset(cadYousoDB, floorDef, 0);
			hTp -= Common.最小梁せい( cadYousoDB, floorDef) / 100f;	//層の天端から梁せいを差し引く


			(float x, float y) pst = GRID.GetReal(item.Pos[0].GetGridPos(), false);
			(float x, float y) ped = GRID.GetReal(item.Pos[1].GetGridPos(), false);

			// The panel box is built only when 面材壁倍率 is nonzero; the plan points come from GetReal
			// with false rather than the cadEnv setting used in plan.
			if (item.面材壁倍率 != 0)
			{
				IDrawGNode dWall = control.CreateGNode();
				dWall.RGBA = Common.ColorFromUint(Common.ColorPersMenzai);
				draw3DNode.AddNode(dWall);
				float wh = 0.0525f;		//両端の控え寸法
				// Comparing squared lengths avoids a root; a wall shorter than 2 × 0.0525 returns
				// false here, before any brace is added and without calling Draw.
				if (Util.SqureDistance(pst, ped) < (wh * 2) * (wh * 2))
					return false;
				(pst, ped) =Common.ExpandPoint(pst, ped, -wh, -wh);
				(float x, float y) pc = Util.Mul(Util.Add(pst, ped), 0.5);
				float hbody = (hTp - hBa);
				// A non-positive height falls back to 0.105 so the box keeps a size.
				if (hbody <= 0)
					hbody = 0.105f;
				float tube = 0.01f;
				if (tube <= 0)
					tube = 0.01f;
				float wlen = (float)Util.Length(pst, ped);
				IDrawGeoCube box = control.CreateDrawGeoCube();
				// The box is length by 0.01 by height, centred at mid height and turned about Z by
				// the direction from ped to pst.
				box.Size = ( wlen, tube, hbody);
				box.Position = ( pc.x, pc.y, (hBa+ hTp)*0.5f );
				box.RotateAxisZ = (float)Util.AngleRad(Util.NormalV(ped, pst));
				dWall.AddGeometry(box);
			}

			// The brace node is added even when no brace code is set, leaving it empty.
			IDrawGNode dWX = control.CreateGNode();
			dWX.RGBA = Common.ColorFromUint(Common.ColorPersSuzitigai);
			draw3DNode.AddNode(dWX);
			{
				(float x, float y, float z) st = new(pst.x, pst.y, hBa);
				(float x, float y, float z) ed = new(ped.x, ped.y, hTp);
				(float x, float y, float z) cntr = Util.Mul(Util.Add(st, ed), 0.5);
				// 90 divided by 1000 gives a thickness of 0.09.
				float thick = 90;		//筋違厚
				thick /= 1000f;
				int dh;
				// Code 3 gives 45, so hite becomes 0.045; code 0 and any code above 4 use 90.
				switch (alp)
				{
					case 4: dh = 90; break;
					case 3: dh = 45; break;
					case 2: dh = 30; break;
					case 1: dh = 15; break;
					default: dh = 90; break;
				}
				float hite = dh;
				hite /= 1000f;
				// Length of the 3D diagonal from the bottom of one end to the top of the other.
				float wlen = (float)Util.Length(st, ed);
				if (alpR != 0)
				{
					IDrawGeoCube box = control.CreateDrawGeoCube();
					box.Size = (wlen, hite, thick);
					box.Position = (cntr.x, cntr.y, cntr.z);
					// Tilted about Y by the slope of height over plan length; alpR takes the
					// negative angle and alpL the positive one, so the two boxes cross at cntr.
					box.RotateAxisY = -(float)Util.AngleRad(Util.NormalV((0, 0), ((float)Util.Length(pst, ped), hTp - hBa)));
					box.RotateAxisZ = (float)Util.AngleRad(Util.NormalV(ped, pst));
					dWX.AddGeometry(box);

				}
				if (alpL != 0)
				{
					IDrawGeoCube box = control.CreateDrawGeoCube();
					box.Size = (wlen, hite, thick);
					box.Position = (cntr.x, cntr.y, cntr.z);
					box.RotateAxisY = (float)Util.AngleRad(Util.NormalV((0, 0), ((float)Util.Length(pst, ped), hTp - hBa)));
					box.RotateAxisZ = (float)Util.AngleRad(Util.NormalV(ped, pst));
					dWX.AddGeometry(box);
				}

			}
			// Redraws the control once the node has been rebuilt.
			control.Draw();

			return true;
		}
		public override void Delete3DNode()
		{
			base.Delete3DNode();
		}


	}

}
