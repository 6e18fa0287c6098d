/*
 * Geometry helpers for 2D point lists, segments and polygons, all in one static partial class. The
 * lookups match values or points within fixed tolerances (0.1 for numbers, 0.01 or 0.1 for points)
 * instead of exactly. Acal_intLA records intersection points in two lists kept in step, xp and
 * xii. Acal_SetTarray later filters those lists to get sorted parameters along one segment.
 * Several builders (Acal_LinkLines, Acal_CreateAreaList, Acal_LinkLines2) pick seed segments and
 * pass a shared iDel use-marker array to a linker, which walks from endpoint to endpoint to close
 * a loop. Aarea, Accw and the other A-prefixed helpers then measure, orient or edit the resulting
 * polygons.
 */
namespace jalronix;
using System;
using System.Collections.Generic;

using CG;

/// <summary>
/// 雑多な新gz-lib
/// </summary>
public sealed partial class G2 {
    /// <summary>
    /// Integer flags returned by the dupe overloads in place of bool.
    /// </summary>
    public const int TRUE=1;
    public const int FALSE=0;

	/// <summary>
	/// Fills inx with the indices of ff in ascending order of value: ff = {3.0, 1.0, 2.0} gives inx
	/// = {1, 2, 0}. SortedDictionary.Add throws on a duplicate key, so ff must not hold equal
	/// values. With an empty ff, inx is left as it was.
	/// </summary>
	public static void sortFx(List<double> ff,List<int> inx){
		if(ff.Count<1) return;
		System.Collections.Generic.SortedDictionary<double,int> dic;
		dic = new System.Collections.Generic.SortedDictionary <double,int>();
		for(int i=0;i<ff.Count;i++) {
			dic.Add(ff[i],i);
		}
		inx.Clear();
        foreach (int i in dic.Values)
        {
            inx.Add(i);
        }
		return;
	}
	private static void checkDebugArea(XAR2D area){
		I2D box=box_SetArea(area);
		Math.Abs(box.ixmax-area.Box.ixmax);
		Math.Abs(box.ixmin-area.Box.ixmin);
		Math.Abs(box.iymax-area.Box.iymax);
		Math.Abs(box.iymin-area.Box.iymin);
		return;
	}
	private static void checkDebugArea(XV2D ap,I2D b){
		I2D box=box_SetArea(ap);
		Math.Abs(box.ixmax-b.ixmax);
		Math.Abs(box.ixmin-b.ixmin);
		Math.Abs(box.iymax-b.iymax);
		Math.Abs(box.iymin-b.iymin);
		return;
	}
    
    #region ===== 10 関数 gz2d-lib-old =====

    private const int NumArray = 22;

    public static void swap(ref int i1, ref int i2)
    {
        int i;
        i = i2;
        i2 = i1;
        i1 = i;
    }
    public static void swap(ref double f1, ref double f2)
    {
        double g;
        g = f2;
        f2 = f1;
        f1 = g;
    }
    public static void swap(ref V2D v1, ref V2D v2)
    {
        V2D vv;
        vv = v2;
        v2 = v1;
        v1 = vv;
    }
    public static void swap(ref V3D v1, ref V3D v2)
    {
        V3D vv;
        vv = v2;
        v2 = v1;
        v1 = vv;
    }
    /// <summary>
    /// Returns a new list with the same elements, so later adds or removes on the result do not
    /// touch xint.
    /// </summary>
    public static List<int> copy(List<int> xint)
    {
        return new List<int>(xint);
    }

    /// <summary>
    /// Linear search; for the integer and long overloads a match must be exact.
    /// </summary>
    public static int dupe(List<int> iVal,int jVal)
    {
        for(int i=0;i<iVal.Count;i++)
            if(iVal[i]==jVal)   return TRUE;
        return FALSE;
    }
    public static int dupe(List<long> iVal, long jVal)
    {
        for (int i = 0; i < iVal.Count; i++)
            if (iVal[i] == jVal)   return TRUE;
        return FALSE;
    }

    /// <summary>
    /// Treats values closer than 0.1 as equal, so 2.05 counts as already present in {2.0}.
    /// </summary>
    public static int dupe(List<double> ff,double f)
    {
        for(int i=0;i<ff.Count;i++)
            if(Math.Abs(ff[i]-f)<0.1)   return TRUE;
        return FALSE;
    }
    /// <summary>
    /// Matches a point when V2D.Distance to any entry is below 0.01.
    /// </summary>
    public static int dupe(XV2D pp, V2D p)
    {
        for (int i = 0; i < pp.Count; i++)
            if (V2D.Distance(pp[i], p) < 0.01) return TRUE;
        return FALSE;
    }

    /// <summary>
    /// Like dupe, but returns the first matching index, or -1 when nothing matches.
    /// </summary>
    public static int dupeIx(List<int> iVal,int jVal)
    {
        for (int i=0;i<iVal.Count;i++)
            if(iVal[i]==jVal)   return i;
        return -1;
    }
    public static int dupeIx(List<double> rVal,double r)
    {
        for(int i=0;i<rVal.Count;i++)
            if(Math.Abs(rVal[i]-r)<0.1) return i;
        return -1;
    }
    
    /// <summary>点ppの位置にpp座標を持つ頂点がapの何番目にあるかを、許容誤差0.1fで探す</summary>
    /// <param name="pp">探したいリスト</param><param name="p">探したい点</param><param name="iOpt">0:先頭から １：末端から</param>
    /// <returns>-1:一つも見つからなかった</returns>

