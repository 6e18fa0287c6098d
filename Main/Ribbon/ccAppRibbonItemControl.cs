/*
 * Three ribbon buttons, each tied to its own theme style through a static constructor and carrying
 * extra dependency properties for a template to bind to. These are nullable flags that bind
 * two-way by default, tooltip texts with Japanese defaults, and on the two toggle buttons an
 * Image. Because the flags bind two-way by default, a binding on them writes the user's choice
 * back to its source without Mode being set. The CLR properties only wrap GetValue and SetValue,
 * which bindings and XAML call directly, so logic added to those setters would be skipped.
 */
using System.Windows.Controls;

using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

namespace Main.Ribbon
{
    /// <summary>
    /// 背景表示の設定を持つボタン
    /// </summary>
    public class ccButtonWithCheckbox : RibbonButton
    {
        /// <summary>
        /// Static constructors run once, before the type is first used, so the override below is in
        /// place before any instance looks up its style.
        /// </summary>
        static ccButtonWithCheckbox()
        {
            // Points the default style lookup at this type, so the template comes from a theme
            // style keyed by ccButtonWithCheckbox rather than from RibbonButton's. Of the
            // properties below, IsCheckBackDraw accepts null as a third state besides its default
            // false, and IsChekable, a plain bool, defaults to true.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccButtonWithCheckbox),
                    new FrameworkPropertyMetadata(typeof(ccButtonWithCheckbox)));
        }

