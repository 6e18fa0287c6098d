/*
 * Handles beam (梁) input in the CAD editor on top of a two-point input base. It checks and adjusts
 * clicked grid points, turns point pairs into beams copied from the shared template
 * CadYousoHARI.newItemBase, and validates them with a checker picked from that template's 梁種別.
 * AdjustPoint stores the base's swap flag in isSwapP1P2, which CreateNewYouso and CheckAdd read
 * later, so the flag is only current after AdjustPoint has run. A double-click on a beam joint
 * swaps which beams win and lose there inside one transaction, rebuilding beams and overlapping
 * walls, and rolls everything back if a check fails. The context menu adds commands that narrow
 * the selection to X, Y or diagonal beams.
 */
using CadDrawControl;
using CG;
using GARROLIN.CadYouso.ValidCheck;
using jalronix;
using GARROLIN;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecHARI;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Position = GARROLIN.JDT.JDTFile.ItemBase.Position;

namespace CadOperate
{
    /// <summary>
    /// 梁のCadOperateInput
    /// </summary>
    class CadOperateInput梁 : CadOperateInputBase2P
    {
        /// <summary>
        /// Swap flag from the last AdjustPoint call; it picks the left or right variant for
        /// cantilever and roof beams and is passed to the はね出し and 片持ち validators.
        /// </summary>
        bool isSwapP1P2;
        public CadOperateInput梁(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }
        public override string MouseTooltipInfo { get { return "梁 {0} 点目"; } }
        public override string ElementName { get { return "梁"; } }
        public override DrawItemBase YousoForInputMode
        {
            get
            {
                // Creates the shared template on first access; later calls return the same static
                // instance, so settings changed on it carry over to every following input.
                if (CadYousoHARI.newItemBase == null)
                    CadYousoHARI.newItemBase = new CadYousoHARI(cadYousoDB, null);
                return CadYousoHARI.newItemBase;
            }
        }
        public override ulong YousoMask { get { return 16ul; } }

        /// <summary>
        /// マウスオーバー時、ドラッグ時のトゥールチップ表示用エレメント名
        /// </summary>
        /// <param name="fCtrl"></param>
        /// <param name="fShift"></param>
        /// <param name="fAlt"></param>
        /// <param name="fDragging"></param>
        /// <returns></returns>
        public override string GetTooltipElementName(bool fCtrl, bool fShift, bool fAlt, bool fDragging)
        {
            // Only a Ctrl-drag is reported as selecting small beams, which matches the Ctrl filter
            // in FilteringDragSelectedElement.
            return fDragging && fCtrl ? "小梁" : "梁";
        }

        /// <summary>
        /// ドラッグ選択されたエレメントをフィルタリング
        /// </summary>
        /// <param name="fCtrl"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public override IEnumerable<IDrawObject> FilteringDragSelectedElement(bool fCtrl, IEnumerable<IDrawObject> s)
        {
            // With Ctrl held, keeps only beam elements whose 梁種別 is 小梁 and drops every non-beam
            // object; without Ctrl the selection passes through unchanged.
            return fCtrl ? s.Where((a) => a.UserObject is CadYousoHARI && (a.UserObject as CadYousoHARI).item.梁種別 == (int)item梁種別.小梁).OfType<IDrawObject>() : s;
        }

        /// <summary>
        /// Positionリストがこの要素を追加するに適切か判定する
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="newPos"></param>
        /// <returns></returns>
        public override bool IsValidPoint(IList<Position> Pos, Position newPos)
        {
            // IsOrthogonal is reset on every call so a roof-floor result from an earlier check
            // does not stick; the next line reads newItemBase, so YousoForInputMode must already
            // have created it.
            IsOrthogonal = true;
            // Small beams on a roof floor may be placed off the orthogonal grid; every other case
            // keeps the orthogonal constraint for the base check.
            if (cadEnv.CurFloor.isRoof == true && CadYousoHARI.newItemBase.item.梁種別 == (int)item梁種別.小梁)
                IsOrthogonal = false;
            return base.IsValidPoint(Pos, newPos);
        }

        /// <summary>
        /// Positionリストがこの要素を追加するに適切に調整した座標リストを返す
        /// </summary>
        /// <param name="aPos"></param>
        /// <returns></returns>
        public override (bool, bool, IList<Position>) AdjustPoint(IList<Position> aPos)
        {
            var ret = base.AdjustPoint(aPos);
            // Item2 of the base result is kept as the swap flag for the later CreateNewYouso and
            // CheckAdd calls.
            isSwapP1P2 = ret.Item2;
            return ret;
        }

