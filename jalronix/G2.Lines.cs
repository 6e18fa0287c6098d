/*
 * Joins flat outlines that share a plan line, builds the visible parts of their vertical edges,
 * and supplies 2D segment helpers: clipping, overlap removal, splitting at shared points, merging
 * collinear pieces, bounding boxes, chaining segments into polylines and arc division counts. The
 * join_tzList routines group tzList outlines whose xPV entries agree, shift each partner into the
 * seed's x frame, merge the group with joinAA and append one NewPV entry per output outline, so
 * NewList and NewPV stay index-aligned. Most segment helpers work with distances along a ZPP: they
 * gather ZTT intervals with hidAL, combine them with hidttAdd and hidtt, and turn them back into
 * points with PVT.
 */
using System;
using System.Collections.Generic;
using Vec2D_t = global::CG.V2D;
using IAR_t = global::jalronix.XAR2D;
using IAL_t = global::jalronix.XAL2D;
using IV_t = global::jalronix.XV2D;
using IAR3_t = global::jalronix.XAR3D;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace jalronix {
public sealed partial class G2 {

// Int join Line and Path
public static void join_tzList(IAL_t tzList, List<ZPP> xPV, 
                    IAL_t NewList, List<ZPP> NewPV, List<ZQQ> xzqq)
{
  int ii;
  // ap, i5List and tzTmp are filled together, one entry per vertical edge, so index i in the
  // second pass refers to the same edge in all three.
  List<ZII> i5List = new List<ZII>(500);
  List<ZTT> tzTmp = new List<ZTT>(500);
  List<ZTT> ttALL = new List<ZTT>(4);
  List<ZTT> xOutT = new List<ZTT>(4);
  TimeSpan[] ts = new TimeSpan[10];
  int[] time0 = new int[20];  for( int i = 0; i < 20; ++i) { time0[i] = 0; } 
  int breakP = 0;
  if( tzList.Num<4000 ) breakP=0;
  
  var sw = new Stopwatch();
  sw.Start();s_NumCall[2]++;
  // Only NewList is reset here; NewPV and xzqq are appended to, so callers must clear them if they
  // want fresh results.
  NewList.Init();

  // Marks outlines already used as a seed or partner, so each input outline goes into exactly one
  // group.
  int[] iFlag = new int[tzList.Num];
  Array.Clear(iFlag, 0, iFlag.Length);
  // surface etc
  IV_t ap = new IV_t(500);
  IAL_t work = new IAL_t(50);
  for(int i = 0; i < tzList.Num; ++i) {
    if( iFlag[i] == 1 ) continue;
    // selected TZ Line swith new list
    Vec2D_t p11 = xPV[i].p1;
    Vec2D_t p12 = xPV[i].p2;
    work.Init();
    tzList.AddX(i, work);   iFlag[i] = 1;
    // sarch align TZ Line
    for( int j = i + 1; j < tzList.Num; ++j) {
      if( iFlag[j] == 1) continue;
      // Partners must have a direction p2 whose dot product with the seed's reaches the threshold;
      // outlines facing another way start or join other groups.
      if( dot(p12, xPV[j].p2) < 0.999999500000375) continue; // not align
      // Line JSEN
      pvp(p11, p12, xPV[j].p1, out var dd, out var d2);
      // The second pvp output must be within 0.1 of zero for the partner to lie on the seed's
      // line; the first output, dd, is then added to every x so the partner sits in the seed's
      // frame.
      if ( Math.Abs(d2) > 0.1) continue;  // not align

      IAR_t ar = tzList[j];
      IAR_t ar2 = new IAR_t(ar.Num);
      for( int k = 0; k < ar.Num; ++k) {
        ar2.Add(new Vec2D_t(dd + ar[k].x, ar[k].y));
      }
      work.Add(ar2);  iFlag[j] = 1;
    }

    IAL_t outList = new IAL_t();
    joinAA(work, outList);
    for( int k = 0; k < outList.Num; ++k) {
      // The output's index in NewList equals NewPV.Count - 1 after the next line, which ii5.i1
      // records below.
      outList.AddX(k, NewList);
      NewPV.Add(xPV[i]);
      IAR_t ar2 = outList[k];
      for( int j = 0; j < ar2.Num; ++j) {
        int jj = ar2.Next(j);
        // An edge whose two x values differ by less than 0.1 is vertical in the outline frame. Its
        // plan point goes to ap and its y span to tzTmp; i2 is +1 when y rises and -1 when it
        // falls, e.g. (5,0)→(5,3) gives i2 = 1, t1 = 0, t2 = 3. All other edges go straight to
        // xzqq.
        if( Math.Abs(ar2[j].x-ar2[jj].x) < 0.1){
          ap.Add( pvt(p11, p12, ar2[j].x));
          ZII ii5 = new ZII();  
          ii5.i1 = NewPV.Count - 1;      ii5.i2 = 1;
          if( ar2[j].y > ar2[jj].y) ii5.i2 = -1;
          i5List.Add(ii5);
          ZTT ztt = new ZTT();
          ztt.t1 = ar2[j].y;  ztt.t2 = ar2[jj].y;
          tzTmp.Add(ztt);
        } else {
          var tmpzqq = new ZQQ (
            G3.pz( pvt( p11, p12, ar2[j].x ), ar2[j].y ),
            G3.pz( pvt( p11, p12, ar2[jj].x ), ar2[jj].y ) );
          xzqq.Add(tmpzqq);
        }
      }
    }
  }

  sw.Stop();
  ts[ 0 ] = sw.Elapsed;sw.Restart();

  // UP DOWNの時の処理
  int jIP, jIR;
  Vec2D_t p1;
  // For each vertical edge, removes the parts of its y span covered by other joined outlines that
  // pass through the same plan point, and writes what is left to xzqq.
  for( int i = 0; i < i5List.Count; ++i) {
    // root(i5.i1) segments(p1, t1) orientation(i5.i2)
    p1   = ap[i];  jIP = i5List[i].i1;  jIR=i5List[i].i2;
    double t1 = tzTmp[i].t1,  t2 = tzTmp[i].t2;

    // 始点の座標
    var pt1 = xy(0, t1);  var pt2 = xy(0, t2);
    // ズレチェック用データ作成     4.11
    var jZdata = new ZPP(pt1, pt2); // Z軸に沿った線分
    ii=0;
    xOutT.Clear();
    // Line check under my line
    int ckP1;
    int ckP2;
    // ZZ軸に沿った線分処理高速化
    if (jIR > 0) {
      // ckP1..ckP2 is the integer y range of the edge with a margin of 2, lowest first in both
      // orientations. For example t1 = 0.4, t2 = 3.2 and jIR = 1 give -2..6.
      ckP1 = (int)Math.Floor(t1) - 2;
      ckP2 = (int)Math.Ceiling(t2) + 2;        // 4.01
    } else {
      ckP1 = (int)Math.Floor(t2) - 2;
      ckP2 = (int)Math.Ceiling(t1) + 2;        // 4.01
    }
    for( int j = 0; j < NewList.Num; ++j) {
      // Skips outlines whose integer y box does not overlap the edge's range.
      if ( !(NewList[j].Box.iymin <= ckP2 && NewList[j].Box.iymax >= ckP1) )  continue;
      // Rot not use

      if( Math.Abs(pvpd(NewPV[j].p1, NewPV[j].p2, p1)) > 0.1) continue;  // not on
      
      if( j == jIP) continue;                               // not self surface
      // Only outlines whose cross-product sign with the edge's own line agrees with the edge
      // orientation jIR are tested.
      if( crs(NewPV[jIP].p2, NewPV[j].p2) * jIR < 0) continue;        // Not same Line direction

      
      // 始点座標
      double p2jIP = pvpt(NewPV[j].p1, NewPV[j].p2, p1);

      int p2jIR = (int)p2jIP;
      // On Surf         
      if( (NewList[j].Box.ixmin - p2jIR) * (NewList[j].Box.ixmax - p2jIR) >= 0) continue;

      IAR_t p21 = NewList[j];
      IAR_t p20 = new IAR_t( p21.Num );
      // Shifts outline j so that the plan point lands at x = 0. The outline must then have
      // vertices on both sides of x = 0.
      for( int k = 0; k < p21.Num; ++k) {
        p20.Add( new Vec2D_t( p21[k].x - p2jIP, p21[k].y) );
      }
      // 2022.06
      Aminmax(p20, out Vec2D_t pmin, out Vec2D_t pmax, 0);
      if( (pmin.x * pmax.x) >= 0) continue;                // not over
      
      // Intersects the shifted outline with the vertical segment jZdata and puts the resulting
      // intervals, measured along it, in ttALL.
      hidAL(p20.Ap, (ZPV)jZdata, ttALL, 0);            // 交点と交線を得る
      if( ttALL.Count == 0) continue;
      // A nonzero result from hidttAdd ends the search with ii = 1, and then this edge writes
      // nothing to xzqq.
      if( hidttAdd( jZdata.Dist, ttALL, xOutT) != 0) {
        ii = 1;  break;
      }
    }
    // END inside surface z
    if( ii != 1 ) {                                       // there are area left
      // hidtt works from the intervals gathered in xOutT over 0..Dist. Each interval it returns in
      // ttALL becomes one output segment at plan point p1.
      hidtt(0, jZdata.Dist, xOutT, ttALL);
      for( int j = 0; j < ttALL.Count; ++j) {                    // output result
        var p1t1 = jZdata.PVT(ttALL[j].t1);
        var p1t2 = jZdata.PVT(ttALL[j].t2);
        ZQQ tmpzqq = new ZQQ (
          G3.pz(p1, p1t1.y),
          G3.pz(p1, p1t2.y) );
        xzqq.Add(tmpzqq);
      }
    }
  }
  sw.Stop();
  ts[ 1 ] = sw.Elapsed;
}

// Int Join Surface by TZList
public static void join_tzListSurfOnly(IAL_t tzList, List<ZPP> xPV, 
                      IAL_t NewList, List<ZPP> NewPV)
{
  // Groups outlines exactly as join_tzList does, but only outputs the merged outlines, without
  // edge segments.
  NewList.Init();

  int[] iFlag = new int[tzList.Num];
  Array.Clear(iFlag, 0, iFlag.Length);
  for(int i = 0; i < tzList.Num; ++i) {
    if( iFlag[i] == 1) continue;

    Vec2D_t p11 = xPV[i].p1;
    Vec2D_t p12 = xPV[i].p2;
    IAL_t work = new IAL_t(4);
    tzList.AddX(i, work);
    iFlag[i] = 1;
    // sarch align TZ Line
    for( int j = i + 1; j < tzList.Num; ++j) {
      if( iFlag[j] == 1) continue;
      if( dot(p12, xPV[j].p2) < 0.999999500000375) continue; // not align
      // Line JSEN
      pvp(p11, p12, xPV[j].p1, out var d1, out var d2);
      if ( Math.Abs(d2) > 0.1) continue;  // not align

      IAR_t ar = tzList[j];
      IAR_t  ar2 = new IAR_t(ar.Num);
      for( int k = 0; k < ar.Num; ++k) {
        ar2.Add(xy(d1 + ar[k].x, ar[k].y));
      }
      work.Add(ar2);  iFlag[j] = 1;
    }

    IAL_t outList = new IAL_t();
    joinAA(work, outList);
    // Each merged outline gets the seed's xPV entry, so NewList and NewPV stay aligned.
    for( int k = 0; k < outList.Num; ++k) {
      outList.AddX(k, NewList);
      NewPV.Add(xPV[i]);
    }
  }
}

// N Front only Area
public static void join_tzListSurfOnlyH(IAL_t tzList, List<ZPP> xPV, 
                      IAL_t NewList, List<ZPP> NewPV)
{
  NewList.Init();

  int[] iFlag = new int[tzList.Num];
  Array.Clear(iFlag, 0, iFlag.Length);
  for(int i = 0; i < tzList.Num; ++i) {
    if( iFlag[i] == 1) continue;
    // Outlines with rotation -1 are never used as seeds. They can still be taken in as partners
    // below and go into the reversed list as holes.
    if( tzList.GetiRot(i) == -1 ) continue;

    // Seeds have rotation 1 or any other value except -1. Partners are split by rotation: those
    // with rotation 1 are merged, and all others are reversed with Ccw and gathered as holes.
    Vec2D_t p11 = xPV[i].p1, p12 = xPV[i].p2;

    IAL_t sameTurn = new IAL_t(4);
    IAL_t reversed = new IAL_t(4);
    tzList.AddX(i, sameTurn);
    iFlag[i] = 1;
    // sarch align TZ Line
    for( int j = 0; j < tzList.Num; ++j) {
      if( iFlag[j] == 1) continue;
      if( dot(p12, xPV[j].p2) < 0.999999500000375) continue; // not align
      // Line JSEN
      pvp(p11, p12, xPV[j].p1, out var d1, out var d2);
      
      if ( Math.Abs(d2) > 0.1) continue;  // not align

      IAR_t ar = tzList[j];
      IAR_t ar2 = new IAR_t(ar.Num);
      for( int k = 0; k < ar.Num; ++k) {
        ar2.Add(xy(d1 + ar[k].x, ar[k].y));
      }
      if( ar2.GetiRot() == 1 ) sameTurn.Add(ar2);
      else {
        ar2.Ccw();
        reversed.Add(ar2);
      }
      iFlag[j] = 1;
    }

    IAL_t outList = new IAL_t();
    joinAA(sameTurn, outList);
    for( int k = 0; k < outList.Num; ++k) {
      // Merged outputs whose rotation is not 1 are reversed and added to the holes before those
      // are merged.
      if( outList.GetiRot(k) != 1) {
        var item = outList.Get(k);
        item.Ccw();
        reversed.Add(item);
      }
    }

    // int cut
    IAL_t inL = new IAL_t();
    joinAA(reversed, inL);

    // Each kept merged outline is cut by the merged holes with cutAA, and every piece is written
    // with the seed's xPV entry.
    for( int k = 0; k < outList.Num; ++k) {
      if( outList.GetiRot(k) != -1 ) {
        var ar = outList.Get(k);
        IAL_t cutPieces = new IAL_t();
        cutAA(ar, inL, cutPieces);
        for( int j = 0; j < cutPieces.Num; ++j) {
          cutPieces.AddX(j,NewList);
          NewPV.Add(xPV[i]);
        }
      }
    }
  }
}

/// <summary>
/// join_tzList raises s_NumCall[2] on every call. These two methods reset and copy the first three
/// counters.
/// </summary>
public static void join_Start() {
  for( int i = 0; i < 3; ++i)  s_NumCall[i] = 0; 
}
public static void join_End(int[] NumCall) {
  for( int i = 0; i < 3; ++i)  NumCall[i] = s_NumCall[i];
}

// Int Join P&L
public static int joinLL(Vec2D_t p1, Vec2D_t v, double dist, 
          Vec2D_t p2S, Vec2D_t p2E, ref Vec2D_t? pA, ref Vec2D_t? pB, double tol)
{
  // Both ends of the second segment must be within 0.1 of the first segment's line, or the result
  // is -1.
  pvp(p1, v, p2S, out var d1, out var d2);
  if ( Math.Abs(d2) > 0.1) return -1;
  pvp(p1, v, p2E, out var d3, out d2);
  if ( Math.Abs(d2) > 0.1) return -1;
  if( d1 > d3) swap(ref d1, ref d3);
  // The segments must overlap by more than tol. On success the result covers both. For example,
  // dist 10 and ends at 8 and 15 give 0..15.
  if( d1 > dist - tol || d3 < tol) return -1;
  d1 = Math.Min(d1, 0);
  d3 = Math.Max(d3, dist);
  // pA and pB are only written when they held a value on entry, so a caller passes null to skip an
  // endpoint.
  if( pA != null) pA = pvt(p1, v, d1);
  if( pB != null) pB = pvt(p1, v, d3);
  return 0;
}

// Int Clip Line
public static int LclipLine(ZPP zinp, Vec2D_t pCut, Vec2D_t vCut, out ZPP zout) {
  zout = zinp;
  // The pvpd signs of the two endpoints decide the result: both non-negative returns -1, both
  // negative returns 0, and a mixed pair is trimmed.
  double d1 = pvpd(pCut, vCut, zinp.p1);
  double d2 = pvpd(pCut, vCut, zinp.p2);
  if( d1 >= 0 && d2 >= 0) {
    return -1;
  } else if( d1 < 0 && d2 < 0) {
    return 0;
  }
  Vec2D_t dirV = ppv(zinp.p1, zinp.p2);
  if( intLL( new ZPV(zinp.p1, dirV), new ZPV(pCut, vCut), out var ckP) == 0) {
    // When the signs differ, the endpoint with the larger pvpd value is the non-negative one, and
    // it is moved to the intersection. If intLL returns nonzero, zout keeps the input points.
    if( d1 > d2) zout.p1 = ckP;
    else         zout.p2 = ckP;
  }
  return 0;
}

public static int LdelLaps(ZPP zinp, List<ZPP> zCut, List<ZPP> xzpp) {
  // 重なり削除
  List<ZTT> aAll = new List<ZTT>(8);
  Vec2D_t a1 = zinp.p1;
  Vec2D_t a2 = zinp.p2;
  ZPP za1 = new ZPP(a1, a2);
  List<ZTT> aOut = new List<ZTT>();
  for( int i = 0; i < zCut.Count; ++i) {
    // 判斷１：lineはcutter線上にあるか
    za1.PVP(zCut[i].p1, out var q1, out var q2);
    // A cutter counts only if both its ends lie within 0.1 of zinp's line and it overlaps the
    // range 0..Dist by more than 0.1.
    if( Math.Abs(q2) > 0.1) continue ;     // no 上
    za1.PVP(zCut[i].p2, out var q3, out q2);
    if( Math.Abs(q2) > 0.1) continue ;     // no上
    if( q1 > q3) swap(ref q1, ref q3);
    if( q3 < 0.1 || q1 > za1.Dist - 0.1 ) continue;   // zPP区間内に無い
    aOut.Add(new ZTT(q1, q3));                       // 保留一時登録
    // A nonzero result from hidttAdd returns 2 at once, and nothing is added to xzpp.
    if( hidttAdd(za1.Dist, aOut, aAll) != 0) return 2;
  }
  // ここは線分(tt)の足し算、引き算の処理
  List<ZTT> xOutT = new List<ZTT>(8);  // multi

  hidtt(0, za1.Dist, aAll, xOutT);
  for( int i = 0; i < xOutT.Count; ++i) {                    // output result
    ZPP p1 = new ZPP( za1.PVT(xOutT[i].t1), za1.PVT(xOutT[i].t2) );
    xzpp.Add(p1);
  }
  // Returns 0 when no cutter overlapped and 1 otherwise. The segments hidtt produces from aAll are
  // appended to xzpp in both cases.
  if( aAll.Count == 0) return 0;
  return 1;
}

public static void Ldivide(List<ZPP> xzpp) {
  List<double> dList = new List<double>(10);
  int xSize = xzpp.Count;
  if( xSize < 1) xSize = 1;
  List<ZPP> yOut = new List<ZPP>(xSize*2);

  // Split points are all distinct endpoints plus the pairwise intersections, as LselPP with 1
  // gives them.
  IV_t kk = LselPP(xzpp, 1);
  for( int i = 0; i < xzpp.Count; ++i) {
    ZPP item = new ZPP(xzpp[i].p1, xzpp[i].p2);
    dList.Clear();
    dList.Add(0);    dList.Add(item.Dist) ;  
    // jj counts the entries in dList. For example, a segment of length 10 with points at 4 and 7
    // gives {0, 4, 7, 10} after sorting, and so the pieces 0–4, 4–7 and 7–10.
    int jj = 2;
    for( int j = 0; j < kk.Count; ++j) {
      CG.V2D yy = item.PVP(kk[j]);
      if( Math.Abs(yy.y) > 0.1) continue;              // on pv
      if( item.交点が境界点も含めて外部に存在する(yy.x, 0.1) ) continue;// 外点
      if( dupe(dList, yy.x) != 0 ) continue;
      dList.Add(yy.x);
      ++jj;
    }
    if( jj > 2) dList.Sort();     // sort up

    for( int j = 0; j < jj - 1; ++j) {
      yOut.Add(new ZPP(item.PVT(dList[j]) , item.PVT(dList[j+1]) ));
    }
  }
  // The pieces are appended after the original segments, which stay in xzpp.
  for( int i = 0; i < yOut.Count; ++i) {
    xzpp.Add(yOut[i]);
  }
}

/// <summary>
/// Splits each segment at the given points that lie on it, as Ldivide does, but returns the pieces
/// in a new list and leaves xzpp unchanged.
/// </summary>
public static List<ZPP> LdivPP(List<ZPP> xzpp, IV_t xp) { 
  List<double> dList = new List<double>(10);

  int jj = xzpp.Count;
  if( jj < 1) jj = 1;
  List<ZPP> yOut = new List<ZPP>(jj*2);

  for( int i = 0; i < xzpp.Count; ++i) {
    ZPP item = new ZPP(xzpp[i].p1, xzpp[i].p2);

    dList.Clear();
    dList.Add(0);    dList.Add(item.Dist) ;  
    for( int j = 0; j < xp.Count; ++j) {
      item.PVP(xp[j], out var d1, out var d2);
      if( Math.Abs(d2) > 0.1) continue;
      if( item.交点が境界点も含めて外部に存在する(d1, 0.1) ) continue;
      if( dupe(dList, d1) != 0) continue;
      dList.Add(d1);
    }
    if( dList.Count > 2) 
      dList.Sort();     // sort up
    for( int j = 0; j < dList.Count - 1; ++j) {
      ZPP zpp1 = new ZPP();
      zpp1.p1 = item.PVT(dList[j]);    zpp1.p2 = item.PVT(dList[j+1]);
      yOut.Add(zpp1);
    }
  }
  return yOut;
}

public static void LinArea(ZPP zinp, IV_t ap, List<ZPP> xzpp, int iOpt=0) {
  Vec2D_t a1 = zinp.p1;
  Vec2D_t a2 = zinp.p2;
  ZPP za1 = new ZPP(a1, a2);
  List<ZTT> t2 = new List<ZTT>(4);
  hidAL(ap, (ZPV)za1, t2, iOpt);      // 交点と交線を得る
  for( int i = 0; i < t2.Count; ++i) {
    double t1 = t2[i].t1, t3 = t2[i].t2;
    // Keeps the intervals that overlap 0..Dist by more than 0.1, clipped to the segment. For
    // example, with Dist 10, the interval -2..3 becomes 0..3.
    if( t1 > za1.Dist - 0.1 || t3 < 0.1) continue;
    t1 = Math.Max(t1, 0);            // clip
    t3 = Math.Min(t3, za1.Dist);
    if( t3 - t1 < 0.1) continue;
    ZPP pp = new ZPP(za1.PVT(t1), za1.PVT(t3));
    xzpp.Add(pp);
  }
}

// Int Join Line
public static List<ZPP> Ljoin(List<ZPP> xzpp, int iOpt=0) {
  // With fewer than two segments, the same list object is returned rather than a new one.
  if( xzpp.Count < 2) return xzpp;
  int jj = xzpp.Count;
  int[] kk = new int[jj];
  Array.Clear(kk, 0, kk.Length);
  List<ZPP> yOut = new List<ZPP>(jj);
  // In kk, 0 means not processed, 1 means absorbed into the current group, and 2 means already
  // counted for output.
  for( int i = 0; i < jj; ++i) {
    if( kk[i] != 0) continue;       // fin flag
    ZPP zpp0 = new ZPP(xzpp[i].p1, xzpp[i].p2);
    kk[i] = 1;                      // own
    List<ZTT> t1 = new List<ZTT>(10);
    ZTT dd = new ZTT(0, zpp0.Dist);
    t1.Add(dd);

    for( int j = i + 1; j < jj; ++j) {
      if( kk[j] != 0 ) continue;
      zpp0.PVP(xzpp[j].p1, out var d1, out var d2);
      if( Math.Abs(d2) > 0.1 ) continue;
      zpp0.PVP(xzpp[j].p2, out var d3, out d2);
      if( Math.Abs(d2) > 0.1 ) continue;
      // same direction
      if( iOpt == 1) {
        var v1 = ppv(xzpp[j].p1,xzpp[j].p2);
        if( dot(zpp0.v, v1) < 0.999999500000375) continue; // not align
      }
      // OK join
      if(d1 > d3) swap(ref d1, ref d3);
      Ljoin_ttAdd(d1, d3, t1);   // 加算
      kk[j] = 1;
    }

    // Each merged interval is written once, and one member still marked 1 is moved to 2.
    for( int k = 0; k < t1.Count; ++k) {
      ZPP pp1 = new ZPP(zpp0.PVT(t1[k].t1), zpp0.PVT(t1[k].t2));
      for( int j = 0; j < jj; ++j) {
        if( kk[j] != 1) continue;           // plus
        yOut.Add(pp1);  kk[j] = 2;  break;  // find only this
      }
    }
  }
  return yOut;
}

// void Lminmax()
public static void Lminmax(Vec2D_t p1, Vec2D_t p2, out Vec2D_t pmin, out Vec2D_t pmax) {
  pmin = p1;  pmax = p1;                  // out null
  pmin.X = Math.Min(pmin.X, p2.X);
  pmax.X = Math.Max(pmax.X, p2.X);
  pmin.Y = Math.Min(pmin.Y, p2.Y);
  pmax.Y = Math.Max(pmax.Y, p2.Y);
}
/// <summary>
/// iOpt 0 builds a fresh box from the two points; any other value grows the box already in pmin and
/// pmax.
/// </summary>
public static void LminmaxEx(Vec2D_t p1, Vec2D_t p2, ref Vec2D_t pmin, ref Vec2D_t pmax, int iOpt = 0) {
  if( iOpt == 0) {                    // ref null NG
    Lminmax(p1, p2, out pmin, out pmax);
    return;
  }
  pmin.X = Math.Min(pmin.X, p1.X);         // ref null OK
  pmax.X = Math.Max(pmax.X, p1.X);
  pmin.Y = Math.Min(pmin.Y, p1.Y);
  pmax.Y = Math.Max(pmax.Y, p1.Y);
  pmin.X = Math.Min(pmin.X, p2.X);
  pmax.X = Math.Max(pmax.X, p2.X);
  pmin.Y = Math.Min(pmin.Y, p2.Y);
  pmax.Y = Math.Max(pmax.Y, p2.Y);
}
public static void Lminmax(List<ZPP> xzpp, ref Vec2D_t pmin, ref Vec2D_t pmax) {
  // Starts with an inverted box, so an empty list leaves pmin above pmax.
  pmin = xy(1e20, 1e20);
  pmax = xy(-1e20, -1e20);         // null entry
  for( int i = 0; i < xzpp.Count; ++i) {
    for( int j = 0; j < 2; ++j) {
      Vec2D_t pp1 = xzpp[i].p2;   if( j == 0) pp1 = xzpp[i].p1;
      pmin.X = Math.Min(pmin.X, pp1.X);
      pmax.X = Math.Max(pmax.X, pp1.X);
      pmin.Y = Math.Min(pmin.Y, pp1.Y);
      pmax.Y = Math.Max(pmax.Y, pp1.Y);
    }
  }
}

/// <summary>
/// Unlike LinArea, this first clears xzpp, so its contents are replaced by the intervals hidAL and
/// hidtt give with iOpt 1.
/// </summary>
public static void LoutArea(ZPP zinp, IV_t ap, List<ZPP> xzpp, int iOpt=1) {
  ZPP za1 = new ZPP(zinp.p1, zinp.p2);   // callers set only p1 and p2, as for LinArea
  List<ZTT> t2 = new List<ZTT>(4);
  hidAL(ap, (ZPV)za1, t2, iOpt);      // 外部設定で結果になるように
  // ここは線分(tt)の足し算、引き算の処理
  List<ZTT> xOutT = new List<ZTT>(8);  // multi
  if( t2 != null) hidtt(0, za1.Dist, t2, xOutT);
  // output result
  xzpp.Clear();     xzpp.Capacity = xOutT.Count;
  for( int i = 0; i < xOutT.Count; ++i) {
    xzpp.Add(new ZPP(za1.PVT(xOutT[i].t1), za1.PVT(xOutT[i].t2)) );
  }
}

public static void LoutList(ZPP zinp, IAL_t CutList, List<ZPP> xzpp, int iOpt=0) {
  List<ZTT> tTot = new List<ZTT>(8), tN = new List<ZTT>(4);       // zoutp not null
  ZPP zpp0 = new ZPP(zinp.p1, zinp.p2);   // ref null
  List<ZTT> xOutT;
  for( int i = 0; i < CutList.Num; ++i) {
    hidAL(CutList[i].Ap, (ZPV)zpp0, tN, iOpt);       //  外部設定
    if( tN != null) {
      // Intervals from every cutter go into tTot. If hidttAdd returns nonzero, the method returns
      // without adding anything to xzpp.
      int jj1 = hidttAdd(zpp0.Dist, tN, tTot);     // multi
      if( jj1 != 0) return;
    }
  }
  xOutT = new List<ZTT>(8);
  hidtt(0, zpp0.Dist, tTot, xOutT);
  for( int i = 0; i < xOutT.Count; ++i) {                    // output result
    xzpp.Add( new ZPP(zpp0.PVT(xOutT[i].t1), zpp0.PVT(xOutT[i].t2)) );
  }
}

// Nint ...
public static IV_t LselPP(List<ZPP> xzpp, int iKousa) {
  IV_t yp = new IV_t(xzpp.Count);
  for( int i = 0; i<xzpp.Count; ++i) { // p1, p2 
    for( int j = 0; j<2; ++j) {
      Vec2D_t p1;
      if( j==0) {
        p1 = xzpp[i].p1;
      } else {
        p1 = xzpp[i].p2;
      }
      // Endpoints are only added when dupe finds no match already in yp.
      if( dupe(yp, p1) == 0) yp.Add(p1);
    }
  }
  if( iKousa == 1) {                       // 交点の追加処理
    for( int i = 0; i<xzpp.Count; ++i) {    // p for loop
      ZPP item = new ZPP(xzpp[i]);
      for( int j = 0; j<xzpp.Count; ++j) {
        if( j == i) continue;
        Vec2D_t? pt = xy(0,0); int? i1 = -1, i3 = -1;
        // Each ordered pair is tested. An intersection is added only when relLLx leaves a point
        // and sets both i1 and i3 to 0, and when that point is not already in yp.
        relLLx(item, xzpp[j].p1, xzpp[j].p2, ref pt, ref i1, ref i3);
        if( i1==0 && i3==0 && pt != null && dupe(yp, (Vec2D_t)pt) == 0 ) yp.Add((Vec2D_t)pt);
      }
    }
  }
  return yp;
}

// vertical surface => line on plan
public static void Line_VertSurf2Line(IAR3_t area3D, out Vec2D_t ps, out Vec2D_t pe) {
  Vec2D_t pa = default(Vec2D_t);
  Vec2D_t pb = default(Vec2D_t);
  Vec2D_t vDir = default(Vec2D_t);
  Vec2D_t vNorm = G3.vp(G3.AnormV(area3D.aq));
  // direction of first edge with length
  for( int i = 0; i < area3D.Num; ++i) {
    int ii = area3D.Next(i);
    pa = G3.vp(area3D.aq[i]);
    pb = G3.vp(area3D.aq[ii]);
    if( ppd(pa, pb) < 0.1) continue;
    vDir = ppv(pa, pb);
    break;
  }
  // Flips the direction so its cross product with vNorm is not negative, giving ps and pe an order
  // set by the normal.
  if( crs(vNorm, vDir) < 0) vDir = inv(vDir);
  double tmin = 1e20, tmax = -1e20;
  // ps and pe are the smallest and largest positions of all vertices along that direction.
  for( int i = 0; i < area3D.Num; ++i) {
    double tt = pvpt(pa, vDir, G3.vp(area3D.aq[i]));
    if( tt < tmin) tmin = tt;
    if( tt > tmax) tmax = tt;
  }
  ps = pvt(pa, vDir, tmin);
  pe = pvt(pa, vDir, tmax);
}

// add segment (tt1, tt2) into sorted segments
public static void Ljoin_ttAdd(double tt1, double tt2, List<ZTT> ttAll) {
  double t1 = tt1, t2 = tt2;
  for( int i = 0; i < ttAll.Count; ++i) {
    // A new interval that lies inside an existing one changes nothing.
    if( t1 >= ttAll[i].t1 && t2 <= ttAll[i].t2) return;   // included
  }
  for( int i = 0; i < ttAll.Count; ++i) {
    // Ends that fall inside an existing interval, or within 0.1 of it, take that interval's bound.
    // For example, with [0,3] and [5,8], adding 3.05..6 grows to 0..8.
    if( ttAll[i].t1 < t1 && t1 < ttAll[i].t2 + 0.1) t1 = ttAll[i].t1;
    if( ttAll[i].t1 - 0.1 < t2 && t2 < ttAll[i].t2) t2 = ttAll[i].t2;
  }
  // Removes the existing intervals the grown one covers, then inserts it after those that end
  // before it, so the list stays sorted.
  ttAll.RemoveAll(z => z.t1 > t1 - 0.1 && z.t2 < t2 + 0.1);
  int pos = 0;
  for( int i = 0; i < ttAll.Count; ++i) {
    if( t1 > ttAll[i].t2) pos++;
  }
  ttAll.Insert(pos, new ZTT(t1, t2));
}

// link lines from open end => point list
public static int Line_LinkLine(List<ZPP> xLines, IAL_t aOutList) {
  aOutList.Init();
  List<int> used = new List<int>(xLines.Count);
  for( int i = 0; i < xLines.Count; ++i) used.Add(0);

  int allDone;
  do {
    int iEnd = 0;
    int iStart = -1;
    ZPP zStart = null;
    // search open end
    for( int i = 0; i < xLines.Count; ++i) {
      if( used[i] == 1) continue;
      ZPP item = xLines[i];
      int iFind = 0;
      for( int k = 0; k < 2; ++k) {
        Vec2D_t pk;
        if( k == 0) pk = item.p1;
        else        pk = item.p2;
        int iCon = 0;
        for( int j = 0; j < xLines.Count; ++j) {
          if( i == j) continue;
          ZPP other = xLines[j];
          if( ppd(pk, other.p1) < 0.1) iCon = 1;
          if( ppd(pk, other.p2) < 0.1) iCon = 2;
          if( iCon != 0) break;
        }
        if( iCon == 0) {
          iFind = k + 1;
          break;
        }
      }
      if( iFind != 0) {
        zStart = item;  iEnd = iFind;  iStart = i;
        used[i] = 1;
        break;
      }
    }

    IAR_t chain = new IAR_t(4);
    // When no unused segment has an open end, all remaining segments are marked used, and segments
    // that only form closed loops produce no chain.
    if( iEnd == 0) {
      for( int i = 0; i < xLines.Count; ++i) used[i] = 1;
    } else {
      Vec2D_t ps, pe;
      ZPP zz = zStart ?? new ZPP();
      if( iEnd == 1) {
        ps = zz.p1;  pe = zz.p2;
      } else {
        ps = zz.p2;  pe = zz.p1;
      }
      chain.Add(ps);
      chain.Add(pe);
      int iNext;
      do {
        iNext = -1;
        // Keeps adding the far end of any unused segment that touches the chain's current end
        // within 0.1, until none is left.
        for( int j = 0; j < xLines.Count; ++j) {
          if( j == iStart || used[j] == 1) continue;
          ZPP other = xLines[j];
          if( ppd(pe, other.p1) < 0.1) {
            pe = other.p2;  chain.Add(pe);
            used[j] = 1;  iNext = j;  break;
          }
          if( ppd(pe, other.p2) < 0.1) {
            pe = other.p1;  chain.Add(pe);
            used[j] = 1;  iNext = j;  break;
          }
        }
      } while( iNext != -1);
    }
    if( chain.Num > 0) aOutList.Add(chain);

    allDone = 1;
    for( int i = 0; i < xLines.Count; ++i) {
      if( used[i] == 0) {
        allDone = 0;  break;
      }
    }
  } while( allDone != 1);
  return aOutList.Num;
}

public static void sortF(List<double> ff) {
  ff.Sort();
}

// number of division of arc
public static int divNumArc(double r, double rad, double tol) {
  // acos(1 - tol/r) is half the angle of a chord whose sagitta is tol. For example, r = 10 and tol
  // = 0.1 give about 0.1415, and a quarter arc (rad π/2) then gives 6 divisions.
  double ang = Math.Acos(Math.Min(Math.Max(1 - tol / r, -1), 1));
  if( ang < 1e-10) return 1;
  int iDiv = (int)(rad / (ang * 2) + 0.5);
  if( iDiv < 1) iDiv = 1;
  return iDiv;
}

// number of division of circle
public static int divNumCir(double r, double tol) {
  // Same chord angle as divNumArc, over a full turn, with at least 3 divisions. For example, r =
  // 10 and tol = 0.1 give 22.
  double ang = Math.Acos(Math.Min(Math.Max(1 - tol / r, -1), 1));
  if( ang < 1e-10) return 3;
  int iDiv = (int)(Math.PI / ang + 0.5);
  if( iDiv < 3) iDiv = 3;
  return iDiv;
}

public static I2D box_SetArea(IV_t ap) {
  return new I2D(ap);
}
public static I2D box_SetArea(IAR_t ap) {
  return box_SetArea(ap.Ap);
}
public static I2D box_SetLine(Vec2D_t p1, Vec2D_t p2) {
  Lminmax(p1, p2, out var pmin, out var pmax);
  return new I2D(pmin, pmax);
}
/// <summary>
/// Widens the box of the two points by rD on every side.
/// </summary>
public static I2D box_SetLine(Vec2D_t p1, Vec2D_t p2, double rD) {
  Lminmax(p1, p2, out var pmin, out var pmax);
  pmin = add(pmin, xy(-rD, -rD));
  pmax = add(pmax, xy(rD, rD));
  return new I2D(pmin, pmax);
}

/// <summary>
/// Resets the call counters of five groups before a run.
/// </summary>
public static void call_Start() {
  pol_Start();
  cut_Start();
  join_Start();
  prod_Start();
  rel_Start();
}
public static void call_End(int[] numC) {
}

public static IV_t divEllipse(CG.V2D pc, CG.V2D vx, CG.V2D vy, double rx, double ry, int div) {
  // Returns null when either radius is under 0.1 in absolute value.
  if (Math.Abs(rx) < 0.1 || Math.Abs(ry) < 0.1) return null;

  int iDiv = div;
  if (iDiv < 3)
    iDiv = 3;
  // The step angle for the overload. For example, div 12 gives π/6, and any value under 3 becomes
  // 3.
  double ang = 2 * Math.PI / iDiv;
  return divEllipse(pc, vx, vy, rx, ry, ang, iDiv);
}

}   // end of class
} // end of namespace jalronix
