/*
 * Handles interactive input of a slab foundation element on top of the area-input base. A single
 * static template item is created on first use and copied onto the current floor for each new
 * element. While points are held, the tooltip shows the short and long side in metres. After the
 * base creates the elements, each one's short and long side is filled from its X/Y lengths.
 * Proposed points must pass the base check and then a slab-specific point check.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile.ItemBase;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CadOperate
{
    class CadOperateInputBUZAIXべた基礎 : CadOperateInputBUZAIXArea<CadYousoBUZAIXべた基礎>
    {
        public override string ElementName => "べた基礎(スラブ)";

        public override ulong YousoMask => 131072ul;

        public CadOperateInputBUZAIXべた基礎(CadEnv cadEnv, GARROLIN.YousoUI.CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            // Slab input starts in orthogonal mode.
            IsOrthogonal = true;
        }

        public override CadYousoBUZAIX CreateCopy()
        {
            // Copies the shared template onto the current floor, so settings made on the template
            // carry into each new element.
            return (CadYousoBUZAIX)CadYousoBUZAIXべた基礎.newItemBase.CreateCopy(cadEnv.CurFloor);
        }

        public override DrawItemBase YousoForInputMode
        {
            get
            {
                // The template is static and created lazily, so every instance of this operation
                // shares the same one.
                if (null == CadYousoBUZAIXべた基礎.newItemBase)
                {
                    CadYousoBUZAIXべた基礎.newItemBase = new CadYousoBUZAIXべた基礎(cadYousoDB, null);
                }
                return CadYousoBUZAIXべた基礎.newItemBase;
            }
        }
        public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            if (Pos.Any())
            {
                // Takes the held points plus the cursor grid position and converts each to real
                // coordinates in the current dimension mode. With points (0,0) and cursor (3,5),
                // w=3 and h=5, giving short side 3.00 and long side 5.00.
                IEnumerable<(float, float)> Dims = Pos.Concat(new Position[] { cadYousoDB.GridIndex(e.WorldPosition) }).Select(a => GRID.GetReal((a.x, a.y), cadYousoDB.cadEnv.IsDimMode固定));
                var min = Dims.Min();
                var max = Dims.Max();
                float w = max.Item1 - min.Item1;
                float h = max.Item2 - min.Item2;
                // Orders the pair so the smaller extent is shown as the short side, whichever axis
                // it lies on.
                var minMax = w < h ? (w, h) : (h, w);
                // {0} in MouseTooltipInfo gets the next point number, and {1} and {2} are the
                // sides appended here.
                eventSvr.cadDrawControl1.TooltipText = string.Format(MouseTooltipInfo + "\n  短辺{1:F2}m 長辺{2:F2}m", Pos.Count + 1, minMax.Item1, minMax.Item2);
            }
        }
        public override IEnumerable<GARROLIN.DrawItemBase> CreateNewYouso(GARROLIN.CadYouso.ValidCheck.ValidCheckResult checkResult)
        {
            var ary = base.CreateNewYouso(checkResult).ToList();
            // Reads each created item's record as a BUZAIXべた基礎.
            var bsyari = ary.Select(a => a.jdtItem as GARROLIN.JDT.SecKISO_BUZAIX.BUZAIXべた基礎).ToList();
            foreach (var b in bsyari)
            {
                // Lengths are scaled by 1/1000, so 3640 and 5460 become 3.64 and 5.46. 短辺 is then
                // 3.64 and 長辺 is 5.46, and equal lengths give both the same value.
                var w = b.LengthXReal / 1000.0;
                var h = b.LengthYReal / 1000.0;
                b.短辺 = w < h ? w : h;
                b.長辺 = w > h ? w : h;
            }
            return ary;
        }
        public override ValidCheckResult CheckAdd(IList<Position> Pos)
        {
            var chkRes = base.CheckAdd(Pos);
            if (chkRes.IsValid)
            {
                // Runs only after the base check passes, and its result replaces the base result.
                chkRes = GARROLIN.CadYouso.ValidCheck.BUZAIXべた基礎.IsValidPoint(cadYousoDB, Floor, Pos, false);
                if (!chkRes.IsValid)
                {
                    Common.ErrorInfo(cadEnv);
                }
            }
            return chkRes;
        }
    }
}
