using GARROLIN;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;

namespace UI
{
    /// <summary>
    /// 階のコピー（DlgFloorCopy）の要素の複写
    /// </summary>
    public static class FloorCopy
    {
        /// <summary>
        /// src の要素を destFloor に複写して（1回の元に戻す単位）、追加した要素を返す
        /// </summary>
        public static List<DrawItemBase> CopyYouso(CadYousoDB cadYousoDB, CadYousoFloor src, FloorDef destFloor)
        {
            var ret = new List<DrawItemBase>();
            cadYousoDB.BeginTransaction("階のコピー");
            foreach (var item in src.Items.SelectMany(a => a.Items).ToList())
            {
                var copy = item.CreateCopy(destFloor);
                var added = copy == null ? null : cadYousoDB.AddYouso(copy, destFloor);
                if (added != null)
                {
                    ret.Add(added);
                }
            }
            cadYousoDB.EndTransaction();
            return ret;
        }
    }
}
