/*
 * The button handler passes the clicked button's Tag text and this control to the main window's
 * Open図 method, and UCPropertyTab梁 creates this control as its property grid before the base
 * creation step.
 */
using System.Windows;
using System.Windows.Controls;
using GARROLIN.YousoUI;

namespace UI
{
    /// <summary>
    /// UCPropertyTab梁.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGrid梁 : UCPropertyTabPropertyGrid梁Stub
    {
        public UCPropertyTabPropertyGrid梁()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button whose Tag is a string or null, or the casts throw.
            Main.MainWindow.mainWindow.Open図((string)((Button)sender).Tag, this);
        }

    }


    public class UCPropertyTab梁 : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoHARI, GARROLIN.JDT.SecHARI.Item>
    {
        public override void CreateSelectedObjec()
        {
            // This runs first, so myProperty already holds the new control when the base method
            // runs.
            this.myProperty = new UCPropertyTabPropertyGrid梁();
            base.CreateSelectedObjec();
        }
    }

}
