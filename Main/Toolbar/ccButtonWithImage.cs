/*
 * A Button drawn through a default style keyed to its own type, adding a label, an image source
 * and string settings for the image's height, vertical alignment and stretch. Label and Image keep
 * their values in registered dependency properties, so styles, templates and bindings can supply
 * them. The image settings are held as text, with defaults of "35", "Top" and "Uniform" in their
 * registrations.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Main.Toolbar
{
    public class ccButtonWithImage : Button
    {
        static ccButtonWithImage()
        {
            // Points WPF at a style whose key is this type instead of Button's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccButtonWithImage), new FrameworkPropertyMetadata(typeof(ccButtonWithImage)));
        }
        private static readonly DependencyProperty ToolTipIsDisplayProperty =
                DependencyProperty.Register(nameof(ccButtonWithImage.ToolTipIsDisplay),
                                            typeof(string),
                                            typeof(ccButtonWithImage),
                                            new FrameworkPropertyMetadata("背景表示"));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのToolTip
        /// </summary>
        public string ToolTipIsDisplay { get; set; }

        /// <summary>
        /// Registered without metadata, so its default is null and the button shows no text until
        /// Label is set.
        /// </summary>
        private static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(ccButtonWithImage.Label),
                                           typeof(string),
                                           typeof(ccButtonWithImage));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンのラベル
        /// </summary>
        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }

        /// <summary>
        /// Typed ImageSource, so any WPF image source, such as a BitmapImage, can be assigned; the
        /// default is null, which means no image.
        /// </summary>
        private static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(ccButtonWithImage.Image),
                                           typeof(ImageSource),
                                           typeof(ccButtonWithImage));
        /// <summary>
        /// 階(1, 2, 3、基、屋根)あるいは伏図(0) 何の検討書なのかを切り替えるボタンの画像
        /// </summary>
        public ImageSource Image { get { return (ImageSource)GetValue(ImageProperty); } set { SetValue(ImageProperty, value); } }

        /// <summary>
        /// Registered as a string, not a double, with "35" as the default value held by the
        /// property.
        /// </summary>
        private static readonly DependencyProperty ImageHeightProperty =
                DependencyProperty.Register(nameof(ccButtonWithImage.ImageHeight),
                                            typeof(string),
                                            typeof(ccButtonWithImage),
                                            new FrameworkPropertyMetadata("35"));
        /// <summary>
        /// バインドされている図面出力ボタンの画像の Height
        /// </summary>
        public string ImageHeight { get; set; }

        /// <summary>
        /// Also string-typed, with "Top" as the registered default.
        /// </summary>
        private static readonly DependencyProperty ImageVerticalAlignmentProperty =
                DependencyProperty.Register(nameof(ccButtonWithImage.ImageVerticalAlignment),
                                            typeof(string),
                                            typeof(ccButtonWithImage),
                                            new FrameworkPropertyMetadata("Top"));
        /// <summary>
        /// バインドされている図面出力ボタンの画像の VerticalAlignment
        /// </summary>
        public string ImageVerticalAlignment { get; set; }

        /// <summary>
        /// String-typed as well, with "Uniform" as the registered default.
        /// </summary>
        private static readonly DependencyProperty ImageStretchProperty =
                DependencyProperty.Register(nameof(ccButtonWithImage.ImageStretch),
                                            typeof(string),
                                            typeof(ccButtonWithImage),
                                            new FrameworkPropertyMetadata("Uniform"));
        /// <summary>
        /// バインドされている図面出力ボタンの画像の Stretch
        /// </summary>
        public string ImageStretch { get; set; }
    }
}
