/*
 * Defines the JWW record classes and the containers that group them. Each record carries its own
 * CData base attributes beside its fields. Records that override GetEnumerator yield the base
 * pairs first, then their own fields as name/value pairs, the key from nameof and the value passed
 * through Common.GetBytes, in declaration order, which fixes the sequence a consumer of the
 * enumeration receives. The container classes only hold references and contain no logic.
 */
using System.Collections.Generic;

namespace PictureWriter.JwwWriter.JwwClasses
{
    /// <summary>
    /// Filled by CJwwData from each Line and from each table border edge.
    /// </summary>
    internal class CDataSen : JwdBaseControl<CDataSen>
    {
        /// <summary>
        /// Created with the record, so SetDefaultBaseData can write into it without a null check.
        /// </summary>
        public CData baseData = new CData();

        public double m_startX;
        public double m_startY;
        public double m_endX;
        public double m_endY;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Each base pair is re-yielded with the same key and value, so base attributes always
            // precede the segment coordinates.
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            // Keys come from nameof, so renaming a field changes the key a consumer sees.
            yield return new KeyValuePair<string, object>(nameof(m_startX), Common.GetBytes(m_startX));
            yield return new KeyValuePair<string, object>(nameof(m_startY), Common.GetBytes(m_startY));
            yield return new KeyValuePair<string, object>(nameof(m_endX), Common.GetBytes(m_endX));
            yield return new KeyValuePair<string, object>(nameof(m_endY), Common.GetBytes(m_endY));
            yield break;
        }
    }

    /// <summary>
    /// Shared by arcs and circles; MakeWriteData sets m_bZenEnFlg to 0 for arcs and 1 for circles,
    /// which also get a sweep of 2π.
    /// </summary>
    internal class CDataEnko : JwdBaseControl<CDataEnko>
    {
        public CData baseData = new CData();

        /// <summary>
        /// Here the start fields hold the centre, copied from pc.
        /// </summary>
        public double m_startX;
        public double m_startY;
        public double m_dHankei;
        /// <summary>
        /// MakeWriteData stores both angles in radians, the second as a sweep from the first rather
        /// than an end angle.
        /// </summary>
        public double m_radKaishiKaku;
        public double m_radEnkoKaku;
        public double m_radKatamukiKaku;
        public double m_dHenpeiRitsu;
        public uint m_bZenEnFlg;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            yield return new KeyValuePair<string, object>(nameof(m_startX), Common.GetBytes(m_startX));
            yield return new KeyValuePair<string, object>(nameof(m_startY), Common.GetBytes(m_startY));
            yield return new KeyValuePair<string, object>(nameof(m_dHankei), Common.GetBytes(m_dHankei));
            yield return new KeyValuePair<string, object>(nameof(m_radKaishiKaku), Common.GetBytes(m_radKaishiKaku));
            yield return new KeyValuePair<string, object>(nameof(m_radEnkoKaku), Common.GetBytes(m_radEnkoKaku));
            yield return new KeyValuePair<string, object>(nameof(m_radKatamukiKaku), Common.GetBytes(m_radKatamukiKaku));
            yield return new KeyValuePair<string, object>(nameof(m_dHenpeiRitsu), Common.GetBytes(m_dHenpeiRitsu));
            yield return new KeyValuePair<string, object>(nameof(m_bZenEnFlg), Common.GetBytes(m_bZenEnFlg));
            yield break;
        }
    }

    /// <summary>
    /// Filled from each Point: m_dBairitsu takes the point's w and the other three own fields are
    /// set to 0.
    /// </summary>
    internal class CDataTen : JwdBaseControl<CDataTen>
    {
        public CData baseData = new CData();

        public double m_startX;
        public double m_startY;
        public uint m_bKariten;
        public uint m_nCode;
        public double m_radKaitenKaku;
        public double m_dBairitsu;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            yield return new KeyValuePair<string, object>(nameof(m_startX), Common.GetBytes(m_startX));
            yield return new KeyValuePair<string, object>(nameof(m_startY), Common.GetBytes(m_startY));
            yield return new KeyValuePair<string, object>(nameof(m_bKariten), Common.GetBytes(m_bKariten));
            yield return new KeyValuePair<string, object>(nameof(m_nCode), Common.GetBytes(m_nCode));
            yield return new KeyValuePair<string, object>(nameof(m_radKaitenKaku), Common.GetBytes(m_radKaitenKaku));
            yield return new KeyValuePair<string, object>(nameof(m_dBairitsu), Common.GetBytes(m_dBairitsu));
            yield break;
        }
    }

    /// <summary>
    /// Filled from each Text and from grid cell text; unlike the radian angles of CDataEnko,
    /// m_degKakudo is set in degrees.
    /// </summary>
    internal class CDataMoji : JwdBaseControl<CDataMoji>
    {
        public CData baseData = new CData();

        public double m_startX;
        public double m_startY;
        public double m_endX;
        public double m_endY;
        public uint m_nMojiShu;
        public double m_dSizeX;
        public double m_dSizeY;
        public double m_dKankaku;
        public double m_degKakudo;
        public string m_strFontName;
        public string m_string;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            yield return new KeyValuePair<string, object>(nameof(m_startX), Common.GetBytes(m_startX));
            yield return new KeyValuePair<string, object>(nameof(m_startY), Common.GetBytes(m_startY));
            yield return new KeyValuePair<string, object>(nameof(m_endX), Common.GetBytes(m_endX));
            yield return new KeyValuePair<string, object>(nameof(m_endY), Common.GetBytes(m_endY));
            yield return new KeyValuePair<string, object>(nameof(m_nMojiShu), Common.GetBytes(m_nMojiShu));
            yield return new KeyValuePair<string, object>(nameof(m_dSizeX), Common.GetBytes(m_dSizeX));
            yield return new KeyValuePair<string, object>(nameof(m_dSizeY), Common.GetBytes(m_dSizeY));
            yield return new KeyValuePair<string, object>(nameof(m_dKankaku), Common.GetBytes(m_dKankaku));
            yield return new KeyValuePair<string, object>(nameof(m_degKakudo), Common.GetBytes(m_degKakudo));
            // Both strings go through Common.GetBytes like the numbers, the font name before the
            // text.
            yield return new KeyValuePair<string, object>(nameof(m_strFontName), Common.GetBytes(m_strFontName));
            yield return new KeyValuePair<string, object>(nameof(m_string), Common.GetBytes(m_string));
            yield break;
        }
    }

    /// <summary>
    /// Declares no GetEnumerator override, and its nested record fields have no initializer, so
    /// they stay null until assigned.
    /// </summary>
    internal class CDataSunpou : JwdBaseControl<CDataSunpou>
    {
        public CData baseData = new CData();

        public CDataSen SenData;
        public CDataMoji MojiData;
        public ushort m_bSxfMode;
        public CDataSen m_SenHo1;
        public CDataSen m_SenHo2;
        public CDataTen m_Ten1;
        public CDataTen m_Ten2;
        public CDataTen m_TenHo1;
        public CDataTen m_TenHo2;
    }

    /// <summary>
    /// Yields the base pairs, then the start, end, DPoint2 and DPoint3 coordinates, and m_Color
    /// last.
    /// </summary>
    internal class CDataSolid : JwdBaseControl<CDataSolid>
    {
        public CData baseData = new CData();

        public double m_startX;
        public double m_startY;
        public double m_endX;
        public double m_endY;
        public double m_DPoint2X;
        public double m_DPoint2Y;
        public double m_DPoint3X;
        public double m_DPoint3Y;
        public uint m_Color;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            yield return new KeyValuePair<string, object>(nameof(m_startX), Common.GetBytes(m_startX));
            yield return new KeyValuePair<string, object>(nameof(m_startY), Common.GetBytes(m_startY));
            yield return new KeyValuePair<string, object>(nameof(m_endX), Common.GetBytes(m_endX));
            yield return new KeyValuePair<string, object>(nameof(m_endY), Common.GetBytes(m_endY));
            yield return new KeyValuePair<string, object>(nameof(m_DPoint2X), Common.GetBytes(m_DPoint2X));
            yield return new KeyValuePair<string, object>(nameof(m_DPoint2Y), Common.GetBytes(m_DPoint2Y));
            yield return new KeyValuePair<string, object>(nameof(m_DPoint3X), Common.GetBytes(m_DPoint3X));
            yield return new KeyValuePair<string, object>(nameof(m_DPoint3Y), Common.GetBytes(m_DPoint3Y));
            yield return new KeyValuePair<string, object>(nameof(m_Color), Common.GetBytes(m_Color));
            yield break;
        }
    }

    /// <summary>
    /// Yields the base pairs, then the two m_DPKijunTen coordinates, the two m_dBairitsu values,
    /// m_radKaitenKaku and m_nNumber.
    /// </summary>
    internal class CDataBlock : JwdBaseControl<CDataBlock>
    {
        public CData baseData = new CData();

        public double m_DPKijunTenX;
        public double m_DPKijunTenY;
        public double m_dBairitsuX;
        public double m_dBairitsuY;
        public double m_radKaitenKaku;
        public uint m_nNumber;

        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> c in baseData)
            {
                yield return new KeyValuePair<string, object>(c.Key, c.Value);
            }
            yield return new KeyValuePair<string, object>(nameof(m_DPKijunTenX), Common.GetBytes(m_DPKijunTenX));
            yield return new KeyValuePair<string, object>(nameof(m_DPKijunTenY), Common.GetBytes(m_DPKijunTenY));
            yield return new KeyValuePair<string, object>(nameof(m_dBairitsuX), Common.GetBytes(m_dBairitsuX));
            yield return new KeyValuePair<string, object>(nameof(m_dBairitsuY), Common.GetBytes(m_dBairitsuY));
            yield return new KeyValuePair<string, object>(nameof(m_radKaitenKaku), Common.GetBytes(m_radKaitenKaku));
            yield return new KeyValuePair<string, object>(nameof(m_nNumber), Common.GetBytes(m_nNumber));
            yield break;
        }
    }

    /// <summary>
    /// Pairs a data type code with an order value; like CDataSunpou it declares no GetEnumerator
    /// override.
    /// </summary>
    internal class DrawOrder : JwdBaseControl<DrawOrder>
    {
        public ushort intDataType;
        public int iDataTypeOrder;
    }

    /// <summary>
    /// One list per record kind plus the draw order; every list starts null.
    /// </summary>
    internal class DataSet : JwdBaseControl<DataSet>
    {
        public List<CDataSen> jwdDataSen;
        public List<CDataEnko> jwdDataEnko;
        public List<CDataMoji> jwdDataMoji;
        public List<CDataTen> jwdDataTen;
        public List<CDataSolid> jwdDataSolid;
        public List<CDataSunpou> jwdDataSunpou;
        public List<CDataBlock> jwdDataBlock;
        public List<DrawOrder> jwdDrawOrder;
    }

    /// <summary>
    /// Not derived from JwdBaseControl; its base data is created with the object, while m_DataList
    /// starts null.
    /// </summary>
    internal class CDataList
    {
        public int m_nNumber;
        public uint m_bRefered;
        public uint m_time;
        public string m_strName;
        public DataSet m_DataList;

        public CData baseData = new CData();
    }

    /// <summary>
    /// Plain holder of a name and two byte arrays.
    /// </summary>
    internal class ImageData
    {
        public string GazouName;
        public byte[] GazouData;
        public byte[] GazouDataGzData;
    }

    /// <summary>
    /// Groups the main data set with the list entries, an index array and image entries.
    /// </summary>
    internal class DrawData
    {
        public DataSet jwdDataSet;
        public CDataList[] jwdListData;
        public int[] jwdListIndex;
        public ImageData[] jwdImageData;
    }

    /// <summary>
    /// Root object linking a file name, a JwdHeader and the drawing data.
    /// </summary>
    internal class JwwData
    {
        public string jwdFileName;
        public JwdHeader jwdHeader;
        public DrawData jwdDrawData;
    }

    /// <summary>
    /// Holds a ushort and a uint; JwdslDataSet keeps one per record kind, plus one for lists.
    /// </summary>
    internal class JwdslData : JwdBaseControl<JwdslData>
    {
        public ushort intData;
        public uint lngData;
    }

    internal class JwdslDataSet
    {
        public JwdslData ssSen;
        public JwdslData ssEnko;
        public JwdslData ssTen;
        public JwdslData ssMoji;
        public JwdslData ssSolid;
        public JwdslData ssSunpou;
        public JwdslData ssBlock;
        public JwdslData ssList;
    }

    /// <summary>
    /// An X/Y pair with a ushort Info value, stored as auto-properties.
    /// </summary>
    internal class PointDBLi
    {
        public double DblX { get; set; }
        public double DblY { get; set; }
        public ushort Info { get; set; }
    }
}
