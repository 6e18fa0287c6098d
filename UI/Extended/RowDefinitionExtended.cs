/*
 * Grid row that can be hidden. While Visible is false its Height is coerced to 0, and the height
 * set in markup returns once Visible is true again.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.Extended
{
    /// <summary>
    /// 表示・非表示を切り替えられる行定義（非表示のとき高さ 0）
    /// </summary>
    public class RowDefinitionExtended : RowDefinition
    {
        static RowDefinitionExtended()
        {
            // The override routes every Height value through CoerceHeight, and the default stays
            // one star.
            HeightProperty.OverrideMetadata(typeof(RowDefinitionExtended),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null, CoerceHeight));
        }

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(RowDefinitionExtended),
                new PropertyMetadata(true, (d, e) => d.CoerceValue(HeightProperty)));

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        static object CoerceHeight(DependencyObject d, object baseValue)
        {
            return ((RowDefinitionExtended)d).Visible ? baseValue : new GridLength(0);
        }
    }
}
