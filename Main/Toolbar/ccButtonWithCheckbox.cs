/*
 * A Button whose look comes from a default style keyed to its own type. It adds properties a
 * template can bind to: a label, two nullable check states, a flag for whether checking is
 * allowed, and tooltip texts. Only the two nullable states bind two-way by default, so check boxes
 * in the template that are bound to them write changes back to the source without an explicit
 * Mode.
 */
using System.Windows;
using System.Windows.Controls;

namespace Main.Toolbar
{
    public class ccButtonWithCheckbox : Button
    {
        static ccButtonWithCheckbox()
        {
            // Without this override the control would be drawn with Button's default style instead
            // of a style keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccButtonWithCheckbox), new FrameworkPropertyMetadata(typeof(ccButtonWithCheckbox)));
        }

        /// <summary>
        /// Typed bool? so the value can be true, false or null. The boxed false default is valid
        /// for the nullable type, and BindsTwoWayByDefault makes a binding with no Mode push
        /// changes back to its source.
        /// </summary>
        private static readonly DependencyProperty IsCheckBackDrawProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.IsCheckBackDraw),
                                            typeof(bool?),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 背景に対象以外を表示するかどうか
        /// </summary>
        public bool? IsCheckBackDraw
        {
            get { return (bool?)GetValue(IsCheckBackDrawProperty); }
            set { SetValue(IsCheckBackDrawProperty, value); }
        }

        /// <summary>
        /// A plain bool with default true and ordinary one-way binding, unlike the two nullable
        /// states.
        /// </summary>
        private static readonly DependencyProperty IsChekableProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.IsChekable),
                                            typeof(bool),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata(true));
        /// <summary>
        /// 出力する床をチェックしているかどうか
        /// </summary>
        public bool IsChekable
        {
            get { return (bool)GetValue(IsChekableProperty); }
            set { SetValue(IsChekableProperty, value); }
        }

        /// <summary>
        /// Same shape as IsCheckBackDraw: nullable, default false, and two-way by default.
        /// </summary>
        private static readonly DependencyProperty IsSelectableProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.IsSelectable),
                                            typeof(bool?),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// このボタンを選択可能か(Properties等に掲載するもの)
        /// </summary>
        public bool? IsSelectable
        {
            // A stored null comes back as null rather than false, so code that reads this must
            // handle three states.
            get { return (bool?)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        private static readonly DependencyProperty IsEnableSelectableCheckboxProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.IsEnableSelectableCheckbox),
                                            typeof(bool),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata(false));
        /// <summary>
        /// IsSelectable(Checkbox)が有効かどうか
        /// </summary>
        public bool IsEnableSelectableCheckbox { get; set; }

        private static readonly DependencyProperty ToolTipIsSelectableProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.ToolTipIsSelectable),
                                            typeof(string),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata("選択可能"));
        /// <summary>
        /// 選択可能になったときのToolTip
        /// </summary>
        public string ToolTipIsSelectable { get; set; }

        /// <summary>
        /// No metadata is given, so the default value is null until something sets it.
        /// </summary>
        private static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(ccButtonWithCheckbox.Label),
                                           typeof(string),
                                           typeof(ccButtonWithCheckbox));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのラベル
        /// </summary>
        public string Label
        {
            // Reads and writes go through the dependency property, so the getter returns whatever
            // a style or binding has set.
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        private static readonly DependencyProperty ToolTipIsDisplayProperty =
                DependencyProperty.Register(nameof(ccButtonWithCheckbox.ToolTipIsDisplay),
                                            typeof(string),
                                            typeof(ccButtonWithCheckbox),
                                            new FrameworkPropertyMetadata("背景表示"));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのToolTip
        /// </summary>
        public string ToolTipIsDisplay { get; set; }

    }
}
