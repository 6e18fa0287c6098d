/*
 * Integer property holding a section type number. Assigning it looks up the matching master item
 * in mstDanmen. It then copies that item's parameters into every owner property marked with
 * DanmenParamAttribute, and finally raises DanmenTypeChanged. The fBusy flag makes any assignment
 * that arrives while a copy is running do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UI
{
    public class PropertyDanmenType : PropertyItemInt
    {
        /// <summary>
        /// True only inside the ValueUI setter; while it is set, further assignments are ignored.
        /// </summary>
        public bool fBusy { get; set; }
        public delegate void CBDanmenTypeChanged();
        public CBDanmenTypeChanged DanmenTypeChanged = () => { };
        IEnumerable<GARROLIN.YousoUI.CadYousoBUZAIXDanmen.ItemBase> mstDanmen;
        Type typeDanmen;
        object owner;
        public PropertyDanmenType(string n, object owner, Type typeDanmen, IEnumerable<GARROLIN.YousoUI.CadYousoBUZAIXDanmen.ItemBase> mstDanmen) : base(n)
        {
            this.owner = owner;
            this.typeDanmen = typeDanmen;
            this.mstDanmen = mstDanmen;
        }

        public string ValueForView()
        {
            var ival = ValueUI;
            // A null value shows as an empty string. A number with no master entry shows the Name
            // of a freshly created typeDanmen instance.
            return (ival != null ? (mstDanmen.FirstOrDefault(a => a.No == ival.Value) ?? (GARROLIN.YousoUI.CadYousoBUZAIXDanmen.ItemBase)Activator.CreateInstance(typeDanmen)).Name : "");
        }

        public override int? ValueUI
        {
            get { return base.ValueDB; }
            set
            {
                if (!fBusy)
                {
                    fBusy = true;
                    base.ValueUI = value;
                    if (ValueDB != null)
                    {
                        // Only positive numbers trigger the copy. Null, zero or negative values
                        // skip it but still raise DanmenTypeChanged.
                        if (ValueDB.Value > 0)
                        {
                            var mst = mstDanmen.FirstOrDefault(a => a.No == ValueDB.Value) ?? (GARROLIN.YousoUI.CadYousoBUZAIXDanmen.ItemBase)Activator.CreateInstance(typeDanmen);
                            // Owner properties are found by reflection; each one carrying the
                            // attribute is treated as a PropertyDanmenParam.
                            foreach (PropertyInfo it in owner.GetType().GetProperties().Where(a => Attribute.GetCustomAttribute(a, typeof(GARROLIN.YousoUI.CadYousoBUZAIXDanmen.DanmenParamAttribute)) != null))
                            {
                                var atr = Attribute.GetCustomAttribute(it, typeof(GARROLIN.YousoUI.CadYousoBUZAIXDanmen.DanmenParamAttribute)) as GARROLIN.YousoUI.CadYousoBUZAIXDanmen.DanmenParamAttribute;
                                // Reads the master property named by the attribute's ParamName and
                                // writes it through the owner property's ValueUI, which also runs
                                // its ResetDanmenTypeName callback.
                                var paramValue = (double)typeDanmen.GetProperty(atr.ParamName).GetValue(mst);
                                (it.GetValue(owner) as PropertyDanmenParam).ValueUI = paramValue;
                            }
                        }
                    }
                    // Cleared before the event is raised, so handlers can assign the type again.
                    fBusy = false;
                    if (DanmenTypeChanged != null)
                    {
                        DanmenTypeChanged();
                    }
                }
            }
        }
    }
}