    public static int dupeIx(XV2D pp,V2D p,int iOpt=0)
    {
        // Only a negative iOpt scans from the end (j = m-k-1); 0 and any positive value scan from
        // the start.
        for(int m=pp.Count,k=0;k<m;k++) {
            int j=k;
            if(iOpt<0) j=m-k-1;
            double d=Math.Abs(pp[j].X-p.X);
            // The cheap per-axis rejects run before the squared test. The final test d²+f² < 0.01
            // means distance under 0.1: offsets (0.05, 0.05) give 0.005 and match, while (0.08,
            // 0.08) give 0.0128 and fail.
            if(d>0.1) continue;
            double f=Math.Abs(pp[j].Y-p.Y);
            if(f>0.1) continue;
            if(d*d+f*f<0.01) return j;
        }
        return -1;
    }

    #endregion

    #region ===== 18 線分関連 =====

    /// <summary>直線・線分の交誤判定用_n*(n-1)/2の行列Brelから配列インデックス計算する</summary>
    public static int Acal_CheckBrel(List<int> Brel, int num,int i_is,int i_js)
    {
        // Brel holds one entry per unordered pair, in row-major upper-triangle order, so the pair
        // is first sorted to i_is < i_js. i_is and i_js must differ.
        int is_js,j;
        if (i_is > i_js) swap(ref i_is, ref i_js);
        // ijを連番に変換
        is_js = 0;
        // Skips the rows before row i_is, each holding num-j-1 entries. For num = 4 and the pair
        // (1,3): row 0 adds 3, then 3-1-1 = 1 is added, giving index 4. That matches the order
        // (0,1),(0,2),(0,3),(1,2),(1,3).
        for(j=0;j<i_is;j++) is_js=is_js+num-j-1;
        is_js=is_js+i_js-i_is-1;
        return Brel[is_js];
    }

    /// <summary>polの交点リストをpp,seg,ixx座標情報ごと作成する</summary>
    public static void Acal_intLA(ZPP seg,int iANo,int iHNo,XV2D ap,int jANo,XV2D xp,List<ZII> xii)
    {
        // Tests seg against each closing edge i→Next(i) of ap. Each hit is appended to xp and xii
        // together, so xp[k] and xii[k] always describe the same point; Acal_SetTarray relies on
        // this.
        for(int i=0;i<ap.Count;i++) {
            int j=ap.Next(i);
            V2D? pp=new V2D();
            int? ipseq=-1,ilseq = -1;
            // A nonzero relLLx result skips the edge. When both ipseq and ilseq are 0, the same
            // point is recorded twice, once for each owner.
            if (relLLx(seg,ap[i], ap[j],ref pp, ref ipseq, ref ilseq) != 0) continue;
            if (ipseq == 0) {
                ZII xx = new ZII();
                xx.i1 = iANo; // i1は線分集合ano
                xx.i2 = iHNo; // i2は作成領域hano
                xp.Add(pp.GetValueOrDefault());
                xii.Add(xx);
            }
            // Tags the hit with polygon jANo and its edge index i, so the point can later be found
            // from the polygon's side.
            if (ilseq == 0) {
                ZII xx = new ZII();
                xx.i1 = jANo;
                xx.i2 = i;
                xp.Add(pp.GetValueOrDefault());
                xii.Add(xx);
            }
        }
    }

