/*
 * Holds closed polygons and point lists. XAR2D wraps a cyclic XV2D vertex list together with the
 * box field inherited from Area, which most mutators refresh through UpdateArea, and passes area,
 * length, orientation and intersection work to G2. XV2D and XV3D are List subclasses whose
 * Next/Prev wrap indices so the last point links back to the first. XMS2D keeps all areas in one
 * list and, for each layer number, a start index and a count into that list; its point and segment
 * queries scan a layer's areas in order and stop at the first decisive result.
 */
using CG;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalronix {
	// ***************************************************************
	// * 閉じた２Ｄ配列情報

	public class XAR2D : Area {

		/// <summary>
		/// Vertex list; the last vertex connects back to the first. Replacing it or writing through
		/// the indexer does not refresh box, so call UpdateArea or EndUpdate afterwards.
		/// </summary>
		public XV2D Ap {
			get; set;
		}
		// ******** Constructor and Factory

		public XAR2D() {
			// Room for 20 vertices; box is not computed here.
			this.Ap = new XV2D( 20 );
		}
		public XAR2D( Int32 num ) {
			this.Ap = new XV2D( num );
		}
		/// <summary>
		/// The box comes from the caller's list, but Ap gets its own list, so later edits to the
		/// caller's list do not reach this polygon.
		/// </summary>
		public XAR2D( XV2D ap ) : base( new I2D( ap ) ) {
			this.Ap = new XV2D( ap );
		}
		public XAR2D( V2D p1, V2D p2 ) {
			MakeRect ( p1, p2 );
		}
		/// <summary>
		/// Only the first np points feed both the box and the vertex list.
		/// </summary>
		public XAR2D( V2D[] ap, Int32 np ) {
			Box2D bx = new Box2D( ap, np );
			box = new I2D( bx );
			this.Ap = new XV2D( ap, np );
		}
		public XAR2D( V2D[] ap ) {
			Box2D bx = new Box2D( ap );
			box = new I2D( bx );
			this.Ap = new XV2D( ap );
		}
		/// <summary>
		/// Recomputes the box from the copied vertices instead of taking src's box.
		/// </summary>
		public XAR2D( XAR2D src ) {
			box = new I2D( src.Ap );
			this.Ap = new XV2D( src.Ap );
		}

		/// <summary>
		/// Replaces both vertices and box; nothing from the previous contents is kept, unlike Add.
		/// </summary>
		public void Make ( V2D[] pt ) {
			box = new I2D(pt);
			this.Ap = new XV2D( pt );
		}
		/// <summary>
		/// Each corner is pc shifted by half the width and height. For pc (10,10), width 4 and
		/// height 2 the corners are (8,9), (12,9), (12,11), (8,11), in that order.
		/// </summary>
		public void MakeRect ( V2D pc, double width, double height ) {
			V2D[] aq = new V2D[] { pc, pc, pc, pc };
			aq[ 0 ].X -= width / 2;
			aq[ 0 ].Y -= height / 2;
			aq[ 1 ].X += width / 2;
			aq[ 1 ].Y -= height / 2;
			aq[ 2 ].X += width / 2;
			aq[ 2 ].Y += height / 2;
			aq[ 3 ].X -= width / 2;
			aq[ 3 ].Y += height / 2;

			this.Ap = new XV2D( aq );
			UpdateArea();
		}
		/// <summary>
		/// Takes two opposite corners. For p1 (0,0) and p2 (4,2) the vertices are (0,0), (0,2),
		/// (4,2), (4,0): the second uses p1's x with p2's y, and the fourth uses p2's x with p1's
		/// y.
		/// </summary>
		public void MakeRect ( V2D p1, V2D p2 ) {
			V2D[] aq = new V2D[] { p1, p1, p2, p2 };
			aq[ 1 ].y = p2.y;
			aq[ 3 ].y = p1.y;
			this.Ap = new XV2D( aq );
			UpdateArea();
		}

		/// <summary>
		/// Empties the polygon with room for num vertices and resets box to an empty I2D.
		/// </summary>
		public void Init ( Int32 num ) {
			this.Ap = new XV2D( num );
			box = new I2D( );
		}
		public void Init () {
			this.Ap = new XV2D(20);
			box = new I2D( );
		}
		public void Init( XAR2D src ) {
			this.Ap = new XV2D( src.Ap );
			box = new I2D( Ap );
		}
		public void InitAdd ( V2D p ) {
			Ap = new XV2D();
			Ap.Add( p );
			UpdateArea();
		}
		// ******** ConstructorおよびFacoryのための関数

		public void BeginUpdate () {
		}
		/// <summary>
		/// BeginUpdate does nothing; the pair matters only because EndUpdate recomputes box after
		/// indexer edits.
		/// </summary>
		public void EndUpdate () {
			UpdateArea();
		}
		/// <summary>
		/// Each Add recomputes the box over all vertices, so building n vertices this way makes n
		/// box passes.
		/// </summary>
		public void Add ( Double x, Double y ) {
			Ap.Add( new V2D( x, y ) );
			UpdateArea();
		}
		public void Add ( V2D p ) {
			Ap.Add( p );
			UpdateArea();
		}
		/// <summary>
		/// The copy gets its own vertex list but shares this box object until either polygon
		/// recomputes its box.
		/// </summary>
		public XAR2D Copy () {
			XAR2D aq = new XAR2D( this.Num );
			aq.box = this.box;
			aq.Ap = new XV2D( Ap );
			return aq;
		}
		/// <summary>
		/// Hands the list to G2.Aremove, then recomputes the box and returns Aremove's count. ACull
		/// does the same.
		/// </summary>
		public Int32 Remove () {
			var r = G2.Aremove( Ap );
			UpdateArea();
			return r;
		}
		// ******** 配列データの操作

		public V2D this [ int index ] {
			get { return Ap[ index ]; }
			set { Ap[ index ] = value; }
		}

		/// <summary>
		/// Wraps through XV2D.Prev, so the vertex before index 0 is the last vertex.
		/// </summary>
		public V2D PrevVertex ( int idx, int n = 1 ) {
			Int32 index = Ap.Prev( idx, n );
			return( this[ index ] );
		}

		public V2D NextVertex ( int idx, int n = 1 ) {
			Int32 index = Ap.Next( idx, n );
			return ( this[ index ] );
		}
		/// <summary>
		/// Num and Np both report the vertex count.
		/// </summary>
		public Int32 Num {
			get { return Ap.Count; }
		}
		public Int32 Np {
			get { return this.Ap.Count; }
		}
		/// <summary>
		/// Takes the box from G2.Aminmax with option 0, whereas UpdateArea builds the I2D straight
		/// from the vertex list.
		/// </summary>
		public void SetArea () {
			var b = G2.Aminmax( Ap ,0);

			box = new I2D( b );
		}
		override public void UpdateArea () {
			box = new I2D( Ap );
		}
		/// <summary>
		/// GetiRot, GetArea and GetGpos each run G2.Aarea over all vertices and keep one of its
		/// three results, so asking for all three computes it three times.
		/// </summary>
		public Int32 GetiRot () {
			(double sd, V2D gp, Int32 iRot) = G2.Aarea( Ap );
			return iRot;
		}
		public Double GetArea () {
			(double sd, V2D gp, Int32 iRot) = G2.Aarea( Ap );
			return sd;
		}
		public V2D GetGpos () {

			(double sd, V2D gp, Int32 iRot) = G2.Aarea( Ap );
			return gp;
		}
		public Double GetLeng () {
			return G2.Alength( Ap );
		}
		/// <summary>
		/// The box is not recomputed after G2.Accw.
		/// </summary>
		public void Ccw () {
			G2.Accw( Ap );
		}
		public Int32 ACull () {
			var r = G2.Aremove( Ap );
			UpdateArea();
			return r;
		}

		public Int32 Next ( Int32 idx, Int32 n = 1 ) {
			return Ap.Next( idx, n );
		}
		public Int32 Prev ( Int32 idx, Int32 n = 1 ) {
			return Ap.Prev( idx, n );
		}

		/// <summary>
		/// At each vertex it crosses the edge toward the next vertex with the edge toward the
		/// previous one, and the first negative value returns false. Zero passes, so collinear
		/// vertices do not fail, and an empty polygon returns true.
		/// </summary>
		public bool Is凸ポリゴン () {
			for ( int i = 0; i < Num; i++ )
			{
				int inext = this.Next( i, 1 );
				int iBefore = Prev( i, 1 );
				if ( G2.crs( G2.sub(this[inext], this[ i ]),G2.sub(this[ iBefore ], this[ i ]) ) < 0.0 ) {
					return false;
				}
			}
			return true;
		}
		public void DebugDump ( string name ) {
			for ( Int32 i = 0; i < Num; i++ ) {
			}
		}
		public Box2D Aminmax ( Int32 iOpt = 0 ) {
			return G2.Aminmax( this, iOpt );
		}
		/// <summary>
		/// Equal when base.Equals holds, or when obj is an XAR2D with an equal box and G2.Asame
		/// gives nonzero; null or another type gives false.
		/// </summary>
		public override bool Equals ( Object obj ) {
			if ( base.Equals( obj ) ) {
				return true;
			}
			XAR2D t = obj as XAR2D;
			if ( t == null ) {
				return false;
			}
			if( !Box.Equals(t.Box) ) {
				return false;
			}
			if( G2.Asame(this, t) == 0 ) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// With insert set, p is inserted at index Next(seq), after vertex seq. Otherwise the edge
		/// from seq to its successor is shifted to pass through p while keeping its direction. Its
		/// new endpoints are where that line meets the line of the previous edge and the line of
		/// the following edge.
		/// </summary>
		public Boolean MoveSide ( Int32 seq, V2D p, Boolean insert ) {
			if ( insert ) {
				Ap.Insert( Next(seq, 1), p );
				return true;
			}
			// 挿入でない場合

			V2D pb1 = PrevVertex( seq );
			V2D pb2 = NextVertex( seq );
			V2D pb3 = NextVertex( seq ,2);

			var iHatuten = Next( seq );

			V2D ppe = G2.ppv( this[seq], pb2);
			ZPV zpv = new ZPV( p, ppe );
			ZPP zpp = new ZPP( this[seq], pb1 );

			// A nonzero G2.intLL result counts as failure. Both intersections are found before any
			// write, so a false return leaves the polygon unchanged.
			if( G2.intLL( zpv, zpp, out V2D pt1 ) != 0 ) {
				return( false );
			}
			zpp = new ZPP( pb2, pb3 );

			if( G2.intLL( zpv, zpp, out V2D pt2 ) != 0 ) {
				return( false );
			}
			// The box is not recomputed after the two endpoints move.
			this[seq]= pt1;
			this[iHatuten] = pt2;
			return( true );
		}
		/// <summary>
		/// Moves vertex seq to p. With boxFlg set and a cross product of the two edge directions
		/// above 0.99 in magnitude, both neighbours move too. The edges at seq keep their
		/// directions and stay joined to the vertices two steps away.
		/// </summary>
		public Boolean MovePoint( Int32 seq, V2D p, bool boxFlg = true ) {
			var pb = Prev( seq );
			var pn = Next( seq );
			var pbv = G2.ppv( this[ seq ], this[ pb] );
			var pnv = G2.ppv( this[ seq ], this[ pn] );
			if ( boxFlg && Math.Abs(G2.crs(pbv,pnv)) >  0.99 )
			{
				// 長方形の場合
				// この処理は長方形のケースではうまくいくが、境界球のパターンではうまくいかない
				var pb2 = Prev( seq,2 );
				var pn2 = Next( seq,2 );

				// 前方をもとめる
				var pPrev = this[pb2];
				var pPrevNext = G2.ppv( this[pb], this[pb2] );
				var pNext = this[pn2];
				var pNextBefore = G2.ppv( this[pn], this[pn2] );


				// The previous neighbour moves to where the line through p along the old direction
				// toward it meets the line from the vertex two back; the next neighbour is found
				// the same way. Either failure returns false before anything is written.
				if ( G2.intLL( new ZPV( p, pbv ), new ZPV( pPrev, pPrevNext ), out V2D AdjPt1 ) != 0 )
				{
					return ( false );
				}
				if ( G2.intLL( new ZPV( p, pnv ), new ZPV( pNext, pNextBefore ), out V2D AdjPt2 ) != 0 )
				{
					return ( false );
				}
				this[ pb ] = AdjPt1;
				this[ pn ] = AdjPt2;

			}
			// The box is not recomputed here.
			this[ seq ] = p;
			return ( true );
		}

		/// <summary>
		/// For the last vertex the edge wraps to vertex 0.
		/// </summary>
		public V2D Mid ( Int32 i ) {
			V2D M1 = G2.ppm( Ap[i], NextVertex( i ) );
			return( M1 );
		}
	}

	// ***************************************************************
	// * ３Ｄの配列を表す

	public class XAR3D {
		// ******** メンバー

		public XV3D aq;

		/// <summary>
		/// Reads and writes go straight to aq, which is public and can also be replaced directly.
		/// </summary>
		public V3D this [ int index ] {
			get { return aq[ index ]; }
			set { aq[ index ] = value; }
		}
		public Int32 Capacity {
			get { return aq.Capacity; }
			set { aq.Capacity = value; }
		}
		public Int32 Num {
			get { return aq.Count; }
		}
		public XAR3D () {
			aq = new XV3D();
		}
		public XAR3D ( Int32 num ) {
			aq = new XV3D( num );
		}
		/// <summary>
		/// Lifts every 2D point to 3D at the same height z.
		/// </summary>
		public XAR3D ( XV2D ap, double z ) {
			aq = new XV3D( ap.Count );
			for ( Int32 i = 0; i < ap.Count; ++i ) {
				aq.Add( new V3D( ap[ i ], z ) );
			}
		}
		public XAR3D ( V3D q ) {
			aq = new XV3D( q );
		}
		public XAR3D ( V3D[] aq, Int32 np ) {
			this.aq = new XV3D( aq, np );
		}
		public XAR3D ( XV3D aq ) {
			this.aq = new XV3D( aq );
		}
		public XAR3D ( XAR3D aq ) {
			this.aq = new XV3D( aq.aq );
		}
		public void Init () {
			aq.Clear();
		}
		public void InitAdd ( V3D q ) {
			aq.Clear();
			aq.Add( q );
		}
		public void Add ( V3D q ) {
			aq.Add( q );
		}
		public void Add ( V2D p, double z ) {
			aq.Add( new V3D( p.x, p.y, z ) );
		}
		public void Add ( double x, double y, double z ) {
			aq.Add( new V3D( x, y, z ) );
		}
		/// <summary>
		/// These Make overloads append to the current points without clearing them, unlike
		/// XAR2D.Make.
		/// </summary>
		public void Make ( V3D[] bq, Int32 nb )
        {
			for ( Int32 i = 0; i < nb; i++ ) {
				aq.Add( bq[ i ] );
			}
		}
        // *****************************************************

		public void Make ( V2D[] ap, Int32 na, Double z ) {
			for ( Int32 i = 0; i < na; i++ ) {
				aq.Add( new V3D( ap[ i ], z ) );
			}
		}
		public void Make ( V2D[] ap, Double z ) {
			for ( Int32 i = 0; i < ap.Length; i++ ) {
				aq.Add( new V3D( ap[ i ], z ) );
			}
		}
		public void Make ( XV2D ap, Double z ) {
			for ( Int32 i = 0; i < ap.Count; i++ ) {
				aq.Add( new V3D( ap[ i ], z ) );
            }

		}
		/// <summary>
		/// Empties the points, the same as Init.
		/// </summary>
		public void Remove () {
			aq.Clear();
		}
		// ******** データ操作

		public Int32 Next( Int32 index ) {
			// One step with wrap: the last index goes to 0, and in Back index 0 goes to the last.
			index++;
			if( index >= aq.Count ) {
				index = 0;
			}
			return ( index );
		}
		public Int32 Back ( Int32 index ) {
			index--;
			if ( index < 0 ) {
				index = aq.Count - 1;
			}
			return ( index );
		}
	}
	public class XAR3DH {
		public XAR3D aqArea;	// V3Dの領域
		public XAL3D HList;		// 高さリスト
		public XAR3DH () {
			aqArea = new XAR3D();
			HList = new XAL3D( 0 );
		}
		public void Init () {
			aqArea.Init();
			HList.Init();
		}
		/// <summary>
		/// Keeps a reference to area3D rather than a copy, so later changes to it show here; the
		/// height list is emptied.
		/// </summary>
		public void Make ( XAR3D area3D ) {
			aqArea = area3D;
			HList.Init();
		}
	}
	// ***************************************************************
	// * クローズドの複数面

	public class XMS2D {
		// ********** メンバー

		public List<XAR2D> Areas {
			// All areas of all layers, in insertion order; the Sou entries index into this list.
			get; set;
		} = new List<XAR2D>();
		/// <summary>
		/// Count of areas added so far, used as StartIndex when a layer is first seen.
		/// </summary>
		Int32 NumAreas;
		/// <summary>
		/// One entry per layer: the Areas index of its first area and how many areas it has.
		/// </summary>
		class SouData {
			public int ILay;		// Layer番号
			public Int32 StartIndex;		// Areaid
			public Int32 NumArea;	// Area数

			public SouData () { }
		}
		List<SouData> Sou {
			get; set;
		} = new List<SouData>();

		public XMS2D () {
		}

		// ********** 配列データの操作

		public void SetSize ( int ini, int inc, int npA ) {
			NumAreas = 0;
		}
		/// <summary>
		/// Lookups read a layer's areas as Areas[StartIndex] through Areas[StartIndex + NumArea -
		/// 1], so this holds only when each layer's areas are added consecutively. Adding layers 1,
		/// 1, 2 gives layer 1 start 0 count 2 and layer 2 start 2 count 1.
		/// </summary>
		public void Add ( int iLay, V2D[] ap, int np ) {
			Areas.Add( new XAR2D( ap, np ) );
			var isou = GetSouAdr( iLay );
			if ( isou >= 0 ) {
				Sou[ isou ].NumArea++;
			} else {
				SouData wkdata = new SouData();
				wkdata.ILay = iLay;
				wkdata.StartIndex = NumAreas;
				wkdata.NumArea = 1;
				Sou.Add( wkdata );
			}
			NumAreas++;
		}
		/// <summary>
		/// Stores the given area itself, not a copy.
		/// </summary>
		public void Add ( int iLay, XAR2D area ) {
			Areas.Add( area );
			var isou = GetSouAdr( iLay );
			if ( isou >= 0 ) {
				Sou[ isou ].NumArea++;
			} else {
				SouData wkdata = new SouData();
				wkdata.ILay = iLay;
				wkdata.StartIndex = NumAreas;
				wkdata.NumArea = 1;
				Sou.Add( wkdata );
			}
			NumAreas++;
		}
		/// <summary>
		/// Returns 0 for a layer never added.
		/// </summary>
		public Int32 GetNum ( Int32 iLay ) {
			// XMultiSide2DA aqも呼び出しをしている

			Int32 ret = 0;
			int isou = GetSouAdr( iLay );
			if ( isou >= 0 ) {
				ret = Sou[ isou ].NumArea;
			}
			return ( ret );
		}
		/// <summary>
		/// Linear search that returns the first matching entry, or -1.
		/// </summary>
		public Int32 GetSouAdr ( Int32 iLay ) {
			// XMultiSide2D area もlayからareaidを求める時に呼び出しをしている

			Int32 ret = -1;
			for ( Int32 i = 0; i < Sou.Count; ++i ) {
				if ( Sou[ i ].ILay == iLay ) {
					ret = i;
					break;
				}
			}
			return ( ret );
		}
		/// <summary>
		/// Copies the layer's iseq-th area into area, or empties area for an unknown layer or
		/// out-of-range iseq; area must not be null.
		/// </summary>
		public void Get ( Int32 iLay, Int32 iseq, ref XAR2D area ) {
			Int32 isou = GetSouAdr( iLay );
			if ( isou < 0 ) {
				area.Init();
				return;
			}
			var st = Sou[isou].StartIndex;
			var num = Sou[ isou ].NumArea;
			if ( iseq < 0 || iseq >= num ) {
				area.Init();
				return;
			}
			XAR2D src = Areas[ st + iseq ];
			area.Init( src );
		}
		/// <summary>
		/// Returns the stored area itself, so edits change this collection; null on an unknown
		/// layer or bad iseq.
		/// </summary>
		public XAR2D GetAdr ( Int32 iLay, Int32 iseq ) {
			Int32 isou = GetSouAdr( iLay );
			if ( isou < 0 ) {
				return null;
			}
			var st = Sou[ isou ].StartIndex;
			var num = Sou[ isou ].NumArea;
			if ( iseq < 0 || iseq >= num ) {
				return null;
			}
			return ( Areas[ st + iseq ] );
		}
		/// <summary>
		/// Here iseq indexes Areas across all layers, and only List checks its range.
		/// </summary>
		public void GetX ( Int32 iseq, ref XAR2D area ) {
			area.Init( Areas[ iseq ] );
		}
		public XAR2D GetAdrX(Int32 iseq) {
			return Areas[iseq];
		}

		// ********** 比較関数

		public Int32 relAP( Int32 iLay, V2D p ) {
			// All three outputs start null, which tells the full overload not to report them.
			int? seq3;
			int? p_seq;
			int? l_seq;
			seq3 = default( int? );
			p_seq = default( int? );
			l_seq = default( int? );
			return relAP( iLay, p, ref seq3, ref p_seq, ref l_seq );
		}
		/// <summary>
		/// 点と領域の包含、近い線分から距離と座標を求めます
		/// </summary>
		/// <param name="iLay"></param>
		/// <param name="p"></param>
		/// <param name="iSeq"></param>
		/// <param name="ipseq"></param>
		/// <param name="ilseq"></param>
		/// <returns></returns>
		public Int32 relAP( Int32 iLay, V2D p, ref int? iSeq, ref int? ipseq, ref int? ilseq ) {
			// Only outputs passed non-null are reset to -1 and later filled.
			if( iSeq != null ) {
				iSeq = -1;
			}
			if( ipseq != null ) {
				ipseq = -1;
			}
			if( ilseq != null ) {
				ilseq = -1;
			}

			// XMultiSide2D::AP_relAP_iLayiLay
			int isou = GetSouAdr( iLay );
			if ( isou < 0 ) {
				return( 2 );
			}
			Int32 st = Sou[ isou ].StartIndex;
			Int32 num = Sou[ isou ].NumArea;
			// The first area whose G2.relAPI result is not 2 decides, and iSeq gets its index in
			// Areas, not its position within the layer. A result of 2 means no area decided,
			// including for an unknown layer.
			for ( Int32 i = 0; i < num; i++ ) {
				XAR2D aq = Areas[ st + i ];
				var fRet = G2.relAPI( aq, p, ref ipseq, ref ilseq );
				if ( fRet != 2 ) {
					if ( iSeq != null ) {
						iSeq = ( st + i );
					}
					return ( fRet );
				}
			}
			return ( 2 );
		}
		/// <summary>
		/// Same scan as relAP using G2.seqAPI, with 0 as the no-result value.
		/// </summary>
		public Int32 seqAP(Int32 iLay, V2D p, ref int? iSeq, ref int? ipseq, ref int? ilseq) {
			if (iSeq != null) {
				iSeq = -1;
			}
			if (ipseq != null) {
				ipseq = -1;
			}
			if (ilseq != null) {
				ilseq = -1;
			}
			// XMultiSide2D::AP_relAP_iLayiLay
			int isou = GetSouAdr(iLay);
			if (isou < 0) {
				return (0);
			}
			Int32 st = Sou[isou].StartIndex;
			Int32 num = Sou[isou].NumArea;
			for (Int32 i = 0; i < num; i++) {
				XAR2D aq = Areas[st + i];
				var fRet = G2.seqAPI(aq, p, ref ipseq, ref ilseq);
				if (fRet != 0) {
					if (iSeq != null) {
						iSeq = (st + i);
					}
					return (fRet);
				}
			}
			return (0);
		}
		/// <summary>
		/// 線分と面の交点を求めます。交点がなければ-1を返す
		/// </summary>
		/// <param name="iLay"></param>
		/// <param name="zpp"></param>
		/// <param name="iOpt"></param>
		/// <returns></returns>
		public Int32 relLA(Int32 iLay, ZPP zpp, int iOpt = 0) { 
			Int32 isou = GetSouAdr( iLay );
			if ( isou < 0 ) {
				return ( -1 );
			}
			Int32 st = Sou[ isou ].StartIndex;

			Int32 num = Sou[ isou ].NumArea;
			for ( Int32 i = 0; i < num; i++ ) {
				XAR2D aq = Areas[ st + i ];

				// Each area's own box goes with its vertices. The first result of 0 or more is
				// returned, and later areas are not checked.
				int rc = G2.relLAI(zpp, aq.Ap, aq.Box, iOpt );
				if( rc >=0 ) {
					return( rc );
				}
			}
			return( -1 );
		}
		/// <summary>
		/// 線分と面の交点の求めます。交点がなければ-1を返す
		/// </summary>
		/// <param name="iLay"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public Int32 relLA(Int32 iLay, V2D p1, V2D p2, int iOpt = 0 ) {
			return ( relLA( iLay, new ZPP( p1, p2 ), iOpt ) );
		}


	}

	// ***************************************************************
	// * ２Ｄ配列

	public class XV2D: List<V2D> {
		// ********** Constructorおよび付随の関数

		public XV2D() {
		}
		public XV2D( Int32 num )
			: base( num ) {
		}
		public XV2D( V2D[] ap, Int32 np )
			: base( np ) {
			for ( int i = 0; i < np; i++ ) {
				this.Add( ap[i] );
			}
		}
		public XV2D( IEnumerable<V2D> collection )
			: base( collection ) {
		}

		// ********** 配列データの操作

		public Int32 Next( Int32 index, Int32 n = 1) {
			// Wraps only once by subtracting Count, so it is valid for a valid index and n up to
			// Count. With Count 4, Next(3, 2) gives 5 - 4 = 1.
			index += n; ;
			if ( index >= this.Count ) {
				index -= this.Count;
			}
			return ( index );
		}
		public Int32 Prev ( Int32 index, Int32 n = 1 ) {
			// Adds Count once; with Count 4, Prev(0, 1) gives 3.
			index -= n; ;
			if ( index < 0 ) {
				index += this.Count;
			}
			return ( index );
		}
		public V2D NextVertex(int index, int n = 1 ) {
			index = Next( index, n );
			return ( base[index] );
		}

		public V2D PrevVertex ( int index, int n = 1 ) {
			index = Prev( index, n );
			return ( base[ index ] );
		}

		public void Copy(XV2D dst)
        {
			// dst loses its old contents, and its capacity is set to this count before the copy.
			dst.Clear();
			dst.Capacity = Count;
			for ( var i = 0; i < Count; ++i) {
				dst.Add( base[ i ] );
			}
        }
		public void DebugDump( string name ) {
			for ( Int32 i = 0; i < Count; i++ ) {
			}
		}
		public void Aarea ( ref double? rVal, ref V2D? gp, ref int? iRot ) {
			G2.Aarea( this,ref rVal, ref gp,ref iRot );
		}
		public void SetAtGrow ( int index, V2D newElement ) {
			// Stores a new V2D built from x and y. An index at or past Count appends at the end:
			// with Count 2, SetAtGrow(5, p) puts p at index 2.
			V2D wcl = new V2D( newElement.x, newElement.y );
			if ( index < this.Count ) {
				this[ index ] = wcl;
				return;
			}
			base.Add( wcl );
		}
		public void SetCount ( int _count ) {
			// Only shrinks the list. With Count 5, SetCount(3) removes the last two, and a target
			// at or above Count does nothing.
			if ( this.Count <= _count )
				return;
			RemoveRange( _count, this.Count - _count );
		}
		public override bool Equals ( object obj ) {
			// Equal when it is the same reference, or for another XV2D, when it has the same
			// elements in the same order.
			if ( base.Equals( obj ) ) {
				return ( true );
			}
			return ( obj is XV2D t && this.SequenceEqual( t ) );
		}

	}
	// ***************************************************************
	// * ３Ｄ配列

	public class XV3D: List<V3D> {
		// ******** Constructorおよび付随の関数

		public XV3D () {
		}
		public XV3D ( int num )
			: base( num ) {
		}
		public XV3D ( V3D q ) {
			base.Add( q );
		}
		public XV3D ( V3D[] ap, int np )
			: base( np ) {
			for ( int i = 0; i < np; i++ ) {
				base.Add( ap[ i ] );
			}
		}
		public XV3D ( IEnumerable<V3D> collection )
			: base( collection ) {
		}

		// ******** データ操作

		public int Next (int index ) {
			// One step with wrap, like XAR3D.Next and Back.
			index++;
			if ( index >= this.Count ) {
				index = 0;
			}
			return ( index );
		}
		public int Prev ( int index ) {
			index--;
			if ( index < 0 ) {
				index = this.Count - 1;
			}
			return ( index );
		}
		public void Copy ( XV3D dst ) {
			dst.Clear();
			dst.Capacity = Count;
			var num = Count;
			for ( var i = 0; i < num; ++i ) {
				dst.Add( base[ i ] );
			}

		}
		public double AArea() {
			// G3.Aarea reports the area through its out parameter.
			G3.Aarea( this, out var area );
			return area;
		}
		public V3D Vnorm () {
			return G3.AnormV( this );
		}
		public void Atranslate ( V3D tv ) {
			G3.Atranslate( this, tv );
		}
	}
}
