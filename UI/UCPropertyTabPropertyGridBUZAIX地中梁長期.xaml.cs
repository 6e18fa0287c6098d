/*
 * WPF user control whose constructor loads its XAML layout on top of the
 * UCPropertyTabPropertyGridBUZAIX地中梁長期Stub base class.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// 地中梁長期タブ用のプロパティグリッドユーザーコントロール
    /// </summary>
    public partial class UCPropertyTabPropertyGridBUZAIX地中梁長期 : UCPropertyTabPropertyGridBUZAIX地中梁長期Stub
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCPropertyTabPropertyGridBUZAIX地中梁長期()
        {
            // Loads the paired XAML, so named elements stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