    /// <summary>clipper切り出されたリンクされていない線分のリストからポリゴン領域のリクトを作成する</summary>
    public static void Acal_LinkLines(List<ZPP> xpp,XAL2D OutList)
    {
        // Greedy seeding: each round starts a loop from the longest segment not yet used. A round
        // ends once fewer than two unused segments remain, and every Acal_LinkPol call marks at
        // least its seed, so the loop terminates.
        int  n=xpp.Count;
        XAR2D area2D=new XAR2D(20);
        OutList.Init();
        int[] iDel=new int[n];
        Array.Clear(iDel,0,iDel.Length);
        for (; ; ) {
            int num=0,iseq=-1;
            double dlen=-1.0e20;
            for(int i=0;i<n;i++){
                if(iDel[i]==1) continue;
                num=num+1;
                double d=ppd(xpp[i].p1,xpp[i].p2);
                if(d>dlen) {iseq=i;dlen=d;}
            }
            if(num<2||iseq<0) break;
            // area2D is one reused buffer, refilled by every Acal_LinkPol call; it is added to
            // OutList only when the linker returns 0.
            if(Acal_LinkPol(xpp,iDel,iseq,area2D)==0) OutList.Add(area2D);
        }
    }
    public static int Acal_LinkPol(List<ZPP> xpp,int[] iDel,int iseq,XAR2D area2D)
    {
        // iseqを起点にして線分を順次連結して領域areaを作成する
        // 線分はチェック済ならiDel=1、未使用ならiDel=0
        // 全部の線分のうち線分iseqを起点に線分を順次連結して領域を作成する　領域を作る線分はiDel=1にしていく
        iDel[iseq]=1;
        V2D p1st,pp,pv0 = new V2D();
        p1st=xpp[iseq].p1;
        pp=xpp[iseq].p2;
        // pv0 is the incoming direction, used to rank branches when several segments meet at the
        // current end.
        pv0=ppv(p1st,pp);
        int num=xpp.Count;
        area2D.InitAdd(p1st);
        area2D.Add(pp);
        // At most 8 candidate continuations are collected per step; the rest are ignored.
        int[] ipcan=new int[8];
        V2D[] ppcan=new V2D[8];
        for (; ; ) { // 点の追加
            int ncan=0; // 候補個数
            for(int i=0;i<num;i++)  { // 候補点のリスト作成
                if(iDel[i]==1) continue;
                // A segment joins when either of its endpoints lies within 0.01 of the current end
                // pp; its other endpoint becomes the next vertex.
                if(ppd(pp,xpp[i].p1)<0.01) {
                    ppcan[ncan]=xpp[i].p2;
                    ipcan[ncan]=i;
                    ncan=ncan+1;
                }
                else if(ppd(pp,xpp[i].p2)<0.01) {
                    ppcan[ncan]=xpp[i].p1;
                    ipcan[ncan]=i;
                    ncan=ncan+1;
                }
                if(ncan>=8) break;
            }
            // ncan=候補点数が0ととき残った一本の線でわかれたループがあるのではないか
            if(ncan==0) { // 残ったひとつ線によるループは無いか調べる
                // ここのばあい、候補点が見つからないとき、エリアの点の最後点と重なっている線があるかどうかだけ調べる
                double dmin=1e20;
                iseq=-1;
                int iseq1=0;
                // Fallback when no endpoint touches pp: take the unused segment endpoint nearest
                // to pp, whatever the gap.
                for(int i=0;i<num;i++)  { // 候補点のリスト作成
                    if(iDel[i]==1) continue;
                    double d= G2.ppd(pp,xpp[i].p1);
                    if(d<dmin)  {
                        dmin=d;iseq=i;iseq1=0;
                    }
                    d= G2.ppd(pp,xpp[i].p2);
                    if(d<dmin)  {
                        dmin=d;iseq=i;iseq1=1;
                    }
                }
                if(iseq>=0) {
                    // If the start point p1st is nearer than any loose endpoint, the loop is
                    // treated as closed and finished here.
                    if(G2.ppd(pp,p1st)<dmin) return Aremove(area2D);// ループを最短で帰る点があった場合は終わりにする
                    if(iseq1==0) ppcan[0]=xpp[iseq].p2; else ppcan[0]=xpp[iseq].p1;  // 一番近い線
                    ipcan[0]=iseq;
                    ncan=1;
                }
            }
            if(ncan==0) {
                if(area2D.Ap.Count>=3) return Aremove(area2D);  // remove
                else return -1;
            }
            int ia=0;
            if(ncan==1) {
                ia=0;                   // １つだけ
            } else {
                // 複数あるときpp-p1stの角度が最小のもの
                double rmin=1.0e20;
                // With several branches, the one chosen has the smallest radvv angle between the
                // step to the candidate and the reversed incoming direction.
                for(int i=0;i<ncan;i++)    {
                    double a=radvv(sub(ppcan[i],pp),inv(pv0));
                    if(a<rmin) {
                        ia=i;  rmin=a;
                    }
                }
            }
            iDel[ipcan[ia]]=1;
            area2D.Add(ppcan[ia]);
            // Closing is detected when the new vertex lands within 0.01 of p1st; the start point
            // is then present twice in area2D before Aremove runs.
            if(ppd(p1st,ppcan[ia])<0.01)    break;       // 戻ったので終了
            pv0=ppv(pp,ppcan[ia]); // 2店で決まる角度
            pp=ppcan[ia];
        }
        return Aremove(area2D);
    }
    /// <summary>線分の茶台割を作成する</summary>
	public static List<double> Acal_SetTarray(ZPP seg,int iANo,int iHNo,XV2D xp,List<ZII> xii)
	{
		// The parameter list always contains both ends, 0 and seg.Dist. Only hits tagged (iANo,
		// iHNo) in xii are added, and values within 0.1 of an existing entry are dropped. With
		// Dist 10 and hits at 4 and 4.05, the result is {0, 4, 10}.
		List<double> tt=new List<double>();
		tt.Add(0);
		tt.Add(seg.Dist);
		for(int i=0;i<xp.Count;i++){
			if(xii[i].i1!=iANo || xii[i].i2!=iHNo) continue;
			double t=seg.PVPT(xp[i]);
			if(dupe(tt,t)==FALSE) tt.Add(t);
		}
		if(tt.Count>2) tt.Sort();
		return tt;
	}

    #endregion

    #region ===== 19 領域関連 =====

    /// <summary>点ppが領域ios at apの内外判定をする</summary>
    public static int Acal_relAP (XV2D ap,I2D ibox, V2D p,ref int? ipseq,ref int? ilseq)
    {
        // The index outputs are only written when the caller passes non-null values, so null means
        // "not wanted".
        if (ipseq.HasValue) ipseq = -1;
        if (ilseq.HasValue) ilseq = -1;
        // Return codes: 2 outside the bounding box, 1 on a vertex (within 0.0001) or on an edge.
        // Otherwise the value comes from 領域と点の内外判定.
        if (ibox.IsPerfectOutside(p)) return 2;
        for(int i=0;i<ap.Count;i++) {
            if(ppd(ap[i],p)<0.0001) {
                if (ipseq.HasValue) ipseq = i;
                return 1;
            }
        }
        for (int i = 0; i < ap.Count; i++) {
            int j = ap.Next(i);
            double d;
            ZPP zpp=new ZPP(ap[i],ap[j]);
            // p1pが直線p1p2上にあるとき
            if(zpp.IsOnEdge(p, 0.01,out d)) {
                // Hits within 0.01 of either edge end are skipped here, because vertex contact was
                // already handled by the loop above.
                if(d<0.01||d>zpp.Dist-0.01) continue;
                if(ilseq.HasValue) ilseq = i;
                return 1;
            }
        }
        return (int)領域と点の内外判定(ap, p);
    }

