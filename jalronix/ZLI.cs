/*
 * A 3D line record that holds ids, a flag, two endpoints and an untyped ptr.
 */
using CG;

namespace jalronix
{
    public class ZLI
    {
        public int ixSym;  // 全体配列添数
        public int id;     // 線id
        public int idPair; // ペア線id
        public int iAtr;   // 線フラク
       
        public V3D q1;     // 始点座標
        public V3D q2;     // 終点座標
        public object ptr;
        /// <summary>
        /// id starts at -1, while ixSym and idPair are left at 0.
        /// </summary>
        public ZLI()
        {
            id = -1;
            iAtr = 0;
            ptr = null;
        }
    }
}
