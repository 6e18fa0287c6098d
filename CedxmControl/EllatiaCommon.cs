using System;



using System.Windows;
using System.Windows.Forms;


using CG;



#region Cedxm共通

/// <summary>
/// Cedxm共通クラス
/// </summary>
public class EllatiaCommon
{
	/// <summary>
	/// ある点についてある直線上かを判定
	/// </summary>
	/// <param name="point1">線分の始点</param>
	/// <param name="point2">線分の終点</param>
	/// <param name="p">判定する点</param>
	/// <returns></returns>
	public static bool Has(V2D point1, V2D point2, V2D p)
	{

		double d1 = Distance(point1, p);
		double d2 = Distance(p, point2);
		double d3 = Distance(point1, point2);

		// The point must be collinear with the segment (zero cross product, computed without square
		// roots) and no farther from either end than the segment length.
		// Example: (0,0),(2,0),(1,0) gives cross 0 and 1 <= 2, 1 <= 2, true; a point outside the
		// segment, such as (3,0), gives d1 = 3 > 2, false.
		double cross = (p.X - point1.X) * (point2.Y - point1.Y) - (p.Y - point1.Y) * (point2.X - point1.X);
		return cross == 0 && d1 <= d3 && d2 <= d3;
	}

	/// <summary>
	/// 2点間の距離
	/// </summary>
	/// <param name="a">点１</param>
	/// <param name="b">点２</param>
	/// <returns>2点間の距離</returns>
	public static double Distance(V2D a, V2D b)
	{
		double d1 = a.X - b.X;
		double d2 = a.Y - b.Y;

		// Plain Euclidean length: (0,0) to (3,4) gives sqrt(9 + 16) = 5.
		return Math.Sqrt((d1 * d1) + (d2 * d2));
	}




	#region グリッドの通り芯名前保存用クラス
	public class GridPosData
	{
		public string PosName;
		public double value;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="NameData">名称</param>
		/// <param name="x">座標</param>
		public GridPosData(string NameData, double x)
		{
			this.PosName = NameData;
			this.value = x;
		}
	}

	#endregion

	/// <summary>
	/// 交点種別
	/// </summary>
	public enum HaritemKind
	{
		HARI = 0x0001,					//単独梁				
		KOBARI = 0x0002,				//小梁
		HaneHARI = 0x00004,				//ﾊﾈ梁						
		MARUTA = 0x0008,				//丸太梁
		DUMMY = 0x0010,					//仕切線
		/// <summary>
		/// Combined flag values; a member may hold more than one bit, so test with a mask rather
		/// than equality with a single bit.
		/// </summary>
		HaneHARI1 = (0x0004 + 0x0010),	//上記合成値

		Dodai = 0x0020,					//土台
		HaneHARI2 = (0x0004 + 0x0020),	//上記合成値

		BetaTatiagari = 0x0040,

		kataHARI = 0x0100,
		kataHARI1 = (0x0100 + 0x0010),
		kataHARI2 = (0x0100 + 0x0020),
	}

	/// <summary>
	/// xmlデータの種類(XML_DATA_KIND_xxx)
	/// </summary>
	public enum XmlItemKind
	{
		kindTag,					// タグ名
		kindStr,					// 文字列
		kindCStr,					// 分割文字列
		kindInt,					// 整数値
		kindDbl,					// 実数値
		kindV2V,					// 2次元ベクトル（XYは実数値）初期値はV2V(-1,-1)
		kindV3V,					// 3次元ベクトル（XYZは実数値）初期値はV3V(-1,-1,-1)
		kindV2D,					// 始点、終点ペアの2次元ベクトル（XYは実数値）初期値はV2DLL(V2V(-1,-1),V2V(-1,-1))
		kindV3D,					// 始点、終点ペアの3次元ベクトル（XYZは実数値）初期値はV3DLL(V3V(-1,-1,-1),V3V(-1,-1,-1))
		kindV2DL,					// 線数指定可能な始点、終点ペアの2次元ベクトル（XYは実数値）初期値はV2DLLl(V2V[])
	};

	/// <summary>
	/// xmlデータの必須／オプション指定(XML_DATA_PROC_xxx)
	/// </summary>
	public enum XmlItemProc
	{
		procReq,					// 必須項目
		procOpt,					// 任意項目
		procNone,					// 未指定項目
	};

	/// <summary>
	/// xmlデータの状態(XML_DATA_TYPE_xxx)
	/// </summary>
	public enum XmlItemType
	{
		typeTag,					// タグ
		typeAttr,					// 属性
		typeVal,					// 値
		typeEnd						// データ終了
	};

  public enum OutPutFileType
  {
    Normal,
    WallStat
  }


	/// <summary>
	/// XmlIO関数の戻値コード
	/// </summary>
	public enum XmlRetCode
	{
		retNormal = 0,				// 正常終了
		retError = -1,				// 一般エラー
		retNotFound = -2,			// 未検出
		retNotEqual = -3,			// 不一致
		retNoValue = -4,			// 指定データ無し
		retLess = -5,				// 検出データ数不足
		retErrorTag = -6,			// タグ不正
		retErrorNum = -7,			// データ数不正
		retErrorVal = -8,			// データ不正
		retErrorRange = -9,			// 範囲外
		retErrorOpen = -10,			// オープンエラー
		retErrorRead = -11,			// 読込み不可
		retErrorWrite = -12,		// 書込み不可
		retErrorClose = -13,		// クローズエラー
		/// <summary>
		/// retDefaultSet is positive, so a check of "less than zero" treats it as success, not as
		/// an error.
		/// </summary>
		retDefaultSet = +1,			// デフォルト値設定済
		/// <summary>
		/// retCharNC equals retNormal and retCharC equals retDefaultSet, so these codes cannot be
		/// told apart by value alone.
		/// </summary>
		retCharNC = 0,				// 英字ケース非対応
		retCharC = 1				// 英字ケース対応

	}

}

#endregion
