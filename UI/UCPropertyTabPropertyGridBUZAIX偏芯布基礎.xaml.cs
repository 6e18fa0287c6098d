/*
 * Code-behind for a XAML user control that adds only a constructor to its base class.
 */
namespace UI
{
    /// <summary>
    /// UCPropertyTabPropertyGridBUZAIX偏芯布基礎.xaml の相互作用ロジック
    /// </summary>
    public partial class UCPropertyTabPropertyGridBUZAIX偏芯布基礎 : UCPropertyTabPropertyGridBUZAIX偏芯布基礎Stub
    {
        public UCPropertyTabPropertyGridBUZAIX偏芯布基礎() {
            // Loads the control's XAML markup; named elements declared there stay unset until this
            // call runs.
            InitializeComponent();
        }
    }
}
