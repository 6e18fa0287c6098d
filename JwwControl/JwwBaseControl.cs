/*
 * Data classes that mirror a JWW drawing in memory: a header of drawing settings, one class per
 * shape kind, lists of shapes gathered in DataSet, and a root JwwData holding header and drawing
 * data. Each shape class embeds a CData with the shared pen, layer and group attributes. Most of
 * these classes derive from JwdBaseControl<T>, whose Copy makes a field-by-field deep copy through
 * reflection, recursing into fields, array elements and list elements that are themselves
 * JwdBaseControl types. Classes that do not derive from it, such as CDataList, DrawData and
 * JwwData, have no Copy, and BaseCopy returns them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace JwwControl {
    /// <summary>
    /// T must be the deriving class itself and have a public parameterless constructor, because
    /// Copy reads T's fields from this and creates the result with Activator.CreateInstance.
    /// </summary>
    internal class JwdBaseControl<T> {
        public T Copy() {
            // GetFields() without flags returns public fields only, so private fields and
            // properties are not carried into the copy.
            var fi = typeof(T).GetFields();
            // The new instance runs its field initializers, so arrays such as new uint[16] are
            // allocated first and then replaced by the copies built below.
            T copyClass = (T)Activator.CreateInstance(typeof(T));
            foreach (FieldInfo tFI in fi) {
                object val = tFI.GetValue(this);
                // Arrays are rebuilt with the same element type and lengths, so the copy never
                // shares an array with the source.
                if (tFI.FieldType.IsArray) {
                    var valArray = val as Array;
                    // Rank 1 is copied element by element; every other rank goes to the branch
                    // below, which reads exactly two dimensions, matching the header's 16 by 16
                    // and 33 by 11 tables.
                    if (tFI.FieldType.GetArrayRank() == 1) {
                        var tmp = Array.CreateInstance(tFI.FieldType.GetElementType(), valArray.Length);
                        for (int i = 0; i < valArray.Length; i++) {
                            var aVal = valArray.GetValue(i);
                            // Class-typed elements go through BaseCopy, which copies only
                            // JwdBaseControl types; strings and other classes keep their
                            // reference.
                            if (aVal != null && aVal.GetType().IsClass) {
                                aVal = BaseCopy(aVal);
                            }
                            tmp.SetValue(aVal, i);
                        }
                        val = tmp;
                    } else {
                        // Example: m_aanLay, 16 by 16, yields a new 16 by 16 array filled by the
                        // nested loops, row by row.
                        var tmp = Array.CreateInstance(tFI.FieldType.GetElementType(), valArray.GetLength(0), valArray.GetLength(1));
                        for (int i = 0; i < valArray.GetLength(0); i++) {
                            for (int j = 0; j < valArray.GetLength(1); j++) {
                                var aVal = valArray.GetValue(i, j);
                                if (aVal != null && aVal.GetType().IsClass) {
                                    aVal = BaseCopy(aVal);
                                }
                                tmp.SetValue(aVal, i, j);
                            }
                        }
                        val = tmp;
                    }
                } else if (val is System.Collections.IList valList) {
                    // Lists (DataSet's element lists) are rebuilt too, with their elements copied, so
                    // editing a copy never changes the source (e.g. a stored block definition).
                    var tmp = (System.Collections.IList)Activator.CreateInstance(tFI.FieldType);
                    // Activator needs the field's declared list type to have a parameterless
                    // constructor, as List<T> has; elements are added in source order, and
                    // value-type elements are added as they are.
                    foreach (var aVal in valList) {
                        tmp.Add(aVal != null && aVal.GetType().IsClass ? BaseCopy(aVal) : aVal);
                    }
                    val = tmp;
                }
                // Also reached by the arrays and lists just rebuilt; their base types are
                // System.Array and object, so BaseCopy returns them unchanged, and only fields
                // holding JwdBaseControl objects, such as baseData, are copied here. Null fields
                // stay null.
                if (val != null && val.GetType().IsClass) {
                    val = BaseCopy(val);
                }
                // An object is copied once for each reference to it, so two fields that point to
                // one object in the source point to two separate objects in the copy.
                tFI.SetValue(copyClass, val);
            }
            return copyClass;
        }
        /// <summary>
        /// Copies val only when its direct base type is JwdBaseControl of some type argument;
        /// anything else, including a class one more level below it, comes back as the same
        /// reference.
        /// </summary>
        private object BaseCopy(object val) {
            Type baseType = typeof(JwdBaseControl<>);
            System.Type baseTypeOfVal = val.GetType().BaseType;
            // Generic type names carry the arity suffix, so this Name test matches
            // JwdBaseControl`1 for any type argument; the equality check below then confirms the
            // exact closed type.
            if (baseTypeOfVal.IsGenericType && baseTypeOfVal.Name.StartsWith(baseType.Name)) {
                var args = baseTypeOfVal.GetGenericArguments();
                var paramType = typeof(JwdBaseControl<>).MakeGenericType(args);
                if (baseTypeOfVal == paramType) {
                    // Calls Copy on the closed generic type with val as this, so the nested
                    // object's fields are copied by the same rules, recursively.
                    val = paramType.GetMethod("Copy").Invoke(val, null);
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Drawing-wide settings; Copy rebuilds every array here, so a copied header can be edited
    /// without changing the source.
    /// </summary>
    internal class JwdHeader : JwdBaseControl<JwdHeader> {
        public string JwwFileDCL;             //  ヘッダーから書込むファイル名
        public uint JW_DATA_VERSION;          //  (4)
        public String m_strMemo;               //[256] メモ欄
        public uint m_nZumen;                  //(4) 図面名
        public uint m_nWriteGLay;              //  書込み中レイヤグループ
        public uint[] m_anGLay = new uint[16]; //  グループ状態フラグ
        public uint[] m_anWriteLay = new uint[16];            // 書込み中レイヤ
        public double[] m_adScale = new double[16];            // レイヤグループ尺度
        public uint[] m_anGLayProtect = new uint[16];        // プロテクトフラグ
        public uint[,] m_aanLay = new uint[16, 16];           // レイヤ状態フラグ
        public uint[,] m_aanLayProtect = new uint[16, 16];    // プロテクトフラグ
        public uint[] lngDummy = new uint[16];               // 予約エリア
        public uint m_lnSunpou1;               // 寸法有効フラグ1 (下位から)
        public uint m_lnSunpou2;               // 寸法有効フラグ2 (下位から)
        public uint m_lnSunpou3;               // 寸法有効フラグ3 (下位から)
        public uint m_lnSunpou4;               // 寸法有効フラグ4 (下位から)
        public uint m_lnSunpou5;               // 寸法有効フラグ5 (下位から)
        public uint m_nMaxDrawWid;           // (4G)使用線色数-1
        public double[] dblDummy = new double[5];                 // (40)予約エリア
        public double m_DPPrtGentenX;          // (40)印刷原点X
        public double m_DPPrtGentenY;          // (40)印刷原点Y
        public double m_dPrtBairitsu;          // (8)印刷倍率
        public uint m_nPrtSet;
        /// <summary>
        /// String elements start null; Copy keeps null elements and reuses the string references.
        /// </summary>
        public string[,] m_aStrLayName = new string[16, 16];        // [16][16]
        public string[] m_aStrGLayName = new string[16]; //    [16]
        public String[] strUDColorName = new String[257];    //データ上色名称
        /// <summary>
        /// These five arrays share one length, 357, so an index in range for one is in range for
        /// all five.
        /// </summary>
        public uint[] m_aPenColor = new uint[357];   //  (4G / 色数)
        public uint[] m_anPenWidth = new uint[357];  //  (4G / 色数) 線の太さ(0.01mmで指定)
        public uint[] m_aPrtPenColor = new uint[357];    //  (4G / 色数) 印刷時の色指定
        public uint[] m_anPrtPenWidth = new uint[357];   //  (4G / 色数)  印刷時の線の太さ(0.01mmで指定)
        public double[] m_adPrtTenHankei = new double[357];  //  印刷時の点の半径
        /// <summary>
        /// These four arrays share the length 63, so one index is in range for each of them.
        /// </summary>
        public uint[] m_alLType = new uint[63];      // (4G / 色数)   線の種類
        public uint[] m_anTokushuSenUintDot = new uint[63];  // (4G / 色数)
        public uint[] m_anTokushuSenPich = new uint[63];
        public uint[] m_anPrtTokushuSenPich = new uint[63];
        /// <summary>
        /// Both random-line arrays have 20 entries.
        /// </summary>
        public uint[] m_anRandSenWide = new uint[20]; //[20]
        public uint[] m_anPrtRandSenWide = new uint[20];//[20]
        /// <summary>
        /// These four arrays share the length 9, so one index is in range for each.
        /// </summary>
        public double[] m_dZoomJumpBairitsu = new double[9];//印刷時のﾏｸﾛの倍率
        public double[] m_DPZoomJumpGentenX = new double[9];//印刷時のﾏｸﾛの原点X（ワールド座標）
        public double[] m_DPZoomJumpGentenY = new double[9];//印刷時のﾏｸﾛの原点Y（ワールド座標）
        public uint[] m_nZoomJumpGLay = new uint[9];//印刷時のグループ番号

        /// <summary>
        /// Each of the 33 entries has a segment count here and 11 pitch values in the row of
        /// dblUDLTypePitch with the same index.
        /// </summary>
        public String[] strUDLTypeName = new String[33];     //データ上線種名称
        public uint[] lngUDLTypeSegment = new uint[33];  //送りの数
        public double[,] dblUDLTypePitch = new double[33, 11]; //線種定義ピッチ(下位から) 

        public double m_dMojiSizeX;            // 文字サイズX
        public double m_dMojiSizeY;            // 文字サイズY
        public double m_dMojiKankaku;          // 文字間隔
        public uint m_nMojiColor;                //(4G / 色数)  文字色
        public uint m_nMojiShu;                  //(4G / 種数) 文字種類
        public double[] m_adMojiKijunZureX = new double[3];       //(40)
        public double[] m_adMojiKijunZureY = new double[3];       //(40)
        public double[] m_adMojiX = new double[11];//(40)
        public double[] m_adMojiY = new double[11];//(40)
        public double[] m_adMojiD = new double[11];
        public uint[] m_anMojiCol = new uint[11];
        public double m_dMojiSeiriGyouKan;
        public double m_dMojiSeiriSuu;
        public uint m_nMojiKijunZureOn;
        public double[] m_adFukusenSuuchi = new double[10];             //重複線の数値
        public uint m_nSolidNinniColor;       //;4G / 色数  任意ソリッドの色
        public uint m_SolidColor;          //(4G / 色数) ソリッドの色

        public uint nEyeInit;                 //  真上初期状態
        public double m_dKabeKageLevel;        //壁面用光源の明るさ
        public double m_dTenkuuZuLevel;        //全天図０光源の明るさ
        public double m_dTenkuuZuEnkoR;        //全天図０光源の円周半径
        public uint m_nMMTani3D;              //3Dﾋﾞｭｰｱ単位設定値
        public double m_dHanniBairitsu;        //範囲倍率設定値
        public double m_DPHanniGentenX;        //範囲原点指定値Ｘ
        public double m_DPHanniGentenY;        //範囲原点指定値Ｙ
        public double m_dMojiBG;               //文字枠の白抜き
        public uint m_nMojiBG;                //文字枠の白抜き
        public double m_dRyoygawaFukusenTomeDe;//両側複線止めの後処理
        public uint m_nDrawGamenTen;          //画面表示点非表示
        public uint m_nDrawPrtTen;            //印刷時点打ち
        public uint m_nBitMapFirstDraw;       //起動時ビットマップ転送
        public uint m_nGyakuDraw;             //左手モード
        public uint m_nGyakuSearch;           //左手モード
        public uint m_nMemoriMode;            //メモリ方法１＝標準；２＝寸法インスパイア
        public double m_dMemoriHyoujiMin;      //メモリの表示する尺度の下限
        public double m_dMemoriX;              //標準メモリのＸ
        public double m_dMemoriY;              //標準メモリのＹ
        public double m_dSenNagasaSnpou;       //線長さの寸法値
        public double m_dBoxSunpouX;          //Ｔ長方形ﾛｰｶﾙ原点Ｘ
        public double m_dBoxSunpouY;          //Ｔ長方形ﾛｰｶﾙ原点Ｙ
        public double m_dEnHankeiSnpou;        //円の半径寸法値
        public double m_DpMemoriKijunTenX;     //メモリ基準点Ｘ
        public double m_DpMemoriKijunTenY;     //メモリ基準点Ｙ
        public uint m_nColorPrint;            //印刷色指定する
        public uint m_nLayJunPrint;           //印刷レイヤグループ順番に印刷
        public uint m_nColJunPrint;           //印刷色順番に印刷
        public uint m_nPrtRenzoku;            //印刷連続する
        public uint m_nPrtKyoutsuuGray;       //印刷色共通8階調
        public uint m_nPrtDispOnlyNonDraw;    //印刷時、非画面線だけ印刷
        public double m_dKageLevel;            //物の影Level
        public double m_dKageIdo;              //光源移動量
        public uint m_nKage9_15JiFlg;         //影モードフラグ
        public uint m_lnDrawTime;             //作図時間(単位は秒)
        public double m_dBairitsu;             //表示倍率 1.0:通常
        public double m_DPGentenX;             //原点位置X
        public double m_DPGentenY;             //原点位置Y

        public uint m_dEye_H_Ichi_1;           //視点位置ＨＸＹ1
        public uint m_dEye_H_Ichi_2;           //視点位置ＨＸＹ2
        public uint m_dEye_H_Ichi_3;

        public double m_dEye_Z_Ichi_1;         //視点位置ＺＹ
        public double m_dEye_Y_Ichi_1;         //視点位置ＨＸＹ
        public double m_dEye_Z_Ichi_2;         //視点位置ＺＹ
        public double m_dEye_Y_Ichi_2;         //視点位置ＨＸＹ
        public double m_dEye_V_Ichi_3;         //視点高さ
    }

    /// <summary>
    /// Shared attributes embedded as baseData in each shape class; JwwDataLine reads m_nGLayer to
    /// pick the scale for a shape's coordinates. Copy gives each copied shape its own CData.
    /// </summary>
    internal class CData : JwdBaseControl<CData> {
        public uint m_lGroup;// ブロック情報
        public byte m_nPenStyle;// 線の形状 0=実線、1〜8=点線、100以上=文字とかとき部分
        public ushort m_nPenColor;// 線色 0=白、1=赤、2=緑、3=青、4=黄、5=水、6=紫、7=白／無効
        public ushort m_nPenWidth;// 線の太さ
        public ushort m_nLayer;// レイヤ1
        public ushort m_nGLayer;// レイヤグループ
        public ushort m_sFlg;// フラグ（２進数表示にして使用）
    }
    // 線分データークラス固有部
    internal class CDataSen : JwdBaseControl<CDataSen> {
        /// <summary>
        /// JwwDataLine casts each of these to float and multiplies it by the scale of the line's
        /// layer group.
        /// </summary>
        public double m_startX;// 始点Ｘ
        public double m_startY;// 始点Ｙ
        public double m_endX;// 終点Ｘ
        public double m_endY;// 終点Ｙ
        /// <summary>
        /// Created with the shape, so baseData is set on a new instance.
        /// </summary>
        public CData baseData = new CData();
    }
    // 円弧データークラス固有部
    internal class CDataEnko : JwdBaseControl<CDataEnko> {
        public double m_startX;// 円の中心点X
        public double m_startY;// 円の中心点Y
        /// <summary>
        /// JwwDataLine multiplies this radius by the group scale and compares it with fixed values
        /// to decide whether the scaled center is an origin candidate.
        /// </summary>
        public double m_dHankei;// 半径
        public double m_radKaishiKaku;// 始点角度
        public double m_radEnkoKaku;// 円弧角度
        public double m_radKatamukiKaku;// 傾き角度
        public double m_dHenpeiRitsu;// 扁平率
        public uint m_bZenEnFlg;// 全円フラグ
        public CData baseData = new CData();
    }
    // 点データークラス固有部
    internal class CDataTen : JwdBaseControl<CDataTen> {
        public double m_startX;// 点のＸ座標
        public double m_startY;// 点のＹ座標
        public uint m_bKariten;// 仮点の有無
        public uint m_nCode;// 点のコード0:ｺﾞﾐ 1:・20:角 50:××52:△53:◯…
        public double m_radKaitenKaku;// 回転角度
        public double m_dBairitsu;// 拡大倍率
        public CData baseData = new CData();
    }
    // 文字データクラス固有部
    internal class CDataMoji : JwdBaseControl<CDataMoji> {
        public double m_startX;// 基点Ｘ
        public double m_startY;// 基点Ｙ
        public double m_endX;// 終点Ｘ
        public double m_endY;// 終点Ｙ
        public uint m_nMojiShu;// 文字種 0-9
        public double m_dSizeX;// 文字サイズＸ
        public double m_dSizeY;// 文字サイズＹ
        public double m_dKankaku;// 文字間隔
        public double m_degKakudo;// 文字列角度
        public string m_strFontName;// フォント情報
        public string m_string;// 文字列（MAX:256byte）
        public CData baseData = new CData();
    }
    // 寸法データークラス固有部
    internal class CDataSunpou : JwdBaseControl<CDataSunpou> {
        /// <summary>
        /// Unlike baseData, these part fields start null; Copy passes null through and copies them
        /// when set. JwwDataLine reads only SenData when it gathers dimension lines.
        /// </summary>
        public CDataSen SenData;
        public CDataMoji MojiData;
        public ushort m_bSxfMode;
        public CDataSen m_SenHo1;
        public CDataSen m_SenHo2;
        public CDataTen m_Ten1;
        public CDataTen m_Ten2;
        public CDataTen m_TenHo1;
        public CDataTen m_TenHo2;
        public CData baseData = new CData();
    }
    // ソリッドデーター固有部
    internal class CDataSolid : JwdBaseControl<CDataSolid> {
        public double m_startX;			// 端点１のＸ座標
        public double m_startY;			// 端点１のＹ座標
        public double m_endX;			// 端点２のＸ座標
        public double m_endY;			// 端点２のＹ座標
        public double m_DPoint2X;		// 端点２のＸ座標
        public double m_DPoint2Y;		// 端点２のＹ座標
        public double m_DPoint3X;		// 端点３のＸ座標
        public double m_DPoint3Y;		// 端点３のＹ座標
        public uint m_Color;			// ソリッド色 0-9:指定 10:レイヤ色 11:線色に依存 12:レイヤソリッドに依存
        public CData baseData = new CData();
    }
    // ブロックデーター固有部
    internal class CDataBlock : JwdBaseControl<CDataBlock> {
        public double m_DPKijunTenX;					// 基準点座標Ｘ
        public double m_DPKijunTenY;					// 基準点座標Ｙ
        public double m_dBairitsuX;					// Ｘ倍率
        public double m_dBairitsuY;					// ｙ倍率
        public double m_radKaitenKaku;				// 回転角度
        /// <summary>
        /// JwwDataLine expands a block by passing this object to BLK2data and reading the DataSet
        /// it returns.
        /// </summary>
        public uint m_nNumber;						// ブロック番号 == グループ番号
        public CData baseData = new CData();
    }
    // 作図順序データ一次情報保管クラス
    internal class DrawOrder : JwdBaseControl<DrawOrder> {
        /// <summary>
        /// The type code picks which DataSet list iDataTypeOrder indexes; JwwDataLine handles 1 for
        /// lines, 6 for dimensions and 7 for blocks, and skips other codes.
        /// </summary>
        public ushort intDataType;          // 図形種類
        public int iDataTypeOrder;   	// 図形定義番号
    }
    // 図形データ配列保管クラス
    internal class DataSet : JwdBaseControl<DataSet> {
        // 線種ごとに配列を用意
        public List<CDataSen> jwdDataSen;
        /// <summary>
        /// These lists have no initializer, so a new DataSet holds null lists; Copy leaves a null
        /// list null and rebuilds each non-null list with copied elements.
        /// </summary>
        public List<CDataEnko> jwdDataEnko;
        public List<CDataMoji> jwdDataMoji;
        public List<CDataTen> jwdDataTen;
        public List<CDataSolid> jwdDataSolid;
        public List<CDataSunpou> jwdDataSunpou;
        public List<CDataBlock> jwdDataBlock;
        /// <summary>
        /// JwwDataLine walks this list from index 1 and does not visit entry 0.
        /// </summary>
        public List<DrawOrder> jwdDrawOrder;
    }
    // リストデーター保管クラス
    internal class CDataList {
        /// <summary>
        /// This class does not derive from JwdBaseControl, so BaseCopy returns instances unchanged.
        /// </summary>
        public int m_nNumber;           // ブロック番号　==　ブロック情報のグループ番号
        public uint m_bRefered;         // FALSE:参照されていない TRUE:参照されている
        public uint m_time;             // 元データのセーブ時間
        public string m_strName;        // 図形名
        public DataSet m_DataList; // 図形データ

        public CData baseData = new CData();
    }
    // JWWデーター番々に保管用クラス
    internal class DrawData {
        /// <summary>
        /// The top-level shape store that JwwReadA hands to JwwReadDraw.
        /// </summary>
        public DataSet jwdDataSet;
        // 図形リストデーター保管クラス　→可変配列
        public CDataList[] jwdListData;
        // リストインデックス保管クラス　→可変配列
        public int[] jwdListIndex;
        // 画像データー保管用クラス
        public ImageData[] jwdImageData;
    }
    internal class ImageData {
        public string GazouName;
        public byte[] GazouData;
        public byte[] GazouDataGzData;
    }
    /// <summary>
    /// Root object that JwwRead0 fills and JwwDataLine reads from.
    /// </summary>
    internal class JwwData {
        public string jwdFileName;
        public JwdHeader jwdHeader;
        public DrawData jwdDrawData;
    }
    // ソリッド配列用データ保存単独
    internal class JwdslData : JwdBaseControl<JwdslData> {
        public ushort intData;
        public uint lngData;
    }
    // ソリッド配列子単位データ保存クラス
    internal class JwdslDataSet {
        /// <summary>
        /// Not derived from JwdBaseControl, so it has no Copy; its eight JwdslData fields start
        /// null.
        /// </summary>
        public JwdslData ssSen;
        public JwdslData ssEnko;
        public JwdslData ssTen;
        public JwdslData ssMoji;
        public JwdslData ssSolid;
        public JwdslData ssSunpou;
        public JwdslData ssBlock;
        public JwdslData ssList;
    }
    /// <summary>頂点データ保管クラス</summary>
    internal class PointDBLi {
        /// <summary>始点X</summary>
        public double DblX { get; set; }
        /// <summary>始点y</summary>
        public double DblY { get; set; }
        /// <summary>グループ</summary>
        public ushort Info { get; set; }
    }
}
