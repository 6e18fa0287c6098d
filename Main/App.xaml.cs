/*
 * Reads the command-line options at startup, clamps the heartbeat interval and, when a pipe name
 * is given, marks the app as started in pipe mode and hands the name to MainWindow through a
 * static field. If parsing fails, commandLineArg keeps a default-constructed Options and RunByMain
 * stays false.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Interop;
using CommandLine;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.Toolkit;

namespace Main
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// パイプ指定ありでの起動ならば true
        /// </summary>
        public bool RunByMain;
        public bool textExe = false; // boolianでexeによる場合判定

        /// <summary>
        /// 起動時オプション
        /// </summary>
        public class Options
        {
            /// <summary>
            /// 識別子
            /// </summary>
            [Option('d', "id", Required = false, HelpText = "識別子", Default = 0)]
            public int ID { get; set; }

            /// <summary>
            /// ウィンドウ ハンドル取得のためのメッセージ名
            /// </summary>
            [Option('r', "regmsg", Required = false, HelpText = "RegisterWindowMessage での名前", Default = "WM_KIZUKURI")]
            public string regmsg { get; set; } = "WM_KIZUKURI";

            /// <summary>
            /// joint 情報をもらっておくパイプ
            /// </summary>
            [Option('p', "pipe", Required = false, HelpText = "pipe ファイル名", Default = "")]
            public string pipe { get; set; } = @"..\kizLink\kizukuriPipe.txt";

            /// <summary>
            /// 生存通知 間隔 秒
            /// </summary>
            [Option('h', "heartbeat", Required = false, HelpText = "生存通知間隔秒", Default = 10)]
            public int intervalHeartbeat { get; set; } = 10;
        }
        /// <summary>
        /// 起動時の引数
        /// </summary>
        public Options commandLineArg = new Options();

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // コマンドライン引数の取得
            var result = CommandLine.Parser.Default.ParseArguments<Options>(e.Args);
            if (result.Tag == ParserResultType.Parsed)
            {
                // The parsed instance replaces the default-constructed one held in commandLineArg.
                commandLineArg = (result as Parsed<Options>).Value;
                // Clamps the interval to at least one second, e.g. "-h 0" or "-h -5" both become
                // 1.
                if (commandLineArg.intervalHeartbeat < 1)
                {
                    commandLineArg.intervalHeartbeat = 1;
                }

                // True only for a non-null, non-empty pipe name.
                RunByMain = !string.IsNullOrEmpty(commandLineArg.pipe);
                // MainWindow.strPipeFileName is static, so the name is shared across the whole
                // process; without a pipe it is left unchanged.
                if (RunByMain) global::Main.MainWindow.strPipeFileName = commandLineArg.pipe;
            }
        }
    }

    /// <summary>
    /// Adds no members, so it behaves exactly as its base class LayoutAnchorable.
    /// </summary>
    public class LayoutAnchorableFix : LayoutAnchorable
    {
    }
}
