/*
 * Handles input of a two-point load-bearing wall element. Each new element is a copy of one
 * shared, lazily created template, placed on the current floor. Point pairs are checked first by
 * the base class and then by the wall-specific validator. Double-clicking an existing wall cycles
 * its brace type, and a context-menu command replaces the selected walls with converted
 * CadYousoKABE elements inside a single transaction.
 */
using System.Collections.Generic;
using GARROLIN.CadYouso;
using CadDrawControl;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARROLIN.YousoUI;
using GARROLIN.CadYouso.ValidCheck;

namespace CadOperate
{
    /// <summary>
    /// 耐力壁の入力
    /// </summary>
    class CadOperateInputTAIRYOKU_KABE : CadOperateInputBase2P
    {
        public override string MouseTooltipInfo { get { return "耐力壁 {0} 点目"; } }
        public override string ElementName => "耐力壁";
        public override GARROLIN.DrawItemBase YousoForInputMode
        {
            get
            {
                // The template is created once with no floor and kept in a static field, so it is
                // shared by later uses of this property and by CreateNewYouso.
                if (GARROLIN.YousoUI.CadYousoTAIRYOKU_KABE.newItemBase == null)
                    GARROLIN.YousoUI.CadYousoTAIRYOKU_KABE.newItemBase = new GARROLIN.YousoUI.CadYousoTAIRYOKU_KABE(cadYousoDB, (FloorDef)null);
                return GARROLIN.YousoUI.CadYousoTAIRYOKU_KABE.newItemBase;
            }
        }

        public override ulong YousoMask => 1ul;

        public CadOperateInputTAIRYOKU_KABE(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
            // Non-orthogonal input is allowed, which is why CheckAdd has to handle diagonal point
            // pairs.
            IsOrthogonal = false;
        }


        public override IEnumerable<GARROLIN.DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // The copy is taken from the shared template for the current floor, so settings made
            // on the template carry over to every new wall.
            var newYouso = (CadYousoTAIRYOKU_KABE)CadYousoTAIRYOKU_KABE.newItemBase.CreateCopy(cadEnv.CurFloor, false);
            newYouso.Validation();
            yield return newYouso;
        }

        public override void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            base.OnCadMouseLeftDoubleClick(sender, e);
            // ダブルクリックで筋違タイプを切り替え
            var pickSel = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition)
                .Where(hit => hit.Item1.UserObject is GARROLIN.YousoUI.CadYousoTAIRYOKU_KABE).Select(hit => hit.Item1.UserObject).OfType<CadYousoTAIRYOKU_KABE>();
            var picked = pickSel.FirstOrDefault();
            // Only the first wall hit is used, and only when its 筋違寸法 is nonzero; otherwise
            // nothing changes.
            if (picked != null && picked.item.筋違寸法 != 0)
            {
                cadYousoDB.cadEnv.SuspendDraw();
                cadYousoDB.BeginTransaction("筋違タイプ変更", false);
                // The clone is edited and passed to ModifyYouso inside the transaction rather than
                // changing the picked element itself.
                var clone = picked.Clone() as CadYousoTAIRYOKU_KABE;
                // This cycles through 0, 1 and 2; for example, 2 becomes 3 and is reset to 0.
                clone.item.筋違タイプ++;
                if (clone.item.筋違タイプ > 2)
                    clone.item.筋違タイプ = 0;
                clone.CreateFigure(cadEnv.drawControl2D);
                cadYousoDB.ModifyYouso(clone);
                cadYousoDB.EndTransaction(false);
                // Selection and hover are cleared after the picked element has been replaced.
                cadEnv.SelectingItemsSet(null, 0);
                cadEnv.SetMouseOverItem(null);
                cadYousoDB.cadEnv.ResumeDraw();
            }
            // The event is marked handled whether or not a wall was hit.
            e.Handled = true;
        }

        public override GARROLIN.CadYouso.ValidCheck.ValidCheckResult CheckAdd(IList<GARROLIN.JDT.JDTFile.ItemBase.Position> Pos)
        {
            var res = base.CheckAdd(Pos);
            if (res.IsValid)
            {
                // A pair is diagonal when both grid indices differ, for example (1,1) to (2,3).
                if (Pos[0].x.idx != Pos[1].x.idx && Pos[0].y.idx != Pos[1].y.idx)
                {
                    // A diagonal pair is rejected while the template's alpNZX is nonzero.
                    if (CadYousoTAIRYOKU_KABE.newItemBase.item.alpNZX != 0)
                    {
                        res.IsValid = false;
                        Common.ErrorInfo(cadEnv, "筋違の有る斜めの壁は使用出来ません。");
                        return res;
                    }
                }
                // The wall-specific check replaces the base result, so this check decides the
                // final outcome.
                res = GARROLIN.CadYouso.ValidCheck.TAIRYOKU_KABE.IsValidPoint(cadYousoDB, Floor, Pos, false);
                if (res.IsValid == false)
                    Common.ErrorInfo(cadEnv, null);
            }
            return res;
        }

        public override IEnumerable<Control> CadContextMenuOpening()
        {
            foreach (var i in base.CadContextMenuOpening())
                yield return i;
            // The item appears whenever anything is selected, but its command is enabled only if
            // the selection holds at least one wall.
            if (cadEnv.SelectedItems.Count > 0)
                yield return new MenuItem()
                {
                    Header = "耐力壁を壁に変換",
                    Command = new CommandBase(parameter => cadEnv.SelectedItems.OfType<CadYousoTAIRYOKU_KABE>().Any(),
                        parameter => {
                            cadEnv.SuspendDraw();
                            cadYousoDB.BeginTransaction("耐力壁を壁に変換", false);
                            // The walls are copied to a list before the selection is cleared, so
                            // both loops still see them.
                            var list = cadEnv.SelectedItems.OfType<CadYousoTAIRYOKU_KABE>().ToList();
                            cadEnv.SelectItemClear();
                            foreach (var me in list)
                            {
                                // Undo時にItem1系が消滅するので、削除してから変換
                                cadYousoDB.DeleteYouso(me, null, false);
                            }
                            foreach (var me in list)
                            {
                                // Each converted element goes onto the same floor as the wall it
                                // replaces.
                                var newitem = CadYousoKABE.ConvertFrom(me);
                                cadYousoDB.AddYouso(newitem, me.floorDef, false);
                            }
                            cadYousoDB.EndTransaction(false);
                            // The operation returns to input mode once the transaction has closed.
                            DoModeInput(true);
                            cadEnv.ResumeDraw();
                        })
                };
        }
    }
}
