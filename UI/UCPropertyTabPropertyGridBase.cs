/*
 * Base for each element kind's property grid. The grid shows itself: through
 * ICustomTypeDescriptor, its rows are only the browsable IPropertyItem properties a derived class
 * declares, sorted by PriorityAttribute. Items holds the selected TYouso elements, and the
 * GetValue/SetValue helpers read and write their TJDT data through Common by property name. In
 * input mode the items write straight to the elements; otherwise edits wait in the items until
 * UpdateSource. Text editors also track focus, so an item's EventDoExplicitPropertyUpdate can
 * commit text that is still being typed.
 */
using GARROLIN;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid;
using static GARROLIN.JDT.JDTFile;

namespace UI
{
    /// <summary>
    /// 部材ごとのプロパティグリッドのベースクラス
    /// 自分自身を SelectedObject とし、派生クラスが定義する PropertyItem 型のプロパティを行として表示する。
    /// 値は選択中の要素（Items）の jdtItem から読み書きする。
    /// </summary>
    public class UCPropertyTabPropertyGridBase<TYouso, TJDT> : PropertyGrid, INotifyPropertyChanged, ICustomTypeDescriptor
        where TYouso : DrawItemBase
        where TJDT : ItemBase
    {
        public UCPropertyTabPropertyGridBase()
        {
            // PropertyItem 型の行は、その表示用文字列（TextBoxValue）を直接編集する
            EditorDefinitions.Add(CreateEditor(typeof(IPropertyItem), "Value.TextBoxValue"));
            // 真偽の行はチェックボックスで値（ValueUI）を切り替える
            var check = new FrameworkElementFactory(typeof(CheckBox));
            // The editor's DataContext is the grid's PropertyItem row, so the path goes through
            // Value to reach the item object.
            check.SetBinding(CheckBox.IsCheckedProperty, new Binding("Value.ValueUI"));
            var checkEditor = new EditorTemplateDefinition { EditingTemplate = new DataTemplate { VisualTree = check } };
            checkEditor.TargetProperties.Add(new TargetPropertyType { Type = typeof(PropertyItemBoolBool) });
            checkEditor.TargetProperties.Add(new TargetPropertyType { Type = typeof(PropertyItemIntBool) });
            EditorDefinitions.Add(checkEditor);
        }

        /// <summary>
        /// 編集対象の要素
        /// </summary>
        public List<TYouso> Items { get; private set; } = new List<TYouso>();

        private CadYousoDB cadYousoDB_;
        public CadYousoDB cadYousoDB
        {
            get => cadYousoDB_;
            set
            {
                if (cadYousoDB_ != value)
                {
                    cadYousoDB_ = value;
                    OnPropertyChanged("cadYousoDB");
                }
            }
        }

        protected bool IsModeInput_;

        /// <summary>
        /// true: 入力モード（値は直ちに要素に反映）, false: 変更モード（UpdateSource で反映）
        /// </summary>
        [Browsable(false)]
        public virtual bool IsModeInput
        {
            get => IsModeInput_;
            set
            {
                // The value is stored and notified even when unchanged, and the rows are rebuilt
                // each time.
                IsModeInput_ = value;
                OnPropertyChanged("IsModeInput");
                OnPropertyChanged("IsEditable");
                // 表示する行は入力モードかどうかで変わる
                RefreshRows();
            }
        }

        /// <summary>
        /// 要素が選ばれていて編集できる状態か
        /// </summary>
        [Browsable(false)]
        public bool IsEditable => Items.Any();

        private bool? isCopyAll_ = false;
        /// <summary>
        /// 全項目のコピー対象チェック（一部だけなら null）。UCPropertyTabBase が項目のチェックから設定する
        /// </summary>
        [Browsable(false)]
        public bool? isCopyAll
        {
            get => isCopyAll_;
            set
            {
                if (isCopyAll_ != value)
                {
                    isCopyAll_ = value;
                    OnPropertyChanged("isCopyAll");
                }
            }
        }

        /// <summary>
        /// 要素を設定する。TYouso でない要素は除外し、設定できた数を返す
        /// </summary>
        public virtual int SetItems(CadYousoDB cadYousoDB, IEnumerable<TYouso> items)
        {
            this.cadYousoDB = cadYousoDB;
            // A null sequence gives an empty list and null entries are dropped. ToList makes a new
            // list, so later changes to the caller's collection do not reach Items.
            Items = items == null ? new List<TYouso>() : items.Where(a => a != null).ToList();
            // IsEditable is derived from Items, so it is notified here. Rows are not rebuilt here,
            // unlike in SetItem.
            OnPropertyChanged("IsEditable");
            return Items.Count;
        }

        /// <summary>
        /// 1要素を設定する（マウスオーバー表示用）。null や型違いなら表示を空にする
        /// </summary>
        public bool SetItem(CadYousoDB cadYousoDB, DrawItemBase item)
        {
            // The one-element array passed through OfType<TYouso> becomes empty for a null or
            // other-typed item. For example, passing a wall to a column grid returns false and
            // leaves Items empty.
            var ret = SetItems(cadYousoDB, new[] { item }.OfType<TYouso>()) > 0;
            // Resetting SelectedObject makes the grid re-read every row for the new element.
            RefreshRows();
            return ret;
        }

        /// <summary>
        /// 編集された値を要素に書き戻し、書き戻した項目数を返す
        /// </summary>
        public virtual int UpdateSource()
        {
            int ret = 0;
            // Every item is asked, whether or not others wrote. For example, three rows with typed
            // values and two without return 3.
            foreach (var item in EnumPropertyItems().ToList())
            {
                ret += item.UpdateSource() ? 1 : 0;
            }
            return ret;
        }

        /// <summary>
        /// 対象階が変わった時に呼ばれる（派生クラスが階に合わせる）
        /// </summary>
        public virtual bool SetCurFloor(FloorDef floor)
        {
            return true;
        }

        /// <summary>
        /// 編集中の値を捨てる（派生クラスで）
        /// </summary>
        public virtual void ResetTempValue()
        {
        }

        #region 値の読み書き（Common 経由、jdtItem のプロパティ名で）
        /// <summary>
        /// These helpers pass all of Items and a TJDT property name to Common, which does the
        /// actual reading and writing.
        /// </summary>
        public T? GetValue<T>(string propertyName) where T : struct
        {
            return Common.GetValue<T, TJDT>(Items, propertyName);
        }

        public bool SetValue<T>(T val, string propertyName) where T : struct
        {
            return Common.SetValue<T, TJDT>(Items, val, propertyName);
        }

        public string GetValueString(string propertyName)
        {
            return Common.GetValueString<TJDT>(Items, propertyName);
        }

        public bool SetValueString(string val, string propertyName)
        {
            return Common.SetValueString<TJDT>(Items, val, propertyName);
        }
        #endregion

        #region 表示用
        /// <summary>
        /// 選択肢リストから値に対応する表示名を返す（該当なしは null）
        /// </summary>
        public string ListValueForView(int? value, IEnumerable<Tuple<int, string>> lst)
        {
            if (!value.HasValue || lst == null)
            {
                return null;
            }
            // If the list repeats a value, the first pair wins. For example, 2 with
            // [(1,"A"),(2,"B")] gives "B", and 3 gives null.
            return lst.FirstOrDefault(a => a.Item1 == value.Value)?.Item2;
        }

        /// <summary>
        /// 材種の表示名（材種マスタの「IDText - 名称」、該当なしは null）
        /// </summary>
        public string ListValue材種ForView(double? value)
        {
            // IDText and 名称 are joined by " - " only when both are non-empty: ("S1","杉") gives "S1
            // - 杉", ("","杉") gives "杉", and ("S1","") gives "S1". When cadYousoDB or jdtData is
            // null, lst is null and the result is null.
            var lst = cadYousoDB?.jdtData?.材種s().Select(a => new Tuple<int, string>(a.ID, (a.IDText == "" ? "" : a.IDText) + (a.IDText == "" || a.名称 == "" ? "" : " - ") + a.名称));
            // The double is truncated to int for the lookup, e.g. 3.9 matches ID 3.
            return ListValueForView(value.HasValue ? (int?)(int)value.Value : null, lst);
        }

        /// <summary>
        /// 梁種別が kind か
        /// </summary>
        public bool IsHariType(CadYousoHARI.E種別_UI kind)
        {
            // A derived property named 梁種別 that holds an IPropertyItem is preferred, so a value
            // being edited counts. Otherwise 梁種別 is read from the elements.
            var item = GetType().GetProperty("梁種別")?.GetValue(this) as IPropertyItem;
            var value = item != null ? item.GetValue() : GetValue<int>("梁種別");
            // Only a boxed int can match; null or any other type gives false.
            return value is int i && i == (int)kind;
        }

        /// <summary>
        /// 表示中の項目を「名称:値」で並べた文字列（1行に nColumns 項目）
        /// </summary>
        public string GetPropertyTextForView(int nColumns)
        {
            if (!Items.Any())
            {
                return "";
            }
            // Entries come in grid row order, and rows with an empty view value are left out.
            var texts = GetProperties().OfType<PropertyDescriptor>()
                .Select(a => a.GetValue(this) as IPropertyView)
                .Where(a => a != null && !string.IsNullOrEmpty(a.ValueForView))
                .Select(a => a.NameForView + ":" + a.ValueForView)
                .ToList();
            var sb = new System.Text.StringBuilder();
            // A newline follows every nColumns-th entry, two spaces follow the others, and nothing
            // follows the last. For example, 5 entries with nColumns 2 give "a  b\nc  d\ne".
            // nColumns must be positive once there are two entries, or % throws
            // DivideByZeroException.
            for (int i = 0; i < texts.Count; i++)
            {
                sb.Append(texts[i]);
                if (i == texts.Count - 1)
                {
                    break;
                }
                sb.Append((i + 1) % nColumns == 0 ? "\n" : "  ");
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// グリッドに表示するプロパティ：派生クラスで定義した PropertyItem 型のプロパティ（Browsable のもの）を
        /// Priority 属性の順（無いものは定義順）に並べる
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties()
        {
            // Passing true bypasses this class's own ICustomTypeDescriptor, so the call does not
            // come back into this method.
            var props = TypeDescriptor.GetProperties(this, true).OfType<PropertyDescriptor>()
                .Where(a => a.IsBrowsable && typeof(IPropertyItem).IsAssignableFrom(a.PropertyType))
                .Select((a, idx) => (a, idx))
                .OrderBy(a => a.a.Attributes.OfType<PriorityAttribute>().FirstOrDefault()?.Priority ?? int.MaxValue)
                .ThenBy(a => a.idx)
                .Select(a => a.a)
                .ToArray();
            return new PropertyDescriptorCollection(props);
        }

        private IEnumerable<IPropertyItem> EnumPropertyItems()
        {
            // This uses reflection and ignores Browsable, so hidden items are written back by
            // UpdateSource too. Indexers are skipped because reading them without index arguments
            // would throw.
            return GetType().GetProperties()
                .Where(a => typeof(IPropertyItem).IsAssignableFrom(a.PropertyType) && a.GetIndexParameters().Length == 0)
                .Select(a => a.GetValue(this) as IPropertyItem)
                .Where(a => a != null);
        }

        /// <summary>
        /// 表示行を作り直す（自分自身を表示している時だけ）
        /// </summary>
        private void RefreshRows()
        {
            // Setting null and then this again makes the grid regenerate its rows. Nothing happens
            // while the grid shows another object.
            if (ReferenceEquals(SelectedObject, this))
            {
                SelectedObject = null;
                SelectedObject = this;
            }
        }

        private EditorTemplateDefinition CreateEditor(Type type, string path)
        {
            var tb = new FrameworkElementFactory(typeof(TextBox));
            // With LostFocus, text reaches the item only when focus leaves or when
            // FocusedItem_EventDoExplicitPropertyUpdate pushes it.
            tb.SetBinding(TextBox.TextProperty, new Binding(path) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            // The text box follows the row's read-only state.
            tb.SetBinding(TextBoxBase_IsReadOnly, new Binding("IsReadOnly") { Mode = BindingMode.OneWay });
            tb.AddHandler(UIElement.GotKeyboardFocusEvent, new System.Windows.Input.KeyboardFocusChangedEventHandler(Editor_GotKeyboardFocus));
            tb.AddHandler(UIElement.LostKeyboardFocusEvent, new System.Windows.Input.KeyboardFocusChangedEventHandler(Editor_LostKeyboardFocus));
            var def = new EditorTemplateDefinition { EditingTemplate = new DataTemplate { VisualTree = tb } };
            def.TargetProperties.Add(new TargetPropertyType { Type = type });
            return def;
        }

        private static readonly DependencyProperty TextBoxBase_IsReadOnly = System.Windows.Controls.Primitives.TextBoxBase.IsReadOnlyProperty;

        // 編集中のテキストボックスは、項目の DoExplicitPropertyUpdate（UCPropertyTabBase）で入力中の文字を確定する
        // （キャンバスのクリックではフォーカスが移らず LostFocus の確定が起きないため）
        private TextBox focusedEditor;
        private IDoExplicitPropertyUpdate focusedItem;

        private void Editor_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // The previous item is unhooked first, so at most one item is subscribed and a
            // repeated focus event does not subscribe twice.
            Editor_LostKeyboardFocus(sender, e);
            focusedEditor = sender as TextBox;
            // Items that do not support the explicit update are simply not hooked.
            focusedItem = (focusedEditor?.DataContext as PropertyItem)?.Value as IDoExplicitPropertyUpdate;
            if (focusedItem != null)
            {
                focusedItem.EventDoExplicitPropertyUpdate += FocusedItem_EventDoExplicitPropertyUpdate;
            }
        }

        private void Editor_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (focusedItem != null)
            {
                focusedItem.EventDoExplicitPropertyUpdate -= FocusedItem_EventDoExplicitPropertyUpdate;
            }
            // Both fields are cleared, so a later commit request cannot reach a text box that has
            // lost focus.
            focusedItem = null;
            focusedEditor = null;
        }

        private void FocusedItem_EventDoExplicitPropertyUpdate(object sender, EventArgs e)
        {
            // Pushes the current text through the TwoWay binding into TextBoxValue without waiting
            // for LostFocus.
            focusedEditor?.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        /// <summary>
        /// 編集用テキストボックスの変更（XAML のテンプレートから）：行が表示済みなら項目の変更を通知する
        /// </summary>
        protected virtual void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            FireChanged((args.Source as FrameworkElement)?.DataContext as PropertyItem);
        }

        /// <summary>
        /// 編集用コンボボックスの選択変更：行が表示済みなら項目の変更を通知する
        /// </summary>
        protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            FireChanged((args.Source as FrameworkElement)?.DataContext as PropertyItem);
        }

        private void FireChanged(PropertyItem propertyItem)
        {
            // Events from a row that is not loaded yet are ignored.
            if (propertyItem == null || !propertyItem.IsLoaded)
            {
                return;
            }
            (propertyItem.Value as IDoExplicitPropertyUpdate)?.FirePropertyChanged();
        }

        #region ICustomTypeDescriptor（グリッドには GetProperties() の行だけを見せる）
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => null;
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => GetProperties();
        /// <summary>
        /// The attribute filter is ignored, so the grid always gets the same rows.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) => GetProperties();
        /// <summary>
        /// The owner is this grid, so the descriptors read their values from the derived class's
        /// properties.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 表示している全項目の変更を通知する（派生クラスで項目名を列挙する）
        /// </summary>
        public virtual void OnPropertyChanged()
        {
        }

        /// <summary>
        /// A call written OnPropertyChanged() with no argument binds to the parameterless virtual
        /// overload, not this one, because C# prefers the candidate that needs no default argument;
        /// pass a name to raise the event.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
