namespace WallamountCalc
{
    /// <summary>
    /// 床面積の算定方法（DtWallamountBaseInput.CalcMode）
    /// 自動計算のときだけ CalcOverHang 等に設定した値が使われる
    /// </summary>
    // -1 は DtFloorArea.GetCenterGravity が吹抜けを数えるために入れる値。自動計算の既定値（オーバーハング・バルコニー無し、
    // 吹抜け・偏心あり）は芯長さ方式の結果と同じなので、既定の CalcMode 1 は芯長さ方式、残る 0 を PLY とする
    public enum CALC_MODE
    {
        CALC_MODE_AUTOMATIC_CALC = -1,
        CALC_MODE_APPRAISAL_USING_CORE_LENGTH_METHOD = 1,
        CALC_MODE_APPRAISAL_USING_PLY_METHOD = 0,
    }

    /// <summary>
    /// 壁の方向（WallInfo.WallDirection2 の値）
    /// </summary>
    public enum EnumDirection
    {
        X = 0,
        Y = 1,
        U = 2,
        D = 3,
    }

    /// <summary>
    /// N値計算で柱に取りつく壁とみなす耐力壁の種類（BearingWallInfo.WallType 1:面材 2:片筋かい 3:たすき掛け筋かい）
    /// </summary>
    // 値は推測（JDTImplement がこの番号で耐力壁を作る）
    public enum EnumWallType
    {
        Longside1 = 1,
        Longside2 = 2,
        Longside3 = 3,
    }

    /// <summary>
    /// 計算モードのビット名
    /// </summary>
    public static class WallamountMode
    {
        public static class NValueCalc
        {
            /// <summary>
            /// 管柱のN値を階高で補正しない（旧基準）
            /// </summary>
            public const WALLAMOUNT_CALCULATION_MODE 間柱N值四捨五入 = WALLAMOUNT_CALCULATION_MODE.OLD2025;
        }
    }
}
