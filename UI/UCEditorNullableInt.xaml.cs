/*
 * Serves as a property-grid type editor that binds its string Value to the grid item's Value
 * through a VCNullable<int> converter.
 */
namespace UI
{
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Controls;
  using Xceed.Wpf.Toolkit.PropertyGrid;
  using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

  public partial class UCEditorNullableInt : UserControl, ITypeEditor, INotifyPropertyChanged
  {
    /// <summary>
    /// Two-way by default, so bindings declared on Value write back without stating a mode.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(UCEditorNullableInt), new FrameworkPropertyMetadata()
    {
      BindsTwoWayByDefault = true
    });

    public UCEditorNullableInt()
    {
      this.InitializeComponent();
    }

    public string Value
    {
      get
      {
        return (string)GetValue(ValueProperty);
      }

      set
      {
        SetValue(ValueProperty, value);
      }
    }

    /// <summary>
    /// Binds this same instance to the given item and returns it. The mode is OneWay for a
    /// read-only item so edits never flow back, and TwoWay otherwise. Calling again replaces the
    /// earlier binding on Value.
    /// </summary>
    public FrameworkElement ResolveEditor(PropertyItem propertyItem)
    {
      //ここでチェック2. xaml側を仕様するなら、型が増えるごとにControlクラスを作る必要が有りチェックに手間がかかるためこうした
      var converter = new VCNullable<int>();

      var binding = new Binding("Value");
      binding.Source = propertyItem;
      binding.Mode = propertyItem.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
      binding.Converter = converter;

      BindingOperations.SetBinding(this, ValueProperty, binding);
      return (FrameworkElement)this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
