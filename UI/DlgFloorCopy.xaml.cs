/*
 * Dialog that copies the drawing items of one floor onto another floor. The constructor lists the
 * floors and preselects the current floor and the one after it. The bound source and destination
 * setters refresh IsValid and strInfo. The button adds the copies inside one transaction.
 * CopyItems is evaluated anew on each access, so both the count shown and the items copied follow
 * the current selection.
 */
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace UI
{
    /// <summary>
    /// 階のコピー：コピー元の階の要素をコピー先の階に複写する
    /// </summary>
    public partial class DlgFloorCopy : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 選択肢の階
        /// </summary>
        public class FloorItem
        {
            public CadYousoFloor yousoFloor { get; set; }
            public string Name { get; set; }
        }

        private readonly CadYousoDB cadYousoDB;

        /// <summary>
        /// Filled once in the constructor. The order of EnumFloor(false) decides which floor counts
        /// as the next one for the default destination.
        /// </summary>
        public List<FloorItem> lstFloors { get; }

        private FloorItem srcFloor_;
        public FloorItem srcFloor
        {
            get => srcFloor_;
            // Both setters also notify IsValid and strInfo, because each depends on the pair of
            // floors.
            set { srcFloor_ = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsValid)); OnPropertyChanged(nameof(strInfo)); }
        }

        private FloorItem destFloor_;
        public FloorItem destFloor
        {
            get => destFloor_;
            set { destFloor_ = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsValid)); OnPropertyChanged(nameof(strInfo)); }
        }

        /// <summary>
        /// 別々の階が選ばれている時だけ実行できる
        /// </summary>
        public bool IsValid => srcFloor != null && destFloor != null && srcFloor != destFloor;

        /// <summary>
        /// コピー元の要素のうち、コピー先の階に置けるもの（要素の IsValid）
        /// </summary>
        IEnumerable<GARROLIN.DrawItemBase> CopyItems => srcFloor.yousoFloor.Items.SelectMany(a => a.Items).Where(a => a.IsValid(destFloor.yousoFloor.floorID));

        /// <summary>
        /// Empty until both floors are chosen. Otherwise it counts CopyItems, which walks every
        /// item of the source floor each time the binding reads it.
        /// </summary>
        public string strInfo => srcFloor == null || destFloor == null ? "" : string.Format("コピーする要素: {0}", CopyItems.Count());

        public DlgFloorCopy(CadYousoDB cadYousoDB)
        {
            this.cadYousoDB = cadYousoDB;
            lstFloors = cadYousoDB.EnumFloor(false).Select(a => new FloorItem { yousoFloor = a, Name = a.floorID.Name }).ToList();
            // 現在の階からその上の階へ、を初期値にする
            var cur = cadYousoDB.cadEnv?.CurFloor;
            // Falls back to the first floor when there is no current floor or it is not in the
            // list. It stays null when the list is empty.
            srcFloor = lstFloors.FirstOrDefault(a => a.yousoFloor.floorID == cur) ?? lstFloors.FirstOrDefault();
            var idx = lstFloors.IndexOf(srcFloor);
            // With a source at index 0 of three floors, the destination is index 1. A source at
            // the last index, or no source at all, leaves the destination null, so IsValid starts
            // false.
            destFloor = idx >= 0 && idx + 1 < lstFloors.Count ? lstFloors[idx + 1] : null;

            // Set before InitializeComponent, so the XAML bindings find this instance as soon as
            // they are created.
            DataContext = this;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!IsValid)
            {
                return;
            }
            // 要素をコピー先の階に複写する（AddYouso が階に合わせた複製を加える。1回の元に戻す単位）
            cadYousoDB.BeginTransaction("階のコピー");
            // ToList fixes the set of items before any AddYouso call changes the database.
            foreach (var item in CopyItems.ToList())
            {
                cadYousoDB.AddYouso(item, destFloor.yousoFloor.floorID);
            }
            cadYousoDB.EndTransaction();
            // Closes the dialog, and the caller's ShowDialog returns true.
            DialogResult = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
