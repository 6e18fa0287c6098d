/*
 * Helpers for a property grid that edits section data across a selection of elements. Reads
 * collect values from the CadYousoBUZAIX items and collapse them with Common.GetValue_. Writes
 * edit each element, or a clone of it when its cadYousoDB is in a transaction, and pass the result
 * to ModifyYouso. The parameter helpers find their target by reflection, using the
 * DanmenParamAttribute on the calling grid property.
 */
using GARROLIN;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace UI
{
    public class UCPropertyTabPropertyGridBUZAIXBase<TYouso, TJDT> : UCPropertyTabPropertyGridBase<TYouso, TJDT> where TYouso : DrawItemBase where TJDT : GARROLIN.JDT.JDTFile.ItemBase
    {
        public UCPropertyTabPropertyGridBUZAIXBase() : base()
        {

        }

        public static int? GetDanmenTypeValue(IEnumerable<DrawItemBase> Items)
        {
            // An empty selection yields null; otherwise only CadYousoBUZAIX items contribute their
            // DanmenNo.
            if (!Items.Any())
                return null;
            return Common.GetValue_<int>(Items.OfType<CadYousoBUZAIX>().Select(a => a.DanmenNo));
        }

        public bool SetDanmenTypeValue(IEnumerable<DrawItemBase> Items, IEnumerable<CadYousoBUZAIXDanmen.ItemBase> mstDanmen, int? newValue)
        {
            if (newValue.HasValue && Items.Any())
            {
                // If no master item has this number, mst stays null, so every element gets an
                // empty name and DanmenNo -1.
                var mst = mstDanmen.FirstOrDefault(a => a.No == newValue.Value);
                foreach (CadYousoBUZAIX it in Items.OfType<CadYousoBUZAIX>())
                {
                    var it2 = it as DrawItemBase;
                    // Inside a transaction the edit goes to a clone instead of the live element,
                    // and the clone is what ModifyYouso receives.
                    if (it.cadYousoDB.IsTransaction)
                    {
                        it2 = it.Clone() as DrawItemBase;
                    }
                    (it2 as CadYousoBUZAIX).DanmenName = mst != null ? mst.Name : "";
                    (it2 as CadYousoBUZAIX).DanmenNo = mst != null ? mst.No : -1;
                    it.cadYousoDB.ModifyYouso(it2);
                }
            }
            // Returns true even when nothing was written, for example for a null newValue or an
            // empty selection.
            return true;
        }

        public double? GetDanmenParamValue<T1>(IEnumerable<DrawItemBase> Items, [CallerMemberName] string propertyName = null) where T1 : CadYousoBUZAIXDanmen.ItemBase
        {
            if (!Items.Any())
                return null;
            // CallerMemberName fills propertyName with the calling property's name. So this must
            // be called from a grid property carrying DanmenParamAttribute whose ParamName names a
            // property of T1.
            var atr = GetType().GetProperties().FirstOrDefault(a => a.Name == propertyName).GetCustomAttribute(typeof(CadYousoBUZAIXDanmen.DanmenParamAttribute));
            PropertyInfo myPropInfo = typeof(T1).GetProperty((atr as CadYousoBUZAIXDanmen.DanmenParamAttribute).ParamName);
            IEnumerable<double> param = new List<double>();
            // Values are gathered only when the first item is CadYousoBUZAIX; otherwise the empty
            // list is passed on. OfType<double> drops values that are not boxed doubles.
            if (Items.First() is CadYousoBUZAIX)
            {
                param = Items.OfType<CadYousoBUZAIX>().Select(a => a.DanmenParam).Select(a => myPropInfo.GetValue(a)).OfType<double>();
            }
            return Common.GetValue_<double>(param);
        }

        public bool SetDanmenParamValue<T1>(IEnumerable<DrawItemBase> Items, double? newValue, [CallerMemberName] string propertyName = null) where T1 : CadYousoBUZAIXDanmen.ItemBase
        {
            if (newValue.HasValue && Items.Any())
            {
                var atr = GetType().GetProperties().FirstOrDefault(a => a.Name == propertyName).GetCustomAttribute(typeof(CadYousoBUZAIXDanmen.DanmenParamAttribute));
                PropertyInfo myPropInfo = typeof(T1).GetProperty((atr as CadYousoBUZAIXDanmen.DanmenParamAttribute).ParamName);
                // Returns false when T1 has no property with that name, or the property has no
                // setter.
                if( myPropInfo == null || myPropInfo.SetMethod == null)
                {
                    return false;
                }
                IEnumerable<Tuple<DrawItemBase, CadYousoBUZAIXDanmen.ItemBase>> param = new List<Tuple<DrawItemBase, CadYousoBUZAIXDanmen.ItemBase>>();
                if (Items.First() is CadYousoBUZAIX)
                {
                    param = Items.OfType<CadYousoBUZAIX>().Select(a => new Tuple<DrawItemBase, CadYousoBUZAIXDanmen.ItemBase>(a, a.DanmenParam));
                }
                // ToList materializes the pairs before any ModifyYouso call runs.
                foreach (var it in param.ToList())
                {
                    var it2 = it.Item1;
                    if (it.Item1.cadYousoDB.IsTransaction)
                    {
                        it2 = it.Item1.Clone() as DrawItemBase;
                    }
                    if (it2 is CadYousoBUZAIX)
                    {
                        // Writes into the DanmenParam of it2, which is the clone when a
                        // transaction is open.
                        myPropInfo.SetValue((it2 as CadYousoBUZAIX).DanmenParam, newValue.Value);
                    }
                    it.Item1.cadYousoDB.ModifyYouso(it2);
                }
            }
            return true;
        }
    }
}
