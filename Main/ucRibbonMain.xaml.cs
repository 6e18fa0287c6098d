/*
 * A Ribbon whose floor-selection and element-selection tabs take two selection controls, created
 * elsewhere, as their data contexts, assigned by AttatchUC after construction.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Interop;
using System.Windows.Threading;

using GARROLIN.JDT;
using UI;
using UI.Extended;

using Xceed.Wpf.Toolkit;

namespace Main
{
    /// <summary>
    /// ucRibbonMain
    /// </summary>
    public partial class ucRibbonMain : System.Windows.Controls.Ribbon.Ribbon
    {
        public ucRibbonMain()
        {
            InitializeComponent();
        }

        #region public method

        /// <summary>
        /// Bindings inside each tab resolve against the control passed in; calling it again
        /// replaces both contexts.
        /// </summary>
        public void AttatchUC(UC階選択 uc階選択, UC部材選択 uc部材選択)
        {
            tab階選択.DataContext = uc階選択;
            tab要素選択.DataContext = uc部材選択;
        }

        #endregion
    }
}
