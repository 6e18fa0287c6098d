/*
 * Code-behind for the TGAISYUU tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridTGAISYUU.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridTGAISYUU : UCPropertyTabPropertyGridTGAISYUUStub
    {
        public UCPropertyTabPropertyGridTGAISYUU()
        {
            InitializeComponent();
        }
    }
}
