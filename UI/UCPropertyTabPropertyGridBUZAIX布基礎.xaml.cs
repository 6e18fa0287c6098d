/*
 * A property-tab user control whose button clicks call the main window's Open図 with the clicked
 * button's Tag string and this control.
 */
using System.Windows;
using System.Windows.Controls;


namespace UI {
	/// <summary>
	/// UCPropertyTabBUZAIX布基礎.xaml の相互作用ロジック
	/// </summary>
	public partial class UCPropertyTabPropertyGridBUZAIX布基礎 : UCPropertyTabPropertyGridBUZAIX布基礎Stub {
		internal UCPropertyTabPropertyGridBUZAIX布基礎 _uc;
		public UCPropertyTabPropertyGridBUZAIX布基礎() {
			InitializeComponent();
		}

		private void Button_Click( object sender, RoutedEventArgs e ) {
			// The Tag becomes null when it is not a string, and the cast throws unless the sender
			// is a Button.
			Main.MainWindow.mainWindow.Open図( ( (Button)sender ).Tag as string, this );
		}
    }
}
