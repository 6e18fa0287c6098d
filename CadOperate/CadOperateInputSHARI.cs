/*
 * Input operation for 線荷重 elements, with two points per element. It uses a lazily created static
 * template shared by all instances, and CreateNewYouso copies that template for the current floor.
 * CheckAdd adds SHARI.IsValidPoint after the base check.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecSHARI;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using Item = GARROLIN.JDT.SecSHARI.Item;
using Position = GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace CadOperate
{
	internal class CadOperateInputSHARI : CadOperateInputBase2P
	{
		public override string MouseTooltipInfo => "線荷重 {0} 点目";

		public override string ElementName => "線荷重";

		/// <summary>
		/// The static template is created on first read. CreateNewYouso relies on this getter
		/// having run, because it reads newItemBase directly.
		/// </summary>
		public override DrawItemBase YousoForInputMode
		{
			get
			{
				if (CadYousoSHARI.newItemBase == null)
				{
					CadYousoSHARI.newItemBase = new CadYousoSHARI(this.cadYousoDB, null);
				}
				return CadYousoSHARI.newItemBase;
			}
		}

		public override ulong YousoMask => 256uL;

		public CadOperateInputSHARI(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
		}

		public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
		{
			// The copy's floor number is jdtData.階数 + 1 when CurFloor.isPH is set, otherwise
			// CurFloor.No.
			CadYousoSHARI youso = (CadYousoSHARI)CadYousoSHARI.newItemBase.CreateCopy(this.cadEnv.CurFloor, false);
			(youso.jdtItem as Item).階 = this.cadEnv.CurFloor.isPH ? cadYousoDB.jdtData.階数 + 1 : this.cadEnv.CurFloor.No;
			youso.Validation();
			yield return youso;
		}

		public override ValidCheckResult CheckAdd(IList<Position> Pos)
		{
			ValidCheckResult validCheckResult = base.CheckAdd(Pos);
			if (validCheckResult.IsValid)
			{
				// Checked only once the base check passes. When it fails, Common.ErrorInfo is
				// called and the failing result is returned.
				validCheckResult = SHARI.IsValidPoint(this.cadYousoDB, base.Floor, Pos, false);
				if (!validCheckResult.IsValid)
				{
					Common.ErrorInfo(this.cadEnv, null);
				}
			}
			return validCheckResult;
		}
	}
}
