/*
 * Collects a scene for hidden-line processing: filled surfaces become polygons in m_ixS, each tied
 * by its id to a ZID in m_xzid, and edges become ZLI records in m_qqL. Callers set context first
 * with SetElem and then SetPart, because AddSurf and MakeZID read the last entry of m_xzbu and
 * AddLine copies current_ptr. Every surface routine builds a Local座標 on the outline, flattens it
 * to 2D and splits it with G2.pol when needed. It then lifts the pieces back to 3D and widens the
 * m_qmin/m_qmax box. Hidden hands the whole model to G3HidSL.
 */
using System.Collections.Generic;
using System.Linq;
using CG;

namespace jalronix
{
	// ---------------------------------
	// MDに対するサーフェス記憶
	// ---------------------------------
	public class XMD3D
	{
		/// <summary>
		/// SetElem sets this and AddLine copies it into each line record, so lines belong to the
		/// element set most recently; it stays null until the first SetElem.
		/// </summary>
		public object current_ptr;                          // 現在のデータ保持ポインター

		private int m_iSoz;                                 // SOZ-ID出力 0.NO 1.YES
		private V3D m_qPvt;                                 // SOZ-Pvt
		private V3D m_qVx;                                  // SOZ-Vx

		private int m_nMeji;                                // 目地の本数
		private List<ZQQ> m_qqMeji;                         // 目地記憶

        private int m_iPenAtr;                              // ペン属性方法
        private int m_jPenAtr;                              // ペン属性

        public List<ZTAT> m_xZTat;                          // 下部構造リスト
		public XAL2D m_xZTList = new XAL2D();               // 下部構造領域リスト

		private List<int> m_xSkipElem;                      // スキップエレメントリスト
		private List<int> m_xSkipPart;                      // スキップパートリスト

		/// <summary>
		/// These scratch objects are reused across calls, and each registration overwrites them, so
		/// their contents hold only for the call that filled them.
		/// </summary>
		private XAR2D m_ana2D;                              // 作業領域
		private XAL2D m_CutList = new XAL2D();
		private XAL2D m_PolList = new XAL2D();
		private XAR3D m_area3D;
		private XAR3D m_aqArea;
		private XAR3D m_bqArea;
		private XAL3D m_HList = new XAL3D();


		private int m_nidCheck;                             // 曲面のチェック基準

		/// <summary>
		/// Only the value 1 turns on the z-component rejection in Local座標.MakeFrom; Initialize sets
		/// 0.
		/// </summary>
		private int m_iElev = 0;                            // 平面検査 0.実施する 1.しない
		private int m_maxP;                                 // 標準ポリゴン数/曲面

		/// <summary>
		/// The id of each polygon here is the index of the ZID in m_xzid that describes its source
		/// surface, so several polygons can share one ID.
		/// </summary>
		public List<ZPG> m_ixS = new List<ZPG>();           // スライシングデータ
		public List<ZLI> m_qqL = new List<ZLI>();           // 線群記憶

		/// <summary>
		/// Index 0 holds an empty ZID added by Initialize, so a real surface ID is at least 1, and
		/// a return of 0 from AddSurf means nothing was registered.
		/// </summary>
		public List<ZID> m_xzid = new List<ZID>();          // ID占有データ
		/// <summary>
		/// Index 0 is the part added by Initialize; ZID.ixBui stores the index of the entry that
		/// was last when the surface was registered.
		/// </summary>
		public List<ZBU> m_xzbu = new List<ZBU>();          // 部材データ

		// ---- 仮想3Dに登録された線分、面の配置範囲確認用
		private V3D m_qmin;
		private V3D m_qmax;

		public int NumS                                     // ポリゴン数
		{
			get { return m_ixS.Count; }
		}

        /// <summary>
        /// Sums the vertex counts of all registered polygons; for example, two triangles and one
        /// quad give 3 + 3 + 4 = 10.
        /// </summary>
        public int GetTotalVerts()
        {
            int nNum = 0;
            for (int i = 0; i < m_ixS.Count; i++)
            {
                nNum += m_ixS[i].iadr.Num;
            }
            return nNum;
        }

