/*
 * Collects 2D lines, circles, arcs and filled surfaces (polygons, circles, arc regions), each
 * tagged with an attribute and a zLevel, and clips them against surfaces lying at least 0.1
 * higher. The Add methods only append to six lists. HiddenLine then runs the straight-line,
 * full-circle and arc passes in that order; each pass gathers covered intervals with hidttAdd and
 * turns what hidtt returns into new pieces. HiddenSurf converts each surface to a polygon and cuts
 * it by every higher surface through Xhid_HiddenSurf. Circle and arc intervals are measured along
 * a length scaled by 100 and mapped back to radians.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CG;

namespace jalronix
{
	public class XHID2D
	{
		bool Daltato;

		/// <summary>
		/// Input lists filled only by the Add methods; the passes read them and write their results
		/// only into the lists passed to them.
		/// </summary>
		List<ZHIDL> m_xHidL;
		List<ZHIDC> m_xHidC;
		List<ZHIDA> m_xHidA;

		/// <summary>
		/// Occluding surfaces, one list per kind, consulted by every clipping pass and by
		/// HiddenSurf.
		/// </summary>
		List<ZHIDS> m_xHidS;
		List<ZHIDSC> m_xHidSC;
		List<ZHIDSA> m_xHidSA;

		public XHID2D()
		{
			m_xHidL = new List<ZHIDL>();
			m_xHidC = new List<ZHIDC>();
			m_xHidA = new List<ZHIDA>();
			m_xHidS = new List<ZHIDS>();
			m_xHidSC = new List<ZHIDSC>();
			m_xHidSA = new List<ZHIDSA>();
		}

		~XHID2D()
		{
		}


		public void AddLine(V2D p1, V2D p2, int iAtr, double zLevel)
		{
			ZHIDL pL = new ZHIDL(p1, p2, iAtr, zLevel);
			m_xHidL.Add(pL);
		}
		public void AddLineArea(XV2D ap, int iAtr, double zLevel)
		{
			for (int i = 0; i < ap.Count; i++)
			{
				// Pairs each vertex with ap.Next(i, 1), giving one edge per vertex and Count edges
				// in all.
				int next = ap.Next(i, 1);
				AddLine(ap[i], ap[next], iAtr, zLevel);
			}
		}
		public void AddLineArea(XAR2D area2D, int iAtr, double zLevel)
		{
			AddLineArea(area2D.Ap, iAtr, zLevel);
		}
		public void AddLinePoly(V2D[] ap, int iAtr, double zLevel)
		{
			// Open chain: Length-1 segments, and none for an array of fewer than two points.
			for (int i = 0; i < ap.Length - 1; i++)
			{
				AddLine(ap[i], ap[i + 1], iAtr, zLevel);
			}
		}
		public void AddLineCircle(V2D pc, double r, int iAtr, double zLevel)
		{
			ZHIDC pL = new ZHIDC(pc, r);
			pL.iAtr = iAtr;
			pL.zLevel = zLevel;
			pL.pc = pc;
			pL.r = r;
			m_xHidC.Add(pL);
		}
		public void AddLineArc(V2D pc, double r, double srad, double rotrad, int iAtr, double zLevel, int iOpt = 0)
		{
			double erad;
			ZHIDA pL = new ZHIDA(pc, r, srad, rotrad);
			pL.iAtr = iAtr;
			pL.zLevel = zLevel;
			m_xHidA.Add(pL);

			// With iOpt 1, two extra lines run from pc to the points at srad and srad+rotrad; srad
			// 0 and rotrad π/2 give lines to (pc.x+r, pc.y) and (pc.x, pc.y+r).
			if (iOpt == 1)
			{
				erad = srad + rotrad;

				AddLine(pc, G2.xy(pc.x + r * Math.Cos(srad), pc.y + r * Math.Sin(srad)), iAtr, zLevel);
				AddLine(pc, G2.xy(pc.x + r * Math.Cos(erad), pc.y + r * Math.Sin(erad)), iAtr, zLevel);
			}
		}
		public void AddSurf(V2D[] ap, int iAtr, double zLevel)
		{
			// Surfaces added here carry iHole 0; only HiddenSurf output gets the flag from
			// Xhid_HiddenSurf.
			ZHIDS ps = new ZHIDS(ap);
			ps.iAtr = iAtr;
			ps.iHole = 0;
			ps.zLevel = zLevel;
			m_xHidS.Add(ps);
		}
		public void AddSurf(XAR2D area2D, int iAtr, double zLevel)
		{
			ZHIDS ps = new ZHIDS(area2D);
			ps.iAtr = iAtr;
			ps.iHole = 0;
			ps.zLevel = zLevel;
			m_xHidS.Add(ps);
		}
		public void AddSurfCircle(V2D pc, double r, int iAtr, double zLevel)
		{
			ZHIDSC ps = new ZHIDSC(pc, r);
			ps.iAtr = iAtr;
			ps.zLevel = zLevel;
			m_xHidSC.Add(ps);
		}
		public void AddSurfArc(V2D pc, double r, double srad, double rotrad, int iAtr, double zLevel)
		{
			ZHIDSA ps = new ZHIDSA(pc, r, srad, rotrad);
			ps.iAtr = iAtr;
			ps.zLevel = zLevel;
			m_xHidSA.Add(ps);
		}

		/// <summary>
		/// Rebuilds xLine for every stored line. Intervals covered by higher surfaces are
		/// accumulated in xHiddenEx along the line's length puv.Dist. hidtt over 0..Dist then
		/// yields intervals, and puv.PVT maps each one back to points for a new ZHIDL with the
		/// original attribute and zLevel.
		/// </summary>
		private void 単純線の陰線処理(List<ZHIDL> xLine, int iOpt)
		{
			xLine.Clear();
			for (int i = 0; i < m_xHidL.Count; i++)
			{
				int iAtr = m_xHidL[i].iAtr;
				double zLevel = m_xHidL[i].zLevel;

				V2D p1 = m_xHidL[i].p1;
				V2D p2 = m_xHidL[i].p2;
				I2D box = m_xHidL[i].Box;

				ZPP puv = new ZPP(p1, p2);
				List<ZTT> xControl = new List<ZTT>(6);
				List<ZTT> xHiddenEx = new List<ZTT>(4);
				int iErr;
				iErr = 0;
				for (int j = 0; j < m_xHidS.Count; j++)
				{
					// Only surfaces at least 0.1 above take part: a line at 1.0 ignores a surface
					// at 1.05 but not one at 1.1. The box test skips surfaces whose bounds do not
					// meet the line's.
					if (m_xHidS[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidS[j].m_area2D.Box))
						continue;

					G2.hidAL(m_xHidS[j].m_area2D, puv, xControl, iOpt);

					if (xControl.Count == 0)
						continue;

					double dist = puv.Dist;
					// A nonzero result abandons this line: the remaining loops are skipped and
					// nothing is added to xLine for it.
					if (G2.hidttAdd(dist, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSC.Count; j++)
				{
					if (m_xHidSC[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSC[j].m_circle.Box))
						continue;

					m_xHidSC[j].hidCL(puv, xControl);
					if (xControl == null)
						continue;

					double dist = puv.Dist;
					if (G2.hidttAdd(dist, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSA.Count; j++)
				{
					if (m_xHidSA[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSA[j].m_arc.Box))
						continue;

					m_xHidSA[j].hidArcL(p1, p2, xControl);
					if (xControl.Count == 0)
						continue;

					double dist = puv.Dist;
					if (G2.hidttAdd(dist, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				// xControl is reused as the output here, so its per-surface contents are
				// overwritten.
				G2.hidtt(0.0, puv.Dist, xHiddenEx, xControl);
				for (int k = 0; k < xControl.Count; k++)
				{
					ZHIDL plv = new ZHIDL(puv.PVT(xControl[k].t1), puv.PVT(xControl[k].t2), iAtr, zLevel);
					xLine.Add(plv);
				}
			}
		}

		/// <summary>
		/// Merges a wrap-around pair. When the first interval starts within 0.001 of 0 and the last
		/// ends within 0.001 of 2π, the first becomes last.t1 .. first.t2+2π and the last entry is
		/// removed. For example, [0,1] and [5,2π] become [5,1+2π]. The list needs at least two
		/// entries.
		/// </summary>
		private static void Xhid_joinArc(List<ZTT> xtt)
		{
			double t1 = xtt[0].t1;
			double t2 = xtt[xtt.Count - 1].t2;
			if (Math.Abs(t1) < 0.001 && Math.Abs(t2 - 2.0 * Math.PI) < 0.001)
			{
				xtt[0].t1 = xtt[xtt.Count - 1].t1;
				xtt[0].t2 += 2.0 * Math.PI;
				xtt.RemoveAt(xtt.Count - 1);
			}
		}

		/// <summary>
		/// Each circle is measured along 2π·100 ≈ 628.3. A circle with no covering interval is
		/// passed through to xCirc as the same object; any other circle is split into arcs appended
		/// to xArc.
		/// </summary>
		private void 完全円の陰線処理(List<ZHIDC> xCirc, List<ZHIDA> xArc, int iOpt)
		{
			List<ZTT> xHiddenEx = new List<ZTT>(4);
			List<ZTT> xControl = new List<ZTT>(4);
			for (int i = 0; i < m_xHidC.Count; i++)
			{
				int iAtr = m_xHidC[i].iAtr;
				double zLevel = m_xHidC[i].zLevel;
				I2D box = m_xHidC[i].Box;

				double rMag = 100;
				double circmag = 2.0 * Math.PI * rMag;

				xHiddenEx.Clear();

				int iErr;
				iErr = 0;
				for (int j = 0; j < m_xHidS.Count; j++)
				{
					if (m_xHidS[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidS[j].m_area2D.Box))
						continue;

					m_xHidC[i].hidSurfC(m_xHidS[j].m_area2D, rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSC.Count; j++)
				{
					if (m_xHidSC[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSC[j].m_circle.Box))
						continue;

					m_xHidSC[j].hidCC(m_xHidC[i], rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSA.Count; j++)
				{
					if (m_xHidSA[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSA[j].m_arc.Box))
						continue;

					m_xHidSA[j].hidArcC(m_xHidC[i], rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				if (xHiddenEx.Count == 0)
				{
					xCirc.Add(m_xHidC[i]);
					continue;
				}

				G2.hidtt(0.0, circmag, xHiddenEx, xControl);

				for (int k = 0; k < xControl.Count; k++)
				{
					// Divides back to radians, so 157.08 becomes π/2.
					xControl[k].t1 = xControl[k].t1 / rMag;
					xControl[k].t2 = xControl[k].t2 / rMag;
				}
				if (xControl.Count > 1)
					Xhid_joinArc(xControl);

				for (int k = 0; k < xControl.Count; k++)
				{
					// Each interval is passed as t1 with sweep t2 − t1 to the ZHIDA constructor,
					// built from the source circle.
					ZHIDA pL = new ZHIDA(m_xHidC[i], xControl[k].t1, xControl[k].t2 - xControl[k].t1);
					pL.iAtr = iAtr;
					pL.zLevel = zLevel;
					xArc.Add(pL);
				}
			}
		}

		private void DumpXTT(string comment, List<ZTT> xtt)
		{
			for (int i = 0; i < xtt.Count; i++)
			{
			}
		}

		/// <summary>
		/// Uses the same scheme as the circle pass, but over the arc's own sweep: circmag =
		/// rotrad·100, so a π sweep is measured along about 314.16. Arcs with no covering interval
		/// are appended unchanged.
		/// </summary>
		private void 弧の弦部分陰線処理(List<ZHIDA> xArc, int iOpt)
		{
			List<ZTT> xHiddenEx = new List<ZTT>(4);
			List<ZTT> xControl = new List<ZTT>(4);
			for (int i = 0; i < m_xHidA.Count; i++)
			{
				ZHIDA zhida = m_xHidA[i];
				int iAtr = zhida.iAtr;
				double zLevel = zhida.zLevel;
				I2D box = zhida.box;

				double rMag = 100;
				double circmag = zhida.rotrad * rMag;

				xHiddenEx.Clear();

				int iErr;
				iErr = 0;
				for (int j = 0; j < m_xHidS.Count; j++)
				{
					if (m_xHidS[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidS[j].m_area2D.Box))
						continue;

					zhida.hidSurfArc(m_xHidS[j].m_area2D, rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSC.Count; j++)
				{
					if (m_xHidSC[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSC[j].m_circle.Box))
						continue;

					m_xHidSC[j].hidCArc(zhida, rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				for (int j = 0; j < m_xHidSA.Count; j++)
				{
					if (m_xHidSA[j].zLevel < zLevel + 0.1 || I2D.IsOut(box, m_xHidSA[j].m_arc.Box))
						continue;

					m_xHidSA[j].hidArcArc(zhida, rMag, xControl);
					if (xControl.Count == 0)
						continue;

					if (G2.hidttAdd(circmag, xControl, xHiddenEx) != 0)
					{
						iErr = 1;
						break;
					}
				}
				if (iErr == 1)
					continue;

				if (xHiddenEx.Count == 0)
				{
					xArc.Add(m_xHidA[i]);
					continue;
				}

				G2.hidtt(0.0, circmag, xHiddenEx, xControl);

				for (int k = 0; k < xControl.Count; k++)
				{
					xControl[k].t1 = xControl[k].t1 / rMag;
					xControl[k].t2 = xControl[k].t2 / rMag;
				}

				for (int k = 0; k < xControl.Count; k++)
				{
					// Scaled values are relative to the arc, so srad is added back. With srad π/2,
					// an interval 0..157.08 yields the angle π/2 and a sweep of π/2.
					ZHIDA pL = new ZHIDA(zhida, xControl[k].t1 + zhida.srad, xControl[k].t2 - xControl[k].t1);
					pL.iAtr = iAtr;
					pL.zLevel = zLevel;
					xArc.Add(pL);
				}
			}
		}

		/// <summary>
		/// Order matters: xCirc and xArc are cleared once here because the circle pass appends
		/// split arcs to xArc before the arc pass appends its own. xLine is cleared inside the line
		/// pass.
		/// </summary>
		private void HiddenLine(List<ZHIDL> xLine,
			List<ZHIDC> xCirc, List<ZHIDA> xArc, int iOpt)
		{
			xCirc.Clear();
			xArc.Clear();

			単純線の陰線処理(xLine, iOpt);
			完全円の陰線処理(xCirc, xArc, iOpt);
			弧の弦部分陰線処理(xArc, iOpt);
		}




		/// <summary>
		/// Refills area2D with n evenly spaced points starting at angle 0, where n comes from
		/// divNumCir(r, rTol); n = 8 gives steps of π/4. iAdd 1 repeats the first point (pc.x + r,
		/// pc.y) at the end.
		/// </summary>
		private static void Xhid_ConvCirc(V2D pc, double r, double rTol, XAR2D area2D, int iAdd)
		{
			int n = G2.divNumCir(r, rTol);
			double deltr = 2.0 * Math.PI / (double)n;
			area2D.Init();
			for (int i = 0; i < n; i++)
			{
				double rad = deltr * (double)i;
				area2D.Add(pc.x + r * Math.Cos(rad),
								pc.y + r * Math.Sin(rad));
			}
			if (iAdd == 1)
			{
				area2D.Add(pc.x + r, pc.y);
			}
		}

		/// <summary>
		/// Three passes cover polygons, circles and arc regions in turn. Each subject is converted
		/// to a polygon and cut by every surface of any kind lying at least 0.1 higher that its
		/// area is not outside of. The pieces are appended to xHidS with the subject's attribute,
		/// zLevel and hole flag.
		/// </summary>
		private void HiddenSurf(double rTol, List<ZHIDS> xHidS, XAR2D apS)
		{
			int[] iNum = new int[3];
			XAR2D pcArea = new XAR2D(100);
			XAR2D paArea = new XAR2D(100);
			XAL2D cutList = new XAL2D(20);
			XAL2D zanList = new XAL2D(2);

			iNum[0] = m_xHidS.Count;
			iNum[1] = m_xHidSC.Count;
			iNum[2] = m_xHidSA.Count;

			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < iNum[i]; j++)
				{
					Area perfArea = null;
					int iAtr;
					double zLevel;
					if (i == 0)
					{
						pcArea = m_xHidS[j].Convert(0.0, 0);
						perfArea = m_xHidS[j].GetArea();
						iAtr = m_xHidS[j].iAtr;
						zLevel = m_xHidS[j].zLevel;
					}
					else if (i == 1)
					{
						pcArea = m_xHidSC[j].Convert(rTol, 0);
						perfArea = m_xHidSC[j].GetArea();
						iAtr = m_xHidSC[j].iAtr;
						zLevel = m_xHidSC[j].zLevel;
					}
					else
					{
						// Arc regions are converted with the fixed arguments 0.5 and 1, while
						// circles use rTol and 0.
						pcArea = m_xHidSA[j].Convert(0.5, 1);
						perfArea = m_xHidSA[j].GetArea();
						iAtr = m_xHidSA[j].iAtr;
						zLevel = m_xHidSA[j].zLevel;
					}

					cutList.Init();
					for (int k = 0; k < 3; k++)
					{
						for (int m = 0; m < iNum[k]; m++)
						{
							HID wz = k == 0 ? m_xHidS[m] : null;
							if (k == 1)
							{
								wz = m_xHidSC[m];
							}
							else if (k == 2)
							{
								wz = m_xHidSA[m];
							}

							// A surface never cuts itself, since its own zLevel fails the 0.1
							// test.
							if (wz.zLevel < zLevel + 0.1 || perfArea.IsOutOf(wz.GetArea()))
								continue;

							if (k == 0)
							{
								cutList.Add(m_xHidS[m].m_area2D);
							}
							else if (k == 1)
							{
								cutList.Add(m_xHidSC[m].Convert(rTol, 0));
							}
							else
							{
								cutList.Add(m_xHidSA[m].Convert(0.5, 1));
							}
						}
					}

					int iHole = Xhid_HiddenSurf(pcArea, cutList, zanList);

					for (int k = 0; k < zanList.Num; k++)
					{
						ZHIDS pL = new ZHIDS(zanList[k]);
						pL.iAtr = iAtr;
						pL.zLevel = zLevel;
						pL.iHole = iHole;
						xHidS.Add(pL);
					}
				}
			}
		}

		/// <summary>
		/// Cuts area2D by each cutter in turn. xAL1 holds the current pieces, each piece is cut
		/// into xAL5, the results gather in xAL2, and xAL2 replaces xAL1 before the next cutter.
		/// The final pieces go to ZanList. The return value becomes 1 once any cut yields a result
		/// with negative GetiRot; otherwise it stays 0.
		/// </summary>
		private int Xhid_HiddenSurf(XAR2D area2D, XAL2D CutList, XAL2D ZanList)
		{
			List<double> xBuf = new List<double>(20);
			XAL2D xAL1 = new XAL2D(30);
			XAL2D xAL2 = new XAL2D(30);
			XAL2D xAL3 = new XAL2D(2);
			XAL2D xAL4 = new XAL2D(2);
			XAL2D xAL5 = new XAL2D(10);

			xAL1.InitAdd(area2D);

			int iHole = 0;

			for (int i = 0; i < CutList.Num; i++)
			{
				xAL3.Init();
				CutList.AddX(i, xAL3);

				xAL2.Init();
				for (int j = 0; j < xAL1.Num; j++)
				{
					XAR2D ar1 = xAL1.Get(j);
					G2.cutAA(ar1, xAL3, xAL5, false);

					int iChange = 0;
					V2D chgpoint = new V2D();
					for (int m = 0; m < xAL5.Num; m++)
					{
						// A negative GetiRot triggers a split at the x midway between that
						// result's Aminmax extents. xBuf keeps the same x from being recorded
						// twice, but the split still happens.
						if (xAL5.GetiRot(m) < 0)
						{
							iChange = 1;
							iHole = 1;
							V2D p1, p2;
							G2.Aminmax(xAL5[m], out p1, out p2, 0);
							chgpoint = G2.xy((p1.x + p2.x) * 0.5, 0.0);
							if (G2.dupe(xBuf, chgpoint.x) != 0)
								break;

							xBuf.Add(chgpoint.x);
							break;
						}
					}

					// On a split, ar1 is cut twice, each time by the cutter plus the line from
					// cutALinfo through chgpoint, along (0,1) and then (0,−1). xAL4 is refilled
					// from xAL3 before each pass, so only one direction is added at a time, and
					// both results are moved into xAL2.
					if (iChange == 1)
					{
						XV2D lv = new XV2D(4);
						for (int m = 0; m < 2; m++)
						{
							V2D vv = G2.xy(0.0, 1.0);
							if (m != 0)
								vv = G2.xy(0.0, -1.0);

							G2.cutALinfo(ar1, chgpoint, vv, lv);

							xAL3.Copy(xAL4);
							xAL4.Add(lv);
							G2.cutAA(ar1, xAL4, xAL5, false);
							xAL5.CopyX(xAL2);
						}
					}
					else
					{
						xAL5.CopyX(xAL2);
					}
				}
				xAL2.Copy(xAL1);
			}

			xAL1.Copy(ZanList);
			return (iHole);
		}



		public static void Test0()
		{
		}
	}
}
