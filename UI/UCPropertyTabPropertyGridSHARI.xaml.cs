/*
 * Code-behind for the SHARI tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridSHARI.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridSHARI : UCPropertyTabPropertyGridSHARIStub
    {
        public UCPropertyTabPropertyGridSHARI()
        {
            InitializeComponent();
        }
    }
}
