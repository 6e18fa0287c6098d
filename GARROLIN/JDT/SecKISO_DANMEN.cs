/*
 * Holds the foundation cross-section types of one JDT section, kept in three typed lists.
 * Deserialize reads the count row, then routes each following line by its kind text to a new item
 * of that kind. Serialize writes a header, the count and one line per item, and Write stores that
 * output in a raw section. Each item maps a fixed array of dimensions onto columns 3 and up, after
 * the kind, name and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>
    /// 基礎の断面タイプ（べた基礎梁・布基礎・べた基礎スラブ）。
    /// 1 行目に数、続いて 1 タイプ 1 行：種類 ("BETA"/"NUNO"/"SLAB")、タイプ名称、タイプNo、寸法
    /// （断面マスタの行と同じ並び。NUNO の 4 列目は 0）。
    /// </summary>
    public class SecKISO_DANMEN : JDTFile._SecBase
    {
        public List<Item_BETA> Items_BETA { get; } = new List<Item_BETA>();
        public List<Item_NUNO> Items_NUNO { get; } = new List<Item_NUNO>();
        public List<Item_SLAB> Items_SLAB { get; } = new List<Item_SLAB>();

        public SecKISO_DANMEN(JDTFile jdtFile) : base(jdtFile, "KISO_DANMEN") { }

        /// <summary>
        /// The order is BETA, then NUNO, then SLAB, so after a round trip the lines come out
        /// grouped by kind whatever their order on input.
        /// </summary>
        IEnumerable<DanmenItemBsse> AllItems => Items_BETA.Cast<DanmenItemBsse>().Concat(Items_NUNO).Concat(Items_SLAB);

        /// <summary>
        /// The section counts as modified when its own flag or any item's flag is set.
        /// </summary>
        public override bool IsModified => IsModified_ || AllItems.Any(a => a.IsModified);

        public override void ResetModified()
        {
            base.ResetModified();
            foreach (var a in AllItems) a.ResetModified();
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            var items = AllItems.ToList();
            // The count covers every item of all three kinds, matching the number of lines that
            // follow.
            yield return Common.ValueToString(items.Count);
            foreach (var item in items)
            {
                var fields = new List<List<string>>();
                item.Serialize(fields);
                // Each item writes only row 0, so fields[0] holds its whole line, joined with
                // single spaces.
                yield return string.Join(" ", fields[0]);
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            // Key "0" is row 0, column 0; a missing or empty first line gives a count of 0.
            int count = KisoCommon.FieldsValue(lines, "0", 0);
            // The loop stops at the stated count or at the last line, whichever comes first.
            for (int i = 1; i <= count && i < lines.Count; i++)
            {
                // A kind that is not BETA, NUNO or SLAB matches no case, so its line is skipped
                // but still counted.
                switch (KisoCommon.FieldsValue(lines, i, 0, ""))
                {
                    case Item_BETA.Kind: Items_BETA.Add((Item_BETA)new Item_BETA(jdtFile).Deserialize(lines, i)); break;
                    case Item_NUNO.Kind: Items_NUNO.Add((Item_NUNO)new Item_NUNO(jdtFile).Deserialize(lines, i)); break;
                    case Item_SLAB.Kind: Items_SLAB.Add((Item_SLAB)new Item_SLAB(jdtFile).Deserialize(lines, i)); break;
                }
            }
            return true;
        }

        public static SecKISO_DANMEN Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecKISO_DANMEN(jdtFile);
            // A null section gives an empty object with all three lists empty.
            if (section != null)
                ret.Deserialize(section.strLines);
            return ret;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                // A new section is appended after the existing ones, with a sequence number one
                // past their count.
                section = new JDTFile.SectionRaw();
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);
            }
            // Serialize is a lazy iterator, so it runs once here for the header and once more for
            // the body lines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }

        /// <summary>
        /// 断面タイプの基底：タイプ名称とタイプNo
        /// </summary>
        public abstract class DanmenItemBsse : JDTFile.ItemBase
        {
            protected DanmenItemBsse(JDTFile jdtFile) : base(jdtFile) { }

            private string タイプ名称_ = "";
            private int タイプNo_;
            public string タイプ名称 { get => タイプ名称_; set => SetProperty(ref タイプ名称_, value); }
            public int タイプNo { get => タイプNo_; set => SetProperty(ref タイプNo_, value); }

            /// <summary>
            /// The text written to column 0, which Deserialize in the section uses to choose the
            /// item type.
            /// </summary>
            protected abstract string KindText { get; }
            /// <summary>
            /// The getter builds a new array each time, so edits to it take effect only when the
            /// array is assigned back.
            /// </summary>
            protected abstract double[] Values { get; set; }

            public void Serialize(List<List<string>> fields)
            {
                // SetField pads any skipped columns with "0", but here the columns are filled in
                // order from 0.
                KisoCommon.SetField(fields, 0, 0, KindText);
                KisoCommon.SetField(fields, 0, 1, タイプ名称);
                KisoCommon.SetField(fields, 0, 2, タイプNo);
                var v = Values;
                for (int i = 0; i < v.Length; i++)
                    KisoCommon.SetField(fields, 0, 3 + i, v[i]);
            }

            public DanmenItemBsse Deserialize(List<string> lines, int row)
            {
                // Backing fields are assigned directly instead of going through the property
                // setters.
                タイプ名称_ = KisoCommon.FieldsValue(lines, row, 1, "");
                タイプNo_ = KisoCommon.FieldsValue(lines, row, 2, 0);
                // The getter's length sets how many dimension columns are read; a missing column
                // reads as 0.
                var v = Values;
                for (int i = 0; i < v.Length; i++)
                    v[i] = KisoCommon.FieldsValue(lines, row, 3 + i, 0d);
                // Assigning the array back is what stores the values that were read.
                Values = v;
                return this;
            }
        }

        /// <summary>
        /// べた基礎（梁）
        /// </summary>
        public class Item_BETA : DanmenItemBsse
        {
            public const string Kind = "BETA";
            public Item_BETA(JDTFile jdtFile) : base(jdtFile) { }

            private double 立上り部幅_, 地中基礎幅_, 立上り高さ_, 地中基礎せい_, ハンチ面積左_, ハンチ面積右_;
            public double 立上り部幅 { get => 立上り部幅_; set => SetProperty(ref 立上り部幅_, value); }
            public double 地中基礎幅 { get => 地中基礎幅_; set => SetProperty(ref 地中基礎幅_, value); }
            public double 立上り高さ { get => 立上り高さ_; set => SetProperty(ref 立上り高さ_, value); }
            public double 地中基礎せい { get => 地中基礎せい_; set => SetProperty(ref 地中基礎せい_, value); }
            public double ハンチ面積左 { get => ハンチ面積左_; set => SetProperty(ref ハンチ面積左_, value); }
            public double ハンチ面積右 { get => ハンチ面積右_; set => SetProperty(ref ハンチ面積右_, value); }

            protected override string KindText => Kind;
            protected override double[] Values
            {
                // Six dimensions go in columns 3 to 8 in this order.
                get => new[] { 立上り部幅_, 地中基礎幅_, 立上り高さ_, 地中基礎せい_, ハンチ面積左_, ハンチ面積右_ };
                set { 立上り部幅_ = value[0]; 地中基礎幅_ = value[1]; 立上り高さ_ = value[2]; 地中基礎せい_ = value[3]; ハンチ面積左_ = value[4]; ハンチ面積右_ = value[5]; }
            }
        }

        /// <summary>
        /// 布基礎
        /// </summary>
        public class Item_NUNO : DanmenItemBsse
        {
            public const string Kind = "NUNO";
            public Item_NUNO(JDTFile jdtFile) : base(jdtFile) { }

            private double 立上り部幅_, 立上り高さ_, 根入れ深さ_, 底版厚_;
            public double 立上り部幅 { get => 立上り部幅_; set => SetProperty(ref 立上り部幅_, value); }
            public double 立上り高さ { get => 立上り高さ_; set => SetProperty(ref 立上り高さ_, value); }
            public double 根入れ深さ { get => 根入れ深さ_; set => SetProperty(ref 根入れ深さ_, value); }
            public double 底版厚 { get => 底版厚_; set => SetProperty(ref 底版厚_, value); }

            protected override string KindText => Kind;
            protected override double[] Values
            {
                // 4 列目（Values[1]）は使わない
                get => new[] { 立上り部幅_, 0, 立上り高さ_, 根入れ深さ_, 底版厚_ };
                // Column 4 is read on load but dropped, so it is always written back as 0.
                set { 立上り部幅_ = value[0]; 立上り高さ_ = value[2]; 根入れ深さ_ = value[3]; 底版厚_ = value[4]; }
            }
        }

        /// <summary>
        /// べた基礎（スラブ）
        /// </summary>
        public class Item_SLAB : DanmenItemBsse
        {
            public const string Kind = "SLAB";
            public Item_SLAB(JDTFile jdtFile) : base(jdtFile) { }

            private double 仕上げ厚_, スラブ厚_;
            public double 仕上げ厚 { get => 仕上げ厚_; set => SetProperty(ref 仕上げ厚_, value); }
            public double スラブ厚 { get => スラブ厚_; set => SetProperty(ref スラブ厚_, value); }

            protected override string KindText => Kind;
            protected override double[] Values
            {
                // Finish thickness goes in column 3 and slab thickness in column 4.
                get => new[] { 仕上げ厚_, スラブ厚_ };
                set { 仕上げ厚_ = value[0]; スラブ厚_ = value[1]; }
            }
        }
    }
}
