using CedxmCommon;

namespace CedxmControl
{
    partial class XmlExpItem
    {
        /// <summary>
        /// 書込み側が eType を判定する値（CHariImport の数値 0/1/2/3 と同じ）
        /// </summary>
        internal static class enmType
        {
            public const int ITEM = XmlElementDataType.NOT;
            public const int ATTRIBUTE = XmlElementDataType.SET;
            public const int VALUE = XmlElementDataType.CHAR;
        }

        /// <summary>
        /// 書込み側が eKind を判定する値（子タグを持つ親要素）
        /// </summary>
        internal static class enmKind
        {
            public const int PAREMTS = XmlElementKind.NONE;
        }
    }
}
