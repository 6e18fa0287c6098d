/*
 * Bit flags choosing calculation steps; the step names and the screen and print names are aliases
 * over the same bits.
 */
namespace WallamountCalc
{
    public enum WALLAMOUNT_CALCULATION_MODE : ushort
    {
        /// <summary>
        /// 0x3F is 0x01 through 0x20 combined, the six step bits; MAGNIFICATIONFULL and OLD2025 lie
        /// outside it.
        /// </summary>
        ALL = 0x3F,
        WAL = 0x01,
        QRT = 0x02,
        ECC = 0x04,
        DIR = 0x08,
        SBW = 0x10,
        NVC = 0x20,
        MAGNIFICATIONFULL = 0x40,
        OLD2025 = 0x80,

        // 計算ステップの名前（Wallamount.Calculation）
        SUFFICIENCY_RATE = WAL,
        QUARTER_BALANCE = QRT,
        ECCENTRICITY_RATIO = ECC,
        DIRECT_BELOW_RATIO = DIR,
        SEMI_SUFFICIENCY_RATE = SBW,
        N_VALUE = NVC,
        // 旧基準（延べ面積500㎡・高さ制限なし、壁倍率上限5、N値の階高補正なし）
        METHOD_M = OLD2025,

        // 画面・印刷が使う名前（同じビット）。対応は推測：WAL から NVC までのビットの順に当てた
        WALLAMOUNT_GENERAL_METHOD = WAL,
        FLOOR_AREA = QRT,
        BUILDING_HEIGHT = ECC,
        FOUNDATION_HEIGHT = DIR,
        WALLAMOUNT_SIMPLIFIED_METHOD = SBW,
        EVALUATE_NVALUE = NVC,
        LEGACY_MODE = OLD2025,

        // 耐力壁自動配置の確認計算：充足率と偏心率（柱・壁のデータを持たない）。ビットの組は推測
        CAL = WAL | ECC,
    }
}
