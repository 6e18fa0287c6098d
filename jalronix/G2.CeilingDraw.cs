/*
 * G2.cs
*/
using System;
using System.Collections.Generic;
using System.Linq;
using CG;

namespace jalronix {
	/// <summary>
	/// ２次元系の総称 天井伏図作図（貼付け図）
	/// </summary>
	public sealed partial class G2 {

		/// <summary>
		/// ひし形に分割
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="xic"></param>
		/// <param name="iRect">1:直角でない角は分割しない</param>
		/// <param name="ap"></param>
		/// <returns></returns>
		static int Draw_KataIri(XAR2D area2D, List<int> xic, int iRect, XV2D ap) {
			//正接する角が凸形
			//一辺が隣接より長い
			//間に入るのは短い

			//         exbx
			//    ebx      exax
			//  bx             axa
			// ------------------
			//  bxa          axax
			//    bxax       axax
			//         exax
			int iRes = 0;
			// Each outline vertex is tried in turn. Vertices flagged in xic (value above 0) are
			// skipped, so only an unflagged vertex with a flagged neighbour can anchor a split.
			for (int i = 0; i < area2D.Num; i++) {
				if (xic[i] > 0) {
					continue;
				}
				// iRes is reset for each vertex and records which neighbours are flagged: 1 for
				// the previous one, 2 for the next one. For example, both neighbours flagged gives
				// 3.
				iRes = 0;
				//前後を調べる
				int ibx = area2D.Prev(i, 1);
				if (xic[ibx] > 0) {
					iRes = 1;
				}
				int iax = area2D.Next(i, 1);
				if (xic[iax] > 0) {
					iRes += 2;
				}
				// A vertex with no flagged neighbour offers no split.
				if (iRes == 0) {
					continue;
				}
				// With iRect 1, the vectors ppv builds from vertex i to each neighbour must be
				// nearly perpendicular. If the absolute dot product exceeds the tolerance below,
				// the vertex is skipped.
				if (iRect == 1) {
					//直角でない場合は分割しない
					V2D v2bx = ppv(area2D[i], area2D[ibx]);
					V2D v2ax = ppv(area2D[i], area2D[iax]);
					if (Math.Abs(dot(v2bx, v2ax)) > 0.000999999500000375) {
						continue;
					}
				}
				// These are the indices up to three steps further back and forward, each taken one
				// step at a time with Prev/Next. They choose the edge the line must reach and the
				// corners of the candidate piece.
				int iebx = area2D.Prev(ibx, 1);
				int ibxx = area2D.Prev(iebx, 1);
				int ibxxx = area2D.Prev(ibxx, 1);
				int ieax = area2D.Next(iax, 1);
				int iaxx = area2D.Next(ieax, 1);
				int iaxxx = area2D.Next(iaxx, 1);
				// zs is shared by every candidate for this vertex and is filled by hidAL. The
				// capacity of 4 is only an initial size.
				List<ZTT> zs = new List<ZTT>(4);
				// Only the previous neighbour is flagged, so the candidates need the vertex before
				// it (iebx) to be flagged too.
				if (iRes == 1) {
					if (xic[iebx] > 0) {
						//    ebx      exax
						//  bx             axa
						// ------------------
						//  bxa          axax
						//    bxax       axax
						//         exax


						V2D v2 = ppv(area2D[ibx], area2D[i]);
						// hidAL gathers into zs its results for the line through vertex i along v2
						// against the outline Ap. If zs stays empty, the candidate is not tried.
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						// Draw_OnLine is given the edge ibxx–ibxxx, and only a return of 1 is
						// accepted. Its crossp1 becomes one corner of the four-point piece written
						// into ap.
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[ibxx], area2D[ibxxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[ibx]);
							ap.Add(crossp1.Value);
							ap.Add(area2D[ibxx]);
							ap.Add(area2D[iebx]);
							// This continue belongs to the outer for loop. A rejected piece
							// therefore moves on to the next vertex and skips the remaining
							// candidates for this one.
							if (Draw_Check(area2D, ap) != 0) {
								continue;
							}
							// 99 marks success. The break leaves ap holding the accepted piece.
							iRes = 99;
							break;
						}
					}
					if (xic[iebx] > 0) {
						V2D v2 = ppv(area2D[iax], area2D[i]);
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[iebx], area2D[ibxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[i]);
							ap.Add(crossp1.Value);
							ap.Add(area2D[iebx]);
							ap.Add(area2D[ibx]);
							if (Draw_Check(area2D, ap) != 0) {
								continue;
							}
							iRes = 99;
							break;
						}
					}
				}
				// Only the next neighbour is flagged. This mirrors the case above, walking forward
				// through ieax, iaxx and iaxxx.
				if (iRes == 2) {
					if (xic[ieax] > 0) {
						V2D v2 = ppv(area2D[iax], area2D[i]);
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[iaxx], area2D[iaxxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[iax]);
							ap.Add(area2D[ieax]);
							ap.Add(area2D[iaxx]);
							ap.Add(crossp1.Value);
							if (Draw_Check(area2D, ap) != 0) {
								continue;
							}
							iRes = 99;
							break;
						}
					}
					if (xic[ieax] > 0) {
						V2D v2 = ppv(area2D[ibx], area2D[i]);
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[ieax], area2D[iaxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[i]);
							ap.Add(area2D[iax]);
							ap.Add(area2D[ieax]);
							ap.Add(crossp1.Value);
							if (Draw_Check(area2D, ap) != 0) {
								continue;
							}
							iRes = 99;
							break;
						}
					}
				}
				// Both neighbours are flagged. A forward candidate is tried first, then a backward
				// one.
				if (iRes == 3) {
					if (xic[ieax] > 0) {
						V2D v2 = ppv(area2D[ibx], area2D[i]);
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[ieax], area2D[iaxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[i]);
							ap.Add(area2D[iax]);
							ap.Add(area2D[ieax]);
							ap.Add(crossp1.Value);
							if (Draw_Check(area2D, ap) != 0) {
								continue;
							}
							iRes = 99;
							break;
						}
					}
					if (xic[iebx] > 0) {
						V2D v2 = ppv(area2D[iax], area2D[i]);
						hidAL(area2D.Ap, area2D[i], v2, zs, 0);
						V2D? crossp1 = null;
						if (zs.Count > 0 && Draw_OnLine(area2D[i], v2, zs, area2D[iebx], area2D[ibxx], out crossp1) == 1) {
							ap.Clear();
							ap.Add(area2D[i]);
							ap.Add(crossp1.Value);
							ap.Add(area2D[iebx]);
							ap.Add(area2D[ibx]);
							// The test is written the other way round, but a failed check still
							// ends this vertex because no candidate follows.
							if (Draw_Check(area2D, ap) == 0) {
								iRes = 99;
								break;
							}
						}
					}
				}
			}
			// Any other code left from the last vertex is folded to 0, so callers see only 99 or
			// 0. With 0, ap may still hold a rejected candidate, because ap is cleared and
			// refilled before each check.
			if (iRes != 99) {
				iRes = 0;
			}
			return iRes;
		}
		/// <summary>
		/// 分割チェック
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="ap"></param>
		/// <returns></returns>
		static int Draw_Check(XAR2D area2D, XV2D ap) {
			//外形の各頂点と分割形の関係をチェック
			for (int i = 0; i < area2D.Num; i++) {
				// The info values from relAP are discarded. Only its return value decides.
				int? info1 = null;
				int? info2 = null;
				// If relAP returns 0 for any outline vertex, the piece is rejected at once without
				// cutting.
				if (relAP(ap, area2D[i], ref info1, ref info2) == 0) {
					return -1;
				}
			}
			//分割してみて領域数をカウントする
			XAL2D anaDiv = new XAL2D(ap);
			XAL2D anaCut = new XAL2D();
			cutAA(area2D, anaDiv, anaCut, false);
			if (anaCut.Num == 1) {
				return 0;
			}
			return -1;
		}
		/// <summary>
		/// テキスト表示位置を求める
		/// 幅が最大の線分の中央
		/// </summary>
		/// <param name="ap"></param>
		/// <param name="zinp"></param>
		/// <param name="pmid"></param>
		/// <param name="pt"></param>
		static void Draw_TextDispPointSub(XV2D ap, ZPP zinp, V2D pmid, out V2D pt) {
			// zs receives the segments LinArea produces for the line zinp against ap.
			List<ZPP> zs = new List<ZPP>(5);
			LinArea(zinp, ap, zs);
			// With no segment, the fallback is pmid, the centre of the bounding box.
			if (zs.Count == 0) {
				//交点なし
				pt = pmid;
				return;
			}
			if (zs.Count == 1) {
				pt = ppm(zs[0].p1, zs[0].p2);
				return;
			}
			// The longest segment is kept. Lengths within 0.1 count as a tie, and a tied segment
			// wins if its pvpd value to pmid is smaller by more than 0.1. Example: lengths 50 and
			// 50.05 with values 30 and 5 pick the second.
			double dmax = ppd(zs[0].p1, zs[0].p2);
			ZPP zpmax = zs[0];
			for (int i = 1; i < zs.Count; i++) {
				var dchk = ppd(zs[i].p1, zs[i].p2);
				if (Math.Abs(dchk - dmax) < 0.1) {
					var d1 = pvpd(zpmax.p1, ppv(zpmax.p1, zpmax.p2), pmid);
					var d2 = pvpd(zs[i].p1, ppv(zs[i].p1, zs[i].p2), pmid);
					if (d1 - d2 > 0.1) {
						dmax = dchk;
						zpmax = zs[i];
					}
				} else if (dchk - dmax > 0.1) {
					dmax = dchk;
					zpmax = zs[i];
				}
			}
			pt = ppm(zpmax.p1, zpmax.p2);
		}

		/// <summary>
		/// テキスト表示位置を求める
		/// 線分の最長を選択して、その中央
		/// </summary>
		/// <param name="ap"></param>
		/// <returns></returns>
		public static V2D Draw_TextDispPoint(XV2D ap) {
			// Two passes are made. A vertical line through the bounding-box centre gives pty, then
			// a horizontal line at pty.y gives the result. For a box (0,0)-(100,40), the first
			// line runs from (50,0) to (50,40).
			Aminmax(ap, out var pmin, out var pmax);
			V2D pmid = ppm(pmin, pmax);
			ZPP zinp = new ZPP();
			zinp.p1 = xy(pmid.x, pmin.y);
			zinp.p2 = xy(pmid.x, pmax.y);
			Draw_TextDispPointSub(ap, zinp, pmid, out V2D pty);
			zinp.p1 = xy(pmin.x, pty.y);
			zinp.p2 = xy(pmax.x, pty.y);
			Draw_TextDispPointSub(ap, zinp, pmid, out V2D ptx);
			return ptx;
		}
		/// <summary>
		/// テキスト表示位置を求める
		/// </summary>
		/// <param name="area2D"></param>
		/// <returns></returns>
		public static V2D Draw_TextDispPoint(XAR2D area2D) {
			return Draw_TextDispPoint(area2D.Ap);
		}
		/// <summary>
		/// 穴形に分割して天井伏図を作成
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="AnaList"></param>
		/// <param name="DrawList"></param>
		/// <param name="DrawType">1:穴有限 2:化粧格天井 3:格天井 4:格天井付属</param>
		static void Draw_DivideByHole(XAR2D area2D, XAL2D AnaList, XAL2D DrawList, List<int> DrawType) {
			int iDraw = 0;
			if (iDraw == 1) {
				area2D.DebugDump("area2D");
				AnaList.DebugDump("AreaList");
			}
			// InpList starts with the outline alone, and each hole splits its pieces further.
			XAL2D InpList = new XAL2D(30);
			InpList.InitAdd(area2D);
			//加工中分割位置
			var vCutP = xy(0, 0);
			var vCutV = xy(0, 0);
			//穴ごとに分割を進める
			for (int k = 0; k < AnaList.Num; k++) {
				// CutList holds only hole k, so the holes are applied one at a time in AnaList
				// order.
				XAL2D CutList = new XAL2D(1);
				XAL2D NewInpList = new XAL2D(30);
				AnaList.AddX(k, CutList);
				for (int i = 0; i < InpList.Num; i++) {
					XAR2D wAr2D = InpList.Get(i);
					XAL2D cListIn = new XAL2D();
					//分割を試みる
					cutAA(wAr2D, CutList, cListIn, false);
					//分割回転位置をみつける
					int ciRot = 0;
					// If any result piece has a negative GetiRot, the line-cut path is used. The
					// first such piece supplies the cut line.
					for (int ii = 0; ii < cListIn.Num; ii++) {
						if (cListIn.GetiRot(ii) < 0) {
							//回転している長方形は分割しない
							ciRot = 1;
							Draw_SetCutPV(cListIn[ii], out vCutP, out vCutV);
							break;
						}
					}
					if (ciRot == 1) {
						// The piece is cut twice. Pass n=0 uses vCutV and pass n=1 uses its
						// inverse. Each pass adds the cutALinfo piece to the hole list, cuts wAr2D
						// again, and appends the results to NewInpList.
						for (int n = 0; n < 2; n++) {
							if (n == 1) {
								vCutV = inv(vCutV);
							}
							XV2D last_ap = new XV2D(4);
							cutALinfo(wAr2D, vCutP, vCutV, last_ap);
							XAL2D CutList2 = CutList.Copy();
							CutList2.Add(last_ap);
							XAL2D NewInpList2 = new XAL2D();
							cutAA(wAr2D, CutList2, NewInpList2, false);
							NewInpList2.CopyX(NewInpList);
						}
					} else {
						// Without a rotated piece, the hole-cut results are kept as they are.
						cListIn.CopyX(NewInpList);
					}
				}
				// This round's pieces become the input for the next hole.
				InpList = NewInpList.Copy();
			}
			if (iDraw == 1) {
				InpList.DebugDump("InpList");
			}
			//区分毎に流し込む
			XAL2D BList = new XAL2D(40);
			// DrawList and DrawType act as per-piece scratch for Draw_DivideArea. Their contents
			// are moved into BList and oBList, kept parallel, before the next piece is processed.
			var oBList = new List<int>(40);
			for (int i = 0; i < InpList.Num; i++) {
				DrawType.Clear();
				Draw_DivideArea(InpList.Get(i), DrawList, DrawType);
				// This relies on DrawType having at least as many entries as DrawList.
				for (int k = 0; k < DrawList.Num; k++) {
					oBList.Add(DrawType[k]);
					DrawList.AddX(k, BList);
				}
			}
			// DrawList and DrawType are rebuilt from the accumulated lists in the same parallel
			// order.
			DrawList.Init();
			DrawType.Clear();
			for (int i = 0; i < BList.Num; i++) {
				DrawType.Add(oBList[i]);
				BList.AddX(i, DrawList);
			}
		}
		/// <summary>
		/// 外接矩形の辺のうち外形と重なる長さが最大の辺を探す
		/// その辺を分割の線位置にする
		/// </summary>
		/// <param name="ap"></param>
		/// <param name="CutP"></param>
		/// <param name="CutV"></param>
		static void Draw_SetCutPV(XAR2D ap, out V2D CutP, out V2D CutV) {
			Aminmax(ap, out var pmin, out var pmax);
			// The four sides of the bounding box: 0 is the left side (x = min), 1 the bottom, 2
			// the right and 3 the top.
			V2D[] pb = new V2D[4];
			V2D[] pe = new V2D[4];
			pb[0] = pmin;
			pe[0] = xy(pmin.x, pmax.y);
			pb[1] = pmin;
			pe[1] = xy(pmax.x, pmin.y);
			pb[2] = pmax;
			pe[2] = xy(pmax.x, pmin.y);
			pb[3] = pmax;
			pe[3] = xy(pmin.x, pmax.y);
			double dt = 0;
			int ip = -1;
			// For each side, the lengths relLL reports (results of 0 or more) are summed over
			// every outline edge. The side with the largest sum above 0.1 wins, and ties keep the
			// lower index. For example, an L-shape whose base spans the full width picks side 1.
			for (int k = 0; k < 4; k++) {
				ZPP z1 = new ZPP(pb[k], pe[k]);
				double dt1 = 0.0;
				for (int i = 0; i < ap.Num; i++) {
					int j = ap.Next(i);
					V2D? v1 = new V2D();
					V2D? v2 = new V2D();
					if (relLL(z1, ap[i], ap[j], ref v1, ref v2, 0) >= 0) {
						dt1 += ppd(v1.Value, v2.Value);
					}
				}
				if (dt1 > 0.1 && dt1 > dt) {
					dt = dt1;
					ip = k;
				}
			}
			// The cut line starts at the side's start point and runs along that side.
			if (ip >= 0) {
				CutP = pb[ip];
				CutV = ppv(pb[ip], pe[ip]);
			} else {
				// If no side overlaps the outline, a vertical line at the box's centre x, through
				// y 0, is used.
				CutP = xy((pmin.x + pmax.x) * 0.5, 0);
				CutV = xy(0, 1);
			}
		}
		/// <summary>
		/// 形がくの字になるとき、隣接する図形と結合して四角形にする
		/// </summary>
		/// <param name="DrawList"></param>
		/// <param name="DrawType"></param>
		static void Draw_JoinKukei(XAL2D DrawList, List<int> DrawType) {
			XAL2D BList1 = new XAL2D(2);
			XAL2D BList2 = new XAL2D(2);
			var oBList = new List<int>(40);
			int iwa = 0;
			// Each round joins at most one pair and then rebuilds the lists. The loop stops after
			// a round that finds no pair.
			for (; ; ) {
				int iDo = 0;
				oBList.Clear();
				// v marks the pieces used in this round's join.
				var v = new int[DrawList.Num];
				Array.Clear(v, 0, v.Length);
				if (iwa == 1) {
					for (int i = 0; i < DrawList.Num; i++) {
						DrawList[i].DebugDump("jadr");
					}
				}
				//入力仕分けリスト
				XAL2D XList = new XAL2D(40);
				for (int i = 0; i < DrawList.Num; i++) {
					if (v[i] == 1) {
						continue;
					}
					// Only pieces of type 0 take part in joining.
					if (DrawType[i] != 0) {
						continue;
					}
					XAR2D ar1 = DrawList[i];
					//隣接を探す
					for (int k = 0; k < DrawList.Num; k++) {
						if (v[k] == 1 || k == i) {
							continue;
						}
						if (DrawType[k] != 0) {
							continue;
						}
						XAR2D ar2 = DrawList[k];
						int iHit = 0;
						// Two pieces count as neighbours when some edge of ar1 and some edge of
						// ar2 make relLL return 2. Here hh first holds Next(aa) and is then reused
						// as the inner loop index.
						for (int aa = 0; aa < ar1.Num; aa++) {
							int hh = ar1.Next(aa);
							ZPP zzp = new ZPP(ar1[aa], ar1[hh]);
							for (hh = 0; hh < ar2.Num; hh++) {
								int dd = ar2.Next(hh);
								V2D? cross1 = null;
								V2D? cross2 = null;
								if (relLL(zzp, ar2[hh], ar2[dd], ref cross1, ref cross2, 0) == 2) {
									iHit = 1;
									break;
								}
							}
							if (iHit == 1) {
								break;
							}
						}
						if (iHit == 0) {
							continue;
						}
						// The pair is joined with joinAA. It is accepted only if exactly one
						// region with four vertices results; otherwise the next k is tried.
						BList1.Init();
						DrawList.AddX(i, BList1);
						DrawList.AddX(k, BList1);
						joinAA(BList1, BList2);
						if (BList2.Num != 1) {
							continue;
						}
						if (BList2[0].Num != 4) {
							continue;
						}
						// The joined quadrilateral takes type 0 and goes first in XList.
						oBList.Add(0);
						BList2.AddX(0, XList);
						v[i] = 1;
						v[k] = 1;
						iDo = 1;
						break;
					}
					if (iDo == 1) {
						break;
					}
				}
				if (iDo == 0) {
					break;
				}
				// The untouched pieces follow with their types, so a join moves the merged piece
				// to the front.
				for (int i = 0; i < DrawList.Num; i++) {
					if (v[i] == 1) {
						continue;
					}
					oBList.Add(DrawType[i]);
					DrawList.AddX(i, XList);
				}
				DrawList.Init();
				DrawType.Clear();
				for (int i = 0; i < XList.Num; i++) {
					DrawType.Add(oBList[i]);
					XList.AddX(i, DrawList);
				}
			}
		}
		/// <summary>
		/// 屋根の切れ込み配置図を分ける
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="SepList"></param>
		static void Draw_SeparateYaneTokki(XAR2D area2D, XAL2D SepList) {
			SepList.Init();
			//外形線と平行な線の間の距離が近い内部線
			int iDo;
			// The scan repeats while a cut succeeds, each time restarting on the reduced outline.
			do {
				iDo = 0;
				for (int i = 0; i < area2D.Num; i++) {
					int j = area2D.Next(i);
					// ic is 0 when either component of the edge vector is 0.1 or less (a
					// horizontal or vertical edge). Otherwise it is +1 for a rising edge and -1
					// for a falling one.
					int ic = 0;
					var vchk = area2D[j] - area2D[i];
					if (Math.Abs(vchk.x) > 0.1 && Math.Abs(vchk.y) > 0.1) {
						ic = 1;
						if (vchk.y < 0) {
							ic = -1;
						}
					}
					if (ic == 0) {
						continue;
					}
					ZPP z1 = new ZPP(area2D[i], area2D[j]);
					int n, h;
					// For a falling edge, the walk goes three steps forward from j; for a rising
					// edge, three steps back from i. j is reused for the third vertex, and h–j
					// must be vertical within 0.1.
					if (ic < 0) {
						n = area2D.Next(j, 1);
						h = area2D.Next(n, 1);
						j = area2D.Next(h, 1);
					} else {
						n = area2D.Prev(i, 1);
						h = area2D.Prev(n, 1);
						j = area2D.Prev(h, 1);
					}
					if (Math.Abs(area2D[h].x - area2D[j].x) > 0.1) {
						continue;
					}
					// h is rejected when pm.y is below 0.1, or when the segment test on pm.x with
					// tolerance 0.1 reports it outside z1.
					var pm = z1.PVP(area2D[h]);
					if (pm.y < 0.1) {
						continue;
					}
					if (z1.交点が境界点も含めて外部に存在する(pm.x, 0.1)) {
						continue;
					}
					V2D pv;
					if (ic < 0) {
						pv = ppv(area2D[j], area2D[h]);
					} else {
						pv = ppv(area2D[h], area2D[j]);
					}
					// The outline is cut on both sides of the line through h. The cut is used only
					// if one side gives exactly one region and the other at least one; that single
					// region becomes the new outline.
					XAL2D AL1 = cutAL(area2D, area2D[h], pv);
					XAL2D AL2 = cutAL(area2D, area2D[h], inv(pv));
					if (AL1.Num == 1 && AL2.Num != 0) {
						iDo = 1;
						area2D.Init(AL1.Get(0));
						//切り離す形の面積が400以上である事
						for (j = 0; j < AL2.Num; j++) {
							var av = AL2[j];
							double? dar = 0.0;
							V2D? pc = null;
							int? iret = null;
							Aarea(av, ref dar, ref pc, ref iret);
							if (!(dar < 400.1)) {
								AL2.AddX(j, SepList);
							}
						}
						break;
					}
				}
			} while (iDo == 1);
		}
		/// <summary>
		/// 切り離して対象図を作成する
		/// 最下端の一番長い水平線の両端の垂直線で切り離す
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="SepList"></param>
		static void Draw_SeparateGaihekiTokki(XAR2D area2D, XAL2D SepList) {
			SepList.Init();
			int iDebug = 0;
			if (iDebug == 1) {
				area2D.DebugDump("area2D");
			}
			CG.V2D p1, p2;
			// p1 is the bounding-box minimum, so ylower is the lowest y.
			Aminmax(area2D, out p1, out p2);
			var ylower = p1.y;
			int iplus = 0;
			double dyMax = -1e20;
			double svx1 = 0;
			double svx2 = 0;
			// This finds the longest horizontal edge lying on ylower within 0.1. svx1 and svx2 are
			// its start and end x in outline order, and iplus records that one was found.
			for (int i = 0; i < area2D.Num; i++) {
				int j = area2D.Next(i);
				//最下端の水平線を対象とする
				if (Math.Abs(area2D[i].y - area2D[j].y) > 0.1) {
					continue;
				}
				if (Math.Abs(area2D[i].y - ylower) > 0.1) {
					continue;
				}
				double dy = Math.Abs(area2D[i].x - area2D[j].x);
				if (dy > dyMax) {
					iplus = 1;
					dyMax = dy;
					svx1 = area2D[i].x;
					svx2 = area2D[j].x;
				}
			}
			if (iplus != 0) {
				//外周線を二つに分けてみる
				for (int k = 0; k < 2; k++) {
					double x1;
					int c1;
					if (k == 0) {
						x1 = svx2;
						c1 = 1;
					} else {
						x1 = svx1;
						c1 = -1;
					}
					int cnt = 0;
					iplus = 0;
					for (int i = 0; i < area2D.Num; i++) {
						int j = area2D.Next(i);
						//x1上の線のみ対象
						if (Math.Abs(area2D[i].x - x1) > 0.1) {
							continue;
						}
						if (Math.Abs(area2D[j].x - x1) > 0.1) {
							continue;
						}
						if (c1 > 0) {
							if (area2D[j].y < area2D[i].y + 0.1) {
								continue;
							}
							if (Math.Abs(area2D[i].y - ylower) < 0.1) {
								iplus = 1;
							}
						} else {
							if (area2D[j].y > area2D[i].y - 0.1) {
								continue;
							}
							if (Math.Abs(area2D[j].y - ylower) < 0.1) {
								iplus = 1;
							}
						}
						cnt++;
					}
					if (cnt >= 2 && iplus != 0) {
						//分割線を入力する
						var v1 = xy(x1, 0);
						var v2 = xy(0, -1);
						if (k == 0) {
							v2 = xy(0, 1);
						}
						XAL2D XList1 = cutAL(area2D, v1, inv(v2));
						XAL2D XList2 = cutAL(area2D, v1, v2);
						if (XList1.Num == 1 && XList2.Num != 0) {
							XList2.CopyX(SepList);
							area2D.Init(XList1.Get(0));
						}
					}
				}
			}
			if (iDebug == 1) {
				SepList.DebugDump("SepList");
				area2D.DebugDump("area2D");
			}
		}
		/// <summary>
		/// 切り離して対象図を作成する
		/// 斜めの線と前後の垂直線で囲まれる三角形（または四角形）が対象
		/// </summary>
		/// <param name="area2D"></param>
		/// <param name="SepList"></param>
		static void Draw_SeparateTriangle(XAR2D area2D, XAL2D SepList) {
			SepList.Init();
			int iDo;
			do {
				iDo = 0;
				for (int i = 0; i < area2D.Num; i++) {
					int j = area2D.Next(i);
					var vchk = area2D[j] - area2D[i];
					// Only sloped edges are considered, with both components at least 0.1.
					if (Math.Abs(vchk.x) < 0.1 || Math.Abs(vchk.y) < 0.1) {
						continue;
					}
					int ic = 1;
					if (vchk.y < 0) {
						ic = -1;
					}
					V2D[] xarea = new V2D[3];
					int k, l;
					// A rising edge needs the edge after j to go straight up and the edge before i
					// to come straight up into i. The right triangle j, (j.x, i.y), i is then the
					// candidate.
					if (ic > 0) {
						k = area2D.Next(j);
						if (Math.Abs(area2D[k].x - area2D[j].x) > 0.1 || area2D[k].y < area2D[j].y) {
							continue;
						}
						l = area2D.Prev(i);
						if (Math.Abs(area2D[l].x - area2D[i].x) > 0.1 || area2D[l].y > area2D[i].y) {
							continue;
						}
						xarea[0] = area2D[j];
						xarea[1] = xy(area2D[j].x, area2D[i].y);
						xarea[2] = area2D[i];
					} else {
						// A falling edge needs the edge after j to go straight down and the edge
						// before i to come down into i. The candidate is i, j, (i.x, j.y).
						k = area2D.Next(j);
						if (Math.Abs(area2D[k].x - area2D[j].x) > 0.1 || area2D[k].y > area2D[j].y) {
							continue;
						}
						l = area2D.Prev(i);
						if (Math.Abs(area2D[l].x - area2D[i].x) > 0.1 || area2D[l].y < area2D[i].y) {
							continue;
						}
						xarea[0] = area2D[i];
						xarea[1] = area2D[j];
						xarea[2] = xy(area2D[i].x, area2D[j].y);
					}
					double? dar = null;
					V2D? pt = null;
					int? iret = -1;
					Aarea(xarea, ref dar, ref pt, ref iret);
					var arl = new XAR2D(4);
					// When Aarea reports iret below 0, a quadrilateral is built instead. It is
					// closed with the intPP point from the edge after k (or before l), under the
					// same pm checks as in the roof separation.
					if (iret < 0) {
						//補助線との交点を求めて四角形を切り出す
						if (ic > 0) {
							int k1 = area2D.Next(k, 1);
							ZPP z1 = new ZPP(area2D[k], area2D[k1]);
							V2D v1 = z1.PVP(area2D[i]);
							if (v1.y < 0.1 || z1.交点が境界点も含めて外部に存在する(v1.x, 0.1)) {
								continue;
							}
							intPP(z1, area2D[l], area2D[i], out V2D v2);
							arl.Add(area2D[i]);
							arl.Add(area2D[j]);
							arl.Add(area2D[k]);
							arl.Add(v2);
						} else {
							int l1 = area2D.Prev(l, 1);
							ZPP z1 = new ZPP(area2D[l1], area2D[l]);
							V2D v1 = z1.PVP(area2D[j]);
							if (v1.y < 0.1 || z1.交点が境界点も含めて外部に存在する(v1.x, 0.1)) {
								continue;
							}
							intPP(z1, area2D[j], area2D[k], out V2D v2);
							arl.Add(area2D[i]);
							arl.Add(area2D[j]);
							arl.Add(v2);
							arl.Add(area2D[l]);
						}
					} else {
						arl = new XAR2D(xarea);
					}
					// The candidate is cut from the outline. Only a single remaining region
					// accepts it, which stores the piece, replaces the outline and restarts the
					// scan.
					XAL2D SepList1 = new XAL2D(arl);
					XAL2D SepArea1 = new XAL2D();
					cutAA(area2D, SepList1, SepArea1, false);
					if (SepArea1.Num == 1) {
						SepList.Add(arl);
						area2D.Init(SepArea1.Get(0));
						iDo = 1;
						break;
					}
				}
			} while (iDo == 1);
		}
		/// <summary>
		/// 分割領域を出力リストへ追加する
		/// </summary>
		/// <param name="SepList"></param>
		/// <param name="DrawList"></param>
		static void Draw_AppendSepList(XAL2D SepList, XAL2D DrawList) {
			XAL2D WList = new XAL2D(4);
			var nList = new List<int>(4);
			XAL2D NList = new XAL2D(8);
			// Each separated piece is divided by Draw_DivideArea into WList, whose pieces are
			// appended to NList. The types in nList are not used.
			for (int i = 0; i < SepList.Num; i++) {
				Draw_DivideArea(SepList.Get(i), WList, nList);
				WList.CopyX(NList);
			}
			int cAllnum = NList.Num;
			if (cAllnum <= 0) {
				return;
			}
			// The sort key is the minimum y of each piece's bounding box. sortFx fills iia with
			// the order used when appending, and DrawList is not cleared, so the pieces follow any
			// existing entries.
			var dx = new List<double>(cAllnum);
			for (int i = 0; i < cAllnum; i++) {
				Aminmax(NList.Get(i), out V2D p1, out V2D p2);
				dx.Add(p1.y);
			}
			var iia = new List<int>(cAllnum);
			sortFx(dx, iia);
			for (int i = 0; i < cAllnum; i++) {
				int k = iia[i];
				var ar1 = NList[k];
				DrawList.Add(ar1);
			}
		}
		/// <summary>
		/// 指定値(100mm)未満との点をもつ天井伏図の短い線分を含む図を削除して、配列を作り直す
		/// </summary>
		/// <param name="area2D"></param>
		/// <returns></returns>
		static int Draw_DeleteShortYaneLine(XAR2D area2D) {
			int cnt = 0;
			int iConti;
			do {
				iConti = 0;
				// Candidate edges are sloped, run toward +x, and span at most 100 in x.
				for (int i = 0; i < area2D.Num; i++) {
					var j1 = area2D.Next(i);
					var vchk = area2D[j1] - area2D[i];
					if (Math.Abs(vchk.x) < 0.1) {
						continue;
					}
					if (Math.Abs(vchk.y) < 0.1) {
						continue;
					}
					if (Math.Abs(vchk.x) > 100) {
						continue;
					}
					if (vchk.x <= 0) {
						continue;
					}
					int ic = 1;
					if (vchk.y < 0) {
						ic = -1;
					}
					V2D[] xarea = new V2D[3];
					// For a rising edge, the next edge must be non-vertical, rising and heading
					// toward -x, and the previous edge vertical and rising into i. pt is where
					// lines i2–i and j1–j2 meet, and intPP must return 0.
					if (ic > 0) {
						var j2 = area2D.Next(j1);
						if (Math.Abs(area2D[j2].x - area2D[j1].x) < 0.1) {
							continue;
						}
						if (area2D[j2].y < area2D[j1].y) {
							continue;
						}
						if (area2D[j2].x > area2D[j1].x) {
							continue;
						}
						//i←　 i↓
						int i2 = area2D.Prev(i);
						if (Math.Abs(area2D[i2].x - area2D[i].x) > 0.1) {
							continue;
						}
						if (area2D[i2].y > area2D[i].y) {
							continue;
						}
						CG.V2D pt;
						if (intPP(area2D[i], area2D[i2], area2D[j1], area2D[j2], out pt) != 0) {
							continue;
						}
						xarea[0] = area2D[i];
						xarea[1] = area2D[j1];
						xarea[2] = pt;
					} else {
						//j→
						var j2 = area2D.Next(j1);
						if (Math.Abs(area2D[j2].x - area2D[j1].x) > 0.1) {
							continue;
						}
						if (area2D[j2].y > area2D[j1].y) {
							continue;
						}
						//i  ←i
						int i2 = area2D.Prev(i);
						if (Math.Abs(area2D[i2].x - area2D[i].x) < 0.1) {
							continue;
						}
						if (area2D[i2].y < area2D[i].y) {
							continue;
						}
						if (area2D[i2].x < area2D[i].x) {
							continue;
						}
						CG.V2D pt;
						if (intPP(area2D[i], area2D[i2], area2D[j1], area2D[j2], out pt) != 0) {
							continue;
						}
						xarea[0] = area2D[i];
						xarea[1] = area2D[j1];
						xarea[2] = pt;
					}
					// The triangle i, j1, pt is cut away. If one region remains it becomes the
					// outline, cnt counts the removal and the scan restarts; cnt is the number of
					// triangles removed.
					XAL2D SepList1 = new XAL2D(xarea);
					XAL2D SepArea1 = new XAL2D();
					cutAA(area2D, SepList1, SepArea1, false);
					if (SepArea1.Num == 1) {
						area2D.Init(SepArea1.Get(0));
						cnt++;
						iConti = 1;
						break;
					}
				}
			} while (iConti != 0);
			return cnt;
		}
		public static void hat(XV2D ap, XAL2D HList, V2D? pass,
			V2D vDir, double pitch, List<ZPP> xline, int iOpt = 0) {
			int iCount;
			double dd;
			V2D p1;
			var zs = new List<ZTT>(4);
			double dlength_min = 1e20;
			double dlength_max = -dlength_min;
			int iStart;
			// With pass given, the lines sit on multiples of pitch measured from pass. Example:
			// min 250, max 720, pitch 100 gives iStart 2, base 200 and count 5, so lines fall at
			// 300 through 700. A min of -250 gives iStart -3, base -300.
			if (pass != null) {
				p1 = pass ?? new V2D();
				dd = pitch;
				for (int i = 0; i < ap.Count; i++) {
					double d1 = pvpd(p1, vDir, ap[i]);
					dlength_min = Math.Min(dlength_min, d1);
					dlength_max = Math.Max(dlength_max, d1);
				}
				if (dlength_min >= 0) {
					iStart = (int)(dlength_min / dd);
				} else {
					iStart = -(int)(Math.Abs(dlength_min) / dd) - 1;
				}
				p1 = pvd(p1, vDir, iStart * dd);
				iCount = (int)((dlength_max - dlength_min) / dd) + 1;
			} else {
				// Without pass, offsets are measured from the origin, and the span is split into
				// the nearest whole number of intervals. Example: span 1000 with pitch 300 gives 3
				// intervals of 333.3 and 2 lines. Fewer than 2 intervals draws nothing.
				p1 = new V2D();
				for (int i = 0; i < ap.Count; i++) {
					double d1 = pvpd(p1, vDir, ap[i]);
					dlength_min = Math.Min(dlength_min, d1);
					dlength_max = Math.Max(dlength_max, d1);
				}
				//総区間数
				iStart = (int)((dlength_max - dlength_min) / pitch + 0.5);//四捨五入
				if (iStart < 2) {
					return;
				}

				//区間の長さ
				dd = (dlength_max - dlength_min) / iStart;

				//測量線の数
				iCount = iStart - 1;
				p1 = pvd(p1, vDir, dlength_min);
			}
			// Each line w is processed by hidALHole when holes are given, otherwise by hidAL. Each
			// t1–t2 pair in zs becomes a segment appended to xline, which is never cleared here.
			for (int i = 0; i < iCount; i++) {
				ZPV w = new ZPV(pvd(p1, vDir, (i + 1) * dd), vDir);
				if (HList != null) {
					hidALHole(ap, HList, w, zs, iOpt);
				} else {
					hidAL(ap, w, zs, iOpt);
				}
				for (int j = 0; j < zs.Count; j++) {
					ZPP z1 = new ZPP(w.PVT(zs[j].t1), w.PVT(zs[j].t2));
					xline.Add(z1);
				}
			}
		}
		public static void hat(XAR2D area2D, XAL2D HList, V2D pass,
			V2D vDir, double pitch, List<ZPP> xline, int iOpt = 0) {
			// pass always arrives non-null here, so this overload always uses the pitch-grid mode.
			hat(area2D.Ap, HList, pass, vDir, pitch, xline, iOpt);
		}
	}
}
