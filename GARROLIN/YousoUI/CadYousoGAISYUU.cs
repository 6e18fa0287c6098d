/*
 * A CAD drawing element for a two-point GAISYUU item is allowed only on floors that are not roof,
 * bottom or 基礎 floors. It is drawn as a thick line between its two grid positions, after they are
 * converted to real coordinates, and it reports the box those two points span. Copies and clones
 * both go through the base copy constructor. UpdateFigure rebuilds its figures from scratch on
 * each call and tags the segment with an axis bit for selection and drawing filters.
 */
using CadDrawControl;
using CG;
using System;
using System.Windows.Controls;
using xframe;
using static GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace GARROLIN.YousoUI
{
	public class CadYousoGAISYUU : DrawItemBase
	{
		public static CadYousoGAISYUU newItemBase = null;

		public GARROLIN.JDT.SecGAISYUU.Item item { get { return (GARROLIN.JDT.SecGAISYUU.Item)jdtItem; } }
		/// <summary>
		/// Creates a fresh GAISYUU item in the database's JDT data, so each call adds a new item
		/// rather than reusing one.
		/// </summary>
		public CadYousoGAISYUU(CadYousoDB cadYousoDB, FloorDef floorDef) : base(cadYousoDB, GARROLIN.JDT.SecGAISYUU.Item.CreateNew(cadYousoDB.jdtData), floorDef)
		{

		}

		public CadYousoGAISYUU(CadYousoDB cadYousoDB, GARROLIN.JDT.JDTFile.ItemBase jdtItem, FloorDef floorDef) : base(cadYousoDB, jdtItem, floorDef)
		{

		}

		/// <summary>
		/// CreateCopy passes false for fClone and Clone passes true, so this flag is the only thing
		/// separating the two paths.
		/// </summary>
		public CadYousoGAISYUU(DrawItemBase sour, FloorDef floorDef, bool fClone) : base(sour, floorDef, fClone)
		{

		}

		public static CadYousoGAISYUU CreateDefault(CadYousoDB cadYousoDB, FloorDef floorDef)
		{
			return new CadYousoGAISYUU(cadYousoDB, floorDef);
		}

		public override bool IsValid(FloorDef floor)
		{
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
			return new CadYousoGAISYUU(this, destFloor, false);
		}

		public override xframe.XObject Clone()
		{
			return new CadYousoGAISYUU(this, floorDef, true);
		}

		/// <summary>
		/// PointAdjust runs only after the base adjustment succeeds, and both must return true for
		/// the item to count as adjusted.
		/// </summary>
		public override bool Adjust(FloorDef iFloor)
		{
			if (base.Adjust(iFloor))
			{
				if (PointAdjust())
				{
					return true;
				}

			}
			return false;
		}//public override bool Adjust(FloorDef iFloor)

		public override bool IsValidPosition(FloorDef iFloor)
		{
			if (base.IsValidPosition(iFloor))
			{
				return true;
			}
			return false;
		}

		public override void UpdateFigure(CadDrawControl.DrawControl1 control)
		{
			drawSegment_.ARGB = Common.ColorGAISYUU;

			// Clearing figures with IDs 1 and 2 first stops repeated redraws from stacking lines.
			// A null item therefore leaves the segment empty.
			drawSegment_.RemoveItemsByID(1);
			drawSegment_.RemoveItemsByID(2);

			if (item == null)
				return;

			UInt64 bitMask = Common.BitMaskSet(0, EBitSelect._ALL);

			// The axis bit is chosen from the two endpoints: X-axis if IsXAxis holds, else Y-axis
			// if IsYAxis holds, else diagonal.
			if (IsXAxis(item.Pos[0], item.Pos[1]))
				Common.BitMaskSet(ref bitMask, EBitAxis.AxisX);
			else if (IsYAxis(item.Pos[0], item.Pos[1]))
				Common.BitMaskSet(ref bitMask, EBitAxis.AxisY);
			else
				Common.BitMaskSet(ref bitMask, EBitAxis.AxisDiagonal);

			drawSegment_.SelectBitMask = bitMask;
			drawSegment_.DrawBitMask = bitMask;

			IDrawItemSegment figSegment = Common.CreateFigSegment(control, drawSegment, 1);
			IDrawItemSegment cenSegment = Common.CreateFigSegment(control, drawSegment, 2);

			cenSegment.IsSelectable = false;

			(float x, float y) = GARROLIN.JDT.GRID.GetReal(this.item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) p2 = GARROLIN.JDT.GRID.GetReal(this.item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

			// Identical endpoints draw nothing, and the normal is never computed for them.
			if (Util.IsSame((x, y), p2))
				return;

			((float x, float y) normalLever, float _) va = Util.NormalVL((x,y), p2);

			var fig = control.CreateLine();
			figSegment.AddItem(fig);

			fig.ID = 1;
			fig.P1 = (x, y);
			fig.P2 = p2;

			fig.PixelLever = va.normalLever;
			fig.PixelOffset1 = (5, 0);
			fig.PixelOffset2 = (-5, 0);

			// A pixel size type keeps the line about 10 screen pixels wide at any zoom.
			fig.Thickness = 10;
			fig.ThicknessType = ESizeType.Pixel;

			//--------------------------------------------

			cenSegment.ARGB = 0xffffffff;
			cenSegment.IsSelectable = false;

			//--------------------------------

			this.UpdateFigureScale(control);
		}//public override void UpdateFigure(CadDrawControl.DrawControl1 control)

		public override (V2D min, V2D max) GetYousoMinMax()
		{
			// An inverted box, with min at float.MaxValue and max at float.MinValue, leaves any
			// min/max union it is merged into unchanged.
			if (this.item == null)
				return (new V2D(float.MaxValue, float.MaxValue), new V2D(float.MinValue, float.MinValue));

			(float x, float y) = GARROLIN.JDT.GRID.GetReal(this.item.Pos[0].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);
			(float x, float y) p2 = GARROLIN.JDT.GRID.GetReal(this.item.Pos[1].GetGridPos(), cadYousoDB.cadEnv.IsDimMode固定);

			// For example, points (3,8) and (5,2) give min (3,2) and max (5,8).
			float minX = x <= p2.x ? x : p2.x;
			float minY = y <= p2.y ? y : p2.y;
			float maxX = x > p2.x ? x : p2.x;
			float maxY = y > p2.y ? y : p2.y;

			return (minVec: new V2D(minX, minY), maxVec: new V2D(maxX, maxY));
		}
	}
}
