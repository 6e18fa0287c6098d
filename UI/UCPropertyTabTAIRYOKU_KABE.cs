/*
 * Property tab for TAIRYOKU_KABE elements: sets myProperty to its grid before the base creation
 * runs.
 */
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
	public class UCPropertyTabTAIRYOKU_KABE : UCPropertyTabBase<CadYousoTAIRYOKU_KABE, SecTAIRYOKU_KABE.Item>
	{
		public override void CreateSelectedObjec()
		{

			this.myProperty = new UCPropertyTabPropertyGridTAIRYOKU_KABE();
			base.CreateSelectedObjec();

		}
	}

}
