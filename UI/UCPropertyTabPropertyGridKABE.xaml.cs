/*
 * Code-behind for the KABE tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridKABE.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridKABE : UCPropertyTabPropertyGridKABEStub
    {
        public UCPropertyTabPropertyGridKABE()
        {
            InitializeComponent();
        }
    }
}
