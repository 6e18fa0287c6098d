/*
 * Code-behind for a user control whose buttons, told apart by an integer Tag, each call the main
 * window's Open図 with this control.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI {
    public partial class UCPropertyTabPropertyGridBUZAIX地中梁短期 : UCPropertyTabPropertyGridBUZAIX地中梁短期Stub {
        public UCPropertyTabPropertyGridBUZAIX地中梁短期() {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Tag must be a boxed int or the cast throws; values other than 0, 1 or 2 do nothing.
            int tag = (int)((Button)sender).Tag;
            if (tag == 0) {
                Main.MainWindow.mainWindow.Open図("", this);
            } else if (tag == 1) {
                Main.MainWindow.mainWindow.Open図("", this);
            } else if (tag == 2) {
                Main.MainWindow.mainWindow.Open図("", this);
            }
        }
    }
}
