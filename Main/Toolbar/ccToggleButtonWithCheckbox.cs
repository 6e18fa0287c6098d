/*
 * Defines a toggle button whose look comes from a theme style keyed by its own type. It carries
 * extra settings for a back-drawing checkbox, a selectable checkbox, labels, tooltips and a wrap
 * panel. Four settings go through GetValue/SetValue, so they can be bound and styled. The others
 * are plain auto-properties that keep their values apart from the dependency properties registered
 * under the same names.
 */
using System.Windows;
using System.Windows.Controls;

namespace Main.Toolbar
{
    public class ccToggleButtonWithCheckbox : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// Runs once before the type is first used. Changing the default style key makes WPF look
        /// for a style keyed by this type instead of the ToggleButton style, so the theme resources
        /// must hold a template for this class.
        /// </summary>
        static ccToggleButtonWithCheckbox()
        {
            // オーバーライドでスタイルをセットする
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(typeof(ccToggleButtonWithCheckbox)));
        }

        // 設計図に使用するプロパティ
        private static readonly DependencyProperty IsCheckBackDrawProperty =
            DependencyProperty.Register(nameof(IsCheckBackDraw), typeof(bool?), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Because of BindsTwoWayByDefault, a binding here writes changes back to its source
        /// without Mode=TwoWay. The type is nullable, so it can hold a third state, and it defaults
        /// to false.
        /// </summary>
        public bool? IsCheckBackDraw { get { return (bool?)GetValue(IsCheckBackDrawProperty); } set { SetValue(IsCheckBackDrawProperty, value); } }

        private static readonly DependencyProperty IsCheckableProperty =
            DependencyProperty.Register(nameof(IsCheckable), typeof(bool), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// This auto-property starts at false and is separate from IsCheckableProperty, whose
        /// default of true is only returned through GetValue.
        /// </summary>
        public bool IsCheckable { get; set; }   // ボタンとチェックボックスを別処理したいのでメンバ変数に加える（Btnはfalseセットして、pnlはtrueディフうぉるとに）

        private static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register(nameof(IsSelectable), typeof(bool?), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool? IsSelectable { get { return (bool?)GetValue(IsSelectableProperty); } set { SetValue(IsSelectableProperty, value); } }

        private static readonly DependencyProperty IsEnableSelectableCheckboxProperty =
            DependencyProperty.Register(nameof(IsEnableSelectableCheckbox), typeof(bool), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(false));
        public bool IsEnableSelectableCheckbox { get { return (bool)GetValue(IsEnableSelectableCheckboxProperty); } set { SetValue(IsEnableSelectableCheckboxProperty, value); } }

        private static readonly DependencyProperty ToolTipIsSelectableProperty =
            DependencyProperty.Register(nameof(ToolTipIsSelectable), typeof(string), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata("選択可能"));
        /// <summary>
        /// The auto-property starts as null; the default tooltip text in the registration is only
        /// returned by GetValue on ToolTipIsSelectableProperty.
        /// </summary>
        public string ToolTipIsSelectable { get; set; }

        private static readonly DependencyProperty ContextLabelProperty =
            DependencyProperty.Register(nameof(ContextLabel), typeof(string), typeof(ccToggleButtonWithCheckbox));
        public string ContextLabel { get; set; }

        private static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(ccToggleButtonWithCheckbox));
        public string Label { get; set; }

        private static readonly DependencyProperty ToolTipIsDisplayProperty =
             DependencyProperty.Register(nameof(ToolTipIsDisplay), typeof(string), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata("背景表示"));
        public string ToolTipIsDisplay { get; set; }

        private static readonly DependencyProperty IsWrapPanelVisibilityProperty = DependencyProperty.Register(nameof(IsWrapPanelVisibility), typeof(bool), typeof(ccToggleButtonWithCheckbox), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// The metadata defaults this to true, unlike IsCheckBackDraw, IsSelectable and
        /// IsEnableSelectableCheckbox, which default to false.
        /// </summary>
        public bool IsWrapPanelVisibility { get { return (bool)GetValue(IsWrapPanelVisibilityProperty); } set { SetValue(IsWrapPanelVisibilityProperty, value); } }
    }
}
