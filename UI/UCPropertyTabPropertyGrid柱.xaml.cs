/*
 * Code-behind for the 柱 tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGrid柱.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGrid柱 : UCPropertyTabPropertyGrid柱Stub
    {
        public UCPropertyTabPropertyGrid柱()
        {
            InitializeComponent();
        }
    }
}
