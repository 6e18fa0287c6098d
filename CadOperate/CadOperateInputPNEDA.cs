/*
 * Input operation for 屋根面 area elements. It shares a lazily created static template, like the
 * other input operations. CreateNewYouso copies the template for the current floor, writes each
 * collected point into the copy's vertex list and sets the vertex count. DonePointSetup returns
 * true.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecPNEDA;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;
using Item = GARROLIN.JDT.SecPNEDA.Item;
using Position = GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace CadOperate
{
	internal class CadOperateInputPNEDA : CadOperateInputBaseArea
	{
		public override string MouseTooltipInfo => "屋根面 {0} 点目";

		public override string ElementName => "屋根面";

		/// <summary>
		/// Creates the shared static template on first read. CreateNewYouso reads newItemBase
		/// without this null check.
		/// </summary>
		public override DrawItemBase YousoForInputMode
		{
			get
			{
				if (CadYousoPNEDA.newItemBase == null)
				{
					CadYousoPNEDA.newItemBase = new CadYousoPNEDA(this.cadYousoDB, null);
				}
				return CadYousoPNEDA.newItemBase;
			}
		}

		public override ulong YousoMask => 64uL;

		public override bool DonePointSetup => true;

		public CadOperateInputPNEDA(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
			: base(cadEnv, cadYousoDB, eventSvr)
		{
		}

		public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
		{
			CadYousoPNEDA youso = (CadYousoPNEDA)CadYousoPNEDA.newItemBase.CreateCopy(this.cadEnv.CurFloor, false);
			// Pairs each collected point with its index and writes it to the same slot, so the
			// item's Pos must have room for Pos.Count entries.
			foreach (var entry in Pos.Select((Position value, int index) => (value, index)))
			{
				Position position = entry.value;
				int vertexIndex = entry.index;
				((ItemBase)(youso.jdtItem as Item)).Pos[vertexIndex] = position;
			}
			(youso.jdtItem as Item).図形の頂点数 = Pos.Count;
			(youso.jdtItem as Item).階 = this.cadEnv.CurFloor.isPH ? cadYousoDB.jdtData.階数 + 1 : this.cadEnv.CurFloor.No;
			// The vertex count and floor number are set before validation, so Validation sees the
			// final values. The floor is jdtData.階数 + 1 when CurFloor.isPH is set, otherwise
			// CurFloor.No.
			youso.Validation();
			yield return youso;
		}
	}
}
