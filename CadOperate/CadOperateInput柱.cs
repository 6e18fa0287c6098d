/*
 * Handles single-point input for 柱 elements with a shared CadYousoHASHIRA template that is created
 * on first read. Each point passes the base check and then Hashira.IsValidPoint. Each accepted
 * input first runs the property panel's explicit update and then yields a copy of the template
 * placed on the current floor.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace CadOperate
{
    class CadOperateInput柱 : CadOperateInputBase1P
    {
        public override string MouseTooltipInfo
        { get { return "柱入力点"; } }

        public override string ElementName
        {
            get
            { return "柱"; }
        }

        public override DrawItemBase YousoForInputMode
        {
            get
            {
                // The template is built only once and kept in the static field, so repeated reads
                // return the same instance.
                if (CadYousoHASHIRA.newItemBase == null)
                {
                    CadYousoHASHIRA.newItemBase = new CadYousoHASHIRA(cadYousoDB, null);
                }
                return CadYousoHASHIRA.newItemBase;
            }
        }

        public override ulong YousoMask
        { get { return 4UL; } }

        public CadOperateInput柱(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {

        }

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // This is an iterator, so this runs only when the result is enumerated. It sits before
            // CreateCopy so the panel update has finished before the template is copied.
            Main.MainWindow.mainWindow.ucPropertyPanel.ucProperty柱.DoExplicitPropertyUpdate();
            var itemBase = (CadYousoHASHIRA)CadYousoHASHIRA.newItemBase.CreateCopy(cadEnv.CurFloor, false);
            itemBase.Validation();
            yield return itemBase;
        }

        public override ValidCheckResult CheckAdd(IList<Position> Pos)
        {
            ValidCheckResult result = base.CheckAdd(Pos);
            // The Hashira point check runs only if the base check passed. If it fails, ErrorInfo
            // is called and the failing result is returned.
            if (result.IsValid == true)
            {
                result = Hashira.IsValidPoint(cadYousoDB, Floor, Pos, false);
                if (result.IsValid == false)
                {
                    Common.ErrorInfo(cadEnv, null);
                }
            }
            return result;
        }
    }
}
