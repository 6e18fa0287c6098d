/*
 * Code-behind for the SUNPOSEN tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridSUNPOSEN.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridSUNPOSEN : UCPropertyTabPropertyGridSUNPOSENStub
    {
        public UCPropertyTabPropertyGridSUNPOSEN()
        {
            InitializeComponent();
        }
    }
}
