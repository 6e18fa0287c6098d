/*
 * Converts values gathered from a CAD drawing into flat lists of XmlExpItem entries, with one
 * class per section: file header, walls, grid input points, property details, auxiliary members
 * and columns. A caller fills a class's fields, or a list of instances, and then calls
 * CreateItemData. CreateItemData wraps one or more lists from the private GetTmpitems into a
 * dictionary keyed by an int. In each list the first entry is the level-1 section name, and
 * children follow in output order with their depth given by iLevel. Every list except the file
 * header's ends with an unnamed CLOSE entry. All numbers are turned into strings here, so the
 * XmlExpItem values carry text only.
 */
using CedxmCommon;
using static EllatiaCommon;
using CG;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CedxmControl
{
    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>

    internal class CFileImport
    {
        //連携connectファイルのファイルバージョン
        internal string sRenkeiFileVersion;
        //会社名
        internal string sMaker;
        //バージョン
        internal string sVersion;
        //ソフト名
        internal string sSoftName;
        //ファイルユーザー名称  空白固定文字
        internal string sFileUser;
        //特記事項             空白固定文字
        internal string sSpecialRemarks;
        /// <summary>
        /// Builds the file-header section from sRenkeiFileVersion, sMaker, sSoftName and sVersion,
        /// plus the current local date and time. The fields are read when this runs, so they must
        /// be set before CreateItemData is called. A null field gives that entry a null sValue.
        /// </summary>
        private List<XmlExpItem> GetTmpitems()
        {
            // The order in this initializer is the output order: the version and the CADシステム group
            // at level 2 with its three level-3 children, then the ファイル出力日 group. Month, day,
            // hour, minute and second use "D2", so 5 becomes "05" and 14 stays "14". The year goes
            // through Convert.ToString with no padding. DateTime.Now is read separately for each
            // of these entries. ファイルユーザー名称 and 特記事項 are added with no sValue.
            List<XmlExpItem> Items = new List<XmlExpItem>()
                {
                    new XmlExpItem{ szName = "ファイル情報" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 1},
                    new XmlExpItem{ szName = "連携ファイルバージョン" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2, sValue = sRenkeiFileVersion},
                    new XmlExpItem{ szName = "CADシステム" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 2},
                    new XmlExpItem{ szName = "メーカー名" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = sMaker},
                    new XmlExpItem{ szName = "ソフト名" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = sSoftName},

                    new XmlExpItem{ szName = "バージョン" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = sVersion},
                    new XmlExpItem{ szName = "ファイル出力日" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 2},
                    new XmlExpItem{ szName = "年" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(DateTime.Now.Year)},
                    new XmlExpItem{ szName = "月" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue =  DateTime.Now.Month.ToString("D2") },
                    new XmlExpItem{ szName = "日" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue =  DateTime.Now.Day.ToString("D2") },
                    new XmlExpItem{ szName = "時" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue =  DateTime.Now.Hour.ToString("D2") },

                    new XmlExpItem{ szName = "分" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue =  DateTime.Now.Minute.ToString("D2") },
                    new XmlExpItem{ szName = "秒" , eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue =  DateTime.Now.Second.ToString("D2")},
                    new XmlExpItem{ szName = "ファイルユーザー名称" , eKind = XmlElementKind.INDEXABLE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2},
                    new XmlExpItem{ szName = "特記事項" , eKind = XmlElementKind.INDEXABLE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2},
                };
            return Items;
        }
        /// <summary>
        /// Puts the single header list under key 1, while every other section in this code starts
        /// at key 0, so a lookup of key 0 here finds nothing.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData()
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>
            {
                {  1, GetTmpitems() }
            };
            return ItemData;
        }
    }

    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CKabeImport
    {

        /// <summary>
        /// Written as the 層 entry through Convert.ToString, so 2 becomes "2".
        /// </summary>
        internal int iLay;
        /// <summary>
        /// Start of the wall line. Together with pe it forms one 始点終点 string with two decimals per
        /// coordinate; for example, ps (1, 2.5) and pe (3.456, 0) give "1.00,2.50 3.46,0.00".
        /// </summary>
        internal V2D ps;
        internal V2D pe;
        /// <summary>
        /// Feeds the 下端高 entry with two decimals, so 0 becomes "0.00".
        /// </summary>
        internal double rKatan;
        /// <summary>
        /// Feeds the 上端高 entry, which is written before 下端高; 2.8 becomes "2.80".
        /// </summary>
        internal double rJotan;
        /// <summary>
        /// Copied unchanged into the ID entry; a null value leaves that entry's sValue null.
        /// </summary>
        internal string strGuid;
        /// <summary>
        /// Takes the wall as a parameter instead of reading this instance, so CreateItemData can
        /// call it once for each element of the list. The 種類 and 壁区分 codes are fixed, and the 線分2D
        /// group holds a single point-pair string.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CKabeImport xKabe)
        {
            List<XmlExpItem> Items = new List<XmlExpItem>();
            // Section name at level 1, then the per-wall 壁 element at level 2; the wall's own
            // fields sit at level 3.
            Items.Add(new XmlExpItem { szName = "壁情報", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 1 });
            Items.Add(new XmlExpItem { szName = "壁", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });

            //層
            Items.Add(new XmlExpItem { szName = "層", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(xKabe.iLay) });
            //ID
            Items.Add(new XmlExpItem { szName = "ID", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = xKabe.strGuid });

            //壁種類
            Items.Add(new XmlExpItem { szName = "種類", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // The wall type code is always "1", whatever the input.
            Items.Add(new XmlExpItem { szName = "コード", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = "1" });
            //壁区分
            Items.Add(new XmlExpItem { szName = "壁区分", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // 壁区分 is always code 2; Convert.ToString(2) yields "2".
            Items.Add(new XmlExpItem { szName = "コード", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(2) });
            //線分2D
            Items.Add(new XmlExpItem { szName = "線分2D", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            //始点終点
            Items.Add(new XmlExpItem { szName = "始点終点", eKind = XmlElementKind.PARAMETER, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = string.Format("{0},{1} {2},{3}", xKabe.ps.X.ToString("0.00"), xKabe.ps.Y.ToString("0.00"), xKabe.pe.X.ToString("0.00"), xKabe.pe.Y.ToString("0.00")) });
            //上端高
            Items.Add(new XmlExpItem { szName = "上端高", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = xKabe.rJotan.ToString("0.00") });
            //下端高
            Items.Add(new XmlExpItem { szName = "下端高", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = xKabe.rKatan.ToString("0.00") });
            //終端タグ
            Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // The list is closed by a CLOSE entry at level 3, the depth of the wall's child
            // fields.
            return Items;
        }

        /// <summary>
        /// Builds one list per wall, keyed by the wall's index in xkabe, so three walls give keys
        /// 0, 1 and 2. An empty list gives an empty dictionary, and a null list throws when Count
        /// is read.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(List<CKabeImport> xkabe)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>();
            for (int i = 0; i < xkabe.Count; ++i)
            {
                // Add cannot hit a duplicate key because each index is used once.
                ItemData.Add(i, GetTmpitems(xkabe[i]));
            }
            return ItemData;
        }
    }


    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CNyuryokushinImport
    {
        /// <summary>
        /// Supplies the two 番付間距離 values; Y is written before X, each with two decimals.
        /// </summary>
        internal V2D pos;
        /// <summary>
        /// Grid lines for the X番付 group, read in the dictionary's enumeration order; each
        /// GridPosData gives a PosName and a value.
        /// </summary>
        internal Dictionary<int, GridPosData> xXGrid;
        /// <summary>
        /// Grid lines for the Y番付 group, handled the same way as xXGrid but limited by dMaxY.
        /// </summary>
        internal Dictionary<int, GridPosData> xYGrid;
        /// <summary>
        /// Defaults to 1 when the caller does not set it, and is written unchanged as 番付象限.
        /// </summary>
        internal int iRankedQuadrant = 1;
        /// <summary>
        /// Lays out the grid section: the quadrant, a fixed origin point, the distance pair, then
        /// the X and Y grid lines up to dMaxX and dMaxY. Each grid line written adds three entries:
        /// 座標 at level 3, 符号 at level 4 and 値 at level 5. So N lines before the limit add 3N
        /// entries. The closing entries at the end depend on whether dMaxY equals double.MinValue.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CNyuryokushinImport cNyuryoku, double dMaxX, double dMaxY)
        {
            List<XmlExpItem> Items = new List<XmlExpItem>();
            // Section name at level 1 and the 通り芯 element at level 2; the fields below sit at
            // level 3.
            Items.Add(new XmlExpItem { szName = "入力点情報", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 1 });
            Items.Add(new XmlExpItem { szName = "通り芯", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });

            //番付象限
            Items.Add(new XmlExpItem { szName = "番付象限", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cNyuryoku.iRankedQuadrant) });
            //座標
            Items.Add(new XmlExpItem { szName = "座標", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // The origin point is always the literal "0.00,0.00"; pos feeds only the distance
            // entries, not this point.
            Items.Add(new XmlExpItem { szName = "点", eKind = XmlElementKind.TEXT, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = string.Format("0.00,0.00") });
            // 番付間距離
            Items.Add(new XmlExpItem { szName = "番付間距離", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // Y
            Items.Add(new XmlExpItem { szName = "Y", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = string.Format(cNyuryoku.pos.Y.ToString("0.00")) });
            // X
            Items.Add(new XmlExpItem { szName = "X", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = string.Format(cNyuryoku.pos.X.ToString("0.00")) });

            // X番付
            Items.Add(new XmlExpItem { szName = "X番付", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });

            // Stops at the first grid line whose value exceeds dMaxX, so any later entries are
            // dropped even if they are smaller. For example, values 0, 910 and 1820 with dMaxX
            // 1000 write only the first two. A value equal to dMaxX is kept. A null dictionary
            // throws here.
            foreach (var xKey in cNyuryoku.xXGrid.Keys)
            {
                if (dMaxX < cNyuryoku.xXGrid[xKey].value)
                {
                    break;
                }
                // Each grid line opens its own 座標 element at the same level as the X番付 header.
                Items.Add(new XmlExpItem { szName = "座標", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
                Items.Add(new XmlExpItem { szName = "符号", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = cNyuryoku.xXGrid[xKey].PosName });
                // 値 is one level below 符号 and uses two decimals, so 910 gives "910.00".
                Items.Add(new XmlExpItem { szName = "値", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CHAR, eProc = XmlElementProcIndex.NONE, iLevel = 5, sValue = cNyuryoku.xXGrid[xKey].value.ToString("0.00") });
            }
            //終端タグ
            Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 3 });


            // Y番付
            Items.Add(new XmlExpItem { szName = "Y番付", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });

            // Uses the same cut-off as the X loop, against dMaxY. When dMaxY is double.MinValue,
            // any value above it ends the loop at once, so no Y grid lines are written.
            foreach (var xKey in cNyuryoku.xYGrid.Keys)
            {
                if (dMaxY < cNyuryoku.xYGrid[xKey].value)
                {
                    break;
                }
                Items.Add(new XmlExpItem { szName = "座標", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
                // The 符号 entry carries the grid line's PosName text unchanged.
                Items.Add(new XmlExpItem { szName = "符号", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = cNyuryoku.xYGrid[xKey].PosName });
                Items.Add(new XmlExpItem { szName = "値", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CHAR, eProc = XmlElementProcIndex.NONE, iLevel = 5, sValue = cNyuryoku.xYGrid[xKey].value.ToString("0.00") });
            }
            //終端タグ
            if (dMaxY > double.MinValue)
            {
                // This extra level-5 CLOSE is added only when dMaxY is above double.MinValue, that
                // is, when Y grid lines could have been written.
                Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 5 });
            }
            if (dMaxY == double.MinValue)
            {
                // When dMaxY is double.MinValue, the section ends with a single CLOSE at level 2
                // instead of the level-5 and level-3 pair.
                Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            }
            else
            {
                // Otherwise a level-3 CLOSE follows the level-5 one, so the list ends with two
                // closing entries.
                Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            }
            return Items;
        }

        /// <summary>
        /// The input object and both limits come in as parameters, and the result is one list under
        /// key 0; the instance this is called on is not read.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(CNyuryokushinImport cNyuryoku, double dMaxX, double dMaxY)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>
            {
                {  0, GetTmpitems(cNyuryoku, dMaxX, dMaxY) }
            };
            return ItemData;
        }
    }


    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CBukkenImport
    {
        /// <summary>
        /// 施主氏名
        /// </summary>
        internal string sNameofClient;
        /// <summary>
        /// 工事名称
        /// </summary>
        internal string sConstructionName;
        /// <summary>
        /// 地名地番
        /// </summary>
        internal string sPlaceNameandNumber;
        /// <summary>
        /// 住居表示
        /// </summary>
        internal string sDisplayedAddress;
        /// <summary>
        /// 地上階数
        /// </summary>
        internal int iGroundNumber;
        /// <summary>
        /// 地下階数
        /// </summary>
        internal int iNumberofBasements;
        /// <summary>
        /// 建物用途
        /// </summary>
        internal string sBuildingUse;
        /// <summary>
        /// 建築面積
        /// </summary>
        internal double dbuildingArea;
        /// <summary>
        /// 延床面積
        /// </summary>
        internal double dTotalfloorSpace;
        /// <summary>
        /// 床面積
        /// </summary>
        internal Dictionary<int, double> xFloorSpace;
        /// <summary>
        /// 基本モジュール
        /// </summary>
        internal double dBasicModule;
        /// <summary>
        /// 構造基準レベル
        /// </summary>
        internal Dictionary<int, double> xStructuralReferenceLevel;
        /// <summary>
        /// 基準基礎高
        /// </summary>
        internal double sStandardBaseHeight;
        /// <summary>
        /// 工法 種別
        /// </summary>
        public int iMethodType;
        /// <summary>
        /// 工法 詳細
        /// </summary>
        internal int iMethodDetail;

        /// <summary>
        /// Builds the property entries: client, project, site, storey counts, use, areas, per-floor
        /// areas, module, per-floor reference levels, base height and construction method. The 地名地番
        /// entry carries sPlaceNameandNumber.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CBukkenImport cBukkenData)
        {
            List<XmlExpItem> Items = new List<XmlExpItem>();
            // 建築面積 and 延床面積 go through Convert.ToString with no fixed decimals, so 120 gives "120"
            // and 99.5 gives "99.5", unlike the two-decimal values elsewhere. eProc is EXP for
            // client, project, use and module, and EXP2 for the area entries and the headers of
            // the 床面積 group.
            Items.Add(new XmlExpItem { szName = "物件情報", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 1 });
            // 施主氏名
            Items.Add(new XmlExpItem { szName = "施主氏名", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP, iLevel = 2, sValue = cBukkenData.sNameofClient });
            // 工事名称
            Items.Add(new XmlExpItem { szName = "工事名称", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP, iLevel = 2, sValue = cBukkenData.sConstructionName });

            // 建築場所
            Items.Add(new XmlExpItem { szName = "建築場所", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            // 地名地番
            Items.Add(new XmlExpItem { szName = "地名地番", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cBukkenData.sPlaceNameandNumber });
            // 住居表示
            Items.Add(new XmlExpItem { szName = "住居表示", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cBukkenData.sDisplayedAddress });

            //建物階数
            Items.Add(new XmlExpItem { szName = "建物階数", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2});
            //地上
            Items.Add(new XmlExpItem { szName = "地上", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cBukkenData.iGroundNumber) });

            //地下階数
            Items.Add(new XmlExpItem { szName = "地下", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cBukkenData.iNumberofBasements) });

            // 建物用途
            Items.Add(new XmlExpItem { szName = "建物用途", eKind = XmlElementKind.INDEXABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP, iLevel = 2, sValue = Convert.ToString(cBukkenData.sBuildingUse) });
            // 建築面積
            Items.Add(new XmlExpItem { szName = "建築面積", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP2, iLevel = 2, sValue = Convert.ToString(cBukkenData.dbuildingArea) });
            // 延床面積
            Items.Add(new XmlExpItem { szName = "延床面積", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP2, iLevel = 2, sValue = Convert.ToString(cBukkenData.dTotalfloorSpace) });
            // 床面積
            Items.Add(new XmlExpItem { szName = "床面積", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP2, iLevel = 2});

            // 階数 is the number of entries in xFloorSpace, so three floors give "3"; a null
            // dictionary throws here.
            Items.Add(new XmlExpItem { szName = "階数", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.EXP2, iLevel = 3, sValue = Convert.ToString(cBukkenData.xFloorSpace.Count) });
            // Each floor adds 面積 at level 3, 階 (the dictionary key) at level 4 and 値 at level 5,
            // in the dictionary's enumeration order.
            foreach (var xKey in cBukkenData.xFloorSpace.Keys)
            {
                Items.Add(new XmlExpItem { szName = "面積", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP2, iLevel = 3 });
                Items.Add(new XmlExpItem { szName = "階", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.EXP2, iLevel = 4, sValue = Convert.ToString(xKey) });
                // An exact zero is written with plain ToString and gives "0", while any other area
                // uses two decimals, so 52.3 becomes "52.30".
                if(cBukkenData.xFloorSpace[xKey] == 0)
                {
                    Items.Add(new XmlExpItem { szName = "値", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CHAR, eProc = XmlElementProcIndex.NONE, iLevel = 5, sValue = cBukkenData.xFloorSpace[xKey].ToString() });
                }
                else
                {
                    Items.Add(new XmlExpItem { szName = "値", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CHAR, eProc = XmlElementProcIndex.NONE, iLevel = 5, sValue = cBukkenData.xFloorSpace[xKey].ToString("0.00") });
                }

            }
            //終端タグ
            if (cBukkenData.xFloorSpace.Count > 0)
            {
                // The closing entry is added only when at least one floor was written; with no
                // floors, the 床面積 header and its 階数 "0" stand with no close.
                Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            }

            // 基本モジュール
            Items.Add(new XmlExpItem { szName = "基本モジュール", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.EXP, iLevel = 2, sValue = cBukkenData.dBasicModule.ToString("0.00") });

            // 構造基準レベル
            Items.Add(new XmlExpItem { szName = "構造基準レベル", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            // Uses the same layout as the floor areas, with 階数 as the level count and three
            // entries per floor. Here 階 is CALCULABLE rather than NUMERIC, and every value uses
            // two decimals, so zero becomes "0.00".
            Items.Add(new XmlExpItem { szName = "階数", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 3 , sValue = Convert.ToString(cBukkenData.xStructuralReferenceLevel.Count) });
            foreach (var xKey in cBukkenData.xStructuralReferenceLevel.Keys)
            {
                Items.Add(new XmlExpItem { szName = "レベル", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3});
                Items.Add(new XmlExpItem { szName = "階", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(xKey) });
                // Unlike the floor-area values, there is no special case for zero here.
                Items.Add(new XmlExpItem { szName = "値", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CHAR, eProc = XmlElementProcIndex.NONE, iLevel = 5, sValue = cBukkenData.xStructuralReferenceLevel[xKey].ToString("0.00") });
            }
            //終端タグ
            if (cBukkenData.xStructuralReferenceLevel.Count > 0)
            {
                // Closed only when at least one level was written.
                Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            }

            // 基準基礎高
            Items.Add(new XmlExpItem { szName = "基準基礎高", eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 , sValue = cBukkenData.sStandardBaseHeight.ToString("0.00") });
            // 工法
            Items.Add(new XmlExpItem { szName = "工法", eKind = XmlElementKind.NONE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 2 });
            // 種別
            Items.Add(new XmlExpItem { szName = "種別", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3 , sValue = Convert.ToString(cBukkenData.iMethodType) });
            // 詳細
            Items.Add(new XmlExpItem { szName = "詳細", eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cBukkenData.iMethodDetail) });
            //終端タグ
            Items.Add(new XmlExpItem { szName = "", eKind = XmlElementKind.NONE, eType = XmlElementDataType.CLOSE, eProc = XmlElementProcIndex.NONE, iLevel = 3 });
            // The list ends with a level-3 CLOSE after the two 工法 children.
            return Items;
        }

        /// <summary>
        /// Returns the single list under key 0; the argument, not this instance, supplies the
        /// values.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(CBukkenImport cBukkenData)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>
            {
                { 0, GetTmpitems(cBukkenData) }
            };
            return ItemData;
        }
    }
    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CHojoBuzaiImport
    {

        /// <summary>
        /// 層
        /// </summary>
        public int iLay;
        /// <summary>
        /// guid
        /// </summary>
        internal string strGuid;
        /// <summary>
        /// 補助部材Code
        /// </summary>
        internal int iCode;

        /// <summary>
        /// 断面寸法
        /// </summary>
        internal double dSunpoX;
        /// <summary>
        /// Second cross-section size, written as 寸法2 through Convert.ToString, so 45 gives "45" and
        /// 10.5 gives "10.5".
        /// </summary>
        internal double dSunpoY;
        /// <summary>
        /// Written unchanged as the 樹種 entry.
        /// </summary>
        internal string sTreeSpecies;
        /// <summary>
        /// Written unchanged as the 等級 entry; null leaves that entry's sValue null.
        /// </summary>
        internal string sTreeClass;
        /// <summary>
        /// 3D start point, written as "x,y,z" with two decimals each; for example, (0, 910, 2.5)
        /// gives "0.00,910.00,2.50".
        /// </summary>
        internal V3D ps;
        /// <summary>
        /// 3D end point, in the same format as ps.
        /// </summary>
        internal V3D pe;
        /// <summary>
        /// 筋かい方向
        /// </summary>
        internal int iYori;
        /// <summary>
        /// 筋かい側  コンバートする前の変数
        /// </summary>
        internal int iZyotan;

        /// <summary>
        /// Builds one auxiliary-member list: 層 and ID, the 種類 code, two sizes, species and grade,
        /// the two 3D points, and the 筋かい group. In that group iYori and iZyotan are written as
        /// plain integers through Convert.ToString.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CHojoBuzaiImport cHojo)
        {
            // The point entries use kind NUERICAL with type SET, while the sizes use NUMERIC with
            // type NOT.
            List<XmlExpItem> Items = new List<XmlExpItem>()
                {
                    new XmlExpItem{ szName = "補助部材情報" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 1},
                    new XmlExpItem{ szName = "補助部材" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 2},
                    new XmlExpItem{ szName = "層" , eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cHojo.iLay)},
                    new XmlExpItem{ szName = "ID" , eKind = XmlElementKind.INDEXABLE,       eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cHojo.strGuid},

                    new XmlExpItem{ szName = "種類" , eKind = XmlElementKind.NONE,       eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "コード" , eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHojo.iCode)},

                    new XmlExpItem{ szName = "寸法" , eKind = XmlElementKind.NONE,       eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "寸法1" , eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHojo.dSunpoX)},
                    new XmlExpItem{ szName = "寸法2" , eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHojo.dSunpoY)},
                    new XmlExpItem{ szName = "樹種" , eKind = XmlElementKind.INDEXABLE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cHojo.sTreeSpecies)},
                    new XmlExpItem{ szName = "等級" , eKind = XmlElementKind.INDEXABLE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cHojo.sTreeClass},

                    new XmlExpItem{ szName = "始点3D" , eKind = XmlElementKind.NONE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "点" , eKind = XmlElementKind.NUERICAL,            eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4 , sValue = string.Format("{0},{1},{2}", cHojo.ps.X.ToString("0.00"), cHojo.ps.Y.ToString("0.00"), cHojo.ps.Z.ToString("0.00"))},
                    new XmlExpItem{ szName = "終点3D" , eKind = XmlElementKind.NONE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "点" , eKind = XmlElementKind.NUERICAL,            eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4 , sValue = string.Format("{0},{1},{2}", cHojo.pe.X.ToString("0.00"), cHojo.pe.Y.ToString("0.00"), cHojo.pe.Z.ToString("0.00"))},
                    new XmlExpItem{ szName = "筋かい" , eKind = XmlElementKind.NONE,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "筋かい寄り方向" , eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString( cHojo.iYori) },
                    new XmlExpItem{ szName = "筋かい上端点" , eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString( cHojo.iZyotan )},

                //終端タグ
                    new XmlExpItem{ szName = "", eKind = XmlElementKind.NONE,            eType = XmlElementDataType.CLOSE,  eProc = XmlElementProcIndex.NONE, iLevel = 3},
                };
            return Items;
        }

        /// <summary>
        /// Builds one list per member, keyed by its position from 0 to Count-1. Empty input gives
        /// an empty dictionary, and a null list throws when Count is read.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(List<CHojoBuzaiImport> xHojo)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>();
            for (int i = 0; i < xHojo.Count; ++i)
            {
                ItemData.Add(i, GetTmpitems(xHojo[i]));
            }
            return ItemData;
        }

    }
    /// <summary>
    /// CADパース処理情報クラス    cadからの情報取得
    /// </summary>
    class CHashiraImport
    {
        /// <summary>
        /// 層
        /// </summary>
        internal int iLay;
        /// <summary>
        /// guid
        /// </summary>
        internal string strGuid;
        // 種別
        internal int iTypeCode;
        // 形状
        internal int iShapeCode;
        // 寸法
        internal double dSunpoX;
        /// <summary>
        /// Second size for 寸法2, formatted like dSunpoX through Convert.ToString with no fixed
        /// decimals.
        /// </summary>
        internal double dSunpoY;
        // 樹種
        internal string sTreeSpecies;
        // 等級
        internal string sTreeClass;
        // 配置点
        internal V2D pos;
        // 偏心
        internal double dEccentricity;
        // 回転角度
        internal double dAngleRotation;
        // 下端
        internal string sKatan;
        // 上端
        internal string sJotan;

        /// <summary>
        /// Builds one column list. 配置点 is a 2D point "x,y" with two decimals, so (910, 1820) gives
        /// "910.00,1820.00". The 偏心 and 回転角度 entries carry no value. 上端 comes before 下端, and sJotan
        /// and sKatan are copied as strings with no formatting, so their text must already be in
        /// the form wanted in the output.
        /// </summary>
        private List<XmlExpItem> GetTmpitems(CHashiraImport cHashira)
        {
            // 種類 and 形状 are each a level-3 parent with a single level-4 コード child holding the
            // integer code.
            List<XmlExpItem> Items = new List<XmlExpItem>()
                {
                    new XmlExpItem{ szName = "構造材情報" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 1},
                    new XmlExpItem{ szName = "柱材" , eKind = XmlElementKind.NONE,  eType = XmlElementDataType.NOT,  eProc = XmlElementProcIndex.NONE, iLevel = 2},
                    new XmlExpItem{ szName = "層" , eKind = XmlElementKind.CALCULABLE, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cHashira.iLay)},
                    new XmlExpItem{ szName = "ID" , eKind = XmlElementKind.INDEXABLE,  eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cHashira.strGuid},

                    new XmlExpItem{ szName = "種類" , eKind = XmlElementKind.NONE,   eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "コード" , eKind = XmlElementKind.CALCULABLE,   eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHashira.iTypeCode)},

                    new XmlExpItem{ szName = "形状" , eKind = XmlElementKind.NONE,   eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "コード" , eKind = XmlElementKind.CALCULABLE,   eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString( cHashira.iShapeCode )},

                    new XmlExpItem{ szName = "寸法" , eKind = XmlElementKind.NONE,   eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "寸法1" , eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHashira.dSunpoX)},
                    new XmlExpItem{ szName = "寸法2" , eKind = XmlElementKind.NUMERIC, eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = Convert.ToString(cHashira.dSunpoY)},

                    new XmlExpItem{ szName = "樹種" , eKind = XmlElementKind.INDEXABLE,       eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = Convert.ToString(cHashira.sTreeSpecies)},
                    new XmlExpItem{ szName = "等級" , eKind = XmlElementKind.INDEXABLE,       eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3, sValue = cHashira.sTreeClass},
                    new XmlExpItem{ szName = "配置点" , eKind = XmlElementKind.NONE,           eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "点" , eKind = XmlElementKind.TEXT,           eType = XmlElementDataType.SET, eProc = XmlElementProcIndex.NONE, iLevel = 4 , sValue = string.Format("{0},{1}", cHashira.pos.X.ToString("0.00"), cHashira.pos.Y.ToString("0.00"))},
                    new XmlExpItem{ szName = "偏心" , eKind = XmlElementKind.NUMERIC,          eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "回転角度" , eKind = XmlElementKind.NUMERIC,     eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "上端" , eKind = XmlElementKind.NONE,             eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "Z" , eKind = XmlElementKind.NUMERIC,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = cHashira.sJotan},
                    new XmlExpItem{ szName = "下端" , eKind = XmlElementKind.NONE,             eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 3},
                    new XmlExpItem{ szName = "Z" , eKind = XmlElementKind.NUMERIC,            eType = XmlElementDataType.NOT, eProc = XmlElementProcIndex.NONE, iLevel = 4, sValue = cHashira.sKatan},

                //終端タグ
                    new XmlExpItem{ szName = "", eKind = XmlElementKind.NONE,            eType = XmlElementDataType.CLOSE,  eProc = XmlElementProcIndex.NONE, iLevel = 3},
                };
            return Items;
        }

        /// <summary>
        /// Builds one list per column, keyed by its index in xHashira. Empty input gives an empty
        /// dictionary, and null input throws when Count is read.
        /// </summary>
        internal Dictionary<int, List<XmlExpItem>> CreateItemData(List<CHashiraImport> xHashira)
        {
            Dictionary<int, List<XmlExpItem>> ItemData = new Dictionary<int, List<XmlExpItem>>();
            for (int i = 0; i < xHashira.Count; ++i)
            {
                ItemData.Add(i, GetTmpitems(xHashira[i]));
            }
            return ItemData;
        }

    }
}
