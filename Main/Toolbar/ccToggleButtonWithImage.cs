/*
 * Defines a toggle button shown with an image and a label, styled by a theme style keyed by its
 * own type. The label, the image and three image layout settings are dependency properties, so a
 * template can bind to them. The display tooltip is a plain auto-property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Main.Toolbar
{
    public class ccToggleButtonWithImage : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// This is the same default-style-key override as in the checkbox toggle button; without it
        /// the control would render with the ToggleButton style.
        /// </summary>
        static ccToggleButtonWithImage()
        {
            // オーバーライドでスタイルをセットする
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccToggleButtonWithImage), new FrameworkPropertyMetadata(typeof(ccToggleButtonWithImage)));
        }

        // 設計図に使用するプロパティ

        private static readonly DependencyProperty ToolTipIsDisplayProperty =
            DependencyProperty.Register(nameof(ToolTipIsDisplay), typeof(string), typeof(ccToggleButtonWithImage), new FrameworkPropertyMetadata("背景表示"));
        /// <summary>
        /// As an auto-property, its value stays separate from ToolTipIsDisplayProperty and from the
        /// default tooltip text registered there.
        /// </summary>
        public string ToolTipIsDisplay { get; set; }

        private static readonly DependencyProperty LabelProperty =
           DependencyProperty.Register(nameof(Label), typeof(string), typeof(ccToggleButtonWithImage));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        private static readonly DependencyProperty ImageProperty =
           DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(ccToggleButtonWithImage));
        /// <summary>
        /// The registration has no default, so the image is null until something sets it.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        private static readonly DependencyProperty ImageHeightProperty =
           DependencyProperty.Register(nameof(ImageHeight), typeof(string), typeof(ccToggleButtonWithImage), new FrameworkPropertyMetadata("35"));
        /// <summary>
        /// Held as text with a default of "35"; nothing here parses or checks it, so whatever reads
        /// it has to convert the string.
        /// </summary>
        public string ImageHeight
        {
            get { return (string)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        private static readonly DependencyProperty ImageVerticalAlignmentProperty =
           DependencyProperty.Register(nameof(ImageVerticalAlignment), typeof(string), typeof(ccToggleButtonWithImage), new FrameworkPropertyMetadata("Top"));
        /// <summary>
        /// This is text defaulting to "Top", the name of a VerticalAlignment value, not the enum
        /// itself; ImageStretch below does the same with "Uniform".
        /// </summary>
        public string ImageVerticalAlignment
        {
            get { return (string)GetValue(ImageVerticalAlignmentProperty); }
            set { SetValue(ImageVerticalAlignmentProperty, value); }
        }

        private static readonly DependencyProperty ImageStretchProperty =
           DependencyProperty.Register(nameof(ImageStretch), typeof(string), typeof(ccToggleButtonWithImage), new FrameworkPropertyMetadata("Uniform"));
        public string ImageStretch
        {
            get { return (string)GetValue(ImageStretchProperty); }
            set { SetValue(ImageStretchProperty, value); }
        }
    }
}