        /// <summary>
        /// 負荷要素のPosition値と一致する座標上で、間に梁が入っていないかどうか
        /// 入っていなかったら、マイナス負荷となる梁を2本の梁に分離して、負荷要素を再配置する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            string strMsg = string.Empty;

            // Joint under test: the grid point nearest the click, or the first entered point once
            // input has started; it is captured before the base call, which may change Pos.
            Position mouse = cadYousoDB.GridIndex(e.WorldPosition);
            if (Pos.Count > 0)
                mouse = Pos[0];

            // シングルクリックの処理
            base.OnCadMouseLeftDoubleClick(sender, e);

            // Beam elements within pick tolerance of the click, in hit order; repCount and
            // beamCount below are indices into this list.
            List<CadYousoHARI> hariYousos = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask,
                                            cadEnv.dTolPick, e.WorldPosition).Where((a) => a.Item1.UserObject is CadYousoHARI).
                                            Select(a => a.Item1.UserObject).OfType<CadYousoHARI>().ToList();
            if (hariYousos != null && mouse != null)
            {
                Position spos = new Position();
                Position epos = new Position();
                // count mirrors the foreach index into hariYousos, so it is also incremented for
                // skipped beams to keep the recorded indices valid.
                int count = 0;
                // -1 means not found; repCount marks the beam that starts at the joint and
                // beamCount the beam that ends there, and when several match, the last one wins.
                int repCount = -1;
                int beamCount = -1;
                List<CadYousoHARI> beamList = new List<CadYousoHARI>();
                List<CadYousoHARI> hariList = new List<CadYousoHARI>();
                foreach (var hari in hariYousos)
                {
                    //斜め梁，小屋梁はやめる
                    if (Position.Is斜め(hari.item.Pos[0], hari.item.Pos[1]) || hari.Is小屋梁 || hari.Is土台 || hari.Is片持ち || hari.Isはね出し)
                    {
                        count++;
                        continue;
                    }
                    // A start point equal to the joint records the beam's other end in epos, and
                    // an end point equal to it records the start in spos; together they become the
                    // ends of the joined beam.
                    Position kotSP = new Position(hari.item.Pos[0]);
                    Position kotEP = new Position(hari.item.Pos[1]);
                    var inType = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.NONE;
                    if (kotSP == mouse)
                    {
                        epos = hari.item.Pos[1];
                        inType = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.SP;
                        repCount = count;
                    }
                    else if (kotEP == mouse)
                    {
                        spos = hari.item.Pos[0];
                        inType = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.EP;
                        beamCount = count;
                    }
                    else if (GARROLIN.CadYouso.ValidCheck.Common.Positions(cadYousoDB, kotSP, kotEP).Any(a => a == mouse))
                        inType = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.MP;
                    // Beams ending at the joint go to beamList and beams passing through it (joint
                    // among the grid points between their ends) go to hariList; all others are
                    // ignored.
                    if (inType == GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.EP ||
                        inType == GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.SP)
                        beamList.Add(hari);
                    else if (inType == GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.MP)
                        hariList.Add(hari);
                    count++;
                }

                // 場合分けして梁複数選択したときのみ処理に入ります
                if (hariList.Count == 1 && beamList.Count == 2 && repCount >= 0 && beamCount >= 0)
                {
                    // isplate becomes true when a column or strut on the current floor has its
                    // first position on the joint; such joints are left alone without a message.
                    bool isplate = false;
                    bool brace = false;
                    // 一緒にひとつの床・屋根で選択できる構造体と合わせて選択してしまった時は処理をスルー
                    var hsOb = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoHASHIRA)).ToList();
                    var tsOb = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTSUKA)).ToList();
                    foreach (var a in hsOb)
                    {
                        if (a.Positions[0] == mouse)
                        {
                            isplate = true;
                            break;
                        }
                    }
                    foreach (var a in tsOb)
                    {
                        if (a.Positions[0] == mouse)
                        {
                            isplate = true;
                            break;
                        }
                    }
                    // 選択範囲が他の耐力壁と交差してしまった時は処理をスルー
                    var braceOb = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTAIRYOKU_KABE)).ToList();
                    foreach (var a in braceOb)
                    {
                        // Braces that only end at the joint are ignored; only a brace whose span
                        // passes through the joint blocks the change.
                        if (a.Positions[0] != mouse && a.Positions[1] != mouse)
                        {
                            if (GARROLIN.CadYouso.ValidCheck.Common.Positions(cadYousoDB, a.Positions[0], a.Positions[1]).Any(p => p == mouse))
                            {
                                brace = true;
                                break;
                            }
                        }
                    }
                    // The two beams to be joined must match in every listed attribute, because the
                    // joined beam keeps only beam1's attributes.
                    if (!brace && !isplate && beamList[0].item.たわみ種別 == beamList[1].item.たわみ種別 && beamList[0].item.梁種別 == beamList[1].item.梁種別 && beamList[0].item.材種 == beamList[1].item.材種 && beamList[0].item.梁幅 == beamList[1].item.梁幅 && beamList[0].item.梁せい == beamList[1].item.梁せい && beamList[0].item.左端金物番号 == beamList[1].item.左端金物番号 && beamList[0].item.右端金物番号 == beamList[1].item.右端金物番号 && beamList[0].item.たわみ種別 == beamList[1].item.たわみ種別 && beamList[0].item.耐風梁か == beamList[1].item.耐風梁か && beamList[0].item.耐風梁スパン == beamList[1].item.耐風梁スパン && beamList[0].item.耐風梁風圧力負担高さ == beamList[1].item.耐風梁風圧力負担高さ && beamList[0].item.耐風梁風力係数 == beamList[1].item.耐風梁風力係数 && beamList[0].item.耐風梁鉛直等分布荷重 == beamList[1].item.耐風梁鉛直等分布荷重)
                    {
                        // Drawing and property notifications are suspended and all edits go into
                        // one transaction, so a later failure can undo everything at once; the
                        // resume calls below run on every path of this branch.
                        cadYousoDB.cadEnv.SuspendDraw();
                        cadYousoDB.BeginTransaction("勝ち負け変更", false);
                        cadYousoDB.SuspendPropertyChanged();

                        // Remaining half of the through beam, from the joint to its end point; it
                        // is read before beam2's end is moved to the joint.
                        List<Position> result = new List<Position>();
                        result.Add(mouse);
                        result.Add(hariList[0].item.Pos[1]);
                        //図面データ上の梁の情報を書き換える
                        CadYousoHARI beam1 = hariYousos[beamCount].Clone() as CadYousoHARI;
                        beam1.Clone();
                        beam1.item.Pos[0] = spos;
                        beam1.item.Pos[1] = epos;
                        beam1.CreateFigure(cadEnv.drawControl2D);
                        cadYousoDB.ModifyYouso(beam1);
                        // beam2 is the through beam cut back to end at the joint; its other half
                        // is added again below as a new beam.
                        CadYousoHARI beam2 = hariList[0].Clone() as CadYousoHARI;
                        beam2.Clone();
                        beam2.item.Pos[1] = mouse;
                        beam2.CreateFigure(cadEnv.drawControl2D);
                        cadYousoDB.ModifyYouso(beam2);

                        //確認エラー処理のため、newItemBaseの情報を書き換える
                        Item oldItem = CadYousoHARI.newItemBase.jdtItem.Clone() as Item;
                        (CadYousoHARI.newItemBase.jdtItem as Item).梁種別 = hariList[0].item.梁種別;

                        // CheckAdd shows its own error when the result is invalid, so the invalid
                        // branch below only cancels.
                        var checkResult = CheckAdd(result);
                        if (checkResult.IsValid)
                        {
                            // CreateNewYouso is lazy: Any() builds one copy and the foreach
                            // enumerates again, building fresh copies; with two points it yields
                            // exactly one beam.
                            var youso = CreateNewYouso(checkResult);
                            if (youso.Any())
                            {
                                // 指定梁と重なり線形チェックをする壁と梁
                                var Check壁 = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoKABE)).ToList();
                                List<DrawItemBase> doneList = new List<DrawItemBase>();
                                // 1.新しい梁を追加
                                foreach (var a in youso)
                                {
                                    // Each new beam takes every attribute from the through beam
                                    // and then gets the checked end points, so nothing of the
                                    // template's own attributes remains.
                                    a.jdtItem = hariList[0].jdtItem.Clone() as ItemBase;
                                    a.jdtItem.Pos[0] = checkResult.Pos[0];
                                    a.jdtItem.Pos[1] = checkResult.Pos[1];
                                    doneList.Add(cadYousoDB.AddYouso(a, null, false));
                                }

                                List<DrawItemBase> relKabe = new List<DrawItemBase>();
                                if (!isplate)
                                {
                                    // 2.重なった壁と交差する梁の壁を抽出
                                    foreach (var a in Check壁)
                                    {
                                        // 交点
                                        V2D? CrossPoint1 = default(V2D);
                                        V2D? CrossPoint2 = default(V2D);

                                        // Collects walls for which G2.relLL against beam1's line,
                                        // with tolerance 0, is non-negative and G2.relLP of the
                                        // joint against the wall line is positive.
                                        if (G2.relLL(new V2D((double)a.Positions[0].x.posWorld, (double)a.Positions[0].y.posWorld),
                                                    new V2D((double)a.Positions[1].x.posWorld, (double)a.Positions[1].y.posWorld),
                                                    new V2D((double)beam1.item.Pos[0].x.posWorld, (double)beam1.item.Pos[0].y.posWorld),
                                                    new V2D((double)beam1.item.Pos[1].x.posWorld, (double)beam1.item.Pos[1].y.posWorld),
                                                    ref CrossPoint1, ref CrossPoint2, 0) >= 0 && G2.relLP(new V2D((double)a.Positions[0].x.posWorld, (double)a.Positions[0].y.posWorld),
                                                    new V2D((double)a.Positions[1].x.posWorld, (double)a.Positions[1].y.posWorld),
                                                    new V2D((double)mouse.x.posWorld, (double)mouse.y.posWorld)) > 0)
                                        {
                                            relKabe.Add(a);
                                        }
                                    }

                                    // 3.重なった壁の壁仕様が同じときは，壁を結合
                                    if (relKabe.Count > 1 && (relKabe[0].jdtItem as GARROLIN.JDT.SecKABE.Item).壁種別 == (relKabe[1].jdtItem as GARROLIN.JDT.SecKABE.Item).壁種別)
                                    {
                                        // Joins the first two collected walls: the wall whose
                                        // start is nearer the origin supplies the start, the other
                                        // the end. For example, start distances 1000 and 3000 keep
                                        // relKabe[0]'s start and take relKabe[1]'s end; equal
                                        // distances leave relKabe[0]'s copy unchanged.
                                        var kabeIn = relKabe[0].Clone() as CadYousoKABE;
                                        double len = V2D.Distance(new V2D(0, 0), new V2D((double)relKabe[0].jdtItem.Pos[0].x.posWorld, (double)relKabe[0].jdtItem.Pos[0].y.posWorld));
                                        double len2 = V2D.Distance(new V2D(0, 0), new V2D((double)relKabe[1].jdtItem.Pos[0].x.posWorld, (double)relKabe[1].jdtItem.Pos[0].y.posWorld));
                                        if (len < len2)
                                        {
                                            kabeIn.jdtItem.Pos[1] = new Position(relKabe[1].jdtItem.Pos[1]);
                                        }
                                        else if (len > len2)
                                        {
                                            kabeIn.jdtItem.Pos[0] = new Position(relKabe[1].jdtItem.Pos[0]);
                                            kabeIn.jdtItem.Pos[1] = new Position(relKabe[0].jdtItem.Pos[1]);
                                        }
                                        doneList.Add(cadYousoDB.AddYouso(kabeIn, null, false));

                                        // Every collected wall is deleted, including any beyond
                                        // the first two that took no part in the join.
                                        foreach (var a in relKabe)
                                        {
                                            cadYousoDB.DeleteYouso(a, null, false);
                                        }
                                    }

                                    // 4.重なった壁は削除して，晩分割
                                    foreach (var a in Check壁)
                                    {
                                        // Walls for which relLP of the joint returns 0 are split
                                        // in two at checkResult.Pos[0].
                                        if (G2.relLP(new V2D((double)a.Positions[0].x.posWorld, (double)a.Positions[0].y.posWorld),
                                                    new V2D((double)a.Positions[1].x.posWorld, (double)a.Positions[1].y.posWorld),
                                                    new V2D((double)mouse.x.posWorld, (double)mouse.y.posWorld)) == 0)
                                        {
                                            // The copy is cut to end at the joint; kabeOut saves
                                            // the original end first, because kabe2 is cloned from
                                            // the shortened wall and needs that end.
                                            var clone = a.Clone() as DrawItemBase;
                                            cadYousoDB.DeleteYouso(a, null, false);
                                            var kabeOut = new Position(clone.Positions[1]);
                                            clone.jdtItem.Pos[1] = checkResult.Pos[0];
                                            doneList.Add(cadYousoDB.AddYouso(clone, null, false));

                                            var kabe2 = clone.Clone() as DrawItemBase;
                                            kabe2.Positions[0] = checkResult.Pos[0];
                                            kabe2.Positions[1] = kabeOut;
                                            doneList.Add(cadYousoDB.AddYouso(kabe2, null, false));
                                        }
                                    }
                                }

                                //最後のオプション設定のチェック
                                if (isplate || !PostProcAdd(doneList))
                                {
                                    cadYousoDB.CancelTransaction(true);
                                }
                                else
                                {
                                    //最後に，勝ち・負けの梁を削除する
                                    cadYousoDB.DeleteYouso(hariYousos[repCount], null, false);
                                    cadYousoDB.IsModified = true;
                                    cadYousoDB.EndTransaction(false);
                                }
                            }
                            else
                            {
                                cadYousoDB.CancelTransaction(false);
                                // No beam was produced, so the transaction is cancelled and a
                                // generic error is shown.
                                Common.ErrorInfo(cadEnv, null);
                            }
                        }
                        else
                        {
                            cadYousoDB.CancelTransaction(false);
                        }
                        (CadYousoHARI.newItemBase.jdtItem as Item).梁種別 = oldItem.梁種別;
                        cadYousoDB.ResumePropertyChanged();
                        cadYousoDB.cadEnv.ResumeDraw();
                    }
                    else
                    {
                        // Only a crossing brace or an attribute mismatch produces a message; a
                        // column or strut on the joint skips the change without one.
                        if (brace)
                            strMsg = "勝ち負け変更すると、梁と耐力壁が交差となります";
                        else if (!isplate)
                        {
                            strMsg = "繋ぐ梁(負け→勝ち変更側)の仕様属性に違いがあります。";
                        }
                    }
                }

            }
            //　処理をスルーしたときのみエラーダイアログを表示する
            if (strMsg == string.Empty)
                e.Handled = true;
            else
            {
                // A message leaves the event unhandled and shows it; otherwise the double-click
                // counts as handled, even when no swap took place.
                e.Handled = false;
                Common.ErrorInfo(cadEnv, strMsg);
            }
        }

        /// <summary>
        /// Positionリストから要素を作成
        /// </summary>
        /// <param name="checkResult"></param>
        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // Points are taken in pairs and each pair becomes one beam; 4 points give 2 beams, and
            // a fifth unpaired point is ignored.
            int N = checkResult.Pos.Count / 2;
            for (int i = 0; i < N; i++)
            {
                // Each beam starts as a copy of the template on the current floor, so it inherits
                // the template's type and attributes before its ends are set.
                var youso = CadYousoHARI.newItemBase.CreateCopy(cadEnv.CurFloor, false) as CadYousoHARI;
                youso.jdtItem.Pos[0] = checkResult.Pos[i * 2];
                youso.jdtItem.Pos[1] = checkResult.Pos[i * 2 + 1];
                youso.Validation();
                DonePointSetup = true;

                // A small beam whose ends differ in both grid x and y indices is diagonal; its end
                // hardware and wind-beam settings are cleared, and the wind coefficient is set to
                // 1.
                if (youso.jdtItem.Pos[0].x.idx != youso.jdtItem.Pos[1].x.idx && youso.jdtItem.Pos[0].y.idx != youso.jdtItem.Pos[1].y.idx && (youso.jdtItem as Item).梁種別 == (int)item梁種別.小梁)
                {
                    (youso.jdtItem as Item).右端金物番号 = 0;
                    (youso.jdtItem as Item).左端金物番号 = 0;
                    (youso.jdtItem as Item).耐風梁か = false;
                    (youso.jdtItem as Item).耐風梁スパン = 0;
                    (youso.jdtItem as Item).耐風梁風圧力負担高さ = 0;
                    (youso.jdtItem as Item).耐風梁風力係数 = 1;
                    (youso.jdtItem as Item).耐風梁鉛直等分布荷重 = 0;
                }

                // 片持ち is stored as a directional はね出し type, left or right according to the swap
                // flag from AdjustPoint.
                if ((youso.jdtItem as Item).梁種別 == (int)item梁種別.片持ち)
                {
                    if (!isSwapP1P2)
                    {
                        (youso.jdtItem as Item).梁種別 = (int)item梁種別.はね出し左;
                    }
                    else
                    {
                        (youso.jdtItem as Item).梁種別 = (int)item梁種別.はね出し右;
                    }
                }

                // 小屋梁 is likewise stored as 小屋ハ左 or 小屋ハ右 according to the swap flag.
                if ((youso.jdtItem as Item).梁種別 == (int)item梁種別.小屋梁)
                {
                    if (!isSwapP1P2)
                    {
                        (youso.jdtItem as Item).梁種別 = (int)item梁種別.小屋ハ左;
                    }
                    else
                    {
                        (youso.jdtItem as Item).梁種別 = (int)item梁種別.小屋ハ右;
                    }
                }

                DonePointSetup = true;
                yield return youso;
            }
            yield break;
        }

        /// <summary>
        /// このPosリストを追加していいかどうか判定する
        /// </summary>
        /// <param name="Pos"></param>
        /// <returns></returns>
        public override ValidCheckResult CheckAdd(IList<Position> Pos)
        {
            // Type-specific validators run only when the base check passes, and each one replaces
            // the base result instead of combining with it.
            ValidCheckResult result = base.CheckAdd(Pos);
            if (result.IsValid)
            {
                // These tests are separate ifs, so when more than one matches, the last matching
                // validator decides the result.
                if ((CadYousoHARI.newItemBase.jdtItem as Item).梁種別 == 1)
                {
                    result = HARI一般.IsValidPoint(cadYousoDB, Floor, Pos, false);
                }

                if ((CadYousoHARI.newItemBase.jdtItem as Item).梁種別 == (int)item梁種別.小梁)
                {
                    result = HARI小梁.IsValidPoint(cadYousoDB, Floor, Pos, false);
                }

                if ((CadYousoHARI.newItemBase.jdtItem as Item).梁種別 == (int)item梁種別.丸太梁)
                {
                    result = HARI丸太.IsValidPoint(cadYousoDB, Floor, Pos, false);
                }

                if (CadYousoHARI.newItemBase.Is土台)
                    result = HARI土台.IsValidPoint(cadYousoDB, Floor, Pos, false);

                if (CadYousoHARI.newItemBase.Is小屋梁)
                    result = HARI小屋梁.IsValidPoint(cadYousoDB, Floor, Pos, false);

                // The はね出し and 片持ち validators receive the swap flag from AdjustPoint; the others
                // are passed false.
                if (CadYousoHARI.newItemBase.Isはね出し)
                    result = HARIはね出し.IsValidPoint(cadYousoDB, Floor, Pos, isSwapP1P2);

                if (CadYousoHARI.newItemBase.Is片持ち)
                    result = HARI片持ち.IsValidPoint(cadYousoDB, Floor, Pos, isSwapP1P2);

                // This error display only runs after the base check has passed.
                if (result.IsValid == false)
                {
                    Common.ErrorInfo(cadEnv, null);
                }
            }
            return result;
        }

        /// <summary>
        /// コンテクストメニューを開くタイミングで表示するメニューを返す
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<Control> CadContextMenuOpening()
        {
            // Base menu items come first; the beam-direction items are added only when something
            // is selected.
            foreach (var a in base.CadContextMenuOpening())
                yield return a;

            if (cadEnv.SelectedItems.Count > 0)
            {
                yield return new Separator();
                yield return new MenuItem()
                {
                    Header = "X方向の梁のみを選択",
                    Command = new CommandBase((object parameter) =>
                    {
                        // Enabled only when some selected item has bit 58 set in its select mask,
                        // the bit this item's header names as the X direction.
                        return cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 58)) != 0).Any();
                    }, (object parameter) =>
                    {
                        List<DrawItemBase> selected = cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 58)) != 0).ToList();
                        // Replaces the selection with only the matching items.
                        cadEnv.SelectItems(selected, 0);
                    })
                };

                yield return new MenuItem()
                {
                    Header = "Y方向の梁のみを選択",
                    Command = new CommandBase((object parameter) =>
                    {
                        // Same as the X command, using bit 57 for the Y direction.
                        return cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 57)) != 0).Any();
                    }, (object parameter) =>
                    {
                        List<DrawItemBase> selected = cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 57)) != 0).ToList();
                        cadEnv.SelectItems(selected, 0);
                    })
                };

                yield return new MenuItem()
                {
                    Header = "斜め方向の梁のみを選択",
                    Command = new CommandBase((object parameter) =>
                    {
                        // Same again, using bit 56 for diagonal beams.
                        return cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 56)) != 0).Any();
                    }, (object parameter) =>
                    {
                        List<DrawItemBase> selected = cadEnv.SelectedItems.Where(a => (a.drawSegment.SelectBitMask & (1ul << 56)) != 0).ToList();
                        cadEnv.SelectItems(selected, 0);
                    })
                };

            }
        }
    }
}
