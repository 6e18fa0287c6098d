using System.Windows;
using System.Windows.Media.Media3D;

namespace CadDrawControl
{
    /// <summary>
    /// ErrorViewが起きたときのイベントのハンドラ
    /// </summary>
    /// <param name="sender">送信元オブジェクト</param>
    /// <param name="e">イベントの引数</param>
    public delegate void ErrorViewEventHndler(object sender, ErrorViewEventArgs e);

    /// <summary>
    /// ErrorViewが起きたときのイベント引数
    /// </summary>
    public class ErrorViewEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// 2D表示のエラーならTrue
        /// </summary>
        public bool Is2D { get; } = true;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; } = "";

        /// <summary>
        /// エラーコード
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">対象のRoutedEvent</param>
        /// <param name="source">送信元オブジェクト</param>
        /// <param name="Is2D">2D表示のエラーならTrue</param>
        /// <param name="ErrorCode">エラーコード</param>
        /// <param name="ErrorMessage">エラーメッセージ</param>
        public ErrorViewEventArgs(RoutedEvent id,  object source, bool Is2D,int ErrorCode, string ErrorMessage) : base(id, source)
        {
            // The constructor always overwrites the property defaults (true and empty), so a null
            // message passed in stays null.
            this.Is2D = Is2D;
            // Copied unchanged from the SharpDX result descriptor code when raised through Common.
            this.ErrorCode = ErrorCode;
            this.ErrorMessage = ErrorMessage;
        }
    }   
}
