/*
 * Property tab for the BUZAIX地中梁短期 element type; it installs its own property grid before the base
 * tab setup runs.
 */
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;

namespace UI
{
    public class UCPropertyTabBUZAIX地中梁短期 : UCPropertyTabBase<CadYousoBUZAIX地中梁短期, BUZAIX地中梁短期>
    {
        public override void CreateSelectedObjec()
        {
            this.myProperty = new UCPropertyTabPropertyGridBUZAIX地中梁短期();
            base.CreateSelectedObjec();
        }
    }
}
