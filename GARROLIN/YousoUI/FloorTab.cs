/*
 * Adapts one FloorDef for data binding and shows whether its floor is drawn in the background view
 * and in the 3D view of a CadEnv. Both flags read and write membership in the environment's
 * collections. They match entries by No rather than by reference, so the state lives in cadEnv and
 * is shared by every tab over the same environment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.YousoUI
{
    public class FloorTab : INotifyPropertyChanged
    {
        public CadOperate.CadEnv cadEnv;
        public FloorTab(CadOperate.CadEnv cadEnv, FloorDef floorDef)
        {
            this.cadEnv = cadEnv;
            this.floorDef = floorDef;
        }

        public FloorDef floorDef { get; set; }

        public bool IsBackDisp {
            get {
                return cadEnv.BackDrawFloor1.Where(a => a.No == floorDef.No).Any();
            }

            set {
                if (value)
                {
                    // Adds the instance that FloorDef.ByNo returns, not this tab's floorDef, so
                    // the collection holds the shared lookup instance.
                    cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(this.floorDef.No) );
                }
                else
                {
                    // Removes only the first entry with the same No.
                    cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.Where(a => a.No == floorDef.No).FirstOrDefault());
                }
            }
        }

        public bool IsDisp3D
        {
            get
            {
                
                return cadEnv.DrawFloor3D.Where(a => a.No == floorDef.No).Any();
            }

            set
            {
                if (value)
                {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(this.floorDef.No));
                }
                else
                {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.Where(a => a.No == floorDef.No).FirstOrDefault());
                }
            }
        }

        /// <summary>
        /// Controls whether the 3D checkbox is shown; it is false when floorDef is a roof or PH
        /// floor.
        /// </summary>
        public bool IsVisibleCheckboxDisp3D
        {
            get
            {
                return !floorDef.isRoof && !floorDef.isPH;
            }
        }
        #region プロパティ変更通知
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Returns false and raises no event when the value is unchanged under the type's
            // default equality. For FloorDef that means the same No.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
        #endregion

    }
}
