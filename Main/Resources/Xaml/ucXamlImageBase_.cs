/*
 * Gives this Viewbox-based control a style built in code and assigned to itself in the
 * constructor, whose trigger sets Opacity to 0.5 whenever IsEnabled is false.
 */
using System.Windows;
using System.Windows.Controls;



namespace Main.Resources.Xaml
{
    /// <summary>
    /// XAMLのImageベース
    /// </summary>
    public class ucXamlImageBase_ : Viewbox
    {
        public ucXamlImageBase_()
        {
            Trigger trigger = new Trigger();
            trigger.Property = IsEnabledProperty;
            trigger.Value = false;
            trigger.Setters.Add( 
                new Setter{ Property = OpacityProperty, Value = 0.5} );
            Style style = new Style( typeof(ucXamlImageBase_ ));
            style.Triggers.Add( trigger );
            // 自身にスタイルをセットする
            this.Style = style;
        }
    }
}
