/*
 * Code-behind for the GAISYUU tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridGAISYUU.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridGAISYUU : UCPropertyTabPropertyGridGAISYUUStub
    {
        public UCPropertyTabPropertyGridGAISYUU()
        {
            InitializeComponent();
        }
    }
}
