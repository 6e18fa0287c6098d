/*
 * Holds one floor definition and treats two floors as equal when their No matches. The operators,
 * Equals and GetHashCode all compare only No, so a copy from CreateCopy or CopyEnum equals its
 * source. ByNo looks a number up in the current list Common.floorsDef and falls back to
 * Common.floorsDefInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows.Markup;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// 階定義 ストレージ
    /// </summary>
    public class FloorDef
    {
        Guid guid;        //仮置きエラー対策
        public bool isEnable;

        public int DispSeq;  //ソート順

        public int RoofNo; //no(小屋裏)時の取付階

        public int BelowNo;  //no 下階
        public int AboveNo;  //no 上階
        public bool isRoof;
        public bool isPH;

        public bool isBottomFloor;

        public string Name
        {
            get;
            set;
        }

        public bool is基礎
        {
            get
            {
                return No == 9;
            }
        }

        /// <summary>
        /// Starts at -99999 until it is set. Equality and hashing depend only on this value, so
        /// changing it while the object is in a hash set or is a dictionary key breaks lookups.
        /// </summary>
        public int No = -99999;
        public FloorDef()
        {
        }
        
        /// <summary>
        /// Copies Name and every public field into a new instance; guid is not copied.
        /// </summary>
        public FloorDef CreateCopy()
        {
            return new FloorDef()
            {
                isEnable = this.isEnable,
                Name = this.Name,
                No = this.No,
                DispSeq = this.DispSeq,
                isRoof = this.isRoof,
                isPH = this.isPH,
                RoofNo = this.RoofNo,
                BelowNo=this.BelowNo,
                AboveNo=this.AboveNo,
                isBottomFloor = this.isBottomFloor
            };
        }

        public static bool operator ==(FloorDef lhs, FloorDef rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            // Two distinct references are equal only when both are non-null and share No. A null
            // on just one side is unequal.
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return false;
            return lhs.No == rhs.No;
        }

        public static bool operator !=(FloorDef lhs, FloorDef rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(obj, null)) return false;
            if (!(obj is FloorDef)) return false;

            return this == (FloorDef)obj;
        }

        public override int GetHashCode()
        {
            return this.No.GetHashCode();
        }

        public static FloorDef ByNo(int iNo)
        {
            FloorDef DefFloor = Common.floorsDef.FirstOrDefault(a => a.No == iNo);
            // Falls back to the initial definitions when No is absent from the current list.
            // Returns null when neither list has it.
            if (DefFloor == null) DefFloor = Common.floorsDefInit.FirstOrDefault(a => a.No == iNo);
            return DefFloor;
        }

        /// <summary>
        /// Lazy: copies are made during enumeration, so each enumeration of the result yields new
        /// instances.
        /// </summary>
        public static IEnumerable<FloorDef> CopyEnum(IEnumerable<FloorDef> src)
        {
            foreach (FloorDef fd in src)
            {
                yield return fd.CreateCopy();
            }
        }
    }
}
