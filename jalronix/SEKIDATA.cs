/*
 * Holds one record whose private constructor calls Init, which sets all eighteen fields to
 * defaults before use: -1 markers for element type, add order, item number and type, zeros for
 * unit, iLay and num, bZ true, bCut false, and new empty collections.
 */
using System;
using System.Collections.Generic;

namespace jalronix
{
    public class SEKIDATA
    {
        #region private メンバ変数
        private object pObj;
        private int iElemType;
        private int iAddOrder;
        private int itemNo;
        private int iUnit;
        private int iLay;
        private int iType;
        private Boolean bZ;
        private Boolean bCut;
        private int num;
        private List<int> xColType;

        private XV3D xq;       //[sdPoint,sdLine]
        private List<ZQQ> xqq;  //[sdAREA]
        private List<XAR3DH> xqHList;//[sdOBJCT]
        private List<int> xAtr;    //OBJCT_ATR
        private List<object> xpRel;
        private List<double> xVal;     //[Value]
        private List<object> xpPick;
        #endregion
        #region union
        /// <summary>
        /// Values are numbered 0 to 4; iType starts at -1, which matches none of them.
        /// </summary>
        public enum TYPE
        {
            sdPOINT = 0,
            sdLINE = 1,
            sdAREA = 2,
            sdOBJCT = 3,
            sdVALUE = 4

        }
        #endregion
        #region 公開列挙型
        /// <summary>
        /// Members count up from 0, so iUnit's default of 0 selects 平米.
        /// </summary>
        public enum UNIT { 平米 = 0, メートル, 面, 寸, 本, ヶ, 室, 枚, 段, 番 }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// Being private, it lets only code inside this class create instances.
        /// </summary>
        private SEKIDATA()
        {
            Init();
        }

        private void Init()
        {
            pObj = null;
            iElemType = -1;  //グループ要素ではない
            iAddOrder = -1;
            itemNo = -1;
            iUnit = 0;
            iLay = 0;
            iType = -1;
            bZ = true;
            bCut = false;
            num = 0;
            xq = new XV3D(10);
            // Each list starts empty, with capacity 10 so early additions avoid regrowth.
            xqq = new List<ZQQ>(10);
            xqHList = new List<XAR3DH>(10);
            xAtr = new List<int>(10);
            xpRel = new List<object>(10);
            xColType = new List<int>(10);
            xVal = new List<double>(10);
            xpPick = new List<object>(10);
        }
        #endregion
    }
}
