/*
 * Code-behind for the PNEDA tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridPNEDA.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridPNEDA : UCPropertyTabPropertyGridPNEDAStub
    {
        public UCPropertyTabPropertyGridPNEDA()
        {
            InitializeComponent();
        }
    }
}
