/*
 * Property tab for べた基礎梁 elements; it installs its own property grid before the base class builds
 * the selected object.
 */
using GARROLIN.YousoUI;
using System.Runtime.CompilerServices;

namespace UI
{
    public class UCPropertyTabBUZAIXべた基礎梁:UCPropertyTabBase<CadYousoBUZAIXべた基礎梁, GARROLIN.JDT.SecHARI.Item>
    {

        public override void CreateSelectedObjec()
        {
            myProperty = new UCPropertyTabPropertyGridBUZAIXべた基礎梁();
            base.CreateSelectedObjec();
        }
    }
}
