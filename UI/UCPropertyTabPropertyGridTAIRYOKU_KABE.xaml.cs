/*
 * Code-behind whose constructor only loads the XAML layout paired with this control.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridTAIRYOKU_KABE.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridTAIRYOKU_KABE : UCPropertyTabPropertyGridTAIRYOKU_KABEStub
    {
        public UCPropertyTabPropertyGridTAIRYOKU_KABE()
        {
            // Builds the elements declared in the paired XAML; without it the control stays empty.
            InitializeComponent();
        }
    }
}
