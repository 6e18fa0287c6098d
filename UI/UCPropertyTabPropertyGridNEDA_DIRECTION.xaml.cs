/*
 * Code-behind for the NEDA_DIRECTION tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridNEDA_DIRECTION.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridNEDA_DIRECTION : UCPropertyTabPropertyGridNEDA_DIRECTIONStub
    {
        public UCPropertyTabPropertyGridNEDA_DIRECTION()
        {
            InitializeComponent();
        }
    }
}
