/*
 * Turns a coordinate into a grid-line label from the X or Y grid list: the label of a line within
 * 0.1 of the position, or the labels of the two lines on either side joined with "-".
 */
using System;
using System.Linq;

namespace WallamountCalc.Printing
{
    internal static class Common
    {
        #region 傳入位置轉成街道編碼
        /// <summary>
        /// 傳入位置轉成街道編碼
        /// </summary>
        internal static string Position2StreetName<T>(PrintingInterface<T> printingInterface, double position, int direction, bool reverse = false)
        {
            string sTemp = "";
            string eTemp = "";
            if (reverse)
            {
                direction = direction == 0 ? 1 : 0;
            }
            // Any direction other than 0 reads GridPosY. With reverse, 0 becomes 1 and every other
            // value becomes 0. Lines are scanned in ascending position. Example: with lines "A" at
            // 0 and "B" at 910, position 455 gives "A-B" and position 909.95 gives "B".
            foreach (var a in (direction == 0 ? printingInterface.GridPosX : printingInterface.GridPosY).OrderBy(a => a.Item1))
            {
                if (Math.Abs(a.Item1 - position) < 0.1)
                {
                    sTemp = a.Item2;
                    eTemp = "";
                    break;
                }
                else if (a.Item1 < position)
                {
                    eTemp = a.Item2;
                }
                else
                {
                    sTemp = a.Item2;
                    break;
                }
            }
            // Below the first line, only the first label is returned. Past the last line, the
            // result is the last label followed by "-", because sTemp stays empty. With no lines
            // at all, the result is "".
            return string.IsNullOrEmpty(eTemp) ? sTemp : eTemp + "-" + sTemp;
        }
        #endregion
    }
}