    private static int Acal_LinkPolygon(List<ZPP> xpp,List<int> iDel,int iseq,XAR2D area2D)
    {
        // iseqを起点にして線分を順次連結して領域areaを作成する
        // 線分はチェック済ならiDel=1、未使用ならiDel=0
        // 全部の線分のうち線分iseqを起点に線分を順次連結して領域を作成する　領域を作る線分はiDel=1にしていく
        iDel[iseq]++;
        V2D p1st,pp,pv0;
        p1st=xpp[iseq].p1;
        pp=xpp[iseq].p2;
        pv0=ppv(p1st,pp);
        area2D.InitAdd(p1st);
        area2D.Add(pp);
        int[] ipcan=new int[8];
        V2D[] ppcan=new V2D[8];
        for(; ; ){ // 点の追加
            int ncan=0; // 候補個数
            for(int i=0;i<xpp.Count;i++)  { // 候補点のリスト作成
                // Segments already used twice are skipped, and so is the segment just walked
                // (iseq), so the walk cannot immediately reverse along it.
                if(iDel[i]>1||i==iseq) continue;
                if(ppd(pp,xpp[i].p1)<0.01) {
                    ppcan[ncan]=xpp[i].p2;
                    ipcan[ncan]=i;
                    ncan=ncan+1;
                }
                else if(ppd(pp,xpp[i].p2)<0.01) {
                    ppcan[ncan]=xpp[i].p1;
                    ipcan[ncan]=i;
                    ncan=ncan+1;
                }
                if(ncan>=8) break;
            }
            if(ncan==0){
                // The second pass ignores the use counts and accepts any segment touching pp for
                // which relLL against the last edge returns -1.
                for(int i=0;i<xpp.Count;i++)  { // 候補点のリスト作成
                    V2D? t1=null, t2=null;
                    if (relLL(area2D.Ap[area2D.Num - 2], pp, xpp[i].p1, xpp[i].p2, ref t1, ref t2) != -1)
                        continue;
                    if(ppd(pp,xpp[i].p1)<0.01) {
                        ppcan[ncan]=xpp[i].p2;
                        ipcan[ncan]=i;
                        ncan=ncan+1;
                    }
                    else if(ppd(pp,xpp[i].p2)<0.01) {
                        ppcan[ncan]=xpp[i].p1;
                        ipcan[ncan]=i;
                        ncan=ncan+1;
                    }
                    if(ncan>=8) break;
                }
            }
            if(ncan==0) {
                if (area2D.Num >= 3) return Aremove(area2D);  // remove
                else return -1;
            }
            int ia=0;
            if(ncan==1) {
                ia=0;                   // １つだけ
            } else {
                // 複数あるときpp-p1stの角度が最小のもの
                double rmin=1.0e20;
                for(int i=0;i<ncan;i++)    {
                    double a=radvv(sub(ppcan[i],pp),inv(pv0));
                    if(a<rmin) {
                        ia=i;  rmin=a;
                    }
                }
            }
            iDel[ipcan[ia]]++;
            // A third use of a segment abandons the loop: area2D is emptied and -1 is returned.
            if (iDel[ipcan[ia]] > 2) { area2D.Init(); return -1; }
            area2D.Add(ppcan[ia]);
            if(ppd(p1st,ppcan[ia])<0.01)    break;       // 戻ったので終了
            pv0=ppv(pp,ppcan[ia]); // 2店で決まる角度
            pp=ppcan[ia];
            // iseq tracks the last segment taken, so the skip on the next step applies to it.
            iseq=ipcan[ia];
        }
        return Aremove(area2D);
    }
    /// <summary>clipperで切り出されたリンクされていない線分のリストからポリゴン領域のリストを作成する</summary>
    private static void Acal_CreateColsePoly(List<ZPP> xpp,XAL2D OutList,int iLevel=0)
    {
        XAR2D area2D=new XAR2D(20);
        // iDel starts at 0 for every segment; Acal_LinkPolygon raises it for each use.
        List<int> iDel=new List<int>(xpp.Count);
        for(int i=0;i<xpp.Count;i++) iDel.Add(0);
        OutList.Init();
        for (; ; ) {
            int num=0,iseq=-1;
            double dlen=-1.0e20;
            for(int i=0;i<xpp.Count;i++){
                // Only segments never used at all can seed a new loop.
                if(iDel[i]!=0) continue;
                num++;
                double d=ppd(xpp[i].p1,xpp[i].p2);
                if(d>dlen) {iseq=i;dlen=d;}
            }
            // Once no unused segment remains, the top-level call makes one nested pass over the
            // segments used at most once. From that pass it keeps every polygon after the first,
            // turned counter-clockwise by Accw. The nested call has iLevel 1, so it stops here
            // instead of recursing again.
            if (num < 1)
            {   // 他から切り離された領域を削除する
                // xpp=0になった（領域が交差していない）時
                if (iLevel != 0) break;
                XAL2D outList = new XAL2D();
                List<ZPP> xpp2 = new List<ZPP>(xpp.Count);
                for (int i = 0; i < xpp.Count; i++)
                {
                    if (iDel[i] > 1) continue;
                    ZPP pp = xpp[i];
                    xpp2.Add(pp);
                }
                if (xpp2.Count == 0) break;
                Acal_CreateColsePoly(xpp2, outList, iLevel + 1);
                if (outList.Num <= 1) break;
                for (int i = 1; i < outList.Num; i++)
                {
                    XAR2D area21 = outList.Get(i);
                    Accw(area21); OutList.Add(area21);
                }
                return;
            }
            if(Acal_LinkPolygon(xpp,iDel,iseq,area2D)==0) OutList.Add(area2D);
        }
    }
    /// <summary>clipperで切り出されたリンクされていない線分のリストからポリゴン領域のリストを作成する</summary>
    public static int Acal_CreateAreaList(List<ZPP> xzpp,out XAL2D OutList)
    {
        // Ljoin and Ldivide run on a new list rather than on xzpp itself.
        List<ZPP> xpp=new List<ZPP>(xzpp);
        Ljoin(xpp);
        Ldivide(xpp);
        OutList=new XAL2D();
        Acal_CreateColsePoly(xpp,OutList);
        return OutList.Num;
    }
    /// <summary>区間作成の際の取消線による分離を考慮しないborunoiバージョン</summary>
    public static int Acal_LinkPol2(List<ZPP> xpp,List<int> iDel,int iseq,XAR2D area2D)
    {
        // iseqを起点にして線分を順次連結して領域areaを作成する
        // 線分はチェック済ならiDel=1、未使用ならiDel=0
        // 全部の線分のうち線分iseqを起点に線分を順次連結して領域を作成する　領域を作る線分はiDel=1にしていく
        iDel[iseq]=1;
        V2D p1st,pp,pv0;
        p1st=xpp[iseq].p1;
        pp=xpp[iseq].p2;
        pv0=ppv(p1st,pp);
        area2D.InitAdd(p1st);
        area2D.Add(pp);
        // xpp holds each segment twice, the forward copies first and then the reversed copies, so
        // i and i+numAll are the same segment and are never chained to each other.
        int numAll=xpp.Count/2;
        int[] ipcan=new int[8];
        V2D[] ppcan=new V2D[8];
        for(; ; ){ // 点の追加
            int ncan=0; // 候補個数
            for(int i=0;i<xpp.Count;i++)  { // 候補点のリスト作成
                if(iDel[i]==1)           continue;
                if(iseq%numAll==i%numAll) continue;
                // Direction matters here: only a segment whose p1 meets pp can follow, and a dead
                // end fails with -1 instead of searching for the nearest endpoint.
                if(ppd(pp,xpp[i].p1)<0.01) {
                    ppcan[ncan]=xpp[i].p2;
                    ipcan[ncan]=i;
                    ncan=ncan+1;
                }
                if(ncan>=8) break;
            }
            if(ncan==0) {
                return -1;
            }
            int ia=0;
            if(ncan==1) {
                ia=0;                   // １つだけ
            } else {
                // 複数あるときpp-p1stの角度が最小のもの
                double rmin=1.0e20;
                for(int i=0;i<ncan;i++)    {
                    double a=radvv(sub(ppcan[i],pp),inv(pv0));
                    if(a<rmin) {
                        ia=i;  rmin=a;
                    }
                }
            }
            iseq=ipcan[ia];
            iDel[iseq]=1;

            area2D.Add(ppcan[ia]);
            if(ppd(p1st,ppcan[ia])<0.01)  break;       // 戻ったので終了
            pv0=ppv(pp,ppcan[ia]); // 2店で決まる角度
            pp=ppcan[ia];
        }
        return Aremove(area2D);
    }

