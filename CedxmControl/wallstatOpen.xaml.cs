/*
 * Modal dialog that asks for the folder holding studio.exe, exports jdtData as WallStat link XML,
 * and starts studio.exe on that XML. The caller sets jdtData and sIniDirPath before showing it,
 * and reads sIniDirPath and bRenkei afterwards. Both change only after the export succeeds and
 * Process.Start returns. Empty or invalid folders keep the dialog open, and an export error closes
 * it with both values unchanged.
 */
using GARROLIN.JDT;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;

namespace CedxmControl
{
    /// <summary>
    /// wallstatOpen.xaml の相互作用ロジック
    /// </summary>
    public partial class wallstatOpen : Window
    {
        /// <summary>
        /// Source data for the export, passed to CreateOutPutDataList when OK is pressed.
        /// </summary>
        public JDTFile jdtData;                  //jdtData

        /// <summary>
        /// Set by the caller to prefill the folder box, and overwritten with the chosen folder
        /// after a successful launch.
        /// </summary>
        public string sIniDirPath;                 //WallStat実行フォルダ

        /// <summary>
        /// Set to true only on the successful OK path; Cancel, closing the window or an export
        /// error leave it as it was.
        /// </summary>
        public bool bRenkei;                      //WallStat連携有無

        //フォルダ選択ダイアログ
        private System.Windows.Forms.FolderBrowserDialog openFolderDialog;

        public wallstatOpen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ShowDialog(System.Windows.Window owner)
        /// 親ウィンドウを「指定して」排他モードで表示します
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>TrueかFalse</returns>
        public bool? ShowDialog(System.Windows.Window owner)
        {
            // The text box is filled here and again in Window_Loaded, so the caller's sIniDirPath
            // shows either way.
            TxtReadFolder.Text = sIniDirPath;

            Owner = owner;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            //親ウィンドウを「指定して」排他モードで表示
            return ShowDialog();
        }

        /// <summary>
        /// 画面初期表示呼出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TxtReadFolder.Text = sIniDirPath;


            //実行ダイヤログを初期化
            if (this.openFolderDialog == null)
            {
                this.openFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            }
        }


        /// <summary>
        /// OKボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_BtnOK(object sender, RoutedEventArgs e)
        {
            // Whitespace-only text passes this check but then fails the studio.exe existence check
            // below.
            if(string.IsNullOrEmpty(TxtReadFolder.Text) == true)
            {
                MessageBox.Show("WallStat実行フォルダを指定してください。", this.Title,
                             MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // 実行ファイル存在チェック
            if (File.Exists(Path.Combine(TxtReadFolder.Text, "studio.exe")) == false)
            {
                MessageBox.Show("設定した[WallStat実行フォルダ]に、" + Environment.NewLine + "WallStatがインストールされていません。", this.Title,
                             MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            //WallStatリンクXML出力
            CedxmExport cedxmExport = new CedxmExport();

            //exeとDLLが配置されているフォルダの上位にkizLinkフォルダ作成
            String kizLinkFullPath = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
            Directory.CreateDirectory(kizLinkFullPath);

            //出力ファイル格納先パス作成
            string outputXmlFullName = Path.Combine(kizLinkFullPath, "WallStatLink.xml");

            //前回出力XML削除
            File.Delete(outputXmlFullName);

            //出力XMLオブジェクト生成
            try
            {
                //出力データ作成
                cedxmExport.outPutType = EllatiaCommon.OutPutFileType.WallStat;
                cedxmExport.CreateOutPutDataList(this.jdtData);
                //出力データを変換して保存
                cedxmExport.CreateCEDXMXML(outputXmlFullName);

            }
            catch (Exception Ex)
            {
                // Reports the export error and closes the dialog without launching WallStat or
                // setting bRenkei.
                MessageBox.Show(Ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
                return;
            }

            //wallstat実行コマンド
            // -c "..\kizLink\WallStatLink.xml"
            outputXmlFullName = "\"" + outputXmlFullName + "\"";
            string cmdline = "-c " + outputXmlFullName;

            // WallStatを連携実行を行う
            ProcessStartInfo psi = new ProcessStartInfo
            {
                UseShellExecute = true,
                WorkingDirectory = this.TxtReadFolder.Text,
                FileName = "studio.exe",
                Arguments = cmdline,
            };
            // The folder is stored and bRenkei set only after this call returns, so an exception
            // here leaves both unchanged.
            Process.Start(psi);

            //実行フォルダを保持
            sIniDirPath = TxtReadFolder.Text;

            this.bRenkei = true;
            this.Close();

        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_BtnCancel(object sender, RoutedEventArgs e)
        {
            // Closes without touching bRenkei or sIniDirPath.
            this.Close();
        }


        /// <summary>
        /// 対象フォルダ参照ボタン押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReadFolder_Click(object sender, RoutedEventArgs e)
        {
            this.openFolderDialog = new System.Windows.Forms.FolderBrowserDialog();

            //実行フォルダを開く
            if (this.openFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Fills the box only on OK, so a cancelled browse keeps the earlier text.
                TxtReadFolder.Text = this.openFolderDialog.SelectedPath;
            }
        }
    }
}
