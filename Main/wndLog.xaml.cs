/*
 * WPF window for log output: AddMessage appends text straight to the tbLog text box, while logText
 * raises change notifications so bindings can follow it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace  Main {
    /// <summary>
    /// wndLog.xaml の相互作用ロジック
    /// </summary>
    public partial class WndLog : Window, INotifyPropertyChanged
    {
        private string logText_ = "";

        public WndLog() {
            // The window is its own data context, so XAML bindings resolve against logText.
            this.DataContext = this;

            InitializeComponent();

        }

        /// <summary>
        /// No newline is added, so callers must supply their own line breaks.
        /// </summary>
        public void AddMessage(string message) {
            tbLog.AppendText(message);
            tbLog.ScrollToEnd();

        }

        public string logText {
            get { return logText_; }
            set {
                logText_ = value;
                // The name must match what bindings use.
                OnPropertyChanged("logText");
            }
        }

        #region " INotifyPropertyChanged メンバー "
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null
        ) {

            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }

        #endregion
    }
}
