/*
 * Extends the surface and line model of XMD3D with storage for quantity aggregation. It adds one
 * SEKI list per work category, lists for CSV rows and review-sheet records, a string-keyed
 * SEKIDATA map and two fixed-size work arrays. The constructor has no body of its own, so the base
 * constructor's Initialize still sets up the placeholder ID and part 0. All surface and line
 * registration comes from the inherited methods.
 */
using System.Collections.Generic;
using CG;

namespace jalronix
{
    // ---------------------------------
    // MDに対するサーフェス記憶
    // ---------------------------------
    public class XMD3DSeki : XMD3D
    {
        // 作業データ
        int[] m_iSeki = new int[XMD3DSeki.MAX_iSeki];
        /// <summary>
        /// Both work arrays are sized by the private constants below, 400 slots each; C# allows a
        /// const to be used before its declaration.
        /// </summary>
        double[] m_rSeki = new double[XMD3DSeki.MAX_rSeki];

        /// <summary>
        /// Every category list starts empty and is a separate instance, so filling one leaves the
        /// others unchanged.
        /// </summary>
        List<SEKI> m_Seki = new List<SEKI>();  // 集計データ—＞JCA050_現在地なし
        List<SEKI> m_SekiH = new List<SEKI>();     // 集計データ
        List<SEKI> m_SekiDoma = new List<SEKI>();     // 集計データ—＞G_コース運搬
        List<SEKI> m_SekiTopl = new List<SEKI>();     // 集計データ—＞G_トープｺﾝｸﾘｰﾄ
        List<SEKI> m_SekiSnok = new List<SEKI>();     // 集計データ—＞G_スノコ敷
        List<SEKI> m_SekiMune = new List<SEKI>();     // 集計データ—＞R_棟瓦納め
        List<SEKI> m_SekiYane = new List<SEKI>();     // 集計データ—＞R_屋根葺き
        List<SEKI> m_SekiMura = new List<SEKI>();     // 集計データ—＞R_メクラ板下地組み
        List<SEKI> m_SekiPoch = new List<SEKI>();     // 集計データ—＞R_火打梁
        List<SEKI> m_SekiBalc = new List<SEKI>();     // 集計データ—＞V_ﾊﾞﾙｺﾆｰﾊﾟﾈﾙ受入
        List<SEKI> m_SekiBord = new List<SEKI>();     // 集計データ—＞V_ﾎﾞｰﾄﾞ布張り
        List<SEKI> m_SekiHasr = new List<SEKI>();     // 集計データ—＞E_羽目板
        List<SEKI> m_SekiHari = new List<SEKI>();     // 集計データ—＞E_バリアアクリル板取付
        List<SEKI> m_SekiKais = new List<SEKI>();     // 集計データ—＞S_階段建方
        List<SEKI> m_SekiDema = new List<SEKI>();     // 集計データ—＞S_手摺
        List<SEKI> m_SekiDeco = new List<SEKI>();     // 集計データ—＞S_駆動トルク管
        List<SEKI> m_SekiPpet = new List<SEKI>();     // 集計データ—＞D_パペット下地
        List<SEKI> m_SekiKabe = new List<SEKI>();     // 集計データ—＞D_壁電気配線
        List<SEKI> m_SekiBlok = new List<SEKI>();     // 集計データ—＞D_受注生産壁
        List<SEKI> m_SekiSten = new List<SEKI>();     // 集計データ—＞D_デッキ鉄筋組み
        List<SEKI> m_SekiTate = new List<SEKI>();     // 集計データ—＞D_デッキ型枠建込み
        List<SEKI> m_SekiBkab = new List<SEKI>();     // 集計データ—＞D_梁型枠組み
        List<SEKI> m_SekiBnkb = new List<SEKI>();     // 集計データ—＞D_梁型枠貼り
        List<SEKI> m_SekiBten = new List<SEKI>();     // 集計データ—＞D_梁鉄筋組み
        List<SEKI> m_SekiSpri = new List<SEKI>();     // 集計データ—＞MA_スプリンクラー配管
        List<SEKI> m_SekiKtes = new List<SEKI>();     // 集計データ—＞MA_空調配管
        List<SEKI> m_SekiWdek = new List<SEKI>();     // 集計データ—＞EV_出隅
        List<SEKI> m_SekiWfen = new List<SEKI>();     // 集計データ—＞EV_壁面フレーム
        List<SEKI> m_SekiSkai = new List<SEKI>();     // 集計データ—＞EV_シャフトＫ
        List<SEKI> m_SekiIslp = new List<SEKI>();     // 集計データ—＞W_法面法枠工内側
        List<SEKI> m_SekiOslp = new List<SEKI>();     // 集計データ—＞W_法面法枠工外側
        List<SEKI> m_SekiIluv = new List<SEKI>();     // 集計データ—＞W_ﾊﾟｲﾌﾟ類内側
        List<SEKI> m_SekiOluv = new List<SEKI>();     // 集計データ—＞W_ﾊﾟｲﾌﾟ類外側
        List<SEKI> m_SekiByuk = new List<SEKI>();     // 集計データ—＞W_場所打ち函渠
        List<SEKI> m_SekiFkab = new List<SEKI>();     // 集計データ—＞W_型枠(丸面)
        List<SEKI> m_SekiKsho = new List<SEKI>();     // 集計データ—＞W_型枠(小口)
        List<SEKI> m_SekiCunt = new List<SEKI>();     // 集計データ—＞W_防水保護ｺﾝｸﾘｰﾄ均し
        List<SEKI> m_SekiGkai = new List<SEKI>();     // 集計データ—＞W_グレーチング蓋
        List<SEKI> m_SekiHast = new List<SEKI>();     // 集計データ—＞W_保持棒
        List<SEKI> m_SekiJibu = new List<SEKI>();     // 集計データ—＞W_耐震ブロック
        List<SEKI> m_SekiMole = new List<SEKI>();     // 集計データ—＞W_マンホール
        List<SEKI> m_SekiDrya = new List<SEKI>();     // 集計データ—＞W_メントホール
        List<SEKI> m_SekiTtoi = new List<SEKI>();     // 集計データ—＞W_防水歩道ｺﾝｸﾘｰﾄ

