/*
 * Modal one-button message dialog. Show sets the owner, title, text and button caption, then
 * blocks until the dialog closes.
 */
using System.Windows;

namespace UI
{
    /// <summary>
    /// ボタン一つのメッセージダイアログ（ボタンの文字を指定できる MessageBox）
    /// </summary>
    public partial class DlgMessage : Window
    {
        public DlgMessage()
        {
            InitializeComponent();
        }

        public static bool? Show(Window owner, string message, string title, string buttonText)
        {
            var dlg = new DlgMessage { Owner = owner, Title = title };
            dlg.txtMessage.Text = message;
            dlg.btnClose.Content = buttonText;
            // Returns true when the button was pressed. Closing the dialog any other way, such as
            // from the title bar, returns false.
            return dlg.ShowDialog();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
