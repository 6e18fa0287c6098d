/*
 * Holds shared tolerance and unit constants and the geometric containers used in area work. I2D is
 * an integer bounding box padded by a 2-unit clearance, used for quick overlap and outside tests.
 * XAL2D and XAL3D are lists of 2D and 3D polygon regions. XMeji builds joint-line definitions from
 * a style and two pitches. XAL2D keeps Box as the running union of its members' boxes, so each
 * adder merges the box before storing a new region built from the caller's data. Point location,
 * area and normal calculations are handed to the G2 and G3 helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

//----------┲
//          |
//  jalronix   | GCONSTENUM.cs
//          |
//----------┺

namespace jalronix
{
    //////---------------------------------------------------------------
    ////定数定義用クラス
    public class GAIHI
    {
        public int ID = 0;
        public int iHoui = 0;
        public double rVal = 0;
    }
    public class GConst
    {
        public const double Gtol = 0.1;
        public const double Gtol2 = 0.01;
        public const double Gtol3 = 0.0001;
        public const double Gtol99 = 0.999999500000375;
        public const double Gtol00 = 0.000999999500000375;
        public const double GtolDiv = 0.0000000001;
        public const double GmaxFLT = 1e20;
        public const int GmaxINT = 1000000000;// 10億

        //単位分母
        public const double GunitV = 1e-9;//mm3→m3 
        public const double GunitA = 1e-6;//mm→m2
        public const double GunitL = 1e-3;//mm→m
        public const double GunitTKK = 0.55 * 0.55;
        public const double GunitM2toMM2 = 1e6;



        //面積の除外ペラ
        public const double GosaD = 1e-8;
        /// <summary>
        /// PI and π hold the same value; PIH is half of it and PIW twice it.
        /// </summary>
        public const double PI = 3.14159265358979;
        public const double π = 3.14159265358979;

        public const double PIH = 1.5707963267949;
        public const double PIW = 6.28318530717959;


    }
    public class HIROI
    {
        public int ID = 0;
        public int iLay = 0;
        public double rVal = 0;
    }
    /// <summary>
    /// Every constructor that takes real coordinates floors the minimums, ceils the maximums and
    /// then widens each side by clearance. For example, x from 10.3 to 20.7 gives ixmin 10-2=8 and
    /// ixmax 21+2=23.
    /// </summary>
    public class I2D
    {
        //IRECT   I2D
        public int ixmin { get; set; }
        public int iymin { get; set; }
        public int ixmax { get; set; }
        public int iymax { get; set; }
        /// <summary>
        /// Starts inverted, with minimums at 1e9 and maximums at -1e9, so the first Merge replaces
        /// every side. IsOut also reports this empty box as apart from any box lying within ±1e9.
        /// </summary>
        public I2D()
        {
            ixmin = 1000000000;
            iymin = 1000000000;
            ixmax = -1000000000;
            iymax = -1000000000;
        }
        /// <summary>
        /// Takes the bounds in x-min, x-max, y-min, y-max order, which differs from the property
        /// order, and adds no clearance.
        /// </summary>
        public I2D(int lxmin, int lxmax, int lymin, int lymax)
        {
            ixmin = lxmin;
            ixmax = lxmax;
            iymin = lymin;
            iymax = lymax;
        }
        /// <summary>
        /// Takes the extent of the points from G2.Aminmax and pads it like the other real-valued
        /// constructors.
        /// </summary>
        public I2D(XV2D ap)
        {
            Box2D ob = G2.Aminmax(ap);
            ixmin = (int)Math.Floor(ob.XMin) - clearance;
            iymin = (int)Math.Floor(ob.YMin) - clearance;
            ixmax = (int)Math.Ceiling(ob.XMax) + clearance;
            iymax = (int)Math.Ceiling(ob.YMax) + clearance;
        }
        public I2D(XAR2D ar)
        {
            Box2D ob = G2.Aminmax(ar.Ap);
            ixmin = (int)Math.Floor(ob.XMin) - clearance;
            iymin = (int)Math.Floor(ob.YMin) - clearance;
            ixmax = (int)Math.Ceiling(ob.XMax) + clearance;
            iymax = (int)Math.Ceiling(ob.YMax) + clearance;
        }
        public I2D(CG.V2D pmin, CG.V2D pmax)
        {
            ixmin = (int)Math.Floor(pmin.X) - clearance;
            iymin = (int)Math.Floor(pmin.Y) - clearance;
            ixmax = (int)Math.Ceiling(pmax.X) + clearance;
            iymax = (int)Math.Ceiling(pmax.Y) + clearance;
        }
        public I2D(Box2D b)
        {
            ixmin = (int)Math.Floor(b.XMin) - clearance;
            iymin = (int)Math.Floor(b.YMin) - clearance;
            ixmax = (int)Math.Ceiling(b.XMax) + clearance;
            iymax = (int)Math.Ceiling(b.YMax) + clearance;
        }
        /// <summary>
        /// Copies the four integers without adding clearance again, so a copied box is exactly as
        /// wide as its source.
        /// </summary>
        public I2D(I2D b)
        {
            ixmin = b.ixmin;
            ixmax = b.ixmax;
            iymin = b.iymin;
            iymax = b.iymax;
        }
        /// <summary>
        /// Passes np to Box2D together with the array, so the count decides which points form the
        /// extent.
        /// </summary>
        public I2D(CG.V2D[] ap, int np)
        {
            Box2D ob = new Box2D(ap, np);
            ixmin = (int)Math.Floor(ob.XMin) - clearance;
            iymin = (int)Math.Floor(ob.YMin) - clearance;
            ixmax = (int)Math.Ceiling(ob.XMax) + clearance;
            iymax = (int)Math.Ceiling(ob.YMax) + clearance;
        }
        public I2D(CG.V2D[] ap)
        {
            Box2D ob = new Box2D(ap);
            ixmin = (int)Math.Floor(ob.XMin) - clearance;
            iymin = (int)Math.Floor(ob.YMin) - clearance;
            ixmax = (int)Math.Ceiling(ob.XMax) + clearance;
            iymax = (int)Math.Ceiling(ob.YMax) + clearance;
        }

        /// <summary>
        /// Overwrites all four sides instead of merging, rounding outward and padding like the
        /// constructors.
        /// </summary>
        private void SetMinMax(CG.V2D pmin, CG.V2D pmax)
        {
            ixmin = (int)Math.Floor(pmin.X) - clearance;
            iymin = (int)Math.Floor(pmin.Y) - clearance;
            ixmax = (int)Math.Ceiling(pmax.X) + clearance;
            iymax = (int)Math.Ceiling(pmax.Y) + clearance;
        }
        /// <summary>
        /// Casts to int, which truncates toward zero instead of flooring, so -0.5 becomes 0. A
        /// point counts as outside only when it is strictly past a side, and the padding means
        /// points within about 2 units of the original geometry still count as inside. The y test
        /// runs only when x is inside.
        /// </summary>
        public bool IsPerfectOutside(CG.V2D p)
        {
            int px = (int)p.X;

            //外側かどうか調べる
            if (px < ixmin || ixmax < px) return true;
            int py = (int)p.Y;
            if (py < iymin || iymax < py) return true;

            return false;
        }
        /// <summary>
        /// Truncates the point, pads it by clearance on both axes and widens the box to include it.
        /// For example, merging (5.9, -3.2) into an empty box gives x 3..7 and y -5..-1.
        /// </summary>
        public void Merge(CG.V2D v)
        {
            int lIX = (int)v.X;
            int lIY = (int)v.Y;

            ixmin = Math.Min(ixmin, lIX - clearance);
            ixmax = Math.Max(ixmax, lIX + clearance);
            iymin = Math.Min(iymin, lIY - clearance);
            iymax = Math.Max(iymax, lIY + clearance);

        }
        /// <summary>
        /// Plain union with no extra clearance, since the other box already carries its own
        /// padding.
        /// </summary>
        public void Merge(I2D box)
        {
            ixmin = Math.Min(ixmin, box.ixmin);
            ixmax = Math.Max(ixmax, box.ixmax);
            iymin = Math.Min(iymin, box.iymin);
            iymax = Math.Max(iymax, box.iymax);
        }

        /// <summary>
        /// Same as Merge; both Update overloads go through the point Merge, so truncation and
        /// padding apply.
        /// </summary>
        public void Update(CG.V2D v)
        {
            Merge(v);
        }

        public void Update(double x, double y)
        {
            Merge(new CG.V2D(x, y));
        }

        /// <summary>
        /// Replaces the bounds with the segment's extent. The two new vectors are only
        /// placeholders, because G2.Lminmax overwrites them through out.
        /// </summary>
        public void SetLine(CG.V2D p1, CG.V2D p2)
        {
            CG.V2D pmin = new CG.V2D();
            CG.V2D pmax = new CG.V2D();

            G2.Lminmax(p1, p2, out pmin, out pmax);

            SetMinMax(pmin, pmax);
        }

        /// <summary>
        /// Returns true when the boxes are apart on either axis. Boxes whose edges touch, such as
        /// a.ixmax == b.ixmin, count as overlapping.
        /// </summary>
        public static bool IsOut(I2D a, I2D b)
        {
            if (a.ixmin > b.ixmax || a.ixmax < b.ixmin || a.iymin > b.iymax || a.iymax < b.iymin)
                return true;
            return false;
        }
        //ボックス判定のクリアランスを 2mm としておく
        private const int clearance = 2;
    }
    //線分：線属性を持つ
    public class JLIN : ZPP
    {
        //線分：線属性を持つ

        public int iAtr;

        public JLIN()
        {
        }
        /// <summary>
        /// The endpoints go to the ZPP base, and only the attribute is stored here.
        /// </summary>
        public JLIN(int iAtr, CG.V2D p1, CG.V2D p2)
            : base(p1, p2)
        {
            this.iAtr = iAtr;
        }

        /// <summary>
        /// Shows only the two endpoints separated by a space; iAtr is not included.
        /// </summary>
        public override string ToString()
        {
            return p1.ToString() + " " + p2.ToString();
        }
    }
    public class MEJI
    {
        public CG.V2D p1 { get; set; }
        public CG.V2D p2 { get; set; }
        public double xPit { get; set; }
        public double yPit { get; set; }

        /// <summary>
        /// Number-based constructor; every omitted value defaults to 0, including both pitches.
        /// </summary>
        public MEJI(double _p1_x = 0, double _p1_y = 0, double _p2_x = 0, double _p2_y = 0, double _xPit = 0, double _yPit = 0)
        {
            p1 = new CG.V2D(_p1_x, _p1_y);
            p2 = new CG.V2D(_p2_x, _p2_y);
            xPit = _xPit;
            yPit = _yPit;

        }
        /// <summary>
        /// Point-based constructor; omitted pitches default to 1e20, unlike the zeros of the
        /// number-based constructor.
        /// </summary>
        public MEJI(CG.V2D _p1, CG.V2D _p2, double _xPit = 1e20, double _yPit = 1e20)
        {
            p1 = _p1;
            p2 = _p2;
            xPit = _xPit;
            yPit = _yPit;
        }
    }
    //公内面積用の目地スタイル
    public class XMeji
    {
        /// <summary>
        /// Filled by SetStandard when the object is built and extended later by Add; read through
        /// Count and Get.
        /// </summary>
        private List<MEJI> xMeji;
        public enum Style { None = 0, Line, Tile, Block, Free, Double, Triple }
        public CG.V2D Angle { get; }	//目地の向き

        /// <summary>
        /// The angle in degrees is turned into the Angle vector by G2.deg2uni before the standard
        /// lines are added. With Style.None or Style.Free the list starts empty.
        /// </summary>
        public XMeji(Style _iType = Style.None, double _xPitch = 0, double _yPitch = 0, double _degree = 0)
        {
            xMeji = new List<MEJI>();
            Angle = G2.deg2uni(_degree); ;
            //タイプ別特殊
            SetStandard(_iType, _xPitch, _yPitch);
        }
        public XMeji(Style _iType, double _xPitch, double _yPitch, CG.V2D _Angle)
        {
            xMeji = new List<MEJI>();
            Angle = _Angle;
            //タイプ別特殊
            SetStandard(_iType, _xPitch, _yPitch);
        }

        //目地数
        public int Count() { return xMeji.Count; }
        //目地取得
        public MEJI Get(int seq)
        {
            // Returns the stored MEJI itself; an index outside 0..Count-1 makes the List indexer
            // throw.
            return xMeji[seq];
        }

        //標準目地線設定
        private void SetStandard(Style _iType, double _xPitch, double _yPitch)
        {
            // Each line gets a segment from the origin and a pitch pair. Line ignores _xPitch and
            // uses _yPitch for the segment length and both pitches. Tile with 300 and 200 adds
            // (0,0)-(300,0) and (0,0)-(0,200), both with pitches 300 and 200. Block doubles the y
            // pitch of the vertical lines and adds a second vertical segment at x=150, from y=200
            // to 400, so alternate rows shift by half. Double and Triple repeat the Line segment
            // at y=_xPitch and y=2*_xPitch.
            switch (_iType)
            {
                default: break;
                case Style.Line:
                    Add(0, 0, _yPitch, 0, _yPitch, _yPitch);
                    break;
                case Style.Tile: //タイル割
                    Add(0, 0, _xPitch, 0, _xPitch, _yPitch);
                    Add(0, 0, 0, _yPitch, _xPitch, _yPitch);
                    break;
                case Style.Block: //ブロック割：Ｘ方向半ピッチづつズレるもの
                    Add(0, 0, _xPitch, 0, _xPitch, _yPitch);
                    Add(0, 0, 0, _yPitch, _xPitch, _yPitch * 2);
                    Add(_xPitch * 0.5, _yPitch, _xPitch * 0.5, _yPitch * 2, _xPitch, _yPitch * 2);
                    break;
                case Style.Double:
                    Add(0, 0, _yPitch, 0, _yPitch, _yPitch);
                    Add(0, _xPitch, _yPitch, _xPitch, _yPitch, _yPitch);
                    break;
                case Style.Triple:
                    Add(0, 0, _yPitch, 0, _yPitch, _yPitch);
                    Add(0, _xPitch, _yPitch, _xPitch, _yPitch, _yPitch);
                    Add(0, _xPitch * 2, _yPitch, _xPitch * 2, _yPitch, _yPitch);
                    break;
                case Style.Free:
                    break;
            }
        }
        /// <summary>
        /// Reads the lowercase x and y members of the points and forwards them to the numeric
        /// overload.
        /// </summary>
        public void Add(CG.V2D _p1, CG.V2D _p2, double _xPit, double _yPit)
        {
            Add(_p1.x, _p1.y, _p2.x, _p2.y, _xPit, _yPit);
        }
        public void Add(double _p1_x, double _p1_y, double _p2_x, double _p2_y, double _xPit, double _yPit)
        {
            xMeji.Add(new MEJI(_p1_x, _p1_y, _p2_x, _p2_y, _xPit, _yPit));
        }
    }

    //平面の種類及び属性などをもつ平面クラス
    public class Plane
    {
        public CG.V3D P { get; set; }
        public CG.V3D N { get; set; }

        //コンストラクタ
        public Plane(CG.V3D p, CG.V3D n)
        {
            P = p;
            N = n;
        }
        /// <summary>
        /// Uses the first vertex as the point on the plane and the normal computed from the whole
        /// polygon by G3.AnormV; an empty polygon has no first vertex.
        /// </summary>
        public Plane(XV3D area3D)
        {
            P = area3D[0];
            N = G3.AnormV(area3D);
        }

        /// <summary>
        /// Delegates to G3.pvpt with this plane's point and normal.
        /// </summary>
        public double PVPT(CG.V3D p)
        {
            return G3.pvpt(P, N, p);
        }

        //2つの平面の交線を求める処理
        //戻り値	0	平行
        //			1	共有面
        //			2	交線あり
        public int intSS(Plane s2, ref CG.V3D p, ref CG.V3D v)
        {
            // Passes this plane as the first surface, and G3.intSS fills p and v through the
            // references.
            return G3.intSS(this, s2, ref p, ref v);
        }

        //デバック用表示内容作成
        public override string ToString()
        {
            return string.Format("{0} {1}", P, N);
        }
    }

    //()　面積表クラス
    public class SEKI
    {
        public int itemNo = 0;    	//	項目通し番号(1,2,3・・と連番)
        public string cName;		//	項目名称

        public double rVal;	//	値
        //  17.65  面積の場合は、商品名＋室名（ＸＸＸＸＸ＿ＹＹＹＹＹＹＹＹ）
        //   2.43  割増の場合は、割増率（ｘｘ．ｘｘ）
        public string cUnit;

        //7.00	長さの場合は、回り縁形状等を表現できる文字列 
    }
    //Ｃｓｖ形式の面積に記載するための専用のクラス SEKICSVTABLE
    public class SEKICSV
    {
        public SEKICSV() { }
        private string cYName;  //項目名称（月度商品名＋玄関＋ＧＩＣ）

        private string cYBun;     //項目区分（商品名＋室名＋面積）

        private string cYType;   //項目分類（３種パネル玄関など）

        private int iID;     //室面積表に対応した、室面積表の配列通し番号

        private string cName;

        private string cLay;

        private double rVal;   //値

        private string cReform;

        private string cUnit = "㎡";   //単位文字
    }
    //2次元の属性面積表用の構造体
    //17M用に作成
    public class SEKIBase
    {
        public SEKIBase() { }
        private object pObj;      //完全に割り切れた時の領域
        private int iElemType;    //定義した要素の種類
        private int iAddOrder;    //ボイド回りのときの追加オーダ

        private int itemNo;       //紐付けテキスト帳面個票用
        private int iLay;         //求積に適用したレイヤ番号
    }
    //点データから作成する領域
    public class SEKIPNT : SEKIBase
    {
        public SEKIPNT() { }
        private CG.V3D p;
        private bool bZ;    //Ｚ指定Ｔｒｕｅ
        private bool bCut;  //指定Ｚが有効か
    }
    //線分データから作成する領域
    public class SEKILINE : SEKIBase
    {
        public SEKILINE() { }
        private CG.V3D p1;
        private CG.V3D p2;
        private bool bZ;     //Ｚ指定Ｔｒｕｅ
        private bool bCut;   //指定Ｚが有効
    }
    //ゲタ登録がない時のテキストの座標位置
    public class SEKIOBJ : SEKIBase
    {
        public SEKIOBJ() { }
        private object pRel;
    }
    //Ｚが一定なポリゴン
    public class SEKISURF : SEKIBase
    {
        public SEKISURF() { }
        private int idS;   //３次元　面ｐ
        private bool bCut; //指定Ｚが有効
    }
    //Ｚが指定された境界２次元領域
    /// 属性面積表計算

    public class SEKIAREA : SEKIBase
    {
        public SEKIAREA() { }
        //FRM解析設定→断面位置のZ
        private bool bZ;
        //拡張変更点
        private bool bCut;  //指定Ｚが有効
        private int iAtr;    //求積に適用した領域が形成された要素の属性
        private int iReform;
        private XAR3DH areaH = new XAR3DH();
        //領域形成element属性＝iAtrの値と、形成元となったゲタ登録がなければ
        //iReform、であれば、固有の改装種別
    }
    //属性値のみ
    //2011/11/25　商品コード別出力リスト用に拡張
    public class SEKIVALUE : SEKIBase
    {
        public SEKIVALUE() { }
        private double rVal;
    }
    //商品個票テキスト専用の属性面積表構造体
    public class TEXSESIAREA
    {

        //拡張変更
        private int iPlanID;
        private object pObj;
        private int iPart;
        private XAR3DH areaH = new XAR3DH();
        /// <summary>
        /// Resets both indexes to -1 and replaces areaH with a new, empty XAR3DH.
        /// </summary>
        private void Init()
        {
            iPlanID = -1;
            pObj = null;
            iPart = -1;
            areaH = new XAR3DH();
        }
    }
    //class SHAS
    public class SHAS
    {
        public double rH { get; set; } = 5000;
        public double rK { get; set; } = 1.25;
        public double rHOre { get; set; } = 10000;
        public double rKOre { get; set; } = 0.60;
        public double rFuku { get; set; } = 4000;

        private enum Type
        {
            北側斜線 = 0,
            道路斜線 = 1
        }
        public SHAS() { }

        public int iType { get; set; }		//道路or隣（北側斜線は隣地の一部？）
        public int iKOre { get; set; }		//新旧の選択
        public int iDone { get; set; }	        //0 : 非選択, 1 : 面積のみ, 2 : 面積+体積
        public double z1 { get; set; }		//始点の高さ
        public double z2 { get; set; }		//終点の高さ
        public double rKanwa { get; set; }	//緩和距離	

        public CG.V2D p1 { get; set; }//１つ目の線
        public CG.V2D p2 { get; set; }//２つ目の線

    }
    ////複数の矩形からなる二次元領域
    public class XAL2D
    {
        /// <summary>
        /// Each stored region is a new XAR2D built by the adders, so later edits to the caller's
        /// region do not reach this list.
        /// </summary>
        private List<XAR2D> apS;
        /// <summary>
        /// Running union of the member boxes. It starts as the inverted empty I2D, so the first
        /// Merge sets it.
        /// </summary>
        public I2D Box { get; set; }
        public int Num { get { return apS.Count; } }

        /// <summary>
        /// Returns the stored region itself, unlike Get, which returns a new one.
        /// </summary>
        public XAR2D this[int index]
        {
            get { return apS[index]; }
            set { apS[index] = value; }
        }
        public XAL2D()
        {
            Box = new I2D();
            apS = new List<XAR2D>();
        }
        /// <summary>
        /// num only reserves list capacity; the list starts empty.
        /// </summary>
        public XAL2D(int num)
        {
            Box = new I2D();
            apS = new List<XAR2D>(num);
        }
        /// <summary>
        /// Copies the source region's Box as it is, while the region itself is rebuilt from ar.Ap.
        /// </summary>
        public XAL2D(XAR2D ar)
        {
            Box = new I2D(ar.Box);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(ar.Ap));
        }
        public XAL2D(XV2D ar)
        {
            Box = new I2D(ar);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(ar));
        }
        public XAL2D(CG.V2D[] ar)
        {
            Box = new I2D(ar);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(ar));
        }
        /// <summary>
        /// Builds a new box and a new XAR2D for each member of src.
        /// </summary>
        public XAL2D(XAL2D src)
        {
            Box = new I2D(src.Box);
            apS = new List<XAR2D>();
            for (int i = 0; i < src.Num; i++)
                apS.Add(new XAR2D(src[i]));
        }

        public void Add(XAR2D area)
        {
            Box.Merge(area.Box);
            apS.Add(new XAR2D(area));
        }
        public void Add(XV2D area)
        {
            Box.Merge(new I2D(area));
            apS.Add(new XAR2D(area));
        }
        public void Add(CG.V2D[] a, int num)
        {
            Box.Merge(new I2D(a, num));
            apS.Add(new XAR2D(a, num));
        }
        /// <summary>
        /// Appends this list's member iseq to dst and merges its box into dst.Box; this list is
        /// left unchanged.
        /// </summary>
        public void AddX(int iseq, XAL2D dst)
        {
            dst.Box.Merge(this[iseq].Box);
            dst.apS.Add(new XAR2D(this[iseq]));
        }
        /// <summary>
        /// Appends to dst without clearing it, unlike Copy(dst), which replaces dst's contents.
        /// </summary>
        public void CopyX(XAL2D dst)
        {
            for (int i = 0; i < Num; i++)
                dst.Add(new XAR2D(this[i]));
        }
        public void Init()
        {
            Box = new I2D();
            apS = new List<XAR2D>();
        }
        /// <summary>
        /// Recomputes Box from the region's points with clearance, whereas the XAL2D(XAR2D)
        /// constructor copies ar.Box.
        /// </summary>
        public void InitAdd(XAR2D area)
        {
            Box = new I2D(area);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(area));
        }
        public void InitAdd(XV2D ap)
        {
            Box = new I2D(ap);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(ap));
        }
        public void InitAdd(CG.V2D[] ap, int np)
        {
            Box = new I2D(ap, np);
            apS = new List<XAR2D>();
            apS.Add(new XAR2D(ap, np));
        }
        public int GetiRot(int iseq)
        {
            return this[iseq].GetiRot();
        }
        /// <summary>
        /// Replaces dst's box and list with new ones built from this list.
        /// </summary>
        public void Copy(XAL2D dst)
        {
            dst.Box = new I2D(Box);
            dst.apS = new List<XAR2D>();
            for (int i = 0; i < Num; i++)
                dst.apS.Add(new XAR2D(this[i]));
        }
        public XAL2D Copy()
        {
            return new XAL2D(this);
        }
        //21/02/09 get処理を追加
        public XAR2D Get(int iseq)
        {
            return new XAR2D(this[iseq]);
        }
        /// <summary>
        /// Merging al.Box first and then each member's box gives the same union, because merging a
        /// box already covered changes nothing.
        /// </summary>
        public void Add(XAL2D al)
        {
            Box.Merge(al.Box);
            for (int i = 0; i < al.Num; i++)
                Add(new XAR2D(al[i]));
        }

        //領域：リストの中で面積が最大である領域番号を取得
        public int SelMax()
        {
            int maxxS = 0;
            if (Num < 2) return 0;	//１もしくは０個なら選択しない

            double maxS = -1e20;
            for (int i = 0; i < Num; i++)
            {
                XAR2D area = this[i];
                double? S = 0;
                CG.V2D? pG = null;
                int? iRot = null;
                G2.Aarea(area, ref S, ref pG, ref iRot);

                if (S > maxS)
                {
                    maxS = (double)S;
                    maxxS = i;
                }
            }
            return maxxS;
        }

        public void DebugDump(string name)
        {
            for (int i = 0; i < Num; i++)
            {
                XAR2D a = this[i];
                for (int j = 0; j < a.Num; j++)
                {
                }
            }
        }
        //指定点との関連付け relAP 

        public int relAP(CG.V2D p)
        {
            int? iSeq = null;
            int? ipseq = null;
            int? ilseq = null;
            int iRetu = relAP(p, ref iSeq, ref ipseq, ref ilseq);
            return iRetu;
        }
        /// <summary>
        /// Output slots that arrive non-null are first set to -1. The search stops at the first
        /// region for which G2.relAPI returns anything other than 2, storing that region's index in
        /// iSeq if iSeq is non-null. It returns 0 when the list is empty or every region returned
        /// 2. ipseq and ilseq are passed to each G2.relAPI call in turn.
        /// </summary>
        public int relAP(CG.V2D p, ref int? iSeq, ref int? ipseq, ref int? ilseq)
        {
            if (iSeq != null) iSeq = -1;
            if (ipseq != null) ipseq = -1;
            if (ilseq != null) ilseq = -1;

            for (int i = 0; i < Num; i++)
            {
                int iRetu = G2.relAPI(apS[i], p, ref ipseq, ref ilseq);
                if (iRetu != 2)
                {
                    if (iSeq != null) iSeq = i;
                    return iRetu;
                }
            }

            return 0;//なし
        }

        //指定点との関連付け seqAP 

        public int seqAP(CG.V2D p)
        {
            int? iSeq = null;
            int? ipseq = null;
            int? ilseq = null;
            int iRetu = seqAP(p, ref iSeq, ref ipseq, ref ilseq);

            return iRetu;
        }

        /// <summary>
        /// Same pattern as relAP, but the search stops at the first region for which G2.seqAPI
        /// returns non-zero.
        /// </summary>
        public int seqAP(CG.V2D p, ref int? iSeq, ref int? ipseq, ref int? ilseq)
        {
            if (iSeq != null) iSeq = -1;
            if (ipseq != null) ipseq = -1;
            if (ilseq != null) ilseq = -1;

            for (int i = 0; i < Num; i++)
            {
                int iRetu = G2.seqAPI(apS[i], p, ref ipseq, ref ilseq);
                if (iRetu != 0)
                {
                    if (iSeq != null) iSeq = i;
                    return iRetu;
                }
            }
            return 0;//なし
        }
    }


    //複数の矩形(多角領域)からなる三次元領域
    public class XAL3D
    {
        /// <summary>
        /// Public, so callers can change it directly; every Add and InitAdd stores a new XAR3D.
        /// </summary>
        public List<XAR3D> areas;

        /// <summary>
        /// num is only the initial capacity of the list.
        /// </summary>
        public XAL3D(int num = 0)
        {
            areas = new List<XAR3D>(num);
        }

        public XAR3D this[int index]
        {
            get { return areas[index]; }
            set { areas[index] = value; }
        }

        public void Add(CG.V3D[] aq, int np)
        {
            areas.Add(new XAR3D(aq, np));
        }
        public void Add(XV3D aq)
        {
            areas.Add(new XAR3D(aq));
        }
        public void Add(XAR3D aq)
        {
            areas.Add(new XAR3D(aq));
        }

        public void Init()
        {
            areas.Clear();
        }
        /// <summary>
        /// Replaces all regions with one region built from the single point.
        /// </summary>
        public void InitAdd(CG.V3D q)
        {
            areas.Clear();
            areas.Add(new XAR3D(q));
        }
        public void InitAdd(XV3D aq)
        {
            areas.Clear();
            areas.Add(new XAR3D(aq));
        }
        public void InitAdd(XAR3D aq)
        {
            areas.Clear();
            areas.Add(new XAR3D(aq));
        }

        public int Num
        {
            get { return areas.Count; }
        }

        /// <summary>
        /// Fills a region supplied by the caller: it matches the capacity, resets the region with
        /// Init, then appends each vertex of member seq.
        /// </summary>
        public void Get(int seq, XAR3D area)
        {
            area.Capacity = areas[seq].Capacity;
            area.Init();
            for (int i = 0; i < areas[seq].Num; i++)
                area.Add(areas[seq][i]);
        }

        public void AddX(int iseq, XAL3D OutList)
        {
            OutList.Add(new XAR3D(this[iseq]));
        }

        /// <summary>
        /// Always clears OutList first; when this list is empty, the early return leaves OutList
        /// empty as the loop would.
        /// </summary>
        public void Copy(XAL3D OutList)
        {
            if (Num == 0)
            {
                OutList.Init();
                return;
            }

            OutList.Init();
            for (int i = 0; i < Num; i++)
            {
                OutList.Add(new XAR3D(this[i]));
            }
        }

        /// <summary>
        /// Appends copies without clearing OutList.
        /// </summary>
        public void CopyX(XAL3D OutList)
        {
            for (int i = 0; i < Num; i++)
            {
                OutList.Add(new XAR3D(this[i]));
            }
        }
    }
    public class Area
    {
        //　領域を囲むボックス
        [XmlIgnore]
        public I2D Box
        {
            // Box and the public box field are the same storage, so setting either replaces the
            // same I2D.
            get { return box; }
            set { box = value; }
        }
        [XmlIgnore]
        public I2D box = new I2D();
        public Area() { }
        public Area(I2D box)
        {
            // Stores the given I2D reference without copying, so later Merge calls on it change
            // this area's box.
            this.box = box;
        }

        /// <summary>
        /// Hook with no body; subclasses override it to refresh their data.
        /// </summary>
        public virtual void UpdateArea()
        {
        }
        public bool IsOutOf(Area b)
        {
            // True when the two boxes are apart, using the padded integer bounds.
            return I2D.IsOut(box, b.box);
        }

        public virtual int IsInsideArea(XAR2D area, double tolerance)
        {
            // The base version always returns 0; subclasses supply the real test.
            return 0;
        }
    }
}
