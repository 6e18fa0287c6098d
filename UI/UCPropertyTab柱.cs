// UCPropertyTab柱.cs
using System.Windows;
using System.Windows.Controls;

using GARROLIN.JDT;
using GARROLIN.YousoUI;

namespace UI
{
  public class UCPropertyTab柱 : UCPropertyTabBase<CadYousoHASHIRA, SecHASHIRA.Item>
  {
    public override void CreateSelectedObjec()
    {
      // Assigns the 柱 property grid to myProperty first, so the base call runs with it already in
      // place.
      this.myProperty = new UCPropertyTabPropertyGrid柱();
      base.CreateSelectedObjec();
    }
  }
}