    public static void Acal_LinkLines2(List<ZPP> _xzpp,XAL2D _OutList)
    {
        XAR2D area2D=new XAR2D(20);
        // xzpp is the caller's list itself, so the Ljoin and Ldivide changes are visible to the
        // caller.
        List<ZPP> xzpp=_xzpp;
        Ljoin(xzpp,0);
        Ldivide(xzpp);
        int    num=xzpp.Count;
        int    numall=num*2;
        List<int>     iDel=new List<int>(numall);
        List<ZPP>  xpp =new List<ZPP>(numall);
        for(int i=0;i<xzpp.Count;i++)  {
            iDel.Add(0);
            xpp.Add(xzpp[i]);
        }
        // The second half holds reversed copies, so each segment can be walked in both directions;
        // index i%num identifies the original.
        for(int i=0;i<xzpp.Count;i++)  {
            iDel.Add(0);
            xpp.Add(new ZPP(xzpp[i].p2,xzpp[i].p1 ));
        }
        // mark deleted
        for(int i=0;i<numall;i++)  {
            for(int j=0;j<numall;j++)  {
                if(i%num==j%num)           continue;
                // Marks xpp[i] when another segment's end p2 touches its start p1, meaning it has
                // a predecessor.
                if(ppd(xpp[i].p1,xpp[j].p2)<0.01) iDel[i]=1;
            }
        }
        // mark deleted
        for(int i=0;i<num;i++)  {
            int j=num+i;
            // A segment is kept (reset to 0) only when both of its copies are marked, that is,
            // when both of its ends connect to something. Dangling segments are set to 1 and never
            // used.
            if(iDel[i]+iDel[j]!=2) {
                iDel[i]=1;iDel[j]=1;
            } else {
                iDel[i]=0;iDel[j]=0;
            }
        }
        // 線分の重複、所属量を持たない線でクリアできないのを1線に二つとする
        _OutList.Init();
        for (int i=0;i<numall;i++) { // 線分iseqから輪環を作成する
            if(iDel[i]==1) continue;
            if(Acal_LinkPol2(xpp,iDel,i,area2D)!=0) continue;
            // Loops with a negative GetiRot are dropped, so only one winding of each face is kept.
            if(area2D.GetiRot()<0) continue;
            area2D.UpdateArea();
            _OutList.Add(area2D);
        }
    }

