/*
 * Converts three kinds of foundation cross-section (CBETA, CNUNO and CSLAB) between space-split
 * text fields, JDT section items and editable objects. Each kind reads its values in a
 * constructor, from a field array or from a JDT item. It writes them back through SetToJDT and
 * FieldStrings, and copies itself through Copy and CreateCopy. The static SaveToJDT replaces a
 * whole list in a SecKISO_DANMEN section, while LoadByJDT lazily wraps the items already held by
 * jdt.KisoDANMEN. Equality and ordering both come from GetParamHashCode, so items with the same
 * dimensions compare equal whatever their Name or No.
 */
using System.Collections.Generic;
using System.Linq;
using GARROLIN.JDT;
using static GARROLIN.JDT.SecKISO_DANMEN;
using GARROLIN.YousoUI;

namespace GARROLIN.YousoUI
{
    public class CadYousoBUZAIXDanmen
    {
        /// <summary>
        /// Parses s as int or double. A failed or null parse yields 0, because TryParse sets the
        /// out value to zero, so "abc" becomes 0 and nothing throws. Any other T returns
        /// default(T).
        /// </summary>
        static T Number<T>(string s)
        {
            if (typeof(T) == typeof(int))
            {
                int d = 0;
                int.TryParse(s, out d);
                // Boxing to object is needed before the cast, since an int cannot be cast straight
                // to a generic T.
                return (T)(object)d;
            }
            if (typeof(T) == typeof(double))
            {
                double d = 0.0f; double.TryParse(s, out d);
                return (T)(object)d;
            }
            return default(T);
        }
        /// <summary>
        /// Stores the given name unchanged in ParamName, and only properties may carry it.
        /// </summary>
        [System.AttributeUsage(System.AttributeTargets.Property)]
        public class DanmenParamAttribute : System.Attribute
        {
            public string ParamName { get; }
            public DanmenParamAttribute(string ParamName_)
            {
                this.ParamName = ParamName_;
            }
        }
        public class Util
        {
        }
        #region MyRegion
        public class ItemBase : System.IEquatable<ItemBase>, System.IComparable<ItemBase>
        {
            public string Name { get; set; } = "";
            public int No { get; set; } = -1;
            public ItemBase() { }
            /// <summary>
            /// flds comes from one config line split on spaces: flds[0] is the kind tag, flds[1]
            /// the name and flds[2] the number. The array must therefore hold at least three
            /// entries, and a non-numeric number becomes 0.
            /// </summary>
            public ItemBase(string[] flds)
            {
                Name = flds[1];
                No = Number<int>(flds[2]);
            }
            /// <summary>
            /// Throws InvalidCastException unless item is a DanmenItemBsse. The subclass
            /// constructors rely on this step for Name and No.
            /// </summary>
            public ItemBase(JDTFile.ItemBase item)
            {
                var temp = (DanmenItemBsse)item;
                Name = temp.タイプ名称;
                No = temp.タイプNo;
            }
            public ItemBase(ItemBase s)
            {
                Copy(s);
            }

            /// <summary>
            /// Overrides call this first and then cast sour to their own type, so copying from an
            /// item of another kind throws.
            /// </summary>
            public virtual void Copy(ItemBase sour)
            {
                Name = sour.Name;
                No = sour.No;
            }
            /// <summary>
            /// The base returns null, and CBETA, CNUNO and CSLAB each override it with a
            /// copy-constructor call.
            /// </summary>
            public virtual ItemBase CreateCopy()
            {
                return null;
            }
            /// <summary>
            /// Yields values in the order the string constructor reads flds[1] onward. Joined with
            /// spaces after a kind tag, they form a line that LoadFromConfig can read back.
            /// </summary>
            public virtual IEnumerable<string> FieldStrings()
            {
                yield return Name;
                yield return No.ToString();
            }
            public virtual void SetToJDT(JDTFile.ItemBase item)
            {
                var temp = (DanmenItemBsse)item;
                temp.タイプ名称 = Name;
                temp.タイプNo = No;
            }
            #region "比較の設定"
            public override bool Equals(object obj)
            {
                return Equals(obj as ItemBase);
            }
            /// <summary>
            /// Two items are equal only when they have the same runtime type and the same parameter
            /// hash. Name and No are outside that hash, so two CBETA items with different names but
            /// identical dimensions are equal.
            /// </summary>
            public virtual bool Equals(ItemBase other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }
                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                if (this.GetType() != other.GetType())
                {
                    return false;
                }
                return CompareTo(other) == 0; //Equals(new b(X.a), new b(Y.a)) ならば、Equals(X, Y)でtrue
            }
            /// <summary>
            /// Orders by hash code value rather than by any dimension. A null argument returns 1,
            /// so this item sorts after null.
            /// </summary>
            public int CompareTo(ItemBase comparePart)
            {
                if (comparePart != null)
                {
                    return GetHashCode().CompareTo(comparePart.GetHashCode());
                }
                return 1;
            }
            //パラメータ以外による比較(柱Noなど）
            public bool ExactEquals(ItemBase other)
            {
                // Adds a Name check on top of Equals; No plays no part here, unlike in
                // GetExactHashCode.
                return Equals(other) && (this.Name == other.Name);
            }
            public override int GetHashCode()
            {
                // Overriding GetParamHashCode changes this value and Equals together, because
                // CompareTo compares these same hash codes.
                return GetParamHashCode(); //Equals(obj)；true => GetHashCode() == obj.GetHashCode()
            }
            public int GetExactHashCode()
            {
                // Includes Name and No, so renaming or renumbering an item changes this value but
                // leaves GetHashCode unchanged.
                return (GetParamHashCode(), Name, No).GetHashCode();
            }
            public static bool operator ==(ItemBase l, ItemBase r)
            {
                // Handles a null left side without calling Equals on it, and two nulls count as
                // equal.
                return ReferenceEquals(l, null) ? ReferenceEquals(r, null) : l.Equals(r);
            }
            public static bool operator !=(ItemBase l, ItemBase r)
            {
                return !(l == r);
            }

