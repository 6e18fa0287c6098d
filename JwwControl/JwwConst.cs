namespace JwwControl;

/// <summary>
/// Jw_cad のデータバージョン番号（ヘッダーの JW_DATA_VERSION と比較する）
/// </summary>
internal static class JwwConst
{
    /// <summary>Ver.4.20 形式（寸法に SXF 拡張部が付く）</summary>
    public const int JW_VERSION_42 = 420;
    /// <summary>Ver.7.00 形式（画像データが付く）</summary>
    public const int JW_VERSION_70 = 700;
}
