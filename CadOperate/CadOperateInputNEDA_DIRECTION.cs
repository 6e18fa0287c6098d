/*
 * Rectangle input mode that fills the picked range with one CadYousoNEDA_DIRECTION per grid cell,
 * each copied from a lazily created shared template. After adding, it deletes older items of that
 * type on the same floor that sit at any newly used position. DonePointSetup is fixed to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARROLIN;
using GARROLIN.CadYouso;
using GARROLIN.CadYouso.ValidCheck;
using static GARROLIN.JDT.JDTFile.ItemBase;
using GARROLIN.YousoUI;

namespace CadOperate
{
	class CadOperateInputNEDA_DIRECTION : CadOperateInputBaseRect
	{
		public override string MouseTooltipInfo
		{
			get { return "床面範囲 {0} 点目"; }
		}

		public override string ElementName
		{
			get { return "床面"; }
		}

		public override GARROLIN.DrawItemBase YousoForInputMode
		{
			get { return CadYousoNEDA_DIRECTION.newItemBase ?? (CadYousoNEDA_DIRECTION.newItemBase = new CadYousoNEDA_DIRECTION(cadYousoDB, null)); }
		}

		public override ulong YousoMask
		{
			get { return 32ul; }
		}

		public override bool DonePointSetup
		{
			get { return true; }
		}

		public CadOperateInputNEDA_DIRECTION(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
			IsEnableQuadrant = true;
		}

		public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
		{
			var xIdx1 = Pos[0].x.idx;
			var yIdx1 = Pos[0].y.idx;
			var xIdx2 = Pos[1].x.idx;
			var yIdx2 = Pos[1].y.idx;
			// The loops are half-open and ascending, so nothing is created unless Pos[1]'s index
			// is greater than Pos[0]'s. For example, x indices 2 to 5 give cells 2, 3 and 4. Grid
			// indices with no position are skipped.
			for (var x = xIdx1; x < xIdx2; x++)
				for (var y = yIdx1; y < yIdx2; y++)
				{
					var pos = cadYousoDB.GetPositionByGridIndex(x, y);
					if (pos != null)
					{
						var newNEDA_DIRECTION = (CadYousoNEDA_DIRECTION)CadYousoNEDA_DIRECTION.newItemBase.CreateCopy(cadEnv.CurFloor, false);
						newNEDA_DIRECTION.jdtItem.Pos[0] = pos;
						if (cadEnv.CurFloor.isRoof)
							newNEDA_DIRECTION.item.せん断耐力 = -1;
						newNEDA_DIRECTION.Validation();
						yield return newNEDA_DIRECTION;
					}
				}
		}

		public override bool PostProcAdd(IEnumerable<DrawItemBase> newElem)
		{
			// 下に重なっている床は削除
			foreach (var e in cadYousoDB.EnumYouso(cadEnv.CurFloor, typeof(CadYousoNEDA_DIRECTION)).Where(a => !newElem.Contains(a)).Where(a => newElem.Any(b => a.jdtItem.Pos[0] == b.jdtItem.Pos[0])).ToList())
			{
				// ToList copies the matches first, so deleting items does not change the sequence
				// being iterated.
				cadYousoDB.DeleteYouso(e);
			}
			return true;
		}
	}
}