        public int NumL                                     // 線分数
        {
			get { return m_qqL.Count; }
		}

		public List<ZBU> XBUI                               // 部材識別データ会員
		{
			get { return m_xzbu; }
			set { m_xzbu = value; }
		}
		public int NBui                                     // 部材数
		{
			get { return m_xzbu.Count; }
		}

		private ZBU m_zbu = new ZBU();                      // 作業部品
		private XAR2D m_iArea = new XAR2D();                // 孔あき面の外形領域

		/// <summary>
		/// After AddSurf both values hold the outline area times 1e-6. After AddSurfHole m_rVal0
		/// holds the outer area and m_rVal the area of the polygons left once holes are cut. Both
		/// are set to 0 when the outline is rejected.
		/// </summary>
		private double m_rVal;                              // 増減データ
		private double m_rVal0;                             // 増減なしの総量
		private int m_iSymStat;                             // 中間のデータであることを識別[0]既存データ[1]中間データ
		private int m_nSym;                                 // 中間データごとのID

        // 初期化
        public XMD3D()
		{
			Initialize();
		}

        // 初期化
        private void Initialize()
		{
			m_iElev = 0;                                    // 平面検査 0.実施する 1.しない
			m_iSymStat = 0;
			m_nSym = 0;
			m_zbu = new ZBU();                              // 作業部品
			// The inverted extremes mean the first point passed to SetMinmax sets both corners of
			// the box.
			m_qmin = new V3D(+1e+20);
			m_qmax = new V3D(-1e+20);

			// SOZ-ID
			m_iSoz = 0;
			m_qPvt = new V3D(0);                            // SOZ-Pvt
			m_qVx = G3.xyz(1, 0, 0);                        // SOZ-Vx

			// ID占有部品
			m_zbu.iPart = 0;                                // 部品ID初期値 0
			// The placeholder entries make registered surface IDs start at 1 and give surfaces
			// registered before any SetPart the default part 0.
			m_xzid.Add(new ZID());                          // 要素 0 は空
			m_xzbu.Add(m_zbu);                              // 部品0 登録

			m_nidCheck = -1;

			m_nMeji = 0;
			m_iPenAtr = 0;
			m_jPenAtr = 0;
			m_xZTList.Init();
			m_xSkipElem = new List<int>(10);
			m_xSkipPart = new List<int>(10);
		}

		// Local 2D座標に変換（不正領域の場合 null）
		private XAR2D SetConvInfo(XV3D aq, Local座標 local)
		{
			XAR2D area = local.ConvertTo(aq);
			// Any nonzero ACull result rejects the outline; callers treat the null return as an
			// invalid surface and register nothing.
			if ( area.ACull() == 0 )
			{
				return area;
			}
			return null;
		}

		// 配置範囲の更新
		private void SetMinmax(V3D q)
		{
			m_qmin.x = System.Math.Min(m_qmin.x, q.x);
			m_qmax.x = System.Math.Max(m_qmax.x, q.x);
			m_qmin.y = System.Math.Min(m_qmin.y, q.y);
			m_qmax.y = System.Math.Max(m_qmax.y, q.y);
			m_qmin.z = System.Math.Min(m_qmin.z, q.z);
			m_qmax.z = System.Math.Max(m_qmax.z, q.z);
		}

		// SOZ座標情報設定
		private void SetSozCooInfo(Local座標 local)
		{
			ZID zid = new ZID();
			double dist = G3.pvpt(local.基準点, local.Z, m_qPvt);
			zid.qPvt = G3.pvt(m_qPvt, local.Z, -dist);
			zid.qVx = m_qVx;
		}

