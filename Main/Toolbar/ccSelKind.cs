/*
 * A ToggleButton with its own default style. It adds two nullable flags, for display and
 * selectability, that bind two-way by default, and a nullable one-way flag for whether display can
 * be switched. It also carries a label, an image and two tooltips. Its IsSelectable starts as
 * true, while the property of the same name on ccButtonWithCheckbox starts as false.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Main.Toolbar
{
    public class ccSelKind : ToggleButton
    {
        static ccSelKind()
        {
            // Makes WPF look up a style keyed to this type instead of ToggleButton's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSelKind), new FrameworkPropertyMetadata(typeof(ccSelKind)));
        }

        /// <summary>
        /// Default false and two-way by default, so a bound source sees changes made from the
        /// template without setting Mode.
        /// </summary>
        private static readonly DependencyProperty IsDisplayProperty =
                DependencyProperty.Register(nameof(ccSelKind.IsDisplay),
                                            typeof(bool?),
                                            typeof(ccSelKind),
                                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// ボタンが表示されているかどうか
        /// </summary>
        public bool? IsDisplay
        {
            // The value is read straight from the dependency property and can be null.
            get => (bool?)GetValue(IsDisplayProperty);
            set => SetValue(IsDisplayProperty, value);
        }

        /// <summary>
        /// Default true and one-way by default, so changes made inside the control are not written
        /// back to a bound source unless the binding asks for it.
        /// </summary>
        private static readonly DependencyProperty IsEnableDisplayProperty =
                DependencyProperty.Register(nameof(ccSelKind.IsEnableDisplay),
                                            typeof(bool?),
                                            typeof(ccSelKind),
                                            new FrameworkPropertyMetadata(true));
        /// <summary>
        /// ボタンが表示されているかどうか
        /// </summary>
        public bool? IsEnableDisplay
        {
            get => (bool?)GetValue(IsEnableDisplayProperty);
            set => SetValue(IsEnableDisplayProperty, value);
        }


        /// <summary>
        /// Default true and two-way by default, so a button starts out selectable unless a binding
        /// says otherwise.
        /// </summary>
        private static readonly DependencyProperty IsSelectableProperty =
                DependencyProperty.Register(nameof(ccSelKind.IsSelectable),
                                            typeof(bool?),
                                            typeof(ccSelKind),
                                            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// このボタンを選択可能か(Properties等に掲載するもの)
        /// </summary>
        public bool? IsSelectable
        {
            get => (bool?)GetValue(IsSelectableProperty);
            set => SetValue(IsSelectableProperty, value);
        }

        /// <summary>
        /// The default tooltip text here differs from the "背景表示" used by the floor buttons.
        /// </summary>
        private static readonly DependencyProperty ToolTipIsDisplayProperty =
                DependencyProperty.Register(nameof(ccSelKind.ToolTipIsDisplay),
                                            typeof(string),
                                            typeof(ccSelKind),
                                            new FrameworkPropertyMetadata("表示"));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのToolTip
        /// </summary>
        public string ToolTipIsDisplay { get; set; }

        private static readonly DependencyProperty ToolTipIsSelectableProperty =
                DependencyProperty.Register(nameof(ccSelKind.ToolTipIsSelectable),
                                            typeof(string),
                                            typeof(ccSelKind),
                                            new FrameworkPropertyMetadata("選択可能"));
        /// <summary>
        /// 選択可能になったときのToolTip
        /// </summary>
        public string ToolTipIsSelectable { get; set; }


        /// <summary>
        /// Registered without metadata, so its default is null.
        /// </summary>
        private static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(ccSelKind.Label),
                                           typeof(string),
                                           typeof(ccSelKind));
        /// <summary>
        /// 階（1, 2, 3、基、屋根）あるいは伏図(0) 何の検討書なのかを切り替えるボタンのラベル
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Typed ImageSource and null by default.
        /// </summary>
        private static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(ccSelKind.Image),
                                           typeof(ImageSource),
                                           typeof(ccSelKind));
        /// <summary>
        /// 階（1, 2, 3、基、屋根）あるいは伏図(0) 何の検討書なのかを切り替えるボタンの画像
        /// </summary>
        public ImageSource Image { get; set; }
    }
}