        // 数量用データ
        List<SEKICSV> m_Seki_csv = new List<SEKICSV>();

        // 数量検討シート用データ
        List<SEKIOBJ> m_xSekiObj = new List<SEKIOBJ>();
        /// <summary>
        /// Each review-sheet list holds one record type and starts empty.
        /// </summary>
        List<SEKIPNT> m_xSekiPnt = new List<SEKIPNT>();
        List<SEKILINE> m_xSekiLine = new List<SEKILINE>();
        List<SEKISURF> m_xSekiSurf = new List<SEKISURF>();
        List<SEKIAREA> m_xSekiArea = new List<SEKIAREA>();
        List<SEKIVALUE> m_xSekiVal = new List<SEKIVALUE>();

        /// <summary>
        /// The dictionary uses the default string comparer, so keys that differ only in case are
        /// distinct entries.
        /// </summary>
        Dictionary<string, SEKIDATA> m_mapSeki = new Dictionary<string, SEKIDATA>();

        // ---------------------------
        // GCA出力用
        // ---------------------------

        XV2D m_xSDPos = new XV2D();
        List<ZTT> m_xSDUL = new List<ZTT>();
        /// <summary>
        /// Unlike the neighbouring fields, m_xSDIC, m_xSDVV and m_xTexSekiArea have no initializer
        /// and stay null until assigned; m_nSDCorner starts at 0.
        /// </summary>
        List<int> m_xSDIC;
        List<ZPP> m_xSDVV;
        int m_nSDCorner;
        List<TEXSESIAREA> m_xTexSekiArea;

        List<HIROI> m_HiroiData = new List<HIROI>();

        List<GAIHI> m_GaihiData = new List<GAIHI>();

        /// <summary>
        /// Both integers start at 0 by default.
        /// </summary>
        int m_iSikiMdl;
        int m_iSikiSym;

        /// <summary>
        /// Each constant sizes its matching work array, so changing one resizes only that array.
        /// </summary>
        private const int MAX_iSeki = 400;
        private const int MAX_rSeki = 400;


        /// <summary>
        /// The implicit base call runs XMD3D's constructor after these field initializers, so the
        /// placeholder ZID and part 0 exist before any method is used.
        /// </summary>
        public XMD3DSeki()
        {
        }

    }
}