		// 部品単位の情報設定
		public void SetElem(int iElemNo, object ptr)
		{
			// The fresh ZBU is appended to m_xzbu only by SetPart, so surfaces registered between
			// SetElem and SetPart still refer to the previous part entry.
			m_zbu = new ZBU();
			if ( m_iSymStat == 0 )
			{
				m_zbu.ixSym = -1;
			}
			else
			{
				// While m_iSymStat is nonzero, the part is tied to the last intermediate group,
				// m_nSym - 1; AddLine applies the same rule to lines.
				m_zbu.ixSym = m_nSym - 1;
			}

			m_zbu.iElem = iElemNo;                          // 伏図エレメントNo
			m_zbu.iPart = 0;                                // 部材ID　　　　　
			m_zbu.ptr = ptr;
			m_zbu.meji = null;
			current_ptr = ptr;
		}

		// 部材単位の情報付加
		public void SetPart(int iBuiNo)
		{
			m_zbu.iPart = iBuiNo;
			// Each call appends the current m_zbu reference, and a new ZBU object exists only
			// after SetElem, so two SetPart calls in a row add the same object twice.
			m_xzbu.Add(m_zbu);
		}

		// 非表示エレメントを記憶
		public void AddSkipElem(int iElemNo)
		{
			m_xSkipElem.Add(iElemNo);
		}

		// 非表示部材を記憶
		public void AddSkipPart(int iBuiNo)
		{
			m_xSkipPart.Add(iBuiNo);
		}

		// SOZ-ID作成
		public ZID MakeZID(Local座標 local, int iRev)
		{
			ZID zid = new ZID();
			// Links the ID to the part appended most recently.
			zid.ixBui = m_xzbu.Count - 1;
			zid.local = local;

			zid.qIni = local.基準点;

			// Localを調整
			if ( iRev < 0 )
			{
				// zid.local is the same object as local, so the caller's frame also gets its Z
				// reversed.
				zid.local.Z = G3.inv(local.Z);
			}

			zid.qPvt = local.基準点;
			zid.qVx  = local.X;

			if ( m_iSoz == 1 )
			{
				SetSozCooInfo(local);
			}
			return zid;
		}

		// 仮想3D立体登録
		    /// <summary>
		    /// 仮想3D立体登録
		    /// </summary>
		    /// <param name="aq">立体領域</param>
		    /// <param name="iRev">0.通常 -1.向きを反転する</param>
		    /// <returns></returns>
		public int AddSurf(XV3D aq, int iRev)
		{
			// Local座標作成
			Local座標 local = Local座標.MakeFrom(aq, m_iElev);

			// 2DLocal座標に変換  孔なし
			XAR2D area = null;
			// The assignment inside the condition runs only when local is non-null; either failure
			// zeroes both area values and returns 0, the placeholder ID.
			if ( local == null || ( area = SetConvInfo(aq, local) ) == null )
			{
				m_rVal = 0;
				m_rVal0 = 0;
				return 0;
			}
			// Because of the 1e-6 scale, an outline of area 2,000,000 yields 2.0.
			m_rVal = m_rVal0 = area.GetArea() * 1.0e-6;

			// SkipElemを記憶している場合
			for ( int i = 0; i < m_xSkipElem.Count; i++ )
			{
				// Skipped elements and parts still get their area computed above but add no
				// polygons; the return is the last registered ID, or 0 if none exists yet.
				if ( m_xzbu.Last().iElem == m_xSkipElem[i] )
				{
					return m_xzid.Count - 1;
				}
			}

			// SkipPartを記憶している場合
			for ( int i = 0; i < m_xSkipPart.Count; i++ )
			{
				if ( m_xzbu.Last().iPart == m_xSkipPart[i] )
				{
					return m_xzid.Count - 1;
				}
			}

			// 凸四角形以下か→z_poly分割なし
			bool bPoly = false;
				              
			// Triangles and convex quads are added as one polygon; other shapes go through G2.pol.
			if ( area.Num <= 4 )
			{
				// 三角形は 反応なし
				bPoly = true;		

                // 四角形
                if ( area.Num == 4 )
				{
					// A quad counts as one polygon only if it is convex: a square passes, while a
					// concave four-point outline goes to G2.pol.
					bPoly = area.Is凸ポリゴン();
				}
			}

			// 標準分割しきい値以下、又は、凸四角形 領域→着目領域
			if ( bPoly )
			{
				m_PolList.InitAdd(area);
			}
			else
			{
				m_CutList.Init();
				// m_CutList is emptied first so G2.pol gets no holes; the loop below then reads
				// the polygons from m_PolList.
				G2.pol(area, m_CutList, m_maxP, m_PolList);
			}

			// 初期化
			for ( int i = 0; i < m_PolList.Num; i++ )                 // Polygon数
			{
				XAR2D ana2D = m_PolList[i];
				// 裏側から見る場合
				if ( iRev < 0 )
				{
					// Arev reverses the 2D polygon in place before lifting, so the stored 3D
					// vertex order is reversed too.
					G2.Arev(ana2D);
				}

				// 配列作成
				XAR3D iadr = new XAR3D();
				for ( int j = 0; j < ana2D.Num; j++ )
				{
					// Points map back through the frame used to flatten them, so they lie on the
					// plane spanned by its X and Y through its origin.
					V3D r3 = local.convLtoG(ana2D[j]);
					SetMinmax(r3);
					iadr.Add(r3);
				}

				// Gridにパックして登録
				ZPG ixS = new ZPG();
				ixS.iadr = iadr;
				// The ZID added below gets index Count, which is the ID returned.
				ixS.id = m_xzid.Count;                          // 面IDを取得
				ixS.iShas = 0;
				m_ixS.Add(ixS);
			}

			// SOZ-ID作成
			ZID zid = MakeZID(local, iRev);
			
			// SOZ-ID登録
			int ir = m_xzid.Count;                              // 面の情報 ( 0.該当なし 1～.頂点属性 )
			// ir equals the id already stamped on this surface's polygons, because nothing is
			// added to m_xzid between the loop and this line.
			m_xzid.Add(zid);
			return ir;
		}

