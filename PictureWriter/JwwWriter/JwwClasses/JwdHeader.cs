/*
 * Holds the drawing-wide settings and turns them into an ordered stream of name and byte pairs.
 * GetEnumerator walks the fields in a fixed sequence and converts each value with Common.GetBytes.
 * It interleaves related arrays index by index, inserts zero fillers and writes a few values
 * scaled or offset. The yielded position is the layout: keys are only labels and several repeat.
 * Copy, inherited from JwdBaseControl, rebuilds every array field element by element, so a copied
 * header shares no arrays with its source.
 */
using System.Collections.Generic;

namespace PictureWriter.JwwWriter.JwwClasses
{
    internal class JwdHeader : JwdBaseControl<JwdHeader>
    {
        //JwwHeader
        public string JwwFileDCL;           // "JwwData."
        public uint m_JwwVer;               // バージョン情報
        public string m_strMemo;            // "まとめメモ行1"	25	*	0	2
        public uint m_nZumen;               // 図面サイズ
        /// <summary>
        /// This array and the other 16-entry group arrays, plus the two 16×16 layer arrays, are all
        /// written in full by the first loop of GetEnumerator, interleaved by group index.
        /// </summary>
        public uint[] m_anGLay = new uint[16];        // 学年表示状態
        /// <summary>
        /// 書込レイヤグループ(0～F)
        /// </summary>
        public uint m_nWriteGLay;
        public uint[] m_anWriteLay = new uint[16];    // 書込レイヤ(0～F)
        public double[] m_adScale = new double[16];   // 尺度係数
        public uint[] m_anGLayProtect = new uint[16]; // 書込プロテクト状態
        public uint[,] m_aanLay = new uint[16, 16];        // 各学年のレイヤ状態(１６ビット)
        public uint[,] m_aanLayProtect = new uint[16, 16]; // 各学年のレイヤプロテクト

