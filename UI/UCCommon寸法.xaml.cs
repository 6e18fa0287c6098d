/*
 * Provides a property-grid combo box editor for a PropertyItemRealReal, whose text is bound
 * through EditValue to the item's TextBoxValue. Assigning the propertyItem dependency property
 * moves the control's event subscriptions from the old item to the new one and refreshes
 * EditValue. Item changes whose names start with "ValueUI" or equal "TextBoxValue" are passed on
 * as EditValue changes. The item's EventDoExplicitPropertyUpdate makes the combo push its current
 * text into the item.
 */
namespace UI
{
  using System.Windows.Controls;
  using System.ComponentModel;
  using System.Windows;
  using System;
  using Xceed.Wpf.Toolkit.PropertyGrid;
  using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
  using System.Collections.Generic;
  using GARROLIN.YousoUI;
  using static GARROLIN.JDT.SecORYOKUDO;

  public partial class UCCommon寸法 : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Fixed suggestions offered in the drop-down. This is a plain List, so changing it after
    /// binding sends no notification.
    /// </summary>
    public List<String> lstValues
    {
      get;
      set;
    } = new List<String> { "10.0", "10.5", "12.0", "13.0", "13.5", "15.0", "17.0" };

    public UCCommon寸法()
    {
      this.InitializeComponent();
    }

    public PropertyItemRealReal propertyItem
    {
      get
      {
        return (PropertyItemRealReal)GetValue(propertyItemProperty);
      }

      set
      {
        SetValue(propertyItemProperty, value);
      }
    }

    public static readonly DependencyProperty propertyItemProperty =
    DependencyProperty.Register("propertyItem",
                                typeof(PropertyItemRealReal),
                                typeof(UCCommon寸法),
                                new FrameworkPropertyMetadata(propertyItemChangedCallBack));

    /// <summary>
    /// The old item is unhooked first so that a replaced item cannot keep calling back into this
    /// control. EditValue is raised even when the new value is null, and the box then shows an
    /// empty string.
    /// </summary>
    private static void propertyItemChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      UCCommon寸法 aForm = sender as UCCommon寸法;
      if (aForm != null)
      {
        var oldProperty = e.OldValue as PropertyItemRealReal;
        var newProperty = e.NewValue as PropertyItemRealReal;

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
      // Writes the combo's current Text into EditValue when the item asks for it.
      this.cbEditComboBox.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
    }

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

        // Nothing is written when the text already matches. Otherwise, if reading TextBoxValue
        // back gives something other than the text just written, EditValue is raised so the box
        // shows what the item kept.
        if (EditValue != value)
        {
          propertyItem.TextBoxValue = value;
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
      // This local variable shadows the control's propertyItem and holds the combo's DataContext.
      // Selection changes are ignored until that item reports IsLoaded.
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
