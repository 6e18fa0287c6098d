/*
 * Binds the BUZAIX地中梁長期 element types to a property tab, and assigns
 * UCPropertyTabPropertyGridBUZAIX地中梁長期 to myProperty before base.CreateSelectedObjec is called.
 */
namespace UI
{
	public class UCPropertyTabBUZAIX地中梁長期 : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoBUZAIX地中梁長期, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX地中梁長期>
	{
		public override void CreateSelectedObjec()
		{
			myProperty = new UCPropertyTabPropertyGridBUZAIX地中梁長期();
			base.CreateSelectedObjec();
		}
	}
}