        public uint m_lnSunpou1;            // 寸法値１のオフセット
        public uint m_lnSunpou2;            // 寸法値２のオフセット
        public uint m_lnSunpou3;            // 寸法値３のオフセット
        public uint m_lnSunpou4;            // 寸法値４のオフセット
        public uint m_lnSunpou5;            // 寸法値５のオフセット
        public uint m_nMaxDrawWid;          // ペン太さ最大値
        public double m_DPPrtGentenX;       // 印刷原点
        public double m_DPPrtGentenY;       //
        public double m_dPrtBairitsu;       // プリント倍率
        public uint m_nPrtSet;              // プリント設定
        public uint m_nMemoriMode;          // 目盛りタイプ
        public double m_dMemoriHyoujiMin;   // 目盛り表示最小間隔
        public double m_dMemoriX;           // 目盛り間隔Ｘ
        public double m_dMemoriY;           // 目盛り間隔Ｙ
        public double m_DpMemoriKijunTenX;  // 目盛り基準点Ｘ
        public double m_DpMemoriKijunTenY;  // 目盛り基準点Ｙ
        /// <summary>
        /// Copy rebuilds this 16×16 array, but the strings inside are shared because BaseCopy
        /// returns a string unchanged. Since a string cannot be altered in place, the copy still
        /// stays independent.
        /// </summary>
        public string[,] m_aStrLayName = new string[16, 16]; //各学年のレイヤ名
        public string[] m_aStrGLayName = new string[16];  //学年名
        public double m_dKageLevel;         // 影付け明るさレベル
        public double m_dKageIdo;           // 影付け移動距離
        public uint m_nKage9_15JiFlg;       // 影付け９～１５時方向にレイヤ
        public double m_dKabeKageLevel;     //  壁影付け明るさレベル(shift+x
        public double m_dTenkuuZuLevel;     // 天空図の明るさ（ｖｅｒ２．３５以降)
        public double m_dTenkuuZuEnkoR;     // 天空図の一回り大きい球半径
        public uint m_nMMTani3D;            // ミリとメートル位取り
        public double m_dBairitsu;          // 現在倍率
        public double m_DPGentenX;          // 現在原点Ｘ
        public double m_DPGentenY;          // 現在原点Ｙ
        public double m_dHanniBairitsu;     // 範囲窓倍率
        public double m_DPHanniGentenX;     // 範囲窓原点Ｘ
        public double m_DPHanniGentenY;     // 範囲窓原点Ｙ
        public double[] m_dZoomJumpBairitsu = new double[9];       // ジャンプ倍率1～9
        public double[] m_DPZoomJumpGentenX = new double[9];       // ジャンプ原点Ｘ1～9
        public double[] m_DPZoomJumpGentenY = new double[9];       // ジャンプ原点Ｙ1～9
        public uint[] m_nZoomJumpGLay = new uint[9];               // ジャンプ時の学年表示状態 1～9
        public double m_dMojiBG;            // 文字Ｂ／Ｇ
        public uint m_nMojiBG;              // 文字下景カラー
        public double[] m_adFukusenSuuchi = new double[10];        // ＣＡＤ複線数値
        public double m_dRyoygawaFukusenTomeDe; // 両脇複線の止め出し値
        public uint m_nDrawGamenTen;        // 描画時の画面の点のピッチ
        public uint m_nDrawPrtTen;          // 描画時の印刷の点のピッチ
        public uint m_nBitMapFirstDraw;     // ビットマップデータ表示方法
        public uint m_nGyakuDraw;           // 逆順レイヤ表示
        public uint m_nGyakuSearch;         // 逆順探索
        public uint m_nColorPrint;          // カラー印刷
        public uint m_nLayJunPrint;         // レイヤ順印刷
        public uint m_nColJunPrint;         // カラー順印刷
        public uint m_nPrtRenzoku;          // 連続印刷
        public uint m_nPrtKyoutsuuGray;     // 共通線印刷グレイ化
        public uint m_nPrtDispOnlyNonDraw;  // 非描画要素のみ画面表示は印刷しない
        public uint m_lnDrawTime;           // 作画時間
        public uint m_nEyeInit;             // 視点初期化完了
        public uint m_dEye_H_Ichi_1;        // ビュー１の水平角
        public uint m_dEye_H_Ichi_2;        // ビュー２の水平角
        public uint m_dEye_H_Ichi_3;        // ビュー３の水平角
        public double m_dEye_Z_Ichi_1;      // ビュー１の視高
        public double m_dEye_Y_Ichi_1;      // ビュー１の視点距離
        public double m_dEye_Z_Ichi_2;      // ビュー２の視上げ角
        public double m_dEye_Y_Ichi_2;      // ビュー２の視点距離
        public double m_dEye_V_Ichi_3;      // ビュー３の視点距離
        public double m_dSenNagasaSnpou;    // 寸法線の長さオフセット量
        public double m_dBoxSunpouX;        // 自動寸法補助線のはみ出し量Ｘ
        public double m_dBoxSunpouY;        // 自動寸法補助線のはみ出し量Ｙ
        public double m_dEnHankeiSnpou;     // 引出線と円の半径寸法値オフセット
        public uint m_nSolidNinniColor;     // 中実認識カラー(実数)
        public uint m_SolidColor;           // 中実カラー(RGB)
        /// <summary>
        /// GetEnumerator emits entries 0 to 9 and 100 to 356; entries 10 to 99 are held and copied
        /// but never written. The same index layout applies to m_anPenWidth, m_aPrtPenColor,
        /// m_anPrtPenWidth and m_adPrtTenHankei.
        /// </summary>
        public uint[] m_aPenColor = new uint[100 + 257];     // 各ペンカラー
        public uint[] m_anPenWidth = new uint[100 + 257];             // 各ペン太さ
        public string[] m_astrUDColorName = new string[257];    // ユーザー定義カラーの名前
        public uint[] m_aPrtPenColor = new uint[100 + 257];  // 各ペンカラー
        public uint[] m_anPrtPenWidth = new uint[100 + 257];          // 各ペン太さ
        public double[] m_adPrtTenHankei = new double[100 + 257];     // 点のプリント半径
        /// <summary>
        /// Of the 63 slots, GetEnumerator writes indices 2 to 9, 11 to 19 and 30 to 62.
        /// m_anTokushuSenUintDot has the same size but is not written at 11 to 15.
        /// </summary>
        public uint[] m_alLType = new uint[30 + 33];             // 共通線カラ−～破線4までの尺度
        public uint[] m_anTokushuSenUintDot = new uint[30 + 33]; // 特殊線１の線分の長さ
        public uint[] m_anTokushuSenPich = new uint[30 + 33];    // 特殊線１の点の間隔
        /// <summary>
        /// Only indices 11 to 15 of this array and of m_anPrtRandSenWide are emitted, inside the
        /// line-type loop for those indices.
        /// </summary>
        public uint[] m_anRandSenWide = new uint[20];           // 線２～線１６までのオフセットテーブル
        public uint[] m_anPrtRandSenWide = new uint[20];        // 線２～線１６までのオフセットテーブル(印刷用)
        public uint[] m_anPrtTokushuSenPich = new uint[30 + 33];// 特殊線１の点の間隔
        public string[] m_astrUDLTypeName = new string[33];     // ユーザ定義線種類名称（半角１６全角８）x[33]
        public uint[] m_anUDLTypeSegment = new uint[33];        // その線のセグメント数（最大１０）x[33]
        public double[,] m_aadUDLTypePitch = new double[33, 11]; // その線の（スペースを含む）パターン x[33]x[11]
        public uint[] lngDummy = new uint[14 + 2];					// ダミー部分
        public double[] dblDummy = new double[3 + 2];				// ダミー部分
        public double[] m_adMojiX = new double[11];             // 文字の大きさ
        public double[] m_adMojiY = new double[11];             // 文字の大きさ
        public double[] m_adMojiD = new double[11];             // 文字の大きさ
        public uint[] m_anMojiCol = new uint[11];               // 文字の大きさ
        public double m_dMojiSizeX;         // 文字の大きさ
        public double m_dMojiSizeY;         // 文字の大きさ
        public double m_dMojiKankaku;       // 文字の大きさ
        public uint m_nMojiColor;           // 文字の色
        public uint m_nMojiShu;             // 文字の種
        public double m_dMojiSeiriGyouKan;  // 文字整理・行間
        public double m_dMojiSeiriSuu;      // 文字整理・文字数
        public uint m_nMojiKijunZureOn;     // 文字寸法基準点補正距離
        public double[] m_adMojiKijunZureX = new double[3];       // 文字寸法基準点補正距離
        public double[] m_adMojiKijunZureY = new double[3];       // 文字寸法基準点補正距離

