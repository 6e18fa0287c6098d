/*
 * Converts a loaded JDT model into a CADIF XML file in two calls. CreateOutPutDataList fills the
 * member lists held in this class, and CreateCEDXMXML then writes those lists, so the first call
 * must come before the second. outPutType must be set before CreateOutPutDataList, because both
 * CreateHariInfo and CreateCEDXMXML read it. The builders run in a fixed order: CreateNyuryokuten
 * makes the 1-based grid index maps that every later builder uses to turn indices into
 * coordinates, and CreateBukkenInfo makes the per-level heights that the member builders read.
 * Each import object's CreateItemData turns its list into levelled XmlExpItem entries, which the
 * two writer methods emit on one shared XmlWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using CG;
using JDT = GARROLIN.JDT;
using CedxmCommon;
using static EllatiaCommon;

namespace CedxmControl
{
    /// <summary>
    /// Each Create*Info method replaces the list it owns with a new one, so calling
    /// CreateOutPutDataList again rebuilds all member data from the new model instead of adding to
    /// the old lists.
    /// </summary>
    public class CedxmExport
    {
        /// <summary>
        /// Sentinel starting value for the maximum X/Y search in CreateCEDXMXML; a maximum still
        /// equal to it after the search means no member list supplied a coordinate.
        /// </summary>
        public const double MinValue = Double.MinValue;
        /// <summary>
        /// Maps a 1-based grid line index to its name and cumulative position, copied from
        /// cNyuryoku after CreateNyuryokuten; every xIdx in the model is looked up here, so an
        /// index outside 1..count raises KeyNotFoundException.
        /// </summary>
        private Dictionary<int, GridPosData> xXGrid;
        /// <summary>
        /// Same as xXGrid for the lines built from gridY, looked up with each item's yIdx values.
        /// </summary>
        private Dictionary<int, GridPosData> xYGrid;
        /// <summary>
        /// Filled by CreateTKabeInfo from arTAIRYOKU_KABE; each entry holds 2D end points, the
        /// floor, the 面材壁倍率 value and fixed iLR/iType codes.
        /// </summary>
        private List<CTKabeImport> xTKabe;
        /// <summary>
        /// Filled by CreateKabeInfo from KABE items with 壁種別 0 and from every TAIRYOKU_KABE item,
        /// so a TAIRYOKU_KABE item appears both here and in xTKabe.
        /// </summary>
        private List<CKabeImport> xKabe;
        private CFileImport cFile;
        private CBukkenImport cBukken;
        private CNyuryokushinImport cNyuryoku;
        /// <summary>
        /// Filled by CreateHojoBuzaiInfo; one TAIRYOKU_KABE item yields zero, one or two entries
        /// depending on its alpNZX code.
        /// </summary>
        private List<CHojoBuzaiImport> xHojo;
        /// <summary>
        /// Filled by CreateHashiraInfo; later items can change earlier entries (iTypeCode, sJotan)
        /// when a 通し柱 or 通し束 item matches an existing grid point.
        /// </summary>
        private List<CHashiraImport> xHashira;
        /// <summary>
        /// Filled by CreateHariInfo with 3D end points at one shared height per entry.
        /// </summary>
        private List<CHariImport> xHari;
        /// <summary>
        /// Created anew on each CreateCEDXMXML call and used by both writer methods, which expect
        /// the CADIF root element to be already open.
        /// </summary>
        private XmlWriterSettings settings;
        private XmlWriter xmlWriter;

        /// <summary>
        /// Model stored by CreateOutPutDataList and read by every Create*Info builder.
        /// </summary>
        private JDT.JDTFile jtdData;
        /// <summary>
        /// With WallStat, an export with no members or with zero beam sizes fails with an exception
        /// instead of writing empty values.
        /// </summary>
        public OutPutFileType outPutType;
        public void CreateOutPutDataList(JDT.JDTFile jDTData)
        {
            jtdData = jDTData;
            CreateNyuryokuten();
            // The grid maps must be in these fields before any builder below runs, because every
            // builder converts item indices through xXGrid and xYGrid.
            xXGrid = cNyuryoku.xXGrid;
            xYGrid = cNyuryoku.xYGrid;
            CreateFileInfo();
            // CreateBukkenInfo must come before the member builders: they read
            // cBukken.xStructuralReferenceLevel for their heights and would hit a null cBukken
            // otherwise.
            CreateBukkenInfo();
            CreateKabeInfo();
            CreateTKabeInfo();
            CreateHariInfo();
            CreateHashiraInfo();
            CreateHojoBuzaiInfo();
        }

        /// <summary>
        /// CEDXM出力
        /// </summary>
        public void CreateCEDXMXML(string CreateFilePath)
        {
            // Tracks the largest X and Y over both end points of every xHari, xKabe and xTKabe
            // entry and every xHashira position; xHojo is not scanned. Example: beam ends at X 910
            // and 3640 and a wall end at X 4550 give 4550. Both values go to
            // cNyuryoku.CreateItemData.
            double MaxXof1stsemarebairitsu = MinValue;
            double MaxYof1stsemarebairitsu = MinValue;

            // Each list's Count is checked first because Enumerable.Max throws
            // InvalidOperationException on an empty sequence.
            if (xHari.Count > 0)
            {
                if (MaxXof1stsemarebairitsu < xHari.Max(x => x.ps.X))
                {
                    MaxXof1stsemarebairitsu = xHari.Max(x => x.ps.X);
                }
                if (MaxXof1stsemarebairitsu < xHari.Max(x => x.pe.X))
                {
                    MaxXof1stsemarebairitsu = xHari.Max(x => x.pe.X);
                }
                if (MaxYof1stsemarebairitsu < xHari.Max(x => x.ps.Y))
                {
                    MaxYof1stsemarebairitsu = xHari.Max(x => x.ps.Y);
                }
                if (MaxYof1stsemarebairitsu < xHari.Max(x => x.pe.Y))
                {
                    MaxYof1stsemarebairitsu = xHari.Max(x => x.pe.Y);
                }
            }
            if (xKabe.Count > 0)
            {
                if (MaxXof1stsemarebairitsu < xKabe.Max(x => x.ps.X))
                {
                    MaxXof1stsemarebairitsu = xKabe.Max(x => x.ps.X);
                }
                if (MaxXof1stsemarebairitsu < xKabe.Max(x => x.pe.X))
                {
                    MaxXof1stsemarebairitsu = xKabe.Max(x => x.pe.X);
                }
                if (MaxYof1stsemarebairitsu < xKabe.Max(x => x.ps.Y))
                {
                    MaxYof1stsemarebairitsu = xKabe.Max(x => x.ps.Y);
                }
                if (MaxYof1stsemarebairitsu < xKabe.Max(x => x.pe.Y))
                {
                    MaxYof1stsemarebairitsu = xKabe.Max(x => x.pe.Y);
                }
            }
            if (xTKabe.Count > 0)
            {
                if (MaxXof1stsemarebairitsu < xTKabe.Max(x => x.ps.X))
                {
                    MaxXof1stsemarebairitsu = xTKabe.Max(x => x.ps.X);
                }
                if (MaxXof1stsemarebairitsu < xTKabe.Max(x => x.pe.X))
                {
                    MaxXof1stsemarebairitsu = xTKabe.Max(x => x.pe.X);
                }
                if (MaxYof1stsemarebairitsu < xTKabe.Max(x => x.ps.Y))
                {
                    MaxYof1stsemarebairitsu = xTKabe.Max(x => x.ps.Y);
                }
                if (MaxYof1stsemarebairitsu < xTKabe.Max(x => x.pe.Y))
                {
                    MaxYof1stsemarebairitsu = xTKabe.Max(x => x.pe.Y);
                }
            }
            if (xHashira.Count > 0)
            {
                if (MaxXof1stsemarebairitsu < xHashira.Max(x => x.pos.X))
                {
                    MaxXof1stsemarebairitsu = xHashira.Max(x => x.pos.X);
                }
                if (MaxYof1stsemarebairitsu < xHashira.Max(x => x.pos.Y))
                {
                    MaxYof1stsemarebairitsu = xHashira.Max(x => x.pos.Y);
                }
            }
            // With every list empty, both maxima stay at MinValue; only WallStat output treats
            // that as an error, and other output types go on and pass MinValue to
            // cNyuryoku.CreateItemData.
            if (MaxXof1stsemarebairitsu == MinValue && MaxYof1stsemarebairitsu == MinValue && outPutType == OutPutFileType.WallStat)
            {
                throw new Exception("部材が設定されていないため、連携出来ませんでした。");
            }

            //書式設定
            settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.IndentChars = "  ";
            settings.Encoding = Encoding.GetEncoding("Shift_JIS");
            settings.NewLineOnAttributes = true;
            // XmlWriter.Create opens the file at CreateFilePath, replacing any existing file; the
            // writer is kept in a field so the helper methods below can append to it.
            xmlWriter = XmlWriter.Create(CreateFilePath, settings);

            //XML宣言の書き込み
            xmlWriter.WriteWhitespace(Environment.NewLine);

            //ルート要素のタグを作る　CADIFというタグ
            xmlWriter.WriteStartElement("CADIF");
            //ルート要素の属性
            xmlWriter.WriteStartAttribute("Version");
            // The open Version attribute is completed by the writer when the next element starts,
            // which is the first section written below.
            xmlWriter.WriteValue("1.0");

            // Sections are written in a fixed order. The grid/input, file and property sections
            // are always written. The wall, column/beam, xHojo and xTKabe sections are written
            // only when their lists are non-empty. Each CreateItemData result is walked by a
            // writer method that opens and closes its own section wrapper.
            WriteXmlItemData(cNyuryoku.CreateItemData(cNyuryoku, MaxXof1stsemarebairitsu, MaxYof1stsemarebairitsu));
            WriteXmlItemData(cFile.CreateItemData());
            WriteXmlItemData(cBukken.CreateItemData(cBukken));
            if (xKabe.Count > 0)
            {
                CKabeImport cKabe = new CKabeImport();
                WriteXmlItemData(cKabe.CreateItemData(xKabe));
            }
            // Columns and beams share one call, so both lists go under one wrapper when their
            // level-1 names match; the call runs if either list has entries and passes the other
            // list even when it is empty.
            if (xHashira.Count > 0 || xHari.Count > 0)
            {
                CHashiraImport cHashira = new CHashiraImport();
                CHariImport cHari = new CHariImport();
                WriteXmlItemDataKouzouzaiOnly(cHashira.CreateItemData(xHashira), cHari.CreateItemData(xHari));
            }
            if (xHojo.Count > 0)
            {
                CHojoBuzaiImport cHojo = new CHojoBuzaiImport();
                WriteXmlItemData(cHojo.CreateItemData(xHojo));
            }
            if (xTKabe.Count > 0)
            {
                CTKabeImport cTKabe = new CTKabeImport();
                WriteXmlItemData(cTKabe.CreateItemData(xTKabe));
            }

            //ルート要素のタグを閉じるためにEndElementを呼ぶ
            xmlWriter.WriteEndElement();
            xmlWriter.WriteWhitespace(Environment.NewLine);
            //XmlWriterのバッファの内容を吐き出す。これを行わないとXMLファイルが不完全となることがある。
            xmlWriter.Flush();
            //XmlWriterを閉じる。
            xmlWriter.Close();
        }

        #region 連携データ作成
        /// <summary>
        /// 部材以外で構成されている連携データ作成部
        /// </summary>
        private void CreateFileInfo()
        {
            // Builds the file header object: a fixed format version, fixed maker and software
            // strings, the software version copied from jtdData.sVersion, and empty user and
            // remarks fields.
            cFile = new CFileImport();
            cFile.sRenkeiFileVersion = "4.0";
            cFile.sMaker = "株式会社サンプル設計";
            cFile.sSoftName = "KIZUKURI";
            cFile.sVersion = jtdData.sVersion;
            cFile.sFileUser = "";
            cFile.sSpecialRemarks = "";
        }

        /// <summary>
        /// 部材以外で構成されている連携データ作成部
        /// </summary>
        private void CreateBukkenInfo()
        {
            //1000で描画したものを戻すのでmillimeter指定必須
            cBukken = new CBukkenImport();
            // Client, construction name and address are copied as text; sPlaceNameandNumber is
            // left empty.
            cBukken.sNameofClient = jtdData.General1.建設主;
            cBukken.sConstructionName = jtdData.General1.物件名;
            cBukken.sDisplayedAddress = jtdData.General1.建設場所;
            cBukken.sPlaceNameandNumber = "";
            // dBasicModule is the basic grid spacing scaled by 1000, the same value
            // CreateNyuryokuten stores in cNyuryoku.pos.
            cBukken.dBasicModule = jtdData.General2.基本グリッド間隔 * 1000;
            cBukken.xFloorSpace = new Dictionary<int, double>();

            // is1F is shared by both loops below and never reset: once floor 1's value is zero,
            // neither loop stops early, so every index in its range is added, zero values
            // included.
            bool is1F = false;
            // Adds floor areas under keys 1..3 and stops at the first zero area after floor 1.
            // Example: areas 50, 40, 0 give keys 1 and 2; areas 0, 30, 0 give keys 1, 2 and 3,
            // because is1F suppresses the stop.
            for (int i = 1; i < 4; i++)
            {
                double dTotalsum = 0;
                switch (i)
                {
                    case 1:
                        dTotalsum = jtdData.General3._１階床面積;
                        break;
                    case 2:
                        dTotalsum = jtdData.General3._２階床面積;
                        break;
                    case 3:
                        dTotalsum = jtdData.General3._３階床面積;
                        break;
                }
                if (i == 1 && dTotalsum == 0)
                {
                    is1F = true;
                }
                if (!is1F && dTotalsum == 0)
                {
                    break;
                }
                cBukken.xFloorSpace.Add(i, dTotalsum);
            }

            cBukken.xStructuralReferenceLevel = new Dictionary<int, double>();
            // Adds heights under keys 1..4. The member builders use key k as the bottom of floor k
            // and key k+1 as its top. dHight decides where the list ends: it is the floor height
            // for key 1 and the storey height below for keys 2..4, and the first zero after key 1
            // stops the loop.
            for (int i = 1; i < 5; i++)
            {
                double dJotan = 0;
                double dHight = 0;
                switch (i)
                {
                    case 1:
                        // Example with floor height 0.5, storeys 2.9 and 2.8, and differences 0,
                        // 0.12 and 0.1: key 1 = 500, key 2 = 2900 + 500 - 120 = 3280, key 3 = 2800
                        // + 2900 + 500 - 100 = 6100.
                        dJotan = jtdData.General3._１階床高さ * 1000 - jtdData.General14._1階梁天端との差 * 1000;
                        dHight = jtdData.General3._１階床高さ * 1000;
                        break;
                    case 2:
                        dJotan = jtdData.General3._１階階高 * 1000 + jtdData.General3._１階床高さ * 1000 - jtdData.General14._2階梁天端との差 * 1000;
                        dHight = jtdData.General3._１階階高 * 1000;
                        break;
                    case 3:
                        dJotan = jtdData.General3._２階階高 * 1000 + jtdData.General3._１階階高 * 1000 + jtdData.General3._１階床高さ * 1000 - jtdData.General14._3階梁天端との差 * 1000;
                        dHight = jtdData.General3._２階階高 * 1000;
                        break;
                    case 4:
                        // Key 4 is the plain sum of the floor height and three storey heights,
                        // with no General14 difference subtracted; a zero third storey keeps it
                        // out of the map unless is1F is set.
                        dJotan = jtdData.General3._１階床高さ * 1000 + jtdData.General3._１階階高 * 1000 + jtdData.General3._２階階高 * 1000 + jtdData.General3._３階階高 * 1000;
                        dHight = jtdData.General3._３階階高 * 1000;
                        break;
                }
                // A zero floor height for key 1 sets is1F, so all four keys are then added
                // whatever the later heights are.
                if (i == 1 && dHight == 0)
                {
                    is1F = true;
                }
                if (!is1F && dHight == 0)
                {
                    break;
                }
                cBukken.xStructuralReferenceLevel.Add(i, dJotan);
            }

            cBukken.dbuildingArea = jtdData.General14.建築面積;
            cBukken.dTotalfloorSpace = jtdData.General14.延べ面積;
            cBukken.iGroundNumber = jtdData.General2.建物規模;
            // Heights and the base top are scaled by 1000, but the areas here and above are copied
            // unscaled; basement count and method codes are fixed constants, not read from the
            // model.
            cBukken.iNumberofBasements = 0;
            cBukken.sStandardBaseHeight = jtdData.General14.基礎天端 * 1000;
            cBukken.iMethodType = 1;
            cBukken.iMethodDetail = 1;
        }

        /// <summary>
        /// 部材以外で構成されている連携データ作成部
        /// </summary>
        private void CreateNyuryokuten()
        {
            //1000で描画したものを戻すのでmillimeter指定必須
            cNyuryoku = new CNyuryokushinImport();
            // Both maps are rebuilt from scratch; keys run 1..N in gridX/gridY order, because each
            // new key is the current Count + 1.
            cNyuryoku.xXGrid = new Dictionary<int, GridPosData>();
            cNyuryoku.xYGrid = new Dictionary<int, GridPosData>();
            // pos holds the basic grid spacing scaled by 1000 for both X and Y.
            cNyuryoku.pos = new V2D(jtdData.General2.基本グリッド間隔 * 1000, jtdData.General2.基本グリッド間隔 * 1000);

            double dXgridtotal = 0;
            double dYgridtotal = 0;

            foreach (var XGridItem in jtdData.General2.gridX)
            {
                // A line's position is the running total of the pitches before it, so the first
                // line sits at 0 and the last line's pitch never becomes a position. Example:
                // pitches 0.91, 0.91 and 1.82 put keys 1, 2 and 3 at 0, 910 and 1820.
                cNyuryoku.xXGrid.Add(cNyuryoku.xXGrid.Count + 1, new GridPosData(XGridItem.Name, dXgridtotal));
                dXgridtotal += XGridItem.Pitch * 1000;
            }

            foreach (var YGridItem in jtdData.General2.gridY)
            {
                cNyuryoku.xYGrid.Add(cNyuryoku.xYGrid.Count + 1, new GridPosData(YGridItem.Name, dYgridtotal));
                dYgridtotal += YGridItem.Pitch * 1000;
            }
        }

        /// <summary>
        /// 壁の連携データ作成部
        /// </summary>
        private void CreateKabeInfo()
        {
            // Sections for floors above 建物規模 are skipped; within a kept section only items with
            // 壁種別 0 are exported.
            xKabe = new List<CKabeImport>();
            foreach (JDT.SecKABE KabeSec in jtdData.arKABE)
            {
                if (jtdData.General2.建物規模 >= KabeSec.Floor)
                {
                    foreach (JDT.SecKABE.Item KabeItem in KabeSec.Items)
                    {
                        if (KabeItem.壁種別 == 0)
                        {
                            CKabeImport cKabeInfo = new CKabeImport();
                            cKabeInfo.iLay = KabeSec.Floor;
                            // End points come from grid lookups, so every xIdx and yIdx must be a
                            // valid 1-based key or KeyNotFoundException is thrown.
                            cKabeInfo.ps = new V2D(xXGrid[KabeItem.xIdx1].value, xYGrid[KabeItem.yIdx1].value);
                            cKabeInfo.pe = new V2D(xXGrid[KabeItem.xIdx2].value, xYGrid[KabeItem.yIdx2].value);
                            // For floors 1..3 the bottom is level k and the top is level k+1, read
                            // without a ContainsKey check. A floor whose top level was never added
                            // by CreateBukkenInfo throws KeyNotFoundException. Any other floor
                            // value leaves rKatan and rJotan as the new object holds them.
                            switch (cKabeInfo.iLay)
                            {
                                case 1:
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[1];
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[2];
                                    break;
                                case 2:
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[2];
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[3];
                                    break;
                                case 3:
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[3];
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[4];
                                    break;
                            }
                            // The item's own Guid is reused in upper case, so wall ids stay the
                            // same between exports; columns, beams and xHojo entries get a new
                            // Guid every run.
                            cKabeInfo.strGuid = KabeItem.strGuid.ToString().ToUpper();
                            xKabe.Add(cKabeInfo);
                        }
                    }
                }
            }
            // Every TAIRYOKU_KABE item on a kept floor is added here with no type filter; heights
            // default to 0 and are set only when the needed level key exists.
            foreach (var KabeSec in jtdData.arTAIRYOKU_KABE)
            {
                if (jtdData.General2.建物規模 >= KabeSec.Floor)
                {
                    foreach (JDT.SecTAIRYOKU_KABE.Item KabeItem in KabeSec.Items)
                    {
                        CKabeImport cKabeInfo = new CKabeImport();
                        cKabeInfo.iLay = KabeSec.Floor;
                        cKabeInfo.ps = new V2D(xXGrid[KabeItem.xIdx1].value, xYGrid[KabeItem.yIdx1].value);
                        cKabeInfo.pe = new V2D(xXGrid[KabeItem.xIdx2].value, xYGrid[KabeItem.yIdx2].value);
                        cKabeInfo.rKatan = 0;
                        cKabeInfo.rJotan = 0;
                        switch (cKabeInfo.iLay)
                        {
                            case 1:
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(1))
                                {
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[1];
                                }
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                {
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[2];
                                }
                                break;
                            case 2:
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                {
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[2];
                                }
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                {
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[3];
                                }
                                break;
                            case 3:
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                {
                                    cKabeInfo.rKatan = cBukken.xStructuralReferenceLevel[3];
                                }
                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(4))
                                {
                                    cKabeInfo.rJotan = cBukken.xStructuralReferenceLevel[4];
                                }
                                break;
                        }
                        cKabeInfo.strGuid = KabeItem.strGuid.ToString().ToUpper();
                        xKabe.Add(cKabeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 耐力壁の連携データ作成部
        /// </summary>
        private void CreateTKabeInfo()
        {
            // Besides floors up to 建物規模, the filter keeps any section whose Floor prints as more
            // than one character, such as 11 or -1.
            xTKabe = new List<CTKabeImport>();
            foreach (var tkabeSec in jtdData.arTAIRYOKU_KABE)
            {
                if (jtdData.General2.建物規模 >= tkabeSec.Floor || tkabeSec.Floor.ToString().Length != 1)
                {
                    foreach (JDT.SecTAIRYOKU_KABE.Item tKabeItem in tkabeSec.Items)
                    {
                        CTKabeImport cTkabeInfo = new CTKabeImport();
                        cTkabeInfo.iLay = tkabeSec.Floor;
                        cTkabeInfo.ps = new V2D(xXGrid[tKabeItem.xIdx1].value, xYGrid[tKabeItem.yIdx1].value);
                        cTkabeInfo.pe = new V2D(xXGrid[tKabeItem.xIdx2].value, xYGrid[tKabeItem.yIdx2].value);
                        // Only the end points, floor and 面材壁倍率 come from the item; iLR 0 and iType
                        // 1 are the same for every entry, and no height or Guid is set here.
                        cTkabeInfo.wallMagnification = tKabeItem.面材壁倍率;
                        cTkabeInfo.iLR = 0;
                        cTkabeInfo.iType = 1;
                        xTKabe.Add(cTkabeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 補助部材の連携データ作成部
        /// </summary>
        private void CreateHojoBuzaiInfo()
        {
            // Uses the same floor filter as CreateTKabeInfo; only items with a nonzero alpNZX
            // produce entries.
            xHojo = new List<CHojoBuzaiImport>();
            foreach (var tkabeSec in jtdData.arTAIRYOKU_KABE)
            {
                if (jtdData.General2.建物規模 >= tkabeSec.Floor || tkabeSec.Floor.ToString().Length != 1)
                {
                    foreach (JDT.SecTAIRYOKU_KABE.Item tKabeItem in tkabeSec.Items)
                    {
                        if (tKabeItem.alpNZX != 0)
                        {
                            CHojoBuzaiImport cHojoInfo = new CHojoBuzaiImport();
                            cHojoInfo.iLay = tkabeSec.Floor;
                            cHojoInfo.sTreeClass = "";
                            cHojoInfo.sTreeSpecies = "";
                            double zHight = 0;
                            double zJotan = 0;
                            //ハンドレトの位に数値付加 或はスタート位置と終了位置
                            var HandredNumber = tKabeItem.alpNZX / 256;
                            var HandredTailNumber = (tKabeItem.alpNZX - HandredNumber) % 255;
                            // zHight and zJotan take the bottom and top level of the entry's
                            // floor; a missing level key leaves 0.
                            switch (cHojoInfo.iLay)
                            {
                                case 1:
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(1))
                                    {
                                        zHight = cBukken.xStructuralReferenceLevel[1];
                                    }
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                    {
                                        zJotan = cBukken.xStructuralReferenceLevel[2];
                                    }
                                    break;
                                case 2:
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                    {
                                        zHight = cBukken.xStructuralReferenceLevel[2];
                                    }
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                    {
                                        zJotan = cBukken.xStructuralReferenceLevel[3];
                                    }
                                    break;
                                case 3:
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                    {
                                        zHight = cBukken.xStructuralReferenceLevel[3];
                                    }
                                    if (cBukken.xStructuralReferenceLevel.Keys.Contains(4))
                                    {
                                        zJotan = cBukken.xStructuralReferenceLevel[4];
                                    }
                                    break;
                            }
                            // A single-digit code, for example 3, bypasses the division and
                            // selects the size case directly.
                            if (tKabeItem.alpNZX.ToString().Length == 1)
                            {
                                HandredNumber = tKabeItem.alpNZX;
                            }
                            // dSunpoX is 90 (45 / 0.5) in every case; dSunpoY is 15, 30, 45 or 90
                            // for cases 1 to 4 and 45 for any other value.
                            switch (HandredNumber)
                            {
                                case 1:
                                    cHojoInfo.dSunpoX = 45 / 0.5;
                                    cHojoInfo.dSunpoY = 15;
                                    break;
                                case 2:
                                    cHojoInfo.dSunpoX = 45 / 0.5;
                                    cHojoInfo.dSunpoY = 30;
                                    break;
                                case 3:
                                    cHojoInfo.dSunpoX = 45 / 0.5;
                                    cHojoInfo.dSunpoY = 45;
                                    break;
                                case 4:
                                    cHojoInfo.dSunpoX = 45 / 0.5;
                                    cHojoInfo.dSunpoY = 90;
                                    break;
                                default:
                                    cHojoInfo.dSunpoX = 45 / 0.5;
                                    cHojoInfo.dSunpoY = 45;
                                    break;
                            }

                            // iCode 2, iYori 0 and iZyotan -1 are fixed; each entry gets a fresh
                            // upper-case Guid, so ids differ between exports.
                            cHojoInfo.iCode = 2;
                            cHojoInfo.strGuid = Guid.NewGuid().ToString().ToUpper();
                            cHojoInfo.iYori = 0;
                            cHojoInfo.iZyotan = -1;
                            // A multi-digit code with a positive remainder yields two entries on
                            // the same two grid points. Both rise from zHight to zJotan but run in
                            // opposite directions: the first from point 2 to point 1, the second
                            // from point 1 to point 2. The second copies the first's sizes and
                            // gets its own Guid.
                            if (tKabeItem.alpNZX.ToString().Length != 1 && HandredTailNumber > 0)
                            {
                                cHojoInfo.ps = new V3D(xXGrid[tKabeItem.xIdx2].value, xYGrid[tKabeItem.yIdx2].value, zHight);
                                cHojoInfo.pe = new V3D(xXGrid[tKabeItem.xIdx1].value, xYGrid[tKabeItem.yIdx1].value, zJotan);
                                xHojo.Add(cHojoInfo);
                                CHojoBuzaiImport cHojoInfo2 = new CHojoBuzaiImport();
                                cHojoInfo2.iLay = tkabeSec.Floor;
                                cHojoInfo2.sTreeClass = "";
                                cHojoInfo2.sTreeSpecies = "";
                                cHojoInfo2.dSunpoX = cHojoInfo.dSunpoX;
                                cHojoInfo2.dSunpoY = cHojoInfo.dSunpoY;
                                cHojoInfo2.iCode = 2;
                                cHojoInfo2.strGuid = Guid.NewGuid().ToString().ToUpper();
                                cHojoInfo2.iYori = 0;
                                cHojoInfo2.iZyotan = -1;
                                cHojoInfo2.ps = new V3D(xXGrid[tKabeItem.xIdx1].value, xYGrid[tKabeItem.yIdx1].value, zHight);
                                cHojoInfo2.pe = new V3D(xXGrid[tKabeItem.xIdx2].value, xYGrid[tKabeItem.yIdx2].value, zJotan);
                                xHojo.Add(cHojoInfo2);
                            }
                            else if (tKabeItem.alpNZX.ToString().Length > 1)
                            {
                                // A multi-digit code with zero remainder yields one entry running
                                // from point 1 at zHight to point 2 at zJotan.
                                cHojoInfo.ps = new V3D(xXGrid[tKabeItem.xIdx1].value, xYGrid[tKabeItem.yIdx1].value, zHight);
                                cHojoInfo.pe = new V3D(xXGrid[tKabeItem.xIdx2].value, xYGrid[tKabeItem.yIdx2].value, zJotan);
                                cHojoInfo.sTreeClass = cHojoInfo.sTreeSpecies;
                                xHojo.Add(cHojoInfo);
                            }
                            else
                            {
                                // A single-digit code yields one entry in the reverse direction,
                                // from point 2 at zHight to point 1 at zJotan.
                                cHojoInfo.ps = new V3D(xXGrid[tKabeItem.xIdx2].value, xYGrid[tKabeItem.yIdx2].value, zHight);
                                cHojoInfo.pe = new V3D(xXGrid[tKabeItem.xIdx1].value, xYGrid[tKabeItem.yIdx1].value, zJotan);
                                cHojoInfo.sTreeClass = cHojoInfo.sTreeSpecies;
                                xHojo.Add(cHojoInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 柱の連携データ作成部
        /// </summary>
        private void CreateHashiraInfo()
        {
            xHashira = new List<CHashiraImport>();
            // Floors are visited in this order so that floors 1 to 4 are already in xHashira when
            // 11, 12 and 13 look them up. Two-digit floors pass the 建物規模 test by their length
            // alone.
            int[] nums = { 0, 1, 2, 3, 4, 11, 12, 13 };
            for (int index = 0; index < nums.Length; index++)
            {
                int iFloor = nums[index];
                if (jtdData.General2.建物規模 >= iFloor || iFloor.ToString().Length != 1)
                {
                    // Floor 1 items are exported only when 構造形態 is 1; every other floor in the
                    // list is always considered.
                    if (jtdData.General2.構造形態 == 1 || iFloor != 1)
                    {
                        // Floors 0 and 11 to 13 read arTSUKA; floors 1 to 4 read arHASHIRA.
                        if (iFloor == 0 || iFloor == 11 || iFloor == 12 || iFloor == 13)
                        {
                            foreach (var hashirasec in jtdData.arTSUKA.Where(a => a.Floor == iFloor))
                            {
                                foreach (JDT.SecTSUKA.Item TukaItem in hashirasec.Items)
                                {
                                    CHashiraImport cHashiraInfo2 = new CHashiraImport();
                                    cHashiraInfo2.iLay = iFloor;
                                    // A 通し束 item adds no entry of its own. It sets iTypeCode 2 on
                                    // the first earlier xHashira entry at the same grid point
                                    // whose floor is the second digit of iFloor; for example floor
                                    // 12 searches floor 2. On floor 0 the length test in the
                                    // filter fails, so nothing is changed.
                                    if (TukaItem.通し束 == 1)
                                    {
                                        var beforeHashiralist = xHashira.Where(a => iFloor.ToString().Length == 2 && a.iLay == int.Parse(iFloor.ToString().Substring(1, 1)) && a.pos.X == xXGrid[TukaItem.xIdx].value && a.pos.Y == xYGrid[TukaItem.yIdx].value).ToList();
                                        if (beforeHashiralist.Count > 0)
                                        {
                                            xHashira[xHashira.IndexOf(beforeHashiralist[0])].iTypeCode = 2;
                                        }
                                    }
                                    else
                                    {
                                        cHashiraInfo2.pos = new V2D(xXGrid[TukaItem.xIdx].value, xYGrid[TukaItem.yIdx].value);
                                        cHashiraInfo2.dSunpoX = 105;
                                        cHashiraInfo2.dSunpoY = 105;
                                        // Sizes are fixed at 105 by 105. A two-digit floor becomes
                                        // the layer one above its second digit (11 gives 2, 13
                                        // gives 4) with iTypeCode 16; floor 0 keeps layer 0 with
                                        // iTypeCode 14.
                                        if (cHashiraInfo2.iLay.ToString().Length == 2)
                                        {
                                            cHashiraInfo2.iLay = int.Parse(cHashiraInfo2.iLay.ToString().Substring(1, 1)) + 1;
                                            cHashiraInfo2.iTypeCode = 16;
                                        }
                                        else
                                        {
                                            cHashiraInfo2.iTypeCode = 14;
                                        }
                                        switch (cHashiraInfo2.iLay)
                                        {
                                            case 1:
                                                cHashiraInfo2.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._1階柱土台の材種 - 1]).名称;
                                                break;
                                            case 2:
                                                cHashiraInfo2.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._2階柱土台の材種 - 1]).名称;
                                                break;
                                            case 3:
                                                cHashiraInfo2.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._3階柱土台の材種 - 1]).名称;
                                                break;
                                        }
                                        cHashiraInfo2.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[0]).名称;
                                        cHashiraInfo2.iShapeCode = 1;
                                        cHashiraInfo2.strGuid = Guid.NewGuid().ToString().ToUpper();
                                        cHashiraInfo2.sTreeClass = string.Empty;
                                        // Heights are stored as strings. Layer 0 gets bottom 0.00
                                        // and top 300. Layers 2 to 4 start at their own level and
                                        // end 300 above it, with the top written without the
                                        // two-decimal pattern. Example: level 2 = 3280 gives
                                        // sKatan 3280.00 and sJotan 3580; a missing level gives
                                        // 0.00 and 300.
                                        switch (cHashiraInfo2.iLay)
                                        {
                                            case 0:
                                                cHashiraInfo2.sKatan = 0.ToString("0.00");
                                                cHashiraInfo2.sJotan = "300";
                                                break;
                                            case 1:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(1))
                                                {
                                                    cHashiraInfo2.sKatan = cBukken.xStructuralReferenceLevel[1].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo2.sKatan = 0.ToString("0.00");
                                                }
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                                {
                                                    cHashiraInfo2.sJotan = cBukken.xStructuralReferenceLevel[2].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo2.sJotan = 0.ToString("0.00");
                                                }
                                                break;
                                            case 2:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                                {
                                                    cHashiraInfo2.sKatan = cBukken.xStructuralReferenceLevel[2].ToString("0.00");
                                                    cHashiraInfo2.sJotan = (cBukken.xStructuralReferenceLevel[2] + 300).ToString();
                                                }
                                                else
                                                {
                                                    cHashiraInfo2.sKatan = 0.ToString("0.00");
                                                    cHashiraInfo2.sJotan = (300).ToString();
                                                }
                                                break;
                                            case 3:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                                {
                                                    cHashiraInfo2.sKatan = cBukken.xStructuralReferenceLevel[3].ToString("0.00");
                                                    cHashiraInfo2.sJotan = (cBukken.xStructuralReferenceLevel[3] + 300).ToString();
                                                }
                                                else
                                                {
                                                    cHashiraInfo2.sKatan = 0.ToString("0.00");
                                                    cHashiraInfo2.sJotan = (300).ToString();
                                                }
                                                break;
                                            case 4:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(4))
                                                {
                                                    cHashiraInfo2.sKatan = cBukken.xStructuralReferenceLevel[4].ToString("0.00");
                                                    cHashiraInfo2.sJotan = (cBukken.xStructuralReferenceLevel[4] + 300).ToString();
                                                }
                                                else
                                                {
                                                    cHashiraInfo2.sKatan = 0.ToString("0.00");
                                                    cHashiraInfo2.sJotan = (300).ToString();
                                                }
                                                break;
                                        }
                                        cHashiraInfo2.sTreeClass = cHashiraInfo2.sTreeSpecies;
                                        xHashira.Add(cHashiraInfo2);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Items come from the arHASHIRA sections whose Floor equals the
                            // current iFloor.
                            foreach (var hashirasec in jtdData.arHASHIRA.Where(a => a.Floor == iFloor))
                            {
                                foreach (JDT.SecHASHIRA.Item HashiraItem in hashirasec.Items)
                                {
                                    CHashiraImport cHashiraInfo = new CHashiraImport();
                                    cHashiraInfo.iLay = iFloor;
                                    // A 通し柱 item adds no entry either. The first xHashira entry
                                    // one floor below at the same grid point has its top raised
                                    // and iTypeCode set to 2. Example: a floor-2 item over a
                                    // floor-1 entry with top at level 2 moves that top to level 3,
                                    // or to 0.00 if level 3 is missing. With no match, the item is
                                    // dropped.
                                    if (HashiraItem.通し柱 == 1)
                                    {
                                        // Positions are compared by exact equality, which works
                                        // because both sides are read from the same grid map
                                        // values.
                                        var beforeHashiralist = xHashira.Where(a => a.iLay == iFloor - 1 && a.pos.X == xXGrid[HashiraItem.xIdx].value && a.pos.Y == xYGrid[HashiraItem.yIdx].value).ToList();
                                        if (beforeHashiralist.Count > 0)
                                        {
                                            // The found entry's iLay + 1 equals iFloor here, so
                                            // each case reads the current floor's top level key,
                                            // iFloor + 1.
                                            switch (xHashira[xHashira.IndexOf(beforeHashiralist[0])].iLay + 1)
                                            {
                                                case 1:
                                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(2))
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = cBukken.xStructuralReferenceLevel[2].ToString("0.00");
                                                    }
                                                    else
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = 0.ToString("0.00");
                                                    }
                                                    break;
                                                case 2:
                                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(3))
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = cBukken.xStructuralReferenceLevel[3].ToString("0.00");
                                                    }
                                                    else
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = 0.ToString("0.00");
                                                    }
                                                    break;
                                                case 3:
                                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(4))
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = cBukken.xStructuralReferenceLevel[4].ToString("0.00");
                                                    }
                                                    else
                                                    {
                                                        xHashira[xHashira.IndexOf(beforeHashiralist[0])].sJotan = 0.ToString("0.00");
                                                    }
                                                    break;
                                            }
                                            xHashira[xHashira.IndexOf(beforeHashiralist[0])].iTypeCode = 2;
                                        }
                                    }
                                    else
                                    {
                                        cHashiraInfo.pos = new V2D(xXGrid[HashiraItem.xIdx].value, xYGrid[HashiraItem.yIdx].value);
                                        // 寸法 is scaled by 10 for both section sizes, so 10.5
                                        // becomes 105.
                                        cHashiraInfo.dSunpoX = HashiraItem.寸法 * 10;
                                        cHashiraInfo.dSunpoY = HashiraItem.寸法 * 10;

                                        // 材種 is a 1-based index into ORYOKUDO.Items. When it is 0
                                        // or past the end, the floor's General12 default is used
                                        // instead; that default is also 1-based and is not
                                        // range-checked.
                                        if (jtdData.ORYOKUDO.Items.Count - 1 >= HashiraItem.材種 - 1 && HashiraItem.材種 > 0)
                                        {
                                            cHashiraInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[HashiraItem.材種 - 1]).名称;
                                        }
                                        else
                                        {
                                            switch (cHashiraInfo.iLay)
                                            {
                                                case 1:
                                                    cHashiraInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._1階柱土台の材種 - 1]).名称;
                                                    break;
                                                case 2:
                                                    cHashiraInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._2階柱土台の材種 - 1]).名称;
                                                    break;
                                                case 3:
                                                    cHashiraInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._3階柱土台の材種 - 1]).名称;
                                                    break;
                                                case 4:
                                                    cHashiraInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[jtdData.General12._4階柱土台の材種 - 1]).名称;
                                                    break;
                                            }
                                        }
                                        cHashiraInfo.strGuid = Guid.NewGuid().ToString().ToUpper();
                                        // Ordinary entries get iTypeCode 1 and shape code 1; a
                                        // later 通し柱 on the floor above can change the code to 2.
                                        cHashiraInfo.iTypeCode = 1;
                                        cHashiraInfo.iShapeCode = 1;
                                        cHashiraInfo.sTreeClass = string.Empty;

                                        // Floors 1 to 3 span level k to level k+1; floor 4 uses
                                        // level 4 for both bottom and top. A missing key gives
                                        // 0.00.
                                        switch (cHashiraInfo.iLay)
                                        {
                                            case 1:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(1))
                                                {
                                                    cHashiraInfo.sKatan = cBukken.xStructuralReferenceLevel[1].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sKatan = 0.ToString("0.00");
                                                }
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                                {
                                                    cHashiraInfo.sJotan = cBukken.xStructuralReferenceLevel[2].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sJotan = 0.ToString("0.00");
                                                }
                                                break;
                                            case 2:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(2))
                                                {
                                                    cHashiraInfo.sKatan = cBukken.xStructuralReferenceLevel[2].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sKatan = 0.ToString("0.00");
                                                }
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                                {
                                                    cHashiraInfo.sJotan = cBukken.xStructuralReferenceLevel[3].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sJotan = 0.ToString("0.00");
                                                }
                                                break;
                                            case 3:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(3))
                                                {
                                                    cHashiraInfo.sKatan = cBukken.xStructuralReferenceLevel[3].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sKatan = 0.ToString("0.00");
                                                }
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(4))
                                                {
                                                    cHashiraInfo.sJotan = cBukken.xStructuralReferenceLevel[4].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sJotan = 0.ToString("0.00");
                                                }
                                                break;
                                            case 4:
                                                if (cBukken.xStructuralReferenceLevel.Keys.Contains(4))
                                                {
                                                    cHashiraInfo.sKatan = cBukken.xStructuralReferenceLevel[4].ToString("0.00");
                                                    cHashiraInfo.sJotan = cBukken.xStructuralReferenceLevel[4].ToString("0.00");
                                                }
                                                else
                                                {
                                                    cHashiraInfo.sKatan = 0.ToString("0.00");
                                                    cHashiraInfo.sJotan = 0.ToString("0.00");
                                                }
                                                break;
                                        }
                                        cHashiraInfo.sTreeClass = cHashiraInfo.sTreeSpecies;
                                        xHashira.Add(cHashiraInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 梁の連携データ作成部
        /// </summary>
        private void CreateHariInfo()
        {
            xHari = new List<CHariImport>();
            int[] nums = { 0, 1, 2, 3, 4, 11, 12, 13 };
            for (int index = 0; index < nums.Length; index++)
            {
                int iFloor = nums[index];
                // Unlike CreateHashiraInfo, no 構造形態 filter applies: floors 0 to 4 up to 建物規模 and
                // all two-digit floors are read from arHARI.
                if (jtdData.General2.建物規模 >= iFloor || iFloor.ToString().Length != 1)
                {
                    // Items with 梁種別 8 or 32 are collected here per floor and converted after all
                    // other items of that floor, with their own size, type and species rules; 梁種別
                    // 16 is never exported.
                    Dictionary<int, List<JDT.SecHARI.Item>> xKetaDataList = new Dictionary<int, List<JDT.SecHARI.Item>>();
                    xKetaDataList.Add(8, new List<JDT.SecHARI.Item>());	//胴差し
                    xKetaDataList.Add(32, new List<JDT.SecHARI.Item>());   //付け梁
                    foreach (JDT.SecHARI Sec in jtdData.arHARI.Where(a => a.Floor == iFloor))
                    {
                        foreach (var HariItemBase in Sec.Items)
                        {
                            var HariItem = (JDT.SecHARI.Item)HariItemBase;
                            if (HariItem.梁種別 != 16)
                            {
                                if (xKetaDataList.Keys.Contains(HariItem.梁種別))
                                {
                                    var tempData = xKetaDataList[HariItem.梁種別];
                                    tempData.Add(HariItem);
                                    xKetaDataList[HariItem.梁種別] = tempData;
                                }
                                else
                                {
                                    CHariImport cHariInfo = new CHariImport();
                                    // The layer is one above the floor: floor 0 gives 1 and floor
                                    // 2 gives 3. A two-digit floor uses its second digit, so 12
                                    // gives 3. The entry's height is the level stored under that
                                    // layer key.
                                    if (iFloor.ToString().Length == 2)
                                    {
                                        cHariInfo.iLay = int.Parse(iFloor.ToString().Substring(1, 1)) + 1;
                                    }
                                    else
                                    {
                                        cHariInfo.iLay = iFloor + 1;
                                    }
                                    // For WallStat output, a zero 梁幅 or 梁せい stops the export with
                                    // an exception; for other outputs a zero size is written as an
                                    // empty string.
                                    if (outPutType == OutPutFileType.WallStat && (HariItem.梁幅 == 0 || HariItem.梁せい == 0))
                                    {
                                        throw new Exception("配置中の梁サイズ(幅、成)にAutoの設定があります。サイズを数値設定して連携してください。");
                                    }
                                    else if (HariItem.梁幅 == 0)
                                    {
                                        cHariInfo.sSunpoX = string.Empty;
                                    }
                                    else
                                    {
                                        cHariInfo.sSunpoX = HariItem.梁幅.ToString();
                                    }
                                    if (HariItem.梁せい == 0)
                                    {
                                        if (HariItem.梁幅 != 0 && outPutType == OutPutFileType.WallStat)
                                        {
                                            throw new Exception("配置中の梁サイズ(幅、成)にAutoの設定があります。サイズを数値設定して連携してください。");
                                        }
                                        cHariInfo.sSunpoY = string.Empty;
                                    }
                                    else
                                    {
                                        cHariInfo.sSunpoY = HariItem.梁せい.ToString();
                                    }
                                    // Type code: two-digit floors get 7; otherwise the code is 4,
                                    // except on the layer tied to 構造形態, which gets 2. With 構造形態 1
                                    // that layer is 1 (floor 0 items); otherwise it is 2 (floor 1
                                    // items). Example: 構造形態 1 and a floor 1 item at layer 2 give
                                    // code 4.
                                    if (iFloor.ToString().Length == 2)
                                    {
                                        cHariInfo.iTypeCode = 7;
                                    }
                                    else if (HariItem.梁種別 == 32)
                                    {
                                        cHariInfo.iTypeCode = 1;
                                    }
                                    else if (((cHariInfo.iLay != 1 && jtdData.General2.構造形態 == 1) || (cHariInfo.iLay != 2 && jtdData.General2.構造形態 != 1)))
                                    {
                                        cHariInfo.iTypeCode = 4;
                                    }
                                    else
                                    {
                                        cHariInfo.iTypeCode = 2;
                                    }
                                    // Species: 梁種別 1 or 2 and code-4 entries use their own 1-based
                                    // 材種 when it is in range, else an empty string. Code-7 entries
                                    // do so only for 梁種別 256, 272 or 288. Code-2 entries always
                                    // take the first ORYOKUDO item, so that list must not be
                                    // empty.
                                    if (HariItem.梁種別 == 1 || HariItem.梁種別 == 2)
                                    {
                                        if (jtdData.ORYOKUDO.Items.Count - 1 >= HariItem.材種 - 1 && HariItem.材種 > 0)
                                        {
                                            cHariInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[HariItem.材種 - 1]).名称;
                                        }
                                        else
                                        {
                                            cHariInfo.sTreeSpecies = string.Empty;
                                        }
                                    }
                                    else if (cHariInfo.iTypeCode == 7)
                                    {
                                        if ((HariItem.梁種別 == 256 || HariItem.梁種別 == 272 || HariItem.梁種別 == 288) && jtdData.ORYOKUDO.Items.Count - 1 >= HariItem.材種 - 1 && HariItem.材種 > 0)
                                        {
                                            cHariInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[HariItem.材種 - 1]).名称;
                                        }
                                        else
                                        {
                                            cHariInfo.sTreeSpecies = string.Empty;
                                        }
                                    }
                                    else if (cHariInfo.iTypeCode != 4)//通常梁
                                    {
                                        cHariInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[0]).名称;
                                    }
                                    else
                                    {
                                        if (jtdData.ORYOKUDO.Items.Count - 1 >= HariItem.材種 - 1 && HariItem.材種 > 0)
                                        {
                                            cHariInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[HariItem.材種 - 1]).名称;
                                        }
                                        else
                                        {
                                            cHariInfo.sTreeSpecies = string.Empty;
                                        }
                                    }
                                    //材質と高さの設定
                                    double sugehieght = 0;
                                    // Both ends share one height, the level keyed by the layer; a
                                    // missing key leaves 0.
                                    switch (cHariInfo.iLay)
                                    {
                                        case 1:
                                            if (cBukken.xStructuralReferenceLevel.ContainsKey(1))
                                            {
                                                sugehieght = cBukken.xStructuralReferenceLevel[1];
                                            }
                                            break;
                                        case 2:
                                            if (cBukken.xStructuralReferenceLevel.ContainsKey(2))
                                            {
                                                sugehieght = cBukken.xStructuralReferenceLevel[2];
                                            }
                                            break;
                                        case 3:
                                            if (cBukken.xStructuralReferenceLevel.ContainsKey(3))
                                            {
                                                sugehieght = cBukken.xStructuralReferenceLevel[3];
                                            }
                                            break;
                                        case 4:
                                            if (cBukken.xStructuralReferenceLevel.ContainsKey(4))
                                            {
                                                sugehieght = cBukken.xStructuralReferenceLevel[4];
                                            }
                                            break;
                                    }
                                    // Ends come straight from idx1 and idx2, so the direction
                                    // stored in the model is kept.
                                    cHariInfo.ps = new V3D(xXGrid[HariItem.xIdx1].value, xYGrid[HariItem.yIdx1].value, sugehieght);
                                    cHariInfo.pe = new V3D(xXGrid[HariItem.xIdx2].value, xYGrid[HariItem.yIdx2].value, sugehieght);
                                    cHariInfo.iShapeCode = 1;
                                    cHariInfo.sTreeClass = cHariInfo.sTreeSpecies;
                                    cHariInfo.strGuid = Guid.NewGuid().ToString().ToUpper();
                                    xHari.Add(cHariInfo);
                                }
                            }
                        }
                    }
                    // Converts the deferred 梁種別 8 and 32 items, so they follow every other entry
                    // of the same floor in xHari.
                    foreach (var xHariData in xKetaDataList.Keys)
                    {
                        foreach (var HariItem in xKetaDataList[xHariData])
                        {
                            CHariImport cHariInfo = new CHariImport();
                            if (iFloor.ToString().Length == 2)
                            {
                                cHariInfo.iLay = int.Parse(iFloor.ToString().Substring(1, 1)) + 1;
                            }
                            else
                            {
                                cHariInfo.iLay = iFloor + 1;
                            }
                            // Same type code chain as above; here 梁種別 32 does reach the middle
                            // test and gets code 1 unless its floor is two-digit.
                            if (iFloor.ToString().Length == 2)
                            {
                                cHariInfo.iTypeCode = 7;
                            }
                            else if (HariItem.梁種別 == 32)
                            {
                                cHariInfo.iTypeCode = 1;
                            }
                            else if (((cHariInfo.iLay != 1 && jtdData.General2.構造形態 == 1) || (cHariInfo.iLay != 2 && jtdData.General2.構造形態 != 1)))
                            {
                                cHariInfo.iTypeCode = 4;
                            }
                            else
                            {
                                cHariInfo.iTypeCode = 2;
                            }
                            // Only 梁種別 8 with zero 梁幅 stops a WallStat export here; zero sizes on
                            // 梁種別 32 are allowed.
                            if (outPutType == OutPutFileType.WallStat && HariItem.梁種別 == 8 && HariItem.梁幅 == 0)
                            {
                                throw new Exception("配置中の梁サイズ(幅、成)にAutoの設定があります。サイズを数値設定して連携してください。");
                            }
                            else if (HariItem.梁幅 == 0)
                            {
                                cHariInfo.sSunpoX = string.Empty;

                                // A code-1 entry (梁種別 32 off the two-digit floors) replaces a zero
                                // width, and further down a zero depth, with 105.
                                if (cHariInfo.iTypeCode == 1)
                                {
                                    cHariInfo.sSunpoX = "105";
                                }
                            }
                            else
                            {
                                cHariInfo.sSunpoX = HariItem.梁幅.ToString();
                            }
                            if (HariItem.梁せい == 0)
                            {
                                if (HariItem.梁幅 == 0 && HariItem.梁種別 == 8 && outPutType == OutPutFileType.WallStat)
                                {
                                    throw new Exception("配置中の梁サイズ(幅、成)にAutoの設定があります。サイズを数値設定して連携してください。");
                                }
                                cHariInfo.sSunpoY = string.Empty;
                                if (cHariInfo.iTypeCode == 1)
                                {
                                    cHariInfo.sSunpoY = "105";
                                }
                            }
                            else
                            {
                                cHariInfo.sSunpoY = HariItem.梁せい.ToString();
                            }

                            // Deferred entries never read 材種: code-7 and code-4 entries get an
                            // empty species, code-1 and code-2 entries the first ORYOKUDO item.
                            if (cHariInfo.iTypeCode == 7)
                            {
                                cHariInfo.sTreeSpecies = string.Empty;
                            }
                            else if (cHariInfo.iTypeCode != 4)//胴差し
                            {
                                cHariInfo.sTreeSpecies = ((JDT.SecORYOKUDO.Item)jtdData.ORYOKUDO.Items[0]).名称;
                            }
                            else
                            {
                                cHariInfo.sTreeSpecies = string.Empty;
                            }

                            //材質と高さの設定
                            double sugehieght = 0;
                            switch (cHariInfo.iLay)
                            {
                                case 1:
                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(1))
                                    {
                                        sugehieght = cBukken.xStructuralReferenceLevel[1];
                                    }
                                    break;
                                case 2:
                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(2))
                                    {
                                        sugehieght = cBukken.xStructuralReferenceLevel[2];
                                    }
                                    break;
                                case 3:
                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(3))
                                    {
                                        sugehieght = cBukken.xStructuralReferenceLevel[3];
                                    }
                                    break;
                                case 4:
                                    if (cBukken.xStructuralReferenceLevel.ContainsKey(4))
                                    {
                                        sugehieght = cBukken.xStructuralReferenceLevel[4];
                                    }
                                    break;
                            }
                            //始点終点特定
                            double sPointX = 0;
                            double sPointY = 0;
                            double ePointX = 0;
                            double ePointY = 0;
                            if (HariItem.梁種別 == 272)
                            {
                                if (xXGrid[HariItem.xIdx1].value <= xXGrid[HariItem.xIdx2].value)
                                {
                                    sPointX = xXGrid[HariItem.xIdx1].value;
                                    ePointX = xXGrid[HariItem.xIdx2].value;
                                }
                                else
                                {
                                    sPointX = xXGrid[HariItem.xIdx2].value;
                                    ePointX = xXGrid[HariItem.xIdx1].value;
                                }
                                if (xYGrid[HariItem.yIdx1].value <= xYGrid[HariItem.yIdx2].value)
                                {
                                    sPointY = xYGrid[HariItem.yIdx1].value;
                                    ePointY = xYGrid[HariItem.yIdx2].value;
                                }
                                else
                                {
                                    sPointY = xYGrid[HariItem.yIdx2].value;
                                    ePointY = xYGrid[HariItem.yIdx1].value;
                                }
                            }
                            else
                            {
                                sPointX = xXGrid[HariItem.xIdx1].value;
                                sPointY = xYGrid[HariItem.yIdx1].value;
                                ePointX = xXGrid[HariItem.xIdx2].value;
                                ePointY = xYGrid[HariItem.yIdx2].value;
                            }
                            cHariInfo.ps = new V3D(sPointX, sPointY, sugehieght);
                            cHariInfo.pe = new V3D(ePointX, ePointY, sugehieght);
                            cHariInfo.iShapeCode = 1;
                            cHariInfo.sTreeClass = string.Empty;
                            cHariInfo.strGuid = Guid.NewGuid().ToString().ToUpper();
                            cHariInfo.sTreeClass = cHariInfo.sTreeSpecies;
                            xHari.Add(cHariInfo);
                        }
                    }
                }
            }
        }
        #endregion

        #region 要素書込み部
        // <Item>要素書込み
        private void WriteXmlItemData(Dictionary<int, List<XmlExpItem>> xDataList)
        {
            // Writes one section. Each dictionary value is a flat list of XmlExpItem whose iLevel
            // gives the nesting depth. A level-1 item only names the section wrapper and is not
            // written in the walk below. xExistKanaList opens a wrapper name once per call even
            // when several entries carry it, and the final WriteEndElement closes it.
            List<string> xExistKanaList = new List<string>();
            int iBaseLevel = 2;  //CADIF要素のレベルより1階層下げたインデックスから記述する

            foreach (int key in xDataList.Keys)
            {
                //構造材、軸組の場合は、<item>タグを出力するため、出力データには、level1が存在しない状態となる。
                if (xDataList[key].Where(x => x.iLevel == 1).ToList().Count == 1)
                {
                    // The wrapper opens only when an entry has exactly one level-1 item; entries
                    // with none are written inside whatever element is currently open.
                    if (!xExistKanaList.Contains(xDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName))
                    {
                        xmlWriter.WriteStartElement(xDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                        xExistKanaList.Add(xDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                    }
                }
                // iBeforeLevel restarts at 0 for each entry, so the first item of an entry never
                // closes anything.
                int iBeforeLevel = 0;

                for (int i = 0; i < xDataList[key].Count; i++)
                {
                    if (xDataList[key][i].iLevel >= iBaseLevel)
                    {
                        // When the level falls below the previous item's, exactly one element is
                        // closed, however far it falls, so a drop from 4 to 2 closes a single
                        // element. Example: PAREMTS A at 2, ITEM B at 3, then PAREMTS C at 2
                        // closes A before C opens.
                        if (iBeforeLevel > xDataList[key][i].iLevel)
                        {
                            xmlWriter.WriteEndElement();
                        }

                        // XMLドキュメント書き込み
                        if (xDataList[key][i].eType == XmlExpItem.enmType.ITEM)
                        {
                            // A PAREMTS item stays open until a later level drop or an item of
                            // another type ends it.
                            if (xDataList[key][i].eKind == XmlExpItem.enmKind.PAREMTS)
                            {
                                // この段階では、子タグの書き込みなので、まだ開放しない。
                                xmlWriter.WriteStartElement(xDataList[key][i].szName);
                            }
                            else
                            {
                                // この段階では、終了タグを追加するので、この場で書き込みを終了する。
                                xmlWriter.WriteStartElement(xDataList[key][i].szName);
                                xmlWriter.WriteValue(xDataList[key][i].sValue);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if (xDataList[key][i].eType == XmlExpItem.enmType.ATTRIBUTE)
                        {
                            // Attributes attach to the element currently open, so in the list they
                            // must come before any child content; XmlWriter rejects an attribute
                            // written after content.
                            xmlWriter.WriteAttributeString(xDataList[key][i].szName, xDataList[key][i].sValue);
                        }
                        else if (xDataList[key][i].eType == XmlExpItem.enmType.VALUE)
                        {
                            xmlWriter.WriteValue(xDataList[key][i].sValue);
                        }
                        else
                        {
                            // Any item type other than ITEM, ATTRIBUTE or VALUE closes the current
                            // element explicitly.
                            xmlWriter.WriteEndElement();
                        }

                        iBeforeLevel = xDataList[key][i].iLevel;
                    }
                }
            }
            // Closes the section wrapper opened at the start of the walk.
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// <Item>要素書込み
        /// </summary>
        /// <param name="xHashiraDataList">柱の引数</param>
        /// <param name="xHariDataList">梁の引数</param>
        private void WriteXmlItemDataKouzouzaiOnly(Dictionary<int, List<XmlExpItem>> xHashiraDataList, Dictionary<int, List<XmlExpItem>> xHariDataList)
        {
            // Runs the same walk as WriteXmlItemData over the column entries and then the beam
            // entries. Because xExistKanaList is shared, a level-1 name already opened for columns
            // is not opened again for beams, so both can sit in one wrapper.
            List<string> xExistKanaList = new List<string>();
            int iBaseLevel = 2;  //CADIF要素のレベルより1階層下げたインデックスから記述する

            foreach (int key in xHashiraDataList.Keys)
            {
                if (xHashiraDataList[key].Where(x => x.iLevel == 1).ToList().Count == 1)
                {
                    if (!xExistKanaList.Contains(xHashiraDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName))
                    {
                        xmlWriter.WriteStartElement(xHashiraDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                        xExistKanaList.Add(xHashiraDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                    }
                }
                int iBeforeLevel = 0;

                for (int i = 0; i < xHashiraDataList[key].Count; i++)
                {
                    if (xHashiraDataList[key][i].iLevel >= iBaseLevel)
                    {
                        if (iBeforeLevel > xHashiraDataList[key][i].iLevel)
                        {
                            xmlWriter.WriteEndElement();
                        }

                        // XMLドキュメント書き込み
                        if (xHashiraDataList[key][i].eType == XmlExpItem.enmType.ITEM)
                        {
                            if (xHashiraDataList[key][i].eKind == XmlExpItem.enmKind.PAREMTS)
                            {
                                // この段階では、子タグの書き込みなので、まだ開放しない。
                                xmlWriter.WriteStartElement(xHashiraDataList[key][i].szName);
                            }
                            else
                            {
                                // この段階では、終了タグを追加するので、この場で書き込みを終了する。
                                xmlWriter.WriteStartElement(xHashiraDataList[key][i].szName);
                                xmlWriter.WriteValue(xHashiraDataList[key][i].sValue);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if (xHashiraDataList[key][i].eType == XmlExpItem.enmType.ATTRIBUTE)
                        {
                            xmlWriter.WriteAttributeString(xHashiraDataList[key][i].szName, xHashiraDataList[key][i].sValue);
                        }
                        else if (xHashiraDataList[key][i].eType == XmlExpItem.enmType.VALUE)
                        {
                            xmlWriter.WriteValue(xHashiraDataList[key][i].sValue);
                        }
                        else
                        {
                            xmlWriter.WriteEndElement();
                        }

                        iBeforeLevel = xHashiraDataList[key][i].iLevel;
                    }
                }
            }

            // Beam entries continue inside whatever element the column walk left open, with
            // iBeforeLevel reset for each entry.
            foreach (int key in xHariDataList.Keys)
            {
                if (xHariDataList[key].Where(x => x.iLevel == 1).ToList().Count == 1)
                {
                    if (!xExistKanaList.Contains(xHariDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName))
                    {
                        xmlWriter.WriteStartElement(xHariDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                        xExistKanaList.Add(xHariDataList[key].Where(x => x.iLevel == 1).ToList()[0].szName);
                    }
                }
                int iBeforeLevel = 0;

                for (int i = 0; i < xHariDataList[key].Count; i++)
                {
                    if (xHariDataList[key][i].iLevel >= iBaseLevel)
                    {
                        if (iBeforeLevel > xHariDataList[key][i].iLevel)
                        {
                            xmlWriter.WriteEndElement();
                        }

                        // XMLドキュメント書き込み
                        if (xHariDataList[key][i].eType == XmlExpItem.enmType.ITEM)
                        {
                            if (xHariDataList[key][i].eKind == XmlExpItem.enmKind.PAREMTS)
                            {
                                // この段階では、子タグの書き込みなので、まだ開放しない。
                                xmlWriter.WriteStartElement(xHariDataList[key][i].szName);
                            }
                            else
                            {
                                // この段階では、終了タグを追加するので、この場で書き込みを終了する。
                                xmlWriter.WriteStartElement(xHariDataList[key][i].szName);
                                xmlWriter.WriteValue(xHariDataList[key][i].sValue);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if (xHariDataList[key][i].eType == XmlExpItem.enmType.ATTRIBUTE)
                        {
                            xmlWriter.WriteAttributeString(xHariDataList[key][i].szName, xHariDataList[key][i].sValue);
                        }
                        else if (xHariDataList[key][i].eType == XmlExpItem.enmType.VALUE)
                        {
                            xmlWriter.WriteValue(xHariDataList[key][i].sValue);
                        }
                        else
                        {
                            xmlWriter.WriteEndElement();
                        }

                        iBeforeLevel = xHariDataList[key][i].iLevel;
                    }
                }
            }
            // One close ends the shared wrapper for both lists.
            xmlWriter.WriteEndElement();
        }
        #endregion

        #region 連携ファイルのJTDファイルへの出力
        /// <summary>
        /// 連携ファイルの保有しているJTD出力用情報を出力する
        /// </summary>
        public void WriteJDTFileData(JDT.JDTFile jdtFile, string strFileName)
        {
            // Writes the given model to strFileName through CedxmJDTWrite; it uses only its
            // arguments, not the state built by CreateOutPutDataList.
            CedxmJDTWrite cedxmJDTWrite = new CedxmJDTWrite(jdtFile);
            cedxmJDTWrite.WriteJDTFileData(strFileName);
        }

        #endregion
    }
}
