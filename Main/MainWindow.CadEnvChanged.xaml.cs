/*
 * Keeps the main window and its drawing controls in step with the CAD environment object cadEnv by
 * handling its PropertyChanged event. The handler compares the changed property's name against
 * fixed names and name prefixes, and runs each matching block in turn. The blocks are separate ifs
 * rather than an else-if chain. Most blocks rebuild a ulong bit mask: the 2D display mask,
 * back-draw mask, 3D mask, text-attribute mask or selection mask. Each one clears a group of bits
 * (floor, layer or axis) and ORs in the bits for the flags that are currently enabled. A floor
 * change also cancels the running operation, recomputes the selection flags, refreshes the
 * property panels and limits three item kinds to drawing on the current floor only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;
using GARROLIN.YousoUI;
using GARROLIN.JDT;
using GARROLIN;
using PictureWriter;
using Common = GARROLIN.YousoUI.Common;


namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, CadOperate.ICadOperation
    {
        /// <summary>
        /// Handles PropertyChanged from cadEnv, with e.PropertyName choosing the work. Exact names
        /// such as "CurFloor" must match in full. The "isDisp", "isSelectable", "MouseOverItem" and
        /// "SelectedItems" checks use IndexOf(...) == 0, so they fire for any name that starts with
        /// that text. For example, "isDisp梁成" and "isDispAxisX" both run the same display-mask
        /// rebuild. The method never returns early, so the CmdDoInput refresh at the end runs for
        /// every raised name, including names no block matches.
        /// </summary>
        void CadEnv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies the error text from cadEnv into the window's own ErrorInfo, so that bindings
            // on the window see it.
            if (e.PropertyName == "ErrorInfo")
            {
                ErrorInfo = cadEnv.ErrorInfo;
            }
            // The pending last-added item is dropped before the message is copied to the window's
            // NotifyFromMain.
            if (e.PropertyName == "NotifyFromMain")
            {
                cadEnv.LastAddYouso = null;
                NotifyFromMain = cadEnv.NotifyFromMain;
            }
            if (e.PropertyName == "CurMousePosGrid")
            {
                // Only the string form of the grid position is kept; the window's textGridPos
                // holds that text, not the position object.
                textGridPos = cadEnv.CurMousePosGrid.ToString();
            }
            // Floor switch: the largest block. Its steps run in order between contrl.Suspend() and
            // contrl.Resume() at the end of the block.
            if (e.PropertyName == "CurFloor")
            {
                cadEnv.LastAddYouso = null;
                // Forgets the operation mode remembered from the last single selection. The
                // SelectedItems block below sets it again when exactly one item of a known type is
                // selected.
                this.lastOperate = CadOperate.CadEnv.EOpeMode._None;

                contrl.Suspend();

                // Cancels any in-progress operation before masks and selection change, so it does
                // not continue on the new floor.
                CancelOperation();

                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode._None)
                {
                    cadEnv.SelectItemClear();
                }
                cadEnv.SelectItemClear();

                // Merges the current floor's floor bit into the 2D display mask through
                // Common.BitMaskSet, so the newly chosen floor is part of what is drawn.
                cadEnv.DisplayMask = Common.BitMaskSet(cadEnv.DisplayMask, Common.GetBitFloor(cadEnv.CurFloor));
                // Replaces every floor bit in the selection mask with the current floor's bit
                // alone, and leaves layer and axis bits untouched. For example, if the mask held
                // the floor bits of two floors plus some layer bits, afterwards it holds only the
                // current floor's bit plus the same layer bits. Items on other floors then fall
                // outside the selection mask.
                cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~(ulong)EBitFloor._MASK) | (ulong)Common.GetBitFloor(cadEnv.CurFloor);

                // The tab list can be null, and then tab syncing and focus are skipped.
                // FirstOrDefault leaves selFloorTab null when no tab's floorDef equals the current
                // floor.
                if (lstFloorTabs != null)
                {
                    this.selFloorTab = lstFloorTabs.FirstOrDefault(a => a.floorDef == cadEnv.CurFloor);
                    cadEnv.drawControl2D.Focus();
                }

                cadEnv.isVisible柱 = cadEnv.CurFloorIs小屋 == false && cadYousoDB.cadEnv.CurFloor.No != 0;
                // isVisible束 is always the opposite of isVisible柱. The else branch further down
                // relies on this, so that exactly one of its two ifs fires.
                cadEnv.isVisible束 = cadEnv.isVisible柱 == false;

                // isSel becomes true when the current mode's new-item template (newItemBase)
                // reports IsValid false for the current floor. It is also true when the mode is
                // 寸法線 or _None, where no template is checked. Modes not listed below leave isSel
                // false.
                var isSel = false;
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.柱)
                {
                    if (CadYousoHASHIRA.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.束)
                {
                    if (CadYousoTSUKA.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.壁)
                {
                    if (CadYousoKABE.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.耐力壁)
                {
                    if (CadYousoTAIRYOKU_KABE.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.梁)
                {
                    if (CadYousoHARI.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.床根太)
                {
                    if (CadYousoNEDA_DIRECTION.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.屋根根太)
                {
                    if (CadYousoPNEDA.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.床面外周)
                {
                    if (CadYousoGAISYUU.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.壁量床外周)
                {
                    if (CadYousoTGAISYUU.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                // 寸法線 mode has no template check and always takes the isSel path.
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.寸法線)
                {
                    isSel = true;
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.線荷重)
                {
                    if (CadYousoSHARI.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIX布基礎)
                {
                    if (CadYousoBUZAIX布基礎.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIX偏芯布基礎)
                {
                    if (CadYousoBUZAIX偏芯布基礎.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎)
                {
                    if (CadYousoBUZAIXべた基礎.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎梁)
                {
                    if (CadYousoBUZAIXべた基礎梁.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIX地中梁短期)
                {
                    if (CadYousoBUZAIX地中梁短期.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.BUZAIX地中梁長期)
                {
                    if (CadYousoBUZAIX地中梁長期.newItemBase.IsValid(cadYousoDB.cadEnv.CurFloor) == false)
                    {
                        isSel = true;
                    }
                }
                // With no operation mode, the isSel path is taken as well. The property panel is
                // still skipped there, because the checks further down test for _None.
                if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode._None)
                {
                    isSel = true;
                }

                // On the isSel path the selection is cleared again, and one of cadEnv's isSel
                // flags is turned on, chosen by floor kind and mode.
                if (isSel)
                {
                    cadEnv.SelectItemClear();

                    // Non-基礎 floors: 屋根根太, 柱, 束 and 寸法線 each map to a fixed flag. Any other mode
                    // sets 束 or 柱 depending on which of the two is visible on this floor.
                    if (cadEnv.CurFloor.is基礎 == false)
                    {
                        if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.屋根根太)
                        {
                            cadEnv.isSel床根太 = true;
                        }
                        else if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.柱)
                        {
                            cadEnv.isSel束 = true;
                        }
                        else if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.束)
                        {
                            cadEnv.isSel柱 = true;
                        }
                        else if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.寸法線)
                        {
                            cadEnv.isSel寸法線 = true;
                        }
                        else
                        {
                            // Because isVisible束 is the negation of isVisible柱, exactly one of
                            // these two ifs runs. If 柱 is visible, isSel柱 is set; otherwise isSel束
                            // is set.
                            if(cadEnv.isVisible柱 == false)
                            {
                                cadEnv.isSel束 = true;
                            }
                            if(cadEnv.isVisible束 == false)
                            {
                                cadEnv.isSel柱 = true;
                            }
                        }
                    }
                    else
                    {
                        if (cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.寸法線)
                        {
                            cadEnv.isSel寸法線 = true;
                        }
                        else
                        {
                            cadEnv.isSelBUZAIX布基礎 = true;
                        }
                    }

                    // Both the isSel path and the other path hand the new floor to the property
                    // panel, but only when a real operation mode is active.
                    if (cadEnv.CurOpeMode != CadOperate.CadEnv.EOpeMode._None)
                    {
                        ucPropertyPanel.SetCurFloor(cadEnv.CurFloor);
                    }
                }
                else
                {
                    if (cadEnv.CurOpeMode != CadOperate.CadEnv.EOpeMode._None)
                    {
                        ucPropertyPanel.SetCurFloor(cadEnv.CurFloor);
                    }
                }
                // Paste availability is re-evaluated because the current floor has changed.
                CmdPaste.OnCanExecuteChanged();

                // Passes null as the item, so the property view no longer shows an item from the
                // previous floor.
                this.ucPropertyView.SetItem(cadYousoDB, null);

                // Collects every item on every floor except the current one. EnumFloor is called
                // with true, and the result is materialized with ToList so that it can be filtered
                // several times below.
                var lstTemp = cadYousoDB.EnumFloor(true).Where(a => a.floorID != cadEnv.CurFloor).SelectMany(a => a.Items).ToList();

                // Turns the NEDA_DIRECTION draw bit off for these items on other floors. Together
                // with the matching step on lstTemp2, this means such items are drawn only on the
                // current floor.
                lstTemp.Where(a => a.typeElem.Item2 == typeof(CadYousoNEDA_DIRECTION)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOff(a.drawSegment.DrawBitMask, EBitYouso.NEDA_DIRECTION);
                });
                // Same rule for PNEDA items: their PNEDA draw bit is cleared on every floor that
                // is not current.
                lstTemp.Where(a => a.typeElem.Item2 == typeof(CadYousoPNEDA)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOff(a.drawSegment.DrawBitMask, EBitYouso.PNEDA);

                });

                // Collects the items of the current floor only. Its bits are switched on so that
                // returning to a floor restores what an earlier switch turned off.
                var lstTemp2 = cadYousoDB.EnumFloor(true).Where(a => a.floorID == cadEnv.CurFloor).SelectMany(a => a.Items).ToList();
                lstTemp2.Where(a => a.typeElem.Item2 == typeof(CadYousoNEDA_DIRECTION)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOn(a.drawSegment.DrawBitMask, EBitYouso.NEDA_DIRECTION);
                });
                lstTemp2.Where(a => a.typeElem.Item2 == typeof(CadYousoPNEDA)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOn(a.drawSegment.DrawBitMask, EBitYouso.PNEDA);
                });

                // Dimension-line items (CadYousoSUNPOSEN) follow the same current-floor-only rule.
                // Their SUNPOSEN bit is turned off on other floors and on for the current floor on
                // the next step.
                lstTemp.Where(a => a.typeElem.Item2 == typeof(CadYousoSUNPOSEN)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOff(a.drawSegment.DrawBitMask, EBitYouso.SUNPOSEN);
                });
                lstTemp2.Where(a => a.typeElem.Item2 == typeof(CadYousoSUNPOSEN)).ToList().ForEach(a =>
                {
                    a.drawSegment.DrawBitMask = Common.BitMaskOn(a.drawSegment.DrawBitMask, EBitYouso.SUNPOSEN);
                });
                // Pairs with the Suspend at the start of the floor block. All mask and draw-bit
                // changes above are made while the control is suspended.
                contrl.Resume();
            }
            // Rebuilds the back-draw mask when the set of back-drawn floors changes. This only
            // happens when the floor tabs exist; with a null tab list nothing is done.
            if (e.PropertyName == "BackDrawFloor1")
            {
                if (lstFloorTabs != null)
                {
                    contrl.Suspend();

                    // 一旦、全て表示を止める
                    var dispMask = (cadEnv.DisplayMask & ~(ulong)EBitFloor._MASK);
                    // Each floor in BackDrawFloor1 adds its floor bit. For example, a DisplayMask
                    // holding the 1F bit, with BackDrawFloor1 = {2F}, yields a mask holding the 2F
                    // bit and not the 1F bit. An empty BackDrawFloor1 leaves no floor bits set.
                    foreach (var floorCur in cadEnv.BackDrawFloor1)
                    {
                        dispMask |= (ulong)Common.GetBitFloor(floorCur);
                    }
                    // Sets every layer bit for the back-draw, then makes BACKFIGURE follow
                    // isDispJWW. The back-drawn floors thus show all item kinds, whatever the
                    // layer flags of the main display say.
                    dispMask |= (ulong)EBitYouso._MASK;
                    if (cadEnv.isDispJWW)
                    {
                        dispMask |= (ulong)EBitYouso.BACKFIGURE;
                    }
                    else
                    {
                        dispMask &= ~(ulong)EBitYouso.BACKFIGURE;
                    }
                    cadEnv.DisplayMaskBackDraw1 = dispMask;

                    contrl.Resume();

                    // Lets every floor tab re-read its IsBackDisp value after the mask has been
                    // stored.
                    foreach (var tabItem in lstFloorTabs)
                    {
                        tabItem.OnPropertyChanged("IsBackDisp");
                    }
                }
            }
            // Rebuilds the 3D floor mask when the set of floors drawn in 3D changes.
            if (e.PropertyName == "DrawFloor3D")
            {
                // UC階選択's 3D ticks show the same set through IsCheck3D表示_*.
                foreach (var floor in new[] { "0F", "1F", "2F", "3F", "11F", "12F", "13F", "PH" })
                {
                    // Raises one change notification for each of the eight floor names listed, so
                    // that every IsCheck3D表示_ property is re-read. This happens before the
                    // tab-list check, so it runs even when lstFloorTabs is null.
                    OnPropertyChanged("IsCheck3D表示_" + floor);
                }
                if (lstFloorTabs != null)
                {
                    cadDrawControl3D0.Suspend();

                    //一旦、全て表示を止める
                    var dispMask = (cadEnv.DisplayMaskDraw3D & ~(ulong)EBitFloor._MASK);
                    // Keeps the non-floor bits of DisplayMaskDraw3D, and sets floor bits only for
                    // floors in DrawFloor3D. An empty DrawFloor3D leaves no floor bits set in the
                    // 3D mask.
                    foreach (var floorCur in cadEnv.DrawFloor3D)
                    {
                        dispMask |= (ulong)Common.GetBitFloor(floorCur);
                    }
                    cadEnv.DisplayMaskDraw3D = dispMask;

                    // Pairs with the Suspend on cadDrawControl3D0 above. Here Resume is called
                    // with false, unlike the parameterless Resume used on contrl.
                    cadDrawControl3D0.Resume(false);

                    // Tabs are told to re-read IsDisp3D only after the new 3D mask has been
                    // stored.
                    foreach (var tabItem in lstFloorTabs)
                    {
                        tabItem.OnPropertyChanged("IsDisp3D");
                    }
                }
            }
            // Any display flag change rebuilds the layer, text, axis and back-draw masks from all
            // flags at once, not just the flag that changed. The work sits between SuspendDraw and
            // ResumeDraw.
            if(e.PropertyName.IndexOf("isDisp") == 0)
            {
                cadEnv.SuspendDraw();

                ulong uiBitShow = 0;
                // SYUGA and 地中梁短期 are always in the layer mask, whatever the flags below say.
                // EBitYouso has no SYUGA; the wall-amount drawings (eccentricity, centre of rigidity) are a guess.
                uiBitShow |= (ulong)(EBitYouso.ECCENTRICITY | EBitYouso.CENTER_RIGIDITY);
                uiBitShow |= (ulong)(EBitYouso.BUZAIX地中梁短期 | EBitYouso.BUZAIX地中梁短期);
                // Each enabled display flag adds its layer bit, taken from Common.GetBitLayer for
                // the item or section type, or a fixed EBitYouso bit. Flags that are off add
                // nothing. The combined bits are merged into DisplayMask with BitMaskSet at the
                // end.
                if (cadEnv.isDisp火打ち)
                {
                    uiBitShow |= (ulong)EBitYouso.火打ち;
                }
                if (cadEnv.isDispJWW)
                {
                    uiBitShow |= (ulong)EBitYouso.BACKFIGURE;
                }
                if (cadEnv.isDisp柱)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecHASHIRA.Item));
                }
                if (cadEnv.isDisp束)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecTSUKA.Item));
                }
                if (cadEnv.isDisp耐力壁)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecTAIRYOKU_KABE.Item));
                }
                if (cadEnv.isDisp壁)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKABE.Item));
                }
                if (cadEnv.isDisp梁)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecHARI.Item));
                }
                if (cadEnv.isDisp床根太)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecNEDA_DIRECTION.Item));
                }
                if (cadEnv.isDisp屋根根太)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecPNEDA.Item));
                }
                if (cadEnv.isDisp線荷重)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecSHARI.Item));
                }
                if (cadEnv.isDisp床面外周)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecGAISYUU.Item));
                }
                if (cadEnv.isDisp壁量床外周)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecTGAISYUU.Item));
                }
                if (cadEnv.isDisp寸法線)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecSUNPOSEN.Item));
                }
                if (cadEnv.isDispBUZAIX布基礎)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX布基礎));
                }
                if (cadEnv.isDispBUZAIX偏芯布基礎)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX偏芯布基礎));
                }
                if (cadEnv.isDispBUZAIXべた基礎)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIXべた基礎));
                }
                // This flag is mapped through the CadYousoBUZAIXべた基礎梁 type, while its neighbours
                // use the SecKISO_BUZAIX nested types. The selectable block below does the same.
                if (cadEnv.isDispBUZAIXべた基礎梁)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(CadYousoBUZAIXべた基礎梁));
                }
                if (cadEnv.isDispBUZAIX地中梁短期)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX地中梁短期));
                }
                if (cadEnv.isDispBUZAIX地中梁長期)
                {
                    uiBitShow |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX地中梁長期));
                }
                // Merges the collected layer bits into the 2D display mask through BitMaskSet,
                // with the value cast to EBitYouso.
                cadEnv.DisplayMask = Common.BitMaskSet(cadEnv.DisplayMask, (EBitYouso)uiBitShow);

                // The text-attribute mask starts from the _常時表示用予約 bit alone, so that bit is
                // present even when every attribute flag is off. Each enabled flag then adds its
                // EBitAttr bit.
                ulong uiBitShowText = (ulong)EBitAttr._常時表示用予約;
                if (cadEnv.isDisp柱材種)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_K;
                }
                if (cadEnv.isDisp柱寸法)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_S;
                }
                if (cadEnv.isDisp柱追加加重)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_W;
                }
                if (cadEnv.isDisp柱金物)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_H1;
                }
                if (cadEnv.isDisp柱梁継手)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_H2;
                }
                if (cadEnv.isDisp柱N値)
                {
                    uiBitShowText |= (ulong)EBitAttr.HASHIRA_N;
                }
                if (cadEnv.isDisp束追加加重)
                {
                    uiBitShowText |= (ulong)EBitAttr.TSUKA_W;
                }
                if (cadEnv.isDisp耐力壁面材)
                {
                    uiBitShowText |= (ulong)EBitAttr.TAIRYOKUKABE_S;
                }
                if (cadEnv.isDisp耐力壁天端間高)
                {
                    uiBitShowText |= (ulong)EBitAttr.TAIRYOKUKABE_H;
                }
                if (cadEnv.isDisp梁材種)
                {
                    uiBitShowText |= (ulong)EBitAttr.HARI_K;
                }
                if (cadEnv.isDisp梁幅)
                {
                    uiBitShowText |= (ulong)EBitAttr.HARI_S;
                }
                if (cadEnv.isDisp梁成)
                {
                    uiBitShowText |= (ulong)EBitAttr.HARI_W;
                }
                if (cadEnv.isDisp梁金物)
                {
                    uiBitShowText |= (ulong)EBitAttr.HARI_H;
                }
                if (cadEnv.isDisp床根太種類)
                {
                    uiBitShowText |= (ulong)EBitAttr.NEDADIRECTION_K;
                }
                if (cadEnv.isDisp床根太耐力)
                {
                    uiBitShowText |= (ulong)EBitAttr.NEDADIRECTION_S;
                }
                if (cadEnv.isDisp屋根根太種類)
                {
                    uiBitShowText |= (ulong)EBitAttr.PNEDA_K;
                }
                if (cadEnv.isDisp屋根根太耐力)
                {
                    uiBitShowText |= (ulong)EBitAttr.PNEDA_S;
                }
                if (cadEnv.isDisp線荷重荷重)
                {
                    uiBitShowText |= (ulong)EBitAttr.SHARI_S;
                }
                if (cadEnv.isDispAttrBUZAIX布基礎_T)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX布基礎_T;
                }
                if (cadEnv.isDispAttrBUZAIX布基礎_基礎タイプ)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX布基礎_基礎タイプ;
                }
                if (cadEnv.isDispAttrBUZAIX布基礎_地中基礎幅)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX布基礎_地中基礎幅;
                }
                if (cadEnv.isDispAttrBUZAIX布基礎_立上りh1)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX布基礎_立上りh1;
                }
                if (cadEnv.isDispAttrBUZAIX布基礎_立上りh2)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX布基礎_立上りh2;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎_T)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎_T;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎_種別)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎_種別;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎_スラブタイプ)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎_スラブタイプ;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎_スラブ厚)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎_スラブ厚;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎梁_基礎タイプ)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎梁_基礎タイプ;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎梁_地中基礎幅)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎梁_地中基礎幅;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎梁_立上りh1)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎梁_立上りh1;
                }
                if (cadEnv.isDispAttrBUZAIXべた基礎梁_立上りh2)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIXべた基礎梁_立上りh2;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁短期_T)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁短期_T;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁短期_梁成)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁短期_梁成;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁短期_梁幅)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁短期_梁幅;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁短期_上部主筋)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁短期_上部主筋;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁短期_下部主筋)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁短期_下部主筋;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁長期_T)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁長期_T;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁長期_梁成)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁長期_梁成;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁長期_梁幅)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁長期_梁幅;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁長期_上部主筋)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁長期_上部主筋;
                }
                if (cadEnv.isDispAttrBUZAIX地中梁長期_下部主筋)
                {
                    uiBitShowText |= (ulong)EBitAttr.BUZAIX地中梁長期_下部主筋;
                }
                // The same text mask is written to both the 2D and 3D text masks, replacing them
                // outright instead of merging into them.
                cadEnv.DisplayTextMask = uiBitShowText;
                cadEnv.DisplayTextMaskDraw3D = uiBitShowText;

                // uiBitShow is reused for the axis bits; it is reset to 0 first, so no layer bits
                // leak into the EBitAxis merge.
                uiBitShow = 0;
                if (cadEnv.isDispAxisX)
                {
                    uiBitShow |= (ulong)EBitAxis.AxisX;
                }
                if (cadEnv.isDispAxisY)
                {
                    uiBitShow |= (ulong)EBitAxis.AxisY;
                }
                if (cadEnv.isDispAxisDiagonal)
                {
                    uiBitShow |= (ulong)EBitAxis.AxisDiagonal;
                }

                // Merges the axis bits into DisplayMask through the EBitAxis overload of
                // BitMaskSet.
                cadEnv.DisplayMask = Common.BitMaskSet(cadEnv.DisplayMask, (EBitAxis)uiBitShow);

                // Repeats the back-draw rebuild with the BitMaskSet, BitMaskOn and BitMaskOff
                // helpers. A change to isDispJWW, which starts with "isDisp", therefore also
                // updates BACKFIGURE in DisplayMaskBackDraw1.
                uiBitShow = 0;
                foreach (var floorCur in cadEnv.BackDrawFloor1)
                {
                    uiBitShow |= (ulong)Common.GetBitFloor(floorCur);
                }
                cadEnv.DisplayMaskBackDraw1 = Common.BitMaskSet(cadEnv.DisplayMaskBackDraw1, (EBitFloor)uiBitShow);
                cadEnv.DisplayMaskBackDraw1 = Common.BitMaskSet(cadEnv.DisplayMaskBackDraw1, (EBitYouso._MASK));
                if (cadEnv.isDispJWW)
                {
                    cadEnv.DisplayMaskBackDraw1 = Common.BitMaskOn(cadEnv.DisplayMaskBackDraw1, EBitYouso.BACKFIGURE);
                }
                else
                {
                    cadEnv.DisplayMaskBackDraw1 = Common.BitMaskOff(cadEnv.DisplayMaskBackDraw1, EBitYouso.BACKFIGURE);
                }

                // Pairs with SuspendDraw at the start of the isDisp block.
                cadEnv.ResumeDraw();
            }
            // Rebuilds the selection mask from every isSelectable flag. The mask starts from the
            // current mask with all layer bits cleared, so only the flags that are on end up
            // selectable.
            if (e.PropertyName.IndexOf("isSelectable") == 0)
            {
                var uiSelectMask = (cadEnv.uiSelectMask & ~(ulong)EBitYouso._MASK);

                if (cadEnv.isSelectable柱)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecHASHIRA.Item));
                }
                if (cadEnv.isSelectable束)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecTSUKA.Item));
                }
                if (cadEnv.isSelectable耐力壁)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecTAIRYOKU_KABE.Item));
                }
                if (cadEnv.isSelectable壁)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKABE.Item));
                }
                if (cadEnv.isSelectable梁)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecHARI.Item));
                }
                if (cadEnv.isSelectable床根太)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecNEDA_DIRECTION.Item));
                }
                if (cadEnv.isSelectable屋根根太)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecPNEDA.Item));
                }
                if (cadEnv.isSelectable線荷重)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecSHARI.Item));
                }
                if (cadEnv.isSelectable床面外周)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecGAISYUU.Item));
                }
                if (cadEnv.isSelectable壁量床外周)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecTGAISYUU.Item));
                }
                if (cadEnv.isSelectableBUZAIX布基礎)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX布基礎));
                }
                if (cadEnv.isSelectableBUZAIX偏芯布基礎)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX偏芯布基礎));
                }
                if (cadEnv.isSelectableBUZAIXべた基礎)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIXべた基礎));
                }
                if (cadEnv.isSelectableBUZAIXべた基礎梁)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(CadYousoBUZAIXべた基礎梁));
                }
                if (cadEnv.isSelectableBUZAIX地中梁短期)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX地中梁短期));
                }
                if (cadEnv.isSelectableBUZAIX地中梁長期)
                {
                    uiSelectMask |= (ulong)Common.GetBitLayer(typeof(SecKISO_BUZAIX.BUZAIX地中梁長期));
                }

                // Axis bits are cleared before the axis flags are applied, so an axis flag that
                // was switched off loses its bit.
                uiSelectMask &= ~(ulong)(EBitAxis.AxisX | EBitAxis.AxisY | EBitAxis.AxisDiagonal);
                if (cadEnv.isSelectableAxisX)
                {
                    uiSelectMask |= (ulong)EBitAxis.AxisX;
                }
                if (cadEnv.isSelectableAxisY)
                {
                    uiSelectMask |= (ulong)EBitAxis.AxisY;
                }
                if (cadEnv.isSelectableAxisDiagonal)
                {
                    uiSelectMask |= (ulong)EBitAxis.AxisDiagonal;
                }

                // The layer and axis part is stored first. The next line then replaces the floor
                // bits.
                cadEnv.uiSelectMask = uiSelectMask;

                // Copies the floor bits of DisplayMask into the selection mask and keeps its other
                // bits. For example, if DisplayMask has the 1F and 2F floor bits set, items on
                // both floors become selectable, even though a floor change sets only the current
                // floor's bit.
                cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~(ulong)EBitFloor._MASK) | (cadEnv.DisplayMask & ((ulong)EBitFloor._MASK));
            }
            if (e.PropertyName.IndexOf("MouseOverItem") == 0)
            {
                // Shows the item under the mouse in the property view.
                this.ucPropertyView.SetItem(cadYousoDB, cadEnv.MouseOverItem);
            }
            // Reacts to selection changes. The branch body runs only when SetItems returns a count
            // above zero.
            if (e.PropertyName.IndexOf("SelectedItems") == 0)
            {
                if (ucPropertyPanel.SetItems(cadEnv.SelectedItems) > 0)
                {
                    // With exactly one selected item, its exact runtime type picks lastOperate.
                    // The check compares with GetType(), so a subclass of a listed type matches
                    // nothing. An unlisted type leaves lastOperate as it was.
                    if (cadEnv.SelectedItems.Count() == 1)
                    {
                        var classType = cadEnv.SelectedItems.First().GetType();
                        if (classType == typeof(CadYousoHARI))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.梁;
                        }
                        if (classType == typeof(CadYousoHASHIRA))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.柱;
                        }
                        if (classType == typeof(CadYousoTSUKA))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.束;
                        }
                        if (classType == typeof(CadYousoTAIRYOKU_KABE))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.耐力壁;
                        }
                        if (classType == typeof(CadYousoKABE))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.壁;
                        }
                        if (classType == typeof(CadYousoSHARI))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.線荷重;
                        }
                        if (classType == typeof(CadYousoGAISYUU))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.床面外周;
                        }
                        if (classType == typeof(CadYousoTGAISYUU))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.壁量床外周;
                        }
                        if (classType == typeof(CadYousoSUNPOSEN))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.寸法線;
                        }
                        if (classType == typeof(CadYousoNEDA_DIRECTION))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.床根太;
                        }
                        if (classType == typeof(CadYousoPNEDA))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.屋根根太;
                        }
                        if (classType == typeof(CadYousoBUZAIX布基礎))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIX布基礎;
                        }
                        if (classType == typeof(CadYousoBUZAIX偏芯布基礎))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIX偏芯布基礎;
                        }
                        if (classType == typeof(CadYousoBUZAIXべた基礎))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎;
                        }
                        if (classType == typeof(CadYousoBUZAIXべた基礎梁))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎梁;
                        }
                        if (classType == typeof(CadYousoBUZAIX地中梁短期))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIX地中梁短期;
                        }
                        if (classType == typeof(CadYousoBUZAIX地中梁長期))
                        {
                            this.lastOperate = CadOperate.CadEnv.EOpeMode.BUZAIX地中梁長期;
                        }
                    }
                }
                // An empty selection switches the event server back into input mode by calling
                // DoModeInput with true.
                if (cadEnv.SelectedItems.Any() == false)
                {
                    eventServer.DoModeInput(true);
                }
                // After any selection change, the pending last-added item is dropped. Delete,
                // paste and input availability are then re-evaluated, and the window's notice text
                // is blanked.
                cadEnv.LastAddYouso = null;
                CmdDelete.OnCanExecuteChanged();
                CmdPaste.OnCanExecuteChanged();
                CmdDoInput.OnCanExecuteChanged();
                NotifyFromMain = "";
            }
            // Switching dimMode remakes all drawings in cadYousoDB and resends the grid lines to
            // contrl. Both steps happen while the control is suspended.
            if(e.PropertyName == "dimMode")
            {
                contrl.Suspend();
                this.cadYousoDB.RemakeAllDraw();

                // In 可変 mode, grid lines are placed at each grid's posWorld; in every other mode,
                // they are placed at posDisp. Each position is cast to float and paired with the
                // grid's Name.
                if(cadEnv.dimMode == CadOperate.EDimMode.可変)
                {
                    var lstX = cadYousoDB.GridX.Select(a => ((float)a.posWorld, a.Name)).ToList();
                    var lstY = cadYousoDB.GridY.Select(a => ((float)a.posWorld, a.Name)).ToList();
                    contrl.SetAreadGrid(this, 0xFF404040u, lstX, lstY);
                }
                else
                {
                    var lstX = cadYousoDB.GridX.Select(a => ((float)a.posDisp, a.Name)).ToList();
                    var lstY = cadYousoDB.GridY.Select(a => ((float)a.posDisp, a.Name)).ToList();
                    contrl.SetAreadGrid(this, 0xFF404040u, lstX, lstY);
                }


                contrl.Resume();
            }
            if (e.PropertyName == "IsVisibleTempRect")
            {
                // Both corners are converted from world to view coordinates before the visibility
                // flag is copied. The control then shows the rectangle with positions that match
                // the current view.
                contrl.TempRectPos1 = contrl.WorldToView(cadEnv.TempRectPos1);
                contrl.TempRectPos2 = contrl.WorldToView(cadEnv.TempRectPos2);
                contrl.IsVisibleTempRect = cadEnv.IsVisibleTempRect;
            }

            // Input availability is re-evaluated after every property change, whether or not a
            // block above matched.
            CmdDoInput.OnCanExecuteChanged();
        }
    }
}
