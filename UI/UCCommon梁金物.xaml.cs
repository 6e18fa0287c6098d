/*
 * Presents the 梁金物 entries of cadYousoDB as (ID, text) pairs and binds the selected ID through
 * EditValue to a PropertyItemInt's ValueUI, allowing null for no selection. One static change
 * callback serves both dependency properties and branches on the property name. A new propertyItem
 * moves the PropertyChanged subscription and raises EditValue, and a new cadYousoDB refills
 * lstValues. Item changes named with a "ValueUI" prefix or equal to "TextBoxValue" are passed on
 * as EditValue changes.
 */
namespace UI
{
  using System.Windows.Controls;
  using System.ComponentModel;
  using System.Windows;
  using System;
  using Xceed.Wpf.Toolkit.PropertyGrid;
  using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
  using GARROLIN.YousoUI;
  using static GARROLIN.JDT.SecORYOKUDO;
  using System.Collections.ObjectModel;

  public partial class UCCommon梁金物 : UserControl, INotifyPropertyChanged
  {
    public static readonly DependencyProperty propertyItemProperty =
    DependencyProperty.Register("propertyItem",
                                typeof(PropertyItemInt),
                                typeof(UCCommon梁金物),
                                new FrameworkPropertyMetadata(propertyItemChangedCallBack));

    public static readonly DependencyProperty cadYousoDBProperty =
    DependencyProperty.Register("cadYousoDB",
                                typeof(CadYousoDB),
                                typeof(UCCommon梁金物),
                                new FrameworkPropertyMetadata(null, propertyItemChangedCallBack));

    private ObservableCollection<Tuple<int, string>> lstValues_ = new ObservableCollection<Tuple<int, string>>();

    public UCCommon梁金物()
    {
      this.InitializeComponent();
    }

    public PropertyItemInt propertyItem
    {
      get
      {
        return (PropertyItemInt)GetValue(propertyItemProperty);
      }

      set
      {
        SetValue(propertyItemProperty, value);
      }
    }

    public CadYousoDB cadYousoDB
    {
      get
      {
        return (CadYousoDB)GetValue(cadYousoDBProperty);
      }
      set
      {
        SetValue(cadYousoDBProperty, value);
      }
    }

    /// <summary>
    /// Both the propertyItem and cadYousoDB registrations point here, so each branch checks
    /// e.Property.Name before acting.
    /// </summary>
    private static void propertyItemChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      UCCommon梁金物 aForm = sender as UCCommon梁金物;
      if (aForm != null)
      {
        if (e.Property.Name == "propertyItem")
        {
          var oldProperty = e.OldValue as PropertyItemInt;
          var newProperty = e.NewValue as PropertyItemInt;

          if (oldProperty != null)
          {
            oldProperty.PropertyChanged -= aForm.MyProperty_PropertyChanged;
          }

          if (newProperty != null)
          {
            newProperty.PropertyChanged += aForm.MyProperty_PropertyChanged;
          }

          aForm.OnPropertyChanged("EditValue");
        }

        if (e.Property.Name == "cadYousoDB")
        {
          aForm.OnPropertyChanged("cadYousoDB");
          aForm.Setup金物List();
        }
      }
    }

    /// <summary>
    /// Tests for the "ValueUI" prefix or the exact name "TextBoxValue"; other item changes are not
    /// passed on.
    /// </summary>
    private void MyProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName.IndexOf("ValueUI") == 0 || e.PropertyName == "TextBoxValue")
      {
        this.OnPropertyChanged("EditValue");
      }
    }

    /// <summary>
    /// Nullable, unlike the -1 used by UCCommon材種. It is null when there is no item or its ValueUI
    /// has no value, and writing null back clears ValueUI.
    /// </summary>
    public int? EditValue
    {
      get
      {
        if (this.propertyItem != null)
        {
          if (this.propertyItem.ValueUI.HasValue)
          {
            return this.propertyItem.ValueUI.Value;
          }
        }
        return null;
      }
      set
      {
        if (this.propertyItem != null)
        {
          this.propertyItem.ValueUI = value;
        }

        // Raised even without an item, so the binding re-reads null.
        OnPropertyChanged("EditValue");
      }
    }

    /// <summary>
    /// Rebuilds only when cadYousoDB is set. The tuples from 梁金物s() are copied one by one into the
    /// same collection, keeping their order, and then lstValues is announced.
    /// </summary>
    private void Setup金物List()
    {
      if (cadYousoDB != null)
      {
        this.lstValues.Clear();
        foreach (var item in this.cadYousoDB.jdtData.梁金物s())
        {
          this.lstValues.Add(new Tuple<int, string>(item.Item1, item.Item2));
        }
        this.OnPropertyChanged("lstValues");
      }
    }

    /// <summary>
    /// Unlike the list in UCCommon材種, assigning a new collection here raises a lstValues
    /// notification.
    /// </summary>
    public ObservableCollection<Tuple<int, string>> lstValues
    {
      get
      {
        return lstValues_;
      }
      set
      {
        lstValues_ = value;
        OnPropertyChanged("lstValues");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }

}
