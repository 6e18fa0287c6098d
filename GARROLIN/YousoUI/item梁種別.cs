/*
 * Beam kinds for beam input; each member takes the value of a CadYousoHARI.E種別_UI member, so
 * casting between the two enums keeps the kind.
 */
namespace GARROLIN.YousoUI
{
    /// <summary>
    /// 梁入力で使う梁種別（JDT の HARI 梁種別の値、CadYousoHARI.E種別_UI と同じ値）。
    /// 片持ち・小屋梁は入力の向きで左右付きの値（側のビット 16/32 を足した値）にして格納する。
    /// </summary>
    public enum item梁種別
    {
        小梁 = CadYousoHARI.E種別_UI.Kn_KOBARI,
        丸太梁 = CadYousoHARI.E種別_UI.Kn_MARUTA,
        片持ち = CadYousoHARI.E種別_UI.Kn_kataHARI,
        /// <summary>
        /// These two are the sided forms of Kn_kataHARI, as 171 and 172 are of Kn_HaneHARI.
        /// </summary>
        はね出し左 = CadYousoHARI.E種別_UI.Kn_kataHARI1,
        はね出し右 = CadYousoHARI.E種別_UI.Kn_kataHARI2,
        小屋梁 = CadYousoHARI.E種別_UI.Kn_HaneHARI,
        小屋ハ左 = CadYousoHARI.E種別_UI.Kn_HaneHARI1,
        小屋ハ右 = CadYousoHARI.E種別_UI.Kn_HaneHARI2,
    }
}
