/*
 * Tab for SHARI elements: assigns a new SHARI property grid to myProperty before the base
 * CreateSelectedObjec runs.
 */
using GARROLIN.YousoUI;
using System.Windows;

namespace UI
{
	/// <summary>
	/// 【自動設計追加仕様】自動設計UI設計書_20190219.pdf
	/// </summary>
	public class UCPropertyTabSHARI : UCPropertyTabBase<CadYousoSHARI, GARROLIN.JDT.SecSHARI.Item>
	{
		public override void CreateSelectedObjec()
		{
			myProperty = new UCPropertyTabPropertyGridSHARI();
			base.CreateSelectedObjec();
		}

	}
}
