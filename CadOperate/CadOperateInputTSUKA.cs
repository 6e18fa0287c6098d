/*
 * Handles single-point input for the TSUKA element kind. Its tooltip and element name are fixed
 * strings. A shared template item is created in CadYousoTSUKA.newItemBase the first time it is
 * read. Each point passes the base check and then Tsuka.IsValidPoint, and each accepted input
 * yields a copy of the template on the current floor.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile.ItemBase;

namespace CadOperate
{
    class CadOperateInputTSUKA : CadOperateInputBase1P
    {
        public override string MouseTooltipInfo
        {
            get
            { return "束入力点"; }
        }

        public override string ElementName
        {
            get
            { return "束"; }
        }

        public override DrawItemBase YousoForInputMode
        {
            get
            {
                // The template is built only once and kept in the static field, so repeated reads
                // return the same instance.
                if (CadYousoTSUKA.newItemBase == null)
                {
                    CadYousoTSUKA.newItemBase = new CadYousoTSUKA(cadYousoDB, null);
                }
                return CadYousoTSUKA.newItemBase;
            }
        }

        public override ulong YousoMask
        { get { return 8UL; } }

        public CadOperateInputTSUKA(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {

        }

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // This is an iterator, so nothing here runs until the result is enumerated. It reads
            // the template without a null check and so relies on YousoForInputMode having created
            // it.
            var item = (CadYousoTSUKA)CadYousoTSUKA.newItemBase.CreateCopy(cadEnv.CurFloor, false);
             item.Validation();
            yield return item;
        }

        public override ValidCheckResult CheckAdd(IList<Position> Pos)
        {
            ValidCheckResult result = base.CheckAdd(Pos);
            // The TSUKA point check runs only if the base check passed. If it fails, ErrorInfo is
            // called before the failing result is returned.
            if (result.IsValid == true)
            {
                result = Tsuka.IsValidPoint(cadYousoDB, Floor, Pos, false);
                if (result.IsValid == false)
                {
                    Common.ErrorInfo(cadEnv, null);
                }
            }
            return result;
        }
    }
}