	    // 3次元立体（XAR3D）の 仮想空間登録
	    public int AddSurf( XAR3D aqArea, int iRev = 0 )                   // Seki追加
	    {
		    return AddSurf(aqArea.aq, iRev);
	    }

		// Area2D --> 3D(Area)に変換して、仮想3D登録 水平面用
		public int AddSurf2DZ(XV2D ap, double z, int iRev)
		{
			// m_area3D keeps the lifted outline until the next call overwrites it.
			m_area3D = new XAR3D(ap, z);
            return AddSurf(m_area3D.aq, iRev);
        }

        // Area2D --> 3D(Area)に変換して、仮想3D登録 水平面用
        public int AddSurf2DZ(XAR2D area2D, double z, int iRev)
		{
			m_area3D = new XAR3D(area2D.Ap, z);
            return AddSurf(m_area3D.aq, iRev);
        }

		// 側面作成
		    /// <summary>
		    /// 仮想3D立体登録
		    /// </summary>
		    /// <param name="aq">１側の領域</param>
		    /// <param name="bq">２側の領域</param>
		    /// <param name="iSide">０～ 側面 ｰ1：aq bqそれぞれを登録</param>
		    /// <param name="iRev">０．そのまま登録　-1.向き修正して登録</param>
		    /// <returns>iSide＜0 の場合 ｰ1、以外は登録した面の情報</returns>
		public int AddSurfSide(XV3D aq, XV3D bq, int iSide, int iRev)
		{
			XV3D v = new XV3D(4);
			// With a negative iSide, one side quad aq[i], aq[next], bq[next], bq[i] is registered
			// per edge of aq; a four-point aq gives four quads.
			if ( iSide < 0 )
			{
				double r0sum = 0;                               // 合計面積記憶
				for ( int i = 0; i < aq.Count; i++ )
				{
					int j = aq.Next(i);
					v.Clear();
					v.Add(aq[i]);
					v.Add(aq[j]);
					v.Add(bq[j]);
					v.Add(bq[i]);
					int ir = AddSurf(v, iRev);
					// m_rVal is read after each AddSurf, so the total includes skipped sides,
					// while rejected quads add 0.
					r0sum += m_rVal;
				}
				m_rVal = r0sum;
				m_rVal0 = r0sum;
				// Only the summed area is reported; the individual IDs are not returned.
				return -1;
			}

            // 1側面分作成
            else
            {
                // A single side uses edge iSide and its successor; bq needs at least as many
                // points as aq for these indices.
                int j = aq.Next(iSide);
                v.Clear();
                v.Add(aq[iSide]);
                v.Add(aq[j]);
                v.Add(bq[j]);
                v.Add(bq[iSide]);
            }
            return AddSurf(v, iRev);
		}

