/*
 * Edits part properties in one tab per part type, for the part about to be placed (input mode) or
 * for the selected elements (change mode). Show gives the same item list to every tab, keeps
 * visible only the tabs that accepted items and selects the first of them. An edit reported as
 * PropertyChanged_ is written back through that tab's UpdateSource inside one cadYousoDB
 * transaction and sent out through UpdateYouso. Every tab change is also relayed through this
 * control's PropertyChanged.
 */
using GARROLIN;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
    /// <summary>
    /// 属性選択パネル：部材の種類ごとのタブで、入力する部材（入力モード）または選択中の要素（変更モード）の
    /// プロパティを編集する。変更モードの編集は IsValidUpdateSource の時に要素へ書き戻し、UpdateYouso で通知する
    /// </summary>
    public partial class ucPropertyPanel : UserControl, INotifyPropertyChanged
    {
        public event EventUpdateYouso UpdateYouso;

        /// <summary>
        /// 編集を要素へ書き戻してよいか（入力モード中は false）
        /// </summary>
        public bool IsValidUpdateSource { get; set; } = true;

        public CadYousoDB cadYousoDB { get; set; }

        public ucPropertyPanel()
        {
            InitializeComponent();
            foreach (var tab in Tabs)
            {
                // Only tabs present after InitializeComponent are hooked here. A tab added later
                // still gets items from Show, but its edits are not written back or relayed.
                tab.PropertyChanged += Tab_PropertyChanged;
            }
        }

        private IEnumerable<IUCPropertyBase> Tabs => tabProperty.Items.OfType<TabItem>().Select(a => a.Content).OfType<IUCPropertyBase>();

        /// <summary>
        /// 入力モード：入力する部材のひな形を表示する
        /// </summary>
        public bool SetItem(DrawItemBase item)
        {
            // A null item becomes an empty list, which collapses every tab and gives false.
            return Show(item == null ? new DrawItemBase[0] : new[] { item }, true) > 0;
        }

        /// <summary>
        /// 変更モード：選択中の要素を表示し、受け付けた要素の数を返す
        /// </summary>
        public int SetItems(IEnumerable<DrawItemBase> items)
        {
            return Show(items == null ? new DrawItemBase[0] : items.ToList(), false);
        }

        private int Show(IList<DrawItemBase> items, bool isModeInput)
        {
            int count = 0;
            TabItem first = null;
            foreach (var ti in tabProperty.Items.OfType<TabItem>())
            {
                var tab = ti.Content as IUCPropertyBase;
                if (tab == null)
                {
                    continue;
                }
                var n = tab.SetItems(cadYousoDB, items);
                // 入力モードはひな形へ直接書き込む
                tab.IsModeInput = isModeInput;
                ti.Visibility = n > 0 ? Visibility.Visible : Visibility.Collapsed;
                if (n > 0 && first == null)
                {
                    first = ti;
                }
                // Example: three walls and two columns are passed, and the wall tab comes first.
                // The wall tab takes 3, the column tab 2 and the others 0, so two tabs show, the
                // wall tab is selected and 5 is returned.
                count += n;
            }
            // 該当するタブが無ければ選択を外す（隠したタブの中身を残さない）
            tabProperty.SelectedItem = first;
            return count;
        }

        public void SetCurFloor(FloorDef floor)
        {
            foreach (var ti in tabProperty.Items.OfType<TabItem>())
            {
                // 各タブの SetCurFloor（UCPropertyTabBase<TYouso, TJDT>）を呼ぶ
                if (ti.Visibility == Visibility.Visible && ti.Content is UCPropertyTabBase tab)
                {
                    // SetCurFloor is looked up by reflection on each visible tab's concrete type,
                    // and a tab with no public SetCurFloor(FloorDef) is skipped.
                    tab.GetType().GetMethod("SetCurFloor", new[] { typeof(FloorDef) })?.Invoke(tab, new object[] { floor });
                }
            }
        }

        /// <summary>
        /// 項目が変更されたら、変更モードでは選択中の要素へ書き戻す
        /// </summary>
        private void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PropertyChanged_")
            {
                var tab = sender as IUCPropertyBase;
                if (tab != null && IsValidUpdateSource && !tab.IsModeInput && tab.HasItems() && cadYousoDB != null)
                {
                    cadYousoDB.BeginTransaction("属性変更");
                    // ToList runs UpdateSource to the end before EndTransaction, so a lazily
                    // produced sequence cannot make its changes outside the transaction.
                    var items = tab.UpdateSource().ToList();
                    cadYousoDB.EndTransaction();
                    UpdateYouso?.Invoke(this, items.OfType<IDrawItem>().ToList());
                }
            }
            OnPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
