/*
 * Turns beam records into flat lists of export entries, one list per record, keyed by the record's
 * position in the input. GetTmpitems builds a fixed sequence of entries for a single record, using
 * iLevel for nesting depth. CreateItemData runs it over a whole list and collects the results in a
 * dictionary.
 */
using CG;
using System;
using System.Collections.Generic;

namespace CedxmControl
{
    class CHariImport
    {
        internal int iLay;
        internal string strGuid;
        internal int iTypeCode;
        internal int iShapeCode;
        internal string sSunpoX;
        internal string sSunpoY;
        internal string sTreeSpecies;
        internal string sTreeClass;
        internal V3D ps;
        internal V3D pe;

        /// <summary>
        /// Reads only the cHari argument, never the instance's own fields. Entries with eKind 0 and
        /// no sValue act as group headings for the deeper-level entries that follow them. Points
        /// are written as X,Y,Z with two decimals, so a ps of (1, 2.5, -3) becomes
        /// "1.00,2.50,-3.00". The list ends with an entry that has an empty name and eType 3.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CHariImport cHari)
        {
            return new List<XmlExpItem>() {
                new XmlExpItem() {szName="構造材情報", eKind=0,eType=0, eProc=0, iLevel=1 },
                new XmlExpItem() {szName="横架材", eKind=0,eType=0, eProc=0, iLevel=2 },
                new XmlExpItem() {szName="層", eKind=3,eType=0, eProc=0, iLevel=3, sValue=Convert.ToString( cHari.iLay)  },
                new XmlExpItem() {szName="ID", eKind=2,eType=0, eProc=0, iLevel=3, sValue=Convert.ToString(cHari.strGuid)  },
                new XmlExpItem() {szName="種類", eKind=0,eType=0, eProc=0, iLevel=3},
                new XmlExpItem() {szName="コード", eKind=3,eType=0, eProc=0, iLevel=4, sValue=Convert.ToString(cHari.iTypeCode)  },
                new XmlExpItem() {szName="形状", eKind=0,eType=0, eProc=0, iLevel=3},
                new XmlExpItem() {szName="コード", eKind=3,eType=0, eProc=0, iLevel=4, sValue=Convert.ToString( cHari.iShapeCode) },
                new XmlExpItem() {szName="寸法", eKind=0,eType=0, eProc=0, iLevel=3},
                new XmlExpItem() {szName="寸法1", eKind=4,eType=0, eProc=0, iLevel=4, sValue=cHari.sSunpoX },
                new XmlExpItem() {szName="寸法2", eKind=4,eType=0, eProc=0, iLevel=4, sValue=cHari.sSunpoY },
                new XmlExpItem() {szName="樹種", eKind=2,eType=0, eProc=0, iLevel=3, sValue = cHari.sTreeSpecies  },
                new XmlExpItem() {szName="等級", eKind=2,eType=0, eProc=0, iLevel=3, sValue = cHari.sTreeClass },
                new XmlExpItem() {szName="始端3D", eKind=0,eType=0, eProc=0, iLevel=3},
                new XmlExpItem() {szName="点", eKind=2,eType=1, eProc=0, iLevel=4, sValue = String.Format("{0},{1},{2}", cHari.ps.X.ToString("0.00"), cHari.ps.Y.ToString("0.00"), cHari.ps.Z.ToString("0.00")) },
                                new XmlExpItem() {szName="終端3D", eKind=0,eType=0, eProc=0, iLevel=3},
                new XmlExpItem() {szName="点", eKind=2,eType=1, eProc=0, iLevel=4, sValue = String.Format("{0},{1},{2}", cHari.pe.X.ToString("0.00"), cHari.pe.Y.ToString("0.00"), cHari.pe.Z.ToString("0.00")) },
                new XmlExpItem() {szName="", eKind=0,eType=3, eProc=0, iLevel=3},
            };
        }

        /// <summary>
        /// Keys run from 0 to Count-1 in input order, so each record gets its own key. An empty
        /// list gives an empty dictionary. A null list throws at xHari.Count.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(List<CHariImport> xHari)
        {
            var rtnDictionary = new Dictionary<int, List<XmlExpItem>>();
            for (var i = 0; i < xHari.Count; i++)
            {
                rtnDictionary.Add(key: i, value: GetTmpitems(xHari[i]));
            }
            return rtnDictionary;
        }
    }
}
