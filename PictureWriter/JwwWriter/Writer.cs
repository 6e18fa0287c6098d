/*
 * Builds a binary drawing file with a .jww extension from lists of drawing objects. The Writer
 * instance is itself the file header: the constructor fills every header field with defaults
 * through InitHead, and Write serialises those fields before the object data. Each list is grouped
 * by the type of its first element. The first list of a type gets a class header and claims an
 * index from a running counter. Later objects of that type refer back to this index, so header
 * fields must be set before Write is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PictureWriter.JwwWriter.JwwClasses;

namespace PictureWriter.JwwWriter
{
    /// <summary>
    /// The class inherits the header fields it writes, so passing this to the generic Write
    /// serialises the instance itself as the header. Create one Writer per output file: Write reads
    /// but never resets the header fields, while the per-type class indices are locals, so each
    /// call starts fresh.
    /// </summary>
    internal class Writer : JwdHeader
    {
        /// <summary>
        /// Written into every class header by WriteDataHeader. It holds the same value that
        /// InitHead stores in m_JwwVer.
        /// </summary>
        private const int JW_DATA_VERSION = 700;
        private const int SXCOL_EXT = 100;
        /// <summary>
        /// Fills the header with defaults at construction, so a caller may change individual fields
        /// afterwards and still get a complete header when Write runs.
        /// </summary>
        internal Writer()
        {
            InitHead();
        }
        /// <summary>
        /// Writes the header, a 2-byte object count, every object in data and a closing marker,
        /// then returns the full file path. Each inner list must be non-empty, because its first
        /// element selects how the whole list is written. A list whose first element is none of the
        /// four handled types is skipped and writes no bytes, although it still adds to the count.
        /// </summary>
        internal string Write(List<List<object>> data, string path, string fileName)
        {
            // Running object index. Each class header and each object written increments it, and a
            // type's reference value is the counter right after its header. Example: a first list
            // of 3 line objects gives a header index of 0x8001 and leaves the counter at 0x8004; a
            // following text list then gets 0x8005.
            ushort dataIndex = 0x8000;
            // Zero in sen, moji, enko or ten means no class header has been written yet for that
            // type. A non-zero value is the index that later objects of the type write as their
            // back-reference.
            ushort sen = 0;
            ushort moji = 0;
            ushort enko = 0;
            ushort ten = 0;
            // FileMode.Create below replaces any existing file at this path.
            string jwwFilePath = Path.Combine(path, fileName + ".jww");
            try
            {
                // The using block closes the file stream on both success and failure.
                using (Stream fs = new FileStream(jwwFilePath, FileMode.Create, FileAccess.Write))
                {
                    BinaryWriter writer = new BinaryWriter(fs);
                    // The header goes first. Its bytes are whatever byte[] values the base class
                    // yields, taken in enumeration order.
                    Write(writer, this);
                    // Counts objects across all lists, including lists of unhandled types, but not
                    // class headers. The cast to ushort keeps only the low 16 bits, so a total
                    // above 65535 wraps around.
                    writer.Write(Common.GetBytes((ushort)data.Sum(dat => dat.Count)), 0, 2);

                    // Lists are written in the order given. Each element of a list is cast to the
                    // type of the list's first element, so a list should hold one type only.
                    foreach (List<object> items in data)
                    {
                        // The four branches below differ only in the type tested, the class name
                        // written and the index variable they use.
                        if (items[0] is CDataSen)
                        {
                            // Only the first list of this type in the whole call writes the class
                            // header.
                            if(sen == 0)
                            {
                                WriteDataHeader(writer, items, "CDataSen");
                                dataIndex++;
                                sen = dataIndex;
                            }
                            else
                            {
                                // A later list of this type starts with the 2-byte reference to
                                // the class header already in the file, in place of a second
                                // header.
                                writer.Write(Common.GetBytes(sen), 0, 2);
                            }
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (i > 0)
                                {
                                    // After the first element of the list, each further element is
                                    // preceded by the 2-byte index of its class header rather than
                                    // a fresh header. The first element follows the header
                                    // directly, or the reference above if the header was written
                                    // earlier.
                                    writer.Write(Common.GetBytes(sen), 0, 2);
                                }
                                // Each object's bytes come from its own key/value enumeration
                                // through the generic Write, on a writer over the same file
                                // stream.
                                Write(new BinaryWriter(fs), items[i] as CDataSen);
                                // Objects also take an index, so a class header written later gets
                                // a number that counts every earlier object.
                                dataIndex++;
                            }
                        }
                        else if (items[0] is CDataMoji)
                        {
                            // Same scheme as the line branch, for text objects under the class
                            // name CDataMoji.
                            if(moji == 0)
                            {
                                WriteDataHeader(writer, items, "CDataMoji");
                                dataIndex++;
                                moji = dataIndex;
                            }
                            else
                            {
                                writer.Write(Common.GetBytes(moji), 0, 2);
                            }
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (i > 0)
                                {
                                    writer.Write(Common.GetBytes(moji), 0, 2);
                                }
                                Write(new BinaryWriter(fs), items[i] as CDataMoji);
                                dataIndex++;
                            }
                        }
                        else if (items[0] is CDataEnko)
                        {
                            // Same scheme for CDataEnko objects, with its own index held in enko.
                            if(enko == 0)
                            {
                                WriteDataHeader(writer, items, "CDataEnko");
                                dataIndex++;
                                enko = dataIndex;
                            }
                            else
                            {
                                writer.Write(Common.GetBytes(enko), 0, 2);
                            }
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (i > 0)
                                {
                                    writer.Write(Common.GetBytes(enko), 0, 2);
                                }
                                Write(new BinaryWriter(fs), items[i] as CDataEnko);
                                dataIndex++;
                            }
                        }
                        else if (items[0] is CDataTen)
                        {
                            // Same scheme for CDataTen objects, with its own index held in ten.
                            if (ten == 0)
                            {
                                WriteDataHeader(writer, items, "CDataTen");
                                dataIndex++;
                                ten = dataIndex;
                            }
                            else
                            {
                                writer.Write(Common.GetBytes(ten), 0, 2);
                            }
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (i > 0)
                                {
                                    writer.Write(Common.GetBytes(ten), 0, 2);
                                }
                                Write(new BinaryWriter(fs), items[i] as CDataTen);
                                dataIndex++;
                            }
                        }
                    }

                    // A 2-byte zero followed by a 4-byte zero end the data after the last object.
                    writer.Write(Common.GetBytes((ushort)0), 0, 2);
                    writer.Write(Common.GetBytes(0U), 0, 4);
                }
            }
            catch(Exception ex)
            {
                // Shows the exception message in a dialog, then rethrows. The caller still sees
                // the failure, and no path is returned.
                MessageBox.Show($"図書出力に失敗しました。:" + ex.Message);
                throw ex;
            }
            // Reached only when everything was written without an exception.
            return jwwFilePath;
        }
        /// <summary>
        /// Writes a class header: a 0xFFFF marker, the data version, the name length and the name
        /// bytes.
        /// </summary>
        internal void WriteDataHeader(BinaryWriter writer, List<object> items, string itemName)
        {
            // The 0xFFFF marker is what separates a new class header from a 2-byte back-reference.
            // References start at 0x8001 and stay below this value unless the counter reaches
            // 0xFFFF.
            writer.Write(Common.GetBytes((ushort)0xFFFF), 0, 2);
            writer.Write(Common.GetBytes((ushort)JW_DATA_VERSION), 0, 2);
            // The length is a character count. It equals the byte count for the ASCII class names
            // passed by Write.
            writer.Write(Common.GetBytes((ushort)itemName.Length), 0, 2);
            // The name is passed through Common.GetBytes with its own length and a space as the
            // padding character, and exactly that many bytes are written.
            writer.Write(Common.GetBytes(itemName, itemName.Length, ' '), 0, itemName.Length);
        }
        /// <summary>
        /// Serialises any JwdBaseControl by writing each value's bytes in the order the control
        /// enumerates them. Every value must already be a byte[], because the 'as' cast gives null
        /// for anything else and its Length then throws. This method adds no framing or length
        /// fields of its own.
        /// </summary>
        internal void Write<T>(BinaryWriter writer, JwdBaseControl<T> data)
        {
            // The field order in the file is purely the enumeration order of the control.
            foreach (KeyValuePair<string, object> d in data)
            {
                var bytes = d.Value as byte[];
                writer.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Assigns default values to every header field the Writer sets before writing. Arrays are
        /// filled only at the indices listed here; other positions keep whatever the base class
        /// gave them.
        /// </summary>
        internal void InitHead()
        {
            // This is the first header field set here. It holds the same 700 as JW_DATA_VERSION.
            this.JwwFileDCL = "JwwData.";
            this.m_JwwVer = 700;
            this.m_strMemo = "";
            this.m_nZumen = 3;
            this.m_nWriteGLay = 0;
            // Fills the 16 entries of each per-group array and the 16x16 m_aanLay and
            // m_aanLayProtect grids. Entry 0 gets 3 and every other entry gets 2, with all protect
            // values set to 0.
            for (int i = 0; i < 16; i++)
            {
                if (i == 0)
                {
                    this.m_anGLay[i] = 3;
                }
                else
                {
                    this.m_anGLay[i] = 2;
                }
                this.m_anWriteLay[i] = 0;
                this.m_adScale[i] = 100.0;
                this.m_anGLayProtect[i] = 0;
                for (int k = 0; k < 16; k++)
                {
                    if (k == 0)
                    {
                        this.m_aanLay[i, k] = 3;
                        this.m_aanLayProtect[i, k] = 0;
                    }
                    else
                    {
                        this.m_aanLay[i, k] = 2;
                        this.m_aanLayProtect[i, k] = 0;
                    }
                }
            }
            // Fixed default values for the m_lnSunpou fields, copied into the header as they
            // stand.
            this.m_lnSunpou1 = 2002111U;
            this.m_lnSunpou2 = 5U;
            this.m_lnSunpou3 = 50150030U;
            this.m_lnSunpou4 = 11000000U;
            this.m_lnSunpou5 = 4100U;
            this.m_nMaxDrawWid = 100;
            this.m_DPPrtGentenX = 0.0;
            this.m_DPPrtGentenY = 0.0;
            this.m_dPrtBairitsu = 1.0;
            this.m_nPrtSet = 0;
            this.m_nMemoriMode = 0;
            this.m_dMemoriHyoujiMin = 15.0;
            this.m_dMemoriX = 5.0;
            this.m_dMemoriY = 5.0;
            this.m_DpMemoriKijunTenX = 0.0;
            this.m_DpMemoriKijunTenY = 0.0;
            // All 16x16 names in m_aStrLayName and all 16 names in m_aStrGLayName start empty.
            for (int l = 0; l <= 15; l++)
            {
                for (int m = 0; m <= 15; m++)
                {
                    this.m_aStrLayName[l, m] = "";
                }
            }
            for (int n = 0; n <= 15; n++)
            {
                this.m_aStrGLayName[n] = "";
            }
            this.m_dKageLevel = 1.5;
            this.m_dKageIdo = 36.0;
            this.m_nKage9_15JiFlg = 0;
            this.m_dKabeKageLevel = 0.0;
            this.m_dTenkuuZuLevel = 0.0;
            this.m_dTenkuuZuEnkoR = 25.0;
            this.m_nMMTani3D = 0;
            this.m_dBairitsu = 1.0;
            this.m_DPGentenX = 0.0;
            this.m_DPGentenY = 0.0;
            this.m_dHanniBairitsu = 1.0;
            this.m_DPHanniGentenX = 0.0;
            this.m_DPHanniGentenY = 0.0;
            // Only indices 1 to 8 are set; index 0 of the zoom-jump arrays is left as allocated.
            // Every m_nZoomJumpGLay entry gets uint.MaxValue.
            for (int i2 = 1; i2 <= 8; i2++)
            {
                this.m_dZoomJumpBairitsu[i2] = 1.0;
                this.m_DPZoomJumpGentenX[i2] = 0.0;
                this.m_DPZoomJumpGentenY[i2] = 0.0;
                this.m_nZoomJumpGLay[i2] = uint.MaxValue;
            }
            this.m_dMojiBG = 1.0;
            this.m_nMojiBG = 1;
            // Ten ascending values, from 100 to 500 in steps of 100, then from 1000 to 5000 in
            // steps of 1000.
            this.m_adFukusenSuuchi[0] = 100.0;
            this.m_adFukusenSuuchi[1] = 200.0;
            this.m_adFukusenSuuchi[2] = 300.0;
            this.m_adFukusenSuuchi[3] = 400.0;
            this.m_adFukusenSuuchi[4] = 500.0;
            this.m_adFukusenSuuchi[5] = 1000.0;
            this.m_adFukusenSuuchi[6] = 2000.0;
            this.m_adFukusenSuuchi[7] = 3000.0;
            this.m_adFukusenSuuchi[8] = 4000.0;
            this.m_adFukusenSuuchi[9] = 5000.0;
            this.m_dRyoygawaFukusenTomeDe = 0.0;
            // Screen pen colours for indices 0 to 9. They differ from the print colours set
            // further down for the same indices.
            this.m_aPenColor[0] = 0U;
            this.m_aPenColor[1] = 16776960U;
            this.m_aPenColor[2] = 16777215U;
            this.m_aPenColor[3] = 65280U;
            this.m_aPenColor[4] = 65535U;
            this.m_aPenColor[5] = 12583104U;
            this.m_aPenColor[6] = 16719904U;
            this.m_aPenColor[7] = 8421376U;
            this.m_aPenColor[8] = 160U;
            this.m_aPenColor[9] = 8421504U;
            // Screen pen widths 0 to 9 are all 1.
            for (int i3 = 0; i3 <= 9; i3++)
            {
                this.m_anPenWidth[i3] = 1;
            }
            // Print settings for pens 0 to 9: colour, width and m_adPrtTenHankei are set per
            // index. Index 9 gets width 1 in place of 9.
            this.m_aPrtPenColor[0] = 16777215U;
            this.m_anPrtPenWidth[0] = 1;
            this.m_adPrtTenHankei[0] = 0.1;
            this.m_aPrtPenColor[1] = 16776960U;
            this.m_anPrtPenWidth[1] = 1;
            this.m_adPrtTenHankei[1] = 0.2;
            this.m_aPrtPenColor[2] = 0U;
            this.m_anPrtPenWidth[2] = 2;
            this.m_adPrtTenHankei[2] = 0.3;
            this.m_aPrtPenColor[3] = 65280U;
            this.m_anPrtPenWidth[3] = 3;
            this.m_adPrtTenHankei[3] = 0.4;
            this.m_aPrtPenColor[4] = 65535U;
            this.m_anPrtPenWidth[4] = 4;
            this.m_adPrtTenHankei[4] = 0.5;
            this.m_aPrtPenColor[5] = 16711935U;
            this.m_anPrtPenWidth[5] = 5;
            this.m_adPrtTenHankei[5] = 0.5;
            this.m_aPrtPenColor[6] = 16711680U;
            this.m_anPrtPenWidth[6] = 6;
            this.m_adPrtTenHankei[6] = 0.5;
            this.m_aPrtPenColor[7] = 8421376U;
            this.m_anPrtPenWidth[7] = 7;
            this.m_adPrtTenHankei[7] = 0.5;
            this.m_aPrtPenColor[8] = 255U;
            this.m_anPrtPenWidth[8] = 8;
            this.m_adPrtTenHankei[8] = 0.5;
            this.m_aPrtPenColor[9] = 12632256U;
            this.m_anPrtPenWidth[9] = 1;
            this.m_adPrtTenHankei[9] = 0.1;
            // Line types 2 to 9 pair an m_alLType value with a unit count in
            // m_anTokushuSenUintDot, which is 4, 8, 16 or 32 here.
            this.m_alLType[2] = 2576980377U;
            this.m_anTokushuSenUintDot[2] = 4;
            this.m_alLType[3] = 3284386755U;
            this.m_anTokushuSenUintDot[3] = 8;
            this.m_alLType[4] = 3890735079U;
            this.m_anTokushuSenUintDot[4] = 8;
            this.m_alLType[5] = 4188010911U;
            this.m_anTokushuSenUintDot[5] = 16;
            this.m_alLType[6] = 4294549503U;
            this.m_anTokushuSenUintDot[6] = 32;
            this.m_alLType[7] = 4065325647U;
            this.m_anTokushuSenUintDot[7] = 16;
            this.m_alLType[8] = 4294070271U;
            this.m_anTokushuSenUintDot[8] = 32;
            this.m_alLType[9] = 572662306U;
            this.m_anTokushuSenUintDot[9] = 4;
            // Screen pitch 1 and print pitch 10 for every line type from 2 to 9.
            for (int i4 = 2; i4 <= 9; i4++)
            {
                this.m_anTokushuSenPich[i4] = 1;
                this.m_anPrtTokushuSenPich[i4] = 10;
            }
            // Indices 11 to 15 share one m_alLType value and differ only in the m_anRandSenWide
            // and pitch values. Screen pitch rises from 3 to 7 and print pitch from 5 to 25.
            this.m_alLType[11] = 3434263338U;
            this.m_anRandSenWide[11] = 1;
            this.m_anTokushuSenPich[11] = 3;
            this.m_anPrtRandSenWide[11] = 1;
            this.m_anPrtTokushuSenPich[11] = 5;
            this.m_alLType[12] = 3434263338U;
            this.m_anRandSenWide[12] = 1;
            this.m_anTokushuSenPich[12] = 4;
            this.m_anPrtRandSenWide[12] = 1;
            this.m_anPrtTokushuSenPich[12] = 10;
            this.m_alLType[13] = 3434263338U;
            this.m_anRandSenWide[13] = 2;
            this.m_anTokushuSenPich[13] = 5;
            this.m_anPrtRandSenWide[13] = 2;
            this.m_anPrtTokushuSenPich[13] = 15;
            this.m_alLType[14] = 3434263338U;
            this.m_anRandSenWide[14] = 2;
            this.m_anTokushuSenPich[14] = 6;
            this.m_anPrtRandSenWide[14] = 2;
            this.m_anPrtTokushuSenPich[14] = 20;
            this.m_alLType[15] = 3434263338U;
            this.m_anRandSenWide[15] = 2;
            this.m_anTokushuSenPich[15] = 7;
            this.m_anPrtRandSenWide[15] = 2;
            this.m_anPrtTokushuSenPich[15] = 25;
            // Indices 16 to 19 all use 32 units with screen pitch 2 or 4 and print pitch 20 or 40.
            // Indices 16 and 6, and 17 and 8, share an m_alLType value.
            this.m_alLType[16] = 4294549503U;
            this.m_anTokushuSenUintDot[16] = 32;
            this.m_anTokushuSenPich[16] = 2;
            this.m_anPrtTokushuSenPich[16] = 20;
            this.m_alLType[17] = 4294070271U;
            this.m_anTokushuSenUintDot[17] = 32;
            this.m_anTokushuSenPich[17] = 2;
            this.m_anPrtTokushuSenPich[17] = 20;
            this.m_alLType[18] = 4294868991U;
            this.m_anTokushuSenUintDot[18] = 32;
            this.m_anTokushuSenPich[18] = 2;
            this.m_anPrtTokushuSenPich[18] = 20;
            this.m_alLType[19] = 4294868991U;
            this.m_anTokushuSenUintDot[19] = 32;
            this.m_anTokushuSenPich[19] = 4;
            this.m_anPrtTokushuSenPich[19] = 40;
            this.m_nDrawGamenTen = 0;
            this.m_nDrawPrtTen = 0;
            this.m_nBitMapFirstDraw = 1;
            this.m_nGyakuDraw = 0;
            this.m_nGyakuSearch = 0;
            this.m_nColorPrint = 0;
            this.m_nLayJunPrint = 1;
            this.m_nColJunPrint = 1;
            this.m_nPrtRenzoku = 0;
            this.m_nPrtKyoutsuuGray = 0;
            this.m_nPrtDispOnlyNonDraw = 10;
            this.m_lnDrawTime = 27U;
            this.m_nEyeInit = 0;
            // These three m_dEye_H_Ichi fields get the same fixed value, copied as it stands.
            this.m_dEye_H_Ichi_1 = 4294962796U;
            this.m_dEye_H_Ichi_2 = 4294962796U;
            this.m_dEye_H_Ichi_3 = 4294962796U;
            this.m_dEye_Z_Ichi_1 = 2000.0;
            this.m_dEye_Y_Ichi_1 = 1000000.0;
            this.m_dEye_Z_Ichi_2 = 1000000.0;
            this.m_dEye_Y_Ichi_2 = 1000000.0;
            this.m_dEye_V_Ichi_3 = 35.2643896827547;
            this.m_dSenNagasaSnpou = 0.0;
            this.m_dBoxSunpouX = 0.0;
            this.m_dBoxSunpouY = 0.0;
            this.m_dEnHankeiSnpou = 0.0;
            this.m_nSolidNinniColor = 0;
            this.m_SolidColor = 8421504U;
            // Colours for pens 100 to 116. The print loop below assigns the same values to
            // m_aPrtPenColor at the same indices, so the screen and print tables match from 100
            // upwards.
            this.m_aPenColor[100] = 0U;
            this.m_aPenColor[101] = 0U;
            this.m_aPenColor[102] = 255U;
            this.m_aPenColor[103] = 65280U;
            this.m_aPenColor[104] = 16711680U;
            this.m_aPenColor[105] = 65535U;
            this.m_aPenColor[106] = 16711935U;
            this.m_aPenColor[107] = 16776960U;
            this.m_aPenColor[108] = 16777215U;
            this.m_aPenColor[109] = 8388800U;
            this.m_aPenColor[110] = 4227264U;
            this.m_aPenColor[111] = 33023U;
            this.m_aPenColor[112] = 8437888U;
            this.m_aPenColor[113] = 16744448U;
            this.m_aPenColor[114] = 16728192U;
            this.m_aPenColor[115] = 12632256U;
            this.m_aPenColor[116] = 8421504U;
            // Pens 117 to 132 get one shared colour, and 133 to 356 get 0. The same ranges get the
            // same values in the print table.
            for (int i5 = 117; i5 <= 132; i5++)
            {
                this.m_aPenColor[i5] = 12632256U;
            }
            for (int i6 = 133; i6 <= 356; i6++)
            {
                this.m_aPenColor[i6] = 0U;
            }
            // Widths for pens 100 to 356 (i7 plus 100) are all 18. Indices 10 to 99 of
            // m_anPenWidth are not touched.
            for (int i7 = 0; i7 <= 256; i7++)
            {
                int num = i7 + 100;
                this.m_anPenWidth[num] = 18;
            }
            // Print width 18 and m_adPrtTenHankei 0.18 for pens 100 to 132. The i10 loop below
            // covers 133 to 356 with the same values.
            for (int i8 = 100; i8 <= 132; i8++)
            {
                this.m_anPrtPenWidth[i8] = 18;
                this.m_adPrtTenHankei[i8] = 0.18;
            }
            // Name index i pairs with print colour index i plus 100. Names 1 to 16 label colours
            // 101 to 116, and name 0 is empty while colour 100 is 0.
            this.m_astrUDColorName[0] = "";
            this.m_aPrtPenColor[100] = 0U;
            this.m_astrUDColorName[1] = "black";
            this.m_aPrtPenColor[101] = 0U;
            this.m_astrUDColorName[2] = "red";
            this.m_aPrtPenColor[102] = 255U;
            this.m_astrUDColorName[3] = "green";
            this.m_aPrtPenColor[103] = 65280U;
            this.m_astrUDColorName[4] = "blue";
            this.m_aPrtPenColor[104] = 16711680U;
            this.m_astrUDColorName[5] = "yellow";
            this.m_aPrtPenColor[105] = 65535U;
            this.m_astrUDColorName[6] = "magenta";
            this.m_aPrtPenColor[106] = 16711935U;
            this.m_astrUDColorName[7] = "cyan";
            this.m_aPrtPenColor[107] = 16776960U;
            this.m_astrUDColorName[8] = "white";
            this.m_aPrtPenColor[108] = 16777215U;
            this.m_astrUDColorName[9] = "deeppink";
            this.m_aPrtPenColor[109] = 8388800U;
            this.m_astrUDColorName[10] = "brown";
            this.m_aPrtPenColor[110] = 4227264U;
            this.m_astrUDColorName[11] = "orange";
            this.m_aPrtPenColor[111] = 33023U;
            this.m_astrUDColorName[12] = "lightgreen";
            this.m_aPrtPenColor[112] = 8437888U;
            this.m_astrUDColorName[13] = "lightblue";
            this.m_aPrtPenColor[113] = 16744448U;
            this.m_astrUDColorName[14] = "lavender";
            this.m_aPrtPenColor[114] = 16728192U;
            this.m_astrUDColorName[15] = "lightgray";
            this.m_aPrtPenColor[115] = 12632256U;
            this.m_astrUDColorName[16] = "darkgray";
            this.m_aPrtPenColor[116] = 8421504U;
            // Names 17 to 32 are empty, and their print colours 117 to 132 match the screen
            // colours set above.
            for (int i9 = 17; i9 <= 32; i9++)
            {
                this.m_astrUDColorName[i9] = "";
                int num = i9 + 100;
                this.m_aPrtPenColor[num] = 12632256U;
            }
            // Covers the rest of the table, names 33 to 256 and print pens 133 to 356. Together
            // with the lines above, every name index from 0 to 256 is set.
            for (int i10 = 33; i10 <= 256; i10++)
            {
                this.m_astrUDColorName[i10] = "";
                int num = i10 + 100;
                this.m_aPrtPenColor[num] = 0U;
                this.m_anPrtPenWidth[num] = 18;
                this.m_adPrtTenHankei[num] = 0.18;
            }
            // Line type 30 has every value zeroed, including both pitches.
            this.m_alLType[30] = 0U;
            this.m_anTokushuSenUintDot[30] = 0U;
            this.m_anTokushuSenPich[30] = 0U;
            this.m_anPrtTokushuSenPich[30] = 0U;
            // Screen pitch 1 for all of 31 to 62. Print pitch 10 is set in bulk only for 46 to 62,
            // because 31 to 45 each get their own print pitch just below.
            for (int i11 = 31; i11 <= 62; i11++)
            {
                this.m_anTokushuSenPich[i11] = 1U;
            }
            for (int i12 = 46; i12 <= 62; i12++)
            {
                this.m_anPrtTokushuSenPich[i12] = 10U;
            }
            // Line types 31 to 45 each set the m_alLType value, the unit count (8, 16 or 32) and
            // their own print pitch.
            this.m_alLType[31] = uint.MaxValue;
            this.m_anTokushuSenUintDot[31] = 32U;
            this.m_anPrtTokushuSenPich[31] = 10U;
            this.m_alLType[32] = 4265606719U;
            this.m_anTokushuSenUintDot[32] = 16U;
            this.m_anPrtTokushuSenPich[32] = 15U;
            this.m_alLType[33] = 4027576335U;
            this.m_anTokushuSenUintDot[33] = 16U;
            this.m_anPrtTokushuSenPich[33] = 24U;
            this.m_alLType[34] = 4294688767U;
            this.m_anTokushuSenUintDot[34] = 32U;
            this.m_anPrtTokushuSenPich[34] = 15U;
            this.m_alLType[35] = 4293849087U;
            this.m_anTokushuSenUintDot[35] = 32U;
            this.m_anPrtTokushuSenPich[35] = 17U;
            this.m_alLType[36] = 4290493439U;
            this.m_anTokushuSenUintDot[36] = 32U;
            this.m_anPrtTokushuSenPich[36] = 19U;
            this.m_alLType[37] = 269488144U;
            this.m_anTokushuSenUintDot[37] = 8U;
            this.m_anPrtTokushuSenPich[37] = 7U;
            this.m_alLType[38] = 4294819839U;
            this.m_anTokushuSenUintDot[38] = 32U;
            this.m_anPrtTokushuSenPich[38] = 19U;
            this.m_alLType[39] = 4294369279U;
            this.m_anTokushuSenUintDot[39] = 32U;
            this.m_anPrtTokushuSenPich[39] = 24U;
            this.m_alLType[40] = 4292903935U;
            this.m_anTokushuSenUintDot[40] = 32U;
            this.m_anPrtTokushuSenPich[40] = 9U;
            this.m_alLType[41] = 4236243231U;
            this.m_anTokushuSenUintDot[41] = 32U;
            this.m_anPrtTokushuSenPich[41] = 17U;
            this.m_alLType[42] = 4286849535U;
            this.m_anTokushuSenUintDot[42] = 32U;
            this.m_anPrtTokushuSenPich[42] = 11U;
            this.m_alLType[43] = 4177496207U;
            this.m_anTokushuSenUintDot[43] = 32U;
            this.m_anPrtTokushuSenPich[43] = 19U;
            this.m_alLType[44] = 4262495295U;
            this.m_anTokushuSenUintDot[44] = 32U;
            this.m_anPrtTokushuSenPich[44] = 13U;
            this.m_alLType[45] = 4194247839U;
            this.m_anTokushuSenUintDot[45] = 32U;
            this.m_anPrtTokushuSenPich[45] = 20U;
            // Index 46 keeps uint.MaxValue because the zeroing loop below starts at 47. Indices 46
            // to 62 still get unit counts, even where the m_alLType value is 0.
            this.m_alLType[46] = uint.MaxValue;
            this.m_anTokushuSenUintDot[46] = 32U;
            this.m_anTokushuSenUintDot[47] = 32U;
            this.m_anTokushuSenUintDot[48] = 16U;
            this.m_anTokushuSenUintDot[49] = 16U;
            this.m_anTokushuSenUintDot[50] = 32U;
            this.m_anTokushuSenUintDot[51] = 32U;
            this.m_anTokushuSenUintDot[52] = 32U;
            this.m_anTokushuSenUintDot[53] = 8U;
            // Unit count 32 for 54 to 62, after the individual values for 46 to 53.
            for (int i13 = 54; i13 <= 62; i13++)
            {
                this.m_anTokushuSenUintDot[i13] = 32U;
            }
            // m_alLType is cleared for 47 to 62. This runs after the unit counts and pitches for
            // the same indices, which stay as set.
            for (int i14 = 47; i14 <= 62; i14++)
            {
                this.m_alLType[i14] = 0U;
            }
            // Named line types 0 to 32 each have a name, a segment count and ten pitch slots
            // indexed 1 to 10; slot 0 is never written. The count always equals the number of
            // leading non-zero slots, and every slot past it is 0.0. For example, index 4 has 4
            // segments: 12, 1.5, 0.25 and 1.5, with slots 5 to 10 at 0.
            this.m_astrUDLTypeName[0] = "";
            this.m_anUDLTypeSegment[0] = 0U;
            for (int i15 = 1; i15 <= 10; i15++)
            {
                this.m_aadUDLTypePitch[0, i15] = 0.0;
            }
            this.m_astrUDLTypeName[1] = "continuous";
            this.m_anUDLTypeSegment[1] = 0U;
            for (int i16 = 1; i16 <= 10; i16++)
            {
                this.m_aadUDLTypePitch[1, i16] = 0.0;
            }
            // Two-segment patterns, such as 6 and 1.5 here and 6 and 6 for index 3, fill only
            // slots 1 and 2.
            this.m_astrUDLTypeName[2] = "dashed";
            this.m_anUDLTypeSegment[2] = 2U;
            this.m_aadUDLTypePitch[2, 1] = 6.0;
            this.m_aadUDLTypePitch[2, 2] = 1.5;
            for (int i17 = 3; i17 <= 10; i17++)
            {
                this.m_aadUDLTypePitch[2, i17] = 0.0;
            }
            this.m_astrUDLTypeName[3] = "dashed spaced";
            this.m_anUDLTypeSegment[3] = 2U;
            this.m_aadUDLTypePitch[3, 1] = 6.0;
            this.m_aadUDLTypePitch[3, 2] = 6.0;
            for (int i18 = 3; i18 <= 10; i18++)
            {
                this.m_aadUDLTypePitch[3, i18] = 0.0;
            }
            this.m_astrUDLTypeName[4] = "long dashed dotted";
            this.m_anUDLTypeSegment[4] = 4U;
            this.m_aadUDLTypePitch[4, 1] = 12.0;
            this.m_aadUDLTypePitch[4, 2] = 1.5;
            this.m_aadUDLTypePitch[4, 3] = 0.25;
            this.m_aadUDLTypePitch[4, 4] = 1.5;
            for (int i19 = 5; i19 <= 10; i19++)
            {
                this.m_aadUDLTypePitch[4, i19] = 0.0;
            }
            this.m_astrUDLTypeName[5] = "long dashed double-dotted";
            this.m_anUDLTypeSegment[5] = 6U;
            this.m_aadUDLTypePitch[5, 1] = 12.0;
            this.m_aadUDLTypePitch[5, 2] = 1.5;
            this.m_aadUDLTypePitch[5, 3] = 0.25;
            this.m_aadUDLTypePitch[5, 4] = 1.5;
            this.m_aadUDLTypePitch[5, 5] = 0.25;
            this.m_aadUDLTypePitch[5, 6] = 1.5;
            this.m_aadUDLTypePitch[5, 7] = 0.0;
            this.m_aadUDLTypePitch[5, 8] = 0.0;
            this.m_aadUDLTypePitch[5, 9] = 0.0;
            this.m_aadUDLTypePitch[5, 10] = 0.0;
            // Eight segments here, and index 15 uses all ten slots. Ten is the most a pattern can
            // hold, because the slots run from 1 to 10.
            this.m_astrUDLTypeName[6] = "long dashed triplicate-dotted";
            this.m_anUDLTypeSegment[6] = 8U;
            this.m_aadUDLTypePitch[6, 1] = 12.0;
            this.m_aadUDLTypePitch[6, 2] = 1.5;
            this.m_aadUDLTypePitch[6, 3] = 0.25;
            this.m_aadUDLTypePitch[6, 4] = 1.5;
            this.m_aadUDLTypePitch[6, 5] = 0.25;
            this.m_aadUDLTypePitch[6, 6] = 1.5;
            this.m_aadUDLTypePitch[6, 7] = 0.25;
            this.m_aadUDLTypePitch[6, 8] = 1.5;
            this.m_aadUDLTypePitch[6, 9] = 0.0;
            this.m_aadUDLTypePitch[6, 10] = 0.0;
            this.m_astrUDLTypeName[7] = "dotted";
            this.m_anUDLTypeSegment[7] = 2U;
            this.m_aadUDLTypePitch[7, 1] = 0.25;
            this.m_aadUDLTypePitch[7, 2] = 1.5;
            for (int i20 = 3; i20 <= 10; i20++)
            {
                this.m_aadUDLTypePitch[7, i20] = 0.0;
            }
            this.m_astrUDLTypeName[8] = "chain";
            this.m_anUDLTypeSegment[8] = 4U;
            this.m_aadUDLTypePitch[8, 1] = 12.0;
            this.m_aadUDLTypePitch[8, 2] = 1.5;
            this.m_aadUDLTypePitch[8, 3] = 3.5;
            this.m_aadUDLTypePitch[8, 4] = 1.5;
            for (int i21 = 5; i21 <= 10; i21++)
            {
                this.m_aadUDLTypePitch[8, i21] = 0.0;
            }
            this.m_astrUDLTypeName[9] = "chain double dash";
            this.m_anUDLTypeSegment[9] = 6U;
            this.m_aadUDLTypePitch[9, 1] = 12.0;
            this.m_aadUDLTypePitch[9, 2] = 1.5;
            this.m_aadUDLTypePitch[9, 3] = 3.5;
            this.m_aadUDLTypePitch[9, 4] = 1.5;
            this.m_aadUDLTypePitch[9, 5] = 3.5;
            this.m_aadUDLTypePitch[9, 6] = 1.5;
            this.m_aadUDLTypePitch[9, 7] = 0.0;
            this.m_aadUDLTypePitch[9, 8] = 0.0;
            this.m_aadUDLTypePitch[9, 9] = 0.0;
            this.m_aadUDLTypePitch[9, 10] = 0.0;
            this.m_astrUDLTypeName[10] = "dashed dotted";
            this.m_anUDLTypeSegment[10] = 4U;
            this.m_aadUDLTypePitch[10, 1] = 6.0;
            this.m_aadUDLTypePitch[10, 2] = 1.5;
            this.m_aadUDLTypePitch[10, 3] = 0.25;
            this.m_aadUDLTypePitch[10, 4] = 1.5;
            for (int i22 = 5; i22 <= 10; i22++)
            {
                this.m_aadUDLTypePitch[10, i22] = 0.0;
            }
            this.m_astrUDLTypeName[11] = "double-dashed dotted";
            this.m_anUDLTypeSegment[11] = 6U;
            this.m_aadUDLTypePitch[11, 1] = 6.0;
            this.m_aadUDLTypePitch[11, 2] = 1.5;
            this.m_aadUDLTypePitch[11, 3] = 6.0;
            this.m_aadUDLTypePitch[11, 4] = 1.5;
            this.m_aadUDLTypePitch[11, 5] = 0.25;
            this.m_aadUDLTypePitch[11, 6] = 1.5;
            this.m_aadUDLTypePitch[11, 7] = 0.0;
            this.m_aadUDLTypePitch[11, 8] = 0.0;
            this.m_aadUDLTypePitch[11, 9] = 0.0;
            this.m_aadUDLTypePitch[11, 10] = 0.0;
            this.m_astrUDLTypeName[12] = "dashed double-dotted";
            this.m_anUDLTypeSegment[12] = 6U;
            this.m_aadUDLTypePitch[12, 1] = 6.0;
            this.m_aadUDLTypePitch[12, 2] = 1.5;
            this.m_aadUDLTypePitch[12, 3] = 0.25;
            this.m_aadUDLTypePitch[12, 4] = 1.5;
            this.m_aadUDLTypePitch[12, 5] = 0.25;
            this.m_aadUDLTypePitch[12, 6] = 1.5;
            this.m_aadUDLTypePitch[12, 7] = 0.0;
            this.m_aadUDLTypePitch[12, 8] = 0.0;
            this.m_aadUDLTypePitch[12, 9] = 0.0;
            this.m_aadUDLTypePitch[12, 10] = 0.0;
            this.m_astrUDLTypeName[13] = "double-dashed double-dotted";
            this.m_anUDLTypeSegment[13] = 8U;
            this.m_aadUDLTypePitch[13, 1] = 6.0;
            this.m_aadUDLTypePitch[13, 2] = 1.5;
            this.m_aadUDLTypePitch[13, 3] = 6.0;
            this.m_aadUDLTypePitch[13, 4] = 1.5;
            this.m_aadUDLTypePitch[13, 5] = 0.25;
            this.m_aadUDLTypePitch[13, 6] = 1.5;
            this.m_aadUDLTypePitch[13, 7] = 0.25;
            this.m_aadUDLTypePitch[13, 8] = 1.5;
            this.m_aadUDLTypePitch[13, 9] = 0.0;
            this.m_aadUDLTypePitch[13, 10] = 0.0;
            this.m_astrUDLTypeName[14] = "dashed triplicate-dotted";
            this.m_anUDLTypeSegment[14] = 8U;
            this.m_aadUDLTypePitch[14, 1] = 6.0;
            this.m_aadUDLTypePitch[14, 2] = 1.5;
            this.m_aadUDLTypePitch[14, 3] = 0.25;
            this.m_aadUDLTypePitch[14, 4] = 1.5;
            this.m_aadUDLTypePitch[14, 5] = 0.25;
            this.m_aadUDLTypePitch[14, 6] = 1.5;
            this.m_aadUDLTypePitch[14, 7] = 0.25;
            this.m_aadUDLTypePitch[14, 8] = 1.5;
            this.m_aadUDLTypePitch[14, 9] = 0.0;
            this.m_aadUDLTypePitch[14, 10] = 0.0;
            this.m_astrUDLTypeName[15] = "double-dashed triplicate-dotted";
            this.m_anUDLTypeSegment[15] = 10U;
            this.m_aadUDLTypePitch[15, 1] = 6.0;
            this.m_aadUDLTypePitch[15, 2] = 1.5;
            this.m_aadUDLTypePitch[15, 3] = 6.0;
            this.m_aadUDLTypePitch[15, 4] = 1.5;
            this.m_aadUDLTypePitch[15, 5] = 0.25;
            this.m_aadUDLTypePitch[15, 6] = 1.5;
            this.m_aadUDLTypePitch[15, 7] = 0.25;
            this.m_aadUDLTypePitch[15, 8] = 1.5;
            this.m_aadUDLTypePitch[15, 9] = 0.25;
            this.m_aadUDLTypePitch[15, 10] = 1.5;
            // Index 16 and the empty entries 17 to 32 have no segments, so all their slots are
            // zero.
            this.m_astrUDLTypeName[16] = "undefined";
            this.m_anUDLTypeSegment[16] = 0U;
            for (int i23 = 1; i23 <= 10; i23++)
            {
                this.m_aadUDLTypePitch[16, i23] = 0.0;
            }
            for (int i24 = 17; i24 <= 32; i24++)
            {
                this.m_astrUDLTypeName[i24] = "";
                this.m_anUDLTypeSegment[i24] = 0U;
                for (int i25 = 1; i25 <= 10; i25++)
                {
                    this.m_aadUDLTypePitch[i24, i25] = 0.0;
                }
            }
            // Text presets 1 to 10; index 0 is left unset. X and Y are equal in each preset. The
            // m_adMojiD and m_anMojiCol values step in pairs: colours run 1,1,2,2 and so on up to
            // 5,5.
            this.m_adMojiX[1] = 2.0;
            this.m_adMojiY[1] = 2.0;
            this.m_adMojiD[1] = 0.0;
            this.m_anMojiCol[1] = 1U;
            this.m_adMojiX[2] = 2.5;
            this.m_adMojiY[2] = 2.5;
            this.m_adMojiD[2] = 0.0;
            this.m_anMojiCol[2] = 1U;
            this.m_adMojiX[3] = 3.0;
            this.m_adMojiY[3] = 3.0;
            this.m_adMojiD[3] = 0.5;
            this.m_anMojiCol[3] = 2U;
            this.m_adMojiX[4] = 4.0;
            this.m_adMojiY[4] = 4.0;
            this.m_adMojiD[4] = 0.5;
            this.m_anMojiCol[4] = 2U;
            this.m_adMojiX[5] = 5.0;
            this.m_adMojiY[5] = 5.0;
            this.m_adMojiD[5] = 0.5;
            this.m_anMojiCol[5] = 3U;
            this.m_adMojiX[6] = 6.0;
            this.m_adMojiY[6] = 6.0;
            this.m_adMojiD[6] = 0.5;
            this.m_anMojiCol[6] = 3U;
            this.m_adMojiX[7] = 7.0;
            this.m_adMojiY[7] = 7.0;
            this.m_adMojiD[7] = 1.0;
            this.m_anMojiCol[7] = 4U;
            this.m_adMojiX[8] = 8.0;
            this.m_adMojiY[8] = 8.0;
            this.m_adMojiD[8] = 1.0;
            this.m_anMojiCol[8] = 4U;
            this.m_adMojiX[9] = 9.0;
            this.m_adMojiY[9] = 9.0;
            this.m_adMojiD[9] = 1.0;
            this.m_anMojiCol[9] = 5U;
            this.m_adMojiX[10] = 10.0;
            this.m_adMojiY[10] = 10.0;
            this.m_adMojiD[10] = 1.0;
            this.m_anMojiCol[10] = 5U;
            // The current text settings: 3.0 by 3.0 with m_dMojiKankaku 0.5. This matches none of
            // presets 1 to 10 exactly.
            this.m_dMojiSizeX = 3.0;
            this.m_dMojiSizeY = 3.0;
            this.m_dMojiKankaku = 0.5;
            this.m_nMojiColor = 2;
            this.m_nMojiShu = 3;
            this.m_dMojiSeiriGyouKan = 0.0;
            this.m_dMojiSeiriSuu = 0.0;
            this.m_nMojiKijunZureOn = 0;
            // Three values each for X and Y: -1, 0 and 1. They are used together with
            // m_nMojiKijunZureOn, which is 0 by default.
            this.m_adMojiKijunZureX[0] = -1.0;
            this.m_adMojiKijunZureX[1] = 0.0;
            this.m_adMojiKijunZureX[2] = 1.0;
            this.m_adMojiKijunZureY[0] = -1.0;
            this.m_adMojiKijunZureY[1] = 0.0;
            this.m_adMojiKijunZureY[2] = 1.0;
        }
    }

}