		// 仮想３Ｄ登録（面：台形ペア）
		public int AddSurfSide(XAR3D aqArea, XAR3D bqArea, int iSide, int iRev)
	    {
		    return AddSurfSide(aqArea.aq, bqArea.aq, iSide, iRev);
	    }

	    // 2Dから3D（２側台形ペア）変換登録
	    public int AddSurf2DSide(XV2D ap, double zL, double zU, int iSide, int iRev)
		{
			// Both rings share the same 2D outline at heights zL and zU, so every side quad is
			// vertical.
			m_aqArea = new XAR3D(ap, zL);
			m_bqArea = new XAR3D(ap, zU);
			return AddSurfSide(m_aqArea.aq, m_bqArea.aq, iSide, iRev);
        }

		// 仮想3D面（孔あき）登録
		public int AddSurfHole(XV3D aq, XAL3D HList, int iRev)
		{
			// With no holes the plain AddSurf path is used, including its shortcut for triangles
			// and convex quads.
			if (HList.Num == 0)				// ホールリストなしの場合（ネストも含む）
			{
				return AddSurf(aq, iRev);
			}

			// Local座標系作成
			Local座標 local = Local座標.MakeFrom(aq, m_iElev);
			if ( local == null )
			{
				m_rVal = 0.0;
				m_rVal0 = 0.0;
				return 0;
			}

			// ◆ Area座標
			if ( ( m_iArea = SetConvInfo(aq, local) ) == null)
			{
				m_rVal = 0.0;
				m_rVal0 = 0.0;
				return 0;
			}
			// Only the gross outline area is stored here; m_rVal is built from the cut polygons
			// below.
			m_rVal0 = m_iArea.GetArea() * 1.0e-6;

			// SkipElemを記憶している場合
			for (int i = 0; i < m_xSkipElem.Count; i++ )
			{
				if ( m_xzbu.Last().iElem == m_xSkipElem[i] )
				{
					return m_xzid.Count - 1;
				}
			}

			// SkipPartを記憶している場合
			for ( int i = 0; i < m_xSkipPart.Count; i++ )
			{
				if ( m_xzbu.Last().iPart == m_xSkipPart[i] )
				{
					return m_xzid.Count - 1;
				}
			}

			// 向きを整理（穴も向きもそろえる）
			m_CutList.Init();
			for (int i = 0; i < HList.Num; i++)
			{
				XAR3D hole = HList[i];

				// Area座標
				m_ana2D = local.ConvertTo(hole.aq);
				// Each hole is flattened in the outline's frame, passed through Ccw, and collected
				// as a cut for G2.pol.
				m_ana2D.Ccw();

				// 登録
				m_CutList.Add(m_ana2D);

			}

			// 領域 と 穴リスト→Polygon
			G2.pol(m_iArea, m_CutList, m_maxP, m_PolList);

			// m_rVal restarts at zero and sums the G2.Aarea result of each remaining polygon. For
			// example, a 3,000,000 outline with a 1,000,000 hole gives about 2.0 here and 3.0 in
			// m_rVal0.
			m_rVal = 0;

			// 初期化
			for (int i = 0; i < m_PolList.Num; i++) // Polygon数
			{
				// Polygon
				XAR2D ana2D = m_PolList[i];

				// 向きを調整
				if ( iRev < 0 )
				{
					G2.Arev( ana2D );
				}

				// 面積
				double? rVal = 0;
				V2D? qCenter = null;
				int? iAns = null;

				G2.Aarea(ana2D, ref rVal, ref qCenter, ref iAns);

				m_rVal += rVal.Value * 1e-6;

				// 配列作成
				XAR3D iadr = new XAR3D(ana2D.Num);
				for ( int j = 0; j < ana2D.Num; j++ )
				{
					V3D r3 = local.convLtoG(ana2D[j]);

					SetMinmax(r3);
					iadr.Add(r3);
				}

				// Gridにパックして登録
				ZPG ixS = new ZPG();
				ixS.iadr = iadr;
				// Every polygon gets the ID that the ZID added after the loop will occupy.
				ixS.id = m_xzid.Count;              // 面IDを取得
				ixS.iShas = 0;
				m_ixS.Add(ixS);
			}

			// SOZ-ID作成
			ZID zid = MakeZID(local, iRev);

            // SOZ-ID登録
            int ir = m_xzid.Count;                  // 面の情報 ( 0.該当なし 1～.頂点属性 )
            m_xzid.Add(zid);
            return ir;
        }