    /// <summary>ポリゴンの面積関係の計算</summary>
    public static void Aarea(V2D[] ap, ref double? rVal,ref V2D? gp,ref int? iRot)
    {
        double darea=0;
        V2D gg=new V2D(0);
        // Fan triangulation from ap[0]: signed triangle areas are summed, and each triangle's
        // centroid is weighted by its area. For the square (0,0),(1,0),(1,1),(0,1), the two halves
        // of 0.5 give area 1, centroid (0.5,0.5) and iRot 1; clockwise order gives iRot -1.
        for (int i=0;i<ap.Length-2;++i) {
            double dd=crs(ap[i+1]-ap[0],ap[i+2]-ap[0])*0.5;
            gg=gg+dd*(ap[0]+ap[i+1]+ap[i+2])/3;
            darea=darea+dd;
        }
        // Degenerate input (fewer than three points or collinear points) gives area 0, a default
        // centroid and iRot 1. As in Acal_relAP, outputs passed as null are left untouched.
        if (Math.Abs(darea)<1.0e-10) {
            if(rVal.HasValue) rVal = 0.0;
            if(gp.HasValue)   gp = new V2D();
            if(iRot.HasValue) { iRot = 1;  return; }
        } else {
            if(rVal.HasValue) rVal = Math.Abs(darea);
            if(gp.HasValue)   gp = gg/darea;
            if(iRot.HasValue) { iRot = 1; 
                if(darea<0)    iRot = -1;
            }
        }
    }

    /// <summary>ポリゴンの面積関係の計算</summary>
    // area☆ ap=多角形
    public static void Aarea(XV2D ap,ref double? rVal,ref V2D? gp,ref int? iRot)
    {
        double darea=0;
        V2D gg=new V2D(0);
        for (int i=0;i<ap.Count-2;++i) {
            var d1 = ap[i + 1] - ap[0];
            var d2 = ap[i + 2] - ap[0];
            double dd=crs(d1,d2)*0.5;
            gg=gg+dd*(ap[0]+ap[i+1]+ap[i+2])/3;
            darea=darea+dd;
        }
        if (Math.Abs(darea)<1.0e-10) {
            if(rVal.HasValue) rVal = 0.0;
            if(gp.HasValue)   gp = new V2D();
            if(iRot.HasValue) { iRot = 1;  return; }
        } else {
            if(rVal.HasValue) rVal = Math.Abs(darea);
            if(gp.HasValue)   gp = gg/darea;
            if(iRot.HasValue) { iRot = 1; 
                if(darea<0)    iRot = -1;
            }
        }
    }

    public static void Aarea(XAR2D area2D,ref double? rVal,ref V2D? gp,ref int? iRot)
    {
        Aarea(area2D.Ap, ref rVal,ref gp,ref iRot);
    }
    /// <summary>
    /// Same computation as the ref overloads, but all three results are always returned, as (area,
    /// centroid, rotation).
    /// </summary>
    public static Tuple<double,V2D,int> Aarea(XV2D ap)
    {
        double darea=0;
        V2D gg=new V2D(0);
        for (int i=0;i<ap.Count-2;++i) {
            var d1 = ap[i + 1] - ap[0];
            var d2 = ap[i + 2] - ap[0];
            double dd=V2D.Cross(d1, d2) * 0.5;
            gg=gg+(ap[0]+ap[i+1]+ap[i+2])*dd/3;
            darea=darea+dd;
        }

        double rVal; V2D gp; int iRot;
        if (Math.Abs(darea)>1.0e-10) { // darea≠0.0
            rVal = Math.Abs(darea);
            gp = gg / darea;
            iRot = 1;
            if (darea < 0) iRot = -1;
        } else {
            rVal = 0.0;
            gp = new V2D();
            iRot = 1;
        }

        return new Tuple<double, V2D, int>(rVal, gp, iRot);
    }