        /// <summary>
        /// Lazily yields pairs in a fixed order, reading each field only when the enumeration
        /// reaches it, so changes made before iterating are reflected. Keys such as dummyUI repeat,
        /// so the sequence must be consumed in order rather than looked up by name. Inserting,
        /// removing or reordering any yield shifts the position of every later value.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Zero values for the filler slots. They are never reassigned, so every filler is
            // written as 0.
            uint dummyUI = 0;
            double dummyD = 0;
            uint m_nMaxDrawWidBak = 0xCDCDCDCD;

            // The only call here that passes a length of 8 and a space pad character. m_strMemo
            // and the name strings use the one-argument overload, so they get whatever length
            // handling that overload applies.
            yield return new KeyValuePair<string, object>("JwwFileDCL", Common.GetBytes(JwwFileDCL, 8, ' '));
            yield return new KeyValuePair<string, object>("m_JwwVer", Common.GetBytes(m_JwwVer));
            yield return new KeyValuePair<string, object>("m_strMemo", Common.GetBytes(m_strMemo));
            yield return new KeyValuePair<string, object>("m_nZumen", Common.GetBytes(m_nZumen));
            // Emitted before the group arrays even though it is declared after m_anGLay. Emission
            // order, not declaration order, sets the layout.
            yield return new KeyValuePair<string, object>("m_nWriteGLay", Common.GetBytes(m_nWriteGLay));
            // For each group g: m_anGLay[g], m_anWriteLay[g], m_adScale[g] and m_anGLayProtect[g],
            // then 16 pairs of m_aanLay[g,l] and m_aanLayProtect[g,l]. That gives 16 × (4 + 32) =
            // 576 pairs in all.
            for (int iCnt = 0; iCnt < 16; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_anGLay", Common.GetBytes(m_anGLay[iCnt]));
                yield return new KeyValuePair<string, object>("m_anWriteLay", Common.GetBytes(m_anWriteLay[iCnt]));
                yield return new KeyValuePair<string, object>("m_adScale", Common.GetBytes(m_adScale[iCnt]));
                yield return new KeyValuePair<string, object>("m_anGLayProtect", Common.GetBytes(m_anGLayProtect[iCnt]));
                for (int iCnt2 = 0; iCnt2 < 16; iCnt2++)
                {
                    yield return new KeyValuePair<string, object>("m_aanLay", Common.GetBytes(m_aanLay[iCnt, iCnt2]));
                    yield return new KeyValuePair<string, object>("m_aanLayProtect", Common.GetBytes(m_aanLayProtect[iCnt, iCnt2]));
                }
            }

