/*
 * Splits and rejoins attributed line segments inside one rectangular zone at a time. AddLine,
 * AddBoxL and AddZone fill the shared input lists. ExecEnv picks the lines that relate to a chosen
 * zone, merges pieces, codes each line end against the zone, collects and scores the pairwise
 * intersection points, and then decides for each line which parameter ranges between crossings to
 * keep. The kept pieces go to m_xJTemp, ExtendEndCoo lengthens their free ends to the nearest
 * other piece, and the result is appended to m_xJNew; with more than four lines that all pass the
 * homogeneity test, the zone is instead replaced by the bounding rectangle of its intersection
 * points. The working lists are filled by appending, and the lists kept index-parallel to m_xLine
 * are built only after the joins, so ExecEnv's call order must be kept.
 */
using System; using System.Collections.Generic; using System.Linq;using CG; namespace jalronix{
public class JENV
	{	private List<JLIN> m_xJLin;
		/// <summary>
		/// Zones stored with corners normalized by G2.Lminmax; ExecEnv selects one by index.
		/// </summary>
		private List<JZON> m_xJZon;
		/// <summary>
		/// Pieces emitted by AddNewLine during ExecEnv; ExtendEndCoo edits them in place before
		/// they are copied into m_xJNew.
		/// </summary>
		private List<JLIN> m_xJTemp;
		/// <summary>
		/// Result list; receives either the copied pieces of m_xJTemp or the four sides of a
		/// bounding rectangle.
		/// </summary>
		private List<JLIN> m_xJNew;
		/// <summary>
		/// Corners of the zone being processed, set at the start of ExecEnv and read when selecting
		/// the zone's lines.
		/// </summary>
		private V2D m_pmin;
		private V2D m_pmax;
		/// <summary>
		/// Working lines of the current zone; Join3Lines and Join2Lines replace this list with new
		/// ones, so indexes taken before the joins do not carry over.
		/// </summary>
		private List<JLIN> m_xLine = new List<JLIN>();
		/// <summary>
		/// End codes per working line, parallel to m_xLine: 2 when G2.relAPI returns 2 for that
		/// end, 1 when it does not and no other line touches the end, 0 otherwise.
		/// </summary>
		private List<ZII> m_xzii = new List<ZII>();
		/// <summary>
		/// 1 per working line flagged slanted by Set斜め線情報, else 0; parallel to m_xLine.
		/// </summary>
		private List<int> m_xSlant = new List<int>();
		/// <summary>
		/// Intersection points of the working lines, each stored once.
		/// </summary>
		private XV2D m_xp = new XV2D();
		/// <summary>
		/// Code per entry of m_xp: 0 once any pair of lines met there with relLLx result 0,
		/// otherwise 2.
		/// </summary>
		private List<int> m_xIn = new List<int>();
		
		public JENV() 
			{ m_xJLin = new List<JLIN>();
			m_xJZon = new List<JZON>() ;
			m_xJTemp = new List<JLIN>() ;
			m_xJNew = new List<JLIN>() ;
			}
		~JENV(){}
		private void Init(int IniL, int IncL, int IniZ,
							int IncZ)
			{ m_xJLin.Capacity = IniL;
			m_xJZon.Capacity = IniZ;
			m_xJTemp.Capacity = 20;
			m_xJNew.Capacity = IniL;
			}							
		private void AddLine(V2D p1, V2D p2, int iAtr)
			{JLIN za = new JLIN();
			za.iAtr = iAtr;
			za.p1 = p1;
			za.p2 = p2;
			m_xJLin.Add(za);
			}
		/// <summary>
		/// Walks pmin, (pmax.x, pmin.y), pmax, (pmin.x, pmax.y), so each side starts where the
		/// previous one ended and the fourth side closes back on pmin.
		/// </summary>
		private void AddBoxL(V2D p1, V2D p2, int iAtr)
			{V2D pmin;
			V2D pmax;
			G2.Lminmax(p1, p2, out pmin, out pmax);
			AddLine(pmin, G2.xy(pmax.x, pmin.y), iAtr);
			AddLine(G2.xy(pmax.x, pmin.y), pmax, iAtr);
			AddLine(pmax, G2.xy(pmin.x, pmax.y), iAtr);
			AddLine(G2.xy(pmin.x, pmax.y), pmin, iAtr);
			}
		/// <summary>
		/// Inserts rather than appends, so later zones shift up by one and the index later passed
		/// to ExecEnv must be taken after all insertions.
		/// </summary>
		private void AddZone(int iSeq, V2D p1, V2D p2)
			{JZON zaz;
			zaz = new JZON();
			G2.Lminmax(p1, p2, out zaz.pmin, out zaz.pmax);
			m_xJZon.Insert(iSeq, zaz);
			}
		/// <summary>
		/// Requires m_pmin and m_pmax to hold the current zone. Appends every input line that
		/// G2.relBB reports as related (nonzero) to the zone box, and records its index in m_xJLin
		/// in xOrgAdr in the same order.
		/// </summary>
		private void Setゾーンに関連する線分情報(List<int> xOrgAdr)
			{m_xLine.Capacity = m_xJLin.Count;
			for(int L1=0; L1<m_xJLin.Count; ++L1)
				{V2D pmin;
				V2D pmax;
				G2.Lminmax(m_xJLin[L1].p1, m_xJLin[L1].p2, out pmin, out pmax);
				if(G2.relBB(m_pmin, m_pmax, pmin, pmax)!=0)
					{JLIN ll = m_xJLin[L1];
					m_xLine.Add(ll);
					xOrgAdr.Add(L1);
					}
				}
			}	
		/// <summary>
		/// Starts both end codes at 2 and lowers an end to 0 when G2.relAPI against the zone ring
		/// ap returns anything else; the next step raises unlinked 0 ends to 1.
		/// </summary>
		private void Set始点終点がゾーン内に入っているかどうかの情報(
								XAR2D ap)
			{m_xzii.Capacity = m_xLine.Count;
			for(int L1=0; L1<m_xLine.Count; ++L1)
				{ZII zii;
				zii = new ZII();
				zii.i1 = zii.i2 = 2;
				int iQpx;
				int? iQpx1 = null;
				int? iQpx2 = null;
				iQpx = G2.relAPI(
					ap, m_xLine[L1].p1, ref iQpx1, ref iQpx2);
				if(iQpx != 2)
					{zii.i1 = 0;
					}
				iQpx = G2.relAPI(
					ap, m_xLine[L1].p2 , ref iQpx1, ref iQpx2);
				if(iQpx != 2)
					{zii.i2 = 0;
					}
				m_xzii.Add(zii);
				}
			}
		/// <summary>
		/// Turns an end coded 0 into 1 when CheckLink finds no other working line touching it, so
		/// that 1 marks a free end and 0 an end that joins another line.
		/// </summary>
		private void Check始終点情報で単に内部となっているもの()
			{for(int L1=0; L1<m_xLine.Count; ++L1)
				{if(m_xzii[L1].i1==0 && 
					CheckLink(L1, m_xLine[L1].p1) ==0)
					{m_xzii[L1] = new ZII(1, m_xzii[L1].i2);
					}
				if(m_xzii[L1].i2==0 && 
					CheckLink(L1, m_xLine[L1].p2) ==0)
					{m_xzii[L1] = new ZII(m_xzii[L1].i1, 1);
					}
				}
			}
		private void Set斜め線情報()
			{m_xSlant.Capacity = m_xLine.Count;
			for(int L1=0; L1<m_xLine.Count; ++L1)
				{V2D ppv = G2.ppv(m_xLine[L1].p1, m_xLine[L1].p2);
				int iAns = 0;
				if (0.000999999500000375<Math.Abs(ppv.x) && 
					Math.Abs(ppv.x)<0.999999500000375)
					{iAns = 1;
					}
				if (0.000999999500000375<Math.Abs(ppv.y) && 
					Math.Abs(ppv.y)<0.999999500000375)
					{iAns = 1;
					}
				m_xSlant.Add(iAns);
				}
			}
		/// <summary>
		/// Visits every ordered pair of distinct lines, so each pair is intersected twice and the
		/// repeats are merged through G2.dupeIx. Only points for which G2.relAPI against the zone
		/// does not return 2 are kept.
		/// </summary>
		private void 交点配列の算出(XAR2D ap)
			{
			for(int L1=0; L1<m_xLine.Count; ++L1)
				{ZPP z81 = m_xLine[L1];
				
				for(int L2=0; L2<m_xLine.Count; ++L2)
					{if(L2!=L1)
						{V2D?	pX = new V2D?(new V2D());
						int? vai1 = new int?( -1);
						int? vai2 = new int?( -1);
						int iRel;
						iRel = G2.relLLx(z81,
							m_xLine[L2].p1, 
							m_xLine[L2].p2,
							ref pX, ref vai1, ref vai2);
						if(iRel>=0)
							{int? vqpz1=null;
							int? vqpz2=null;
							if(G2.relAPI(ap, pX.Value, 
								ref vqpz1, ref vqpz2)!=2)
								{int ii;
								// When either line is slanted, a crossing within 0.1 of an end
								// coded 0 on either line is dropped, measured along each line with
								// PVPT; for example, on a line of length 10 whose p2 is coded 0, a
								// crossing at 9.95 is skipped.
								if(m_xSlant[L1] + m_xSlant[L2]>0)
									{double px = z81.PVPT(pX.Value);
									if((m_xzii[L1].i1==0 && 
											px<0.1) ||
										m_xzii[L1].i2==0 && 
											px>(z81.Dist-0.1))
										{continue;
										}
									ZPP zz = m_xLine[L2];
									px = zz.PVPT(pX.Value);
									if((m_xzii[L2].i1==0 && 
											px<0.1) ||
										m_xzii[L2].i2==0 && 
											px>(zz.Dist-0.1))
										{continue;
										}
									}
								// A new point is stored with code 0 if relLLx returned 0 and with
								// 2 otherwise. A repeat can only lower an existing code to 0, so
								// the order in which the pairs are visited does not change the
								// final code.
								ii = G2.dupeIx(m_xp, pX.Value, 0);
								if(ii<0)
									{if(iRel!=0)
										{iRel = 2;}
									m_xp.Add(pX.Value);
									m_xIn.Add(iRel);
									}
								else
									{if(iRel==0)
										{m_xIn[ii] = 0;}
									}
								}
							}
						}
					}
				}
			}
		private void 交点の点数付け()
			{
			}
		private void ExecEnv(int iSeq, List<int> xOrgAdr)
			{int[] zTen = new int[2];
			int i1;
			int i2;
			int i;
			V2D[]  zerect = new V2D[2];
			V2D[] pRect = new V2D[4];
			List<double> xt = new List<double>(8);
			List<int> xrc = new List<int>(8);
			List<ZTT> xtt = new List<ZTT>(2);
			// The zone ring runs pmin, (pmax.x, pmin.y), pmax, (pmin.x, pmax.y); every relAPI,
			// relAP and box_SetArea call on ap below uses this ring.
			var zONv = m_xJZon[iSeq];
			m_pmin = zONv.pmin;
			m_pmax = zONv.pmax;
			XAR2D ap = new XAR2D(4);
			ap.Add(m_pmin);
			ap.Add( G2.xy(m_pmax.x, m_pmin.y));
			ap.Add(m_pmax);
			ap.Add( G2.xy(m_pmin.x, m_pmax.y));
			Setゾーンに関連する線分情報(xOrgAdr);

			// Appends the joined segments of each attribute to m_xLine; the original entries stay
			// in the list.
			JoinSameAtrLines(m_xLine);
			
			List<int> pXTen;
			int iRel;
			// A dummy attribute is found only when exactly one attribute occurs on exactly two
			// lines and those two give relLLx result 0. All lines of that attribute are then
			// removed before the joins.
			var kdmyLine = CheckDummyLineAtr(out int kDumAtr);
			if(kdmyLine == 1)
				{DeleteDummyLines(m_xLine, kDumAtr);
				}
			// Both joins may replace m_xLine, so the end codes, slant flags and intersections are
			// computed only after them.
			iRel = Join3Lines(m_xJLin);
			iRel = Join2Lines(ap);
			Set始点終点がゾーン内に入っているかどうかの情報(ap);
			Check始終点情報で単に内部となっているもの();
			Set斜め線情報();
			交点配列の算出(ap);

			// Scores each intersection point over all working lines: +2 where G2.relLP returns 0
			// and +1 where it returns 1 or 2. For example, a point where one line returns 0 and
			// two return 1 scores 4. These scores feed CheckPerfectRect and the endpoint tests
			// below.
			pXTen = new List<int>(20);
			int nT1;
			int nT2;
			for(i1=0; i1<m_xp.Count; ++i1)
				{nT2 = 0;
				for(nT1=0; nT1<m_xLine.Count; ++nT1)
					{iRel = G2.relLP(
							m_xLine[nT1].p1,
							m_xLine[nT1].p2,
							m_xp[i1]);
					if(iRel==0)
						{nT2 = nT2 + 2;
						}
					if(iRel==1 ||
						iRel==2)
						{++nT2;}
					}
				pXTen.Add(nT2);
				}

			XV2D pRecta;
			int iPrc1;

			pRecta = new XV2D(4);
			// iPrc1 gates every later CheckRectangle call; pRecta is meaningful only when it is 1.
			iPrc1 = CheckPerfectRect(
					ap, m_xp,
					pXTen, pRecta);

			// With more than four lines, if every line has both ends coded 0 and none passes the
			// slant bounds, the zone is replaced by the bounding rectangle of all intersection
			// points. ExecEnv then returns without emitting per-line pieces or calling
			// ExtendEndCoo.
			if(m_xLine.Count>4)
				{int iHomogenus;
				int nLoop1;
				iHomogenus = 0;
				for(nLoop1=0; nLoop1<m_xLine.Count; ++nLoop1)
					{if(m_xzii[nLoop1].i1!=0 ||
						m_xzii[nLoop1].i2!=0)
						{iHomogenus = 1;
						break;
						}
					V2D ppv= G2.ppv(m_xLine[nLoop1].p1,
								m_xLine[nLoop1].p2);
					if(0.000999999500000375<Math.Abs(ppv.x) && 
						Math.Abs(ppv.x)<0.999999500000375)
						{iHomogenus= 1;
						}
					if(0.000999999500000375<Math.Abs(ppv.y) && 
						Math.Abs(ppv.y)<0.999999500000375)
						{iHomogenus= 1;
						}
					if(iHomogenus==1)
						{break;
						}
					}
					
				if(iHomogenus== 0)
					{V2D cc0;
					V2D cc1;
					JLIN qq;
					// With no intersection points, the corners stay at these sentinels.
					cc0 = new V2D(1.0e20, 1.0e20);
					cc1 = new V2D(-1.0e20, -1.0e20);
					for(var mLoop1=0; 
						mLoop1<m_xp.Count; ++mLoop1)
						{cc0.x = Math.Min(cc0.x, m_xp[mLoop1].x);
						cc0.y = Math.Min(cc0.y, m_xp[mLoop1].y);
						cc1.x = Math.Max(cc1.x, m_xp[mLoop1].x);
						cc1.y = Math.Max(cc1.y, m_xp[mLoop1].y);
						}
					pRect[0] = cc0;
					pRect[1] = G2.xy(cc1.x, cc0.y);
					pRect[2] = cc1;
					pRect[3] = G2.xy(cc0.x, cc1.y);
					for(var jloop1=0; jloop1<4; ++jloop1)
						{var jloop2 = jloop1+1;
						if(jloop2>=4)
							{jloop2 = 0;
							}
						qq = new JLIN();
						// All four sides take the attribute of the first working line.
						qq.iAtr = m_xLine[0].iAtr;
						qq.p1 = pRect[jloop1];
						qq.p2 = pRect[jloop2];
						m_xJNew.Add(qq);
						}
					return;
					}
				}
			
			int iii, jjj;
			V2D p1, p2;
			int iAt1;
			int nIn1, nIn2;
			ZPP zseg;
			
			// For each working line, the branches below pick which parameter ranges survive and
			// emit each one through AddNewLine. A branch that sets lLast takes over the line, even
			// if it emits nothing; if lLast stays false, the whole segment is kept.
			for(iii=0; iii<m_xLine.Count; ++iii)
				{iAt1 = m_xLine[iii].iAtr;
				
				p1 = m_xLine[iii].p1;
				p2 = m_xLine[iii].p2;
				
				i1 = m_xzii[iii].i1;
				i2 = m_xzii[iii].i2;
				
				var iSlant = m_xSlant[iii];
				zseg = m_xLine[iii];
				xt.Clear();
				xrc.Clear();
				xtt.Clear();


				var siXTen = 0;
				nIn1 = nIn2 = 0;
				// nIn1 and nIn2 are the scores of the intersection points at p1 and p2, or 0 when
				// an end is not one. iXT names the single end that scored exactly 2, if there is
				// one, and is used only when one crossing remains.
				jjj = G2.dupeIx(
						m_xp, p1, 0);
				if(jjj>=0)
					{nIn1 = pXTen[jjj];
					}
				jjj = G2.dupeIx(
						m_xp, p2, 0);
				if(jjj>=0)
					{nIn2 = pXTen[jjj];
					}
				int iXT = -1;
				if(nIn1==2 && nIn2!=2)
					{iXT = 0;
					}
				if(nIn1!=2 && nIn2==2)
					{iXT = 1;
					}

				// Collects the distinct parameters of intersection points lying on the segment
				// within 0.1. A point within 0.1 of an end is dropped unless that end is coded 2.
				// For an end coded 0 the test is one-sided, so any parameter below 0.1 (at p1) or
				// above Dist−0.1 (at p2) is dropped, however far out it lies.
				for(int L2=0; L2<m_xp.Count; ++L2)
					{V2D qq5 = m_xp[L2];
					if(zseg.IsOnEdge(qq5, 0.1, out double dbRate5)==false)
						{continue;
						}
					if(i1!=2 && Math.Abs(dbRate5)<0.1)
						{continue;
						}
					if(i2!=2 &&
						Math.Abs(zseg.Dist-dbRate5)<0.1)
						{continue;
						}
					if(i1==0 && dbRate5<0.1)
						{continue;}
					if(i2==0 && 
						dbRate5>(zseg.Dist-0.1))
						{continue;}
					if(G2.dupe(xt, dbRate5) ==0)
						{xt.Add(dbRate5);}
					}
				if(xt.Count>1)
					{xt.Sort();}
				var lOnEdgePoint = new List<int>(8);
				var liPointIn = new List<int>(8);
				var iKsu = 0;
				V2D ppp;
				// For each kept parameter, records in step with xt: the CheckValidP result in xrc,
				// the m_xIn code of the matching point (2 if there is none) in lOnEdgePoint, and
				// its score (0 if there is none) in liPointIn. iKsu counts the code-0 entries.
				for(var loop5=0; loop5<xt.Count; ++loop5)
					{ppp = zseg.PVT(xt[loop5]);
					var iValid = CheckValidP(m_xzii,
								iii,
								m_xp, ppp);
					xrc.Add(iValid);

					jjj = G2.dupeIx(m_xp, ppp, 0);
					iRel = 2;
					var vTenCK = 0;
					if(jjj>=0)
						{iRel = m_xIn[jjj];
						vTenCK = pXTen[jjj];
						}
					lOnEdgePoint.Add(iRel);
					liPointIn.Add(vTenCK);
					if(iRel==0)
						{++iKsu;
						}
					}

				// With an end not coded 0, siXTen is the number of crossings. With both ends coded 0
				// it stays 0 unless one or two crossings carry code 0 and every collected parameter
				// lies more than 0.1 inside the segment.
				if(i1==0 && i2==0)
					{//1: 第1条件
					if(iKsu==1 || iKsu==2)
						{//2: 第1条件
						if(0.1 <xt[0] &&
							xt[xt.Count-1]<(zseg.Dist-0.1))
							{//3: 第1条件 両 始終端が内部
							// Moves the code-0 entries of xt and lOnEdgePoint to the front in
							// sorted order. xrc and liPointIn do not move and xt keeps its length,
							// so xt[siXTen-1] is the last kept crossing while xt.Last() is still
							// the last collected one.
							var vx = 0;
							for(var loop10=0; loop10<xt.Count; ++loop10)
								{if(lOnEdgePoint[loop10]==0)
									{if(vx!=loop10)
										{xt[vx] = xt[loop10];
										lOnEdgePoint[vx] =
											lOnEdgePoint[loop10];
										}
									++vx;
									}
								}
							siXTen = vx;
							}//End 3: 第1条件 両 始終端が内部
						}//End 2: 第1条件
					}//End 1: 第1条件
				else
					{siXTen = xt.Count;
					}
				
				var lLast = false;
				// With two or more crossings, zerect holds the points at the first and last
				// collected parameters, and i (0 to 2) counts how many of them CheckValidP
				// accepts.
				if(siXTen>1)
					{//第2条件
					zerect[0] = zseg.PVT(xt[0]);
					zerect[1] = zseg.PVT(xt.Last());
					var nIn3 = CheckValidP(m_xzii,
									iii, m_xp,
									zerect[0]);
					var nIn4 = CheckValidP(m_xzii,
									iii,
									m_xp,
									zerect[1]);
					i = nIn3 + nIn4;

					zTen[0] = 0;
					zTen[1] = 0;
					// zTen is filled only when exactly one end is coded 2. CheckDistance asks
					// whether each outer point is the nearest (pattern 0) or farthest (pattern 2)
					// intersection from the coded-2 end of some other line.
					if(i1==2 && i2!=2)
						{//第3条件
						zTen[0] = CheckDistance(
									iii,
									m_xp,
									zerect[0],
									0);
						zTen[1] = CheckDistance(
									iii,
									m_xp,
									zerect[1],
									2);
						}

					if(i2==2 && i1!=2)
						{//第3条件 第2条件
						zTen[0] = CheckDistance(
									iii,
									m_xp,
									zerect[0],
									2);
						zTen[1] = CheckDistance(
									iii,
									m_xp,
									zerect[1],
									0);
						}
					// A slanted line with one end coded 1 and the other coded 2 keeps only the
					// stretch from its coded-2 end to the nearest crossing.
					if(iSlant==1 &&
						(i1 + i2 )==3)
						{//4:斜線一端置 - 第2条件
						if(i1==1)
							{AddNewLine(zseg, iAt1,
								xt[siXTen-1],
								zseg.Dist);
							}
						else
							{AddNewLine(zseg, iAt1,
								0.0, xt[0]);
							}
						lLast = true;
						}
					else if(i1==2 && i2==2 && i==2)
						{//5: 始終点内部の場合、
						// Both ends coded 2 and both outer points accepted: the middle between the
						// first and last crossings is removed.
						AddNewLine(zseg, iAt1,
							0.0, xt[0]);
						AddNewLine(zseg, iAt1,
							xt[siXTen-1],
							zseg.Dist);
						lLast = true;
						}
					else if(i1==2 && i2==2 &&
						i==0)
						{//i==0 - 第2条件
						// Both ends coded 2 and neither outer point accepted: the rectangle
						// intervals are used if CheckRectangle succeeds. Otherwise the middle is
						// removed only when CheckMid2P (its result reusing i1) confirms both
						// points, or Check2EndP and CheckLRLine find lines on both sides, or
						// exactly two crossings both score 3. In every other case the whole line
						// is kept.
						if(CheckRectangle(
								iPrc1, pRecta,
								zseg, xt, lOnEdgePoint, 
								xtt)==1)
							{lLast = true;
							for(var loop10=0; loop10<xtt.Count;
							++loop10)
								{var qq = xtt[loop10];
								AddNewLine(zseg, iAt1,
											qq.t1, qq.t2);
								}
							}
						else
							{i1 = CheckMid2P(iii, m_xp, zerect);
							nIn3 = Check2EndP(m_xLine,
											iii,
											zerect);
							var kklMid2 = 0;
							if(i1==0 && nIn3==1)
								{kklMid2 = CheckLRLine(
											iii,
											zerect);
								}
							if(i1==0 && kklMid2==0 &&
								siXTen==2 &&
								liPointIn[0]==3 &&
								liPointIn[1]==3)
								{kklMid2 = 1;
								}
							if(i1==1 || kklMid2==1)
								{lLast = true;
								AddNewLine(zseg, iAt1,
									0.0, xt[0]);
								AddNewLine(zseg, iAt1,
									xt[siXTen-1],
									zseg.Dist);
								}
							}
						}
					else if(i1==2 && i2==2 && i==1)
						{
						// One outer point accepted: without rectangle intervals, SetKoutenIndex
						// may move an end of the removed middle one crossing inward, where xrc
						// reads 0 then 1 from that side.
						if(CheckRectangle(
								iPrc1, pRecta,
								zseg, xt, lOnEdgePoint,
								xtt)==1)
							{lLast = true;
							for(var loop10=0; 
								loop10<xtt.Count;
								++loop10)
								{var qq = xtt[loop10];
								AddNewLine(zseg, iAt1,
											qq.t1, qq.t2);
								}
							}
						else
							{SetKoutenIndex(xrc,
								out var q1,
								out var q2);
							lLast = true;
							AddNewLine(zseg, iAt1,
								0.0, xt[q1]);
							AddNewLine(zseg, iAt1,
								xt[q2],
								zseg.Dist);
							}
						}
					else
						{//第2条件 -> 第4条件
						// Both ends coded 0: with neither outer point accepted (and CheckLineEnd2P
						// finding lines touching both) or with both accepted, the middle is
						// removed when every crossing lies more than 0.1 inside; otherwise the
						// line is kept whole.
						if(i1==0 && i2==0)
							{//i1==0 && i2==0
							if(i==0 || i==2)
								{//i==0 | i==2
								i1 = 0;
								if(i==0)
									{i1 = CheckLineEnd2P(iii,
											m_xp, zerect);
									}
								if(i1==1 || i==2)
									{//i1==1 | i==2
									if(0.1 <xt[0] 
									&& xt.Last()<(zseg.Dist-0.1))
										{//第5条件 両 始終端が内部
										lLast = true;
										AddNewLine(zseg, iAt1,
													0.0, xt[0]);
										AddNewLine(zseg, iAt1,
													xt[siXTen-1],
													zseg.Dist);
										}
									}//End i1==1 | i==2
								}//End i==0 | i==2
							}//End i1==0 && i2==0
						else if(i1 %2==0 && i2==1)
							{//第4条件
							// p1 coded 0 or 2, p2 free: lLast is set at once, so cases that emit
							// nothing (i==2 with p1 coded 0, or i==1 with only two crossings) drop
							// the line. With i==0 the line is kept from p1 to the last crossing,
							// or to the first crossing when zTen[0] is 1.
							lLast = true;
							if(i==0)
								{var mm = xt[siXTen-1];
								if(zTen[0]==1)
									{mm = xt[0];
									}
								AddNewLine(zseg, iAt1,
											0.0, mm);
								}
							else if(i ==2)
								{if(i1==2)
									{
									AddNewLine(zseg, iAt1,
										0.0, xt[0]);
									}
								}
							else if(i==1 && siXTen>2)
								{//第6条件
								SetKoutenIndex(xrc,
									out int qq1,
									out int qq2);
								AddNewLine(zseg, iAt1,
									0.0, xt[qq1]);
								AddNewLine(zseg, iAt1,
									xt[qq2], xt[siXTen-1]);
								}
							}
						else if(i1==1 && i2==0)
							{//1 & 0
							// p1 free, p2 coded 0: lLast is set first, so unmatched cases drop the
							// line. With i==0 it keeps the first crossing (the last when zTen[1]
							// is 1) to p2. With i==1 it keeps the last crossing to p2 when that
							// point is accepted, plus the first gap when xrc starts 0, 1.
							lLast = true;
							if(i==2)
								{if(i2==2)
									{
									AddNewLine(zseg, iAt1,
										xt[siXTen-1],
										zseg.Dist);
									}
								}
							else if(i==0)
								{var qq= xt[0];
								if(zTen[1]==1)
									{qq = xt[siXTen-1];
									}
								AddNewLine(zseg, iAt1, qq,
									zseg.Dist);
								}
							else if(i==1)
								{if(nIn4==1)
									{AddNewLine(zseg, iAt1,
										xt[siXTen-1],
										zseg.Dist);
									}
								if(siXTen>2 &&
									xrc[0]==0 &&
									xrc[1]==1)
									{var qq = xt[1];
									AddNewLine(zseg, iAt1,
										xt[0],
										qq);
									}
								}
							}//End 1 &&0
						else if(i1==1 && i2==2)
							{//1   2
							// p1 free, p2 coded 2: i==0 works as in the previous case. Otherwise
							// it keeps the last crossing to p2, and with three crossings scoring 3
							// then 4 it also keeps the first gap.
							if(i==0)
								{var qq = xt[0];
								if(zTen[1]==1)
									{qq = xt[siXTen-1];
									}
								lLast = true;
								AddNewLine(zseg, iAt1,
										qq,
										zseg.Dist);
								}
							else
								{//i==1
								lLast = true;
								AddNewLine(zseg, iAt1, 
										xt[siXTen-1],
										zseg.Dist);
								if(siXTen==3 &&
									liPointIn[0]==3 &&
									liPointIn[1]==4)
									{AddNewLine(zseg, iAt1,
										xt[0],
										xt[1]);
									}
								}
							}//End 1 & 2
						else if(i1==1 && i2==1)
							{//both 1
							// Both ends free: only the span between the outer crossings is kept,
							// and only when both lie more than 0.1 inside; otherwise the whole
							// line is kept.
							if(xt[0]>0.1 &&
								xt[siXTen-1]<(zseg.Dist-0.1))
								{lLast = true;
								AddNewLine(zseg, iAt1,
										xt[0],
										xt[siXTen-1]);
								}
							}//End 1 & 1
						else if(i1==2 && i2==0)
							{//2 & 0
							// p1 coded 2, p2 coded 0: with i==2 it keeps p1 to the first crossing.
							// With i==0 and no rectangle intervals it does the same only when
							// zTen[1] is 0, and otherwise keeps the whole line.
							if(i==2)
								{lLast = true;
								AddNewLine(zseg, iAt1,
											0.0, xt[0]);
								}
							else if(i==1)
								{if(CheckRectangle(
										iPrc1, 
										pRecta,
										zseg, xt,
										lOnEdgePoint,
										xtt)==1)
									{lLast = true;
									for(var loop10=0;
										loop10<xtt.Count; 
										++loop10)
										{var qq = xtt[loop10];
										AddNewLine(zseg, iAt1,
											qq.t1, qq.t2);
										}
									}
								else
									{if(nIn4==1)
										{lLast = true;
										// Since i==1, exactly one of nIn3 and nIn4 is 1. The score
										// at p2 then chooses: 3 keeps p1 to the first crossing, 4
										// keeps both outer pieces, and other scores keep a single
										// end piece.
										if(nIn2==3)
											{AddNewLine(zseg, iAt1,
											0.0, xt[0]);
											}
										else
											{AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
											}
										}
									if(nIn3==1)
										{var pkKouten = 0;
										if(nIn2==4)
											{pkKouten = 1;
											}
										if(pkKouten==1)
											{lLast = true;
											AddNewLine(zseg, iAt1,
											0.0,	xt[0]);
											AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
											}
										else
											{lLast = true;
											AddNewLine(zseg, iAt1,
											0.0,	xt[0]);
											}
										}
									}
								}
							else
								{//i==0
								if(CheckRectangle(
										iPrc1, 
										pRecta,
										zseg, xt,
										lOnEdgePoint,
										xtt)==1)
									{lLast = true;
									for(var loop10=0; 
										loop10<xtt.Count;
										++loop10)
										{var qq = xtt[loop10];
										AddNewLine(zseg, iAt1,
												qq.t1, qq.t2);
										}
									}
								else if(zTen[1]==0)
									{lLast = true;
									AddNewLine(zseg, iAt1,
										0.0,
										xt[0]);
									}
								}
							}
						else if(i1==0 && i2==2)
							{if(i==2)
								{lLast = true;
								// Mirror of the previous case with p2 coded 2 and p1 coded 0; the
								// score at p1 (nIn1) makes the choice.
								AddNewLine(zseg, iAt1,
										xt[siXTen-1],
										zseg.Dist);
								}
							else if(i==1)
								{if(CheckRectangle(
										iPrc1, pRecta,
										zseg, xt, lOnEdgePoint,
										xtt)==1)
									{lLast = true;
									for(var loop10=0; 
									loop10<xtt.Count;
									++loop10)
										{var qq = xtt[loop10];
										AddNewLine(zseg, iAt1,
												qq.t1, qq.t2);
										}
									}
								else
									{if(nIn3==1)
										{lLast = true;
										if(nIn1==3)
											{AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
											}
										else
											{AddNewLine(zseg, iAt1,
											0.0,
											xt[0]);
											}
										}
									if(nIn4==1)
										{var pkKouten = 0;
										if(nIn1==4)
											{pkKouten = 1;
											}
										if(pkKouten==1)
											{lLast = true;
											AddNewLine(zseg, iAt1,
											0.0,	xt[0]);
											AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
											}
										else
											{lLast = true;
											AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
											}
										}
									}
								}
							else
								{//i==0
								if(CheckRectangle(
										iPrc1, 
										pRecta,
										zseg, xt, lOnEdgePoint,
										xtt)==1)
									{lLast = true;
									for(var loop10=0; loop10<xtt.Count;
									++loop10)
										{var qq = xtt[loop10];
										AddNewLine(zseg, iAt1,
												qq.t1, qq.t2);
										}
									}
								else
									{if(zTen[0]==0)
										{lLast = true;
										AddNewLine(zseg, iAt1,
											xt[siXTen-1],
											zseg.Dist);
										}
									else
										{//zTen[0]!=0
									// With zTen[0] set, the line is kept from the first crossing
									// to p2. Two crossings with one code-0 entry and scores 3,3 or
									// 2,3, or with two code-0 entries, scores 3,3 and zTen[0] 1,
									// clear kkj, and the line is then kept whole.
									var kkj = 1;
									if(siXTen==2 &&
										iKsu ==1)
										{//2 & 1
										if(liPointIn[0]==3 &&
											liPointIn[1]==3 )
											{kkj = 0;
											}
										if(liPointIn[0]==2 &&
											liPointIn[1]==3 )
											{kkj = 0;
											}
										}
									if(siXTen==2 && iKsu==2 &&
										liPointIn[0]==3 &&
										liPointIn[1]==3 &&
										zTen[0]==1	)
										{kkj = 0;
										}
									if(kkj==1)
										{lLast = true;
										AddNewLine(zseg, iAt1,
											xt[0],
											zseg.Dist);
										}
									}
									}
								}
							}// End 0 & 2
						}
					}
				else if(siXTen==1)
					{if(i1==0 && i2==0)
						{if(iKsu==1 && iXT>=0)
							{lLast = true;
							// One crossing, both ends 0: it keeps the part between the crossing
							// and the end that alone scored 2. Lines coded 2,1 or 1,2 keep the
							// stretch from the coded-2 end to the crossing; any other combination
							// keeps the whole line.
							if(iXT==0)
								{AddNewLine(zseg, iAt1, 0.0,
													xt[0]);
								}
							else
								{AddNewLine(zseg, iAt1, 
										xt[0],
										zseg.Dist);
								}
							}
						}
					else if(i1==2 && i2==1)
						{lLast = true;
						AddNewLine(zseg, iAt1,
										0.0,
										xt[0]);
						}
					else if(i1==1 && i2==2)
						{lLast = true;
						AddNewLine(zseg, iAt1,
										xt[0],
										zseg.Dist);
						}
					}
				else if(siXTen==0)
					{if(m_xLine.Count==2 && iii==0)
						{iRel = Check2Line(xt);
						// No crossings: only the first of exactly two lines can change, stretched
						// by Check2Line to cover the other; every other line is kept whole.
						if(iRel==1)
							{lLast = true;
							AddNewLine(zseg, iAt1,
										xt[0],
										xt[1]);
							}
						}
					}
				if(lLast==false)
					{AddNewLine(zseg, iAt1,
									0.0,
									zseg.Dist);
					}
				}
			
			// Snapshot of the piece references taken before extension; ExtendEndCoo receives xNew
			// and xEnd as its own xOld and xNew.
			var xOld = new List<JLIN>(8);
			var xNew = new List<JLIN>(4);
			var xEnd = new List<JLIN>(4);
			int nChg;
			for(int loop10=0; loop10<m_xJTemp.Count; ++loop10)
				{var mx = m_xJTemp[loop10];
				xOld.Add(mx);
				}
			i = ExtendEndCoo(xNew, xEnd, out nChg);

			for(int loop10=0; loop10<m_xJTemp.Count; ++loop10)
				{var mx = m_xJTemp[loop10];
				m_xJNew.Add(mx);
				}
			return;
			}
		/// <summary>
		/// Returns 1 as soon as another working line gives G2.relLP ≥ 0 for p, else 0; the line at
		/// ix itself never counts.
		/// </summary>
		private int CheckLink(int ix, V2D p)
			{for(int L1=0; L1<m_xLine.Count; ++L1)
				{var rv = G2.relLP(
					(ZPP) m_xLine[L1], p);
				if(L1!=ix &&
					rv>=0)
					{return 1;}
				}
			return 0;
			}
		/// <summary>
		/// Looks at the other lines that have exactly one end coded 2, oriented from that end
		/// toward the other. For each such line that p lies within 0.1 of, it projects the
		/// intersection points near the line and finds where p falls in their sorted order. The
		/// result is 1 when p comes first (iPat 0) or last (iPat 2) for any such line, and 0
		/// otherwise.
		/// </summary>
		private int CheckDistance(
				int ix, XV2D xp, V2D p,
				int iPat)
			{List<double> xAG = new List<double>(4);
			V2D p1;
			V2D p2;
			for(int loop1=0; loop1<m_xLine.Count; ++loop1)
				{if(loop1==ix)
					{continue;}
				int i1 = m_xzii[loop1].i1;
				int i2 = m_xzii[loop1].i2;
				int iKen = 0;
				p1 = m_xLine[loop1].p1;
				p2 = m_xLine[loop1].p2;
				if(i1==2 && i2!=2)
					{iKen = 1;
					p1 = m_xLine[loop1].p1;
					p2 = m_xLine[loop1].p2;
					}
				if(i1!=2 && i2==2)
					{iKen = 1;
					p1 = m_xLine[loop1].p2;
					p2 = m_xLine[loop1].p1;
					}
				if(iKen==0)
					{continue;
					}
				V2D ppv = G2.ppv(p1, p2);
				G2.pvp(p1, ppv, p, out var xa6, out var ya6);
				if( 0.1 <Math.Abs(ya6))
					{continue;
					}
				var xst = xa6;
				int iBu;
				for(int L2=0; L2<xp.Count; ++L2)
					{G2.pvp(p1, ppv, xp[L2], out var xa7, out var ya7);
					if( 0.1 <Math.Abs(ya7))
						{continue;
						}
					xAG.Add(xa7);
					}
				// Fewer than two candidates cannot rank p, so that line is skipped.
				if(xAG.Count < 2)
					{continue;
					}
				xAG.Sort();
				// For example, with sorted parameters [-1, 3, 7] and p at 3, the index is 1, which
				// matches neither pattern, so the next line is tried.
				iBu = G2.dupeIx(xAG, xst);
				if(iPat==0 && iBu==0)
					{return 1;
					}
				if(iPat==2 && iBu==(xAG.Count-1))
					{return 1;
					}
				}
			return 0;
			}
		/// <summary>
		///  入力された線分のうち、
		///		端点が一致した同一属性の線分が存在する場合、
		///		連結して無くす。
		/// </summary>
		/// 戻り値:成功!=0/変更無し=0
		private int Join3Lines(List<JLIN> xJLin)
			{var rv = 0;
			// Repeats until a pass makes no merge; each merge removes three lines and adds one, so
			// the loop ends.
			int iLoop;
			do
				{iLoop = 0;
				for(int L1=0; L1<m_xLine.Count; ++L1)
					{
					int iAtr = m_xLine[L1].iAtr;
					ZPP z1 = m_xLine[L1];
					int j1 = -1;
					int j2 = -1;
					double xt1 = 0.0;
					double xt2 = 0.0;
					for(int L2=0; L2<m_xLine.Count; ++L2)
						{if(L2==L1)
							{continue;
							}
						if(m_xLine[L2].iAtr == iAtr)
							{continue;
							}
						var zn = m_xLine[L2];
						// Only lines of a different attribute whose both ends lie within 0.1 of
						// z1's carrier are considered; their two parameters on z1 are ordered so
						// that xt6 ≤ xt7.
						z1.PVP(zn.p1, out var xt6, out var yt6);
						if( 0.1 <Math.Abs(yt6) )
							{continue;
							}
						z1.PVP(zn.p2, out var xt7, out yt6);
						if( 0.1 <Math.Abs(yt6) )
							{continue;
							}
						if(xt6>xt7)
							{G2.swap(ref xt6, ref xt7);}
						// iXT 0 means the candidate ends at z1's p1 and lies before it; iXT 1
						// means it starts at z1's p2 and lies beyond it. A later candidate
						// overwrites an earlier one on the same side.
						int iXT = -1;
						if( Math.Abs(xt7)<0.1)
							{iXT = 0;
							}
						if( Math.Abs(xt6-z1.Dist) 
							<0.1)
							{iXT = 1;
							}
						if(iXT>=0)
							{if(iXT==0)
								{j1 = L2;
								xt1 = xt6;
								}
							else
								{j2 = L2;
								xt2 = xt7;
								}
							}
						}
					// For example, with z1 of attribute B from 0 to 10, j1 of attribute A spanning
					// −5..0 and j2 of attribute A spanning 10..14, all three are replaced by one A
					// line from −5 to 14 along z1.
					if(j1>=0 && j2>=0 && 
						m_xLine[j1].iAtr==m_xLine[j2].iAtr)
						{JLIN ng = new JLIN();
						ng.p1 = z1.PVT(xt1);
						ng.p2 = z1.PVT(xt2);
						ng.iAtr = m_xLine[j1].iAtr;
						List<JLIN> new1 = 
							new List<JLIN>(
								m_xLine.Count);
						for(int L2=0; L2<m_xLine.Count; ++L2)
							{if(L2==L1 || L2==j1 || L2==j2)
								{continue;
								}
							new1.Add(m_xLine[L2]);
							}
						new1.Add(ng);
						rv = 1;
						m_xLine = new1;
						iLoop = 1;
						break;
						}
					}
				
				} while(iLoop!=0);
			return rv;
			}
		private int Join2Lines(XAR2D apZone)
			{int iRV = 0;
			int iLoop;
			// Repeats until a pass makes no merge; each merge replaces two lines with one.
			// Candidates must have both ends on z1 within 0.1 according to IsOnEdge, and touch
			// z1's p1 (j1) or its p2 (j2).
			G2.box_SetArea(apZone);
			do
				{iLoop = 0;
				for(int L1=0; L1<m_xLine.Count; ++L1)
					{
					int iAtr = m_xLine[L1].iAtr;
					ZPP z1 = m_xLine[L1];
					int j1 = -1;
					int j2 = -1;
					double xt1 = 0.0;
					double xt2 = 0.0;
					for(int L2=0; L2<m_xLine.Count; ++L2)
						{if(L2==L1)
							{continue;
							}
						if(m_xLine[L2].iAtr == iAtr)
							{continue;
							}
						var vn = m_xLine[L2];
						if(z1.IsOnEdge(vn.p1, 0.1, 
							out double t1) == false)
							{continue;}
						if(z1.IsOnEdge(vn.p2, 0.1, 
							out double t2) == false)
							{continue;}
						if(t1>t2)
							{G2.swap(ref t1, ref t2);}
						int iXT = -1;
						if( Math.Abs(t2)<0.1)
							{iXT = 0;
							}
						if( Math.Abs(t1-z1.Dist) 
							<0.1)
							{iXT = 1;
							}
						if(iXT>=0)
							{if(iXT==0)
								{j1 = L2;
								xt1 = t1;
								}
							else
								{j2 = L2;
								xt2 = t2;
								}
							}
						}
					// Runs only when exactly one side has a candidate, because the inner blocks
					// need j1 or j2. The two blocks therefore exclude each other.
					if(j1<0 || j2<0)
						{int acl = -1;
						if(j1>=0)
							{int? kbp = null;
							int? kpp = null;
							var r1 = G2.relAPI(
								apZone, z1.p2,
								ref kbp, ref kpp);
							var r2 = G2.relAPI(
								apZone, z1.PVT(xt1),
								ref kbp, ref kpp);
							// When G2.relAPI returns 2 for both z1.p2 and the far end of j1, the
							// merged line takes the attribute of the nearest parallel overlapping
							// line. Otherwise it takes j1's attribute, or z1's own when only z1.p2
							// returned 2.
							if(r1==2 && r2==2)
								{acl =SearchPararellLineAtr(
									new ZPP(z1.PVT(xt1),
												z1.p2),
									m_xLine, L1, j1);
								}
							else
								{acl = m_xLine[j1].iAtr;
								if(r1==2)
									{acl = iAtr;
									}
								}
							// If no parallel line was found, j1's attribute is used only when
							// another line of that attribute touches z1.p2; otherwise z1 and j1
							// stay as they are.
							if(acl<0)
								{int loop= 0;
								for(int j3=0; j3<m_xLine.Count; 
									++j3)
									{if(j3==L1 || j3==j1)
										{continue;
										}
									if(m_xLine[j3].iAtr != 
										m_xLine[j1].iAtr)
										{continue;
										}
									if(G2.relLP(
											(ZPP)m_xLine[j3],
											z1.p2)>=1)
										{loop = 1;
										break;
										}
									}
								if(loop==1)
									{acl =m_xLine[j1].iAtr; 
									}
								}
							if(acl>=0)
								{JLIN lb;
								lb = new JLIN(acl, 
										z1.PVT(xt1),
										z1.p2);
								List<JLIN> new1 = 
									new List<JLIN>(
										m_xLine.Count);
								for(int L2=0; L2<m_xLine.Count; 
									++L2)
									{if(L2==L1 || L2==j1)
										{continue;
										}
									new1.Add(m_xLine[L2]);
									}
								new1.Add(lb);
								m_xLine = new1;
								iLoop = 1;
								iRV = 1;
								break;
								}
							}
							
						if(j2>=0)
							{int?	pbp = null;
							int?	ppp = null;
							// Mirror of the j1 case for a candidate beyond p2, using G2.relAP
							// instead of G2.relAPI.
							var r3 = G2.relAP(
								apZone, z1.p1,
								ref pbp, ref ppp);
							var r4 = G2.relAP(
								apZone, z1.PVT(xt2),
								ref pbp, ref ppp);

							if(r3==2 && r4==2)
								{acl = SearchPararellLineAtr(
									new ZPP(z1.p1, z1.PVT(xt2)),
									m_xLine, L1, j2);
								}
							else
								{acl = m_xLine[j2].iAtr;
								if(r3==2)
									{acl = iAtr;
									}
								}
							if(acl<0)
								{int loop= 0;
								for(int j3=0; j3<m_xLine.Count; ++j3)
									{if(j3==L1 || j3==j2)
										{continue;
										}
									if(m_xLine[j3].iAtr != 
										m_xLine[j2].iAtr)
										{continue;
										}
									if(G2.relLP(
											m_xLine[j3].p1,
											m_xLine[j3].p2,
											z1.p1)>=1)
										{loop = 1;
										break;
										}
									}
								if(loop==1)
									{acl =m_xLine[j2].iAtr; 
									}
								}
							if(acl>=0)
								{List<JLIN> new1 =
									new List<JLIN>(
										m_xLine.Count);
								for(int L2=0; L2<m_xLine.Count;
									++L2)
									{if(L2==L1 || L2==j2)
										{continue;
										}
									new1.Add(m_xLine[L2]);
									}
								JLIN lf;
								lf = new JLIN(acl, 
										z1.p1,
										z1.PVT(xt2));
								new1.Add(lf);
								m_xLine = new1;
								iLoop = 1;
								iRV = 1;
								break;
								}
							}
						}
					}
				}while(iLoop!=0);
			return iRV;
			}
		private static void DeleteDummyLines(
							List<JLIN> xLine,
							int kDumAtr)
			{//Exprssion Lambda
			xLine.RemoveAll(l=>l.iAtr==kDumAtr);
			}
		/// <summary>
		/// Returns 1 and sets kDumAtr only when at least two attributes occur, exactly one of them
		/// occurs on exactly two lines, and G2.relLLx returns 0 for that pair. The early exits
		/// leave kDumAtr at −999, the final one at 0.
		/// </summary>
		private int CheckDummyLineAtr(out int kDumAtr)
			{kDumAtr = -999;
			int i2c;
			List<int> xf21 = 
				new List<int>(m_xLine.Count);
			for(int L7=0; L7<m_xLine.Count; ++L7)
				{if(G2.dupe(xf21, m_xLine[L7].iAtr)==0)
					{xf21.Add(m_xLine[L7].iAtr);
					}
				}
			if(xf21.Count<2)
				{return 0;}
			
			int[] xf22 = new int[xf21.Count];
			System.Array.Clear(xf22, 0, xf22.Length);
			for(int L7=0; L7<m_xLine.Count; ++L7)
				{i2c = G2.dupeIx(xf21, m_xLine[L7].iAtr);
				++xf22[i2c];
				}
			i2c = 0;
			int kDmyIx = -1;
			// For example, attributes [A,A,B,C,C] give two attributes with count 2, so 0 is
			// returned; [A,A,B,B,B] singles out A.
			for(int L7=0; L7<xf21.Count; ++L7)
				{if(xf22[L7]==2)
				{++i2c;
				kDmyIx = xf21[L7];
				}
				}
			if(i2c!=1)
				{return 0;}

			i2c = 0;
			V2D pp1tr = new V2D();
			V2D pp2tr = new V2D();
			V2D pp2ni = new V2D();
			V2D pp3ni = new V2D();
			for(int L7=0; L7<m_xLine.Count; ++L7)
				{if(m_xLine[L7].iAtr == kDmyIx)
					{if(i2c==0)
						{pp1tr = m_xLine[L7].p1;
						pp2tr = m_xLine[L7].p2;
						}
					else
						{pp2ni = m_xLine[L7].p1;
						pp3ni = m_xLine[L7].p2;
						break;
						}
					++i2c;
					}
				}
			V2D? zii1 = new V2D?();
			int? iRel2 = new int?();
			int? i3h = new int?();
			if(G2.relLLx(pp1tr, pp2tr, 
				pp2ni, pp3ni,
				ref zii1, ref iRel2, ref i3h)==0)
				{kDumAtr = kDmyIx;
				return 1;
				}
			kDumAtr = 0;
			return 0;
			}
		/// <summary>
		/// Groups the lines by attribute, joins each group with G2.Ljoin, and collects the joined
		/// segments; they are appended only after all groups are processed, so the loop never sees
		/// its own output.
		/// </summary>
		private static void JoinSameAtrLines(List<JLIN> xLine)
			{List<int> xItr = 
					new List<int>(xLine.Count);
			for(int i=0; i<xLine.Count; ++i)
				{var ia = xLine[i].iAtr;
				if(G2.dupe(xItr, ia) == 0)
					{xItr.Add(ia);}
				}
			List<ZPP> xz = 
				new List<ZPP>(xLine.Count);
			List<JLIN> xln = 
				new List<JLIN>(xLine.Count);
			for(int L1=0; L1<xItr.Count; ++L1)
				{var ix = xItr[L1];
				xz.Clear();
				for(int L2=0; L2<xLine.Count; ++L2)
					{if(xLine[L2].iAtr==ix)
						{var z = new ZPP(
										xLine[L2].p1,
										xLine[L2].p2);
						xz.Add(z);
						}
					}
				G2.Ljoin(xz, 0);

				for(int L2=0; L2<xz.Count; ++L2)
					{var vl = new JLIN();
					vl.iAtr = ix;
					vl.p1 = xz[L2].p1;
					vl.p2 = xz[L2].p2;
					xln.Add(vl);
					}
				}
			for(int L1=0; L1<xln.Count; ++L1)
				{xLine.Add(xln[L1]);
				}
			}
		//追加線と従点の判定
		private int CheckValidP( 
				List<ZII> xzii,
				int ix, XV2D xp, V2D p)
			{var rv = 0;
			// For each other line that p lies within 0.1 of, it sorts the parameters of the
			// intersection points on that line (ends included within 0.1) and finds p's position.
			// The result is 1 when p is the first and that line's p1 is coded 0 or 2, or the last
			// and its p2 is coded 0 or 2; otherwise 0.
			List<double> xAG = new List<double>(8);
			for(int L1=0; L1<m_xLine.Count; ++L1)
				{if(L1==ix)
					{continue;
					}
				ZPP zzz = new ZPP(
								m_xLine[L1].p1,
								m_xLine[L1].p2);
				V2D pv = zzz.PVP(p);
				if(0.1<Math.Abs(pv.y))
					{continue;
					}
				var xPPP = pv.x;
				for(int L2=0; L2<xp.Count; ++L2)
					{var pv2 = zzz.PVP(xp[L2]);
					if(0.1<Math.Abs(pv2.y))
						{continue;
						}
					if(zzz.交点が境界点も含めて外部に存在する(
							pv2.x, 0.1))
						{continue;
						}
					xAG.Add(pv2.x);
					}
				if(xAG.Count<1)
					{continue;
					}
				if(xAG.Count>1)
					{xAG.Sort();
					}
				var iBu = -1;
				for(int L2=0; L2<xAG.Count; ++L2)
					{if(Math.Abs(xAG[L2]-xPPP)<0.1)
						{iBu = L2;
						break;
						}
					}
				if(iBu==0 && 
					(xzii[L1].i1==0 || xzii[L1].i1==2))
					{return 1;}
				if(iBu==(xAG.Count-1) && 
					(xzii[L1].i2==0 || xzii[L1].i2==2))
					{return 1;}
				}
			return rv;
			}

 		//Case PerfectRect
		private static int CheckPerfectRect(
							XAR2D apZone,
							XV2D xp,
							List<int> xTen,
							XV2D apRect)
			{V2D q1min;
			// Returns 1 only when: at least five points score 2 or more; their bounding box is at
			// least 0.1 wide and high; G2.relAP returns 0 for each corner against the zone; each
			// side carries at least two such points within 0.1 and inside its ends; and G2.relAP
			// against the rectangle returns nonzero for every such point.
			q1min.x = q1min.y = 1.0e20;
			V2D q1max;
			q1max.x = q1max.y = -(1.0e20);
			var rv = 0;
			for(int L1=0; L1<xp.Count; ++L1)
				{if(xTen[L1]<2)
					{continue;
					}
				q1min.x = Math.Min(q1min.x, xp[L1].x);
				q1min.y = Math.Min(q1min.y, xp[L1].y);
				q1max.x = Math.Max(q1max.x, xp[L1].x);
				q1max.y = Math.Max(q1max.y, xp[L1].y);
				++rv;
				}
			if(rv<5)
				{return 0;
				}
			if(Math.Abs(q1max.x-q1min.x)<0.1 || 
				Math.Abs(q1max.y-q1min.y)<0.1)
				{return 0;
				}
			// apRect is written before the corner test, so it can hold corners even when 0 is
			// returned.
			apRect[0] = q1min;
			apRect[1] = G2.xy(q1max.x, q1min.y);
			apRect[2] = q1max;
			apRect[3] = G2.xy(q1min.x, q1max.y);
			var loop1=0;
			for(loop1=0; loop1<4; ++loop1)
				{int? vjq1 = null;
				int? vjq2 = null;
				if(G2.relAP(apZone, apRect[loop1],
						ref vjq1, ref vjq2)!=0)
					{return 0;
					}
				}
			for(loop1=0; loop1<4; ++loop1)
				{var jj = loop1+1;
				if(jj>=4)
					{jj = 0;
					}
				ZPP zzi = new ZPP(apRect[loop1],
									apRect[jj]);
				rv = 0;
				for(jj=0; jj<xp.Count; ++jj)
					{if(xTen[jj]<2)
						{continue;
						}
					V2D pvs = zzi.PVP(xp[jj]);
					if(0.1 <Math.Abs(pvs.y))
						{continue;
						}
					if(zzi.交点が有限直線外部に存在する(pvs.x))
						{continue;
						}
					++rv;
					}
				if(rv<2)
					{return 0;
					}
				}
			for(loop1=0; loop1<xp.Count; ++loop1)
				{if(xTen[loop1]<2)
					{continue;
					}
				int? vlk1=null;
				int? vlk2=null;
				if(G2.relAP(apRect, xp[loop1],
						ref vlk1, ref vlk2)==0)
					{return 0;
					}
				}
			return 1;
			}
		//Subr:矩形線上の追加紐の余分な線の除去
		private static int CheckRectangle(
					int kRect,
					XV2D apRect,
					ZPP seg, List<double> xt,
					List<int> xtIn,
					List<ZTT> xtt)
			{if(kRect==0)
				{return 0;}
			// Returns 0 when no rectangle was found. Only crossings whose m_xIn code is not 2 and
			// that G2.seqAP places on the rectangle are kept; they are flagged in xt3 when seqAP
			// reports a corner index of 0 or more.
			G2.box_SetArea(apRect);
			int nTnSum = 0;
			int v1 = 0;
			List<double> xt2 = new List<double>(xt.Count);
			List<int> xt3 = new List<int>(xt.Count);
			for(int L1=0; L1<xt.Count; ++L1)
				{if(xtIn[L1]==2)
					{continue;
					}
				int? pX0cn = new int?(-1);
				int? null1 = null;
				if(G2.seqAP(apRect, 
					seg.PVT(xt[L1]),
					ref pX0cn, 
					ref null1)!=1)
					{continue;}
				var iosb = 0;
				if(pX0cn>=0)
					{iosb = 1;
					}
				xt2.Add(xt[L1]);
				xt3.Add(iosb);
				++nTnSum;
				if(iosb==1)
					{++v1;
					}
				}
			// At least two usable crossings are needed to form an interval.
			if(nTnSum<2)
				{return 0;
				}
			// Two crossings, one flagged. If the unflagged one comes first and lies nearer p1 than
			// the gap by more than 0.1, the pair becomes [0, t1]; for example, t1=2 and t2=7 give
			// kl=5, and since 2<4.9 the pair becomes [0,2]. The mirrored test measures from t2 to
			// Dist.
			if(nTnSum==2 && v1==1)
				{double t1 = xt2[0];
				double t2 = xt2[1];
				double kl = t2-t1;
				if(xt3[0]==0)
					{if(t1<(kl-0.1))
						{xt2[0] = 0.0;
						xt2[1] = t1;
						}
					}
				else
					{if((seg.Dist-t2) <(kl-0.1))
						{xt2[0] = t2;
						xt2[1] = seg.Dist;
						}
					}
				}
			// Two flagged crossings return the whole segment as one interval without calling
			// G2.hidtt.
			if(nTnSum==2 && v1==2)
				{var qq = new ZTT(0.0, seg.Dist);
				xtt.Add(qq);
				return 1;
				}
			// Three crossings, two flagged: the clearly shorter neighbouring gap is kept; for
			// example, t=[2,3,9] gives 1<5.9, so the pair becomes [2,3].
			if(nTnSum==3 && v1==2)
				{double t1 = xt2[0];
				double t2 = xt2[1];
				double t3 = xt2[2];
				if( (t2-t1)<(t3-t2-0.1))
					{xt2[0] = t1;
					xt2[1] = t2;
					nTnSum = 2;
					}
				else
					{if((t3-t2)<(t2-t1-0.1))
					{xt2[0] = t2;
					xt2[1] = t3;
					nTnSum = 2;
					}
					}
				}
			// An odd count keeps only the unflagged entries, and there must be an even number of
			// at least two; for example, five entries with one flagged keep four, which pair into
			// two intervals.
			if(nTnSum % 2 != 0)
				{if((nTnSum-v1)<2)
					{return 0;
					}
				if(((nTnSum-v1) %2) != 0)
					{return 0;
					}
				v1 = 0;
				for(int L1=0; L1<nTnSum; ++L1)
					{if(xt3[L1] !=1)
						{if(v1 != L1)
							{xt2[v1] = xt2[L1];
							}
						++v1;
						}
					}
				nTnSum = v1;
				}
			// Consecutive entries pair into intervals, which G2.hidtt processes against the range
			// 0..Dist to fill xtt for the caller to emit.
			List<ZTT> xAns = new List<ZTT>(2);
			for(int L1=0; L1<(nTnSum/2); ++L1)
				{var qq = new ZTT(xt2[L1*2], xt2[L1*2+1]);
				xAns.Add(qq);
				}
			G2.hidtt(0.0, seg.Dist, xAns, xtt);
			return 1;
			}
		//Mid2Editor
		private int CheckMid2P(int ix, XV2D xp,
				V2D[] pp)
			{int i1;
			// Succeeds only if each of the two points lies within 0.1 of the carrier of some other
			// line that has a free end. The point must also sit on that carrier's extension beyond
			// p1 or p2, strictly between that end and the outermost intersection point there.
			double t1;
			double t2;
			double t3;
			V2D pv2;
			List<double> xt = new List<double>(4);
			for(int L1=0; L1<2; ++L1)
				{pv2 = pp[L1];
				int iRv = 0;
				for(int L2=0; L2<m_xLine.Count; ++L2)
					{if(L2==ix)
						{continue;
						}
					if(m_xzii[L2].i1!=1 &&
						m_xzii[L2].i2!=1)
						{continue;
						}
					var zzz = m_xLine[L2];
					V2D pv3 = zzz.PVP(pv2);
					if(0.1<Math.Abs(pv3.y))
						{continue;
						}
					t1 = pv3.x;
					for(i1=0; i1<xp.Count; ++i1)
						{pv3 = zzz.PVP(xp[i1]);
						if(0.1<Math.Abs(pv3.y))
							{continue;}
						if(Math.Abs(t1-pv3.x) <0.1)
							{continue;}
						xt.Add(pv3.x);
						}
					if(xt.Count ==0)
						{continue;}
					if(xt.Count > 1)
						{xt.Sort();}
					if(xt[0]<-0.1)
						{t2 = xt[0];
						t3 = 0.0;
						if(t1 >(t2+0.1) && t1<(t3-0.1))
							{iRv = 1;
							break;}
						}
					if(xt.Last() > 
							(zzz.Dist+0.1))
						{t2 = zzz.Dist;
						t3 = xt.Last();
						if(t1 > (t2+0.1) && t1<(t3-0.1))
							{iRv = 1;
							break;}
						}
					}
				if(iRv==0)
					{return 0;
					}
				}
			return 1;
			}
		/// <summary>
		/// Returns 1 only when each of the two points is touched (G2.relLP ≥ 1) by some line other
		/// than ix.
		/// </summary>
		private static int Check2EndP(
					List<JLIN> xLine,
					int ix, V2D[] pp)
			{int iRv = 0;
			for(int L1=0; L1<2; ++L1)
				{iRv = 0;
				for(int L2=0; L2<xLine.Count; ++L2)
					{if(L2==ix)
						{continue;
						}
					if(G2.relLP(
						xLine[L2].p1,
						xLine[L2].p2,
							pp[L1]) >=1)
						{iRv = 1;
						break;
					}
					}
				if(iRv==0)
					{return 0;
					}
				}
			return 1;
			}
		/// <summary>
		/// Same test as Check2EndP, run over m_xLine.
		/// </summary>
		private int CheckLineEnd2P(int ix,
					XV2D xp,
					V2D[] pp)
			{var rv = 0;
			for(int L1=0; L1<2; ++L1)
				{rv= 0;
				for(int L2=0; L2<m_xLine.Count; ++L2)
					{if(L2==ix)
						{continue;
						}
					if(G2.relLP(
							(ZPP)m_xLine[L2], 
							pp[L1]) >=1)
						{rv= 1  ;
						break;
						}
					}
				if(rv==0)
					{return 0;
					}
				}
			return rv;
			}
		/// <summary>
		/// Marks which side of the line through the two points other lines fall on, using the sign
		/// of G2.pvpd. It checks the midpoints of lines that cover the points' midpoint without
		/// passing through it, then the midpoint of the far ends of the lines touching each point.
		/// Returns 1 only when both sides are marked.
		/// </summary>
		private int CheckLRLine(int ix, V2D[] pp)
			{V2D pm1 = G2.ppm(pp[0], pp[1]);
			V2D pv1 = G2.ppv(pp[0], pp[1]);
			int[] ixv = new int[2];
			int ik2;
			for(int L1=0; L1<m_xLine.Count; ++L1)
				{if(L1==ix)
					{continue;
					}
				ZPP pzi= m_xLine[L1];
				V2D pv3 = pzi.PVP(pm1);
				if(Math.Abs(pv3.y)<0.1)
					{continue;
					}
				if(pzi.交点が境界点も含めて外部に存在する(
						pv3.x, 0.1))
					{continue;
					}
				if(G2.pvpd(pm1, pv1, 
						m_xLine[L1].PPM())>0.0)
					{ixv[0] = 1;
					}
				else
					{ixv[1] = 1;
					}
				}
			ik2 = 0;
			V2D[] xsd = new V2D[2];
			for(int L1=0; L1<2; ++L1)
				{for(int L2=0; L2<m_xLine.Count; ++L2)
					{if(L2==ix)
						{continue;
						}
					int gg = G2.relLP(
							(ZPP)m_xLine[L2],
							pp[L1]);
					if(gg>=1)
						{if(gg==1)
							{xsd[L1] = m_xLine[L2].p2;
							}
						else
							{xsd[L1] = m_xLine[L2].p1;
							}
						++ik2;
						}
					}
				}
			if(G2.pvpd(pm1, pv1,
				G2.ppm(xsd[0], xsd[1]))>0.0)
				{ixv[0] = 1;
				}
			else
				{ixv[1] = 1;
				}
			if(ixv[0]==1 && ixv[1]==1)
				{return 1;
				}
			return 0;
			}
		/// <summary>
		/// Defaults to the first and last crossings, moving inward one step where xrc starts 0, 1
		/// or ends 1, 0 with more than two entries; for example, [0,1,1,0] gives i1=1 and i2=2.
		/// </summary>
		private static void SetKoutenIndex(
							List<int> xtRc,
							out int i1,
							out int i2)
			{i1 = 0;
			i2 = xtRc.Count-1;
			if(xtRc.Count>2)
				{if(xtRc[0]==0 && xtRc[1]==1)
					{i1 = 1;
					}
				if(xtRc.Last()==0 && 
					xtRc[xtRc.Count-2]==1)
					{i2 = xtRc.Count-2;
					}
				}
			return;
			}
		private void AddNewLine(ZPP seg, int iAtr,
					double t1, double t2)
			{if(Math.Abs(t1-t2)<0.1)
				{return;
				}
			// Pieces shorter than 0.1 in parameter are dropped silently, so a branch that sets
			// lLast can still emit nothing. The parameters may lie outside 0..Dist, as Check2Line
			// produces.
			JLIN pn = new JLIN(iAtr,
									seg.PVT(t1),
									seg.PVT(t2));
			m_xJTemp.Add(pn);
			}
		//第5条件 Mid2 属性一致
		private static int SearchPararellLineAtr(
			ZPP seg,
			List<JLIN> xLine, 
			int i1,
			int i2)
			{int i3;
			// Among lines other than i1 and i2, it keeps those whose two ends sit at equal offset
			// from seg within 0.1 and whose parameter range overlaps seg's by more than 0.1. It
			// returns the attribute of the one with the smallest offset, or −1 if there is none;
			// on a tie the first wins.
			int ix = -1;
			double xt1;
			double yt1;
			double xt2;
			double yt2;
			double xtOld = 1.0e20;
			ix = -1;
			for(int L1=0; L1<xLine.Count; ++L1)
				{if(L1==i1 || L1==i2)
					{continue;
					}
//属性一致線の座標位置
				seg.PVP(xLine[L1].p1,
					out xt1, out yt1);
				seg.PVP(xLine[L1].p2,
					out xt2, out yt2);
//水平条件1線
				if( 0.1 <Math.Abs(yt1-yt2))
					{continue;}
				if(xt1>xt2)
					{G2.swap(ref xt1, ref xt2); 
					}
				if(xt1>(seg.Dist-0.1) ||
					xt2<0.1)
					{continue;}
				if(Math.Abs(yt1)<xtOld)
					{xtOld = Math.Abs(yt1);
					ix = L1;
					}
				}
			i3 = -1;
			if(ix>=0)
				{i3 = xLine[ix].iAtr;}
			return i3;
			}
		//Sub 指定2点がLなしの2向き線だけの場合、
		//それらを取りこむ形状を算出
		private int Check2Line(List<double> xt)
			{
			int ix;
			ix = 0;
			if(m_xzii[0].i1 + m_xzii[0].i2==3)
				{++ix;}
			if(m_xzii[1].i1 + m_xzii[1].i2==3)
				{++ix;}
			
			if(ix!=2)
				{return 0;}
			m_xLine[0].PVP(m_xLine[1].p1, 
					out var xt1, 
					out var yt1);
			m_xLine[0].PVP(m_xLine[1].p2,
					out var xt2, 
					out var yt2);
			if(Math.Abs(yt1)>0.1 || Math.Abs(yt2)>0.1)
				{return 0;
				}
			if(xt1>xt2)
				{G2.swap(ref xt1, ref xt2);}
			
			xt.Add(0.0);
			xt.Add(m_xLine[0].Dist);
			if(xt1<0.0)
				{xt[0] = xt1;
				}
			if(xt2>m_xLine[0].Dist)
				{xt[1] = xt2;
				}
			return 1;
			}
		/// <summary>
		/// Each free end, one that no other piece touches, is moved forward along its own direction
		/// to the nearest hit on another piece at least 0.1 ahead. Pieces are edited in place, so
		/// ends processed later see earlier extensions.
		/// </summary>
		private int ExtendEndCoo(List<JLIN> xOld,
						List<JLIN> xNew,
						out int nChg)
			{
			V2D[] ppx = new V2D[2];
			var rv = 0;
			nChg = 0;
			for(int L1=0; L1<m_xJTemp.Count; ++L1)
			{ppx[0] = m_xJTemp[L1].p1;
				ppx[1] = m_xJTemp[L1].p2;
				for(int L2=0; L2<2; ++L2)
					{V2D px = ppx[L2];
					int iFind = 0;
					for(int L3=0; L3<m_xJTemp.Count; ++L3)
						{if(L3==L1)
							{continue;
							}
						if(G2.relLP((ZPP)m_xJTemp[L3], px)
							>=1)
							{iFind = 1;
							break;
							}
						}
					if(iFind==1)
						{continue;
						}
					// The ray points outward from the end being extended: toward p1 for L2 0 and
					// toward p2 for L2 1.
					var px2 = G2.ppv(ppx[0], ppx[1]);
					if(L2==0)
						{px2 = G2.ppv(ppx[1], ppx[0]);
						}
					double tx2;
					int i11 = -1;
					tx2 = 1.0e20;
					ZPV zii;
					zii = new ZPV(px, px2);
					V2D pX;
					
					for(int L4=0; L4<m_xJTemp.Count; ++L4)
						{if(L4==L1)
							{continue;}
						// When G2.intLL returns a negative value, a piece counts only if it lies
						// on the ray within 0.1 and both its ends are at least 0.1 ahead; the
						// nearer end is then used as the hit.
						if(G2.intLL(zii, 
							(ZPV)m_xJTemp[L4], 
							out pX) <0)
							{var px4 = 
								zii.PVPD(m_xJTemp[L4].p1);
							if(Math.Abs(px4)>0.1)
								{continue;}
							var xa3 = 
								zii.PVPT(m_xJTemp[L4].p1);
							var xa4 = 
								zii.PVPT(m_xJTemp[L4].p2);
							if(xa3<0.1 || xa4<0.1)
								{continue;
								}
							if(xa3>xa4)
								{G2.swap(ref xa3, ref xa4);
								}
							pX = zii.PVT(xa3);
							}
						var xt = zii.PVPT(pX);
						if(xt<0.1)
							{continue;}
						int ikl4 = G2.relLP(
									(ZPP)m_xJTemp[L4],
									pX);
						// Hits within 0.1 of the best distance replace the relLP code only with a
						// code of 1 or more; a strictly nearer hit replaces both.
						if(Math.Abs(xt-tx2)<0.1)
							{if(ikl4>=1)
								{i11 = ikl4;
								}
							continue;
							}
						if(xt<tx2)
							{tx2 = xt;
							i11 = ikl4;
							continue;
							}
						}// next L4
					if(i11>0)
						{pX = zii.PVT(tx2);
						int iCT = 0;
						for(int L4=0; L4<m_xJTemp.Count; ++L4)	
							{if(G2.relLP(
									(ZPP)m_xJTemp[L4],
									pX)>=1)
								{++iCT;
								}
							}
						// The end moves only when exactly one piece touches the new point; the old
						// and new states are then recorded and counted in nChg.
						if(iCT==1)
							{//交点抽出
							var ij = m_xJTemp[L1];
							if(L2==0)
								{m_xJTemp[L1].p1 = pX;
								}
							else
								{m_xJTemp[L1].p2 = pX;
								}
							var ih1 = m_xJTemp[L1];
							rv = 1;
							xOld.Add(ij);
							xNew.Add(ih1);
							++nChg;
							}
						} //i11>0
					}//next L2
				}// next L1
			return rv;
			}
		}}
