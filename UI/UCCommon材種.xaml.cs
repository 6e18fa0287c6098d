/*
 * Offers a choice list of 材種 entries built from cadYousoDB and binds the chosen ID through
 * EditValue to a PropertyItemInt's ValueUI. One static callback serves all three dependency
 * properties and branches on the property name. A new propertyItem moves the PropertyChanged
 * subscription and refreshes EditValue, while a new cadYousoDB or a change of IsEnableAuto材種
 * rebuilds lstValues. Because both of those trigger a rebuild, the list ends up matching both
 * settings whichever is set last.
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

  public partial class UCCommon材種 : UserControl, INotifyPropertyChanged
  {
    private ObservableCollection<Tuple<int, string>> lstValues_ = new ObservableCollection<Tuple<int, string>>();

    public UCCommon材種()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Assigning a new collection raises no change notification here; Setup材種List refills the
    /// existing collection in place instead.
    /// </summary>
    public ObservableCollection<Tuple<int, string>> lstValues
    {
      get
      {
        return this.lstValues_;
      }
      set
      {
        this.lstValues_ = value;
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

    public static readonly DependencyProperty cadYousoDBProperty =
    DependencyProperty.Register("cadYousoDB",
                                typeof(CadYousoDB),
                                typeof(UCCommon材種),
                                new FrameworkPropertyMetadata(null, propertyItemChangedCallBack));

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

    public static readonly DependencyProperty propertyItemProperty =
    DependencyProperty.Register("propertyItem",
                                typeof(PropertyItemInt),
                                typeof(UCCommon材種),
                                new FrameworkPropertyMetadata(propertyItemChangedCallBack));

    public bool IsEnableAuto材種
    {
      get
      {
        return (bool)GetValue(IsEnableAuto材種Property);
      }

      set
      {
        SetValue(IsEnableAuto材種Property, value);
      }
    }

    /// <summary>
    /// Defaults to false, which keeps the entry with ID 0 out of the list.
    /// </summary>
    public static readonly DependencyProperty IsEnableAuto材種Property =
    DependencyProperty.Register("IsEnableAuto材種",
                                 typeof(bool),
                                 typeof(UCCommon材種),
                                 new FrameworkPropertyMetadata(false, propertyItemChangedCallBack));

    private static void propertyItemChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      UCCommon材種 aForm = sender as UCCommon材種;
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
          aForm.Setup材種List();
        }

        if (e.Property.Name == "IsEnableAuto材種")
        {
          aForm.Setup材種List();
        }
      }
    }

    /// <summary>
    /// Does nothing while cadYousoDB is null, so the previous entries stay. Otherwise the list is
    /// cleared and refilled in the order 材種s() returns.
    /// </summary>
    private void Setup材種List()
    {
      if (cadYousoDB != null)
      {
        this.lstValues.Clear();
        foreach (var item in this.cadYousoDB.jdtData.材種s())
        {
          // ID 0 is listed only when IsEnableAuto材種 is true; every other ID is always listed.
          if (item.ID != 0 || this.IsEnableAuto材種)
          {
            // The label joins IDText and 名称 with " - " only when both are non-empty. For example,
            // "A" and "B" give "A - B", "" and "B" give "B", and "A" and "" give "A".
            this.lstValues.Add(new Tuple<int, string>(item.ID, (item.IDText == "" ? "" : item.IDText) + (item.IDText == "" || item.名称 == "" ? "" : " - ") + item.名称));
          }
        }

        this.OnPropertyChanged("lstValues");
      }
    }

    private void MyProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName.IndexOf("ValueUI") == 0 || e.PropertyName == "TextBoxValue")
      {
        this.OnPropertyChanged("EditValue");
      }
    }

    /// <summary>
    /// Returns -1 when there is no item or its ValueUI has no value.
    /// </summary>
    public int EditValue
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
        return -1;
      }

      // The notification is raised even when there is no item to write to, so the bound selection
      // re-reads -1.
      set
      {
        if (this.propertyItem != null)
        {
          this.propertyItem.ValueUI = value;
        }

        OnPropertyChanged("EditValue");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }

}