		// 孔明き水平登録
		public int AddSurf2DZHole(XV2D ap, double z, XAL2D HList, int iRev)
		{
			if (HList.Num == 0)
			{
				return AddSurf2DZ(ap, z, iRev);
			}

			// 作業領域
			m_HList.Init();
			// m_HList is cleared and refilled with each hole lifted to height z, so it holds only
			// this call's holes.
			for (int i = 0; i < HList.Num; i++)
			{
				XAR2D hole2D = HList[i];
				// m_HList.Add keeps its own copy of each hole.
				m_area3D = new XAR3D(hole2D.Ap, z);
				m_HList.Add(m_area3D);
			}

            // 2D → 3D領域に変換
            m_area3D = new XAR3D(ap, z);

			// m_area3D is reassigned to the lifted outline after the hole loop used it as scratch.
			return AddSurfHole(m_area3D.aq, m_HList, iRev);
        }

        // 孔明き水平登録
        public int AddSurf2DZHole( XAR2D area2D, double z, XAL2D HList, int iRev )
		{
			if ( HList.Num == 0 )
			{
				return AddSurf2DZ(area2D.Ap, z, iRev);
			}
			// Forwards the outline points; an empty hole list goes straight to the plain
			// horizontal path.
			return AddSurf2DZHole(area2D.Ap, z, HList, iRev);
		}

		// 線が長すぎるデータが混入してwithinrange用のcheckをpassできない為、念の為追加 SOGZINIT-42
		public static int CheckLineArea(V3D q1, V3D q2)
		{
			int nN1 = 0;
			// Returns 1 if any coordinate of either endpoint exceeds 1e7 in magnitude, otherwise
			// 0; for example, q2.z = -2e7 gives 1, while (9e6, 0, 0) passes.
			double rThim1 = 1e+7;

			if ( System.Math.Abs(q1.x) > rThim1 )
			{
				nN1 = 1;
			}
			if ( System.Math.Abs(q1.y) > rThim1 )
			{
				nN1 = 1;
			}
			if ( System.Math.Abs(q1.z) > rThim1 )
			{
				nN1 = 1;
			}
			if ( System.Math.Abs(q2.x) > rThim1 )
			{
				nN1 = 1;
			}
			if ( System.Math.Abs(q2.y) > rThim1 )
			{
				nN1 = 1;
			}
			if ( System.Math.Abs(q2.z) > rThim1 )
			{
				nN1 = 1;
			}

			return nN1;
		}

