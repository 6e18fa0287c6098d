/*
 * A ToggleButton, so it keeps its own checked state. It is drawn through a default style keyed to
 * its own type and carries a nullable background-display flag, a label, an image and a tooltip.
 * IsCheckBackDraw stores its value in a registered dependency property that binds two-way by
 * default.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Main.Toolbar
{
    public class ccSelFloor : ToggleButton
    {
        static ccSelFloor()
        {
            // Without this override the control would be drawn with ToggleButton's own style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccSelFloor), new FrameworkPropertyMetadata(typeof(ccSelFloor)));
        }

        /// <summary>
        /// Nullable bool with default false. A binding with no Mode writes changes back to its
        /// source, so a check box inside the template can drive the bound model.
        /// </summary>
        private static readonly DependencyProperty IsCheckBackDrawProperty =
                DependencyProperty.Register(nameof(ccSelFloor.IsCheckBackDraw),
                                            typeof(bool?),
                                            typeof(ccSelFloor),
                                            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 背景に対象以外を表示するかどうか
        /// </summary>
        public bool? IsCheckBackDraw
        {
            // Null is a possible value alongside true and false.
            get { return (bool?)GetValue(IsCheckBackDrawProperty); }
            set { SetValue(IsCheckBackDrawProperty, value); }
        }

        private static readonly DependencyProperty ToolTipIsDisplayProperty =
                DependencyProperty.Register(nameof(ccSelFloor.ToolTipIsDisplay),
                                            typeof(string),
                                            typeof(ccSelFloor),
                                            new FrameworkPropertyMetadata("背景表示"));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのToolTip
        /// </summary>
        public string ToolTipIsDisplay { get; set; }

        private static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(ccSelFloor.Label),
                                           typeof(string),
                                           typeof(ccSelFloor));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのラベル
        /// </summary>
        public string Label { get; set; }

        private static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(ccSelFloor.Image),
                                           typeof(ImageSource),
                                           typeof(ccSelFloor));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンの画像
        /// </summary>
        public ImageSource Image { get; set; }
    }
}
