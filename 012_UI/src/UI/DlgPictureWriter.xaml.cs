using GARROLIN.YousoUI;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace UI
{
    /// <summary>
    /// 壁量印刷の設定：壁量計算表・平面図などの出力形式（Settings.PrintingMode 0:PDF, 1:JWW, その他:DXF）を選ぶ
    /// </summary>
    public partial class DlgPictureWriter : Window, INotifyPropertyChanged
    {
        private int PrintingMode_;
        public int PrintingMode
        {
            get => PrintingMode_;
            set
            {
                if (PrintingMode_ != value)
                {
                    PrintingMode_ = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(IsPDF));
                    OnPropertyChanged(nameof(IsJWW));
                    OnPropertyChanged(nameof(IsDXF));
                }
            }
        }

        public bool IsPDF
        {
            get => PrintingMode == 0;
            set { if (value) PrintingMode = 0; }
        }

        public bool IsJWW
        {
            get => PrintingMode == 1;
            set { if (value) PrintingMode = 1; }
        }

        public bool IsDXF
        {
            get => PrintingMode != 0 && PrintingMode != 1;
            set { if (value) PrintingMode = 2; }
        }

        public DlgPictureWriter(CadYousoDB cadYousoDB)
        {
            PrintingMode_ = Main.Properties.Settings.Default.PrintingMode;
            DataContext = this;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Main.Properties.Settings.Default.PrintingMode = PrintingMode;
            Main.Properties.Settings.Default.Save();
            DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