            public virtual int GetParamHashCode()
            {
                // The base contributes 0, and subclasses fold it into a tuple with their own
                // dimensions.
                return 0;
            }
            #endregion
        }
        #endregion

        public class CBETA : ItemBase
        {
            public double tu_立上り部幅 { get; set; }

            public double td_地中基礎幅 { get; set; }

            public double h1_立上り高さ { get; set; }

            public double h2_地中基礎せい { get; set; }

            /// <summary>
            /// Recomputed from tu and h1 on every read, so it needs no copy or save step; for
            /// example, 150 and 400 give 150 × 400 × 1e-6 = 0.06.
            /// </summary>
            public double g1_立上り面積 { get => tu_立上り部幅 * h1_立上り高さ * 1e-6; }
            public double g2_地中梁断面積 { get => td_地中基礎幅 * h2_地中基礎せい * 1e-6; }

            public double g3_ハンチ面積左 { get; set; }

            public double g4_ハンチ面積右 { get; set; }

            public CBETA() : base() { }

            /// <summary>
            /// Each dimension is optional, and fields past the end of flds leave it at 0. flds[3]
            /// to flds[8] map in the same order that FieldStrings writes them.
            /// </summary>
            public CBETA(string[] flds) : base(flds)
            {
                if (flds.Length > 3)
                    tu_立上り部幅 = Number<double>(flds[3]);
                if (flds.Length > 4)
                    td_地中基礎幅 = Number<double>(flds[4]);
                if (flds.Length > 5)
                    h1_立上り高さ = Number<double>(flds[5]);
                if (flds.Length > 6)
                    h2_地中基礎せい = Number<double>(flds[6]);
                if (flds.Length > 7)
                    g3_ハンチ面積左 = Number<double>(flds[7]);
                if (flds.Length > 8)
                    g4_ハンチ面積右 = Number<double>(flds[8]);



            }
            public CBETA(JDTFile.ItemBase item) : base(item)
            {
                // Throws unless item is an Item_BETA; base(item) has already set Name and No by
                // this point.
                var i = (Item_BETA)item;
                tu_立上り部幅 = i.立上り部幅;
                td_地中基礎幅 = i.地中基礎幅;
                h1_立上り高さ = i.立上り高さ;
                h2_地中基礎せい = i.地中基礎せい;
                g3_ハンチ面積左 = i.ハンチ面積左;
                g4_ハンチ面積右 = i.ハンチ面積右;
            }
            public CBETA(CBETA s)
            {
                // Runs the parameterless base constructor, then the virtual Copy fills every
                // field, including Name and No through base.Copy.
                Copy(s);
            }

            public override void Copy(ItemBase sour)
            {
                base.Copy(sour);
                var s = (CBETA)sour;
                tu_立上り部幅 = s.tu_立上り部幅;
                td_地中基礎幅 = s.td_地中基礎幅;
                h1_立上り高さ = s.h1_立上り高さ;
                h2_地中基礎せい = s.h2_地中基礎せい;
                g3_ハンチ面積左 = s.g3_ハンチ面積左;
                g4_ハンチ面積右 = s.g4_ハンチ面積右;
            }
            public override ItemBase CreateCopy()
            {
                return new CBETA(this);
            }
            public override IEnumerable<string> FieldStrings()
            {
                foreach (var s in base.FieldStrings())
                    yield return s;

                yield return tu_立上り部幅.ToString();
                yield return td_地中基礎幅.ToString();
                yield return h1_立上り高さ.ToString();
                yield return h2_地中基礎せい.ToString();
                yield return g3_ハンチ面積左.ToString();
                yield return g4_ハンチ面積右.ToString();
            }

