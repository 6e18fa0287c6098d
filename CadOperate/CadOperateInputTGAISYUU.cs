/*
 * Handles interactive polygon input for 壁量床外周 elements. The base polygon input class collects up
 * to 100 clicked points, asks IsValidPoint about each new point, and hands the finished list to
 * CreateNewYouso, which turns it into one element on the current floor. Both steps go through a
 * shared static template element, CadYousoTGAISYUU.newItemBase, which YousoForInputMode creates on
 * first access. The template's 種別 decides which overlap rules IsValidPoint applies. Each rule
 * compares the new point, the segment to it, or the outline drawn so far against existing 壁量床外周
 * outlines on the same floor; a failed rule shows an error message and rejects the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CG;
using jalronix;

using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using GARROLIN.CadYouso.ValidCheck;

namespace CadOperate
{
    class CadOperateInputTGAISYUU : CadOperateInputBasePolygon
    {
        public override int PointMax { get => 100; }
        public override bool IsOnlyConvex => false;

        public override string MouseTooltipInfo => "壁量床外周 {0} 点目";

        public override string ElementName => "壁量床外周";

        /// <summary>
        /// Creates the static template on first access and reuses it for every instance of this
        /// mode. CreateNewYouso copies this same object, and IsValidPoint reads 種別 from it, so
        /// whatever 種別 the template holds drives both.
        /// </summary>
        public override DrawItemBase YousoForInputMode => CadYousoTGAISYUU.newItemBase ?? (CadYousoTGAISYUU.newItemBase = new CadYousoTGAISYUU(cadYousoDB, null));

        public override ulong YousoMask => 2048ul;
        public override bool DonePointSetup => true;


        public CadOperateInputTGAISYUU(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr) { }

        /// <summary>
        /// Copies the template onto the current floor and copies the collected points, in order,
        /// into the item's Pos array. It sets グリッド数 to the point count and 階 to the floor number,
        /// or to 階数 + 1 when CurFloor.isPH is true; with 階数 3, for example, that gives 階 4. It
        /// reads newItemBase directly, so YousoForInputMode must have created it first. Validation
        /// runs before the single element is yielded.
        /// </summary>
        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            var td = (CadYousoTGAISYUU)CadYousoTGAISYUU.newItemBase.CreateCopy(cadEnv.CurFloor, false);
            (td.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).Pos = new JDTFile.ItemBase.Position[Pos.Count];
            // Pairs each point with its index so each array slot keeps the input order.
            foreach (var dc in Pos.Select((value, index) => (value, index)))
            {
                JDTFile.ItemBase.Position pos = dc.value;
                int de = dc.index;
                (td.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).Pos[de] = pos;
            }
            (td.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).グリッド数 = Pos.Count;
            (td.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).階 = cadEnv.CurFloor.isPH ? cadYousoDB.jdtData.階数 + 1 : cadEnv.CurFloor.No;
            td.Validation();
            yield return td;
        }
        /// <summary>
        /// Returns false, after showing an error, as soon as the candidate point breaks a rule for
        /// the template's 種別; otherwise it defers to the base class checks. The Pos parameter hides
        /// the base class Pos member, so every check here uses the points passed in. Only 種別 0, 1
        /// and 2 get extra checks. Any other value reaches the base check once the first rule
        /// passes.
        /// </summary>
        public override bool IsValidPoint(IList<JDTFile.ItemBase.Position> Pos, JDTFile.ItemBase.Position newPos)
        {
            // Lists every 壁量床外周 on the current floor; it is used only by the first rule.
            List<DrawItemBase> dd = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTGAISYUU)).ToList();
            // Any non-zero 種別 needs at least one 種別 0 outline on the floor already. The message
            // asks the user to start with the floor (床) type.
            if ((YousoForInputMode.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).種別 != 0 && dd.Where(a => (a as CadYousoTGAISYUU).item.種別 == 0).ToList().Count == 0)
            {
                Common.ErrorInfo(cadEnv, "壁量床外周は種別：床から入力してください。");
                return false;
            }
            if ((YousoForInputMode.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).種別 == 1)//入力中の要素が耐力壁だった場合の判定
            {
                // For 種別 1, existing 種別 0 outlines are skipped. Each other outline is rejected
                // against if the new segment crosses it, if it contains the new point, or if relAA
                // returns 0 for it and the outline drawn so far.
                foreach (DrawItemBase dw in cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTGAISYUU)).ToList())
                {
                    if (((CadYousoTGAISYUU)dw).item.種別 == 0)
                    {
                        continue;
                    }

                    // The existing outline as a point list in world coordinates.
                    XV2D points = new XV2D(((CadYousoTGAISYUU)dw).Positions.Select(pos => new V2D(pos.posWorld.Item1, pos.posWorld.Item2)).ToList());
                    // A and B are only ref arguments to relAP; the decision rests on its return
                    // value.
                    int? A = 0;
                    int? B = 0;
                    bool Cross = false;
                    //直線線分の場合
                    if (Pos.Count() > 0)
                    {
                        // Segment from the last accepted point to the candidate. Any entry LinArea
                        // adds to cds counts as a crossing. With no points yet, only the
                        // containment test below applies.
                        ZPP line = new ZPP(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2), new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                        List<ZPP> cds = new List<ZPP>();
                        G2.LinArea(line, points, cds);
                        if (cds.Count > 0)
                        {
                            Cross = true;
                        }
                    }
                    //選択要素との包含関係判定用変数A・B
                    //もし新しく入力しようとしている要素が、既存の要素に内包されてたら
                    if (Cross || G2.relAP(points, new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2), ref A, ref B) == 0)
                    {
                        Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                        return false;
                    }
                    //折れ線入力の場合
                    if (Pos.Count() > 0)
                    {
                        // Builds the outline the new point would produce. With one point so far,
                        // the two points become opposite corners of an axis-aligned rectangle:
                        // last (0,0) and new (4,3) give (0,0), (4,0), (4,3), (0,3). With more
                        // points, the new point is appended after all previous ones.
                        XV2D newp = new XV2D();
                        if (Pos.Count == 1)
                        {
                            newp.Add(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2));
                            newp.Add(new V2D(newPos.posWorld.Item1, Pos.Last().posWorld.Item2));
                            newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            newp.Add(new V2D(Pos.Last().posWorld.Item1, newPos.posWorld.Item2));
                        }
                        else
                        {
                            foreach (var ChangedPos in Pos)
                            {
                                newp.Add(new V2D(ChangedPos.posWorld.Item1, ChangedPos.posWorld.Item2));
                            }
                            newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                        }
                        // NextItem wraps the existing outline and ExistingItem the candidate
                        // outline; a relAA result of 0 rejects the point.
                        XAR2D NextItem = new XAR2D(points);
                        XAR2D ExistingItem = new XAR2D(newp);

                        if (G2.relAA(NextItem, ExistingItem) == 0)
                        { 
                            Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                            return false;
                        }
                    }
                }
            }
            // For 種別 0, only existing outlines with non-zero 種別 are checked. A segment crossing
            // rejects only against 種別 1, while containment of the new point rejects against any of
            // them. 種別 2 outlines also get an edge-by-edge check of the candidate outline.
            if ((YousoForInputMode.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).種別 == 0)
            {
                foreach (CadYousoTGAISYUU did in cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTGAISYUU)).ToList())
                {
                    if (did.item.種別 != 0)
                    {
                        XV2D VerticalOldItem = new XV2D(did.Positions.Select(pos => new V2D(pos.posWorld.Item1, pos.posWorld.Item2)).ToList());
                        int? A = 0;
                        int? B = 0;
                        bool Cross = false;
                        //直線線分の場合
                        if (Pos.Count() > 0)
                        {
                            ZPP line = new ZPP(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2), new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            List<ZPP> cds = new List<ZPP>();
                            G2.LinArea(line, VerticalOldItem, cds);
                            if (cds.Count > 0)
                            {
                                Cross = true;
                            }
                        }
                        //選択要素との包含関係判定用変数A・B
                        //もし新しく入力しようとしている要素が、既存の要素に内包されてたら
                        if ((Cross && did.item.種別 == 1) || G2.relAP(VerticalOldItem, new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2), ref A, ref B) == 0)
                        {
                            Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                            return false;
                        }

                        //折れ線入力の場合
                        if (Pos.Count() > 0 && did.item.種別 == 2)
                        {
                            // Cross is cleared so the straight last-to-new segment, which was
                            // tolerated above for 種別 2, does not decide this check. For the
                            // one-point rectangle, that diagonal is not one of the edges tested
                            // below.
                            Cross = false;
                            XV2D newp = new XV2D();
                            if (Pos.Count == 1)
                            {
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, newPos.posWorld.Item2));
                            }
                            else
                            {
                                foreach (var ChangedPos in Pos)
                                {
                                    newp.Add(new V2D(ChangedPos.posWorld.Item1, ChangedPos.posWorld.Item2));
                                }
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            }
                            // Tests each consecutive pair of vertices in newp. The loop stops at
                            // Count - 1, so the edge closing back to the first vertex is not
                            // included. Any edge crossing, or a relAA result of 1, rejects the
                            // point.
                            for (int i = 0; i < newp.Count - 1; i++)
                            {
                                V2D p0 = new V2D(newp[i]);
                                V2D p1 = new V2D(newp[i + 1]);
                                ZPP line = new ZPP(p0, p1);
                                List<ZPP> cds = new List<ZPP>();
                                G2.LinArea(line, VerticalOldItem, cds);
                                if (cds.Count > 0)
                                {
                                    Cross = true;
                                }
                            }
                            XAR2D NextItem = new XAR2D(VerticalOldItem);
                            XAR2D ExistingItem = new XAR2D(newp);
                            if (Cross || G2.relAA(NextItem, ExistingItem) == 1 /* AreaInArea */)
                            {
                                Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                                return false;
                            }
                        }

                    }
                }
            }
            // For 種別 2, every existing outline is checked. 種別 0 outlines must hold each vertex of
            // the candidate outline; all other types get the same three checks as in the 種別 1
            // branch.
            if ((YousoForInputMode.jdtItem as GARROLIN.JDT.SecTGAISYUU.Item).種別 == 2)
            {
                foreach (CadYousoTGAISYUU did in cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTGAISYUU)).ToList())
                {
                    if (did.item.種別 == 0)
                    {
                        // With no points yet, nothing is tested against 種別 0 outlines, so the
                        // first point is not limited by them here.
                        XV2D HorizontalOldItem = new XV2D(did.Positions.Select(pos => new V2D(pos.posWorld.Item1, pos.posWorld.Item2)).ToList());
                        //折れ線入力の場合
                        if (Pos.Count() > 0)
                        {
                            bool Cross = false;
                            XV2D newp = new XV2D();
                            if (Pos.Count == 1)
                            {
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, newPos.posWorld.Item2));
                            }
                            else
                            {
                                foreach (var ChangedPos in Pos)
                                {
                                    newp.Add(new V2D(ChangedPos.posWorld.Item1, ChangedPos.posWorld.Item2));
                                }
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            }
                            int? A = 0;
                            int? B = 0;
                            // A vertex fails when relAP returns neither 0 nor 1 for it. The first
                            // failing vertex stops the loop. relAP is evaluated twice per vertex
                            // with the same arguments.
                            foreach (V2D item in newp)
                            {
                                if (G2.relAP(HorizontalOldItem, item, ref A, ref B) != 0 && G2.relAP(HorizontalOldItem, item, ref A, ref B) != 1)
                                {
                                    Cross = true;
                                    break;
                                }
                            }
                            if (Cross == true)
                            {
                                Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Same sequence as the 種別 1 branch: a segment crossing or containment of
                        // the new point rejects, then a relAA result of 0 for the candidate
                        // outline rejects.
                        XV2D VerticalOldItem = new XV2D(did.Positions.Select(pos => new V2D(pos.posWorld.Item1, pos.posWorld.Item2)).ToList());
                        int? A = 0;
                        int? B = 0;
                        bool Cross = false;
                        //直線線分の場合
                        if (Pos.Count() > 0)
                        {
                            ZPP line = new ZPP(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2), new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            List<ZPP> cds = new List<ZPP>();
                            G2.LinArea(line, VerticalOldItem, cds);
                            if (cds.Count > 0)
                            {
                                Cross = true;
                            }
                        }
                        //選択要素との包含関係判定用変数A・B
                        //もし新しく入力しようとしている要素が、既存の要素に内包されてたら
                        if (Cross || G2.relAP(VerticalOldItem, new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2), ref A, ref B) == 0)
                        {
                            Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                            return false;
                        }

                        //折れ線入力の場合
                        if (Pos.Count() > 0)
                        {
                            XV2D newp = new XV2D();
                            if (Pos.Count == 1)
                            {
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, Pos.Last().posWorld.Item2));
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                                newp.Add(new V2D(Pos.Last().posWorld.Item1, newPos.posWorld.Item2));
                            }
                            else
                            {
                                foreach (var ChangedPos in Pos)
                                {
                                    newp.Add(new V2D(ChangedPos.posWorld.Item1, ChangedPos.posWorld.Item2));
                                }
                                newp.Add(new V2D(newPos.posWorld.Item1, newPos.posWorld.Item2));
                            }
                            XAR2D NextItem = new XAR2D(VerticalOldItem);
                            XAR2D ExistingItem = new XAR2D(newp);
                            if (G2.relAA(NextItem, ExistingItem) == 0)
                            {
                                Common.ErrorInfo(cadEnv, "他の壁量床外周と交差することは出来ません。");
                                return false;
                            }
                        }

                    }
                }
            }
            // Base class rules run only after every check here has passed.
            return base.IsValidPoint(Pos, newPos);
        }

    }

}
