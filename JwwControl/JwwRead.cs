/*
 * Reads a binary drawing file into a JwwData: a fixed header (signature, version, memo, then
 * layer, pen, line-type, view and text settings), the drawing's entity set, a list of block
 * definitions that each hold their own entity set, and, from JW_VERSION_70, embedded images.
 * JwwRead0 drives the read and turns each failure into a numeric code. ReadData, ReadDataSet and
 * GetText all advance one stream position and share a running serial counter kept in instance
 * fields, so they must be called in file order. Each entity record carries a tag that either
 * introduces a class name or refers back to a class seen earlier, and SelectDataType resolves that
 * tag against the recorded per-class tags. BLK2data and its helpers expand a block insertion into
 * plain geometry by copying the definition, flattening nested blocks, scaling, relayering,
 * rotating and moving it.
 */
using CG;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JwwControl
{
    /// <summary>
    /// Parsing state lives in instance fields, so two reads running at once on one instance would
    /// overwrite each other's counters and class tags.
    /// </summary>
    class JwwRead
    {
        /// <summary>
        /// Last JwwData given to JwwRead0, stored on every path that passed the version check,
        /// including error codes -3 and header positions; JwwadScale reads from it, so it holds a
        /// freshly constructed JwwData until such a read happens.
        /// </summary>
        private JwwData jData = new JwwData();
        /// <summary>
        /// Tag recorded for each entity class when its name first appears (ssSen to ssBlock, plus
        /// ssList for block definitions); classes not introduced yet keep the reset value 0x8000 /
        /// 0x80007ffe.
        /// </summary>
        private JwdslDataSet jwdSerialDataSet = new JwdslDataSet();
        /// <summary>
        /// Tag of the record being parsed; its fields are overwritten in place for each record.
        /// </summary>
        private JwdslData jwdSerial = new JwdslData();
        /// <summary>
        /// Running counter given to each class header and object as they are read; ReadData resets
        /// it, ReadDataSet advances it, and CountslD computes each next value.
        /// </summary>
        private JwdslData jwdSerialCount = new JwdslData();

        /// <summary>
        /// Default header template; ClearHeader replaces the target header with its Copy, and
        /// nothing in this class writes to the template.
        /// </summary>
        private JwdHeader jwdHeader00 = new JwdHeader();

        public JwwRead()
        {
        }

        /// <summary>
        /// Returns the scale of layer group gl from the data cached by the last JwwRead0;
        /// ReadHeaderNext and ClearLayer fill the group entries 0 to 15.
        /// </summary>
        public double JwwadScale(ushort gl)
        {
            return jData.jwdHeader.m_adScale[gl];
        }
        /// <summary>
        /// Start value of the counter: short form 0x8000, with the 32-bit form preset to 0x80007ffe
        /// so that CountslD can continue from it once the short range runs out.
        /// </summary>
        private static JwdslData ResetSerialData()
        {
            JwdslData localResetSerialData() { var argudtSerialData = new JwdslData(); var withBlock = argudtSerialData; withBlock.intData = 0x8000; withBlock.lngData = 0x80007ffe; return argudtSerialData; }
            return localResetSerialData();
        }
        /// <summary>
        /// Fresh set of per-class tags, each a separate reset value, so SelectDataType compares
        /// against that value for every class not yet introduced.
        /// </summary>
        private static JwdslDataSet ResetSerialDataSet()
        {
            JwdslDataSet localResetSerialDataSet() { var argudtSerialDataSet = new JwdslDataSet(); var withBlock = argudtSerialDataSet; withBlock.ssSen = ResetSerialData(); withBlock.ssEnko = ResetSerialData(); withBlock.ssTen = ResetSerialData(); withBlock.ssMoji = ResetSerialData(); withBlock.ssSolid = ResetSerialData(); withBlock.ssSunpou = ResetSerialData(); withBlock.ssBlock = ResetSerialData(); withBlock.ssList = ResetSerialData(); return argudtSerialDataSet; }
            return localResetSerialDataSet();
        }
        /// <summary>
        /// Returns the next counter value and leaves the argument unchanged. Short tags from 0x8000
        /// to 0xfffd increase by one; at 0xfffe, or once the long form 0x7fff is active, the short
        /// part stays 0x7fff and the 32-bit part grows. Example: 0xfffd gives 0xfffe; 0xfffe with
        /// 32-bit 0x80007ffe gives 0x7fff with 0x80007fff; the next step gives 0x7fff with
        /// 0x80008000.
        /// </summary>
        private static JwdslData CountslD(JwdslData jdslD)
        {
            // Any other short value, such as 0xffff or one below 0x8000 other than 0x7fff, is not
            // a counter state and raises the data-error exception.
            JwdslData localCountslD() { var argudtSerialData = new JwdslData(); if (0x8000 <= jdslD.intData && jdslD.intData <= 0xfffd) { var withBlock = argudtSerialData; withBlock.intData = (ushort)(jdslD.intData + 1); withBlock.lngData = jdslD.lngData; } else { switch (jdslD.intData) { case 0x7fff: case 0xfffe: { var withBlock1 = argudtSerialData; withBlock1.intData = 0x7fff; withBlock1.lngData = jdslD.lngData + 1; break; } default: { throw new Exception("データ異常です。"); } } } return argudtSerialData; }
            return localCountslD();
        }
        /// <summary>
        /// Replaces every entity list and the draw order with new empty lists, creating the DataSet
        /// first when the caller's reference is null. The capacity of 1 only sizes storage, so each
        /// list has Count 0, and ReadDataSet relies on that when it grows the draw order from index
        /// 0.
        /// </summary>
        private void ClearDataSet(ref DataSet jwdDataSet)
        {
            if (jwdDataSet == null)
            {
                jwdDataSet = new DataSet();
            }
            var withBlock = jwdDataSet;
            withBlock.jwdDataSen = new List<CDataSen>(1);
            withBlock.jwdDataEnko = new List<CDataEnko>(1);
            withBlock.jwdDataTen = new List<CDataTen>(1);
            withBlock.jwdDataMoji = new List<CDataMoji>(1);
            withBlock.jwdDataSolid = new List<CDataSolid>(1);
            withBlock.jwdDataSunpou = new List<CDataSunpou>(1);
            withBlock.jwdDataBlock = new List<CDataBlock>(1);

            withBlock.jwdDrawOrder = new List<DrawOrder>(1);
        }
        /// <summary>
        /// Resets the draw data to length-one arrays for block definitions, block index and images,
        /// and clears its entity set; ReadData and ReadImage fill their entries from index 1, so
        /// slot 0 of the definition and image arrays stays empty.
        /// </summary>
        private void ClearDrawData(ref DrawData jwdDrawData)
        {
            if (jwdDrawData == null)
            {
                jwdDrawData = new DrawData();
            }
            var withBlock = jwdDrawData;
            withBlock.jwdListData = new CDataList[1];
            ClearDataSet(ref withBlock.jwdDataSet);
            withBlock.jwdListIndex = new int[1];
            withBlock.jwdImageData = new ImageData[1];
        }

        // フラグと配置データをクリア
        public void ClearAllData(ref JwwData jwData)
        {
            // Clears the file name, then the header, then the layer tables, then the draw data.
            // ClearLayer must run after ClearHeader because ClearHeader swaps in a new header
            // object, which would drop any layer values written before it.
            jwData.jwdFileName = "";
            ClearHeader(ref jwData.jwdHeader);
            ClearLayer(ref jwData.jwdHeader);
            ClearDrawData(ref jwData.jwdDrawData);
        }
        private void ClearHeader(ref JwdHeader jwdHeader)
        {
            jwdHeader = jwdHeader00.Copy();
        }
        /// <summary>
        /// Gives all 16 layer groups, and the 16 layers in each, empty names, no protection and
        /// scale 1.0. Group 0, and layer 0 of every group, get state 3 and all others state 2. The
        /// write group and each group's write layer become 0.
        /// </summary>
        private static void ClearLayer(ref JwdHeader jwdHeader)
        {
            jwdHeader.m_nWriteGLay = 0;
            for (int i = 0; i <= 15; i++)
            {
                jwdHeader.m_aStrGLayName[i] = "";
                if (i == 0)
                {
                    jwdHeader.m_anGLay[i] = 3;
                }
                else
                {
                    jwdHeader.m_anGLay[i] = 2;

                }
                jwdHeader.m_anWriteLay[i] = 0;
                jwdHeader.m_adScale[i] = 1.0;
                jwdHeader.m_anGLayProtect[i] = 0;
                for (int j = 0; j <= 15; j++)
                {
                    jwdHeader.m_aStrLayName[i, j] = "";
                    if (j == 0)
                    {
                        jwdHeader.m_aanLay[i, j] = 3;
                    }
                    else
                    {
                        jwdHeader.m_aanLay[i, j] = 2;
                    }
                    jwdHeader.m_aanLayProtect[i, j] = 0;
                }
            }
        }
        /// <summary>
        /// Reads everything after the header in file order: the main entity set, the
        /// block-definition count and records, and then the images for JW_VERSION_70 and later.
        /// Returns a block error text if one occurs; otherwise it returns the main set's own
        /// result, an empty string on success, and does so only after blocks and images have been
        /// read.
        /// </summary>
        private string ReadData(Stream jwwStream, ref JwwData udtJwwData)
        {
            var jwwBinaryReader = new BinaryReader(jwwStream);
            // Counter and class tags restart for each file. The main set and every block
            // definition then share one numbering, so a class introduced in the main set can be
            // referred back to from inside a block.
            jwdSerialCount = ResetSerialData();
            jwdSerialDataSet = ResetSerialDataSet();

            string ReadData_Renamed;
            try
            {
                // Exceptions from ReadDataSet, such as EndOfStreamException on a short file, are
                // written to the console and rethrown to JwwRead0.
                ReadData_Renamed = ReadDataSet(jwwStream, udtJwwData.jwdHeader.JW_DATA_VERSION, ref udtJwwData.jwdDrawData.jwdDataSet);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                throw;
            }
            uint lngMax;
            // The count is a 16-bit value, or 0xffff followed by a 32-bit value. Example: bytes 03
            // 00 give 3, and bytes ff ff 00 00 01 00 give 65536.
            ushort intTemp1 = jwwBinaryReader.ReadUInt16();

            if (intTemp1 == 0xffff)
            {
                lngMax = jwwBinaryReader.ReadUInt32();
            }
            else
            {
                lngMax = intTemp1;

            }
            // A count larger than the bytes left cannot be valid, so it is rejected before it
            // sizes the array.
            if (lngMax > RemainingLength(jwwStream))
            {
                return "ブロックデータが不正です";
            }
            // Index 0 stays empty and definitions occupy 1 to lngMax. With lngMax 0 the array has
            // only that slot, and the code moves straight on to images. Otherwise ssList takes the
            // current counter, the counter advances, four bytes are skipped, and the name read
            // next must be "CDataList".
            udtJwwData.jwdDrawData.jwdListData = new CDataList[(int)(lngMax + 1)];

            //ブロック定義数が0ではないとき
            if (lngMax != 0)
            {
                //スキーマシリアル番号保管
                jwdSerialDataSet.ssList = jwdSerialCount;
                //スキーマシリアル番号更新
                jwdSerialCount = CountslD(jwdSerialCount);

                //ブロック定義開始部分常用
                jwwStream.Position = jwwStream.Position + 4;

                //ブロック定義データ読み込み
                if (GetDataType(jwwStream) != "CDataList")
                {
                    //「ブロックデータが不正です」
                    return "ブロックデータが不正です";
                }
                // The first definition follows the class header directly and uses the tag just
                // stored in ssList. Every later definition starts with a tag that must equal
                // ssList, including the 32-bit part when the short part is 0x7fff. Nested sets are
                // read by ReadDataSet with the same counter, and their result text is not checked.
                for (int i = 1; i <= lngMax; i++)//先頭は常に存在「0xffffffff」
                {
                    udtJwwData.jwdDrawData.jwdListData[i] = new CDataList();
                    //先頭以外のときスキーマ読み込み
                    if (i != 1)
                    {
                        // The 32-bit part is read only after 0x7fff. For other short tags
                        // jwdSerial keeps the 32-bit value from an earlier record, and the
                        // comparison below ignores it.
                        jwdSerial.intData = jwwBinaryReader.ReadUInt16();
                        if (jwdSerial.intData == 0x7fff)
                        {
                            jwdSerial.lngData = jwwBinaryReader.ReadUInt32();
                        }

                        if (jwdSerial.intData != jwdSerialDataSet.ssList.intData)
                        {
                            return "ブロックデータが不正です";
                        }
                        else
                        {
                            if (jwdSerial.intData == 0x7fff && jwdSerial.lngData != jwdSerialDataSet.ssList.lngData)
                            {
                                return "ブロックデータが不正です";
                            }
                        }
                    }
                    // Common entity fields in the same order used by ReadLine and the other record
                    // readers: m_lGroup as 32 bits, m_nPenStyle as one byte, then five 16-bit
                    // values.
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
                    udtJwwData.jwdDrawData.jwdListData[i].baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
                    // m_nNumber is the block number that insertions use to find this definition
                    // through jwdListIndex.
                    udtJwwData.jwdDrawData.jwdListData[i].m_nNumber = jwwBinaryReader.ReadInt32();
                    udtJwwData.jwdDrawData.jwdListData[i].m_bRefered = jwwBinaryReader.ReadUInt32();
                    udtJwwData.jwdDrawData.jwdListData[i].m_time = jwwBinaryReader.ReadUInt32();
                    // The name is a GetText value, so it may be stored as Shift-JIS or as UTF-16.
                    udtJwwData.jwdDrawData.jwdListData[i].m_strName = GetText(jwwStream);

                    udtJwwData.jwdDrawData.jwdListData[i].m_DataList = new DataSet();
                    // ClearDataSet inside ReadDataSet replaces the lists of the DataSet just
                    // created before the definition's entities are read into it.
                    ReadDataSet(jwwStream, udtJwwData.jwdHeader.JW_DATA_VERSION, ref udtJwwData.jwdDrawData.jwdListData[i].m_DataList);

                    // Negative numbers are rejected because the number is used as an index into
                    // jwdListIndex.
                    if (udtJwwData.jwdDrawData.jwdListData[i].m_nNumber < 0)
                    {
                        return "ブロックデータが不正です";
                    }
                    //ブロックIndex拡張
                    if (udtJwwData.jwdDrawData.jwdListIndex.Length - 1 < udtJwwData.jwdDrawData.jwdListData[i].m_nNumber)
                    {
                        // Grows the lookup array to m_nNumber + 1 entries when needed. Example:
                        // number 5 on a length-1 array gives length 6 and jwdListIndex[5] = i.
                        // Numbers never assigned keep 0, which points at the empty slot 0 of
                        // jwdListData. If a number repeats, the later definition overwrites the
                        // earlier entry.
                        Array.Resize(ref udtJwwData.jwdDrawData.jwdListIndex, udtJwwData.jwdDrawData.jwdListData[i].m_nNumber + 1);
                    }
                    //ブロックIndex
                    udtJwwData.jwdDrawData.jwdListIndex[udtJwwData.jwdDrawData.jwdListData[i].m_nNumber] = i;
                }
            }

            // Image data is read only from JW_VERSION_70 onward; for older versions nothing
            // further is read from the stream.
            if ((JwwConst.JW_VERSION_70 <= udtJwwData.jwdHeader.JW_DATA_VERSION))
            {
                ReadImage(jwwStream, ref udtJwwData.jwdDrawData);
            }
            return ReadData_Renamed;
        }
        /// <summary>
        /// Bytes between the current position and the end, used as a quick upper bound for counts
        /// and sizes read from the file.
        /// </summary>
        private static long RemainingLength(Stream jwwStream)
        {
            return jwwStream.Length - jwwStream.Position;
        }
        /// <summary>
        /// Reads a length-prefixed string: one length byte, or 0xff followed by a 16-bit length. A
        /// 16-bit length of -2 (bytes ff fe ff) marks UTF-16 text; its character count follows in
        /// the same byte or 0xff-plus-16-bit form, then two bytes per character. Any other length
        /// counts Shift-JIS bytes. Examples: 03 followed by three bytes gives a three-byte
        /// Shift-JIS string; ff fe ff 02 followed by four bytes gives two UTF-16 characters.
        /// </summary>
        private static string GetText(Stream jwwStream)
        {
            var jwwBinaryReader = new BinaryReader(jwwStream);
            int lngTemp = jwwBinaryReader.ReadByte();

            if (lngTemp == 0xff)
            {
                lngTemp = jwwBinaryReader.ReadInt16();
            }

            if (lngTemp == -2)
            {
                byte ansBYTE;
                lngTemp = jwwBinaryReader.ReadByte();
                if (lngTemp == 0xff)
                {
                    lngTemp = jwwBinaryReader.ReadInt16();
                }
                // The buffer is one byte longer than the data, and that last byte is left out of
                // decoding. The "unicode" encoding is little-endian UTF-16, so the result is
                // exactly lngTemp characters.
                byte[] strbucbyte = new byte[lngTemp * 2 + 1];
                for (int i = 0; i <= lngTemp * 2 - 1; ++i)
                {
                    ansBYTE = jwwBinaryReader.ReadByte();
                    strbucbyte[i] = ansBYTE;
                }
                string strTemp = Encoding.GetEncoding("unicode").GetString(strbucbyte, 0, strbucbyte.Length - 1);
                return strTemp.Substring(0, strTemp.Length);
            }
            else
            {
                // Lengths 0 to 254 come straight from the first byte, and length 0 yields an empty
                // string.
                byte[] strbucbyte = jwwBinaryReader.ReadBytes(lngTemp);
                return Encoding.GetEncoding("shift_jis").GetString(strbucbyte);
            }
        }
        /// <summary>
        /// Reads one entity set: a count (16-bit, or 0xffff plus 32-bit), then that many tagged
        /// records. Each record is stored in the list for its type, with a draw-order entry
        /// pointing to it. Draw order uses indices 1 to count, and slot 0 is a placeholder. Returns
        /// an empty string on success, or an error text for a bad count, an unknown class name or
        /// an unresolved tag; read failures propagate as exceptions.
        /// </summary>
        private string ReadDataSet(Stream jwwStream, long lngVersion, ref DataSet jwdDataSet)
        {
            var jwwBinaryReader = new BinaryReader(jwwStream);

            // The target is cleared first, so a set is never appended to earlier contents.
            ClearDataSet(ref jwdDataSet);

            uint intMax0 = jwwBinaryReader.ReadUInt16();

            ulong lngMax;
            if (intMax0 == 0xffff)
            {
                lngMax = jwwBinaryReader.ReadUInt32();
            }
            else
            {
                lngMax = intMax0;
            }
            // Rejects counts larger than the remaining bytes before any draw-order entries are
            // allocated.
            if ((long)lngMax > RemainingLength(jwwStream))
            {
                return "データ形式が不正です";
            }
            // The counter advances once per set before any record, in the main set and in each
            // block definition.
            jwdSerialCount = CountslD(jwdSerialCount);
            // Adds count + 1 entries to the empty draw order. Example: count 3 adds indices 0 to
            // 3.
            for (int i = jwdDataSet.jwdDrawOrder.Count; i <= (long)(lngMax); i++)
            {
                jwdDataSet.jwdDrawOrder.Add(new DrawOrder());
            }

            for (int i = 1; i <= (long)(lngMax); i++)
            {
                jwdDataSet.jwdDrawOrder[i] = new DrawOrder();
                try
                {
                    // Tag forms: 0x7fff means a 32-bit tag follows; 0xffff introduces a new class
                    // by name; any other value refers back to a class already introduced.
                    jwdSerial.intData = jwwBinaryReader.ReadUInt16();
                    jwdSerial.lngData = 0x80007ffe;
                    switch (jwdSerial.intData)
                    {
                        case 0x7FFF:
                            jwdSerial.lngData = jwwBinaryReader.ReadUInt32();
                            break;
                        case 65535:
                            {
                                // Two bytes after the 0xffff marker are skipped before the class
                                // name is read.
                                jwwBinaryReader.BaseStream.Position = jwwBinaryReader.BaseStream.Position + 2;
                                // The counter value at this point becomes the tag of the named
                                // class, stored in that class's slot of jwdSerialDataSet. A name
                                // not listed here ends the set with an error.
                                switch (GetDataType(jwwStream))
                                {
                                    case "CDataSen":
                                        {
                                            jwdSerialDataSet.ssSen = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataEnko":
                                        {
                                            jwdSerialDataSet.ssEnko = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataTen":
                                        {
                                            jwdSerialDataSet.ssTen = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataMoji":
                                        {
                                            jwdSerialDataSet.ssMoji = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataSolid":
                                        {
                                            jwdSerialDataSet.ssSolid = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataSunpou":
                                        {
                                            jwdSerialDataSet.ssSunpou = jwdSerialCount;
                                            break;
                                        }

                                    case "CDataBlock":
                                        {
                                            jwdSerialDataSet.ssBlock = jwdSerialCount;
                                            break;
                                        }

                                    default:
                                        {
                                            return "データ形式が不正です";
                                        }
                                }
                                // The new class's tag becomes the current record's tag. A copy is
                                // taken because the next record overwrites jwdSerial's fields in
                                // place, while the class slot keeps the counter value. Example:
                                // after the per-set step from 0x8000, a first record ff ff naming
                                // CDataSen gives CDataSen the tag 0x8001, its object takes 0x8002,
                                // and a later line record carries 0x8001.
                                jwdSerial = jwdSerialCount.Copy();
                                jwdSerialCount = CountslD(jwdSerialCount);
                                break;
                            }
                    }

                    // SelectDataType maps the tag to a type number from 1 to 7, or to 0 when no
                    // recorded class matches; 0 goes to the error branch below.
                    jwdDataSet.jwdDrawOrder[i].intDataType = (ushort)SelectDataType(jwdSerial);
                    switch (jwdDataSet.jwdDrawOrder[i].intDataType)
                    {
                        // Each branch appends the record to its list and stores its index in that
                        // list, so every draw-order entry names a type and a position. Example: a
                        // line, an arc, then another line give draw entries (1,0), (2,0), (1,1).
                        case 1://線分
                            jwdDataSet.jwdDataSen.Add(new CDataSen());
                            jwdDataSet.jwdDataSen[jwdDataSet.jwdDataSen.Count - 1] = ReadLine(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataSen.Count - 1;
                            break;
                        case 2://円弧データ
                            jwdDataSet.jwdDataEnko.Add(new CDataEnko());
                            jwdDataSet.jwdDataEnko[jwdDataSet.jwdDataEnko.Count - 1] = ReadEnko(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataEnko.Count - 1;
                            break;
                        case 3://点データ
                            jwdDataSet.jwdDataTen.Add(new CDataTen());
                            jwdDataSet.jwdDataTen[jwdDataSet.jwdDataTen.Count - 1] = ReadDot(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataTen.Count - 1;
                            break;
                        case 4://文字データ
                            jwdDataSet.jwdDataMoji.Add(new CDataMoji());
                            jwdDataSet.jwdDataMoji[jwdDataSet.jwdDataMoji.Count - 1] = ReadText(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataMoji.Count - 1;
                            break;
                        case 5://ソリッドデータ
                            jwdDataSet.jwdDataSolid.Add(new CDataSolid());
                            jwdDataSet.jwdDataSolid[jwdDataSet.jwdDataSolid.Count - 1] = ReadSolid(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataSolid.Count - 1;
                            break;
                        case 6://寸法データ
                            jwdDataSet.jwdDataSunpou.Add(new CDataSunpou());
                            // Measure records need the file version, because their extra parts
                            // exist only from JW_VERSION_42.
                            jwdDataSet.jwdDataSunpou[jwdDataSet.jwdDataSunpou.Count - 1] = ReadMeasure(jwwStream, lngVersion);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataSunpou.Count - 1;
                            break;
                        case 7://ブロック挿入
                            jwdDataSet.jwdDataBlock.Add(new CDataBlock());
                            jwdDataSet.jwdDataBlock[jwdDataSet.jwdDataBlock.Count - 1] = ReadBlock(jwwStream);
                            jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDataBlock.Count - 1;
                            break;
                        default:
                            return "データ形式が不正です";
                    }
                    //スキーマシリアル番号更新
                    jwdSerialCount = CountslD(jwdSerialCount);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            // An empty string signals success to ReadData and JwwRead0.
            return "";
        }
        //データ判別
        private JwwCommon.DataType SelectDataType(JwdslData udtSerialData)
        {
            // A 0x7fff tag is matched on its 32-bit part and any other tag on its short part. The
            // class slots are checked in the order Sen, Enko, Ten, Moji, Solid, Sunpou, Block, and
            // the first equal slot wins. Slots of classes never introduced still hold the reset
            // value.
            JwwCommon.DataType localSelectDataType() { var argSelectDataType = (JwwCommon.DataType)0; switch (udtSerialData.intData) { case 0x7FFF: { if (udtSerialData.lngData == jwdSerialDataSet.ssSen.lngData) { argSelectDataType = JwwCommon.DataType.jwdSen; } else if (udtSerialData.lngData == jwdSerialDataSet.ssEnko.lngData) { argSelectDataType = JwwCommon.DataType.jwdEnko; } else if (udtSerialData.lngData == jwdSerialDataSet.ssTen.lngData) { argSelectDataType = JwwCommon.DataType.jwdTen; } else if (udtSerialData.lngData == jwdSerialDataSet.ssMoji.lngData) { argSelectDataType = JwwCommon.DataType.jwdMoji; } else if (udtSerialData.lngData == jwdSerialDataSet.ssSolid.lngData) { argSelectDataType = JwwCommon.DataType.jwdSolid; } else if (udtSerialData.lngData == jwdSerialDataSet.ssSunpou.lngData) { argSelectDataType = JwwCommon.DataType.jwdSunpou; } else if (udtSerialData.lngData == jwdSerialDataSet.ssBlock.lngData) { argSelectDataType = JwwCommon.DataType.jwdBlock; } else { argSelectDataType = (JwwCommon.DataType)0; } break; } default: { if (udtSerialData.intData == jwdSerialDataSet.ssSen.intData) { argSelectDataType = JwwCommon.DataType.jwdSen; } else if (udtSerialData.intData == jwdSerialDataSet.ssEnko.intData) { argSelectDataType = JwwCommon.DataType.jwdEnko; } else if (udtSerialData.intData == jwdSerialDataSet.ssTen.intData) { argSelectDataType = JwwCommon.DataType.jwdTen; } else if (udtSerialData.intData == jwdSerialDataSet.ssMoji.intData) { argSelectDataType = JwwCommon.DataType.jwdMoji; } else if (udtSerialData.intData == jwdSerialDataSet.ssSolid.intData) { argSelectDataType = JwwCommon.DataType.jwdSolid; } else if (udtSerialData.intData == jwdSerialDataSet.ssSunpou.intData) { argSelectDataType = JwwCommon.DataType.jwdSunpou; } else if (udtSerialData.intData == jwdSerialDataSet.ssBlock.intData) { argSelectDataType = JwwCommon.DataType.jwdBlock; } else { argSelectDataType = (JwwCommon.DataType)0; } break; } } return argSelectDataType; }
            return localSelectDataType();
        }
        //タイプ文字を取得
        private static string GetDataType(Stream jwwStream)
        {
            // A class name is a 16-bit byte count followed by Shift-JIS bytes, unlike GetText's
            // one-byte prefix; callers compare the result with fixed names such as "CDataSen".
            var jwwBinaryReader = new BinaryReader(jwwStream);
            ushort intTemp1 = jwwBinaryReader.ReadUInt16();
            byte[] strbucByte = jwwBinaryReader.ReadBytes(intTemp1);
            return Encoding.GetEncoding("shift_jis").GetString(strbucByte);
        }
        //画像読み込み
        private void ReadImage(Stream jwwStream, ref DrawData jwdDrawData)
        {
            // Reads a 32-bit image count, then for each image a 32-bit byte size, a name text and
            // that many bytes. Entries fill indices 1 to count, and slot 0 stays empty. A count or
            // size beyond the bytes left throws the plain data-error exception, which JwwRead0
            // reports as code -5.
            var jwwBinaryReader = new BinaryReader(jwwStream);
            uint lngImageMax = jwwBinaryReader.ReadUInt32();
            if (lngImageMax > RemainingLength(jwwStream))
            {
                throw new Exception("データ異常です。");
            }
            jwdDrawData.jwdImageData = new ImageData[(int)(lngImageMax + 1L)];
            {
                uint lngSize;
                for (uint i = 1; i <= lngImageMax; i++)
                {
                    lngSize = jwwBinaryReader.ReadUInt32();
                    jwdDrawData.jwdImageData[i] = new ImageData();
                    var withBlock = jwdDrawData.jwdImageData[i];
                    withBlock.GazouName = GetText(jwwStream);
                    // The size is checked after the name has been read, so the bound uses the
                    // position just before the image bytes.
                    if (lngSize > RemainingLength(jwwStream))
                    {
                        throw new Exception("データ異常です。");
                    }
                    withBlock.GazouData = jwwBinaryReader.ReadBytes((int)lngSize);
                    withBlock.GazouDataGzData = new byte[1];
                }
            }
        }
        //ヘッダ読み込み先頭
        private static long ReadHeaderTop(Stream jwwStream, ref JwdHeader jwdHeader)
        {
            // Reads the start of the file from position 0: an 8-byte signature that must read
            // "JwwData.", a 32-bit version and the memo text. Returns the version, or 0 when the
            // signature differs, which JwwRead0 treats as a read error.
            var jwwBinaryReader = new BinaryReader(jwwStream);

            jwwStream.Position = 0;
            byte[] DCL = jwwBinaryReader.ReadBytes(8);

            jwdHeader.JwwFileDCL = Encoding.GetEncoding("shift_jis").GetString(DCL);
            if (jwdHeader.JwwFileDCL != "JwwData.")
            {
                return 0;
            }

            // The version is kept in the header: ReadHeaderNext and ReadMeasure compare it with
            // JW_VERSION_42, and ReadData compares it with JW_VERSION_70.
            jwdHeader.JW_DATA_VERSION = jwwBinaryReader.ReadUInt32();
            ulong JW_DATA_VERSION = jwdHeader.JW_DATA_VERSION;

            jwdHeader.m_strMemo = GetText(jwwStream);

            return (long)JW_DATA_VERSION;
        }
        //ヘッダ読み込み
        private static long ReadHeaderNext(Stream jwwStream, ref JwdHeader jwdHeader)
        {
            // Reads the rest of the header field by field in fixed file order, so moving or
            // removing any read shifts every later field. Returns 0 on success. Any exception,
            // such as running past the end, is caught, and the current stream position is returned
            // instead; JwwRead0 passes that on as a positive code.
            var jwwBinaryReader = new BinaryReader(jwwStream);

            try
            {

                jwdHeader.m_nZumen = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nWriteGLay = jwwBinaryReader.ReadUInt32();
                // 16 layer groups, each with state, write layer, scale and protection, plus 16
                // layers of state and protection: 16 × (4 + 4 + 8 + 4 + 16 × 8) = 2368 bytes.
                for (int i = 0; i <= 15; i++)
                {
                    jwdHeader.m_anGLay[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anWriteLay[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_adScale[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_anGLayProtect[i] = jwwBinaryReader.ReadUInt32();
                    for (int j = 0; j <= 15; j++)
                    {
                        jwdHeader.m_aanLay[i, j] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_aanLayProtect[i, j] = jwwBinaryReader.ReadUInt32();
                    }
                }
                // lngDummy slots are read at three places to match file order: 0 to 13 here, 14
                // after the five m_lnSunpou values, and 15 among the dblDummy reads.
                for (int i = 0; i <= 13; i++)
                {
                    jwdHeader.lngDummy[i] = jwwBinaryReader.ReadUInt32();
                }
                jwdHeader.m_lnSunpou1 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_lnSunpou2 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_lnSunpou3 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_lnSunpou4 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_lnSunpou5 = jwwBinaryReader.ReadUInt32();
                jwdHeader.lngDummy[14] = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nMaxDrawWid = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_DPPrtGentenX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DPPrtGentenY = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dPrtBairitsu = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nPrtSet = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nMemoriMode = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dMemoriHyoujiMin = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMemoriX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMemoriY = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DpMemoriKijunTenX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DpMemoriKijunTenY = jwwBinaryReader.ReadDouble();
                
                // Layer names come after the numeric layer table, as 256 texts in group-major
                // order, followed by the 16 group names.
                for (int i = 0; i <= 15; i++)
                {
                    for (int j = 0; j <= 15; j++)
                    {
                        jwdHeader.m_aStrLayName[i, j] = GetText(jwwStream);
                    }
                }
                for (int i = 0; i <= 15; i++)
                {
                    jwdHeader.m_aStrGLayName[i] = GetText(jwwStream);
                }
                jwdHeader.m_dKageLevel = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dKageIdo = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nKage9_15JiFlg = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dKabeKageLevel = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dTenkuuZuLevel = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dTenkuuZuEnkoR = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nMMTani3D = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dBairitsu = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DPGentenX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DPGentenY = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dHanniBairitsu = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DPHanniGentenX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_DPHanniGentenY = jwwBinaryReader.ReadDouble();
                // Zoom-jump entries use indices 1 to 8; index 0 is not read.
                for (int i = 1; i <= 8; i++)
                {
                    jwdHeader.m_dZoomJumpBairitsu[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_DPZoomJumpGentenX[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_DPZoomJumpGentenY[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_nZoomJumpGLay[i] = jwwBinaryReader.ReadUInt32();
                }
                // dblDummy is read in the order 1, 0, 2, then 3 and 4 after lngDummy[15]; the
                // array index does not follow file order.
                jwdHeader.dblDummy[1] = jwwBinaryReader.ReadDouble();
                jwdHeader.dblDummy[0] = jwwBinaryReader.ReadDouble();
                jwdHeader.dblDummy[2] = jwwBinaryReader.ReadDouble();
                jwdHeader.lngDummy[15] = jwwBinaryReader.ReadUInt32();
                jwdHeader.dblDummy[3] = jwwBinaryReader.ReadDouble();
                jwdHeader.dblDummy[4] = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMojiBG = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nMojiBG = jwwBinaryReader.ReadUInt32();
                // The number of values read is the array length set when the header object was
                // built, so that length must match the file layout.
                for (int i = 0; i <= jwdHeader.m_adFukusenSuuchi.Length - 1; i++)
                {
                    jwdHeader.m_adFukusenSuuchi[i] = jwwBinaryReader.ReadDouble();
                }
                jwdHeader.m_dRyoygawaFukusenTomeDe = jwwBinaryReader.ReadDouble();
                // Pens 0 to 9 for screen, then pens 0 to 9 for printing, each print pen with an
                // extra double for m_adPrtTenHankei.
                for (int i = 0; i <= 9; i++)
                {
                    jwdHeader.m_aPenColor[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPenWidth[i] = jwwBinaryReader.ReadUInt32();
                }
                for (int i = 0; i <= 9; i++)
                {
                    jwdHeader.m_aPrtPenColor[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPrtPenWidth[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_adPrtTenHankei[i] = jwwBinaryReader.ReadDouble();
                }
                // Line types are read in three runs, 2 to 9, 11 to 15 and 16 to 19. The 11 to 15
                // run reads m_anRandSenWide and m_anPrtRandSenWide where the others read
                // m_anTokushuSenUintDot, and index 10 is not read.
                for (int i = 2; i <= 9; i++)
                {
                    jwdHeader.m_alLType[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anTokushuSenUintDot[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPrtTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                }
                for (int i = 11; i <= 15; i++)
                {
                    jwdHeader.m_alLType[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anRandSenWide[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPrtRandSenWide[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPrtTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                }
                for (int i = 16; i <= 19; i++)
                {
                    jwdHeader.m_alLType[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anTokushuSenUintDot[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                    jwdHeader.m_anPrtTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                }
                jwdHeader.m_nDrawGamenTen = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nDrawPrtTen = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nBitMapFirstDraw = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nGyakuDraw = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nGyakuSearch = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nColorPrint = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nLayJunPrint = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nColJunPrint = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nPrtRenzoku = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nPrtKyoutsuuGray = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nPrtDispOnlyNonDraw = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_lnDrawTime = jwwBinaryReader.ReadUInt32();
                jwdHeader.nEyeInit = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dEye_H_Ichi_1 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dEye_H_Ichi_2 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dEye_H_Ichi_3 = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dEye_Z_Ichi_1 = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dEye_Y_Ichi_1 = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dEye_Z_Ichi_2 = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dEye_Y_Ichi_2 = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dEye_V_Ichi_3 = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dSenNagasaSnpou = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dBoxSunpouX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dBoxSunpouY = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dEnHankeiSnpou = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nSolidNinniColor = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_SolidColor = jwwBinaryReader.ReadUInt32();

                //ユーザカラー読み込み
                if (JwwConst.JW_VERSION_42 <= jwdHeader.JW_DATA_VERSION)
                {
                    // From JW_VERSION_42 the header also holds pens 100 to 356 (257 entries):
                    // first screen colour and width for all of them, then, for each pen, a name
                    // text and its print settings. strUDColorName starts at 0, so pen i's name is
                    // at i - 100.
                    for (int i = 100; i <= 356; i++)
                    {
                        jwdHeader.m_aPenColor[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_anPenWidth[i] = jwwBinaryReader.ReadUInt32();
                    }
                    for (int i = 100; i <= 356; i++)
                    {
                        jwdHeader.strUDColorName[i - 100] = GetText(jwwStream);
                        jwdHeader.m_aPrtPenColor[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_anPrtPenWidth[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_adPrtTenHankei[i] = jwwBinaryReader.ReadDouble();
                    }
                    // Line types 30 to 62 (33 entries), then 33 named definitions 0 to 32, each
                    // with a segment count and ten pitch values at indices 1 to 10.
                    for (int i = 30; i <= 62; i++)
                    {
                        jwdHeader.m_alLType[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_anTokushuSenUintDot[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_anTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                        jwdHeader.m_anPrtTokushuSenPich[i] = jwwBinaryReader.ReadUInt32();
                    }
                    for (int i = 0; i <= 32; i++)
                    {
                        jwdHeader.strUDLTypeName[i] = GetText(jwwStream);
                        jwdHeader.lngUDLTypeSegment[i] = jwwBinaryReader.ReadUInt32();
                        for (int j = 1; j <= 10; j++)
                        {
                            jwdHeader.dblUDLTypePitch[i, j] = jwwBinaryReader.ReadDouble();
                        }
                    }
                }
                // Text presets 1 to 10 are read for every version.
                for (int i = 1; i <= 10; i++)
                {
                    jwdHeader.m_adMojiX[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_adMojiY[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_adMojiD[i] = jwwBinaryReader.ReadDouble();
                    jwdHeader.m_anMojiCol[i] = jwwBinaryReader.ReadUInt32();
                }
                jwdHeader.m_dMojiSizeX = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMojiSizeY = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMojiKankaku = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nMojiColor = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_nMojiShu = jwwBinaryReader.ReadUInt32();
                jwdHeader.m_dMojiSeiriGyouKan = jwwBinaryReader.ReadDouble();
                jwdHeader.m_dMojiSeiriSuu = jwwBinaryReader.ReadDouble();
                jwdHeader.m_nMojiKijunZureOn = jwwBinaryReader.ReadUInt32();
                // m_adMojiKijunZureX and m_adMojiKijunZureY are read for their full array lengths,
                // which must match the file layout.
                for (int i = 0; i <= jwdHeader.m_adMojiKijunZureX.Length - 1; i++)
                {
                    jwdHeader.m_adMojiKijunZureX[i] = jwwBinaryReader.ReadDouble();
                }
                for (int i = 0; i <= jwdHeader.m_adMojiKijunZureY.Length - 1; i++)
                {
                    jwdHeader.m_adMojiKijunZureY[i] = jwwBinaryReader.ReadDouble();
                }

                return 0;

            }
            catch (Exception)
            {
                //現在地を返す
                return jwwStream.Position;
            }
        }

        //文字列データ読み込み
        private static CDataMoji ReadText(Stream jwwStream)
        {
            // Text record: common fields, start and end points, m_nMojiShu, two sizes, spacing,
            // m_degKakudo, then font name and string as GetText values. ReadMeasure reads its
            // embedded text with this same method.
            var jwwBinaryReader = new BinaryReader(jwwStream);
            var argreadText = new CDataMoji();
            argreadText.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            argreadText.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            argreadText.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            argreadText.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            argreadText.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            argreadText.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            argreadText.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            argreadText.m_startX = jwwBinaryReader.ReadDouble();
            argreadText.m_startY = jwwBinaryReader.ReadDouble();
            argreadText.m_endX = jwwBinaryReader.ReadDouble();
            argreadText.m_endY = jwwBinaryReader.ReadDouble();
            argreadText.m_nMojiShu = jwwBinaryReader.ReadUInt32();
            argreadText.m_dSizeX = jwwBinaryReader.ReadDouble();
            argreadText.m_dSizeY = jwwBinaryReader.ReadDouble();
            argreadText.m_dKankaku = jwwBinaryReader.ReadDouble();
            argreadText.m_degKakudo = jwwBinaryReader.ReadDouble();
            argreadText.m_strFontName = GetText(jwwStream);
            argreadText.m_string = GetText(jwwStream);
            return argreadText;
        }
        //寸法データ読み込み
        private static CDataSunpou ReadMeasure(Stream jwwStream, long lngVersion)
        {
            // Measure record: its own common fields, then a full line record and a full text
            // record, each with their own common fields. From JW_VERSION_42 a 16-bit m_bSxfMode,
            // the lines m_SenHo1 and m_SenHo2, and four point records follow. For older versions
            // these members stay as constructed, and ModifyDataSet checks them for null.
            var udtMeasure = new CDataSunpou();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtMeasure.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtMeasure.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtMeasure.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtMeasure.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtMeasure.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtMeasure.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtMeasure.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtMeasure.SenData = ReadLine(jwwStream);
            udtMeasure.MojiData = ReadText(jwwStream);
            if (JwwConst.JW_VERSION_42 <= lngVersion)
            {
                udtMeasure.m_bSxfMode = jwwBinaryReader.ReadUInt16();
                udtMeasure.m_SenHo1 = ReadLine(jwwStream);
                udtMeasure.m_SenHo2 = ReadLine(jwwStream);
                udtMeasure.m_Ten1 = ReadDot(jwwStream);
                udtMeasure.m_Ten2 = ReadDot(jwwStream);
                udtMeasure.m_TenHo1 = ReadDot(jwwStream);
                udtMeasure.m_TenHo2 = ReadDot(jwwStream);
            }
            return udtMeasure;
        }
        //ブロック挿入読み込み
        private static CDataBlock ReadBlock(Stream jwwStream)
        {
            // Block insertion: insertion point, X and Y scale, rotation in radians, then the
            // 32-bit block number that jwdListIndex maps to a definition.
            var udtBlock = new CDataBlock();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtBlock.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtBlock.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtBlock.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtBlock.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtBlock.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtBlock.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtBlock.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtBlock.m_DPKijunTenX = jwwBinaryReader.ReadDouble();
            udtBlock.m_DPKijunTenY = jwwBinaryReader.ReadDouble();
            udtBlock.m_dBairitsuX = jwwBinaryReader.ReadDouble();
            udtBlock.m_dBairitsuY = jwwBinaryReader.ReadDouble();
            udtBlock.m_radKaitenKaku = jwwBinaryReader.ReadDouble();
            udtBlock.m_nNumber = jwwBinaryReader.ReadUInt32();
            return udtBlock;
        }
        //円または円弧データ読み込み
        private static CDataEnko ReadEnko(Stream jwwStream)
        {
            // Arc record: common fields, m_startX and m_startY, m_dHankei, three rad-prefixed
            // doubles, m_dHenpeiRitsu, then the 32-bit m_bZenEnFlg.
            var udtEllipse = new CDataEnko();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtEllipse.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtEllipse.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtEllipse.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtEllipse.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtEllipse.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtEllipse.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtEllipse.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtEllipse.m_startX = jwwBinaryReader.ReadDouble();
            udtEllipse.m_startY = jwwBinaryReader.ReadDouble();
            udtEllipse.m_dHankei = jwwBinaryReader.ReadDouble();
            udtEllipse.m_radKaishiKaku = jwwBinaryReader.ReadDouble();
            udtEllipse.m_radEnkoKaku = jwwBinaryReader.ReadDouble();
            udtEllipse.m_radKatamukiKaku = jwwBinaryReader.ReadDouble();
            udtEllipse.m_dHenpeiRitsu = jwwBinaryReader.ReadDouble();
            udtEllipse.m_bZenEnFlg = jwwBinaryReader.ReadUInt32();
            return udtEllipse;
        }
        //点データ読み込み
        private static CDataTen ReadDot(Stream jwwStream)
        {
            // Point record: common fields, position and m_bKariten. Only when the pen style byte
            // is 100 do m_nCode, a rotation and m_dBairitsu follow; otherwise those members are
            // not read.
            var udtTen = new CDataTen();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtTen.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtTen.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtTen.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtTen.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtTen.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtTen.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtTen.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtTen.m_startX = jwwBinaryReader.ReadDouble();
            udtTen.m_startY = jwwBinaryReader.ReadDouble();
            udtTen.m_bKariten = jwwBinaryReader.ReadUInt32();
            if (udtTen.baseData.m_nPenStyle == 100)
            {
                udtTen.m_nCode = jwwBinaryReader.ReadUInt32();
                udtTen.m_radKaitenKaku = jwwBinaryReader.ReadDouble();
                udtTen.m_dBairitsu = jwwBinaryReader.ReadDouble();
            }
            return udtTen;
        }
        //ソリッドデータ読み込み
        private static CDataSolid ReadSolid(Stream jwwStream)
        {
            // Solid record: four points, with a 32-bit m_Color following only when the pen colour
            // is 10.
            var udtSolid = new CDataSolid();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtSolid.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtSolid.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtSolid.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtSolid.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtSolid.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtSolid.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtSolid.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtSolid.m_startX = jwwBinaryReader.ReadDouble();
            udtSolid.m_startY = jwwBinaryReader.ReadDouble();
            udtSolid.m_endX = jwwBinaryReader.ReadDouble();
            udtSolid.m_endY = jwwBinaryReader.ReadDouble();
            udtSolid.m_DPoint2X = jwwBinaryReader.ReadDouble();
            udtSolid.m_DPoint2Y = jwwBinaryReader.ReadDouble();
            udtSolid.m_DPoint3X = jwwBinaryReader.ReadDouble();
            udtSolid.m_DPoint3Y = jwwBinaryReader.ReadDouble();
            if (udtSolid.baseData.m_nPenColor == 10)
            {
                udtSolid.m_Color = jwwBinaryReader.ReadUInt32();
            }
            return udtSolid;
        }
        //線分データ読み込み
        private static CDataSen ReadLine(Stream jwwStream)
        {
            // Line record: common fields, then start and end points; measure records also contain
            // lines read this way.
            var udtLine = new CDataSen();
            var jwwBinaryReader = new BinaryReader(jwwStream);
            udtLine.baseData.m_lGroup = jwwBinaryReader.ReadUInt32();
            udtLine.baseData.m_nPenStyle = jwwBinaryReader.ReadByte();
            udtLine.baseData.m_nPenColor = jwwBinaryReader.ReadUInt16();
            udtLine.baseData.m_nPenWidth = jwwBinaryReader.ReadUInt16();
            udtLine.baseData.m_nLayer = jwwBinaryReader.ReadUInt16();
            udtLine.baseData.m_nGLayer = jwwBinaryReader.ReadUInt16();
            udtLine.baseData.m_sFlg = jwwBinaryReader.ReadUInt16();
            udtLine.m_startX = jwwBinaryReader.ReadDouble();
            udtLine.m_startY = jwwBinaryReader.ReadDouble();
            udtLine.m_endX = jwwBinaryReader.ReadDouble();
            udtLine.m_endY = jwwBinaryReader.ReadDouble();
            return udtLine;
        }



        //ファイル読込
        public long JwwRead0(string jwdFileName, ref JwwData jwData)
        {
            // Opens the file and runs ReadHeaderTop, ReadHeaderNext and ReadData in that order on
            // one stream, showing a message box for each failure. Returns 0 on success, -1 for a
            // wrong signature, -2 for a version outside 351, 600, JW_VERSION_42 and JW_VERSION_70,
            // the stream position when the header body fails, -3 when ReadData returns an error
            // text, -4 for IO errors and -5 for other exceptions.
            try
            {
                long ReadJwdData0_Renamed;

                jwData.jwdFileName = jwdFileName;
                // FileMode.Open on a missing file throws FileNotFoundException, which the outer
                // catch turns into -4.
                System.IO.Stream jwwStream = new System.IO.FileStream(jwData.jwdFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                try
                {
                    // The header is reset before reading, so fields not present in older versions,
                    // such as the pens from 100 up, keep their template values.
                    ClearHeader(ref jwData.jwdHeader);
                    long lngVersion;
                    lngVersion = ReadHeaderTop(jwwStream, ref jwData.jwdHeader);

                    switch (lngVersion)
                    {
                        // 0 here means the signature did not match.
                        case 0:
                            System.Windows.MessageBox.Show("読み込みエラーです");
                            ReadJwdData0_Renamed = -1;
                            return ReadJwdData0_Renamed;
                        case JwwConst.JW_VERSION_42:
                        case 600:
                        case JwwConst.JW_VERSION_70:
                        case 351:
                            ReadJwdData0_Renamed = ReadHeaderNext(jwwStream, ref jwData.jwdHeader);
                            break;
                        default:
                            {
                                System.Windows.MessageBox.Show("読み込みエラーです(対応していないVersion)");
                                ReadJwdData0_Renamed = -2;
                                return ReadJwdData0_Renamed;
                            }
                    }


                    string strReadData;

                    // Draw data is cleared before ReadData so that lists from an earlier load into
                    // the same JwwData do not remain, even when the header failed.
                    ClearDrawData(ref jwData.jwdDrawData);
                    // ReadHeaderNext returns 0 only when the whole header was read; a nonzero
                    // stream position skips ReadData and becomes the return value.
                    if (ReadJwdData0_Renamed == 0)
                    {
                        strReadData = ReadData(jwwStream, ref jwData);
                        if (strReadData != "")
                        {
                            System.Windows.MessageBox.Show(strReadData + "\r\n");
                            ReadJwdData0_Renamed = -3;
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("読み込みエラーです");
                    }
                    // Cached for JwwadScale; the early -1 and -2 returns do not reach this line.
                    jData = jwData;

                    return ReadJwdData0_Renamed;
                }
                finally
                {
                    // The stream is closed on every return, including the early -1 and -2 returns.
                    jwwStream?.Dispose();
                }
            }
            catch (Exception ex)
            {
                // EndOfStreamException from a truncated file derives from IOException, so it lands
                // here with code -4; the plain exceptions thrown for bad image counts or counter
                // values give -5.
                if (ex is System.IO.IOException || ex is FileNotFoundException || ex is System.IO.FileLoadException)
                {
                    //ファイルが見つからない
                    System.Windows.MessageBox.Show("読み込みエラーです\r\n　" + ex.Message);
                    return -4;
                }
                else
                {
                    System.Windows.MessageBox.Show("読み込みエラーです");
                    return -5;
                }
            }


        }
        //データセット要素クリア
        private static DataSet ClearTypeData(DataSet jwdDataSet, JwwCommon.DataType dataType)
        {
            // Removes every object of one type along with its draw entries. DataCount is taken
            // from the list before the list is replaced. Non-matching draw entries move down over
            // removed ones from index 1, and then as many trailing entries as the list held are
            // cut off. Example: draw order [_, Sen, Block, Sen, Block] for jwdBlock gives
            // DataCount 1, compacts to [_, Sen, Sen, …], and RemoveRange(3, 2) leaves three
            // entries. An empty list gives DataCount -1 and removes nothing.
            var localjwdDataSet = jwdDataSet;
            int DataCount;
            switch (dataType)
            {
                case JwwCommon.DataType.jwdSen:
                    DataCount = localjwdDataSet.jwdDataSen.Count - 1; jwdDataSet.jwdDataSen = new List<CDataSen>(1);
                    break;
                case JwwCommon.DataType.jwdEnko:
                    DataCount = localjwdDataSet.jwdDataEnko.Count - 1; jwdDataSet.jwdDataEnko = new List<CDataEnko>(1);
                    break;
                case JwwCommon.DataType.jwdTen:
                    DataCount = localjwdDataSet.jwdDataTen.Count - 1; jwdDataSet.jwdDataTen = new List<CDataTen>(1);
                    break;
                case JwwCommon.DataType.jwdMoji:
                    DataCount = localjwdDataSet.jwdDataMoji.Count - 1; jwdDataSet.jwdDataMoji = new List<CDataMoji>(1);
                    break;
                case JwwCommon.DataType.jwdSolid:
                    DataCount = localjwdDataSet.jwdDataSolid.Count - 1; jwdDataSet.jwdDataSolid = new List<CDataSolid>(1);
                    break;
                case JwwCommon.DataType.jwdSunpou:
                    DataCount = localjwdDataSet.jwdDataSunpou.Count - 1; jwdDataSet.jwdDataSunpou = new List<CDataSunpou>(1);
                    break;
                case JwwCommon.DataType.jwdBlock:
                    DataCount = localjwdDataSet.jwdDataBlock.Count - 1; jwdDataSet.jwdDataBlock = new List<CDataBlock>(1);
                    break;
                default:
                    DataCount = 0;
                    break;
            }

            //該当する描画オーダを消去し、繰り上げる
            int n = 1;
            for (int i = 1; i <= jwdDataSet.jwdDrawOrder.Count - 1; i++)
            {
                if (jwdDataSet.jwdDrawOrder[i].intDataType != (ushort)dataType)
                {
                    localjwdDataSet.jwdDrawOrder[n] = jwdDataSet.jwdDrawOrder[i];
                    n = n + 1;

                }
            }
            localjwdDataSet.jwdDrawOrder.RemoveRange(jwdDataSet.jwdDrawOrder.Count - DataCount - 1, DataCount + 1);

            return localjwdDataSet;
        }

        //描画オーダを消去
        private static bool DeleteDrawOrder(ref DataSet jwdDataSet, JwwCommon.DataType dataType, int iDataNumber)
        {
            //該当する描画オーダを検索
            int i = iDataNumber;
            // Finds the draw entry for object iDataNumber of the given type, searching from index
            // iDataNumber, since lists filled in draw order put the n-th object (0-based) at draw
            // index n + 1 or later. Later entries shift down one, and entries of the same type
            // have iDataTypeOrder reduced by one to match the shortened list. Example: blocks at
            // draw 2, 4 and 5; deleting block 1 moves entry 5 to 4 with order 2 becoming 1.
            // Returns false, with nothing changed, when no entry matches.
            for (; i <= jwdDataSet.jwdDrawOrder.Count - 1; i++)
            {
                if (iDataNumber == jwdDataSet.jwdDrawOrder[i].iDataTypeOrder && jwdDataSet.jwdDrawOrder[i].intDataType == (ushort)dataType)
                    break;
            }

            //該当する描画オーダが存在したとき
            if (jwdDataSet.jwdDrawOrder.Count - 1 < i)
            {
                return false;
            }
            else
            {
                //該当する描画オーダを消去し、繰り上げる
                for (; i <= jwdDataSet.jwdDrawOrder.Count - 1 - 1; i++)
                {
                    jwdDataSet.jwdDrawOrder[i] = jwdDataSet.jwdDrawOrder[i + 1];
                    if (jwdDataSet.jwdDrawOrder[i].intDataType == (ushort)dataType)
                    {
                        jwdDataSet.jwdDrawOrder[i].iDataTypeOrder = jwdDataSet.jwdDrawOrder[i].iDataTypeOrder - 1;
                    }
                }
            }

            jwdDataSet.jwdDrawOrder.RemoveAt(jwdDataSet.jwdDrawOrder.Count - 1);
            return true;

        }
        //ブロックデータ消去
        private bool DeleteBlockData(ref DataSet jwdDataSet, int iDataNumber)
        {
            // Removes insertion iDataNumber by shifting later insertions down and dropping the
            // last one, then removes its draw entry through DeleteDrawOrder, whose result is not
            // checked. Returns false only for an index outside 0 to Count - 1.
            int lngMax = jwdDataSet.jwdDataBlock.Count - 1;

            if (iDataNumber < 0 || lngMax < iDataNumber)
            {
                return false;
            }
            for (int i = iDataNumber; i <= lngMax - 1; i++)
            {
                jwdDataSet.jwdDataBlock[i] = jwdDataSet.jwdDataBlock[i + 1];
            }
            jwdDataSet.jwdDataBlock.RemoveAt(lngMax);

            DeleteDrawOrder(ref jwdDataSet, JwwCommon.DataType.jwdBlock, iDataNumber);
            return true;
        }

        //DataSet同士を結合
        private DataSet CombineDataSet(DataSet udtDataSet1, DataSet udtDataSet2)
        {
            // Appends udtDataSet2's objects to udtDataSet1 in udtDataSet2's draw order, changing
            // and returning udtDataSet1 itself. Each list is first padded with as many empty slots
            // as udtDataSet2 has of that type, and the draw order grows by udtDataSet2's entries
            // except its slot 0. Each copied draw entry has its type position raised by
            // udtDataSet1's old count for that type, and the object is copied into that slot.
            // Example: with 3 lines and draw Count 5 in the first set, a line at position 0, draw
            // 1 in the second set goes to draw 5 and line slot 3.
            var UdtDataSet = udtDataSet1;
            //データ長取得
            int lngMaxSen1 = udtDataSet1.jwdDataSen.Count;
            int lngMaxEnko1 = udtDataSet1.jwdDataEnko.Count;
            int lngMaxTen1 = udtDataSet1.jwdDataTen.Count;
            int lngMaxMoji1 = udtDataSet1.jwdDataMoji.Count;
            int lngMaxSolid1 = udtDataSet1.jwdDataSolid.Count;
            int lngMaxSunpou1 = udtDataSet1.jwdDataSunpou.Count;
            int lngMaxBlock1 = udtDataSet1.jwdDataBlock.Count;
            int lngMaxDrawOrder1 = udtDataSet1.jwdDrawOrder.Count - 1;

            //配列を拡張
            var withBlock = UdtDataSet;
            withBlock.jwdDataSen.AddRange(new CDataSen[udtDataSet2.jwdDataSen.Count]);
            withBlock.jwdDataEnko.AddRange(new CDataEnko[udtDataSet2.jwdDataEnko.Count]);
            withBlock.jwdDataTen.AddRange(new CDataTen[udtDataSet2.jwdDataTen.Count]);
            withBlock.jwdDataMoji.AddRange(new CDataMoji[udtDataSet2.jwdDataMoji.Count]);
            withBlock.jwdDataSolid.AddRange(new CDataSolid[udtDataSet2.jwdDataSolid.Count]);
            withBlock.jwdDataSunpou.AddRange(new CDataSunpou[udtDataSet2.jwdDataSunpou.Count]);
            withBlock.jwdDataBlock.AddRange(new CDataBlock[udtDataSet2.jwdDataBlock.Count]);

            withBlock.jwdDrawOrder.AddRange(new DrawOrder[udtDataSet2.jwdDrawOrder.Count - 1]);

            //データ結合
            for (int i = lngMaxDrawOrder1 + 1; i <= lngMaxDrawOrder1 + udtDataSet2.jwdDrawOrder.Count - 1; i++)
            {
                // The draw entry and the object are both taken with Copy, and only the copies are
                // changed.
                withBlock.jwdDrawOrder[i] = udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].Copy();
                switch (udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].intDataType)//データ種類
                {
                    case 1://線分データ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxSen1;
                            withBlock.jwdDataSen[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataSen[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 2://円弧データ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxEnko1;
                            withBlock.jwdDataEnko[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataEnko[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 3://点データ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxTen1;
                            withBlock.jwdDataTen[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataTen[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 4://文字データ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxMoji1;
                            withBlock.jwdDataMoji[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataMoji[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 5://ソリッドデータ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxSolid1;
                            withBlock.jwdDataSolid[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataSolid[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 6://寸法データ
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxSunpou1;
                            withBlock.jwdDataSunpou[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataSunpou[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }

                    case 7://ブロック挿入
                        {
                            withBlock.jwdDrawOrder[i].iDataTypeOrder = withBlock.jwdDrawOrder[i].iDataTypeOrder + lngMaxBlock1;
                            withBlock.jwdDataBlock[withBlock.jwdDrawOrder[i].iDataTypeOrder] = udtDataSet2.jwdDataBlock[udtDataSet2.jwdDrawOrder[i - lngMaxDrawOrder1].iDataTypeOrder].Copy();
                            break;
                        }
                }
            }
            return UdtDataSet;
        }

        //ブロック要素から編集したデータを取得する
        public DataSet BLK2data(JwwData udtJwwData, CDataBlock ssBlock)
        {

            DataSet argBLK2data;
            try
            {
                // Expands one block insertion into plain geometry. The definition is found through
                // jwdListIndex[m_nNumber] and copied. Nested insertions are expanded recursively
                // and appended, taking the nested insertion's layer unless its pen style has bit
                // 0x40 set. The result is then scaled about the origin, given the outer layer
                // under the same 0x40 rule, rotated about the origin and moved to the insertion
                // point. Example: point (1, 0) with scale 2 × 1, angle π/2 and insertion point
                // (10, 5) becomes (2, 0), then (0, 2), then (10, 7).
                argBLK2data = udtJwwData.jwdDrawData.jwdListData[udtJwwData.jwdDrawData.jwdListIndex[(int)ssBlock.m_nNumber]].m_DataList.Copy();
                // The block count is fixed before the loop. Expanded results have no insertions
                // left, so appending them does not lengthen the list being walked.
                long lngMaxBlock = argBLK2data.jwdDataBlock.Count - 1;

                //内側のブロックを処理
                for (int i = 0; i <= lngMaxBlock; i++)
                {
                    var a = BLK2data(udtJwwData, argBLK2data.jwdDataBlock[i]);
                    if ((argBLK2data.jwdDataBlock[i].baseData.m_nPenStyle & 0x40) != 0x40)
                    {
                        a = SetDataSetLayer(a, argBLK2data.jwdDataBlock[i].baseData.m_nGLayer, argBLK2data.jwdDataBlock[i].baseData.m_nLayer);
                    }
                    argBLK2data = CombineDataSet(argBLK2data, a);
                }
                // Insertions and their draw entries are dropped after their contents were
                // appended, so the result holds no block references.
                argBLK2data = ClearTypeData(argBLK2data, JwwCommon.DataType.jwdBlock);

                //拡大縮小を処理
                argBLK2data = ModifyDataSet(argBLK2data, udtJwwData, 0.0, 0.0, 0.0, 0.0, ssBlock.m_dBairitsuX, ssBlock.m_dBairitsuY, 0.0);

                //レイヤーを置き換える
                if ((ssBlock.baseData.m_nPenStyle & 0x40) != 0x40)
                {
                    argBLK2data = SetDataSetLayer(argBLK2data, ssBlock.baseData.m_nGLayer, ssBlock.baseData.m_nLayer);
                }
                //回転と移動
                argBLK2data = ModifyDataSet(argBLK2data, udtJwwData, 0.0, 0.0, ssBlock.m_DPKijunTenX, ssBlock.m_DPKijunTenY, 1.0, 1.0, ssBlock.m_radKaitenKaku);
                return argBLK2data;
            }
            catch (Exception ex)
            {
                // Only array index errors, such as a block number beyond jwdListIndex, are
                // reported and turned into an empty set. List index errors raise
                // ArgumentOutOfRangeException and are rethrown with all other exceptions.
                if (ex is IndexOutOfRangeException)
                {
                    //（ブロックに存在しない箇所を参照した）
                    System.Windows.MessageBox.Show("ブロックデータが不正です");
                    argBLK2data = new DataSet();
                    ClearDataSet(ref argBLK2data);
                    return argBLK2data;
                }
                else
                {
                    throw;
                }
            }
        }
        //データセット要素移動
        private DataSet ModifyDataSet(DataSet jwdDataSet, JwwData udtJwwData, double dblOriginX, double dblOriginY, double dblOffsetX = 0, double dblOffsetY = 0, double dblScaleX = 1, double dblScaleY = 1, double dblAngle = 0)
        {
            // Works on the result of jwdDataSet.Copy() and applies one transform to every object
            // through MovePoint: scale about the origin, optional rotation, then the offset.
            // Insertions are handled first, so any geometry expanded from them is appended before
            // the loops below and is then transformed with the rest.
            var newDataSet = jwdDataSet.Copy();

            //ブロックの回転を処理する
            for (int i = newDataSet.jwdDataBlock.Count - 1; i >= 0; i += -1)
            {
                // ModifyBlock only multiplies an insertion's own scale factors, which act along
                // the block's rotated axes. A rotated insertion under any scale other than 1 × 1
                // is therefore expanded with BLK2data and deleted instead. The loop runs backwards
                // so that deleting index i does not shift insertions still to be visited.
                if (newDataSet.jwdDataBlock[i].m_radKaitenKaku == 0 || (dblScaleX == 1 && dblScaleY == 1))
                {
                    newDataSet.jwdDataBlock[i] = ModifyBlock(newDataSet.jwdDataBlock[i], dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
                }
                else
                {
                    var a = BLK2data(udtJwwData, newDataSet.jwdDataBlock[i]);
                    newDataSet = CombineDataSet(newDataSet, a);
                    DeleteBlockData(ref newDataSet, i);
                }
            }
            for (int i = 0; i <= newDataSet.jwdDataSen.Count - 1; i++)
            {
                newDataSet.jwdDataSen[i] = ModifyLine(newDataSet.jwdDataSen[i], dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
            }
            //線分以外の要素も同じく移動する
            void Move(ref double dblX, ref double dblY)
            {
                // Move writes MovePoint's result back through the ref parameters, changing the
                // object's fields in place.
                var a = MovePoint(dblX, dblY, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
                dblX = a.DblX;
                dblY = a.DblY;
            }
            void MoveText(CDataMoji udtText)
            {
                Move(ref udtText.m_startX, ref udtText.m_startY);
                Move(ref udtText.m_endX, ref udtText.m_endY);
                // Sizes scale per axis and spacing follows the X scale. m_degKakudo is kept in
                // degrees, so the radian angle is converted; for example, π/2 adds 90.
                udtText.m_dSizeX *= dblScaleX;
                udtText.m_dSizeY *= dblScaleY;
                udtText.m_dKankaku *= dblScaleX;
                udtText.m_degKakudo += dblAngle * 180.0 / Math.PI;
            }
            void MoveDot(CDataTen udtDot)
            {
                // Null points are skipped, since measure records fill their point members only
                // from JW_VERSION_42.
                if (udtDot == null) return;
                Move(ref udtDot.m_startX, ref udtDot.m_startY);
                udtDot.m_radKaitenKaku += dblAngle;
            }
            foreach (var udtArc in newDataSet.jwdDataEnko)
            {
                Move(ref udtArc.m_startX, ref udtArc.m_startY);
                // Radius follows the X scale and the ratio is corrected by Y/X, so radius × ratio
                // follows the Y scale. Example: scale 2 × 1 doubles the radius and halves the
                // ratio, leaving radius × ratio unchanged.
                udtArc.m_dHankei *= dblScaleX;
                udtArc.m_dHenpeiRitsu *= dblScaleY / dblScaleX;
                udtArc.m_radKatamukiKaku += dblAngle;
            }
            // ForEach runs MoveDot and MoveText on each object, which change it in place.
            newDataSet.jwdDataTen.ForEach(MoveDot);
            newDataSet.jwdDataMoji.ForEach(MoveText);
            foreach (var udtSolid in newDataSet.jwdDataSolid)
            {
                Move(ref udtSolid.m_startX, ref udtSolid.m_startY);
                Move(ref udtSolid.m_endX, ref udtSolid.m_endY);
                Move(ref udtSolid.m_DPoint2X, ref udtSolid.m_DPoint2Y);
                Move(ref udtSolid.m_DPoint3X, ref udtSolid.m_DPoint3Y);
            }
            foreach (var udtMeasure in newDataSet.jwdDataSunpou)
            {
                // Measure records apply the same line, text and point transforms to their parts;
                // their own common fields hold no coordinates.
                udtMeasure.SenData = ModifyLine(udtMeasure.SenData, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
                MoveText(udtMeasure.MojiData);
                //補助線と点はVer.4.2以降のみ
                if (udtMeasure.m_SenHo1 != null) udtMeasure.m_SenHo1 = ModifyLine(udtMeasure.m_SenHo1, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
                if (udtMeasure.m_SenHo2 != null) udtMeasure.m_SenHo2 = ModifyLine(udtMeasure.m_SenHo2, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
                MoveDot(udtMeasure.m_Ten1);
                MoveDot(udtMeasure.m_Ten2);
                MoveDot(udtMeasure.m_TenHo1);
                MoveDot(udtMeasure.m_TenHo2);
            }
            return newDataSet;
        }

        //線分データ移動
        private static CDataSen ModifyLine(CDataSen udtLine, double dblOriginX, double dblOriginY, double dblOffsetX = 0, double dblOffsetY = 0, double dblScaleX = 1, double dblScaleY = 1, double dblAngle = 0)
        {
            // Moves both end points through MovePoint with the same parameters, and returns the
            // line holding the new coordinates.
            var newLine = udtLine;
            var a = MovePoint(udtLine.m_startX, udtLine.m_startY, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
            newLine.m_startX = a.DblX;
            newLine.m_startY = a.DblY;

            a = MovePoint(udtLine.m_endX, udtLine.m_endY, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);
            newLine.m_endX = a.DblX;
            newLine.m_endY = a.DblY;

            return newLine;
        }
        //点データ移動
        private static PointDBLi MovePoint(double dblX, double dblY, double dblOriginX, double dblOriginY, double dblOffsetX = 0, double dblOffsetY = 0, double dblScaleX = 1, double dblScaleY = 1, double dblAngle = 0, ushort intInfomation = 0)
        {
            // Subtracts the origin, scales each axis, rotates by dblAngle radians (x cos − y sin,
            // x sin + y cos) when it is not 0, adds the origin back, and adds the offset
            // multiplied by the scale. Angle 0 skips the trigonometry, so coordinates stay exact.
            // Example: origin (0, 0), offset (10, 5), scale 2 × 2 and no rotation turn (1, 1) into
            // (22, 12). BLK2data avoids the scaled offset by scaling with offset 0 and moving with
            // scale 1.
            var udtPoint = new PointDBLi();
            double dblPX, dblPY;
            dblPX = (dblX - dblOriginX) * dblScaleX;
            dblPY = (dblY - dblOriginY) * dblScaleY;
            if (dblAngle == 0)
            {
                udtPoint.DblX = dblPX + dblOriginX + dblOffsetX * dblScaleX;
                udtPoint.DblY = dblPY + dblOriginY + dblOffsetY * dblScaleY;
            }
            else
            {
                udtPoint.DblX = dblPX * Math.Cos(dblAngle) - dblPY * Math.Sin(dblAngle) + dblOriginX + dblOffsetX * dblScaleX;
                udtPoint.DblY = dblPX * Math.Sin(dblAngle) + dblPY * Math.Cos(dblAngle) + dblOriginY + dblOffsetY * dblScaleY;
            }
            udtPoint.Info = intInfomation;
            return udtPoint;
        }
        //レイヤー番号置換
        private static DataSet SetDataSetLayer(DataSet jwdDataSet, ushort intGLayer, ushort intLayer)
        {
            // Writes the group and layer into every line, arc, point, text, solid and measure in
            // place, and returns the same set. Block insertions keep their own layers, and the
            // lines, text and points inside measures are not changed.
            var newDataSet = jwdDataSet;

            //図形
            for (int i = 0; i < jwdDataSet.jwdDataSen.Count; i++)
            {
                newDataSet.jwdDataSen[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataSen[i].baseData.m_nLayer = intLayer;
            }
            for (int i = 0; i < jwdDataSet.jwdDataEnko.Count; i++)
            {
                newDataSet.jwdDataEnko[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataEnko[i].baseData.m_nLayer = intLayer;

            }
            for (int i = 0; i < jwdDataSet.jwdDataTen.Count; i++)
            {
                newDataSet.jwdDataTen[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataTen[i].baseData.m_nLayer = intLayer;

            }
            for (int i = 0; i < jwdDataSet.jwdDataMoji.Count; i++)
            {
                newDataSet.jwdDataMoji[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataMoji[i].baseData.m_nLayer = intLayer;

            }
            for (int i = 0; i < jwdDataSet.jwdDataSolid.Count; i++)
            {
                newDataSet.jwdDataSolid[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataSolid[i].baseData.m_nLayer = intLayer;
            }
            for (int i = 0; i < jwdDataSet.jwdDataSunpou.Count; i++)
            {
                newDataSet.jwdDataSunpou[i].baseData.m_nGLayer = intGLayer;
                newDataSet.jwdDataSunpou[i].baseData.m_nLayer = intLayer;
            }
            return newDataSet;
        }
        //ブロック要素移動
        private static CDataBlock ModifyBlock(CDataBlock ssBlock, double dblOriginX, double dblOriginY, double dblOffsetX = 0, double dblOffsetY = 0, double dblScaleX = 1, double dblScaleY = 1, double dblAngle = 0)
        {
            // Moves the insertion point with MovePoint, multiplies the insertion's scale factors,
            // and adds the angle. The angle is then reduced with Truncate, which keeps its sign: 7
            // rad becomes about 0.717 and −7 rad about −0.717, so the result lies strictly between
            // −2π and 2π.
            const double DBL2PI = Math.PI * 2.0;
            var newBlock = ssBlock;

            var a = MovePoint(ssBlock.m_DPKijunTenX, ssBlock.m_DPKijunTenY, dblOriginX, dblOriginY, dblOffsetX, dblOffsetY, dblScaleX, dblScaleY, dblAngle);

            newBlock.m_DPKijunTenX = a.DblX;
            newBlock.m_DPKijunTenY = a.DblY;

            newBlock.m_dBairitsuX = newBlock.m_dBairitsuX * dblScaleX;
            newBlock.m_dBairitsuY = newBlock.m_dBairitsuY * dblScaleY;
            newBlock.m_radKaitenKaku = newBlock.m_radKaitenKaku + dblAngle;
            newBlock.m_radKaitenKaku = newBlock.m_radKaitenKaku - Math.Truncate(newBlock.m_radKaitenKaku / DBL2PI) * DBL2PI;

            return newBlock;
        }
    }
}