            // Fourteen zero uint fillers between the layer block and the five dimension offsets.
            for (int iCnt = 0; iCnt < 14; iCnt++)
            {
                yield return new KeyValuePair<string, object>("dummyUI", Common.GetBytes(dummyUI));
            }

            yield return new KeyValuePair<string, object>("m_lnSunpou1", Common.GetBytes(m_lnSunpou1));
            yield return new KeyValuePair<string, object>("m_lnSunpou2", Common.GetBytes(m_lnSunpou2));
            yield return new KeyValuePair<string, object>("m_lnSunpou3", Common.GetBytes(m_lnSunpou3));
            yield return new KeyValuePair<string, object>("m_lnSunpou4", Common.GetBytes(m_lnSunpou4));
            yield return new KeyValuePair<string, object>("m_lnSunpou5", Common.GetBytes(m_lnSunpou5));
            // One more zero uint filler after m_lnSunpou5.
            yield return new KeyValuePair<string, object>("dummyUI", Common.GetBytes(dummyUI));

            yield return new KeyValuePair<string, object>("m_nMaxDrawWid", Common.GetBytes(m_nMaxDrawWidBak));

            // Print and scale settings follow, each written as stored in declaration order.
            yield return new KeyValuePair<string, object>("m_DPPrtGentenX", Common.GetBytes(m_DPPrtGentenX));
            yield return new KeyValuePair<string, object>("m_DPPrtGentenY", Common.GetBytes(m_DPPrtGentenY));
            yield return new KeyValuePair<string, object>("m_dPrtBairitsu", Common.GetBytes(m_dPrtBairitsu));
            yield return new KeyValuePair<string, object>("m_nPrtSet", Common.GetBytes(m_nPrtSet));
            yield return new KeyValuePair<string, object>("m_nMemoriMode", Common.GetBytes(m_nMemoriMode));
            yield return new KeyValuePair<string, object>("m_dMemoriHyoujiMin", Common.GetBytes(m_dMemoriHyoujiMin));
            yield return new KeyValuePair<string, object>("m_dMemoriX", Common.GetBytes(m_dMemoriX));
            yield return new KeyValuePair<string, object>("m_dMemoriY", Common.GetBytes(m_dMemoriY));
            yield return new KeyValuePair<string, object>("m_DpMemoriKijunTenX", Common.GetBytes(m_DpMemoriKijunTenX));
            yield return new KeyValuePair<string, object>("m_DpMemoriKijunTenY", Common.GetBytes(m_DpMemoriKijunTenY));

            // All 256 layer names in row-major order: [0,0] to [0,15], then [1,0], and so on up to
            // [15,15].
            for (int iCnt = 0; iCnt < 16; iCnt++)
            {
                for (int iCnt2 = 0; iCnt2 < 16; iCnt2++)
                {
                    yield return new KeyValuePair<string, object>("m_aStrLayName", Common.GetBytes(m_aStrLayName[iCnt, iCnt2]));
                }
            }