    public static Tuple<double, V2D, int> Aarea(XAR2D area2D)
    {
        return Aarea(area2D.Ap);
    }
    /// <summary>領域の回転方向が反時計回りであることを確認して、だめなら回転を反転する</summary>
    public static void Accw(XV2D ap)
    {
        double? rVal=null;
        V2D? gp=null;
        // Only iRot is given a value before the call; a negative result marks clockwise order and
        // triggers Arev.
        int? iRot=0;
        ap.Aarea(ref rVal, ref gp, ref iRot);
        if (iRot<0) Arev(ap);
    }
    public static void Accw(XAR2D area2D) { Accw(area2D.Ap); }
    /// <summary>領域の交差チェック</summary>
    public static int AcheckAreaKousa(XV2D ap, ref V2D p,ref int i1,ref int i2,ref int i3,ref int i4)
    {
        // Compares each edge with every later edge. The first pair where relLLx reports both flags
        // 0 returns 1, with the crossing point in p and the edges as i1→i2 and i3→i4.
        for(int i=0;i<ap.Count-1;i++) {
            int j=ap.Next(i);
            ZPP zpp=new ZPP(ap[i],ap[j]);
            // i1 and i2 are overwritten on every outer pass, so they also change when no crossing
            // is found.
            i1=i;i2=j;
            for(int k=i+1;k<ap.Count;k++)            {
                int l=ap.Next(k);
                V2D? pp=new V2D();
                int? ipol=-1;
                int? ihyo=-1;
                relLLx(zpp,ap[k],ap[l],ref pp,ref ipol,ref ihyo);
                p=pp.GetValueOrDefault();
                if (ipol == 0 && ihyo == 0) {
                    i3=k;i4=l;return 1;
                }
            }
        }
        return 0;
    }
    /// <summary>領域の始終点が重なる領域のチェックをして、重なるとき２領域のどこで重なるか調べる</summary>
    public static int AcheckAreaContact(XV2D ap)
    {
        // p=重なり点,i1,i2=i1からi2への線分,i2,i3=重なっている線分i3からi4
        // 線分i1-i2は、pi1上あるいは,p-i2上にあり個の線分と重複する
        // (i1,i2),(i3,i4)どちらかの端点どうしが重複しているはず、それを調べる
        int i1=-1,i2=-1,i3=-1,i4=-1;
        V2D p=new V2D();
        // 領域がクロス(投り出し、投り込み)しているとき
        if(AcheckAreaKousa(ap, ref p,ref i1,ref i2,ref i3,ref i4)==1) return 1;
        // 始点と終点が重複しているかどうかチェック
        for(int i=0;i<ap.Count;i++){
            i1=i-1;  if(i1>=ap.Count) i1=0;
            // Checks vertex i against the edges before it; the edges meeting at vertex i are left
            // out, since vertex i always lies on them.
            for(int j=i1;j>0;--j)   {  // 始点付近と中間点が重なってないかチェック
                if(relLP(new ZPP(ap[j],ap[j-1]),ap[i])!=-1) return 1;
            }
            // For vertex 0, the last edge is excluded because it wraps back to vertex 0.
            i1=i+1; i2=ap.Count;if(i==0) i2=ap.Count-1;
            for(int j=i1;j<i2;j++){   // 終点付近と中間点が重なってないかチェック
                int k=ap.Next(j);
                if(relLP(new ZPP(ap[j],ap[k]),ap[i])!=-1) return 1;
            }
        }
        return 0;
    }
    /// <summary>頂点を削除する</summary>
    public static int AdelP(XV2D ap,int iseq)
    {
        // The vertex is removed even when too few remain; -1 then reports that fewer than three
        // vertices are left.
        ap.RemoveAt(iseq);
        if(ap.Count<3) return -1;
        return 0;
    }

    public static int AdelP(XAR2D area2D,int iseq)
    {
        int result=AdelP(area2D.Ap, iseq);
        area2D.UpdateArea();
        return result;
    }

    /// <summary>点列apのilseq番目の線分の単位ベクトルを作成するilseqは頂点の番号、-1..2</summary>
    public static V2D AHenV(XV2D ap,int ilseq)
    {
        // Direction of the edge from vertex ilseq to its successor; Next supplies the closing edge
        // for the last vertex.
        int j=ap.Next (ilseq);
        return G2.ppv(ap[ilseq],ap[j]);
    }

    public static V2D AHenV(XAR2D area2D, int ilseq)
    {
        return AHenV(area2D.Ap, ilseq);
    }
    /// <summary>点列apの外接ボックスを作成する</summary>
    public static I2D Aibox(XV2D ap)
    {
        Box2D ij=Aminmax(ap,0);
        return new I2D(ij);
    }
    public static I2D Aibox(XAR2D area2D)
    {
        return Aibox(area2D.Ap);
    }
    /// <summary>頂点の挿入を行う</summary>
    public static void AinsP(XV2D xap,int iseq,V2D p)
    {
        // p becomes the vertex right after iseq, that is, on edge iseq→iseq+1.
        xap.Insert(iseq+1,p);
    }
    public static void AinsP(XAR2D area2D, int iseq, V2D p)
    {
        AinsP(area2D.Ap, iseq, p); area2D.UpdateArea();
    }
    public static double AlapA(XV2D ap,XV2D bp)
    {
        // 多角形同士にオーバーラップしてる領域の面積を算出する
        // ap=Aの多角形、bp=Bの多角形 対称的な結果になる
        double d=0.0;
        // Adds, for each edge of ap, the length that AlapL reports as overlapping bp's boundary.
        for(int i=0;i<ap.Count;i++){
            int j=ap.Next(i);
            ZPP sa=new ZPP(ap[i],ap[j]);
            d=d+AlapL(bp,sa);
        }
        return d;
    }
    public static double AlapA(XAR2D area1, XAR2D area2)
    {
        return AlapA(area1.Ap, area2.Ap);
    }
    /// <summary>多角形と、重なっている線分長合計 対称性なし</summary>
    public static double AlapL(XV2D ap,ZPP s)
    {
        double dLen=0.0;
        for(int i=0;i<ap.Count;i++){
            int j=ap.Next(i);
            V2D? p1=new V2D();
            V2D? p2=new V2D();
            // Edges are skipped when relLL is negative or either overlap endpoint is null;
            // otherwise the gap between p1 and p2 is added.
            if (relLL(s, ap[i],ap[j],ref p1,ref p2,0) < 0 || p1==null || p2==null)     continue;
            dLen=dLen+G2.ppd(p1.Value,p2.Value);
        }
        return dLen;
    }
    public static double AlapL(XAR2D area2D, ZPP seg)
    {
        return AlapL(area2D.Ap, seg);
    }
    /// <summary>多角形の長さを求める</summary>
    public static double Alength(XV2D ap)
    {
        double len=0;
        // Perimeter including the closing edge from the last vertex back to the first.
        for(int i=0;i<ap.Count;i++)  {
            int j=ap.Next(i);
            len=len+G2.ppd(ap[i],ap[j]);
        }
        return len;
    }
    public static double Alength(XAR2D area2D)
    {
        return Alength(area2D.Ap);
    }
    /// <summary>多角形の矩形領域を計算する iOpt=1拡張する</summary>
    public static void Aminmax(XV2D ap,out V2D pmin,out V2D pmax,int iOpt=0)
    {
        // Reads ap[0], so ap must not be empty. With iOpt 1, each side grows by 0.1: a box
        // (0,0)-(2,1) becomes (-0.1,-0.1)-(2.1,1.1).
        pmax=pmin=ap[0];
        for(int i=1;i<ap.Count;++i) {
            pmin.X=Math.Min(pmin.X,ap[i].X);
            pmax.X=Math.Max(pmax.X,ap[i].X);
            pmin.Y=Math.Min(pmin.Y,ap[i].Y);
            pmax.Y=Math.Max(pmax.Y,ap[i].Y);
        }
        if(iOpt==1) {
            pmin.X=pmin.X-0.1;pmin.Y=pmin.Y-0.1;
            pmax.X=pmax.X+0.1;pmax.Y=pmax.Y+0.1;
        }
    }

