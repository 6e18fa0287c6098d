/*
 * Handles two-point rectangle input with a rectangle rubber band. The second point must differ
 * from the first in both grid x and grid y, so the rectangle has nonzero width and height.
 * AdjustPoint then turns the two clicks into a bottom-left corner followed by a top-right corner.
 */
using System.Linq;
using System.Collections.Generic;
using GARROLIN;
using GARROLIN.YousoUI;
using JDT = GARROLIN.JDT.JDTFile.ItemBase;
using CadDrawControl;

namespace CadOperate
{
	/// <summary>
	/// 要素入力Base(矩形型・直方体型用)
	/// </summary>
	class CadOperateInputBaseRect : CadOperateInputBase2P
	{
		public override bool IsOrthogonal { get { return false; } }
		public CadOperateInputBaseRect(
			CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
			rubberType = ERubberBandType.RECTANGLE;

			// 要素情報ツールチップは非表示
			eventSvr.cadDrawControl1.IsVisibleTooltip = false;
		}

		public override bool IsValidPoint(IList<JDT.Position> Pos, JDT.Position newPos)
		{
			if (!base.IsValidPoint(Pos, newPos))
				return false;

			// ポイント数が0numの場合は何もせずReturn
			if (!Pos.Any())
				return true;

			// For example, first (1,1) and second (1,4) share a column and are rejected.
			if (Pos[0].x.idx == newPos.x.idx || Pos[0].y.idx == newPos.y.idx)
				return false;

			return true;
		}

		public override (bool returns, bool isChanged, IList<JDT.Position> aPos) AdjustPoint(IList<JDT.Position> aPos)
		{
			// 左下と右上を算出する
			var left = Pos[0].x.idx < Pos[1].x.idx ? Pos[0].x : Pos[1].x;
			var bottom = Pos[0].y.idx < Pos[1].y.idx ? Pos[0].y : Pos[1].y;
			var right = Pos[0].x.idx > Pos[1].x.idx ? Pos[0].x : Pos[1].x;
			var top = Pos[0].y.idx > Pos[1].y.idx ? Pos[0].y : Pos[1].y;

			List<JDT.Position> list = new();
			// 左下を始点、右上を終点とする
			list.Add(new(left, bottom));
			list.Add(new(right, top));

			return (true, true, list);
		}
	}
}
