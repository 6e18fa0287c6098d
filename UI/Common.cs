/*
 * Helpers that let property panels read and write one named property across a selection of items,
 * and copy marked values between panels. Getters read the property by reflection from each item's
 * jdtItem and collapse the results to one value, to null, or to a mixed-value marker string.
 * Setters write one value into every matching item, going through a clone while the item's
 * cadYousoDB is in a transaction, and pass each result to ModifyYouso. The copy helpers snapshot a
 * panel's marked IPropertyItem values, and PasteAttrib feeds those snapshots into another panel by
 * property name.
 */
using GARROLIN;
using static GARROLIN.JDT.JDTFile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace UI
{
    public class Common
    {
        /// <summary>
        /// string から 型Tに変換するときに利用
        /// </summary>
        public static bool TryParse<T>(string input, ref T result)
        {
            // Conversion uses the TypeDescriptor converter for T; any exception it throws, such as
            // one for a malformed number, is caught and reported as false, and result keeps the
            // value it was passed with.
            try
            {
                var converter = System.ComponentModel.TypeDescriptor.GetConverter((typeof(T)));
                if (converter != null)
                {
                    // Cast ConvertFromString(string text) : object to (T)
                    result = (T)converter.ConvertFromString(input);
                    return true;
                }
                // Cannot convert.
                return false;
            }
            catch
            {
                // Cannot convert.
                return false;
            }
        }
        /// <summary>
        /// propertyName defaults to the calling member's name, so a wrapper property named like
        /// T2's property reads that property without passing a name. Only items whose jdtItem is a
        /// T2 contribute, and values not of type T1 are dropped; an unknown property name gives
        /// default(T1), e.g. 0 for int, rather than null.
        /// </summary>
        public static T1? GetValue<T1, T2>(IEnumerable<DrawItemBase> Items, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            where T1 : struct
            where T2 : ItemBase
        {
            Type myClassType = typeof(T2);
            PropertyInfo myPropInfo = myClassType.GetProperty(propertyName);
            if (myPropInfo == null)
            {
                return default(T1);
            }
            var val = Items.Select(a => a.jdtItem).OfType<T2>().Select(a => myPropInfo.GetValue(a, null)).OfType<T1>();
            return GetValue_(val);
        }
        /// <summary>
        /// String counterpart of GetValue: null property values are dropped by
        /// OfType&lt;string&gt;, and an unknown property name gives an empty string.
        /// </summary>
        public static string GetValueString<T2>(IEnumerable<DrawItemBase> Items, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            where T2 : ItemBase
        {
            Type myClassType = typeof(T2);
            PropertyInfo myPropInfo = myClassType.GetProperty(propertyName);
            if (myPropInfo == null)
            {
                return "";
            }
            var val = Items.Select(a => a.jdtItem).OfType<T2>().Select(a => myPropInfo.GetValue(a, null)).OfType<string>();
            string res = GetValueString_(val);
            // For property names starting with GridNameX, GridNameY or Length, values that
            // disagree read as null instead of as the marker string.
            if (res == "<異なる値>")
            {
                if (propertyName.IndexOf("GridNameX") == 0)
                {
                    return null;
                }
                if (propertyName.IndexOf("GridNameY") == 0)
                {
                    return null;
                }
                if (propertyName.IndexOf("Length") == 0)
                {
                    return null;
                }
            }
            return res;
        }

        public static bool SetValue<T1, T2>(IEnumerable<DrawItemBase> Items, T1? newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            where T1 : struct
            where T2 : ItemBase
        {
            // A null new value means nothing was entered, so nothing is written and the call still
            // reports success; a missing property, or one without a setter, gives false.
            if (newValue == null)
                return true;
            System.Type myClassType = typeof(T2);
            System.Reflection.PropertyInfo myPropInfo = myClassType.GetProperty(propertyName);
            if (myPropInfo == null || myPropInfo.SetMethod == null)
            {
                return false;
            }
            // The matching items are collected into a list before any write, so the set of items
            // visited is fixed before ModifyYouso runs.
            var val = Items.Where(a => a.jdtItem is T2).Select(a => new { a1 = a, a2 = a.jdtItem }).ToList();
            foreach (var a in val)
            {
                DrawItemBase temp = a.a1;
                // Inside a transaction a clone is changed and passed to ModifyYouso; outside one,
                // the item's own jdtItem is changed in place and the item itself is passed.
                if (temp.cadYousoDB.IsTransaction)
                {
                    temp = a.a1.Clone() as DrawItemBase;
                }
                myPropInfo.SetValue(temp.jdtItem, newValue.Value);
                a.a1.cadYousoDB.ModifyYouso(temp);
            }
            return true;
        }
        public static bool SetValue<T1, T2>(IEnumerable<DrawItemBase> Items, T1 newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            where T1 : class
            where T2 : ItemBase
        {
            if (newValue == null)
                return true;
            System.Type myClassType = typeof(T2);
            System.Reflection.PropertyInfo myPropInfo = myClassType.GetProperty(propertyName);
            if (myPropInfo == null || myPropInfo.SetMethod == null)
            {
                return false;
            }
            var val = Items.Where(a => a.jdtItem is T2).Select(a => new { a1 = a, a2 = a.jdtItem }).ToList();
            foreach (var a in val)
            {
                DrawItemBase temp = a.a1;
                if (temp.cadYousoDB.IsTransaction)
                {
                    temp = a.a1.Clone() as DrawItemBase;
                }
                myPropInfo.SetValue(temp.jdtItem, newValue);
                a.a1.cadYousoDB.ModifyYouso(temp);
            }
            return true;
        }

        public static bool SetValueString<T2>(IEnumerable<DrawItemBase> Items, string newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            where T2 : ItemBase
        {
            // The mixed-value marker comes from a field that still shows disagreeing values, so it
            // is not written and the call reports success; a null value is stored as an empty
            // string.
            if (newValue == "<異なる値>")
                return true;
            System.Type myClassType = typeof(T2);
            System.Reflection.PropertyInfo myPropInfo = myClassType.GetProperty(propertyName);
            if (myPropInfo == null || myPropInfo.SetMethod == null)
            {
                return false;
            }
            var val = Items.Where(a => a.jdtItem is T2).Select(a => new { a1 = a, a2 = a.jdtItem }).ToList();
            foreach (var a in val)
            {
                DrawItemBase temp = a.a1;
                if (temp.cadYousoDB.IsTransaction)
                {
                    temp = a.a1.Clone() as DrawItemBase;
                }
                myPropInfo.SetValue(temp.jdtItem, newValue == null ? "" : newValue);
                a.a1.cadYousoDB.ModifyYouso(temp);
            }
            return true;
        }
        /// <summary>
        /// Returns the one value shared by all entries, which needs at least one entry and no
        /// second distinct one: 5, 5, 5 gives 5, while 5, 6 or an empty sequence gives null.
        /// </summary>
        public static T? GetValue_<T>(IEnumerable<T> values) where T : struct
        {
            if (values.Count() > 0 && !values.Distinct().Skip(1).Any())
            {
                return values.First();
            }
            return null;
        }
        /// <summary>
        /// Same rule as GetValue_, except that two or more strings that disagree give the
        /// mixed-value marker; an empty sequence still gives null.
        /// </summary>
        public static string GetValueString_(IEnumerable<string> values)
        {
            if (values.Count() > 0 && !values.Distinct().Skip(1).Any())
            {
                return values.First();
            }
            if (values.Count() > 1)
            {
                return "<異なる値>";
            }
            return null;
        }
        /// <summary>
        /// Lazily yields the IPropertyItem values held in objProperty's public properties, keeping
        /// those marked isCheckOnCopy, or all of them when fForce is set; a null objProperty yields
        /// nothing.
        /// </summary>
        static public IEnumerable<IPropertyItem> EnumCopyOnPropertyName(object objProperty, bool fForce)
        {
            if (objProperty == null)
            {
                yield break;
            }
            List<PropertyInfo> props = objProperty.GetType().GetProperties().ToList();
            foreach (var pi in props.Select(a => a.GetValue(objProperty)).OfType<IPropertyItem>().Where(a => (a.isCheckOnCopy || fForce)))
            {
                yield return pi;
            }
        }
        static public bool IsExist_CopyOn(object objProperty, bool fForce)
        {
            return EnumCopyOnPropertyName(objProperty, fForce).Any();
        }
        /// <summary>
        /// Each yielded item is a detached snapshot from CopyForAction, so later edits in the
        /// source panel leave it unchanged.
        /// </summary>
        static public IEnumerable<IPropertyItem> TargetAttrValues(object objProperty, bool fForce)
        {
            return EnumCopyOnPropertyName(objProperty, fForce).Select(a => a.CopyForAction());
        }

        static public CTargetAttrib TargetAttrib(System.Type typeOfYousoObj, System.Type typeOfJdtObj, object objProperty, bool fForce)
        {
            var att = new CTargetAttrib()
            {
                TargetYousoType = typeOfYousoObj,
                TargetJdtType = typeOfJdtObj,
            };
            att.Attribs.AddRange(TargetAttrValues(objProperty, fForce).ToList());
            return att;
        }

        static public bool PasteAttrib(IEnumerable<IPropertyItem> attrs, object objProperty)
        {
            List<PropertyInfo> props = objProperty.GetType().GetProperties().ToList();
            foreach (var attr in attrs)
            {
                // Each snapshot is matched by name to a public property of objProperty; the names
                // excluded below are never pasted into UCPropertyTabPropertyGrid梁 or
                // UCPropertyTabPropertyGrid柱.
                var pi = props.FirstOrDefault(a => a.Name == attr.Name);
                if (objProperty is UCPropertyTabPropertyGrid梁 && attr.Name == "梁種別")
                    pi = null;
                if (objProperty is UCPropertyTabPropertyGrid柱)
                {
                    if (attr.Name == "出隅")
                        pi = null;
                    if (attr.Name == "継ぎ手位置")
                        pi = null;
                    if (attr.Name == "継ぎ手金物番号")
                        pi = null;
                }
                if (pi != null)
                {
                    var itemBase = pi.GetValue(objProperty) as IPropertyItem;
                    if (itemBase != null)
                    {
                        // The snapshot's value first passes through the target's AdjustValue
                        // callback; SetValue then converts it to the target's stored type and
                        // skips it when it equals the current value.
                        object val = attr.GetValue();
                        val = itemBase.AdjustValue(val);
                        itemBase.SetValue(val);
                    }
                }
            }
            return true;
        }



        static public IUCPropertyBase ActivePanels(TabControl tab)
        {
            // Returns the selected tab's content when it implements IUCPropertyBase; no selection,
            // a selected item that is not a TabItem, or other content gives null.
            object it = tab.SelectedItem;
            if (it != null)
            {
                if (it is TabItem ti)
                {
                    IUCPropertyBase it2 = (ti.Content as IUCPropertyBase);
                    return it2;
                }
            }
            return null;
        }

    }
}
