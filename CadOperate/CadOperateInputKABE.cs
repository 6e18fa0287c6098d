/*
 * Two-point input mode for CadYousoKABE items. It lazily creates one shared template item and
 * turns each picked pair of positions into a copy of that template on the current floor. CheckAdd
 * runs the base checks first, then a grid-index test against the template's 壁種別, and then
 * KABE.IsValidPoint, whose result replaces the base result. The context menu adds a command that,
 * in one transaction, replaces the selected CadYousoKABE items whose 壁種別 is not 1 with
 * CadYousoTAIRYOKU_KABE copies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GARROLIN;
using GARROLIN.CadYouso;
using GARROLIN.CadYouso.ValidCheck;
using static GARROLIN.JDT.JDTFile.ItemBase;
using GARROLIN.YousoUI;

namespace CadOperate
{
	class CadOperateInputKABE : CadOperateInputBase2P
	{
		public override string MouseTooltipInfo
		{
			get { return "壁 {0} 点目"; }
		}

		public override string ElementName
		{
			get { return "壁"; }
		}

		public override GARROLIN.DrawItemBase YousoForInputMode
		{
			get { return CadYousoKABE.newItemBase ?? (CadYousoKABE.newItemBase = new CadYousoKABE(cadYousoDB, null)); }
		}

		public override ulong YousoMask
		{
			get { return 2ul; }
		}

		public CadOperateInputKABE(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
			IsOrthogonal = false;
		}

		public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
		{
			// Positions are consumed in pairs, so with 5 positions n is 2 and the odd last one is
			// dropped. DonePointSetup is set only as the sequence is enumerated.
			var n = checkResult.Pos.Count / 2;
			for (var i = 0; i < n; i++)
			{
				var newKabe = (CadYousoKABE)CadYousoKABE.newItemBase.CreateCopy(cadEnv.CurFloor, false);
				newKabe.jdtItem.Pos[0] = checkResult.Pos[i * 2];
				newKabe.jdtItem.Pos[1] = checkResult.Pos[i * 2 + 1];
				newKabe.Validation();
				DonePointSetup = true;
				yield return newKabe;
			}
		}

		public override ValidCheckResult CheckAdd(IList<Position> Pos)
		{
			var ret = base.CheckAdd(Pos);
			if (!ret.IsValid)
				return ret;

			// Differing x and differing y grid indices mean the segment is neither horizontal nor
			// vertical. That case is refused only when the template's 壁種別 is 1.
			if (Pos[0].x.idx != Pos[1].x.idx && Pos[0].y.idx != Pos[1].y.idx && CadYousoKABE.newItemBase.item.壁種別 == 1)
			{
				ret.IsValid = false;
				Common.ErrorInfo(cadEnv, "斜めの間仕切り壁は使用出来ません。");
				return ret;
			}

			ret = KABE.IsValidPoint(cadYousoDB, Floor, Pos, false);
			if (!ret.IsValid)
			{
				Common.ErrorInfo(cadEnv);
			}
			return ret;
		}

		public override IEnumerable<Control> CadContextMenuOpening()
		{
			foreach (var c in base.CadContextMenuOpening())
				yield return c;

			if (cadEnv.SelectedItems.Count > 0)
			{
				yield return new MenuItem
				{
					Header = "壁を耐力壁に変換",
					Command = new CommandBase(parameter => cadEnv.SelectedItems.OfType<CadYousoKABE>().Any(a => a.item.壁種別 != 1),
						parameter =>
						{
							cadEnv.SuspendDraw();
							cadYousoDB.BeginTransaction("壁を耐力壁に変換");
							// The list is materialized before the selection is cleared, because
							// the query reads SelectedItems lazily.
							var sel = cadEnv.SelectedItems.OfType<CadYousoKABE>().Where(a => a.item.壁種別 != 1).ToList();
							cadEnv.SelectItemClear();
							foreach (var youso in sel)
							{
								cadYousoDB.DeleteYouso(youso);
							}

							// All old items are deleted before any replacement is added, and both
							// steps happen inside the same transaction.
							foreach (var youso in sel)
							{
								var newTairyoku = CadYousoTAIRYOKU_KABE.ConvertFrom(youso);
								cadYousoDB.AddYouso(newTairyoku, youso.floorDef);
							}
							cadYousoDB.EndTransaction();
							DoModeInput(true);
							cadEnv.ResumeDraw();
						})
				};
			}
		}
	}
}
