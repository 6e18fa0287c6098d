/*
 * Adds a property tab for the BUZAIX偏芯布基礎 element, whose CreateSelectedObjec sets up the matching
 * property grid before the base class runs.
 */
using GARROLIN;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;

namespace UI
{
    public class UCPropertyTabBUZAIX偏芯布基礎 : UCPropertyTabBase<CadYousoBUZAIX偏芯布基礎, BUZAIX偏芯布基礎>
    {
        public override void CreateSelectedObjec()
        {
            this.myProperty = new UCPropertyTabPropertyGridBUZAIX偏芯布基礎();

            base.CreateSelectedObjec();
        }
    }
}