            public Item_BETA CreateJDTItem(JDTFile jdt)
            {
                // Builds a fresh JDT item bound to jdt and fills it; the item is not added to any
                // section here.
                var item = new Item_BETA(jdt);
                SetToJDT(item);
                return item;
            }

            public override void SetToJDT(JDTFile.ItemBase item)
            {
                base.SetToJDT(item);
                var i = (Item_BETA)item;
                i.立上り部幅 = tu_立上り部幅;
                i.地中基礎幅 = td_地中基礎幅;
                i.立上り高さ = h1_立上り高さ;
                i.地中基礎せい = h2_地中基礎せい;
                i.ハンチ面積左 = g3_ハンチ面積左;
                i.ハンチ面積右 = g4_ハンチ面積右;
            }

            public static bool SaveToJDT(JDTFile jdt, SecKISO_DANMEN secDanmen, IEnumerable<CadYousoBUZAIXDanmen.CBETA> items)
            {
                // Clearing first means the section ends up holding exactly one new JDT item per
                // element of items, in order. An empty sequence leaves the section empty, and the
                // method always returns true.
                secDanmen.Items_BETA.Clear();
                items.ToList().ForEach(i => secDanmen.Items_BETA.Add(i.CreateJDTItem(jdt)));
                return true;
            }

            /// <summary>
            /// Lazy, so nothing is read until the result is enumerated. It reads jdt.KisoDANMEN
            /// rather than a section passed in, so it reflects that section at enumeration time.
            /// </summary>
            public static IEnumerable<CadYousoBUZAIXDanmen.CBETA> LoadByJDT(JDTFile jdt)
            {
                foreach (Item_BETA item in jdt.KisoDANMEN.Items_BETA)
                    yield return new CadYousoBUZAIXDanmen.CBETA(item);
            }
            public override int GetParamHashCode()
            {
                // Tuple hashing combines the base 0 with all six stored dimensions. g1 and g2 are
                // left out because they follow from these.
                return (base.GetParamHashCode(), tu_立上り部幅, td_地中基礎幅, h1_立上り高さ, h2_地中基礎せい, g3_ハンチ面積左, g4_ハンチ面積右).GetHashCode();
            }

        }

        public class CNUNO : ItemBase
        {
            public double tu_立上り部幅 { get; set; }
            public double h1_立上り高さ { get; set; }
            public double h2_根入れ深さ { get; set; }
            public double d1_底版厚 { get; set; }
            public double g1_立上り面積 { get => tu_立上り部幅 * h1_立上り高さ * 1e-6; }
            /// <summary>
            /// Uses h2 minus d1 as the height. For example, tu 150, h2 500 and d1 150 give 150 ×
            /// 350 × 1e-6 = 0.0525, and a d1 larger than h2 gives a negative result.
            /// </summary>
            public double g2_地中梁断面積 { get => tu_立上り部幅 * (h2_根入れ深さ - d1_底版厚) * 1e-6; }

            public CNUNO() : base() { }
            /// <summary>
            /// Reads flds[3], skips flds[4] and reads flds[5] to flds[7], so h1 sits in the same
            /// column as in the CBETA layout.
            /// </summary>
            public CNUNO(string[] flds) : base(flds)
            {
                if (flds.Length > 3)
                    tu_立上り部幅 = Number<double>(flds[3]);
                if (flds.Length > 5)
                    h1_立上り高さ = Number<double>(flds[5]);
                if (flds.Length > 6)
                    h2_根入れ深さ = Number<double>(flds[6]);
                if (flds.Length > 7)
                    d1_底版厚 = Number<double>(flds[7]);
            }

            public CNUNO(JDTFile.ItemBase item) : base(item)
            {
                var i = (Item_NUNO)item;
                tu_立上り部幅 = i.立上り部幅;
                h1_立上り高さ = i.立上り高さ;
                h2_根入れ深さ = i.根入れ深さ;
                d1_底版厚 = i.底版厚;

            } 
         
            public CNUNO(CNUNO s)
            {
                Copy(s);
            }
            public override void Copy(ItemBase sour)
            {
                base.Copy(sour);
                var s = (CNUNO)sour;
                tu_立上り部幅 = s.tu_立上り部幅;
                h1_立上り高さ = s.h1_立上り高さ;
                h2_根入れ深さ = s.h2_根入れ深さ;
                d1_底版厚 = s.d1_底版厚;
            }
            public override ItemBase CreateCopy()
            {
                return new CNUNO(this);
            }
            public override IEnumerable<string> FieldStrings()
            {
                foreach (var s in base.FieldStrings())
                    yield return s;
                yield return tu_立上り部幅.ToString();
                // Occupies the column that is read back as flds[4], which the constructor skips.
                // Without it, h1, h2 and d1 would each shift one column and load into the wrong
                // fields.
                yield return 0.ToString();
                yield return h1_立上り高さ.ToString();
                yield return h2_根入れ深さ.ToString();
                yield return d1_底版厚.ToString();
            }

