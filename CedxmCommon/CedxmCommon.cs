namespace CedxmCommon
{
    /// <summary>
    /// xmlデータの種類（XmlExpItem.eKind）。
    /// NONE はタグだけの親要素（XmlExpItem.enmKind.PAREMTS）、それ以外は値を持つ要素。
    /// 0/2/3/4 は CHariImport の数値どおり、5 以降は EllatiaCommon.XmlItemKind の並びからの推定（書込み側が見るのは NONE だけ）。
    /// </summary>
    public static class XmlElementKind
    {
        public const int NONE = 0;          // タグ名（子を持つ親要素）
        public const int INDEXABLE = 2;     // 文字列
        public const int CALCULABLE = 3;    // 整数値
        public const int NUMERIC = 4;       // 実数値
        public const int TEXT = 5;          // 2次元の点
        public const int NUERICAL = 6;      // 3次元の点
        public const int PARAMETER = 7;     // 始点、終点ペアの2次元ベクトル
    }

    /// <summary>
    /// xmlデータの状態（XmlExpItem.eType）。値は EllatiaCommon.XmlItemType に揃える。
    /// </summary>
    public static class XmlElementDataType
    {
        public const int NOT = 0;           // タグ
        public const int SET = 1;           // 属性
        public const int CHAR = 2;          // 値
        public const int CLOSE = 3;         // データ終了（終了タグ）
    }

    /// <summary>
    /// xmlデータの出力区分（XmlExpItem.eProc）。値は推定（eProc を読む側はない）。
    /// </summary>
    public static class XmlElementProcIndex
    {
        public const int NONE = 0;
        public const int EXP = 1;
        public const int EXP2 = 2;
    }
}
