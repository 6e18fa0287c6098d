/*
 * Hosts a property-grid object (myProperty) in a WPF tab to edit drawing items of one element type
 * TYouso whose jdtType is exactly TJDT. SetItems filters the incoming items, detaches and
 * reattaches the grid as both the control's Content and its own SelectedObject, then passes the
 * filtered items to the grid. Most other members forward to myProperty and return false, nothing
 * or an empty sequence when it is null. Change notifications from the grid pass through
 * MyProperty_PropertyChanged, which keeps the tri-state isCopyAll flag in step with the per-item
 * copy checkboxes. Attribute copy and paste go through the Common helpers.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using GARROLIN;
    using static GARROLIN.JDT.JDTFile;
    using GARROLIN.JDT;
    using GARROLIN.YousoUI;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// プロパティウィンドウのタブを使用したUserControl のベースクラス
    /// 各部材の部材プロパティ編集から利用される
    /// </summary>
    public class UCPropertyTabBase<TYouso, TJDT> : UCPropertyTabBase, IUCPropertyBase, INotifyPropertyChanged
        where TYouso : DrawItemBase
        where TJDT : ItemBase
    {
        public UCPropertyTabBase()
        {
        }

        //この属性にXAMLの内容が格納される
        public UCPropertyTabPropertyGridBase<TYouso, TJDT> myProperty { get; set; }


        /// <summary>
        /// Reflected public properties, keyed by the grid's runtime type. The field is static in a
        /// generic class, so each TYouso/TJDT pair has its own dictionary, shared by every instance
        /// of that pair.
        /// </summary>
        static Dictionary<Type, PropertyInfo[]> mapPropertyInfo = new Dictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// Returns an empty array for a null grid. Otherwise it returns the cached array,
        /// reflecting the type and storing the result the first time that type is requested.
        /// </summary>
        private PropertyInfo[] GetPropertyInfos(UCPropertyTabPropertyGridBase<TYouso, TJDT> myProperty)
        {
            PropertyInfo[] ret = null;
            if (myProperty == null)
            {
                return new PropertyInfo[] { };
            }
            if (!mapPropertyInfo.TryGetValue(myProperty.GetType(), out ret))
            {
                ret = myProperty.GetType().GetProperties();
                mapPropertyInfo.Add(myProperty.GetType(), ret);
            }
            return ret;
        }
        protected void MyProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This is a prefix match, so any property name that begins with isCheckOnCopy enters
            // this branch.
            if (e.PropertyName.IndexOf("isCheckOnCopy") == 0)
            {
                OnPropertyChanged("ExtActionProperty");
                // Selects properties whose type full name begins with UI.PropertyItem and skips
                // isCopyAll itself, so the summary flag is not counted among the items it
                // summarises.
                var items = GetPropertyInfos(myProperty)                    
                                .Where((a) => { return a.Name != "isCopyAll" && a.PropertyType.FullName.IndexOf("UI.PropertyItem") == 0; })
                                .ToList();
                var attrs = items.Select((a) => { return a.GetValue(myProperty); }
                            )
                            .Select((a) => { return a as IPropertyItem; }
                            )
                            .Where(a => a != null).ToList();
                int count = 0;
                foreach (var attr in attrs)
                {
                    if (attr.isCheckOnCopy) { count++; }
                }

                // Produces a tri-state result against items.Count. For example, with 5 item
                // properties: 5 checked gives true, 2 checked gives null (indeterminate), and 0
                // checked gives false.
                if (items.Count == count)
                {
                    myProperty.isCopyAll = true;
                }
                else if (count > 0)
                {
                    myProperty.isCopyAll = null;
                }
                else
                {
                    myProperty.isCopyAll = false;
                }
                return;
            }
            // Any other name beginning with isCopy, including isCopyAll, only refreshes
            // ExtActionProperty and does not recompute the flag.
            if (e.PropertyName.IndexOf("isCopy") == 0)
            {
                OnPropertyChanged("ExtActionProperty");
                return;
            }
            // Every name beginning with PropertyChanged_ is re-raised to listeners as the single
            // name PropertyChanged_.
            if (e.PropertyName.IndexOf("PropertyChanged_") == 0)
            {
                OnPropertyChanged("PropertyChanged_");
                return;
            }
            // isVisibleExt, cadYousoDB and all unmatched names are not forwarded.
            if (e.PropertyName == "isVisibleExt")
            {
                return;
            }
            if (e.PropertyName == "cadYousoDB")
            {
                return;
            }
        }

        /// <summary>
        /// Undoes CreateSelectedObjec: clears Content, unsubscribes the handler and clears
        /// SelectedObject.
        /// </summary>
        public virtual void ResetSelectedObjec()
        {
            if (myProperty != null)
            {
                this.Content = null;
                myProperty.PropertyChanged -= MyProperty_PropertyChanged;
                myProperty.SelectedObject = null;
            }
        }
        /// <summary>
        /// The grid serves as the visible content and also as its own SelectedObject. Because
        /// SetItems resets first, the handler is subscribed only once.
        /// </summary>
        public virtual void CreateSelectedObjec()
        {
            if (myProperty != null)
            {
                this.Content = myProperty;
                myProperty.SelectedObject = myProperty;
                myProperty.PropertyChanged += MyProperty_PropertyChanged;
            }
        }

        /// <summary>
        /// For each property whose type name contains PropertyItem, reads its value and, if the
        /// value implements IDoExplicitPropertyUpdate, fires its explicit update.
        /// </summary>
        public virtual void DoExplicitPropertyUpdate()
        {
            GetPropertyInfos(myProperty)
                            .Where(a =>
                            {
                                return a.PropertyType.Name.IndexOf("PropertyItem") != -1;
                            }
                            ).Select(p => p.GetValue(myProperty))
                            .OfType<IDoExplicitPropertyUpdate>()
                            .ToList()
                            .ForEach(p => { p.FireEventDoExplicitPropertyUpdate(); });
        }

        /// <summary>
        /// Returns true when the grid accepted at least one item.
        /// </summary>
        public bool SetItem(CadYousoDB cadYousoDB, DrawItemBase item)
        {
            return SetItems(cadYousoDB, new[] { item }) != 0;
        }
        public int SetItems(CadYousoDB cadYousoDB, IEnumerable<DrawItemBase> items)
        {
            // The type must match exactly, so an item whose jdtType is a subclass of TJDT is
            // filtered out.
            var filtered = items.OfType<TYouso>().Where(a => a.jdtType == typeof(TJDT)); //指定した要素タイプのみをとり出す NOTE : 径違いの柱などはフィルター除外される

            var count = 0;
            var isOK= filtered.Any();
            if (isOK)
            {
                ResetSelectedObjec(); //HACK: StbRftdWallColumnColumnInputPropertyGrid.xaml.cs のイベント通知を確実に切るため
            }
            if (isOK)
            {
                CreateSelectedObjec();
            }
            // When nothing matches, the grid is not reset but still receives the empty sequence,
            // and the returned count comes from the grid.
            if (myProperty != null)
            {
                count = myProperty.SetItems(cadYousoDB, filtered);
            }
            if (isOK)
            {
                OnPropertyChanged("ExtActionProperty");
            }
            return count;
        }

        /// <summary>
        /// Returns true when there is no grid.
        /// </summary>
        public bool SetCurFloor(FloorDef floor)
        {
            bool ret = true;
            if (myProperty != null)
            {
                ret &= myProperty.SetCurFloor(floor);
            }
            return ret;
        }

        /// <summary>
        /// This is an iterator, so myProperty.UpdateSource runs only when the caller starts
        /// enumerating, not when the method is called.
        /// </summary>
        public IEnumerable<DrawItemBase> UpdateSource()
        {
            if (myProperty == null)
            {
                yield break;
            }
            myProperty.UpdateSource();
            foreach (var item in myProperty.Items)
            {
                yield return item;
            }
        }


        public bool HasItems()
        {
            if (myProperty == null)
            {
                return false;
            }
            return myProperty.Items.Any();
        }

        /// <summary>
        /// Yields the grid's current items without calling UpdateSource.
        /// </summary>
        public IEnumerable<DrawItemBase> GetItems()
        {
            if (myProperty == null)
            {
                yield break;
            }
            foreach (var item in myProperty.Items)
            {
                yield return item;
            }
        }

        /// <summary>
        /// The getter reports false and the setter does nothing when there is no grid.
        /// </summary>
        public bool IsModeInput
        {
            get
            {
                if (myProperty == null)
                {
                    return false;
                }
                return myProperty.IsModeInput;
            }
            set
            {
                if (myProperty != null)
                {
                    myProperty.IsModeInput = value;
                }
            }
        }

        public bool IsValidCopyAction(bool fForce)
        {
            return Common.IsExist_CopyOn(this.myProperty,fForce);
        }
        public CTargetAttrib CopyProperty(bool fForce)
        {
            return Common.TargetAttrib(typeof(TYouso), typeof(TJDT), myProperty, fForce);

        }
        /// <summary>
        /// Accepts only attributes captured from the same TYouso with at least one entry. TJDT is
        /// not compared.
        /// </summary>
        public bool IsValidPasteProperty(CTargetAttrib attr)
        {
            if ((attr != null) && (attr.TargetYousoType == typeof(TYouso) && attr.Attribs.Any()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads attr.Attribs directly, so callers check the attribute with IsValidPasteProperty
        /// first.
        /// </summary>
        public bool PasteProperty(CTargetAttrib attr)
        {
            return Common.PasteAttrib(attr.Attribs, myProperty);
        }

        /// <summary>
        /// 
        /// 
        ///  INotifyPropertyChanged implimentation
        /// 
        /// 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When the name is omitted, CallerMemberName fills in the calling member's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]String propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
