/*
 * Input operation for 床面外周 elements, with two points per element. YousoForInputMode lazily creates
 * a static template that every instance shares. CheckAdd runs the base check and then
 * GAISYUU.IsValidPoint. CreateNewYouso copies the template for the current floor.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecGAISYUU;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using Item = GARROLIN.JDT.SecGAISYUU.Item;
using Position = GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace CadOperate
{
	internal class CadOperateInputGAISYUU : CadOperateInputBase2P
	{
		public override string MouseTooltipInfo => "床面外周 {0} 点目";

		public override string ElementName => "床面外周";

		/// <summary>
		/// The template is static, so edits made to it carry over between instances. CreateNewYouso
		/// uses it directly, so this getter must have run first.
		/// </summary>
		public override DrawItemBase YousoForInputMode
		{
			get
			{
				if (CadYousoGAISYUU.newItemBase == null)
				{
					CadYousoGAISYUU.newItemBase = new CadYousoGAISYUU(this.cadYousoDB, null);
				}
				return CadYousoGAISYUU.newItemBase;
			}
		}

		public override ulong YousoMask => 512uL;

		public CadOperateInputGAISYUU(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
		}

		public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
		{
			// The copy takes its floor number from CurFloor.No, or jdtData.階数 + 1 when
			// CurFloor.isPH is set, for example 4 in a three-floor building.
			CadYousoGAISYUU youso = (CadYousoGAISYUU)CadYousoGAISYUU.newItemBase.CreateCopy(this.cadEnv.CurFloor, false);
			(youso.jdtItem as Item).階 = this.cadEnv.CurFloor.isPH ? cadYousoDB.jdtData.階数 + 1 : this.cadEnv.CurFloor.No;
			youso.Validation();
			yield return youso;
		}

		public override ValidCheckResult CheckAdd(IList<Position> Pos)
		{
			ValidCheckResult validCheckResult = base.CheckAdd(Pos);
			if (validCheckResult.IsValid)
			{
				// Runs only after the base check passes. A failure here also calls
				// Common.ErrorInfo before the result is returned.
				validCheckResult = GAISYUU.IsValidPoint(this.cadYousoDB, base.Floor, Pos, false);
				if (!validCheckResult.IsValid)
				{
					Common.ErrorInfo(this.cadEnv, null);
				}
			}
			return validCheckResult;
		}
	}
}
