/*
 * A dialog that lets the user choose a jww file, either through a file-open dialog or by dropping
 * a file onto the path text box, and then reads it on OK. Window_Loaded creates the open dialog,
 * which the browse button then relies on. OK passes the path and the two checkbox options to
 * JwwMain. JwwMain runs the JwwDataLine reader and copies its result flag, origin and line
 * elements into the public properties for the caller to read after the dialog closes.
 */
using System;
using System.IO;
using CG;
using Microsoft.Win32;
using Jww;
using System.Windows;

namespace JwwControl
{
    /// <summary>
    /// JwwFileReader.xaml の相互作用ロジック
    /// </summary>
    public partial class JwwFileReader : Window
    {
        /// <summary>
        /// Created once in the constructor and reused by every JwwMain call, so option flags set on
        /// it persist between reads.
        /// </summary>
        JwwDataLine reader;
        OpenFileDialog openFileDialog;

        public bool JwIsData { get; set; }
        public ElemJwwLine[] JLine { get; set; }

        public ElemJwwPoint[] JPoint { get; set; }

        public V2D OrgPoint { get; set; } = new V2D(0, 0);

        public JwwFileReader()
        {
            InitializeComponent();
            reader = new JwwDataLine();
        }

        /// <summary>
        /// Centers the dialog over the given owner window before showing it modally.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            Owner = owner;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return ShowDialog();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The dialog is built only once, even if Loaded fires again, so later Window_Loaded
            // calls do not clear the chosen path.
            if (openFileDialog is null)
            {
                openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "jww ファイル読み込み";
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Filter = "jww File(*.jww)|*.jww|All Files(*.*)|*.*";
                openFileDialog.DefaultExt = ".jww";
                openFileDialog.InitialDirectory = @"c:\jww";
                TxtReadFile.Text = "";
            }
        }

        private void Button_Click_BtnReadFile(object sender, RoutedEventArgs e)
        {
            // A saved directory from settings overrides the default initial directory set in
            // Window_Loaded.
            string savedir = Jww.Properties.Settings.Default.JwwInitialReadDirectory;
            if (savedir != null)
            {
                openFileDialog.InitialDirectory = savedir;
            }
            if ((bool)openFileDialog.ShowDialog(this))
            {
                TxtReadFile.Text = "";
                TxtReadFile.Text = openFileDialog.FileName;
                // Settings are written only when the chosen folder differs from the saved one.
                if (savedir != Path.GetDirectoryName(openFileDialog.FileName))
                {
                    Jww.Properties.Settings.Default.JwwInitialReadDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    Jww.Properties.Settings.Default.Save();
                }
            }
        }

        private void TxtReadFile_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {       // ドロップ可能か調べる
                e.Effects = DragDropEffects.Copy;    // ドロップ操作を変更する
            }
            else
            {
                e.Effects = DragDropEffects.None;    // ドロップ操作を変更する
            }
            // Marking the event handled keeps the text box's own drag handling from replacing the
            // effect set here.
            e.Handled = true;
        }

        private void TxtReadFile_PreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {       // ドロップしたデータは、ファイルかどうか調べる  
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                TxtReadFile.Text = "";
                // Only the first dropped file is used; a path that does not exist is reported and
                // cleared.
                TxtReadFile.Text = filenames[0];
                if (!File.Exists(filenames[0]))
                {
                    MessageBox.Show("ファイルが読み込めません。");
                    TxtReadFile.Text = "";
                }
            }
        }

        private void Button_Click_BtnOK(object sender, RoutedEventArgs e)
        {
            // With no path the window stays open so the user can pick a file.
            if (string.IsNullOrEmpty(TxtReadFile.Text))
            {
                MessageBox.Show("ファイルを指定してください。");
                return;
            }
            string fname = TxtReadFile.Text;
            // Unchecked and indeterminate checkboxes both count as false.
            bool readSunpou = ChkSunpou.IsChecked ?? false;
            bool readBlock = ChkBlock.IsChecked ?? false;
            JwwMain(fname, readSunpou, readBlock);
            Close();
        }

        private void Button_Click_BtnCancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void JwwMain(string fname, bool readSunpou, bool readBlock)
        {
            reader.JwwIsReadSunpou = readSunpou;
            reader.JwwIsReadBlock = readBlock;
            V2D orgpoint = new V2D(0, 0);
            // The origin fields are passed by ref so the reader writes the file's origin straight
            // into orgpoint.
            reader.JwwReadA(fname, ref orgpoint.x, ref orgpoint.y);
            JwIsData = reader.JwIsData;
            // On a failed read, OrgPoint and JLine keep their earlier values; only JwIsData
            // changes.
            if (reader.JwIsData)
            {
                OrgPoint = orgpoint;
                // The copy keeps exactly jLineNum elements, so JLine's length is the reader's line
                // count; for example, a count of 3 gives a three-element array.
                ElemJwwLine[] JLine = new ElemJwwLine[reader.jLineNum];
                Array.Copy(reader.JLine, JLine, reader.jLineNum);
                this.JLine = JLine;
            }
        }
    }
}
