/*
 * Provides a combo box editor for a PropertyItemIntReal whose drop-down adds an "Auto" choice to a
 * longer list of fixed values. EditValue maps a ValueUI of 0 to the text "Auto", and maps any
 * casing of "Auto" back to SetValue(0). Other text goes to and from the item's TextBoxValue. The
 * control follows whichever item is assigned to propertyItem and passes its ValueUI and
 * TextBoxValue changes on as EditValue changes. The item's EventDoExplicitPropertyUpdate makes the
 * combo push its current text into EditValue.
 */
namespace UI
{
  using System;
  using System.Windows;
  using System.ComponentModel;
  using System.Windows.Controls;
  using Xceed.Wpf.Toolkit.PropertyGrid;
  using System.Collections.Generic;
  using GARROLIN.YousoUI;
  using static GARROLIN.JDT.SecORYOKUDO;

  public partial class UCCommon梁成2 : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// A plain List, so editing it later sends no notification to the drop-down.
    /// </summary>
    public List<String> lstValues
    {
      get;
      set;
    } = new List<string> { "Auto", "10.5", "12.0", "13.0", "13.5", "15.0", "18.0", "21.0", "24.0", "27.0", "30.0", "33.0", "36.0", "39.0", "42.0", "45.0", "51.0", "60.0" };

    public UCCommon梁成2()
    {
      this.InitializeComponent();
    }

    public PropertyItemIntReal propertyItem
    {
      get
      {
        return (PropertyItemIntReal)GetValue(propertyItemProperty);
      }

      set
      {
        SetValue(propertyItemProperty, value);
      }
    }

    public static readonly DependencyProperty propertyItemProperty =
    DependencyProperty.Register("propertyItem",
                                typeof(PropertyItemIntReal),
                                typeof(UCCommon梁成2),
                                new FrameworkPropertyMetadata(propertyItemChangedCallBack));

    /// <summary>
    /// Runs on every assignment of propertyItem, including assignment to null, after which
    /// EditValue is re-read as an empty string.
    /// </summary>
    private static void propertyItemChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      UCCommon梁成2 aForm = sender as UCCommon梁成2;
      if (aForm != null)
      {
        var oldProperty = e.OldValue as PropertyItemIntReal;
        var newProperty = e.NewValue as PropertyItemIntReal;

        if (oldProperty != null)
        {
          oldProperty.PropertyChanged -= aForm.MyProperty_PropertyChanged;
          oldProperty.EventDoExplicitPropertyUpdate -= aForm.Value_EventDoExplicitPropertyUpdate;
        }

        if (newProperty != null)
        {
          newProperty.PropertyChanged += aForm.MyProperty_PropertyChanged;
          newProperty.EventDoExplicitPropertyUpdate += aForm.Value_EventDoExplicitPropertyUpdate;
        }

        aForm.OnPropertyChanged("EditValue");
      }
    }

    private void Value_EventDoExplicitPropertyUpdate(object sender, EventArgs e)
    {
      this.cbEditComboBox.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
    }

    /// <summary>
    /// IndexOf == 0 matches any property name beginning with "ValueUI", not only that exact name.
    /// </summary>
    private void MyProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName.IndexOf("ValueUI") == 0 || e.PropertyName == "TextBoxValue")
      {
        this.OnPropertyChanged("EditValue");
      }
    }

    public string EditValue
    {
      get
      {
        if (propertyItem == null)
        {
          return "";
        }
        else if (propertyItem.ValueUI.HasValue && propertyItem.ValueUI.Value == 0)
        {
          return "Auto";
        }
        else
        {
          return propertyItem.TextBoxValue;
        }
      }

      set
      {
        if (propertyItem == null)
        {
          return;
        }

        // The comparison uses the getter, so an item at ValueUI 0 compares as "Auto". A value of
        // "AUTO" is matched ignoring case and stored as 0 rather than as text.
        if (EditValue != value)
        {
          if (String.Compare(value, "AUTO", true) == 0)
          {
            propertyItem.SetValue(0);
            OnPropertyChanged("EditValue");
            return;
          }
          propertyItem.TextBoxValue = value;
          // When the item did not keep exactly the text given, EditValue is raised so the combo
          // shows the item's version.
          if (propertyItem.TextBoxValue != value)
          {
            OnPropertyChanged("EditValue");
          }
        }
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
    {
      // The local propertyItem is the combo's DataContext, not this control's item.
      // FirePropertyChanged is called only when that item is loaded and this control has an item.
      PropertyItem propertyItem = (PropertyItem)((ComboBox)args.Source).DataContext;
      if (propertyItem == null || !propertyItem.IsLoaded)
      {
        return;
      }

      if (this.propertyItem == null)
      {
        return;
      }
      this.propertyItem.FirePropertyChanged();
    }
  }
}
