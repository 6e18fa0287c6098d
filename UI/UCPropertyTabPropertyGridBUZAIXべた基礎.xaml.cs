/*
 * Code-behind for the べた基礎 tab. Its constructor only builds the XAML content with
 * InitializeComponent.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridBUZAIXべた基礎.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridBUZAIXべた基礎 : UCPropertyTabPropertyGridBUZAIXべた基礎Stub
    {
        public UCPropertyTabPropertyGridBUZAIXべた基礎()
        {
            InitializeComponent();
        }
    }
}
