/*
 * Turns each 耐力壁 record into a list of XmlExpItem entries: the caller fills the public fields of
 * each instance and passes them as a list to CreateItemData, which calls GetTmpitems for each one
 * and keys the results by position.
 */
using CedxmCommon;
using CG;
using System;
using System.Collections.Generic;

namespace CedxmControl
{
    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CTKabeImport
    {

        public int iLay;
        public V2D ps;
        public V2D pe;
        /// <summary>
        /// Written unchanged as the 寄り方向 entry, after the point pair.
        /// </summary>
        public int iLR;
        public string strGuid;
        /// <summary>
        /// Written as 壁倍率 with two decimals, so 2.5 gives "2.50".
        /// </summary>
        public double wallMagnification;
        public int iType;

        /// <summary>
        /// Each call makes a new ID with Guid.NewGuid, uppercased, so building the same wall twice
        /// gives two different IDs. The point pair is "x,y x,y" with two decimals, as in the wall
        /// section, but here its kind is INDEXABLE.
        /// </summary>
        public List<XmlExpItem> GetTmpitems(CTKabeImport cTkabe)
        {
            List<XmlExpItem> Items = new List<XmlExpItem>();
            Items.Add(new XmlExpItem { szName = "耐力要素情報", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 1 });
            Items.Add(new XmlExpItem { szName = "耐力壁", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });

            //層
            Items.Add(new XmlExpItem { szName = "層", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cTkabe.iLay) });
            //ID
            Items.Add(new XmlExpItem { szName = "ID", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Guid.NewGuid().ToString().ToUpper() });
            // 壁区分
            Items.Add(new XmlExpItem { szName = "種別", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cTkabe.iType)});

           

            //壁倍率
            Items.Add(new XmlExpItem { szName = "壁倍率", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cTkabe.wallMagnification.ToString("0.00") });
            //線分2D
            Items.Add(new XmlExpItem { szName = "線分2D", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            //始点終点
            Items.Add(new XmlExpItem { szName = "始点終点", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = string.Format("{0},{1} {2},{3}", cTkabe.ps.X.ToString("0.00"), cTkabe.ps.Y.ToString("0.00"), cTkabe.pe.X.ToString("0.00"), cTkabe.pe.Y.ToString("0.00")) });
            //寄り方向
            Items.Add(new XmlExpItem { szName = "寄り方向", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cTkabe.iLR) });

            //終端タグ
            Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            return Items;
        }

        /// <summary>
        /// Keys are list indices from 0 to Count-1. Empty input gives an empty dictionary, and a
        /// null list throws when Count is read.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(List<CTKabeImport> xTkabe)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>();
            for (int i = 0; i < xTkabe.Count; ++i)
            {
                ItemData.Add(i, GetTmpitems(xTkabe[i]));
            }
            return ItemData;
        }


    }
}
