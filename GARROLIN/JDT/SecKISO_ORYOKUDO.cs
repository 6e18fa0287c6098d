/*
 * Defines the KISO_ORYOKUDO section as a fixed list of twelve Item records, each a name plus nine
 * double values. The constructor fills Items with value copies of the static InitItems table and
 * then clears the modified state; IsModified reports whether any item has changed since. Serialize
 * writes each item's name and values with the numbers multiplied by 100. Deserialize walks the raw
 * lines item by item, multiplying by 0.01 and dropping two lines per item. Read and Write follow
 * the same pattern as the KISO_GENERAL sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecKISO_ORYOKUDO : JDTFile._SecBase
    {
        /// <summary>
        /// Sets how many items are built, copied from InitItems, serialized and deserialized.
        /// InitItems needs at least this many entries, because DoInitialize indexes it directly.
        /// </summary>
        public const int ItemCount = 12;

        public SecKISO_ORYOKUDO(JDTFile jdtFile) : base(jdtFile, "KISO_ORYOKUDO")
        {
            Items = new List<Item>();

            for (int i = 0; i < ItemCount; ++i)
                Items.Add(new Item(jdtFile));

            DoInitialize();

            // Clearing the modified state after the defaults are copied makes them the baseline
            // that IsModified compares against.
            ResetModified();
        }
        public List<Item> Items { get; set; }

        private bool IsModified__()
        {
            // The section counts as modified as soon as any single item reports IsModified.
            return Items.Any(a => a.IsModified);
        }

        /// <summary>
        /// Copies values into the existing Item objects rather than sharing the InitItems
        /// instances, so edits to Items never alter the static defaults. It then points each item
        /// at this section's file, since InitItems entries carry a null file.
        /// </summary>
        public void DoInitialize()
        {
            for (int i = 0; i < ItemCount; ++i)
                Items[i].CopyValueFrom(InitItems[i]);

            Items.ForEach((a) => { a.jdtFile = jdtFile; });
        }
        public override bool IsModified => IsModified__();

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            // If Items holds fewer than ItemCount entries, c is null for the missing positions,
            // and an empty name with zeros is written. The output therefore always has ItemCount
            // groups.
            var wItems = Items.ToList();
            int i = 0;
            while (i < ItemCount)
            {
                var a = new List<List<string>>();
                var c = (i < wItems.Count ? wItems[i] : null);

                KisoCommon.SetField(a, "00", c != null ? c.名称 : "");
                // Stored values are scaled by 100. For example, 圧縮 22.2 is written as about 2220,
                // and Deserialize multiplies by 0.01 to restore 22.2.
                KisoCommon.SetField(a, "10", Common.ValueToString(c != null ? c.圧縮 * 100 : 0, null));
                KisoCommon.SetField(a, "11", Common.ValueToString(c != null ? c.引張り * 100 : 0, null));
                KisoCommon.SetField(a, "12", Common.ValueToString(c != null ? c.曲げ * 100 : 0, null));
                KisoCommon.SetField(a, "13", Common.ValueToString(c != null ? c.せん断 * 100 : 0, null));
                KisoCommon.SetField(a, "14", Common.ValueToString(c != null ? c.めり込み * 100 : 0, null));
                KisoCommon.SetField(a, "15", Common.ValueToString(c != null ? c.ヤング係数 * 100 : 0, null));
                KisoCommon.SetField(a, "16", Common.ValueToString(c != null ? c.曲げ幅 * 100 : 0, null));
                KisoCommon.SetField(a, "17", Common.ValueToString(c != null ? c.せん断幅 * 100 : 0, null));
                KisoCommon.SetField(a, "18", Common.ValueToString(c != null ? c.ヤング係数幅 * 100 : 0, null));

                foreach (var line in a)
                    yield return string.Join(" ", line);

                ++i;
            }
        }

        /// <summary>
        /// Each pass reads the keys from the current head of lines, then drops two lines so the
        /// next pass starts at the next item. This relies on every item taking exactly two lines in
        /// the stored text.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            for (int i = 0; i < ItemCount; ++i)
            {
                string wName = KisoCommon.FieldsValue<string>(lines, "00", null).Trim();

                {
                    var item = Items[i];
                    // Backing fields are assigned directly, bypassing SetProperty, just as in the
                    // other sections' Deserialize.
                    item.名称_ = wName;
                    item.圧縮_ = KisoCommon.FieldsValue<double>(lines, "10", 0) * 0.01;
                    item.引張り_ = KisoCommon.FieldsValue<double>(lines, "11", 0) * 0.01;
                    item.曲げ_ = KisoCommon.FieldsValue<double>(lines, "12", 0) * 0.01;
                    item.せん断_ = KisoCommon.FieldsValue<double>(lines, "13", 0) * 0.01;
                    item.めり込み_ = KisoCommon.FieldsValue<double>(lines, "14", 0) * 0.01;
                    item.ヤング係数_ = KisoCommon.FieldsValue<double>(lines, "15", 0) * 0.01;
                    item.曲げ幅_ = KisoCommon.FieldsValue<double>(lines, "16", 0) * 0.01;
                    item.せん断幅_ = KisoCommon.FieldsValue<double>(lines, "17", 0) * 0.01;
                    item.ヤング係数幅_ = KisoCommon.FieldsValue<double>(lines, "18", 0) * 0.01;

                    // Skip(2).ToList() builds a new list and reassigns the local parameter. The
                    // caller's list is left unchanged.
                    lines = lines.Skip(2).ToList();
                }
            }

            return true;
        }

        /// <summary>
        /// With a null section, the items keep the InitItems defaults and an unmodified state.
        /// </summary>
        public static SecKISO_ORYOKUDO Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecKISO_ORYOKUDO(jdtFile);

            if (section != null)
                ret.Deserialize(section.strLines);

            return ret;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                section = new JDTFile.SectionRaw();
                section = new JDTFile.SectionRaw();
                // New sections are numbered one past the current count of raw sections.
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }

        /// <summary>
        /// Shared defaults for all instances, copied by value in DoInitialize. Nine entries are
        /// preset; only E120-F330 sets 曲げ幅, せん断幅 and ヤング係数幅. The last three entries stay blank,
        /// with an empty name and zeros.
        /// </summary>
        public static List<Item> InitItems = new List<Item>()
        {
            new Item((JDTFile)null){名称="米松(無等級)", 圧縮=22.2, 引張り=17.7, 曲げ=28.2, せん断=2.4, めり込み=9.0, ヤング係数=10000.0,},
            new Item((JDTFile)null){名称="桧(無等級)", 圧縮=20.7, 引張り=16.2, 曲げ=26.7, せん断=2.1, めり込み=7.8, ヤング係数=9000.0,},
            new Item((JDTFile)null){名称="栂(無等級)", 圧縮=19.2, 引張り=14.7, 曲げ=25.2, せん断=2.1, めり込み=6.0, ヤング係数=8000.0,},
            new Item((JDTFile)null){名称="杉(無等級)", 圧縮=17.7, 引張り=13.5, 曲げ=22.2, せん断=1.8, めり込み=6.0, ヤング係数=7000.0,},
            new Item((JDTFile)null){名称="E95-F315", 圧縮=26.0, 引張り=22.7, 曲げ=31.5, せん断=3.0, めり込み=6.0, ヤング係数=9500.0,},
            new Item((JDTFile)null){名称="E120-F330", 圧縮=25.9, 引張り=22.4, 曲げ=33.0, せん断=3.6, めり込み=9.0, ヤング係数=12000.0, 曲げ幅=24, せん断幅=3.0, ヤング係数幅=11000.0,},
            new Item((JDTFile)null){名称="CA栂E120KD", 圧縮=26.4, 引張り=19.8, 曲げ=33.0, せん断=2.1, めり込み=7.8, ヤング係数=12000.0,},
            new Item((JDTFile)null){名称="桧土台", 圧縮=23.4,},
            new Item((JDTFile)null){名称="ヒバ土台", 圧縮=23.4,},
            new Item((JDTFile)null),
            new Item((JDTFile)null),
            new Item((JDTFile)null),
        };

        /// <summary>
        /// One row of the table: a name and nine double values, each setter routed through
        /// SetProperty so the base can track changes.
        /// </summary>
        public class Item : JDTFile.ItemBase
        {
            public Item(JDTFile jdtFile) : base(jdtFile) { }

            /// <summary>
            /// Copies all ten values through the setters, not the backing fields.
            /// </summary>
            public Item(Item sour) : base(sour, false)
            {
                名称 = sour.名称;
                圧縮 = sour.圧縮;
                引張り = sour.引張り;
                曲げ = sour.曲げ;
                せん断 = sour.せん断;
                めり込み = sour.めり込み;
                ヤング係数 = sour.ヤング係数;    
                曲げ幅 = sour.曲げ幅;
                せん断幅 = sour.せん断幅;    
                ヤング係数幅 = sour.ヤング係数幅;
            }

            /// <summary>
            /// Copies the same ten values as the copy constructor but into an existing item,
            /// leaving its jdtFile as it is.
            /// </summary>
            public void CopyValueFrom(Item sour)
            {
                名称 = sour.名称;
                圧縮 = sour.圧縮;
                引張り = sour.引張り;
                曲げ = sour.曲げ;
                せん断 = sour.せん断;
                めり込み = sour.めり込み;
                ヤング係数 = sour.ヤング係数;
                曲げ幅 = sour.曲げ幅;
                せん断幅 = sour.せん断幅;
                ヤング係数幅 = sour.ヤング係数幅;
            }

            /// <summary>
            /// The fields are internal so the outer section's Deserialize can assign them without
            /// going through SetProperty. 名称_ starts empty, which is why blank InitItems entries
            /// serialize an empty name.
            /// </summary>
            internal string 名称_ = "";

            internal double 圧縮_;
            internal double 引張り_;
            internal double 曲げ_;
            internal double せん断_;
            internal double めり込み_;
            internal double ヤング係数_;
            internal double 曲げ幅_;
            internal double せん断幅_;
            internal double ヤング係数幅_;

            public string 名称
            {
                get => 名称_;
                set => SetProperty(ref 名称_, value);
            }

            public double 圧縮
            {
                get => 圧縮_;
                set => SetProperty(ref 圧縮_, value);
            }

            public double 引張り
            {
                get => 引張り_;
                set => SetProperty(ref 引張り_, value);
            }

            public double 曲げ
            {
                get => 曲げ_;
                set => SetProperty(ref 曲げ_, value);
            }

            public double せん断
            {
                get => せん断_;
                set => SetProperty(ref せん断_, value);
            }

            public double めり込み
            {
                get => めり込み_;
                set => SetProperty(ref めり込み_, value);
            }

            public double ヤング係数
            {
                get => ヤング係数_;
                set => SetProperty(ref ヤング係数_, value);
            }

            public double 曲げ幅
            {
                get => 曲げ幅_;
                set => SetProperty(ref 曲げ幅_, value);
            }

            public double せん断幅
            {
                get => せん断幅_;
                set => SetProperty(ref せん断幅_, value);
            }

            public double ヤング係数幅
            {
                get => ヤング係数幅_;
                set => SetProperty(ref ヤング係数幅_, value);
            }
        }
    }
}