            // The 16 group names come after all the layer names, not interleaved with them.
            for (int iCnt = 0; iCnt < 16; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_aStrGLayName", Common.GetBytes(m_aStrGLayName[iCnt]));
            }

            // Single values written as stored, except m_dTenkuuZuEnkoR just below.
            yield return new KeyValuePair<string, object>("m_dKageLevel", Common.GetBytes(m_dKageLevel));
            yield return new KeyValuePair<string, object>("m_dKageIdo", Common.GetBytes(m_dKageIdo));
            yield return new KeyValuePair<string, object>("m_nKage9_15JiFlg", Common.GetBytes(m_nKage9_15JiFlg));
            yield return new KeyValuePair<string, object>("m_dKabeKageLevel", Common.GetBytes(m_dKabeKageLevel));
            yield return new KeyValuePair<string, object>("m_dTenkuuZuLevel", Common.GetBytes(m_dTenkuuZuLevel));
            // Written doubled, so a stored 1.5 goes out as 3.0.
            yield return new KeyValuePair<string, object>("m_dTenkuuZuEnkoR", Common.GetBytes(m_dTenkuuZuEnkoR * 2));
            yield return new KeyValuePair<string, object>("m_nMMTani3D", Common.GetBytes(m_nMMTani3D));
            yield return new KeyValuePair<string, object>("m_dBairitsu", Common.GetBytes(m_dBairitsu));
            yield return new KeyValuePair<string, object>("m_DPGentenX", Common.GetBytes(m_DPGentenX));
            yield return new KeyValuePair<string, object>("m_DPGentenY", Common.GetBytes(m_DPGentenY));
            yield return new KeyValuePair<string, object>("m_dHanniBairitsu", Common.GetBytes(m_dHanniBairitsu));
            yield return new KeyValuePair<string, object>("m_DPHanniGentenX", Common.GetBytes(m_DPHanniGentenX));
            yield return new KeyValuePair<string, object>("m_DPHanniGentenY", Common.GetBytes(m_DPHanniGentenY));
            // Elements 1 to 8 of the four zoom-jump arrays, four values per element, giving 32
            // pairs. Element 0 of each array is held and copied but not emitted.
            for (int iCnt = 1; iCnt < 9; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_dZoomJumpBairitsu", Common.GetBytes(m_dZoomJumpBairitsu[iCnt]));
                yield return new KeyValuePair<string, object>("m_DPZoomJumpGentenX", Common.GetBytes(m_DPZoomJumpGentenX[iCnt]));
                yield return new KeyValuePair<string, object>("m_DPZoomJumpGentenY", Common.GetBytes(m_DPZoomJumpGentenY[iCnt]));
                yield return new KeyValuePair<string, object>("m_nZoomJumpGLay", Common.GetBytes(m_nZoomJumpGLay[iCnt]));
            }
            // Six filler slots, all zero: three doubles, one uint, then two doubles. The width of
            // each depends on the Common.GetBytes overload its zero selects.
            yield return new KeyValuePair<string, object>("dummyD", Common.GetBytes(dummyD));
            yield return new KeyValuePair<string, object>("dummyD", Common.GetBytes(dummyD));
            yield return new KeyValuePair<string, object>("dummyD", Common.GetBytes(dummyD));
            yield return new KeyValuePair<string, object>("dummyUI", Common.GetBytes(dummyUI));
            yield return new KeyValuePair<string, object>("dummyD", Common.GetBytes(dummyD));
            yield return new KeyValuePair<string, object>("dummyD", Common.GetBytes(dummyD));
            yield return new KeyValuePair<string, object>("m_dMojiBG", Common.GetBytes(m_dMojiBG));
            yield return new KeyValuePair<string, object>("m_nMojiBG", Common.GetBytes(m_nMojiBG));
            // The whole array goes to Common.GetBytes in one call, unlike the per-element loops
            // elsewhere, so its encoding follows the array overload. m_adMojiKijunZureX and
            // m_adMojiKijunZureY at the end are passed the same way.
            yield return new KeyValuePair<string, object>("m_adFukusenSuuchi", Common.GetBytes(m_adFukusenSuuchi));
            yield return new KeyValuePair<string, object>("m_dRyoygawaFukusenTomeDe", Common.GetBytes(m_dRyoygawaFukusenTomeDe));
            // Screen pens 0 to 9 as color and width pairs. Pens from index 100 onward are written
            // later in the 257-step loop.
            for (int iCnt = 0; iCnt < 10; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_aPenColor", Common.GetBytes(m_aPenColor[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPenWidth", Common.GetBytes(m_anPenWidth[iCnt]));
            }
            // Printer pens 0 to 9 as color, width and point-radius triples, after all ten screen
            // pens.
            for (int iCnt = 0; iCnt < 10; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_aPrtPenColor", Common.GetBytes(m_aPrtPenColor[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPrtPenWidth", Common.GetBytes(m_anPrtPenWidth[iCnt]));
                yield return new KeyValuePair<string, object>("m_adPrtTenHankei", Common.GetBytes(m_adPrtTenHankei[iCnt]));
            }
            // Line types 2 to 9, four values each; indices 0 and 1 are not emitted.
            for (int iCnt = 2; iCnt < 10; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_alLType", Common.GetBytes(m_alLType[iCnt]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenUintDot", Common.GetBytes(m_anTokushuSenUintDot[iCnt]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenPich", Common.GetBytes(m_anTokushuSenPich[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPrtTokushuSenPich", Common.GetBytes(m_anPrtTokushuSenPich[iCnt]));
            }
            // Indices 11 to 15 carry m_anRandSenWide and m_anPrtRandSenWide in place of
            // m_anTokushuSenUintDot, so each index yields five values instead of four. Index 10 is
            // not emitted by any of these loops.
            for (int iCnt = 11; iCnt < 16; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_alLType", Common.GetBytes(m_alLType[iCnt]));
                yield return new KeyValuePair<string, object>("m_anRandSenWide", Common.GetBytes(m_anRandSenWide[iCnt]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenPich", Common.GetBytes(m_anTokushuSenPich[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPrtRandSenWide", Common.GetBytes(m_anPrtRandSenWide[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPrtTokushuSenPich", Common.GetBytes(m_anPrtTokushuSenPich[iCnt]));
            }
            // Indices 16 to 19 return to the four-value form used for 2 to 9.
            for (int iCnt = 16; iCnt < 20; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_alLType", Common.GetBytes(m_alLType[iCnt]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenUintDot", Common.GetBytes(m_anTokushuSenUintDot[iCnt]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenPich", Common.GetBytes(m_anTokushuSenPich[iCnt]));
                yield return new KeyValuePair<string, object>("m_anPrtTokushuSenPich", Common.GetBytes(m_anPrtTokushuSenPich[iCnt]));
            }

            // From here to m_nPrtKyoutsuuGray the values are written as stored; the next slot is
            // the first with an offset.
            yield return new KeyValuePair<string, object>("m_nDrawGamenTen", Common.GetBytes(m_nDrawGamenTen));
            yield return new KeyValuePair<string, object>("m_nDrawPrtTen", Common.GetBytes(m_nDrawPrtTen));
            yield return new KeyValuePair<string, object>("m_nBitMapFirstDraw", Common.GetBytes(m_nBitMapFirstDraw));
            yield return new KeyValuePair<string, object>("m_nGyakuDraw", Common.GetBytes(m_nGyakuDraw));
            yield return new KeyValuePair<string, object>("m_nGyakuSearch", Common.GetBytes(m_nGyakuSearch));
            yield return new KeyValuePair<string, object>("m_nColorPrint", Common.GetBytes(m_nColorPrint));
            yield return new KeyValuePair<string, object>("m_nLayJunPrint", Common.GetBytes(m_nLayJunPrint));
            yield return new KeyValuePair<string, object>("m_nColJunPrint", Common.GetBytes(m_nColJunPrint));
            yield return new KeyValuePair<string, object>("m_nPrtRenzoku", Common.GetBytes(m_nPrtRenzoku));
            yield return new KeyValuePair<string, object>("m_nPrtKyoutsuuGray", Common.GetBytes(m_nPrtKyoutsuuGray));
            // 20 is added on write, so a stored 0 goes out as 20 and a stored 1 as 21. In an
            // unchecked context the uint sum wraps if the field is within 20 of uint.MaxValue.
            yield return new KeyValuePair<string, object>("m_nPrtDispOnlyNonDraw", Common.GetBytes(m_nPrtDispOnlyNonDraw + 20));
            yield return new KeyValuePair<string, object>("m_lnDrawTime", Common.GetBytes(m_lnDrawTime));
            yield return new KeyValuePair<string, object>("m_nEyeInit", Common.GetBytes(m_nEyeInit));
            // These three angles are uint and are multiplied by 100 on write, so 45 goes out as
            // 4500. The product stays uint and, in an unchecked context, wraps for values above
            // 42949672.
            yield return new KeyValuePair<string, object>("m_dEye_H_Ichi_1", Common.GetBytes(m_dEye_H_Ichi_1 * 100));
            yield return new KeyValuePair<string, object>("m_dEye_H_Ichi_2", Common.GetBytes(m_dEye_H_Ichi_2 * 100));
            yield return new KeyValuePair<string, object>("m_dEye_H_Ichi_3", Common.GetBytes(m_dEye_H_Ichi_3 * 100));
            // The view heights and distances are doubles and are written as stored, unlike the
            // three angles above.
            yield return new KeyValuePair<string, object>("m_dEye_Z_Ichi_1", Common.GetBytes(m_dEye_Z_Ichi_1));
            yield return new KeyValuePair<string, object>("m_dEye_Y_Ichi_1", Common.GetBytes(m_dEye_Y_Ichi_1));
            yield return new KeyValuePair<string, object>("m_dEye_Z_Ichi_2", Common.GetBytes(m_dEye_Z_Ichi_2));
            yield return new KeyValuePair<string, object>("m_dEye_Y_Ichi_2", Common.GetBytes(m_dEye_Y_Ichi_2));
            yield return new KeyValuePair<string, object>("m_dEye_V_Ichi_3", Common.GetBytes(m_dEye_V_Ichi_3));
            yield return new KeyValuePair<string, object>("m_dSenNagasaSnpou", Common.GetBytes(m_dSenNagasaSnpou));
            yield return new KeyValuePair<string, object>("m_dBoxSunpouX", Common.GetBytes(m_dBoxSunpouX));
            yield return new KeyValuePair<string, object>("m_dBoxSunpouY", Common.GetBytes(m_dBoxSunpouY));
            yield return new KeyValuePair<string, object>("m_dEnHankeiSnpou", Common.GetBytes(m_dEnHankeiSnpou));
            yield return new KeyValuePair<string, object>("m_nSolidNinniColor", Common.GetBytes(m_nSolidNinniColor));
            yield return new KeyValuePair<string, object>("m_SolidColor", Common.GetBytes(m_SolidColor));

            // Extended screen pens: iCnt + 100 maps step 0 to index 100 and step 256 to index 356,
            // the last slot of the 357-element arrays.
            for (int iCnt = 0; iCnt < 257; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_aPenColor", Common.GetBytes(m_aPenColor[iCnt + 100]));
                yield return new KeyValuePair<string, object>("m_anPenWidth", Common.GetBytes(m_anPenWidth[iCnt + 100]));
            }
            // Each step writes the color name at iCnt, then print color, width and point radius at
            // iCnt + 100. The name array has exactly 257 entries, so it needs no offset.
            for (int iCnt = 0; iCnt < 257; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_astrUDColorName", Common.GetBytes(m_astrUDColorName[iCnt]));
                yield return new KeyValuePair<string, object>("m_aPrtPenColor", Common.GetBytes(m_aPrtPenColor[iCnt + 100]));
                yield return new KeyValuePair<string, object>("m_anPrtPenWidth", Common.GetBytes(m_anPrtPenWidth[iCnt + 100]));
                yield return new KeyValuePair<string, object>("m_adPrtTenHankei", Common.GetBytes(m_adPrtTenHankei[iCnt + 100]));
            }
            // User line types: steps 0 to 32 read indices 30 to 62, the last of the 63 slots in
            // each array.
            for (int iCnt = 0; iCnt < 33; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_alLType", Common.GetBytes(m_alLType[iCnt + 30]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenUintDot", Common.GetBytes(m_anTokushuSenUintDot[iCnt + 30]));
                yield return new KeyValuePair<string, object>("m_anTokushuSenPich", Common.GetBytes(m_anTokushuSenPich[iCnt + 30]));
                yield return new KeyValuePair<string, object>("m_anPrtTokushuSenPich", Common.GetBytes(m_anPrtTokushuSenPich[iCnt + 30]));
            }

            // For each of the 33 user line types: name, segment count, then pitch columns 1 to 10,
            // giving 12 pairs per type. Column 0 of m_aadUDLTypePitch is not emitted.
            for (int iCnt = 0; iCnt < 33; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_astrUDLTypeName", Common.GetBytes(m_astrUDLTypeName[iCnt]));
                yield return new KeyValuePair<string, object>("m_anUDLTypeSegment", Common.GetBytes(m_anUDLTypeSegment[iCnt]));
                for (int iCnt2 = 1; iCnt2 < 11; iCnt2++)
                {
                    yield return new KeyValuePair<string, object>("m_aadUDLTypePitch", Common.GetBytes(m_aadUDLTypePitch[iCnt, iCnt2]));
                }
            }
            // Entries 1 to 10 of m_adMojiX, m_adMojiY, m_adMojiD and m_anMojiCol, interleaved four
            // values per index; index 0 of each is not emitted.
            for (int iCnt = 1; iCnt < 11; iCnt++)
            {
                yield return new KeyValuePair<string, object>("m_adMojiX", Common.GetBytes(m_adMojiX[iCnt]));
                yield return new KeyValuePair<string, object>("m_adMojiY", Common.GetBytes(m_adMojiY[iCnt]));
                yield return new KeyValuePair<string, object>("m_adMojiD", Common.GetBytes(m_adMojiD[iCnt]));
                yield return new KeyValuePair<string, object>("m_anMojiCol", Common.GetBytes(m_anMojiCol[iCnt]));
            }

            // Single text settings follow the ten indexed entries and are written as stored,
            // ending with the two whole-array offsets.
            yield return new KeyValuePair<string, object>("m_dMojiSizeX", Common.GetBytes(m_dMojiSizeX));
            yield return new KeyValuePair<string, object>("m_dMojiSizeY", Common.GetBytes(m_dMojiSizeY));
            yield return new KeyValuePair<string, object>("m_dMojiKankaku", Common.GetBytes(m_dMojiKankaku));
            yield return new KeyValuePair<string, object>("m_nMojiColor", Common.GetBytes(m_nMojiColor));
            yield return new KeyValuePair<string, object>("m_nMojiShu", Common.GetBytes(m_nMojiShu));
            yield return new KeyValuePair<string, object>("m_dMojiSeiriGyouKan", Common.GetBytes(m_dMojiSeiriGyouKan));
            yield return new KeyValuePair<string, object>("m_dMojiSeiriSuu", Common.GetBytes(m_dMojiSeiriSuu));
            yield return new KeyValuePair<string, object>("m_nMojiKijunZureOn", Common.GetBytes(m_nMojiKijunZureOn));
            yield return new KeyValuePair<string, object>("m_adMojiKijunZureX", Common.GetBytes(m_adMojiKijunZureX));
            yield return new KeyValuePair<string, object>("m_adMojiKijunZureY", Common.GetBytes(m_adMojiKijunZureY));
        }
    }
}
