/*
 * Reads and writes three sections of a space-separated text format that places items on a grid
 * held by the owning JDTFile. Each section's Deserialize receives the section's body lines and
 * builds items from them, turning integer grid indices into Position values through jdtFile.GridX
 * and GridY. Each item's Serialize reads those indices back out of Pos and joins its fields with
 * single spaces. Write enumerates Serialize: the first yielded string becomes the section name and
 * the rest become its lines. SecKIZRUN also splits its body into nested %-prefixed subsections and
 * collects items from the %HIUCHI ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace GARROLIN.JDT
{
    /// <summary>
    /// Section whose first body line holds a count and whose following lines each hold one Item
    /// with two grid endpoints.
    /// </summary>
    public class SecCHARI : JDTFile._SecBase
    {
        public SecCHARI(JDTFile jdtFile, string strName)
            : base(jdtFile, strName)
        {
        }

        /// <summary>
        /// The count is only checked for being above zero; when it is, every remaining line is
        /// parsed, whatever number the count holds. Lines whose grid indices fail the range check
        /// are dropped rather than added as null.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            // A missing or unreadable first field falls back to 0, which skips the whole loop and
            // leaves Items empty.
            int iCnt = Common.GetFieldInt(lines, 0, 0);
            for (int i = 1; iCnt > 0 && i < lines.Count; i++)
            {
                Item it = Item.Read(this.jdtFile, lines[i]);
                if (it != null) this.Items.Add(it);
            }
            return true;
        }
        /// <summary>
        /// With a null section this returns an empty section whose name is the empty string; it
        /// returns null only when Deserialize reports failure.
        /// </summary>
        public static SecCHARI Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            SecCHARI sec = new SecCHARI(jdtFile, section == null ? "" : section.SectionName);
            if (section != null && !sec.Deserialize(section.strLines))
            {
                return null;
            }
            return sec;
        }
        /// <summary>
        /// Writes the name, then Items.Count as the new count line, then each item's lines. This
        /// keeps the count equal to the number of item lines on the next read.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            yield return Common.ValueToString(Items.Count);
            foreach (JDTFile.ItemBase item in Items)
            {
                foreach (string s in item.Serialize())
                {
                    yield return s;
                }
            }
        }
        /// <summary>
        /// Serialize is an iterator, so each of the two calls below runs it again from the start;
        /// the name and the lines come from separate enumerations.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            // The first yielded string is Name, so SectionName is replaced by the section's own
            // name.
            section.SectionName = Serialize().First<string>();
            section.strLines = Serialize().Skip(1).ToList<string>();
            return true;
        }

        /// <summary>
        /// One entry of SecCHARI: a floor number, two grid endpoints in Pos[0] and Pos[1], and a
        /// set of numeric values read from fixed field slots.
        /// </summary>
        public class Item : JDTFile.ItemBase
        {
            protected Item(JDTFile jdtFile)
                : base(jdtFile)
            {
                // Two empty positions are allocated up front so that Deserialize can assign Pos[0]
                // and Pos[1] by index.
                Pos = new Position[]{
                    new Position(),
                    new Position()
                };
            }
            /// <summary>
            /// Copies the backing fields directly rather than through the properties; Pos and
            /// whatever else the base class holds are handled by the base constructor.
            /// </summary>
            protected Item(Item it, bool fCreateNew)
                : base(it, fCreateNew)
            {
                this.階_ = it.階_;
                this.スパン中間部切り欠きの種別_ = it.スパン中間部切り欠きの種別_;
                this.切り欠き高さ_ = it.切り欠き高さ_;
                this.追加等分布荷重_ = it.追加等分布荷重_;
                this.追加集中荷重_ = it.追加集中荷重_;
                this.梁の計算モード_ = it.梁の計算モード_;
                this.結果出力_ = it.結果出力_;
                this.端部切り欠きの種別端部_ = it.端部切り欠きの種別端部_;
                this.端部切り欠きがある場合の有効断面_ = it.端部切り欠きがある場合の有効断面_;
                this.切り欠き指定_ = it.切り欠き指定_;
            }
            public override object Clone()
            {
                return new Item(this, false);
            }
            public override object CreateCopy()
            {
                return new Item(this, true);
            }
            public static Item CreateNew(JDTFile jdtFile)
            {
                Item it = new Item(jdtFile);
                return it;
            }
            /// <summary>
            /// Returns null when Deserialize rejects the line, which is how out-of-range grid
            /// indices keep an item out of SecCHARI.Items.
            /// </summary>
            public new static Item Read(JDTFile jdtFile, string line1)
            {
                Item it = new Item(jdtFile);
                if (!it.Deserialize(line1)) return null;
                return it;
            }
            /// <summary>
            /// Fields are whitespace-separated and runs of spaces collapse, so a field's slot is
            /// its position among the non-empty tokens. Fields 1, 6, 7 and the slots A, F, G and K
            /// are not read here.
            /// </summary>
            public bool Deserialize(string line1)
            {
                // The list is created with one empty entry and that entry is replaced at once by
                // the split fields; only lflds[0] is used afterwards.
                List<List<string>> lflds = new List<List<string>>() { new List<string>() };
                lflds[0] = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                this.階 = Common.FieldsIntValue(lflds[0], 0, 0);
                // Slots 2 to 5 hold x0, y0, x1, y1 as 1-based grid indices; a missing field
                // becomes 0.
                int x0 = Common.FieldsIntValue(lflds[0], 2, 0);
                int y0 = Common.FieldsIntValue(lflds[0], 3, 0);
                int x1 = Common.FieldsIntValue(lflds[0], 4, 0);
                int y1 = Common.FieldsIntValue(lflds[0], 5, 0);
                // An index outside 1..grid count makes this return false before any later field is
                // read, and Read then returns null.
                if (x0 < 1 || x0 > jdtFile.GridX.Count || x1 < 1 || x1 > jdtFile.GridX.Count) return false;
                if (y0 < 1 || y0 > jdtFile.GridY.Count || y1 < 1 || y1 > jdtFile.GridY.Count) return false;
                // These assignments go through the properties, so each one passes through
                // SetProperty.
                this.スパン中間部切り欠きの種別 = Common.FieldsIntValue(lflds[0], 8, 0);
                this.切り欠き高さ = Common.FieldsRealValue(lflds[0], 9, 0.0);
                this.追加等分布荷重 = Common.FieldsRealValue(lflds[0], 'B', 0.0);
                this.追加集中荷重 = Common.FieldsRealValue(lflds[0], 'C', 0.0);
                this.梁の計算モード = Common.FieldsIntValue(lflds[0], 'D', 0);
                this.結果出力 = Common.FieldsIntValue(lflds[0], 'E', 0);
                this.端部切り欠きの種別端部 = Common.FieldsIntValue(lflds[0], 'H', 0);
                this.端部切り欠きがある場合の有効断面 = Common.FieldsRealValue(lflds[0], 'I', 0.0);
                this.切り欠き指定 = Common.FieldsIntValue(lflds[0], 'J', 0);

                // Runs only after both endpoints have passed the range check. Example: with five X
                // grid lines and four Y grid lines, x0 = 2 and y0 = 4 are accepted, while x0 = 6
                // makes Deserialize return false before this point.
                this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x0, y0);
                this.Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x1, y1);
                return true;
            }
            /// <summary>
            /// Writes the same slot layout that Deserialize reads, with the endpoints taken back
            /// from Pos. Slots that Deserialize does not read are written as 0, so any other value
            /// they held in the source line is lost on a round trip.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                List<string> lflds = new List<string>();
                lflds.Clear();
                Common.SetFieldValue(lflds, 0, Common.ValueToString(this.階));
                // Slot 1 is written as a constant 0 and is never read back.
                Common.SetFieldValue(lflds, 1, Common.ValueToString(0));
                Common.SetFieldValue(lflds, 2, Common.ValueToString(this.xIdx0));
                Common.SetFieldValue(lflds, 3, Common.ValueToString(this.yIdx0));
                Common.SetFieldValue(lflds, 4, Common.ValueToString(this.xIdx1));
                Common.SetFieldValue(lflds, 5, Common.ValueToString(this.yIdx1));
                Common.SetFieldValue(lflds, 6, Common.ValueToString(0));
                Common.SetFieldValue(lflds, 7, Common.ValueToString(0));
                Common.SetFieldValue(lflds, 8, Common.ValueToString(this.スパン中間部切り欠きの種別));
                Common.SetFieldValue(lflds, 9, Common.ValueToString(this.切り欠き高さ, null));
                Common.SetFieldValue(lflds, 'A', Common.ValueToString(0));
                Common.SetFieldValue(lflds, 'B', Common.ValueToString(this.追加等分布荷重, null));
                Common.SetFieldValue(lflds, 'C', Common.ValueToString(this.追加集中荷重, null));
                Common.SetFieldValue(lflds, 'D', Common.ValueToString(this.梁の計算モード));
                Common.SetFieldValue(lflds, 'E', Common.ValueToString(this.結果出力));
                Common.SetFieldValue(lflds, 'F', Common.ValueToString(0));
                Common.SetFieldValue(lflds, 'G', Common.ValueToString(0));
                Common.SetFieldValue(lflds, 'H', Common.ValueToString(this.端部切り欠きの種別端部));
                Common.SetFieldValue(lflds, 'I', Common.ValueToString(this.端部切り欠きがある場合の有効断面, null));
                Common.SetFieldValue(lflds, 'J', Common.ValueToString(this.切り欠き指定));
                Common.SetFieldValue(lflds, 'K', Common.ValueToString(0));
                // The item is always a single line, which is why SecCHARI counts one line per
                // item.
                yield return string.Join(" ", lflds);
            }

            private int 階_;
            public int 階 { get { return this.階_; } set { SetProperty(ref this.階_, value); } }
            /// <summary>
            /// The index properties read Pos directly, so Serialize writes whatever indices the
            /// stored positions carry.
            /// </summary>
            public int xIdx0 { get { return Pos[0].x.idx; } }
            public int yIdx0 { get { return Pos[0].y.idx; } }
            public int xIdx1 { get { return Pos[1].x.idx; } }
            public int yIdx1 { get { return Pos[1].y.idx; } }

            private int スパン中間部切り欠きの種別_;
            public int スパン中間部切り欠きの種別 { get { return this.スパン中間部切り欠きの種別_; } set { SetProperty(ref this.スパン中間部切り欠きの種別_, value); } }
            private double 切り欠き高さ_;
            public double 切り欠き高さ { get { return this.切り欠き高さ_; } set { SetProperty(ref this.切り欠き高さ_, value); } }
            private double 追加等分布荷重_;
            public double 追加等分布荷重 { get { return this.追加等分布荷重_; } set { SetProperty(ref this.追加等分布荷重_, value); } }
            private double 追加集中荷重_;
            public double 追加集中荷重 { get { return this.追加集中荷重_; } set { SetProperty(ref this.追加集中荷重_, value); } }
            private int 梁の計算モード_;
            public int 梁の計算モード { get { return this.梁の計算モード_; } set { SetProperty(ref this.梁の計算モード_, value); } }
            private int 結果出力_;
            public int 結果出力 { get { return this.結果出力_; } set { SetProperty(ref this.結果出力_, value); } }
            private int 端部切り欠きの種別端部_;
            public int 端部切り欠きの種別端部 { get { return this.端部切り欠きの種別端部_; } set { SetProperty(ref this.端部切り欠きの種別端部_, value); } }
            private double 端部切り欠きがある場合の有効断面_;
            public double 端部切り欠きがある場合の有効断面 { get { return this.端部切り欠きがある場合の有効断面_; } set { SetProperty(ref this.端部切り欠きがある場合の有効断面_, value); } }
            private int 切り欠き指定_;
            public int 切り欠き指定 { get { return this.切り欠き指定_; } set { SetProperty(ref this.切り欠き指定_, value); } }
        }
    }
    /// <summary>
    /// Section of items with three grid points each, tied to a floor that is passed to the base
    /// constructor. Its layout is a count line followed by one item per line.
    /// </summary>
    public class SecSUNPOSEN : JDTFile._SecBase
    {
        public SecSUNPOSEN(JDTFile jdtFile, string strName, int iFloor)
            : base(jdtFile, strName, iFloor)
        {
        }

        /// <summary>
        /// Unlike SecCHARI, every remaining line is added after a positive count, because Item.Read
        /// here never returns null.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            int iCnt = Common.GetFieldInt(lines, 0, 0);
            for (int i = 1; iCnt > 0 && i < lines.Count; i++)
            {
                // No range check is made on the indices here; whatever Position.IndexToReal does
                // with out-of-range or zero indices is what gets stored.
                this.Items.Add(Item.Read(this.jdtFile, lines[i]));
            }
            return true;
        }
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            yield return Common.ValueToString(Items.Count);
            foreach (JDTFile.ItemBase item in Items)
            {
                foreach (string s in item.Serialize())
                {
                    yield return s;
                }
            }
        }
        /// <summary>
        /// Deserialize's result is ignored, so this always returns a section object, empty when
        /// section is null.
        /// </summary>
        public static SecSUNPOSEN Read(JDTFile jdtFile, JDTFile.SectionRaw section, int iFloor)
        {
            SecSUNPOSEN sec = new SecSUNPOSEN(jdtFile, section == null ? "" : section.SectionName, iFloor);
            if (section != null) sec.Deserialize(section.strLines);
            return sec;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First<string>();
            section.strLines = Serialize().Skip(1).ToList<string>();
            return true;
        }

        /// <summary>
        /// Item of SecSUNPOSEN: three grid points stored in Pos[0], Pos[1] and Pos[2], with no
        /// other values.
        /// </summary>
        public class Item : JDTFile.ItemBase
        {
            protected Item(JDTFile jdtFile)
                : base(jdtFile)
            {
                // Three positions are allocated so that Deserialize can fill Pos[0..2] by index.
                Pos = new Position[]{
                    new Position(),
                    new Position(),
                    new Position()
                };
            }
            protected Item(Item it, bool fCreateNew)
                : base(it, fCreateNew)
            {
            }
            public override object Clone()
            {
                return new Item(this, false);
            }
            public override object CreateCopy()
            {
                return new Item(this, true);
            }
            public static Item CreateNew(JDTFile jdtFile)
            {
                Item it = new Item(jdtFile);
                return it;
            }
            /// <summary>
            /// Fields 0 to 5 are three x/y index pairs in point order; a missing field becomes 0.
            /// </summary>
            public bool Deserialize(string line1)
            {
                List<string> lines = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                int xIdx0 = Common.FieldsIntValue(lines, 0, 0);
                int yIdx0 = Common.FieldsIntValue(lines, 1, 0);
                int xIdx1 = Common.FieldsIntValue(lines, 2, 0);
                int yIdx1 = Common.FieldsIntValue(lines, 3, 0);
                int xIdx2 = Common.FieldsIntValue(lines, 4, 0);
                int yIdx2 = Common.FieldsIntValue(lines, 5, 0);
                // Always returns true, so the result carries no meaning for the caller.
                this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx0, yIdx0);
                this.Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx1, yIdx1);
                this.Pos[2] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx2, yIdx2);
                return true;
            }
            /// <summary>
            /// xIdx1..xIdx3 map to Pos[0]..Pos[2], so slots 0 to 5 come out in the same order
            /// Deserialize reads them.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                List<string> lflds = new List<string>();
                lflds.Clear();
                Common.SetFieldValue(lflds, 0, Common.ValueToString(this.xIdx1));
                Common.SetFieldValue(lflds, 1, Common.ValueToString(this.yIdx1));
                Common.SetFieldValue(lflds, 2, Common.ValueToString(this.xIdx2));
                Common.SetFieldValue(lflds, 3, Common.ValueToString(this.yIdx2));
                Common.SetFieldValue(lflds, 4, Common.ValueToString(this.xIdx3));
                Common.SetFieldValue(lflds, 5, Common.ValueToString(this.yIdx3));
                yield return string.Join(" ", lflds);
            }

            /// <summary>
            /// Hides the base Read with new static, so calls go through this version only when made
            /// through SecSUNPOSEN.Item.
            /// </summary>
            public new static Item Read(JDTFile jdtFile, string line1)
            {
                Item it = new Item(jdtFile);
                it.Deserialize(line1);
                return it;
            }

            /// <summary>
            /// Browsable(false) keeps these index properties out of a PropertyGrid-style display;
            /// they are read-only views of Pos.
            /// </summary>
            [Browsable(false)] public int xIdx1 { get { return Pos[0].x.idx; } }
            [Browsable(false)] public int yIdx1 { get { return Pos[0].y.idx; } }
            [Browsable(false)] public int xIdx2 { get { return Pos[1].x.idx; } }
            [Browsable(false)] public int yIdx2 { get { return Pos[1].y.idx; } }
            [Browsable(false)] public int xIdx3 { get { return Pos[2].x.idx; } }
            [Browsable(false)] public int yIdx3 { get { return Pos[2].y.idx; } }
        }
    }
    /// <summary>
    /// Section whose body contains its own %-prefixed subsections. It gathers 火打ち items from the
    /// ones named %HIUCHI followed by a digit 0 to 4.
    /// </summary>
    public class SecKIZRUN : JDTFile._SecBase
    {
        public SecKIZRUN(JDTFile jdtFile, string strName)
            : base(jdtFile, strName)
        {
        }

        /// <summary>
        /// Filled only by Deserialize; each entry's 階 is the digit its subsection name ends with.
        /// </summary>
        public List<火打ち> 火打ちs = new List<火打ち>();
        /// <summary>
        /// Builds a new list on every access, so adding to or removing from the returned list
        /// changes neither base.Items nor 火打ちs.
        /// </summary>
        public override List<JDTFile.ItemBase> Items { get { return base.Items.Concat(this.火打ちs).ToList(); } }
        /// <summary>
        /// Pass one splits the body into subsections; pass two reads the %HIUCHI ones. Lines before
        /// the first header belong to no subsection and are skipped.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            int nSeq = 0;
            JDTFile.SectionRaw sec = null;
            List<JDTFile.SectionRaw> sections = new List<JDTFile.SectionRaw>();
            // A header is any line longer than one character that starts with '%'; a bare "%" is
            // treated as body text.
            foreach (string line in lines)
            {
                if (line.Length > 1 && line[0] == '%')
                {
                    sec = new JDTFile.SectionRaw();
                    sec.iSeq = ++nSeq;
                    sec.SectionName = line;
                    sections.Add(sec);
                }
                else
                {
                    if (sec != null) sec.strLines.Add(line);
                }
            }
            // Each digit 0 to 4 is tried once, and that digit is passed to each item as its 階.
            foreach (int iCnt in new int[] { 0, 1, 2, 3, 4 })
            {
                // Only the first matching subsection per digit is used. The match needs only the
                // prefix and the last character, so "%HIUCHI3" and "%HIUCHI13" would both match
                // digit 3.
                JDTFile.SectionRaw target = sections.FirstOrDefault<JDTFile.SectionRaw>(a => a.SectionName.IndexOf("%HIUCHI") == 0 && a.SectionName.EndsWith(iCnt.ToString()));
                if (target == null) continue;
                // As in the other sections, the count only gates the loop; all following lines of
                // that subsection are read.
                int nCnt = Common.GetFieldInt(target.strLines, 0, 0);
                for (int i = 1; nCnt > 0 && i < target.strLines.Count; i++)
                {
                    this.火打ちs.Add(火打ち.Read(this.jdtFile, target.strLines[i], iCnt));
                }
            }
            return true;
        }
        public static SecKIZRUN Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            SecKIZRUN sec = new SecKIZRUN(jdtFile, section == null ? "" : section.SectionName);
            if (section != null) sec.Deserialize(section.strLines);
            return sec;
        }
        /// <summary>
        /// Emits Name followed by the stored lines, not the parsed 火打ちs.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            foreach (string l in lines)
            {
                yield return l;
            }
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First<string>();
            section.strLines = Serialize().Skip(1).ToList<string>();
            return true;
        }
        /// <summary>
        /// One entry of a %HIUCHI subsection: a single grid point, a 象限 value, and the 階 taken from
        /// the subsection name.
        /// </summary>
        public class 火打ち : JDTFile.ItemBase
        {
            protected 火打ち(JDTFile jdtFile)
                : base(jdtFile)
            {
                Pos = new Position[]{
                    new Position()
                };
            }
            /// <summary>
            /// Always returns an item, because Deserialize never reports failure.
            /// </summary>
            public static 火打ち Read(JDTFile jdtFile, string line1, int iLay)
            {
                火打ち it = new 火打ち(jdtFile);
                it.Deserialize(line1, iLay);
                return it;
            }
            /// <summary>
            /// Line format is x index, y index, 象限; missing fields default to 0.
            /// </summary>
            public bool Deserialize(string line1, int iLay)
            {
                List<List<string>> lflds = new List<List<string>>() { new List<string>() };
                lflds[0] = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                int xIdx0 = Common.FieldsIntValue(lflds[0], 0, 0);
                int yIdx0 = Common.FieldsIntValue(lflds[0], 1, 0);
                // 階 comes from the iLay argument rather than from the line, so it is not part of
                // the item's own text.
                this.階_ = iLay;
                this.象限_ = Common.FieldsIntValue(lflds[0], 2, 0);
                this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx0, yIdx0);
                return true;
            }
            /// <summary>
            /// Writes only x, y and 象限. 階 has to be restored from the subsection name on the next
            /// read.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                List<string> lines = new List<string>();
                lines.Clear();
                Common.SetFieldValue(lines, 0, Common.ValueToString(this.xIdx));
                Common.SetFieldValue(lines, 1, Common.ValueToString(this.yIdx));
                Common.SetFieldValue(lines, 2, Common.ValueToString(this.象限));
                yield return string.Join(" ", lines);
            }

            private int 階_;
            /// <summary>
            /// 階 and 象限 have getters only; after Deserialize they can be changed only through their
            /// backing fields.
            /// </summary>
            public int 階 { get { return 階_; } }
            public int xIdx { get { return Pos[0].x.idx; } }
            public int yIdx { get { return Pos[0].y.idx; } }
            private int 象限_;
            public int 象限 { get { return 象限_; } }
        }
    }
}
