/*
 * Edits three lists of named cross-section patterns, kept under the kinds BETA, SLAB and NUNO, and
 * stores them in one space-separated text file. The constructor loads that file into the SaveList
 * collections. Selecting a list entry copies its name and values into the PatternName/PatternData
 * properties. The Add and Delete buttons and the Delete key change the collections, and OK writes
 * all three back in the order BETA, SLAB, NUNO. Each saved line holds kind, name, number and
 * values, and a PatternListItem keeps the number as Data[0] ahead of the values. IsModified tracks
 * unsaved edits so that closing can offer to save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;

namespace UI
{
    /// <summary>
    /// DlgKisoDanmenConfig.xaml の相互作用ロジック
    /// </summary>
    public partial class DlgKisoDanmenConfig : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by hand through OnPropertyChanged, because none of the pattern property setters
        /// below notify by themselves.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        CadOperate.CadEnv cadEnv;
        GARROLIN.YousoUI.CadYousoDB cadYousoDB;

        /// <summary>
        /// True after an accepted keystroke, an add, a delete or a file read. Cleared only after OK
        /// writes the file, and Window_Closing reads it to decide whether to prompt.
        /// </summary>
        private bool IsModified { get; set; }

        /// <summary>
        /// LoadConfigFile runs before InitializeComponent. The SaveList collections already exist
        /// at that point because property initializers run before the constructor body, so the
        /// lists are filled before any control or binding is created.
        /// </summary>
        public DlgKisoDanmenConfig(CadOperate.CadEnv cadEnv, GARROLIN.YousoUI.CadYousoDB cadYousoDB)
        {
            this.cadEnv = cadEnv;
            this.cadYousoDB = cadYousoDB;

            // DataContext is the window itself, so bindings resolve against the SaveList,
            // PatternName, PatternData and CalcData properties declared here.
            this.DataContext = this;
            LoadConfigFile();

            InitializeComponent();
        }

        /// <summary>
        /// One collection per pattern kind. Add, Delete and the Delete key edit these in place, and
        /// OK writes them to disk in declaration order.
        /// </summary>
        public ObservableCollection<PatternListItem> SaveList_BETA { get; set; } = new ObservableCollection<PatternListItem>();
        public ObservableCollection<PatternListItem> SaveList_SLAB { get; set; } = new ObservableCollection<PatternListItem>();
        public ObservableCollection<PatternListItem> SaveList_NUNO { get; set; } = new ObservableCollection<PatternListItem>();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Aligns the dialog's top with the main window when that window is in normal state,
            // and shrinks the dialog so it is never taller than the main window. For any other
            // state, only Top is clamped to be non-negative and the height is limited by
            // ActualHeight.
            if (Main.MainWindow.mainWindow.WindowState == WindowState.Normal)
            {
                Top = Main.MainWindow.mainWindow.Top;
                if (Height > Main.MainWindow.mainWindow.Height)
                {
                    Height = Main.MainWindow.mainWindow.Height;
                }
            }
            else
            {
                if (Top < 0)
                {
                    Top = 0;
                }
                if (Height > Main.MainWindow.mainWindow.ActualHeight)
                {
                    Height = Main.MainWindow.mainWindow.ActualHeight;
                }
            }

            // The three section images are embedded resources under the fixed prefix
            // "Main.Resources.png.". A name that is not found yields a null stream, and that image
            // is simply left unset.
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            List<string> fileNames = new List<string>()
            {
                "KisoDanmen_Beta.png",
                "KisoDanmen_Slab.png",
                "KisoDanmen_Nuno.png"
            };
            foreach (string fileName in fileNames)
            {
                using (Stream stream = assembly.GetManifestResourceStream("Main.Resources.png." + fileName))
                {
                    if (stream != null)
                    {
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = stream;
                        // OnLoad decodes the whole image during EndInit, which allows the using
                        // block to dispose the stream right afterwards without losing the picture.
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.EndInit();
                        if (fileName == "KisoDanmen_Beta.png")
                            this.ImageBeta.Source = bi;
                        else if (fileName == "KisoDanmen_Slab.png")
                            this.ImageSlab.Source = bi;
                        else if (fileName == "KisoDanmen_Nuno.png")
                            this.ImageNuno.Source = bi;
                    }
                }
            }
        }

        #region BETA（べた基礎(梁)）関連
        /// <summary>
        /// The BETA edit state. The name comes from the selected item, and the array holds the
        /// pattern number at index 0 followed by six values, so the default has seven "0" entries.
        /// </summary>
        private string PatternName_BETA_ = "";
        private string[] PatternData_BETA_ = new string[] { "0", "0", "0", "0", "0", "0", "0" };

        public string PatternName_BETA
        {
            get => PatternName_BETA_;
            set
            {
                PatternName_BETA_ = value;
            }
        }

        /// <summary>
        /// The setter does not raise PropertyChanged; ChangeData_BETA raises it after assigning.
        /// The array is the item's own Data instance, not a copy, so writes to its elements also
        /// change that stored item.
        /// </summary>
        public string[] PatternData_BETA
        {
            get => PatternData_BETA_;
            set
            {
                PatternData_BETA_ = value;
            }
        }

        /// <summary>
        /// Reads the tu and h1 text boxes directly rather than PatternData_BETA, and multiplies
        /// them by 0.000001. For example, tu 150 and h1 400 give 150 × 400 × 0.000001 = 0.06. Any
        /// exception, such as an empty or non-numeric box or a box that does not exist yet, yields
        /// 0.
        /// </summary>
        public double CalcData_BETA_g1
        {
            get
            {
                try
                {
                    return double.Parse(PatternData_BETA_tu.Text) * double.Parse(PatternData_BETA_h1.Text) * 0.000001;
                }catch(Exception ex)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Same rule as g1, using the td and h2 boxes. For example, td 200 and h2 300 give 0.06.
        /// </summary>
        public double CalcData_BETA_g2
        {
            get
            {
                try
                {
                    return double.Parse(PatternData_BETA_td.Text) * double.Parse(PatternData_BETA_h2.Text) * 0.000001;
                }catch(Exception ex)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Called from ListBox_SelectionChanged. Besides the name and data, it refreshes both
        /// computed values, because they depend on text boxes that change with the new data.
        /// </summary>
        private void ChangeData_BETA(PatternListItem item)
        {
            this.PatternName_BETA = item.PatternName;
            this.PatternData_BETA = item.Data;
            OnPropertyChanged("PatternName_BETA");
            OnPropertyChanged("PatternData_BETA");
            OnPropertyChanged("CalcData_BETA_g1");
            OnPropertyChanged("CalcData_BETA_g2");
        }
        #endregion

        #region SLAB（地中梁付土間コンクリート）関連
        private string PatternName_SLAB_ = "";
        /// <summary>
        /// The SLAB state holds the pattern number at index 0 plus two values, and it has no
        /// computed values.
        /// </summary>
        private string[] PatternData_SLAB_ = new string[] { "0", "0", "0" };

        public string PatternName_SLAB
        {
            get => PatternName_SLAB_;
            set
            {
                PatternName_SLAB_ = value;
            }
        }

        public string[] PatternData_SLAB
        {
            get => PatternData_SLAB_;
            set
            {
                PatternData_SLAB_ = value;
            }
        }

        private void ChangeData_SLAB(PatternListItem item)
        {
            this.PatternName_SLAB = item.PatternName;
            this.PatternData_SLAB = item.Data;
            OnPropertyChanged("PatternName_SLAB");
            OnPropertyChanged("PatternData_SLAB");
        }
        #endregion

        #region NUNO（布基礎）関連
        private string PatternName_NUNO_ = "";
        /// <summary>
        /// The NUNO state holds the pattern number at index 0 plus five values.
        /// </summary>
        private string[] PatternData_NUNO_ = new string[] { "0", "0", "0", "0", "0", "0" };

        public string PatternName_NUNO
        {
            get => PatternName_NUNO_;
            set
            {
                PatternName_NUNO_ = value;
            }
        }

        public string[] PatternData_NUNO
        {
            get => PatternData_NUNO_;
            set
            {
                PatternData_NUNO_ = value;
            }
        }

        public double CalcData_NUNO_g1
        {
            get
            {
                try
                {
                    return double.Parse(PatternData_NUNO_tu.Text) * double.Parse(PatternData_NUNO_h1.Text) * 0.000001;
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Uses tu times the difference h2 − d1. For example, tu 150, h2 600 and d1 200 give 150 ×
        /// 400 × 0.000001 = 0.06. A parse failure in any of the three boxes yields 0.
        /// </summary>
        public double CalcData_NUNO_g2
        {
            get
            {
                try
                {
                    return double.Parse(PatternData_NUNO_tu.Text) * (double.Parse(PatternData_NUNO_h2.Text) - double.Parse(PatternData_NUNO_d1.Text)) * 0.000001;
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
        }

        private void ChangeData_NUNO(PatternListItem item)
        {
            this.PatternName_NUNO = item.PatternName;
            this.PatternData_NUNO = item.Data;
            OnPropertyChanged("PatternName_NUNO");
            OnPropertyChanged("PatternData_NUNO");
            OnPropertyChanged("CalcData_NUNO_g1");
            OnPropertyChanged("CalcData_NUNO_g2");
        }
        #endregion

        #region 入力チェック
        /// <summary>
        /// Refreshes the computed values whenever a box whose name contains BETA or NUNO changes.
        /// SLAB boxes trigger nothing because SLAB has no computed values.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if ((sender as TextBox).Name.IndexOf("BETA") >= 0)
            {
                OnPropertyChanged("CalcData_BETA_g1");
                OnPropertyChanged("CalcData_BETA_g2");
            }
            if (textBox.Name.IndexOf("NUNO") >= 0)
            {
                OnPropertyChanged("CalcData_NUNO_g1");
                OnPropertyChanged("CalcData_NUNO_g2");
            }
        }

        /// <summary>
        /// On paste, builds the text the box would hold and keeps the paste only if
        /// decimal.TryParse accepts it. With the caret at or past the end, the clipboard text is
        /// appended. When the selection covers the whole text, the clipboard text replaces it.
        /// Otherwise the selection is removed and the clipboard text is appended at the end.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //ペースト
            if (e.Command == ApplicationCommands.Paste && sender is TextBox)
            {
                var text = string.Empty;
                if ((sender as TextBox).Text.Length <= (sender as TextBox).SelectionStart)
                {
                    text = (sender as TextBox).Text + Clipboard.GetText();
                }
                else if ((sender as TextBox).Text == (sender as TextBox).Text.Substring((sender as TextBox).SelectionStart, (sender as TextBox).SelectionLength))
                {
                    text = Clipboard.GetText();
                }
                else
                {
                    text = (sender as TextBox).Text.Remove((sender as TextBox).SelectionStart, (sender as TextBox).SelectionLength) + Clipboard.GetText();
                }
                if (decimal.TryParse(text, out _))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            //半角スペース入力抑制
            if ((e.Command as RoutedCommand).Name == "Space")
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each TextBox's Tag selects the input rule: a Tag starting with "Numeric" allows only
        /// digits and dots, "Any" blocks quotes and spaces, and any other Tag applies no filter. An
        /// accepted keystroke marks the dialog modified.
        /// </summary>
        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is TextBox))
            {
                return;
            }
            TextBox tb = sender as TextBox;
            // Tag must be set on every TextBox wired to this handler, because ToString is called
            // on it without a null check.
            string judge = tb.Tag.ToString();
            if (judge.IndexOf("Numeric") == 0)
            {   // 入力制限：数値("Numeric!2"、"Numeric"、"Numeric:3"等もOK)
                // The first test checks only the typed characters. The candidate text is then
                // checked as a whole, so input like "1.2." is rejected by decimal.TryParse even
                // though each character passed.
                Regex regex = new Regex("[^0-9\\.]");
                e.Handled = regex.IsMatch(e.Text);
                if (!e.Handled)
                {
                    decimal dResult;
                    string sResult = ((TextBox)e.OriginalSource).Text;
                    // Builds the text as it would read after the keystroke. With everything
                    // selected it is just the typed text, with a partial selection the selected
                    // text is replaced, and with no selection the text is inserted at the caret.
                    if (((TextBox)e.OriginalSource).SelectionLength == ((TextBox)e.OriginalSource).Text.Length)
                    {
                        sResult = e.Text;
                    }
                    else if (((TextBox)e.OriginalSource).SelectionLength > 0)
                    {
                        sResult = sResult.Replace(sResult.Substring(((TextBox)e.OriginalSource).SelectionStart, ((TextBox)e.OriginalSource).SelectionLength), e.Text);
                    }
                    else
                    {
                        sResult = sResult.Insert(tb.CaretIndex, e.Text);
                    }
                    e.Handled = !decimal.TryParse(sResult, out dResult);
                    // Only a ":" suffix changes the limit, so "Numeric!2" and plain "Numeric" both
                    // keep 2 decimal places. For example, with "Numeric:1", typing 4 after "12.3"
                    // gives "12.34", whose two decimals exceed 1, so the key is rejected.
                    int decimalLength = 2; //小数点以下の入力桁数上限を2桁に
                    if (judge.IndexOf(":") > 0)
                    {  // 入力制限を小数点以下の入力桁数として取得
                        string[] split = judge.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (split.Length >= 2) { int.TryParse(split[1], out decimalLength); }
                    }
                    // A limit of 0 rejects any candidate text containing a dot.
                    if (sResult.Contains(".") && decimalLength == 0) e.Handled = true; // 入力制限が 0 の場合は、小数点以下の入力不可
                    if (sResult.Contains(".") && sResult.Substring(sResult.IndexOf(".") + 1).Length > decimalLength) e.Handled = true;
                }
                else
                {   // 数字以外に「-」「+」を入力しても残す
                    // When a rejected character already appears in the box, every occurrence is
                    // stripped and the caret is placed one position before where it was.
                    if (tb.Text != tb.Text.Replace(e.Text, ""))
                    {
                        int index = tb.CaretIndex - 1;
                        tb.Text = tb.Text.Replace(e.Text, "");
                        tb.Select(index, 0);
                    }
                }
            }
            else if (tb.Tag.ToString() == "Any")
            {   // 入力制限：任意項目（特殊文字のすべて使用不可文字のみ禁止文字として登録）
                // The "Any" rule forbids single quotes, double quotes and spaces, and strips
                // existing copies of a rejected character the same way as the numeric branch.
                Regex regex = new Regex("['\" ]");
                e.Handled = regex.IsMatch(e.Text);
                if (e.Handled && tb.Text != tb.Text.Replace(e.Text, ""))
                {
                    int index = tb.CaretIndex - 1;
                    tb.Text = tb.Text.Replace(e.Text, "");
                    tb.Select(index, 0);
                }
            }

            if (!e.Handled)
            {
                this.IsModified = true;
            }
        }
        #endregion

        #region ListBox時の動作
        /// <summary>
        /// Delete with no modifier keys removes the selected entry from the collection that matches
        /// the list box name. IsModified is set even when nothing was selected and the removal did
        /// nothing.
        /// </summary>
        private void ListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
            {
                var listBox = sender as ListBox;
                var selectItem = listBox.SelectedItem as PatternListItem;
                if (listBox.Name == "PatternList_BETA")
                {
                    this.SaveList_BETA.Remove(selectItem);
                }
                else if (listBox.Name == "PatternList_SLAB")
                {
                    this.SaveList_SLAB.Remove(selectItem);
                }
                else if (listBox.Name == "PatternList_NUNO")
                {
                    this.SaveList_NUNO.Remove(selectItem);
                }
                IsModified = true;
            }
        }

        /// <summary>
        /// Loads the selected entry into the edit state for its kind. A null selection, such as
        /// after the selected entry is removed, leaves the edit state as it was.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            var selectItem = listBox.SelectedItem as PatternListItem;
            if (selectItem != null)
            {
                if (listBox.Name == "PatternList_BETA")
                {
                    ChangeData_BETA(selectItem);
                }
                else if (listBox.Name == "PatternList_SLAB")
                {
                    ChangeData_SLAB(selectItem);
                }
                else if (listBox.Name == "PatternList_NUNO")
                {
                    ChangeData_NUNO(selectItem);
                }
            }
        }
        #endregion

        // 定義済みの断面パターン保存リスト（保存リストのみ、定義済みの断面パターンの使用有無はチェックしない）
        public sealed class PatternListItem
        {
            public string PatternName { get; set; }
            public string PatternNo { get; set; }
            public string[] Data { get; set; }
            public PatternListItem(string pattenNamre, string pattenNo, string property)
            {
                // Empty entries are dropped, so repeated spaces do not create blank values. A name
                // or value containing a space cannot round-trip, because saved lines are split the
                // same way.
                var split = property.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                this.PatternName = pattenNamre;
                this.PatternNo = pattenNo;
                this.Data = split.ToArray();
            }
        }

        /// <summary>
        /// Blocks saving when no folder path is available, or when two entries of the same kind
        /// with different numbers have identical values after Data[0]. Names are not compared. The
        /// first duplicate found is reported and stops the check.
        /// </summary>
        private bool SaveCheck()
        {
            if (string.IsNullOrEmpty(this.ConfigFilePath))
            {
                MessageBox.Show("設定ファイルの保存先が指定されていません。", this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            //同一チェック //パターン名以外は同一の場合はエラー
            foreach (var item in SaveList_BETA)
            {
                // Comparing by PatternNo keeps an item from matching itself. Skip(1) drops the
                // number so only the values are compared. For example, 101 [150 400] and 102 [150
                // 400] are reported as duplicates.
                var findItem = SaveList_BETA.Where(ww => 
                    ww.PatternNo != item.PatternNo
                    && ww.Data.Skip(1).SequenceEqual(item.Data.Skip(1))
                ).Select(ww => new { ww.PatternName, ww.PatternNo });
                if (findItem.Any())
                {
                    MessageBox.Show("べた基礎(梁)の[" + item.PatternName + "]と[" + findItem.First().PatternName + "]が同じ断面形状となってます。", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            foreach (var item in SaveList_SLAB)
            {
                var findItem = SaveList_SLAB.Where(ww =>
                    ww.PatternNo != item.PatternNo
                    && ww.Data.Skip(1).SequenceEqual(item.Data.Skip(1))
                ).Select(ww => new { ww.PatternName, ww.PatternNo });
                if (findItem.Any())
                {
                    MessageBox.Show("べた基礎(スラブ)の[" + item.PatternName + "]と[" + findItem.First().PatternName + "]が同じ断面形状となってます。", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            foreach (var item in SaveList_NUNO)
            {
                var findItem = SaveList_NUNO.Where(ww =>
                    ww.PatternNo != item.PatternNo
                    && ww.Data.Skip(1).SequenceEqual(item.Data.Skip(1))
                ).Select(ww => new { ww.PatternName, ww.PatternNo });
                if (findItem.Any())
                {
                    MessageBox.Show("布基礎の[" + item.PatternName + "]と[" + findItem.First().PatternName + "]が同じ断面形状となってます。", this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The Window_Closing path passes the window as sender, so validation is skipped here
        /// because Closing has already run SaveCheck. A button click runs the check itself.
        /// </summary>
        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Window))
            {
                if (!SaveCheck()) { return; } //直接の保存ボタンの場合はチェック
            }

            // 定義済みの断面パターン保存リストを出力
            using (StreamWriter sw = new StreamWriter(this.ConfigFilePath + this.ConfigFileName, false))
            {
                foreach(var item in this.SaveList_BETA)
                {
                    sw.WriteLine("BETA " + item.PatternName + " " + string.Join(" ", item.Data));
                }
                foreach (var item in this.SaveList_SLAB)
                {
                    sw.WriteLine("SLAB " + item.PatternName + " " + string.Join(" ", item.Data));
                }
                foreach (var item in this.SaveList_NUNO)
                {
                    sw.WriteLine("NUNO " + item.PatternName + " " + string.Join(" ", item.Data));
                }
                sw.Flush();
            }

            // IsModified is cleared before DialogResult is set, because setting it closes the
            // window and Window_Closing would otherwise prompt again.
            IsModified = false;
            if (!(sender is Window))
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Every read has side effects. The folder is the parent of the application base directory
        /// plus ConfigFilePath_; for example, base X\bin\ gives X\テンプレート\基礎断面\. If the stored
        /// setting differs, it is overwritten and saved, and the folder is created if it is
        /// missing.
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                string filepath = Main.Properties.Settings.Default.KisoDanmen_ConfigPath;
                // The trailing backslash is trimmed first so that GetParent returns the directory
                // above the base directory, not the base directory itself. The base directory
                // itself is used when there is no parent.
                string dirDebugOutput = System.IO.Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory.Trim('\\')) != null
                                      ? System.IO.Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory.Trim('\\')).FullName
                                      : System.AppDomain.CurrentDomain.BaseDirectory.Trim('\\');
                string path = dirDebugOutput + System.IO.Path.DirectorySeparatorChar + ConfigFilePath_;
                if (string.IsNullOrEmpty(filepath) || filepath != path)
                {
                    filepath = path;
                    Main.Properties.Settings.Default.KisoDanmen_ConfigPath = filepath;
                    Main.Properties.Settings.Default.Save();
                    OnPropertyChanged("ConfigFilePath");
                }

                //テンプレートフォルダが存在するかどうか
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(filepath);
                if (!di.Exists)
                {
                    di.Create();
                }

                return filepath;
            }
        }

        /// <summary>
        /// A relative folder ending in a backslash, which lets ConfigFileName be appended directly
        /// with no separator.
        /// </summary>
        public string ConfigFilePath_ = @"テンプレート\基礎断面\";

        public string ConfigFileName
        {
            get
            {
                return @"danmen.ddb";
            }
        }

        /// <summary>
        /// A null path means the default file in ConfigFilePath. If the file is missing, nothing
        /// happens and the current lists are kept. Otherwise all three lists are cleared and every
        /// line is handed to AddPatternList, in file order.
        /// </summary>
        private void LoadConfigFile(string path = null)
        {
            var filePath = (path == null) ? this.ConfigFilePath + this.ConfigFileName : path;
            if (System.IO.File.Exists(filePath))
            {
                SaveList_BETA.Clear();
                SaveList_SLAB.Clear();
                SaveList_NUNO.Clear();
                using (var sr = new StreamReader(filePath))
                {
                    string strLineData;
                    while ((strLineData = sr.ReadLine()) != null)
                    {
                        AddPatternList(strLineData);
                    }
                }
            }
        }

        /// <summary>
        /// Expects kind, name, number and then values. Lines with fewer than three tokens and lines
        /// with an unknown kind are ignored. For example, "BETA P1 101 150 400" gives name P1,
        /// number 101 and Data ["101","150","400"], because Skip(2) keeps the number as Data[0].
        /// </summary>
        private void AddPatternList(string lineData)
        {
            var readStringSplitList = lineData.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (readStringSplitList.Length >= 3)
            {
                string patternName = readStringSplitList[1];
                string patternNo = readStringSplitList[2];
                string[] patternAry = readStringSplitList.Skip(2).ToArray();
                if (readStringSplitList[0] == "BETA")
                {
                    SaveList_BETA.Add(new PatternListItem(patternName, patternNo, string.Join(" ", patternAry)));
                }
                else if (readStringSplitList[0] == "SLAB")
                {
                    SaveList_SLAB.Add(new PatternListItem(patternName, patternNo, string.Join(" ", patternAry)));
                }
                else if (readStringSplitList[0] == "NUNO")
                {
                    SaveList_NUNO.Add(new PatternListItem(patternName, patternNo, string.Join(" ", patternAry)));
                }
            }
        }

        /// <summary>
        /// The button's Tag picks the kind. A missing name is refused. When the typed name matches
        /// the selected entry's name, neither the add nor the overwrite branch runs and only
        /// IsModified is set.
        /// </summary>
        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            string message = "[名称]に追加する断面パターン名を設定してください。";
            var button = sender as Button;
            if (button.Tag.ToString() == "BETA")
            {
                if (string.IsNullOrEmpty(Txt_PatternName_BETA.Text))
                {
                    MessageBox.Show(message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (this.PatternList_BETA?.SelectedItem as PatternListItem == null
                    || ((PatternListItem)this.PatternList_BETA?.SelectedItem).PatternName != Txt_PatternName_BETA.Text) //選択中の名前を変更した場合は、新規判定とする
                {
                    // A name new to the list is added through AddPatternList, so a new entry is
                    // parsed exactly like a line read from the file. An existing name is
                    // overwritten only after OK is confirmed.
                    if (!this.SaveList_BETA.Any(ww => ww.PatternName == Txt_PatternName_BETA.Text))
                    {
                        // 新規追加（番号はMAX値で登録する）
                        string patternName = Txt_PatternName_BETA.Text;
                        // Max compares PatternNo as strings and returns null on an empty list, so
                        // the first BETA entry gets 100 + 1 = 101. With 101 and 102 present, the
                        // next is 103.
                        string patternNo = (int.Parse(this.SaveList_BETA.Max(sl => sl.PatternNo) ?? "100") + 1).ToString();
                        // Skip(1) drops the number slot held at index 0 of the edit state, so the
                        // new line carries the freshly computed number instead.
                        string[] patternDateAry = PatternData_BETA.Skip(1).ToArray();
                        this.AddPatternList("BETA " + patternName + " " + patternNo + " " + string.Join(" ", patternDateAry));
                    }
                    else
                    {
                        // 上書き
                        if (MessageBox.Show("存在するパターン名称です。上書きします。", this.Title, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            var hitItem = this.SaveList_BETA.First(ww => ww.PatternName == Txt_PatternName_BETA.Text);
                            string[] patternDateAry = PatternData_BETA.Skip(1).ToArray();
                            // Keeps the entry's own number as Data[0] and replaces only the values
                            // that follow. The name and the entry's position in the list stay
                            // unchanged.
                            hitItem.Data = (hitItem.PatternNo + " " + string.Join(" ", patternDateAry)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                }
            }
            else if (button.Tag.ToString() == "SLAB")
            {
                if (string.IsNullOrEmpty(Txt_PatternName_SLAB.Text))
                {
                    MessageBox.Show(message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (this.PatternList_SLAB?.SelectedItem as PatternListItem == null 
                    || ((PatternListItem)this.PatternList_SLAB?.SelectedItem).PatternName != Txt_PatternName_SLAB.Text) //選択中の名前を変更した場合は、新規判定とする
                {
                    if (!this.SaveList_SLAB.Any(ww => ww.PatternName == Txt_PatternName_SLAB.Text))
                    {
                        // 新規追加（番号はMAX値で登録する）
                        string patternName = Txt_PatternName_SLAB.Text;
                        // SLAB numbering starts from 200, so the first SLAB entry gets 201.
                        string patternNo = (int.Parse(this.SaveList_SLAB.Max(sl => sl.PatternNo) ?? "200") + 1).ToString();
                        string[] patternDateAry = PatternData_SLAB.Skip(1).ToArray();
                        this.AddPatternList("SLAB " + patternName + " " + patternNo + " " + string.Join(" ", patternDateAry));
                    }
                    else
                    {
                        // 上書き
                        if (MessageBox.Show("存在するパターン名称です。上書きします。", this.Title, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            var hitItem = this.SaveList_SLAB.First(ww => ww.PatternName == Txt_PatternName_SLAB.Text);
                            string[] patternDateAry = PatternData_SLAB.Skip(1).ToArray();
                            hitItem.Data = (hitItem.PatternNo + " " + string.Join(" ", patternDateAry)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                }
            }
            else if (button.Tag.ToString() == "NUNO")
            {
                if (string.IsNullOrEmpty(Txt_PatternName_NUNO.Text))
                {
                    MessageBox.Show(message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (this.PatternList_NUNO?.SelectedItem as PatternListItem == null 
                    || ((PatternListItem)this.PatternList_NUNO?.SelectedItem).PatternName != Txt_PatternName_NUNO.Text) //選択中の名前を変更した場合は、新規判定とする
                {
                    if (!this.SaveList_NUNO.Any(ww => ww.PatternName == Txt_PatternName_NUNO.Text))
                    {
                        // 新規追加（番号はMAX値で登録する）
                        string patternName = Txt_PatternName_NUNO.Text;
                        // NUNO numbering starts from 300, so the first NUNO entry gets 301.
                        string patternNo = (int.Parse(this.SaveList_NUNO.Max(sl => sl.PatternNo) ?? "300") + 1).ToString();
                        string[] patternDateAry = PatternData_NUNO.Skip(1).ToArray();
                        this.AddPatternList("NUNO " + patternName + " " + patternNo + " " + string.Join(" ", patternDateAry));
                    }
                    else
                    {
                        // 上書き
                        if (MessageBox.Show("存在するパターン名称です。上書きします。", this.Title, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            var hitItem = this.SaveList_NUNO.First(ww => ww.PatternName == Txt_PatternName_NUNO.Text);
                            string[] patternDateAry = PatternData_NUNO.Skip(1).ToArray();
                            hitItem.Data = (hitItem.PatternNo + " " + string.Join(" ", patternDateAry)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                }
            }
            IsModified = true;
        }

        /// <summary>
        /// Finds the entry to delete from the selection, or by the current PatternName of the Tag's
        /// kind when the selection differs. The matching row is selected before it is removed, and
        /// an error is shown when no entry has that name.
        /// </summary>
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            string message = "[名称]に削除する定義済みの断面パターン名を設定してください。\n　※[定義済パターン]リストから選択または手入力";
            Button deleteButton = sender as Button;
            ListBox listBox = null;
            string strPatternName = null;
            if (deleteButton.Tag.ToString() == "BETA")
            {
                listBox = PatternList_BETA;
                strPatternName = PatternName_BETA;
            }
            else if (deleteButton.Tag.ToString() == "SLAB")
            {
                listBox = PatternList_SLAB;
                strPatternName = PatternName_SLAB;
            }
            else if (deleteButton.Tag.ToString() == "NUNO")
            {
                listBox = PatternList_NUNO;
                strPatternName = PatternName_NUNO;
            }
            if (listBox == null) { return; }

            //選択中は、直接削除ボタンを押した場合
            var delete = listBox.SelectedItem as PatternListItem;
            // A selection whose name differs from the edit state is discarded, and the list is
            // searched by name instead. The first match wins.
            if ((delete == null && strPatternName != null) || delete.PatternName != strPatternName)
            {
                delete = null;
                foreach (var ifSelectMenu in listBox.Items.Cast<PatternListItem>().Select((value, index) => (value, index)))
                {
                    if (ifSelectMenu.value.PatternName == strPatternName)
                    {
                        listBox.SelectedIndex = ifSelectMenu.index;
                        delete = listBox.SelectedItem as PatternListItem;
                        break;
                    }
                }
            }
            if (delete == null)
            {
                MessageBox.Show(message, this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (listBox.Name == "PatternList_BETA")
            {
                this.SaveList_BETA.Remove(delete);
            }
            else if (listBox.Name == "PatternList_SLAB")
            {
                this.SaveList_SLAB.Remove(delete);
            }
            else if (listBox.Name == "PatternList_NUNO")
            {
                this.SaveList_NUNO.Remove(delete);
            }
            IsModified = true;
        }

        /// <summary>
        /// With unsaved changes, Cancel keeps the window open, No closes without writing, and Yes
        /// validates before saving. A failed SaveCheck cancels the close so the user can fix the
        /// duplicate.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (IsModified)
            {
                var result = MessageBox.Show("変更されています。保存して終了しますか？", this.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                e.Cancel = result == MessageBoxResult.Cancel;
                if (result == MessageBoxResult.Yes)
                {
                    OkButton.Focus();
                    if (!SaveCheck()) { e.Cancel = true; return; }
                    // Passing the window as sender tells OK_Button_Click that validation already
                    // ran, and that it should not set DialogResult during the close.
                    OK_Button_Click(sender, new RoutedEventArgs());
                }
            }
        }

        /// <summary>
        /// Replaces all three lists from a file the user chooses, but does not write anything.
        /// IsModified is set so that OK or closing asks to save the loaded lists over the default
        /// file.
        /// </summary>
        private void Read_Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FileDialog fileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                Title = "設定ファイルの選択",
                Filter = "設定ファイル(*.ddb)|*.ddb|すべてのファイル(*.*)|*.*",
                CheckFileExists = true
            };
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var filePath = fileDialog.FileName;
                if (!System.IO.File.Exists(filePath))
                {
                    MessageBox.Show("設定ファイルが存在しません。", this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                LoadConfigFile(filePath);
                IsModified = true;
            }
            else
            {
                return;
            }
            string message = "設定ファイルを読み込みました。保存する場合、OK(保存)ボタンを押してください。\r\n\r\n(注)保存により、配置済みの基礎の断面タイプが一致しない場合、\r\n　 未指定(空白)となります。";
            DlgMessage.Show(this, message, this.Title, "閉じる");
        }

        /// <summary>
        /// Copies the file as it is currently saved, not the edited lists, to a location the user
        /// picks, overwriting an existing file after confirmation. With unsaved edits, the user is
        /// first told that only the saved state is backed up.
        /// </summary>
        private void Save_Button_Click(object sender, RoutedEventArgs e)
        {
            if (IsModified && MessageBox.Show("変更されています。保存されている状態をバックアップします。", this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
            {
                return;
            }
            var filePath = this.ConfigFilePath + this.ConfigFileName;
            if (!System.IO.File.Exists(filePath))
            {
                MessageBox.Show("設定ファイルが存在しません。（一度も保存されてない）", this.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // CheckFileExists is false so a new file name can be typed in this open dialog, which
            // is used here as the destination for the backup.
            System.Windows.Forms.FileDialog fileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                Title = "設定ファイルの選択",
                Filter = "設定ファイル(*.ddb)|*.ddb|すべてのファイル(*.*)|*.*",
                CheckFileExists = false
            };
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var savePath = fileDialog.FileName;
                if (System.IO.File.Exists(savePath))
                {
                    if(MessageBox.Show("上書きします。よろしいですか？", this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                System.IO.File.Copy(filePath, savePath, true);
            }
        }
    }
}
