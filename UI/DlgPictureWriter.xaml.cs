/*
 * Print dialog that picks the output format, stored in the application settings, and the sheets to
 * produce, then runs the command of each ticked sheet. IsPDF, IsJWW and IsDXF give radio buttons a
 * two-way view of the single PrintingMode integer.
 */
using GARROLIN.YousoUI;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// 壁量印刷：出力形式（Settings.PrintingMode 0:PDF, 1:JWW, その他:DXF）と図表を選び、OK で書き出す
    /// </summary>
    public partial class DlgPictureWriter : Window, INotifyPropertyChanged
    {
        private int PrintingMode_;
        public int PrintingMode
        {
            get => PrintingMode_;
            set
            {
                // Only a real change notifies. Each notice also refreshes all three format flags,
                // so every bound control re-reads its state.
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
            // Only a true value acts. A false value, as when a radio button is unticked, is
            // ignored, so choosing one format sets the mode once.
            set { if (value) PrintingMode = 0; }
        }

        public bool IsJWW
        {
            get => PrintingMode == 1;
            set { if (value) PrintingMode = 1; }
        }

        public bool IsDXF
        {
            // Any stored value other than 0 and 1 reads as DXF, while choosing DXF stores 2.
            get => PrintingMode != 0 && PrintingMode != 1;
            set { if (value) PrintingMode = 2; }
        }

        public DlgPictureWriter(CadYousoDB cadYousoDB)
        {
            // Assigned to the backing field, so no change notices fire before the bindings exist.
            PrintingMode_ = Main.Properties.Settings.Default.PrintingMode;
            DataContext = this;
            InitializeComponent();
            // The 2F sheets are offered only for a house of two storeys or more.
            chk壁量平面図_2F.IsEnabled = chkＮ値計算表_2F.IsEnabled = chk根拠図_2F.IsEnabled = cadYousoDB.is2階建以上;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The mode is stored and saved even when no sheet is ticked.
            Main.Properties.Settings.Default.PrintingMode = PrintingMode;
            Main.Properties.Settings.Default.Save();
            // Each ticked sheet is written by its 詳細計算 menu command, which reads PrintingMode.
            var uc = Main.MainWindow.mainWindow.uc階選択;
            foreach (var (check, command) in new (CheckBox, CommandBase)[] {
                (chk壁量計算表, uc.Cmdwnd壁量計算表), (chk壁量平面図_1F, uc.Cmdwnd壁量平面図_1F), (chk壁量平面図_2F, uc.Cmdwnd壁量平面図_2F),
                (chkＮ値計算表_1F, uc.CmdwndＮ値計算表_1F), (chkＮ値計算表_2F, uc.CmdwndＮ値計算表_2F),
                (chk根拠図_1F, uc.Cmdwnd根拠図_1F), (chk根拠図_2F, uc.Cmdwnd根拠図_2F), (chk面積表, uc.Cmdwnd面積表) })
            {
                // A disabled 2F box is skipped even if it is ticked, so a single-storey house
                // never runs the 2F commands.
                if (check.IsEnabled && check.IsChecked == true)
                    command.Execute(null);
            }
            // Closes the dialog with true after all ticked commands have run in list order.
            DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