		// 線登録
		public void AddLine(V3D q1, V3D q2, int id = -1, int iAtr = 0, int idPair = -1)
		{
			ZLI ptr = new ZLI();

			// 線が長すぎるデータが混入してwithinrange用のcheckをpassできない為、念の為追加　SOGZINIT-42
			int nN1 = CheckLineArea(q1, q2);
			if ( nN1 == 1 )
			{
				// Rejected lines are dropped without touching the bounding box.
				return;
			}

			ptr.id = id;                                    // Light用
			ptr.idPair = idPair;                            // Light用

			// 平面・立面Mix図面識別
			if (m_iPenAtr == 0)
			{
				ptr.iAtr = iAtr;                               // 線分属性　0.芯／1.鉄筋／
			}
			else
			{
				// A nonzero m_iPenAtr replaces the caller's iAtr with m_jPenAtr on every line.
				ptr.iAtr = m_jPenAtr;
			}

			ptr.q1 = q1;
			ptr.q2 = q2;

			if ( m_iSymStat == 0 )
			{
				ptr.ixSym = -1;
			}
			else
			{
				ptr.ixSym = m_nSym - 1;
			}
			ptr.ptr = current_ptr;

			SetMinmax(q1);
			SetMinmax(q2);

			m_qqL.Add(ptr);
		}

		// 線登録 埋め込み時の水平線追加用途  2023.03.15
		public void AddLine(V2D p1, V2D p2, double z, int id, int iAtr, int idPair)
		{
			// G3.pz lifts each 2D point to height z.
			AddLine(G3.pz(p1, z), G3.pz(p2, z), id, iAtr, idPair);
		}

		// 線登録 埋め込み時の垂直線追加用途  2023.03.15
		public void AddLine(V2D p, double zL, double zU, int id, int iAtr, int idPair)
		{
			AddLine(G3.pz(p, zL), G3.pz(p, zU), id, iAtr, idPair);
		}

		// 三次元領域の線追加
		public void AddLineArea(XV3D aq, int id, int iAtr)
		{
			for (int i = 0; i < aq.Count; i++)
			{
				// Next wraps around, so an n-point outline gives n edges, and the last edge closes
				// back to the first point.
				int j = aq.Next(i);
				AddLine(aq[i], aq[j], id, iAtr, -1);
			}
		}

		// 三次元領域の線追加
		public void AddLineArea(XAR3D aqArea, int id, int iAtr)
		{
			AddLineArea(aqArea.aq, id, iAtr);
		}

		// 二次元輪郭線分登録
		public void AddLine2DArea(XV2D ap, double z, int id, int iAtr)
		{
			for (int i = 0; i < ap.Count; i++)
			{
				int j = ap.Next(i, 1);
				AddLine(G3.pz(ap[i], z), G3.pz(ap[j], z), id, iAtr, -1);
			}
		}

		// 二次元輪郭線分登録
		public void AddLine2DArea(XAR2D area2D, double z, int id = -1, int iAtr = 0)
		{
			AddLine2DArea(area2D.Ap, z, id, iAtr);
		}

		// 三次元プリズム線分登録
		public void AddLinePrim(XV3D aq, XV3D bq, int iAtr = 0)
		{
			// An n-point prism adds n lines per ring plus n vertical edges, 3n lines in all; bq
			// must match aq point for point.
			AddLineArea(aq, -1, iAtr);
			AddLineArea(bq, -1, iAtr);
			for (int i = 0; i < aq.Count; i++)
			{
				AddLine(aq[i], bq[i], -1, iAtr, -1);
			}
		}

		// 三次元プリズム線分登録
		public void AddLinePrim(XAR3D aqArea, XAR3D bqArea, int iAtr = 0)
		{
			AddLinePrim(aqArea.aq, bqArea.aq, iAtr);
		}

		// 二次元プリズム線分登録
		public void AddLine2DPrim(XV2D ap, double zL, double zU, int iAtr = 0)
		{
			AddLine2DArea(ap, zL, -1, iAtr);
			AddLine2DArea(ap, zU, -1, iAtr);
			for (int i = 0; i < ap.Count; i++)
			{
                AddLine(G3.pz(ap[i], zL), G3.pz(ap[i], zU), -1, iAtr, -1);
            }
		}

