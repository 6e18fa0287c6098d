/*
 * A property-grid tab control whose buttons pass their Tag string and the control itself to the
 * main window's Open図.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    public partial class UCPropertyTabPropertyGridBUZAIXべた基礎梁 : UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub
    {
        public UCPropertyTabPropertyGridBUZAIXべた基礎梁()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A non-Button sender or a non-string Tag throws InvalidCastException.
            Main.MainWindow.mainWindow.Open図((string)((Button)sender).Tag, this);
        }
    }
}
