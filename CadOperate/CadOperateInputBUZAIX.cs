/*
 * Input-mode operators that let the user place BUZAIX elements in the CAD view, either as straight
 * two-point members or as one polygon area. While points are collected, each CheckAdd runs the
 * base check and then an element-specific ValidCheck rule, and reports an error through
 * Common.ErrorInfo when that rule fails. CreateNewYouso in CadOperateInputBUZAIX2P pairs the
 * collected points into new items copied from a static template per element type.
 * YousoForInputMode creates that template on first access, and CreateCopy reads it. Subclasses
 * then fill length-derived fields from LengthReal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecHARI;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using BUZAIX地中梁短期 = GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX地中梁短期;
using BUZAIX偏芯布基礎 = GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎;
using BUZAIX布基礎 = GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX布基礎;

namespace CadOperate
{
    /// <summary>
    /// Two-point input for 地中梁短期 that shows the live length in the tooltip and derives the span
    /// fields from the placed length.
    /// </summary>
    internal class CadOperateInputBUZAIX地中梁短期 : CadOperateInputBUZAIX2P
    {
        public override string ElementName { get => "地中梁短期"; }
        public override ulong YousoMask { get => 1048576ul; }

        public CadOperateInputBUZAIX地中梁短期(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        /// <summary>
        /// Copies the static template that YousoForInputMode assigns on its first read onto the
        /// current floor.
        /// </summary>
        public override DrawItemBase CreateCopy() =>
            CadYousoBUZAIX地中梁短期.newItemBase.CreateCopy(cadEnv.CurFloor, false);

        /// <summary>
        /// The template lives in a static field, so every operator of this type shares one
        /// instance.
        /// </summary>
        public override DrawItemBase YousoForInputMode =>
            CadYousoBUZAIX地中梁短期.newItemBase ??= new CadYousoBUZAIX地中梁短期(cadYousoDB, null);

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            // Only while the second point is being chosen, that is, after exactly one point has
            // been placed.
            if (Pos.Count == 1)
            {
                // The cursor is snapped to a grid index first, so the length shown matches where
                // the point would land, not the raw mouse position.
                var gridIndex = cadYousoDB.GridIndex(e.WorldPosition);
                var координа1Real = GRID.GetReal((Pos[0].x, Pos[0].y), cadYousoDB.cadEnv.IsDimMode固定);
                var координа2Real = GRID.GetReal((gridIndex.x, gridIndex.y), cadYousoDB.cadEnv.IsDimMode固定);
                // Euclidean distance as the square root of the squared distance, e.g. a squared
                // distance of 25 gives 5.
                var length = Math.Sqrt(Util.SqureDistance(координа1Real, координа2Real));
                // {0} in MouseTooltipInfo receives the next point number (Pos.Count + 1 = 2) and
                // {1} the length, e.g. "地中梁短期 2 点目 5.00m".
                this.eventSvr.cadDrawControl1.TooltipText = string.Format(MouseTooltipInfo + " {1:F2}m", Pos.Count + 1, length);
            }
        }

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // ToList runs the base iterator to the end, so every item exists and DonePointSetup is
            // set before the spans are adjusted.
            List<DrawItemBase> youso = base.CreateNewYouso(checkResult).ToList();
            foreach (BUZAIX地中梁短期 item in youso.Select(a => a.jdtItem as BUZAIX地中梁短期).ToList())
            {
                // For 種別 1, L2 is the rest of the length after L1, e.g. LengthReal 6000 with スパンL1
                // 2.5 gives 6000/1000 − 2.5 = 3.5. Any 種別 other than 1 or 2 leaves both spans
                // unchanged.
                if (item.種別 == 1)
                    item.スパンL2 = item.LengthReal / 1000 - item.スパンL1;
                if (item.種別 == 2)
                {
                    // For 種別 2, the whole length goes to L1 and L2 is cleared.
                    item.スパンL1 = item.LengthReal / 1000;
                    item.スパンL2 = 0;
                }
            }

            return youso;
        }

        public override ValidCheckResult CheckAdd(IList<JDTFile.ItemBase.Position> Pos)
        {
            // The element rule runs only when the base check passes, and its result replaces the
            // base result. Common.ErrorInfo is called only when the element rule fails.
            var checkResult = base.CheckAdd(Pos);
            if (checkResult.IsValid)
            {
                checkResult = GARROLIN.CadYouso.ValidCheck.BUZAIX地中梁短期.IsValidPoint(cadYousoDB, Floor, Pos);
                if (!checkResult.IsValid)
                    Common.ErrorInfo(cadEnv);
            }

            return checkResult;
        }
    }

    /// <summary>
    /// Two-point input for 偏芯布基礎 that sets 基礎長さ from the placed length.
    /// </summary>
    internal class CadOperateInputBUZAIX偏芯布基礎 : CadOperateInputBUZAIX2P
    {
        public override string ElementName { get => "偏芯布基礎"; }
        public override ulong YousoMask { get => 65536ul; }

        public CadOperateInputBUZAIX偏芯布基礎(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        public override DrawItemBase CreateCopy() =>
            CadYousoBUZAIX偏芯布基礎.newItemBase.CreateCopy(cadEnv.CurFloor, false);

        public override DrawItemBase YousoForInputMode =>
            CadYousoBUZAIX偏芯布基礎.newItemBase ??= new CadYousoBUZAIX偏芯布基礎(cadYousoDB, null);

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            List<DrawItemBase> youso = base.CreateNewYouso(checkResult).ToList();
            foreach (BUZAIX偏芯布基礎 item in youso.Select(a => a.jdtItem as BUZAIX偏芯布基礎).ToList())
            {
                // LengthReal is divided by 1000, e.g. 4550 becomes 4.55.
                item.基礎長さ = item.LengthReal / 1000;
            }

            return youso;
        }

        public override ValidCheckResult CheckAdd(IList<JDTFile.ItemBase.Position> Pos)
        {
            var checkResult = base.CheckAdd(Pos);
            if (checkResult.IsValid)
            {
                checkResult = GARROLIN.CadYouso.ValidCheck.BUZAIX偏芯布基礎.IsValidPoint(cadYousoDB, Floor, Pos);
                if (!checkResult.IsValid)
                    Common.ErrorInfo(cadEnv);
            }

            return checkResult;
        }
    }

    /// <summary>
    /// Shared base for the two-point BUZAIX inputs. Its CreateCopy returns null, so a subclass must
    /// override it before CreateNewYouso can build items.
    /// </summary>
    internal class CadOperateInputBUZAIX2P : CadOperateInputBase2P
    {
        public CadOperateInputBUZAIX2P(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        /// <summary>
        /// {0} is left in the string so callers can fill in the point number with string.Format.
        /// </summary>
        public override string MouseTooltipInfo =>
            $"{ElementName} " + "{0} 点目";

        public virtual DrawItemBase CreateCopy() => null;

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // Points are taken in consecutive pairs: 0–1 make the first item and 2–3 the second.
            // With 5 points, N = 2 and the fifth point makes no item.
            var N = checkResult.Pos.Count / 2;
            for (int i = 0; i < N; i++)
            {
                var youso = CreateCopy();
                youso.jdtItem.Pos[0] = checkResult.Pos[i * 2];
                youso.jdtItem.Pos[1] = checkResult.Pos[i * 2 + 1];
                // Validation runs only after both endpoints are set on the fresh copy.
                youso.Validation();
                // Because this is a lazy iterator, the flag is set only when an item is actually
                // enumerated. With fewer than two points it is never set.
                DonePointSetup = true;
                yield return youso;
            }
        }
    }

    /// <summary>
    /// Polygon input that turns all collected points into a single BUZAIX area item.
    /// </summary>
    internal class CadOperateInputBUZAIXArea<T> : CadOperateInputBasePolygon
        where T : CadYousoBUZAIX
    {
        /// <summary>
        /// Allows up to 99 vertices and accepts concave outlines.
        /// </summary>
        public override int PointMax => 99;

        public override bool IsOnlyConvex => false;

        public CadOperateInputBUZAIXArea(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        public override string MouseTooltipInfo =>
            $"{ElementName} " + "{0} 点目";

        /// <summary>
        /// Returns null by default; a concrete area input must override it to supply the copy that
        /// CreateNewYouso fills.
        /// </summary>
        public virtual CadYousoBUZAIX CreateCopy() => null;

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            var youso = CreateCopy();
            (youso.jdtItem as BUZAIX).Pos = new JDTFile.ItemBase.Position[checkResult.Pos.Count];
            foreach (var (item, index) in checkResult.Pos.Select((value, index) => (value, index)))
            {
                (youso.jdtItem as BUZAIX).Pos[index] = item;
            }

            // The item is validated only after every vertex is in place, and exactly one item is
            // yielded per polygon.
            youso.Validation();
            DonePointSetup = true;
            yield return youso;
        }
    }

    /// <summary>
    /// Two-point input for べた基礎(梁). It adds the live-length tooltip and its own point rule, but
    /// sets no derived fields.
    /// </summary>
    internal class CadOperateInputBUZAIXべた基礎梁 : CadOperateInputBUZAIX2P
    {
        public override string ElementName { get => "べた基礎(梁)"; }
        public override ulong YousoMask { get => 262144ul; }

        public CadOperateInputBUZAIXべた基礎梁(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        public override DrawItemBase CreateCopy() =>
            CadYousoBUZAIXべた基礎梁.newItemBase.CreateCopy(cadEnv.CurFloor, false);

        public override DrawItemBase YousoForInputMode =>
            CadYousoBUZAIXべた基礎梁.newItemBase ??= new CadYousoBUZAIXべた基礎梁(cadYousoDB, null);

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            if (Pos.Count == 1)
            {
                var gridIndex = cadYousoDB.GridIndex(e.WorldPosition);
                var координа1Real = GRID.GetReal((Pos[0].x, Pos[0].y), cadYousoDB.cadEnv.IsDimMode固定);
                var координа2Real = GRID.GetReal((gridIndex.x, gridIndex.y), cadYousoDB.cadEnv.IsDimMode固定);
                var length = Math.Sqrt(Util.SqureDistance(координа1Real, координа2Real));
                this.eventSvr.cadDrawControl1.TooltipText = string.Format(MouseTooltipInfo + " {1:F2}m", Pos.Count + 1, length);
            }
        }

        /// <summary>
        /// Passes straight through to the base point test.
        /// </summary>
        public override bool IsValidPoint(IList<JDTFile.ItemBase.Position> Pos, JDTFile.ItemBase.Position newPos) =>
            base.IsValidPoint(Pos, newPos);

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // Materializes the base items unchanged; no length fields are derived for this
            // element.
            List<DrawItemBase> youso = base.CreateNewYouso(checkResult).ToList();

            return youso;
        }

        public override ValidCheckResult CheckAdd(IList<JDTFile.ItemBase.Position> Pos)
        {
            var checkResult = base.CheckAdd(Pos);
            if (checkResult.IsValid)
            {
                // The べた基礎梁 rule runs only after the base check passes, and its result replaces
                // the base result.
                checkResult = GARROLIN.CadYouso.ValidCheck.BUZAIXべた基礎梁.IsValidPoint(cadYousoDB, Floor, Pos);
                if (!checkResult.IsValid)
                    Common.ErrorInfo(cadEnv);
            }

            return checkResult;
        }
    }

    /// <summary>
    /// Two-point input for 布基礎 that sets 基礎長さ from the placed length, the same way 偏芯布基礎 does.
    /// </summary>
    internal class CadOperateInputBUZAIX布基礎 : CadOperateInputBUZAIX2P
    {
        public override string ElementName { get => "布基礎"; }
        public override ulong YousoMask { get => 32768ul; }

        public CadOperateInputBUZAIX布基礎(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        public override DrawItemBase CreateCopy() =>
            CadYousoBUZAIX布基礎.newItemBase.CreateCopy(cadEnv.CurFloor, false);

        public override DrawItemBase YousoForInputMode =>
            CadYousoBUZAIX布基礎.newItemBase ??= new CadYousoBUZAIX布基礎(cadYousoDB, null);

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            if (Pos.Count == 1)
            {
                var gridIndex = cadYousoDB.GridIndex(e.WorldPosition);
                var координа1Real = GRID.GetReal((Pos[0].x, Pos[0].y), cadYousoDB.cadEnv.IsDimMode固定);
                var координа2Real = GRID.GetReal((gridIndex.x, gridIndex.y), cadYousoDB.cadEnv.IsDimMode固定);
                var length = Math.Sqrt(Util.SqureDistance(координа1Real, координа2Real));
                this.eventSvr.cadDrawControl1.TooltipText = string.Format(MouseTooltipInfo + " {1:F2}m", Pos.Count + 1, length);
            }
        }

        public override bool IsValidPoint(IList<JDTFile.ItemBase.Position> Pos, JDTFile.ItemBase.Position newPos) =>
            base.IsValidPoint(Pos, newPos);

        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            List<DrawItemBase> youso = base.CreateNewYouso(checkResult).ToList();
            foreach (BUZAIX布基礎 item in youso.Select(a => a.jdtItem as BUZAIX布基礎).ToList())
            {
                // Same conversion as for 偏芯布基礎: LengthReal / 1000, e.g. 910 becomes 0.91.
                item.基礎長さ = item.LengthReal / 1000;
            }

            return youso;
        }

        public override ValidCheckResult CheckAdd(IList<JDTFile.ItemBase.Position> Pos)
        {
            var checkResult = base.CheckAdd(Pos);
            if (checkResult.IsValid)
            {
                // The 布基礎 rule is consulted only after the base check succeeds, and
                // Common.ErrorInfo is called only when this rule fails.
                checkResult = GARROLIN.CadYouso.ValidCheck.BUZAIX布基礎.IsValidPoint(cadYousoDB, Floor, Pos);
                if (!checkResult.IsValid)
                    Common.ErrorInfo(cadEnv);
            }

            return checkResult;
        }
    }
}
