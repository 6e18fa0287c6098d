/*
 * Code-behind whose constructor only loads its paired XAML layout.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridTSUKA.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridTSUKA : UCPropertyTabPropertyGridTSUKAStub
    {
        public UCPropertyTabPropertyGridTSUKA()
        {
            // Without this call the XAML-declared elements are never created.
            InitializeComponent();
        }
    }
}
