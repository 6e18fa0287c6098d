/*
 * Property tab for TSUKA elements: assigns its property grid to myProperty, then lets the base
 * creation run.
 */
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace UI
{
	public class UCPropertyTabTSUKA: UCPropertyTabBase<CadYousoTSUKA, SecTSUKA.Item>
	{
		public override void CreateSelectedObjec()
		{

			this.myProperty = new UCPropertyTabPropertyGridTSUKA();
			base.CreateSelectedObjec();

		}
	}
}