            public Item_NUNO CreateJDTItem(JDTFile jdt)
            {
                var item = new Item_NUNO(jdt);
                this.SetToJDT(item);
                return item;
            }

            public override void SetToJDT(JDTFile.ItemBase item)
            {
                base.SetToJDT(item);
                var i = (Item_NUNO)item;
                i.立上り部幅 = tu_立上り部幅;
                i.立上り高さ = h1_立上り高さ;
                i.根入れ深さ = h2_根入れ深さ;
                i.底版厚 = d1_底版厚;
            }

            public static bool SaveToJDT(JDTFile jdt, SecKISO_DANMEN secDanmen, IEnumerable<CadYousoBUZAIXDanmen.CNUNO> items)
            {
                // Uses the same replace-all pattern as the CBETA version, applied to Items_NUNO.
                secDanmen.Items_NUNO.Clear();
                items.ToList().ForEach(i => secDanmen.Items_NUNO.Add(i.CreateJDTItem(jdt)));
                return true;

            }

            public static IEnumerable<CadYousoBUZAIXDanmen.CNUNO> LoadByJDT(JDTFile jdt)
            {
                foreach (Item_NUNO item in jdt.KisoDANMEN.Items_NUNO)
                    yield return new CadYousoBUZAIXDanmen.CNUNO(item);
            }
            public override int GetParamHashCode()
            {
                return (base.GetParamHashCode(),
                    tu_立上り部幅,
                    h1_立上り高さ,
                    h2_根入れ深さ,
                    d1_底版厚).GetHashCode();
            }
        }

        public class CSLAB : ItemBase
        {
            public double t1_スラブ厚 { get; set; }
            public double t2_仕上げ厚 { get; set; }
            public CSLAB() : base() { }
            /// <summary>
            /// flds[3] is the finish thickness t2 and flds[4] is the slab thickness t1, matching
            /// FieldStrings rather than the t1/t2 numbering.
            /// </summary>
            public CSLAB(string[] flds) : base(flds)
            {
                if (flds.Length > 3)
                    t2_仕上げ厚 = Number<double>(flds[3]);
                if (flds.Length > 4)
                    t1_スラブ厚 = Number<double>(flds[4]);
            }
            public CSLAB(JDTFile.ItemBase item) : base(item)
            {
                var i = (Item_SLAB)item;
                t2_仕上げ厚 = i.仕上げ厚;
                t1_スラブ厚 = i.スラブ厚;
            }
            public CSLAB(CSLAB s)
            {
                Copy(s);
            }
            public override void Copy(ItemBase sour)
            {
                base.Copy(sour);
                var s = (CSLAB)sour;
                t2_仕上げ厚 = s.t2_仕上げ厚;
                t1_スラブ厚 = s.t1_スラブ厚;
            }
            public override ItemBase CreateCopy()
            {
                return new CSLAB(this);
            }
            public override IEnumerable<string> FieldStrings()
            {
                foreach (var s in base.FieldStrings())
                    yield return s;
                yield return t2_仕上げ厚.ToString();
                yield return t1_スラブ厚.ToString();
            }
            public Item_SLAB CreateJDTItem(JDTFile jdt)
            {
                var item = new Item_SLAB(jdt);
                this.SetToJDT(item);
                return item;
            }
            public override void SetToJDT(JDTFile.ItemBase item)
            {
                base.SetToJDT(item);
                var i = (Item_SLAB)item;
                i.仕上げ厚 = t2_仕上げ厚;
                i.スラブ厚 = t1_スラブ厚;
            }
            public static bool SaveToJDT(JDTFile jdt, SecKISO_DANMEN secDanmen, IEnumerable<CadYousoBUZAIXDanmen.CSLAB> items)
            {
                secDanmen.Items_SLAB.Clear();
                items.ToList().ForEach(i => secDanmen.Items_SLAB.Add(i.CreateJDTItem(jdt)));
                return true;
            }

            public static IEnumerable<CadYousoBUZAIXDanmen.CSLAB> LoadByJDT(JDTFile jdt)
            {
                foreach (Item_SLAB item in jdt.KisoDANMEN.Items_SLAB)
                    yield return new CSLAB(item);
            }
            public override int GetParamHashCode()
            {
                // Hashes t1 before t2, unlike the FieldStrings order, but only the combined value
                // matters for Equals.
                return (base.GetParamHashCode(), t1_スラブ厚, t2_仕上げ厚).GetHashCode();
            }
        }
    }

}
