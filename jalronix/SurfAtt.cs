using CG;


namespace jalronix
{
    // SurfAtt: 面属性基底クラス
    public class SurfAtt {
        /// <summary>
        /// Base for ZPG and ZPG2; ZPG2.Make sets id and iAtr, and iAtr there is 1 when the point
        /// order was reversed.
        /// </summary>
        public int id;    // 面id
        public int iAtr;  // 面属性
        public int iShas; // シャープ消去面
    }
}
