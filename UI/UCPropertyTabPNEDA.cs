/*
 * Tab for PNEDA elements: sets myProperty to a new PNEDA property grid, then runs the base setup.
 */
using GARROLIN.YousoUI;

namespace UI
{
	public class UCPropertyTabPNEDA : UCPropertyTabBase<CadYousoPNEDA, GARROLIN.JDT.SecPNEDA.Item>
	{
		public override void CreateSelectedObjec()
		{
			myProperty = new UCPropertyTabPropertyGridPNEDA();
			base.CreateSelectedObjec();
		}
	}
}