        // 二次元プリズム線分登録
        public void AddLine2DPrim(XAR2D area2D, double zL, double zU, int iAtr)
		{
			AddLine2DPrim(area2D.Ap, zL, zU, iAtr);
		}

		// 線分孔明き
		public void AddLineHole(V3D q1, V3D q2, XAL3D HList, int id = -1, int iAtr = 0, int idPair = -1)
		{
			if (HList.Num == 0)
			{
				AddLine(q1, q2, id, iAtr, idPair);
				return;
			}

			// 線分
			XAR3D org = HList[0];

			// The frame comes from the first hole: vx runs from its first to its second point, and
			// vz is uni of the cross product of its G3.AnormV normal with vx. All holes and the
			// line are flattened into this one frame.
			V3D vx = G3.ppv(org[0], org[1]);
			V3D vz = G3.uni(G3.crs(G3.AnormV(org.aq), vx));
			V3D qorg = org[0];

			ZPP line = new ZPP(G3.convGtoL(qorg, vx, vz, q1),
								G3.convGtoL(qorg, vx, vz, q2));

			// 孔明き領域
			XAL2D HList2 = new XAL2D(10);
			for (int i = 0; i < HList.Num; i++)
			{
				XAR3D area3D = HList[i];
				XAR2D area2D = new XAR2D(4);
				for (int j = 0; j < area3D.Num; j++)
				{
					// Locatします
					V2D p = G3.convGtoL(qorg, vx, vz, area3D[j]);
					// 2D地で領域合成
					area2D.Add(p);
				}
				HList2.Add(area2D);

			}

			// 孔明きループ処理
			List<ZPP> outList = new List<ZPP>(2);
			G2.LoutList(line, HList2, outList, 1);  // 最初の線分のみ残す。

			// 残った線分をGLにして合成
			for (int i = 0; i < outList.Count; i++)
			{
				// Each surviving piece is mapped back through the same frame and registered with
				// the caller's id, attribute and pair.
				V3D q1L = G3.convLtoG(qorg, vx, vz, outList[i].p1);
				V3D q2L = G3.convLtoG(qorg, vx, vz, outList[i].p2);

                AddLine(q1L, q2L, id, iAtr, idPair);
			}
		}

		// 線分孔明き
		public void AddLineHole(V2D p1, V2D p2, XAL2D HList2D, double z, int id = -1, int iAtr = 0, int idPair = -1)
		{
			V3D q1 = G3.pz(p1, z);
			V3D q2 = G3.pz(p2, z);
			// Holes are lifted to the line's height z before the 3D overload builds its frame from
			// the first one.
			XAL3D HList = new XAL3D(0);
			for (int i = 0; i < HList2D.Num; i++)
			{
				XAR2D hole2D = HList2D.Get(i);
				HList.Add(new XAR3D(hole2D.Ap, z));
			}
			AddLineHole(q1, q2, HList, id, iAtr, idPair);
		}

		// 隠線処理
		public void Hidden(XVW3D XView3D, List<ZQQ> xPolSurf, XAL2D Pol2D, int iOptDan = 0, int iOptMej = 0, int iOptWire = 0, int iOptUra = 0, int iOptGls = 0, int iZumen = 0, int iOptSkipL = 0)
		{
			// The model itself is passed to G3HidSL, so everything registered so far is included;
			// the option flags are copied onto it before Hidden runs.
			G3HidSL hidSL = new G3HidSL(XView3D, this)
			{
				iOptDan = iOptDan,
				iOptMej = iOptMej,
				iOptWire = iOptWire,
				iOptUra = iOptUra,
				iOptGls = iOptGls,
				iZumen = iZumen,
				iOptSkipL = iOptSkipL
			};
			hidSL.Hidden(xPolSurf, Pol2D);
		}

		// 断面作成処理
		public void DanmenCut(XVW3D XView3D, object ptr, V3D qPvt, V3D qVn, List<ZPP> xzpp)
	    {
	    }

    }
}