        /// <summary>
        /// 背景表示Property
        /// </summary>
        private static readonly DependencyProperty IsCheckBackDrawProperty =
             DependencyProperty.Register("IsCheckBackDraw", typeof(bool?),
             typeof(ccButtonWithCheckbox), new FrameworkPropertyMetadata(false,
             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// IsCheckBackDrawプロパティ
        /// </summary>
        /// <value></value>
        public bool? IsCheckBackDraw { get => (bool?)GetValue(IsCheckBackDrawProperty); set => SetValue(IsCheckBackDrawProperty, value); }

        /// <summary>
        /// チェック可能Property
        /// </summary>
        private static readonly DependencyProperty IsChekableProperty =
             DependencyProperty.Register("IsChekable", typeof(bool),
             typeof(ccButtonWithCheckbox), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// チェック可能
        /// </summary>
        /// <value></value>
        public bool IsChekable { get => (bool)GetValue(IsChekableProperty); set => SetValue(IsChekableProperty, value); }

        /// <summary>
        /// 説明Property
        /// </summary>
        private static readonly DependencyProperty ToolTipIsDisplayProperty =
             DependencyProperty.Register("ToolTipIsDisplay", typeof(string),
             typeof(ccButtonWithCheckbox), new FrameworkPropertyMetadata("背景表示"));

        /// <summary>
        /// ToolTipIsDisplayプロパティ
        /// </summary>
        /// <value></value>
        public string ToolTipIsDisplay { get => (string)GetValue(ToolTipIsDisplayProperty); set => SetValue(ToolTipIsDisplayProperty, value); }

    }

    /// <summary>
    /// Ribbon toggle button with the same IsCheckBackDraw flag and tooltip text as
    /// ccButtonWithCheckbox, plus an Image that defaults to null because no metadata is given.
    /// Registering the same property names again is allowed because each registration is keyed by
    /// its owner type.
    /// </summary>
    public class ccSelFloor : RibbonToggleButton
    {
        static ccSelFloor()
        {
            // Same default style override, keyed by ccSelFloor, so its template must come from a
            // theme style for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSelFloor),
                    new FrameworkPropertyMetadata(typeof(ccSelFloor)));
        }

        /// <summary>
        /// 背景表示Property
        /// </summary>
        private static readonly DependencyProperty IsCheckBackDrawProperty =
             DependencyProperty.Register("IsCheckBackDraw", typeof(bool?),
             typeof(ccSelFloor), new FrameworkPropertyMetadata(false,
             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// IsCheckBackDrawプロパティ
        /// </summary>
        /// <value></value>
        public bool? IsCheckBackDraw { get => (bool?)GetValue(IsCheckBackDrawProperty); set => SetValue(IsCheckBackDrawProperty, value); }

        /// <summary>
        /// 説明Property
        /// </summary>
        private static readonly DependencyProperty ToolTipIsDisplayProperty =
             DependencyProperty.Register("ToolTipIsDisplay", typeof(string),
             typeof(ccSelFloor), new FrameworkPropertyMetadata("背景表示"));

        /// <summary>
        /// ToolTipIsDisplayプロパティ
        /// </summary>
        /// <value></value>
        public string ToolTipIsDisplay { get => (string)GetValue(ToolTipIsDisplayProperty); set => SetValue(ToolTipIsDisplayProperty, value); }

        /// <summary>
        /// Image
        /// </summary>
        private static readonly DependencyProperty ImageProperty =
             DependencyProperty.Register("Image", typeof(ImageSource),
             typeof(ccSelFloor));

        /// <summary>
        /// Imageプロパティ
        /// </summary>
        /// <value></value>
        public ImageSource Image { get => (ImageSource)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }

    /// <summary>
    /// 表示・選択可能ボタン
    /// </summary>
    public class ccSelKind : RibbonToggleButton
    {
        static ccSelKind()
        {
            // Keyed to ccSelKind in the same way. Of its two nullable flags, IsDisplay starts
            // false and IsSelectable starts true. Both bind two-way by default, so toggling either
            // from the template updates the bound source. ToolTipIsDisplay and ToolTipIsSelectable
            // default to 表示 and 選択可能.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSelKind),
                    new FrameworkPropertyMetadata(typeof(ccSelKind)));
        }

        /// <summary>
        /// 表示可能Property
        /// </summary>
        private static readonly DependencyProperty IsDisplayProperty =
             DependencyProperty.Register("IsDisplay", typeof(bool?),
             typeof(ccSelKind), new FrameworkPropertyMetadata(false,
             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// IsDisplayプロパティ
        /// </summary>
        /// <value></value>
        public bool? IsDisplay { get => (bool?)GetValue(IsDisplayProperty); set => SetValue(IsDisplayProperty, value); }

        /// <summary>
        /// 選択可能Property
        /// </summary>
        private static readonly DependencyProperty IsSelectableProperty =
             DependencyProperty.Register("IsSelectable", typeof(bool?),
             typeof(ccSelKind), new FrameworkPropertyMetadata(true,
             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// IsSelectableプロパティ
        /// </summary>
        /// <value></value>
        public bool? IsSelectable { get => (bool?)GetValue(IsSelectableProperty); set => SetValue(IsSelectableProperty, value); }

        /// <summary>
        /// 表示説明Property
        /// </summary>
        private static readonly DependencyProperty ToolTipIsDisplayProperty =
             DependencyProperty.Register("ToolTipIsDisplay", typeof(string),
             typeof(ccSelKind), new FrameworkPropertyMetadata("表示"));

        /// <summary>
        /// ToolTipIsDisplayプロパティ
        /// </summary>
        /// <value></value>
        public string ToolTipIsDisplay { get => (string)GetValue(ToolTipIsDisplayProperty); set => SetValue(ToolTipIsDisplayProperty, value); }

        /// <summary>
        /// 選択可能説明Property
        /// </summary>
        private static readonly DependencyProperty ToolTipIsSelectableProperty =
             DependencyProperty.Register("ToolTipIsSelectable", typeof(string),
             typeof(ccSelKind), new FrameworkPropertyMetadata("選択可能"));

        /// <summary>
        /// ToolTipIsSelectableプロパティ
        /// </summary>
        /// <value></value>
        public string ToolTipIsSelectable { get => (string)GetValue(ToolTipIsSelectableProperty); set => SetValue(ToolTipIsSelectableProperty, value); }

        /// <summary>
        /// Image
        /// </summary>
        private static readonly DependencyProperty ImageProperty =
             DependencyProperty.Register("Image", typeof(ImageSource),
             typeof(ccSelKind));

        /// <summary>
        /// Imageプロパティ
        /// </summary>
        /// <value></value>
        public ImageSource Image { get => (ImageSource)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