    public static void Aminmax(XAR2D area2D, out V2D pmin, out V2D pmax, int iOpt = 0)
    {
        Aminmax(area2D.Ap, out pmin, out pmax, iOpt);
    }
    public static Box2D Aminmax(XV2D ap, int iOpt = 0)
    {
        Box2D aXy = new Box2D(ap);
        if(iOpt==1) aXy.Inflate(0.1);
        return aXy;
    }

    public static Box2D Aminmax(XAR2D area2D, int iOpt = 0)
    {
        return Aminmax(area2D.Ap, iOpt);
    }

    public static Box2D AminmaxEx(XV2D ap, int iOpt = 0)
    {
        Box2D ee = new Box2D();
        int i = 0;
        // Both branches merge every point. Only iOpt 0 reads ap[0] directly, so an empty ap is
        // tolerated only for other iOpt values.
        if(iOpt==0) { ee.Merge(ap[0]); i = 1; }
        for (; i < ap.Count; ++i)    ee.Merge(ap[i]);
        return ee;
    }

    public static Box2D AminmaxEx(XAR2D area2D, int iOpt = 0)
    {
        return AminmaxEx(area2D.Ap, iOpt);
    }

    /// <summary>多角形外周の直線abがuv方向で挟む矩形</summary>
    public static V2D[] Aminmax(XV2D ap, V2D uv)
    {
        // Each vertex is mapped through pvp into local coordinates tt and ss about the box centre
        // and uv. The corners are then tracked as (minT,maxS), (minT,minS), (maxT,minS) and
        // (maxT,maxS), and pvtd maps them back.
        V2D cen = Aminmax(ap, 0).Center();
        V2D[] pp = new V2D[4];
        // The ±1e20 starting values make sure the first vertex replaces every corner coordinate.
        pp[0] = xy(1.0e20, -1.0e20);
        pp[1] = xy(1.0e20, 1.0e20);
        pp[2] = xy(-1.0e20, 1.0e20);
        pp[3] = xy(-1.0e20, -1.0e20);
        for (int i = 0; i < ap.Count; ++i) {
            double tt,ss;
            pvp(cen, uv, ap[i],out tt,out ss);
            pp[0].X=Math.Min(pp[0].X,tt);
            pp[1].X=Math.Min(pp[1].X,tt);
            pp[2].X=Math.Max(pp[2].X,tt);
            pp[3].X=Math.Max(pp[3].X,tt);
            pp[0].Y=Math.Max(pp[0].Y,ss);
            pp[1].Y=Math.Min(pp[1].Y,ss);
            pp[2].Y=Math.Min(pp[2].Y,ss);
            pp[3].Y=Math.Max(pp[3].Y,ss);
        }
        V2D[] ppp = new V2D[4];
        for (int i = 0; i < 4; ++i) {
            ppp[i] = pvtd(cen, uv, pp[i].X, pp[i].Y);
        }
        return ppp;
    }
    /// <summary>点seqを起点に順番を入れ替える</summary>
    public static void Aorder(XV2D ap,int iseq)
    {
        int j=ap.Count;
        // Rotates the list left by one, iseq times, at a cost of Count steps per rotation.
        // [A,B,C,D] with iseq 2 becomes [C,D,A,B]; an iseq at or above Count wraps around.
        for(int i=0;i<iseq;++i) {
            V2D p0=ap[0];
            for(int k=0;k<j-1;++k)    {
                ap[k]=ap[k+1];
            }
            ap[j-1]=p0;
        }
    }
    #endregion
}
