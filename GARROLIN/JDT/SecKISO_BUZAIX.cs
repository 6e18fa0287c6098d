/*
 * Reads and writes the BUZAIX section of a JDTFile: a header line, a member count, then a fixed
 * block of text lines for each registered member, kept in memory as a typed list.
 * SecKISO_BUZAIX.Deserialize reads the count, picks a BUZAIX subclass from each member's numeric
 * kind code in field "10", lets that subclass parse its own block and then steps ahead three
 * lines. Serialize and Write go the other way, emitting a colon-prefixed header, the count and
 * each member's rows joined by spaces. The abstract BUZAIX base holds the fields all kinds share,
 * writes the title and kind code, and reads and writes the common row of grid positions in
 * DeserializeLine2 and SerializeLine2. Each concrete kind maps its own properties onto keys "11"
 * to "1G" and writes 0 for the keys it does not use. Change tracking combines each member's own
 * flag with a snapshot list, ItemsOrg_, taken after loading and on ResetModified, so added,
 * removed or reordered members also count as changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>
    /// [BUZAIX](部材登録) は、[BUZAIX] の次の行から対象部材の数だけ繰り返します。
    /// </summary>
    public partial class SecKISO_BUZAIX : JDTFile._SecBase
    {
        /// <summary>
        /// Public upper bound for the number of members in this section. Neither Deserialize nor
        /// Serialize consults it: Deserialize loops for whatever count the file gives and Serialize
        /// writes Items.Count as it is, so code that adds members checks the limit against Items
        /// itself if it needs it.
        /// </summary>
        public const int ItemCountMax = 999;
        /// <summary>
        /// Live member list in file order. Serialize writes members in this order, and IsModified
        /// compares it index by index against ItemsOrg_, so inserting, removing or reordering
        /// entries reports a change even when no member's own properties changed.
        /// </summary>
        public List<BUZAIX> Items { get; set; } = new List<BUZAIX>();
        /// <summary>
        /// Snapshot of Items taken at the end of Deserialize and in ResetModified. It is a new List
        /// holding the same member objects, not copies of them, so it only records which members
        /// were present and in what order; edits to a member's properties are detected through that
        /// member's own IsModified instead.
        /// </summary>
        private List<BUZAIX> ItemsOrg_ = new List<BUZAIX>();

        /// <summary>
        /// Registers the section under "BUZAIX" with the base class; the header line that Serialize
        /// yields is built from the base's Name with a leading colon, and Write stores that line as
        /// SectionName.
        /// </summary>
        public SecKISO_BUZAIX(JDTFile jdtFile) : base(jdtFile, "BUZAIX") { }


        /// <summary>
        /// Turns the integer kind code stored in field "10" into the enum. Codes that match no
        /// declared member map to _未設定_ rather than producing an out-of-range enum value: 305 gives
        /// 独立基礎, but 304, which falls in the gap between べた基礎 (303) and 独立基礎 (305), gives _未設定_, as
        /// do 0 and any negative number.
        /// </summary>
        public static E部材種別 Conv部材種別E(int i)
        {
            var e = E部材種別._未設定_;
            // Enum.IsDefined with an int checks for an exact declared value, so a number such as
            // 999 is rejected before the conversion is attempted.
            if (Enum.IsDefined(typeof(E部材種別), i))
            {
                e = (E部材種別)Enum.ToObject(typeof(E部材種別), i);
            }
            return e;
        }
        /// <summary>
        /// 列挙型を人が読める形式にして出力します
        /// </summary>
        public static string 部材種別Text(E部材種別 e)
        {
            // For a value with no declared name, such as a cast from 304, ToString returns the
            // digits, so the text is "304" and no parentheses appear.
            var s = e.ToString();
            // _未設定_ needs this early return: run through the replacements below, its two single
            // underscores would each become "(", giving "(未設定(".
            if (s == nameof(E部材種別._未設定_)) { return "未設定"; }
            // The "__" pair must be replaced before the single "_": 地中梁_長期__ first becomes 地中梁_長期)
            // and then 地中梁(長期). With the two Replace calls swapped, each underscore of the
            // trailing pair would turn into "(", giving 地中梁(長期((.
            s = s.Replace("__", ")");
            s = s.Replace("_", "(");
            return s;
        }
        /// <summary>
        /// Textされた文字が列挙体の名前と完全一致した場合列挙体を返します。見つからない場合は _未設定_ を返します
        /// </summary>
        public static E部材種別 部材種別FromText(string s)
        {
            // Inverse of 部材種別Text. A null argument fails this comparison and then throws at the
            // first Replace call, so callers must pass a string.
            if (s == "未設定") { return E部材種別._未設定_; }
            // The replacements run in the reverse order of 部材種別Text: ")" becomes "__" first, then
            // "(" becomes "_". "地中梁(長期)" turns into "地中梁(長期__" and then "地中梁_長期__", the exact
            // member name, which Enum.TryParse can match.
            s = s.Replace(")", "__");
            s = s.Replace("(", "_");
            var e = E部材種別._未設定_;
            // Enum.TryParse here is case-sensitive and sets e to default(E部材種別), which is _未設定_
            // (value 0), when parsing fails, so unknown text falls back to _未設定_ without an
            // exception. It also accepts numeric strings: "101" yields たる木一般, and a number that
            // matches no member is returned as that raw value.
            Enum.TryParse(s, out e);
            return e;
        }
        /// <summary>
        /// Lists every declared kind except _未設定_. Enum.GetValues returns the members sorted by
        /// value, so the sequence runs in code order from たる木一般 (101) to 土台隅角部 (310), and it
        /// includes 独立基礎 and 杭基礎 even though Deserialize has no subclass for them.
        /// </summary>
        public static IEnumerable<E部材種別> 部材種別s()
        {
            foreach (var x in Enum.GetValues(typeof(E部材種別)))
            {
                // Each boxed value goes through Conv部材種別E only so it can be compared with _未設定_
                // and skipped; for a declared member the conversion returns the same value
                // unchanged.
                var s = Conv部材種別E((int)x);
                if (s == E部材種別._未設定_) { continue; }
                yield return s;
            }
        }
        /// <summary>
        /// Display texts of 部材種別s in the same code order, produced by 部材種別Text, so 地中梁_長期__ appears
        /// as 地中梁(長期). Passing any of these strings to 部材種別FromText gives back the original member.
        /// </summary>
        public static IEnumerable<string> 部材種別sText()
        {
            foreach (var x in 部材種別s())
            {
                yield return 部材種別Text(x);
            }
        }



        #region --- Modified ---
        /// <summary>
        /// Change check in three stages, cheapest first: a different count, then a different
        /// strGuid at any index, then any member reporting IsModified. Example: after loading [A,
        /// B], swapping to [B, A] keeps the count at 2, but index 0 now holds B's guid, so the
        /// method returns true without asking either member.
        /// </summary>
        bool IsModified__()
        {
            if (Items.Count != ItemsOrg_.Count) { return true; }
            for (int i = 0; i < ItemsOrg_.Count; i++) { if (Items[i].strGuid != ItemsOrg_[i].strGuid) { return true; } }
            return Items.Any(a => a.IsModified);
        }
        /// <summary>
        /// The base class's own modified state is not consulted here; the result depends only on
        /// the member list and the members.
        /// </summary>
        public override bool IsModified { get { return IsModified__(); } }


        /// <summary>
        /// Sets the current state as the new baseline. The section base is reset, each member is
        /// reset, and the snapshot is retaken, so immediately afterwards all three checks in
        /// IsModified__ come out false until the next edit.
        /// </summary>
        public override void ResetModified()
        {
            base.ResetModified();
            Items.ForEach(a =>
            {
                a.ResetModified();
            });
            // A new list is required here rather than assigning Items itself: with a shared List
            // instance, later Add or Remove calls would change both sides at once, and the count
            // and guid checks could never tell them apart.
            ItemsOrg_ = new List<BUZAIX>(Items);
        }
        #endregion


        #region Serialize / Deserialize

        /// <summary>
        /// Lazily yields the section text: the header, the member count line and then each member's
        /// rows. Because it is an iterator, nothing runs until enumeration, and Write's First()
        /// call stops after the header without serializing any member.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            // Scratch table of rows of cell strings filled by KisoCommon.SetField. It is used once
            // for the count and then cleared and refilled for each member in turn.
            var Fields = new List<List<string>>();
            var _Items = Items;
            // The count goes under key "00" and only Fields[0][0] is emitted below, so the count
            // line carries that single value. Deserialize reads it back with key "0" and a default
            // of 0.
            KisoCommon.SetField<string>(
                Fields,
                "00",
                Common.ValueToString(_Items.Count()),
                nameof(Serialize));
            yield return Fields[0][0];
            // Members are emitted in list order, each into a freshly cleared table. Deserialize
            // steps ahead exactly three lines per member, so each kind's Serialize has to produce
            // the number of rows that the reader skips, or later members would be read from the
            // wrong lines.
            foreach (var x in _Items)
            {
                // Clearing is needed because the member's Serialize fills whatever table it is
                // given; leftover rows from the previous member would otherwise be written again
                // after the new ones.
                Fields.Clear();
                x.Serialize(ref Fields); // これで2行が返ります
                // Each row becomes one output line with its cells joined by single spaces.
                foreach (var a in Fields) { yield return string.Join(" ", a); }
            }
        }

        /// <summary>
        /// Parses the raw section lines into Items. New members are appended rather than replacing
        /// the list, so calling this on an instance that already holds members adds the loaded ones
        /// after them; Read always calls it on a new instance.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            // The section base receives the list before the count line is removed below.
            base.Deserialize(lines);
            // The first line holds the member count; when it is missing the default 0 applies, the
            // loop never runs and Items stays as it was.
            int iCount = KisoCommon.FieldsValue<int>(lines, "0", 0);
            // Dropping the count line leaves the first member's block at the front of the list,
            // which is where each member's reader expects to start.
            lines = lines.Skip(1).ToList();
            for (int i = 0; i < iCount; i++)
            {
                // この時点では生データーなのでForEach使えない
                string strGuid = KisoCommon.FieldsValue<string>(lines, "00", null).Trim();
                // The kind code in field "10" selects the subclass; a code with no declared member
                // becomes _未設定_ through Conv部材種別E and matches no case below.
                var e = Conv部材種別E(KisoCommon.FieldsValue<int>(lines, "10", 0));
                BUZAIX b1 = null;
                // Only kinds with a concrete class have a case. _未設定_, 独立基礎 (305) and 杭基礎 (306)
                // leave b1 null, so such a member is not added to Items, and Serialize later
                // writes only the members that are in Items.
                switch (e)
                {
                    case E部材種別.たる木一般:
                        b1 = new BUZAIXたる木一般(jdtFile);
                        break;
                    case E部材種別.たる木軒先:
                        b1 = new BUZAIXたる木軒先(jdtFile);
                        break;
                    case E部材種別.母屋一般:
                        b1 = new BUZAIX母屋一般(jdtFile);
                        break;
                    case E部材種別.母屋軒先:
                        b1 = new BUZAIX母屋軒先(jdtFile);
                        break;
                    case E部材種別.棟木:
                        b1 = new BUZAIX棟木(jdtFile);
                        break;
                    case E部材種別.根太:
                        b1 = new BUZAIX根太(jdtFile);
                        break;
                    case E部材種別.間柱:
                        b1 = new BUZAIX間柱(jdtFile);
                        break;
                    case E部材種別.柱:
                        b1 = new BUZAIX柱(jdtFile);
                        break;
                    case E部材種別.梁:
                        b1 = new BUZAIX梁(jdtFile);
                        break;
                    case E部材種別.片持ち梁:
                        b1 = new BUZAIX片持ち梁(jdtFile);
                        break;
                    case E部材種別.はね出し梁:
                        b1 = new BUZAIXはね出し梁(jdtFile);
                        break;
                    case E部材種別.耐風梁:
                        b1 = new BUZAIX耐風梁(jdtFile);
                        break;
                    case E部材種別.布基礎:
                        b1 = new BUZAIX布基礎(jdtFile);
                        break;
                    case E部材種別.偏芯布基礎:
                        b1 = new BUZAIX偏芯布基礎(jdtFile);
                        break;
                    case E部材種別.べた基礎:
                        b1 = new BUZAIXべた基礎(jdtFile);
                        break;
                    // Both 地中梁 kinds map to classes whose constructors start with two default
                    // positions, as 布基礎 and 偏芯布基礎 do.
                    case E部材種別.地中梁_長期__:
                        b1 = new BUZAIX地中梁長期(jdtFile);
                        break;
                    case E部材種別.地中梁_短期__:
                        b1 = new BUZAIX地中梁短期(jdtFile);
                        break;
                    case E部材種別.土台一般部:
                        b1 = new BUZAIX土台一般(jdtFile);
                        break;
                    case E部材種別.土台隅角部:
                        b1 = new BUZAIX土台隅角(jdtFile);
                        break;
                }
                // The chosen subclass reads its title, line-1 values and positions from the front
                // of lines, which at this point is its own block.
                if (b1 != null)
                {
                    b1.Deserialize(lines);
                    Items.Add(b1);
                }
                // The skip runs whether or not an object was created, so an unsupported kind still
                // consumes its block and the following members stay aligned. If the file holds
                // fewer lines than the count implies, Skip returns an empty list for the remaining
                // passes.
                lines = lines.Skip(3).ToList();
            }
            // Snapshot taken after loading, so IsModified compares later edits against the member
            // list as it came from the file.
            ItemsOrg_ = new List<BUZAIX>(Items);
            // Returns true on every path that does not throw.
            return true;
        }
        /// <summary>
        /// Loading entry point: a null section yields an instance with no members; otherwise the
        /// raw lines are parsed into a new instance.
        /// </summary>
        public static SecKISO_BUZAIX Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var sec = new SecKISO_BUZAIX(jdtFile);
            if (section != null) { sec.Deserialize(section.strLines); }
            return sec;
        }
        /// <summary>
        /// Copies the serialized text into a raw section. Serialize is enumerated twice: the first
        /// pass stops at the header line, and the second skips the header and produces the count
        /// and member rows.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            // With no target section, a new one is appended to the file's RawSections with the
            // next sequence number: if four raw sections exist, the new one gets iSeq 5. The
            // caller's argument is not changed, so the new section is reachable only through
            // RawSections.
            if (section == null)
            {
                section = new JDTFile.SectionRaw();
                section = new JDTFile.SectionRaw();
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);

            }
            // SectionName keeps the header line exactly as Serialize yields it, colon included.
            section.SectionName = this.Serialize().First();
            // Everything after the header, that is the count line and every member's rows, becomes
            // the section's line list.
            section.strLines = this.Serialize().Skip(1).ToList();
            return true;
        }
        #endregion Serialize/Deserialize


        /// <summary>
        /// Member kinds with the integer codes that are written to and read from field "10". The
        /// codes are grouped by hundreds (1xx, 2xx, 3xx) and 304 is not assigned. Names may contain
        /// "_" and end in "__"; 部材種別Text and 部材種別FromText turn those into parentheses and back, so
        /// renaming a member also changes its display text.
        /// </summary>
        public enum E部材種別
        {
            /// <summary>
            /// Value 0 is the enum's default, which is why a failed Enum.TryParse, an undeclared
            /// code and a fresh enum field all end up here.
            /// </summary>
            _未設定_ = 0,
            /// <summary>
            /// 1xx codes: the kinds from たる木一般 to 間柱; IsEnable材種 returns true for all of them.
            /// </summary>
            たる木一般 = 101,
            たる木軒先 = 102,
            母屋一般 = 103,
            母屋軒先 = 104,
            棟木 = 105,
            根太 = 106,
            間柱 = 107,
            /// <summary>
            /// 2xx codes: 柱 and the beam kinds; IsEnable材種 returns true for all of them as well.
            /// </summary>
            柱 = 201,
            梁 = 202,
            片持ち梁 = 203,
            はね出し梁 = 204,
            耐風梁 = 205,
            /// <summary>
            /// 3xx codes: foundation, ground-beam and 土台 kinds. Of these, only 土台一般部 and 土台隅角部 have
            /// a 材種 property.
            /// </summary>
            布基礎 = 301,
            偏芯布基礎 = 302,
            べた基礎 = 303,
            /// <summary>
            /// 独立基礎 and 杭基礎 are declared and listed by 部材種別s, but SecKISO_BUZAIX.Deserialize has no
            /// case for them and IsEnable材種 returns false for them.
            /// </summary>
            独立基礎 = 305,
            杭基礎 = 306,
            /// <summary>
            /// 部材種別Text shows these two as 地中梁(長期) and 地中梁(短期), and 部材種別FromText maps those texts
            /// back to these names.
            /// </summary>
            地中梁_長期__ = 307,
            地中梁_短期__ = 308,
            土台一般部 = 309,
            土台隅角部 = 310,
        }
        /// <summary>
        /// sbuzaix.h の type Buzai を参照してください
        /// </summary>
        public abstract class BUZAIX : JDTFile.ItemBase
        {
            /// <summary>
            /// State shared by every member kind. DeserializeLine2 assigns these internal backing
            /// fields directly and so bypasses the property setters, while the copy constructor and
            /// other callers go through the properties.
            /// </summary>
            internal double 調整値1_;
            internal double 調整値2_;
            /// <summary>
            /// Set by the constructor of each concrete kind. BUZAIX.Deserialize does not read it
            /// back from field "10", because the section reader has already chosen the subclass
            /// from that field.
            /// </summary>
            internal E部材種別 部材種別_;
            /// <summary>
            /// Starts at 1, but DeserializeLine2 overwrites it with 0 when field "20" is missing or
            /// zero, so a loaded member counts as a calculation target only when the file says so.
            /// </summary>
            internal Int32 計算対象_ = 1;
            /// <summary>
            /// Starts at 1, and DeserializeLine2 turns a stored or missing 0 into 1, so it is never
            /// 0 right after loading.
            /// </summary>
            internal Int32 入力順_ = 1;
            /// <summary>
            /// Empty by default; Serialize trims it before writing it to field "00".
            /// </summary>
            internal string タイトル_ = "";

            // 概要:
            //     クラスのインスタンスを初期化
            public BUZAIX(JDTFile jdtFile, E部材種別 部材種別) : base(jdtFile) => this.部材種別 = 部材種別;
            /// <summary>
            /// 複製を作る時、呼び出したの元のクラスを引き渡します。
            /// </summary>
            protected BUZAIX(BUZAIX a, bool fCreateNew) : base(a, fCreateNew)
            {
                // Copies only the common properties, through their setters; each subclass
                // constructor then copies its own values after this constructor returns.
                this.部材種別 = a.部材種別;
                this.計算対象 = a.計算対象;
                this.タイトル = a.タイトル;
                this.入力順 = a.入力順;
                this.調整値1 = a.調整値1;
                this.調整値2 = a.調整値2;
            }
            /// <summary>
            /// The base returns null. Every subclass here except BUZAIX_その他 overrides it with a
            /// call to its copy constructor that passes fCreateNew = true, so Copy on a BUZAIX_その他,
            /// including Default, returns null.
            /// </summary>
            public virtual BUZAIX Copy() { return null; }
            /// <summary>
            /// Holds 0 or 1 after a save and reload: both row methods collapse any nonzero value to
            /// 1, so a value of 5 set here is written as 1.
            /// </summary>
            public Int32 計算対象
            {
                get => 計算対象_;
                set { this.SetProperty(ref 計算対象_, value); }
            }
            public Int32 入力順
            {
                get => 入力順_;
                set { this.SetProperty(ref 入力順_, value); }
            }
            /// <summary>
            /// 調整値1 and 調整値2 follow 入力順 on the positions row and are written with at most three
            /// decimals, so 0.12345 is saved as 0.123.
            /// </summary>
            public Double 調整値1
            {
                get => 調整値1_;
                set { this.SetProperty(ref 調整値1_, value); }
            }
            public Double 調整値2
            {
                get => 調整値2_;
                set { this.SetProperty(ref 調整値2_, value); }
            }
            public String タイトル
            {
                get => タイトル_;
                set { this.SetProperty(ref タイトル_, value); }
            }
            /// <summary>
            /// Set once by the subclass constructor; Serialize writes its integer code to field
            /// "10", for example 202 for 梁.
            /// </summary>
            public E部材種別 部材種別
            {
                get => 部材種別_;
                set { this.SetProperty(ref 部材種別_, value); }
            }
            #region Serialize / Deserialize
            /// <summary>
            /// Writes the fields every kind has: the trimmed title under "00" and the kind's
            /// integer code under "10". Subclasses call this first, then add their own keys and
            /// finally the positions row.
            /// </summary>
            public virtual void Serialize(ref List<List<string>> Fields)
            {
                KisoCommon.SetField<string>(Fields, "00", this.タイトル.Trim(), nameof(Serialize));
                KisoCommon.SetField(Fields, "10", Common.ValueToString((int)this.部材種別), nameof(Serialize));
            }
            /// <summary>
            /// Reads only the title. When "00" is missing the null default is stored, unlike the
            /// empty string a new member starts with.
            /// </summary>
            public virtual void Deserialize(List<string> lines)
            {
                this.タイトル = KisoCommon.FieldsValue<string>(lines, "00", null);
            }
            /// <summary>
            /// True exactly for the kinds whose classes here declare a 材種 property: all 1xx and 2xx
            /// kinds plus 土台一般部 and 土台隅角部. The other foundation and ground-beam kinds, 独立基礎, 杭基礎
            /// and _未設定_ fall to the default branch and return false.
            /// </summary>
            public static bool IsEnable材種(E部材種別 部材種別)
            {
                switch (部材種別)
                {
                    case E部材種別.たる木一般:
                    case E部材種別.たる木軒先:
                    case E部材種別.母屋一般:
                    case E部材種別.母屋軒先:
                    case E部材種別.棟木:
                    case E部材種別.根太:
                    case E部材種別.間柱:
                    case E部材種別.柱:
                    case E部材種別.梁:
                    case E部材種別.片持ち梁:
                    case E部材種別.はね出し梁:
                    case E部材種別.耐風梁:
                    case E部材種別.土台一般部:
                    case E部材種別.土台隅角部:
                        return true;
                    default:
                        return false;
                }
            }

            #region BUZAIX 共通1行目(2.3) BuzaiPos - 部材配置座標

            /// <summary>
            /// Reads the shared positions row, which the numeric FieldsValue overload addresses as
            /// row 2: the calculation flag ("20"), the position count ("21"), pairs of grid indices
            /// from column 2, then 入力順 and the two adjustment values. Layout for two positions:
            /// indices in columns 2-3 and 4-5, 入力順 in 6, 調整値1 in 7, 調整値2 in 8.
            /// </summary>
            public void DeserializeLine2(List<string> lines)
            {
                // BUZAIX 共通1行目(2.3) BuzaiPos - 部材配置座標
                // --- BUZAIX は部材種別ごとに次のように記述します。
                // --- (行頭の「  」 ( スペース２個 ) はインデントを意味し、実際には不要です。)
                //値は行が一回とんで3行目
                this.計算対象_ = (KisoCommon.FieldsValue<Int32>(lines, "20", 0) != 0) ? 1 : 0;
                // A missing "21" gives 0 and an empty Pos array; 入力順 is then read from column 2
                // and the adjustments from columns 3 and 4.
                Int32 PosCount = KisoCommon.FieldsValue<Int32>(lines, "21", 0);
                // Pos is replaced rather than resized, so any positions set earlier, such as the
                // two defaults some constructors create, give way to the file's count.
                base.Pos = new JDTFile.ItemBase.Position[PosCount];
                for (int i = 0; i < PosCount; i++)
                {
                    // Each position takes two consecutive columns, the x index first: position i
                    // uses columns 2+2i and 3+2i, so position 1 uses columns 4 and 5.
                    var col = KisoCommon.FieldsValue<Int32>(lines, 2, 2 + (i * 2), 0);
                    var row = KisoCommon.FieldsValue<Int32>(lines, 2, 2 + (i * 2) + 1, 0);
                    // Grid indices become real coordinates through the file's GridX and GridY, so
                    // jdtFile has to be non-null whenever the position count is above zero; a
                    // member built with a null file, such as Default, cannot load positions.
                    Pos[i] = JDTFile.ItemBase.Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, col, row);
                }
                // The column after the last position pair holds 入力順, so its index depends on
                // PosCount: 2 + 2 × 3 = 8 for three positions.
                入力順_ = KisoCommon.FieldsValue<Int32>(lines, 2, 2 + PosCount * 2, 0); // 入力順
                // 0, which is also what a missing value returns, counts as unset and becomes 1,
                // the same as the field's initial value.
                if (入力順_ == 0) { 入力順_ = 1; }
                // The adjustment values follow 入力順 directly and are stored in the backing fields
                // without going through the setters.
                調整値1_ = KisoCommon.FieldsValue<Double>(lines, 2, 2 + PosCount * 2 + 1, 0);
                調整値2_ = KisoCommon.FieldsValue<Double>(lines, 2, 2 + PosCount * 2 + 2, 0);
            }

            /// <summary>
            /// Mirror of DeserializeLine2 with the same column arithmetic, so the two must change
            /// together. Positions are written from their stored grid indices (x.idx and y.idx),
            /// not from real coordinates, and those indices are what the reader converts back.
            /// </summary>
            public void SerializeLine2(ref List<List<string>> Fields)
            {
                // BUZAIX 共通1行目(2.3) BuzaiPos - 部材配置座標
                // --- BUZAIX は部材種別ごとに次のように記述します。
                // --- (行頭の「  」 ( スペース２個 ) はインデントを意味し、実際には不要です。)
                //値は行が一回とんで3行目
                KisoCommon.SetField(Fields, "20", Common.ValueToString(this.計算対象_ != 0 ? 1 : 0), nameof(SerializeLine2));
                // Pos.Count() supplies both the "21" value and every column offset that follows,
                // so a save and reload keeps the number of positions.
                var PosCount = Pos.Count();
                KisoCommon.SetField(Fields, "21", Common.ValueToString(PosCount), nameof(SerializeLine2));
                for (int i = 0; i < PosCount; i++)
                {
                    KisoCommon.SetField(Fields, 2, 2 + (i * 2), Pos[i].x.idx, nameof(SerializeLine2));
                    KisoCommon.SetField(Fields, 2, 2 + (i * 2) + 1, Pos[i].y.idx, nameof(SerializeLine2));
                }
                // 入力順_ is written as stored; only the reader turns 0 into 1.
                KisoCommon.SetField(Fields, 2, 2 + (PosCount * 2), 入力順_, nameof(SerializeLine2));
                // The "0.###" pattern drops trailing zeros and rounds to three decimals: 2.0 is
                // written as "2" and 1.23456 as "1.235".
                KisoCommon.SetField(Fields, 2, 2 + (PosCount * 2) + 1, string.Format("{0:0.###}", 調整値1_), nameof(SerializeLine2));
                KisoCommon.SetField(Fields, 2, 2 + (PosCount * 2) + 2, string.Format("{0:0.###}", 調整値2_), nameof(SerializeLine2));
            }
            #endregion BUZAIX 共通1行目(2.3) BuzaiPos - 部材配置座標
            #endregion

            /// <summary>
            /// Shared placeholder of kind _未設定_ built with a null file. Its Copy returns null, its
            /// Serialize writes only "00" and "10", and with a null file it cannot load a positions
            /// row containing positions.
            /// </summary>
            public static BUZAIX Default = new BUZAIX_その他(null);
        }

        /// <summary>
        /// その他
        /// </summary>
        public class BUZAIX_その他 : BUZAIX
        {
            /// <summary>
            /// Kind _未設定_, which the section reader never creates, so instances come only from code
            /// such as Default. It keeps the base Serialize and Deserialize, so it writes no line-1
            /// values beyond "10" and no positions row.
            /// </summary>
            public BUZAIX_その他(JDTFile jdtFile) : base(jdtFile, E部材種別._未設定_) {; }
            /// <summary>
            /// Forwards to the base copy constructor, so only the common properties are copied;
            /// there is no Copy override that calls it.
            /// </summary>
            public BUZAIX_その他(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew) { }
        }

        /// <summary>
        /// Kind たる木一般 (101). Line-1 keys: 11 材種 (integer), 12 材幅, 13 材せい, 14 スパン, 15 負担幅, 16 固定荷重,
        /// 17 積載荷重, 18 風力係数, 19 Fb割増係数, 1B 勾配. Keys 1A and 1C to 1G are written as 0 and not read
        /// back.
        /// </summary>
        public class BUZAIXたる木一般 : BUZAIX
        {
            /// <summary>
            /// Backing fields start at zero for a new member; unlike 布基礎, べた基礎 and the 地中梁 kinds,
            /// no field here has an initializer.
            /// </summary>
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 風力係数_;
            Double Fb割増係数_;
            Double 勾配_;

            public BUZAIXたる木一般(JDTFile jdtFile) : base(jdtFile, E部材種別.たる木一般) { }
            /// <summary>
            /// Copies every kind-specific value through its setter after the base has copied the
            /// common ones. The cast requires sour to be a たる木一般; any other kind throws
            /// InvalidCastException.
            /// </summary>
            public BUZAIXたる木一般(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIXたる木一般)sour).材種;
                this.材幅 = ((BUZAIXたる木一般)sour).材幅;
                this.材せい = ((BUZAIXたる木一般)sour).材せい;
                this.スパン = ((BUZAIXたる木一般)sour).スパン;
                this.負担幅 = ((BUZAIXたる木一般)sour).負担幅;
                this.固定荷重 = ((BUZAIXたる木一般)sour).固定荷重;
                this.積載荷重 = ((BUZAIXたる木一般)sour).積載荷重;
                this.風力係数 = ((BUZAIXたる木一般)sour).風力係数;
                this.Fb割増係数 = ((BUZAIXたる木一般)sour).Fb割増係数;
                this.勾配 = ((BUZAIXたる木一般)sour).勾配;
            }
            /// <summary>
            /// Copy and CreateCopy both pass fCreateNew = true and Clone passes false; what the
            /// flag changes is decided by the ItemBase copy constructor.
            /// </summary>
            public override BUZAIX Copy() => new BUZAIXたる木一般(this, true);
            public override object Clone() => new BUZAIXたる木一般(this, false);
            public override object CreateCopy() => new BUZAIXたる木一般(this, true);

            /// <summary>
            /// Static factory for a blank たる木一般 bound to the given file, with zero values and the
            /// base defaults of 計算対象 1 and 入力順 1.
            /// </summary>
            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIXたる木一般(jdtFile);



            #region Serialize / Deserialize

            /// <summary>
            /// Reads the same keys Serialize writes except 1A, which is written as 0 and not read
            /// back; 入力順 comes from the positions row instead. The title is read first by the base,
            /// and the positions row is read last.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                //KISOデーターとMasterシートの違い

                //UFO = Universal Field Operator                                          MASTER
                //            フィールド番号/設計項目名                   Name(略号 単位),     控除寸法

                //00        DESIGN_BuzaiName    - 部材名称               箇所名,         名称
                //10        DESIGN_BuzaiType    - 部材種別               部位名,         種別
                //11        DESIGN_WoodSectZ    - 材種                   材料,           ”4”加工木材
                //12        DESIGN_WoodSectY    - 材幅                   寸法b,          
                //13        DESIGN_WoodSectX    - 材せい                 寸法d,          
                //14        DESIGN_WoodSpan     - スパン                 支点間,
                //15        DESIGN_Tribu        - 負担幅                 負担幅,
                //16        DESIGN_LoadDead     - 固定荷重               固定荷重,
                //17        DESIGN_LoadLive     - 積載荷重               積載荷重,
                //18        DESIGN_FactWindPre  - 風力係数               鉛直分布係数,
                //19        DESIGN_CoefFc       - Fb割増係数            Fb割増,
                //20        --                  - 計算対象              未使用,         計算対象
                //21        NO.PieceOfGris      - 配置グリッド点数       未使用
                //1A        DESIGN_DispSort     - 表示順                 未使用,         表示順
                //1B        DESIGN_BearRate     - 勾配                   勾配,
                //1C        DESIGN_FactTana     - 水平力係数             未使用,        
                //1D        DESIGN_FactBend1    - 調整値１               未使用,        
                //1E        --                  - --                   未定義(14),
                //1F        --                  - --                   未使用,         B割増係数
                //1G        DESIGN_FactBear     - 座屈長さ係数           L割,

                //たる木一般は、 「BUZAIX! 部材登録」の 名称,、種別、計算対象,、材料,材幅,材せい,支持間,
                //負担幅,固定荷重,積載荷重,鉛直分布係数,  ,Fb割増,表示順,調整値１,  ,水平力係数, 勾配,Fb割増係数、,座屈長さ係数
                //一般住宅では座屈長さ係数は標準設定のまま

                //たる木一般
                //11	1001	0024	EA	1801=[06810280]	1701=[0.690kN/m2]	1901=[0.000]	0.910
                //	1801で風力係数
                //	
                //	たる木1,FH,たる木一般,,1,,Fb割増,1,材種,スギ,材幅,0.100,材せい,0.050, スパン,1.000,負担幅,0.280,固定荷重,0.690,積載荷重,0.0,鉛直分布係数,0.9100,勾配,3.0000,W分布長さ,0.0,S分布長さ,0.0, NO9,0.0, QX+,0.0, QX-, 0.0, 直接入力,2, 座金取付,0, NO14,0.0000000

                //調整値１は、<直接入力> 金物 付き梁桁行き 壁いろいろ 小はり 勾配屋根変更の時記載あり。
                //<直接入力>
                //NO9 = NO9指定係数,　QX + = QX + 軒桁荷重,　QX - = QX - 軒桁荷重,　直接入力 = 直接荷重配置
                //座金取付 = 引き抜き力補強,　NO14 = NO14指定係数

                //X成る木軒先
                //たる木軒先,FH,たる木軒先,,1,0.100,0.050,0.240,0.470,0.870,1.021,3.0000,Fb割増,1.00,材料,スギ

                //BUZAIX=  部材登録
                //部材数
                //[部材種別]部材入力 … 


                //たる木一般の2行

                // 1行目
                base.Deserialize(lines);
                // Each line-1 read passes 0 as its default, and the values are assigned through
                // the setters.
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.Fb割増係数 = KisoCommon.FieldsValue<Double>(lines, "19", 0);
                this.勾配 = KisoCommon.FieldsValue<Double>(lines, "1B", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes the title and kind code through the base, then keys 11 to 1G in ascending
            /// order, then the positions row. Doubles are written with a null format here, whereas
            /// some 基礎 and 地中梁 lengths use "0.###".
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                //KISOデーターとMasterシートの違い

                //UFO = Universal Field Operator                                          MASTER
                //            フィールド番号/設計項目名                   Name(略号 単位),     控除寸法

                //00        DESIGN_BuzaiName    - 部材名称               箇所名,         名称
                //10        DESIGN_BuzaiType    - 部材種別               部位名,         種別
                //11        DESIGN_WoodSectZ    - 材種                   材料,           ”4”加工木材
                //12        DESIGN_WoodSectY    - 材幅                   寸法b,          
                //13        DESIGN_WoodSectX    - 材せい                 寸法d,          
                //14        DESIGN_WoodSpan     - スパン                 支点間,
                //15        DESIGN_Tribu        - 負担幅                 負担幅,
                //16        DESIGN_LoadDead     - 固定荷重               固定荷重,
                //17        DESIGN_LoadLive     - 積載荷重               積載荷重,
                //18        DESIGN_FactWindPre  - 風力係数               鉛直分布係数,
                //19        DESIGN_CoefFc       - Fb割増係数            Fb割増,
                //20        --                  - 計算対象              未使用,         計算対象
                //21        NO.PieceOfGris      - 配置グリッド点数       未使用
                //1A        DESIGN_DispSort     - 表示順                 未使用,         表示順
                //1B        DESIGN_BearRate     - 勾配                   勾配,
                //1C        DESIGN_FactTana     - 水平力係数             未使用,        
                //1D        DESIGN_FactBend1    - 調整値１               未使用,        
                //1E        --                  - --                   未定義(14),
                //1F        --                  - --                   未使用,         B割増係数
                //1G        DESIGN_FactBear     - 座屈長さ係数           L割,

                //たる木一般は、 「BUZAIX! 部材登録」の 名称,、種別、計算対象,、材料,材幅,材せい,支持間,
                //負担幅,固定荷重,積載荷重,鉛直分布係数,  ,Fb割増,表示順,調整値１,  ,水平力係数, 勾配,Fb割増係数,座屈長

                //一般住宅では座屈長さ係数は標準設定のまま

                //たる木一般
                //11	1001	0024	EA	1801=[06810280]	1701=[0.690kN/m2]	1901=[0.000]	0.910
                //	1801で風力係数
                //たる木1,FH,たる木一般,,1,,Fb割増,1,材種,スギ,材幅,0.100,材せい,0.050, スパン,1.000,負担幅,0.280,固定荷重,0.690,積載荷重,0.0,鉛直分布係数,0.9100,勾配,3.0000,W分布長さ,0.0,S分布長さ,0.0, NO9,0.0, QX+,0.0, QX-, 0.0, 直接入力,2, 座金取付,0, NO14,0.0000000

                //調整値１は、<直接入力> 金物 付き梁桁行き 壁いろいろ 小はり 勾配屋根変更の時記載あり。
                //<直接入力>
                //NO9 = NO9指定係数,　QX + = QX + 軒桁荷重,　QX - = QX - 軒桁荷重,　直接入力 = 直接荷重配置
                //座金取付 = 引き抜き力補強,　NO14 = NO14指定係数

                //X成る木軒先
                //たる木軒先,FH,たる木軒先,,1,0.100,0.050,0.240,0.470,0.870,1.021,3.0000,Fb割増,1.00,材料,スギ

                //BUZAIX=  部材登録
                //部材数
                //[部材種別]部材入力 … 


                //たる木一般の2行

                // 1行目
                base.Serialize(ref Fields);
                // 材種 is written as a plain integer code with no check against IsEnable材種.
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(Fb割増係数, null), nameof(Serialize));
                // Key 1A is always written as 0 for this kind; 入力順 has its own slot on the
                // positions row.
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(勾配, null), nameof(Serialize));
                // Keys 1C to 1G are written as 0 and are not read back for this kind.
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
            public Double Fb割増係数
            {
                get => Fb割増係数_;
                set { this.SetProperty(ref Fb割増係数_, value); }
            }
            public Double 勾配
            {
                get => 勾配_;
                set { this.SetProperty(ref 勾配_, value); }
            }
        }
        /// <summary>
        /// Kind たる木軒先 (102): the same key layout as たる木一般, except that key 14 holds 軒出 instead of
        /// スパン.
        /// </summary>
        public class BUZAIXたる木軒先 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double 軒出_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 風力係数_;
            Double Fb割増係数_;
            Double 勾配_;

            public BUZAIXたる木軒先(JDTFile jdtFile) : base(jdtFile, E部材種別.たる木軒先) { }
            /// <summary>
            /// Same copy pattern as たる木一般: the base copies the common values, then ten
            /// kind-specific ones are copied through setters; sour must be a たる木軒先 or the cast
            /// throws.
            /// </summary>
            public BUZAIXたる木軒先(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIXたる木軒先)sour).材種;
                this.材幅 = ((BUZAIXたる木軒先)sour).材幅;
                this.材せい = ((BUZAIXたる木軒先)sour).材せい;
                this.軒出 = ((BUZAIXたる木軒先)sour).軒出;
                this.負担幅 = ((BUZAIXたる木軒先)sour).負担幅;
                this.固定荷重 = ((BUZAIXたる木軒先)sour).固定荷重;
                this.積載荷重 = ((BUZAIXたる木軒先)sour).積載荷重;
                this.風力係数 = ((BUZAIXたる木軒先)sour).風力係数;
                this.Fb割増係数 = ((BUZAIXたる木軒先)sour).Fb割増係数;
                this.勾配 = ((BUZAIXたる木軒先)sour).勾配;
            }
            /// <summary>
            /// Same fCreateNew choices as the other kinds: true for Copy and CreateCopy, false for
            /// Clone.
            /// </summary>
            public override BUZAIX Copy() => new BUZAIXたる木軒先(this, true);
            public override object Clone() => new BUZAIXたる木軒先(this, false);
            public override object CreateCopy() => new BUZAIXたる木軒先(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIXたる木軒先(jdtFile);

            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 19 and 1B together with the title and positions row; 1A and 1C to
            /// 1G are ignored on input.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                //KISOデーターとMasterシートの違い

                //UFO = Universal Field Operator                                          MASTER
                //            フィールド番号/設計項目名                   Name(略号 単位),     控除寸法

                //00        DESIGN_BuzaiName    - 部材名称               箇所名,         名称
                //10        DESIGN_BuzaiType    - 部材種別               部位名,         種別
                //11        DESIGN_WoodSectZ    - 材種                   材料,           ”4”加工木材
                //12        DESIGN_WoodSectY    - 材幅                   寸法b,          
                //13        DESIGN_WoodSectX    - 材せい                 寸法d,          
                //14        DESIGN_WoodSpan     - 軒の出                 軒の出,
                //15        DESIGN_Tribu        - 負担幅                 負担幅,
                //16        DESIGN_LoadDead     - 固定荷重               固定荷重,
                //17        DESIGN_LoadLive     - 積載荷重               積載荷重,
                //18        DESIGN_FactWindPre  - 風力係数               鉛直分布係数,
                //19        DESIGN_CoefFc       - Fb割増係数            Fb割増,
                //20        --                  - 計算対象              未使用,         計算対象
                //21        NO.PieceOfGris      - 配置グリッド点数       未使用
                //1A        DESIGN_DispSort     - 表示順                 未使用,         表示順
                //1B        DESIGN_BearRate     - 勾配                   勾配,
                //1C        DESIGN_FactTana     - 水平力係数             未使用,        
                //1D        DESIGN_FactBend1    - 調整値１               未使用,        
                //1E        --                  - --                   未定義(14),
                //1F        --                  - --                   未使用,         B割増係数
                //1G        DESIGN_FactBear     - 座屈長さ係数           L割,

                //たる木一般は、 「BUZAIX! 部材登録」の 名称,、種別、計算対象,、材料,材幅,材せい,支持間,
                //負担幅,固定荷重,積載荷重,鉛直分布係数,  ,Fb割増,表示順,調整値１,  ,水平力係数, 勾配,Fb割増係数、,座屈長さ係数
                //一般住宅では座屈長さ係数は標準設定のまま

                //たる木一般
                //11	1001	0024	EA	1801=[06810280]	1701=[0.690kN/m2]	1901=[0.000]	0.910
                //	1801で風力係数
                //	
                //	たる木1,FH,たる木一般,,1,,Fb割増,1,材種,スギ,材幅,0.100,材せい,0.050, スパン,1.000,負担幅,0.280,固定荷重,0.690,積載荷重,0.0,鉛直分布係数,0.9100,勾配,3.0000,W分布長さ,0.0,S分布長さ,0.0, NO9,0.0, QX+,0.0, QX-, 0.0, 直接入力,2, 座金取付,0, NO14,0.0000000

                //調整値１は、<直接入力> 金物 付き梁桁行き 壁いろいろ 小はり 勾配屋根変更の時記載あり。
                //<直接入力>
                //NO9 = NO9指定係数,　QX + = QX + 軒桁荷重,　QX - = QX - 軒桁荷重,　直接入力 = 直接荷重配置
                //座金取付 = 引き抜き力補強,　NO14 = NO14指定係数

                //X成る木軒先
                //たる木軒先,FH,たる木軒先,,1,0.100,0.050,0.240,0.470,0.870,1.021,3.0000,Fb割増,1.00,材料,スギ

                //BUZAIX=  部材登録
                //部材数
                //[部材種別]部材入力 … 

                //x成軒先木の2行

                // 1行目
                base.Deserialize(lines);
                this.材種  = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅  = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                // Key 14, which holds スパン in たる木一般, is read into 軒出 here; all other keys match the
                // general rafter.
                this.軒出  = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.Fb割増係数 = KisoCommon.FieldsValue<Double>(lines, "19", 0);
                this.勾配   = KisoCommon.FieldsValue<Double>(lines, "1B", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes the same shape as たる木一般, with 軒出 in key 14 and zeros in 1A and 1C to 1G.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                //KISOデーターとMasterシートの違い

                //UFO = Universal Field Operator                                          MASTER
                //            フィールド番号/設計項目名                   Name(略号 単位),     控除寸法

                //00        DESIGN_BuzaiName    - 部材名称               箇所名,         名称
                //10        DESIGN_BuzaiType    - 部材種別               部位名,         種別
                //11        DESIGN_WoodSectZ    - 材種                   材料,           ”4”加工木材
                //12        DESIGN_WoodSectY    - 材幅                   寸法b,          
                //13        DESIGN_WoodSectX    - 材せい                 寸法d,          
                //14        DESIGN_WoodSpan     - 軒の出                 軒の出,
                //15        DESIGN_Tribu        - 負担幅                 負担幅,
                //16        DESIGN_LoadDead     - 固定荷重               固定荷重,
                //17        DESIGN_LoadLive     - 積載荷重               積載荷重,
                //18        DESIGN_FactWindPre  - 風力係数               鉛直分布係数,
                //19        DESIGN_CoefFc       - Fb割増係数            Fb割増,
                //20        --                  - 計算対象              未使用,         計算対象
                //21        NO.PieceOfGris      - 配置グリッド点数       未使用
                //1A        DESIGN_DispSort     - 表示順                 未使用,         表示順
                //1B        DESIGN_BearRate     - 勾配                   勾配,
                //1C        DESIGN_FactTana     - 水平力係数             未使用,        
                //1D        DESIGN_FactBend1    - 調整値１               未使用,        
                //1E        --                  - --                   未定義(14),
                //1F        --                  - --                   未使用,         B割増係数
                //1G        DESIGN_FactBear     - 座屈長さ係数           L割,

                //たる木一般は、 「BUZAIX! 部材登録」の 名称,、種別、計算対象,、材料,材幅,材せい,支持間,
                //負担幅,固定荷重,積載荷重,鉛直分布係数,  ,Fb割増,表示順,調整値１,  ,水平力係数, 勾配,Fb割増係数、,座屈長さ係数
                //一般住宅では座屈長さ係数は標準設定のまま

                //たる木一般
                //11	1001	0024	EA	1801=[06810280]	1701=[0.690kN/m2]	1901=[0.000]	0.910
                //	1801で風力係数
                //	
                //	たる木1,FH,たる木一般,,1,,Fb割増,1,材種,スギ,材幅,0.100,材せい,0.050, スパン,1.000,負担幅,0.280,固定荷重,0.690,積載荷重,0.0,鉛直分布係数,0.9100,勾配,3.0000,W分布長さ,0.0,S分布長さ,0.0, NO9,0.0, QX+,0.0, QX-, 0.0, 直接入力,2, 座金取付,0, NO14,0.0000000

                //調整値１は、<直接入力> 金物 付き梁桁行き 壁いろいろ 小はり 勾配屋根変更の時記載あり。
                //<直接入力>
                //NO9 = NO9指定係数,　QX + = QX + 軒桁荷重,　QX - = QX - 軒桁荷重,　直接入力 = 直接荷重配置
                //座金取付 = 引き抜き力補強,　NO14 = NO14指定係数

                //X成る木軒先
                //たる木軒先,FH,たる木軒先,,1,0.100,0.050,0.240,0.470,0.870,1.021,3.0000,Fb割増,1.00,材料,スギ

                //BUZAIX=  部材登録
                //部材数
                //[部材種別]部材入力 … 

                //x成る木軒先の1行目

                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(軒出, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(Fb割増係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(勾配, null), nameof(Serialize));

                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                this.SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double 軒出
            {
                get => 軒出_;
                set { this.SetProperty(ref 軒出_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
            public Double Fb割増係数
            {
                get => Fb割増係数_;
                set { this.SetProperty(ref Fb割増係数_, value); }
            }
            public Double 勾配
            {
                get => 勾配_;
                set { this.SetProperty(ref 勾配_, value); }
            }
        }
        /// <summary>
        /// Kind 母屋一般 (103): keys 11 to 18 carry 材種 through 風力係数, with 14 as スパン. It has no Fb割増係数
        /// or 勾配, so 19 to 1G are written as 0 and not read.
        /// </summary>
        public class BUZAIX母屋一般 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 風力係数_;
            public BUZAIX母屋一般(JDTFile jdtFile) : base(jdtFile, E部材種別.母屋一般) { }
            /// <summary>
            /// Copies eight kind-specific values from another 母屋一般; a different kind makes the cast
            /// throw.
            /// </summary>
            public BUZAIX母屋一般(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX母屋一般)sour).材種;
                this.材幅 = ((BUZAIX母屋一般)sour).材幅;
                this.材せい = ((BUZAIX母屋一般)sour).材せい;
                this.スパン = ((BUZAIX母屋一般)sour).スパン;
                this.負担幅 = ((BUZAIX母屋一般)sour).負担幅;
                this.固定荷重 = ((BUZAIX母屋一般)sour).固定荷重;
                this.積載荷重 = ((BUZAIX母屋一般)sour).積載荷重;
                this.風力係数 = ((BUZAIX母屋一般)sour).風力係数;
            }
            public override BUZAIX Copy() => new BUZAIX母屋一般(this, true);
            public override object Clone() => new BUZAIX母屋一般(this, false);
            public override object CreateCopy() => new BUZAIX母屋一般(this, true);
            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX母屋一般(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 18, then the positions row; anything the file holds in 19 to 1G is
            /// not kept.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));

                // Key 19 is 0 here, whereas the rafter kinds store Fb割増係数 in it.
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
        }
        /// <summary>
        /// Kind 母屋軒先 (104): the 母屋一般 layout with 軒出 in key 14 instead of スパン.
        /// </summary>
        public class BUZAIX母屋軒先 : BUZAIX
        {
            Int32 材種_;
            Double 材幅_;
            Double 材せい_;
            Double 軒出_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 風力係数_;
            public BUZAIX母屋軒先(JDTFile jdtFile) : base(jdtFile, E部材種別.母屋軒先) { }
            public BUZAIX母屋軒先(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX母屋軒先)sour).材種;
                this.材幅 = ((BUZAIX母屋軒先)sour).材幅;
                this.材せい = ((BUZAIX母屋軒先)sour).材せい;
                this.軒出 = ((BUZAIX母屋軒先)sour).軒出;
                this.負担幅 = ((BUZAIX母屋軒先)sour).負担幅;
                this.固定荷重 = ((BUZAIX母屋軒先)sour).固定荷重;
                this.積載荷重 = ((BUZAIX母屋軒先)sour).積載荷重;
                this.風力係数 = ((BUZAIX母屋軒先)sour).風力係数;
            }
            public override BUZAIX Copy() => new BUZAIX母屋軒先(this, true);
            public override object Clone() => new BUZAIX母屋軒先(this, false);
            public override object CreateCopy() => new BUZAIX母屋軒先(this, true);


            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX母屋軒先(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Same reading order as 母屋一般: title, keys 11 to 18, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                // Key 14 goes into 軒出 for this kind.
                this.軒出 = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes keys 11 to 18 from the properties and 19 to 1G as 0, then the positions row.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(軒出, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));

                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));

                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                this.SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double 軒出
            {
                get => 軒出_;
                set { this.SetProperty(ref 軒出_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
        }
        /// <summary>
        /// Kind 棟木 (105): keys 11 to 17 only, 材種 through 積載荷重. It has no 風力係数, so 18 is written as
        /// 0 along with 19 to 1G.
        /// </summary>
        public class BUZAIX棟木 : BUZAIX
        {
            Int32 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            public BUZAIX棟木(JDTFile jdtFile) : base(jdtFile, E部材種別.棟木) { }
            /// <summary>
            /// Copies seven kind-specific values; sour must be a 棟木.
            /// </summary>
            public BUZAIX棟木(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX棟木)sour).材種;
                this.材幅 = ((BUZAIX棟木)sour).材幅;
                this.材せい = ((BUZAIX棟木)sour).材せい;
                this.スパン = ((BUZAIX棟木)sour).スパン;
                this.負担幅 = ((BUZAIX棟木)sour).負担幅;
                this.固定荷重 = ((BUZAIX棟木)sour).固定荷重;
                this.積載荷重 = ((BUZAIX棟木)sour).積載荷重;
            }
            public override BUZAIX Copy() => new BUZAIX棟木(this, true);
            public override object Clone() => new BUZAIX棟木(this, false);
            public override object CreateCopy() => new BUZAIX棟木(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX棟木(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 17, then the positions row; 18 onward is not read.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));

                // Key 18 is 0 here, where 母屋 kinds store 風力係数.
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
        }
        /// <summary>
        /// Kind 根太 (106): keys 11 to 17 like 棟木, plus Fb割増係数 in 19. Key 18 is not read and is
        /// written as 0, so Fb割増係数 sits in the same key as in the rafter kinds.
        /// </summary>
        public class BUZAIX根太 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double Fb割増係数_;
            public BUZAIX根太(JDTFile jdtFile) : base(jdtFile, E部材種別.根太) { }
            /// <summary>
            /// Copies eight kind-specific values, including Fb割増係数; sour must be a 根太.
            /// </summary>
            public BUZAIX根太(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX根太)sour).材種;
                this.材幅 = ((BUZAIX根太)sour).材幅;
                this.材せい = ((BUZAIX根太)sour).材せい;
                this.スパン = ((BUZAIX根太)sour).スパン;
                this.負担幅 = ((BUZAIX根太)sour).負担幅;
                this.固定荷重 = ((BUZAIX根太)sour).固定荷重;
                this.積載荷重 = ((BUZAIX根太)sour).積載荷重;
                this.Fb割増係数 = ((BUZAIX根太)sour).Fb割増係数;
            }
            public override BUZAIX Copy() => new BUZAIX根太(this, true);
            public override object Clone() => new BUZAIX根太(this, false);
            public override object CreateCopy() => new BUZAIX根太(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX根太(jdtFile);
            #region Serialize / Deserialize

            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                // Key 18 is skipped on input; Fb割増係数 comes from 19.
                this.Fb割増係数 = KisoCommon.FieldsValue<Double>(lines, "19", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                // Key 18 is written as 0, keeping Fb割増係数 at key 19.
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(Fb割増係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double Fb割増係数
            {
                get => Fb割増係数_;
                set { this.SetProperty(ref Fb割増係数_, value); }
            }
        }
        /// <summary>
        /// Kind 間柱 (107): 11 to 15 as in the timber kinds, 16 鉛直荷重 and 18 風力係数; 17 is written as 0
        /// and not read, and 19 to 1G are zero padding.
        /// </summary>
        public class BUZAIX間柱 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 鉛直荷重_;
            Double 風力係数_;
            public BUZAIX間柱(JDTFile jdtFile) : base(jdtFile, E部材種別.間柱) { }
            public BUZAIX間柱(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX間柱)sour).材種;
                this.材幅 = ((BUZAIX間柱)sour).材幅;
                this.材せい = ((BUZAIX間柱)sour).材せい;
                this.スパン = ((BUZAIX間柱)sour).スパン;
                this.負担幅 = ((BUZAIX間柱)sour).負担幅;
                this.鉛直荷重 = ((BUZAIX間柱)sour).鉛直荷重;
                this.風力係数 = ((BUZAIX間柱)sour).風力係数;
            }
            public override BUZAIX Copy() => new BUZAIX間柱(this, true);
            public override object Clone() => new BUZAIX間柱(this, false);
            public override object CreateCopy() => new BUZAIX間柱(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX間柱(jdtFile);
            #region Serialize / Deserialize

            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                // Key 16 is read as 鉛直荷重 here, where other timber kinds store 固定荷重.
                this.鉛直荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(鉛直荷重, null), nameof(Serialize));
                // Key 17 is written as 0, so 風力係数 stays at key 18 as in the rafter and 母屋 kinds.
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));

                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 鉛直荷重
            {
                get => 鉛直荷重_;
                set { this.SetProperty(ref 鉛直荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
        }
        /// <summary>
        /// Kind 柱 (201): 11 to 15 as in the timber kinds, 16 長期鉛直荷重, 17 短期鉛直荷重, 18 風力係数, 19 追加荷重,
        /// 1A 追加荷重作用点; 1B to 1G are zero padding.
        /// </summary>
        public class BUZAIX柱 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 長期鉛直荷重_;
            Double 短期鉛直荷重_;
            Double 風力係数_;
            Double 追加荷重_;
            Double 追加荷重作用点_;
            public BUZAIX柱(JDTFile jdtFile) : base(jdtFile, E部材種別.柱) { }
            /// <summary>
            /// Copies ten kind-specific values through their setters; sour must be a 柱.
            /// </summary>
            public BUZAIX柱(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX柱)sour).材種;
                this.材幅 = ((BUZAIX柱)sour).材幅;
                this.材せい = ((BUZAIX柱)sour).材せい;
                this.スパン = ((BUZAIX柱)sour).スパン;
                this.負担幅 = ((BUZAIX柱)sour).負担幅;
                this.長期鉛直荷重 = ((BUZAIX柱)sour).長期鉛直荷重;
                this.短期鉛直荷重 = ((BUZAIX柱)sour).短期鉛直荷重;
                this.風力係数 = ((BUZAIX柱)sour).風力係数;
                this.追加荷重 = ((BUZAIX柱)sour).追加荷重;
                this.追加荷重作用点 = ((BUZAIX柱)sour).追加荷重作用点;
            }
            public override BUZAIX Copy() => new BUZAIX柱(this, true);
            public override object Clone() => new BUZAIX柱(this, false);
            public override object CreateCopy() => new BUZAIX柱(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX柱(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 1A, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.長期鉛直荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.短期鉛直荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.追加荷重 = KisoCommon.FieldsValue<Double>(lines, "19", 0);
                this.追加荷重作用点 = KisoCommon.FieldsValue<Double>(lines, "1A", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes keys 11 to 1A from the properties and 1B to 1G as 0.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(長期鉛直荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(短期鉛直荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(風力係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(追加荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(追加荷重作用点, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 長期鉛直荷重
            {
                get => 長期鉛直荷重_;
                set { this.SetProperty(ref 長期鉛直荷重_, value); }
            }
            public Double 短期鉛直荷重
            {
                get => 短期鉛直荷重_;
                set { this.SetProperty(ref 短期鉛直荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
            public Double 追加荷重
            {
                get => 追加荷重_;
                set { this.SetProperty(ref 追加荷重_, value); }
            }
            public Double 追加荷重作用点
            {
                get => 追加荷重作用点_;
                set { this.SetProperty(ref 追加荷重作用点_, value); }
            }
        }
        /// <summary>
        /// Kind 梁 (202): 11 to 15 as in the timber kinds, 16 固定荷重, 17 積載荷重, 18 長期集中荷重, 19 短期集中荷重,
        /// 1A 集中荷重作用点; 1B to 1G are zero padding.
        /// </summary>
        public class BUZAIX梁 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 長期集中荷重_;
            Double 短期集中荷重_;
            Double 集中荷重作用点_;
            public BUZAIX梁(JDTFile jdtFile) : base(jdtFile, E部材種別.梁) { }
            /// <summary>
            /// Copies ten kind-specific values; sour must be a 梁.
            /// </summary>
            public BUZAIX梁(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX梁)sour).材種;
                this.材幅 = ((BUZAIX梁)sour).材幅;
                this.材せい = ((BUZAIX梁)sour).材せい;
                this.スパン = ((BUZAIX梁)sour).スパン;
                this.負担幅 = ((BUZAIX梁)sour).負担幅;
                this.固定荷重 = ((BUZAIX梁)sour).固定荷重;
                this.積載荷重 = ((BUZAIX梁)sour).積載荷重;
                this.長期集中荷重 = ((BUZAIX梁)sour).長期集中荷重;
                this.短期集中荷重 = ((BUZAIX梁)sour).短期集中荷重;
                this.集中荷重作用点 = ((BUZAIX梁)sour).集中荷重作用点;
            }
            public override BUZAIX Copy() => new BUZAIX梁(this, true);
            public override object Clone() => new BUZAIX梁(this, false);
            public override object CreateCopy() => new BUZAIX梁(this, true);
            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX梁(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 1A, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.長期集中荷重 = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.短期集中荷重 = KisoCommon.FieldsValue<Double>(lines, "19", 0);
                this.集中荷重作用点 = KisoCommon.FieldsValue<Double>(lines, "1A", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes keys 11 to 1A from the properties and 1B to 1G as 0.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(長期集中荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(短期集中荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(集中荷重作用点, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 長期集中荷重
            {
                get => 長期集中荷重_;
                set { this.SetProperty(ref 長期集中荷重_, value); }
            }
            public Double 短期集中荷重
            {
                get => 短期集中荷重_;
                set { this.SetProperty(ref 短期集中荷重_, value); }
            }
            public Double 集中荷重作用点
            {
                get => 集中荷重作用点_;
                set { this.SetProperty(ref 集中荷重作用点_, value); }
            }
        }
        /// <summary>
        /// Kind 片持ち梁 (203): the 梁 layout up to 18 長期集中荷重. It has no short-term load or load point,
        /// so 19 to 1G are written as 0 and not read.
        /// </summary>
        public class BUZAIX片持ち梁 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 長期集中荷重_;

            public BUZAIX片持ち梁(JDTFile jdtFile) : base(jdtFile, E部材種別.片持ち梁){ }
            /// <summary>
            /// Copies eight kind-specific values; sour must be a 片持ち梁.
            /// </summary>
            public BUZAIX片持ち梁(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX片持ち梁)sour).材種;
                this.材幅 = ((BUZAIX片持ち梁)sour).材幅;
                this.材せい = ((BUZAIX片持ち梁)sour).材せい;
                this.スパン = ((BUZAIX片持ち梁)sour).スパン;
                this.負担幅 = ((BUZAIX片持ち梁)sour).負担幅;
                this.固定荷重 = ((BUZAIX片持ち梁)sour).固定荷重;
                this.積載荷重 = ((BUZAIX片持ち梁)sour).積載荷重;
                this.長期集中荷重 = ((BUZAIX片持ち梁)sour).長期集中荷重;
            }
            public override BUZAIX Copy() => new BUZAIX片持ち梁(this, true);
            public override object Clone() => new BUZAIX片持ち梁(this, false);
            public override object CreateCopy() => new BUZAIX片持ち梁(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX片持ち梁(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 18, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.長期集中荷重 = KisoCommon.FieldsValue<Double>(lines, "18", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(長期集中荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 長期集中荷重
            {
                get => 長期集中荷重_;
                set { this.SetProperty(ref 長期集中荷重_, value); }
            }
        }

        /// <summary>
        /// Kind はね出し梁 (204): two spans occupy keys 14 and 15, which moves 負担幅, 固定荷重, 積載荷重 and
        /// 長期集中荷重 one key later (16 to 19) than in 梁 and 片持ち梁, so code that reads keys by position
        /// cannot assume the 梁 layout for this kind.
        /// </summary>
        public class BUZAIXはね出し梁 : BUZAIX
        {
            int 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン1_;
            Double スパン2_;
            Double 負担幅_;
            Double 固定荷重_;
            Double 積載荷重_;
            Double 長期集中荷重_;

            public BUZAIXはね出し梁(JDTFile jdtFile) : base(jdtFile, E部材種別.はね出し梁){ }
            /// <summary>
            /// Copies nine kind-specific values, both spans included; sour must be a はね出し梁.
            /// </summary>
            public BUZAIXはね出し梁(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIXはね出し梁)sour).材種;
                this.材幅 = ((BUZAIXはね出し梁)sour).材幅;
                this.材せい = ((BUZAIXはね出し梁)sour).材せい;
                this.スパン1 = ((BUZAIXはね出し梁)sour).スパン1;
                this.スパン2 = ((BUZAIXはね出し梁)sour).スパン2;
                this.負担幅 = ((BUZAIXはね出し梁)sour).負担幅;
                this.固定荷重 = ((BUZAIXはね出し梁)sour).固定荷重;
                this.積載荷重 = ((BUZAIXはね出し梁)sour).積載荷重;
                this.長期集中荷重 = ((BUZAIXはね出し梁)sour).長期集中荷重;
            }
            public override BUZAIX Copy() => new BUZAIXはね出し梁(this, true);
            public override object Clone() => new BUZAIXはね出し梁(this, false);
            public override object CreateCopy() => new BUZAIXはね出し梁(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIXはね出し梁(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 19 with the shifted layout, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン1 = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.スパン2 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.負担幅 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.固定荷重 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.積載荷重 = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.長期集中荷重 = KisoCommon.FieldsValue<Double>(lines, "19", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes keys 11 to 19 from the properties and 1A to 1G as 0.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン1, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(スパン2, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(固定荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(積載荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(長期集中荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン1
            {
                get => スパン1_;
                set { this.SetProperty(ref スパン1_, value); }
            }
            public Double スパン2
            {
                get => スパン2_;
                set { this.SetProperty(ref スパン2_, value); }
            }
            public Double 負担幅
            {
                get => 負担幅_;
                set { this.SetProperty(ref 負担幅_, value); }
            }
            public Double 固定荷重
            {
                get => 固定荷重_;
                set { this.SetProperty(ref 固定荷重_, value); }
            }
            public Double 積載荷重
            {
                get => 積載荷重_;
                set { this.SetProperty(ref 積載荷重_, value); }
            }
            public Double 長期集中荷重
            {
                get => 長期集中荷重_;
                set { this.SetProperty(ref 長期集中荷重_, value); }
            }
        }
        /// <summary>
        /// Kind 耐風梁 (205): 14 スパン, 15 風圧力負担幅, 16 鉛直等分布荷重, 17 風力係数. 風力係数 is therefore at key 17 here
        /// but at 18 in the rafter, 母屋, 間柱 and 柱 kinds; 18 to 1G are zero padding.
        /// </summary>
        public class BUZAIX耐風梁 : BUZAIX
        {
            Int32 材種_;
            Double 材幅_;
            Double 材せい_;
            Double スパン_;
            Double 風圧力負担幅_;
            Double 鉛直等分布荷重_;
            Double 風力係数_;
            public BUZAIX耐風梁(JDTFile jdtFile) : base(jdtFile, E部材種別.耐風梁){ }
            /// <summary>
            /// Copies seven kind-specific values; sour must be a 耐風梁.
            /// </summary>
            public BUZAIX耐風梁(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種 = ((BUZAIX耐風梁)sour).材種;
                this.材幅 = ((BUZAIX耐風梁)sour).材幅;
                this.材せい = ((BUZAIX耐風梁)sour).材せい;
                this.スパン = ((BUZAIX耐風梁)sour).スパン;
                this.風圧力負担幅 = ((BUZAIX耐風梁)sour).風圧力負担幅;
                this.鉛直等分布荷重 = ((BUZAIX耐風梁)sour).鉛直等分布荷重;
                this.風力係数 = ((BUZAIX耐風梁)sour).風力係数;
            }

            public override BUZAIX Copy() => new BUZAIX耐風梁(this, true);
            public override object Clone() => new BUZAIX耐風梁(this, false);
            public override object CreateCopy() => new BUZAIX耐風梁(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX耐風梁(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 17, then the positions row.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.材幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.材せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.風圧力負担幅 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.鉛直等分布荷重 = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.風力係数 = KisoCommon.FieldsValue<Double>(lines, "17", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes keys 11 to 17 from the properties and 18 to 1G as 0.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(材幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(材せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(スパン, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(風圧力負担幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(鉛直等分布荷重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(風力係数, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 材幅
            {
                get => 材幅_;
                set { this.SetProperty(ref 材幅_, value); }
            }
            public Double 材せい
            {
                get => 材せい_;
                set { this.SetProperty(ref 材せい_, value); }
            }
            public Double スパン
            {
                get => スパン_;
                set { this.SetProperty(ref スパン_, value); }
            }
            public Double 風圧力負担幅
            {
                get => 風圧力負担幅_;
                set { this.SetProperty(ref 風圧力負担幅_, value); }
            }
            public Double 鉛直等分布荷重
            {
                get => 鉛直等分布荷重_;
                set { this.SetProperty(ref 鉛直等分布荷重_, value); }
            }
            public Double 風力係数
            {
                get => 風力係数_;
                set { this.SetProperty(ref 風力係数_, value); }
            }
        }


        /// <summary>
        /// Kind 布基礎 (301). Line-1 keys: 11 dmy21, 12 布基礎タイプNo, 15 合計軸力, 16 基礎長さ, 17 ねじり基礎長さ, 18 dt,
        /// 19 偏心布基礎, 1A 偏心方向; 13, 14 and 1B to 1G are written as 0. It has no 材種, which matches
        /// IsEnable材種 returning false for it.
        /// </summary>
        public class BUZAIX布基礎 : BUZAIX
        {
            Int32 dmy21_;
            Double 合計軸力_;
            Double 基礎長さ_;
            Int32 偏心布基礎_;
            Int32 偏心方向_;
            Double ねじり基礎長さ_;
            Int32 布基礎タイプNo_;
            /// <summary>
            /// dt_ starts at 7.0 for a new member, but Deserialize reads key 18 with a default of
            /// 0, so a file without that key yields 0, not 7.0.
            /// </summary>
            Double dt_ = 7.0;

            /// <summary>
            /// A new 布基礎 starts with two default positions, so SerializeLine2 writes a count of 2
            /// even before any placement; DeserializeLine2 later replaces the array with the file's
            /// count.
            /// </summary>
            public BUZAIX布基礎(JDTFile jdtFile) : base(jdtFile, E部材種別.布基礎){ base.Pos = new JDTFile.ItemBase.Position[] { new JDTFile.ItemBase.Position(), new JDTFile.ItemBase.Position() }; }
            /// <summary>
            /// Unlike the other subclasses' copy constructors, this one is protected and typed on
            /// BUZAIX布基礎, so no cast is needed, and it assigns the backing fields directly instead
            /// of going through the setters.
            /// </summary>
            protected BUZAIX布基礎(SecKISO_BUZAIX.BUZAIX布基礎 sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.dmy21_ = sour.dmy21;
                this.布基礎タイプNo_ = sour.布基礎タイプNo;
                this.合計軸力_ = sour.合計軸力;
                this.基礎長さ_ = sour.基礎長さ;
                this.ねじり基礎長さ_ = sour.ねじり基礎長さ;
                this.偏心布基礎_ = sour.偏心布基礎_;
                this.偏心方向_ = sour.偏心方向_;
                this.dt_ = sour.dt;
            }
            /// <summary>
            /// Copy, Clone and CreateCopy can reach the protected constructor because they are
            /// members of the same class.
            /// </summary>
            public override BUZAIX Copy() { return new BUZAIX布基礎(this, true); }
            public override object Clone() { return new BUZAIX布基礎(this, false); }
            public override object CreateCopy() { return new BUZAIX布基礎(this, true); }

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX布基礎(jdtFile);

            /// <summary>
            /// Reads keys 11, 12 and 15 to 1A; keys 13, 14 and 1B to 1G are not read. Most values
            /// go straight into the backing fields, while ねじり基礎長さ is assigned through its property.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                //各項目を読み込みます
                base.Deserialize(lines);
                this.dmy21_   = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.布基礎タイプNo_ = KisoCommon.FieldsValue<Int32>(lines, "12", 0);
                this.合計軸力_   = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.基礎長さ_   = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.ねじり基礎長さ = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.dt_      = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.偏心布基礎_ = KisoCommon.FieldsValue<Int32>(lines, "19", 0);
                this.偏心方向_  = KisoCommon.FieldsValue<Int32>(lines, "1A", 0);
                //配置情報などを読み込みます
                DeserializeLine2(lines);
            }


            /// <summary>
            /// 基礎長さ and ねじり基礎長さ are formatted with "0.###", at most three decimals (3.64567 becomes
            /// "3.646"), while 合計軸力 and dt use the null format. Keys 13 and 14 are written as 0.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                //各項目を書き込みます
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(this.dmy21), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(this.布基礎タイプNo), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(this.合計軸力, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(this.基礎長さ, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(this.ねじり基礎長さ, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(this.dt, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(this.偏心布基礎), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(this.偏心方向), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));
                //配置情報などを書き込みます
                SerializeLine2(ref Fields);
            }
            [JDTProperty(true)]
            public Int32 dmy21
            {
                get => dmy21_; //未使用パラメーター
                set => SetProperty(ref dmy21_, value);
            }
            /// <summary>
            /// 合計軸力 is stored at key 15 and written with the null format.
            /// </summary>
            [JDTProperty(true)]
            public Double 合計軸力 //Vl
            {
                get => 合計軸力_;
                set => SetProperty(ref 合計軸力_, value);
            }
            [JDTProperty(true)]
            public Double 基礎長さ //L1
            {
                get => 基礎長さ_;
                set => SetProperty(ref 基礎長さ_, value);
            }
            /// <summary>
            /// dt round-trips through key 18; see dt_ for how its initial value differs from the
            /// loaded default.
            /// </summary>
            [JDTProperty(true)]
            public Double dt
            {
                get => dt_;
                set => SetProperty(ref dt_, value);
            }
            [JDTProperty(true)]
            public Int32 偏心布基礎
            {
                get => 偏心布基礎_;
                set => SetProperty(ref 偏心布基礎_, value);
            }
            [JDTProperty(true)]
            public Int32 偏心方向
            {
                get => 偏心方向_;
                set => SetProperty(ref 偏心方向_, value);
            }
            [JDTProperty(true)]
            public Double ねじり基礎長さ
            {
                get => ねじり基礎長さ_;
                set => SetProperty(ref ねじり基礎長さ_, value);
            }
            [JDTProperty(true)]
            public Int32 布基礎タイプNo
            {
                get => 布基礎タイプNo_;
                set => SetProperty(ref 布基礎タイプNo_, value);
            }
        }

        /// <summary>
        /// Kind 偏芯布基礎 (302): 11 dmy21 and 15 to 18 (合計軸力, 基礎長さ, ねじり基礎長さ, dt) only. It has no type
        /// number or eccentricity fields, so 12 to 14 and 19 to 1G are padding. Its dt_ has no
        /// initializer and therefore starts at 0, unlike 布基礎's 7.0.
        /// </summary>
        public class BUZAIX偏芯布基礎 : BUZAIX
        {
            Int32 dmy21_;
            Double 合計軸力_;
            Double 基礎長さ_;
            Double ねじり基礎長さ_;
            Double dt_;

            /// <summary>
            /// Also starts with two default positions, the same as 布基礎 and the 地中梁 kinds.
            /// </summary>
            public BUZAIX偏芯布基礎(JDTFile jdtFile) : base(jdtFile, E部材種別.偏芯布基礎){ base.Pos = new JDTFile.ItemBase.Position[] { new JDTFile.ItemBase.Position(), new JDTFile.ItemBase.Position() }; }
            /// <summary>
            /// Copies five kind-specific values through setters; sour must be a 偏芯布基礎.
            /// </summary>
            public BUZAIX偏芯布基礎(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.dmy21 = ((BUZAIX偏芯布基礎)sour).dmy21;
                this.合計軸力 = ((BUZAIX偏芯布基礎)sour).合計軸力;
                this.基礎長さ = ((BUZAIX偏芯布基礎)sour).基礎長さ;
                this.ねじり基礎長さ = ((BUZAIX偏芯布基礎)sour).ねじり基礎長さ;
                this.dt = ((BUZAIX偏芯布基礎)sour).dt;
            }
            public override BUZAIX Copy() => new BUZAIX偏芯布基礎(this, true);
            public override Object Clone() => new BUZAIX偏芯布基礎(this, false);
            public override Object CreateCopy() => new BUZAIX偏芯布基礎(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX偏芯布基礎(jdtFile);
            #region Serialize / Deserialize
            /// <summary>
            /// Every value here goes through its property setter, unlike 布基礎.Deserialize, which
            /// writes backing fields.
            /// </summary>
            public override void Deserialize(List<String> lines)
            {
                base.Deserialize(lines);
                //---------------------
                this.dmy21 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.合計軸力 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.基礎長さ = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.ねじり基礎長さ = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.dt = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                //---------------------
                DeserializeLine2(lines);
            }

            public override void Serialize(ref List<List<string>> Fields)
            {
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(this.dmy21), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(this.合計軸力, null), nameof(Serialize));
                // The two lengths use the same "0.###" formatting as 布基礎.
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(this.基礎長さ, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(this.ねじり基礎長さ, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(this.dt, null), nameof(Serialize));
                //---------------------
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 dmy21
            {
                get => dmy21_; //未使用パラメーター
                set => SetProperty(ref dmy21_, value);
            }
            public Double 合計軸力
            {
                get => 合計軸力_;
                set => SetProperty(ref 合計軸力_, value);
            }
            public Double 基礎長さ
            {
                get => 基礎長さ_;
                set => SetProperty(ref 基礎長さ_, value);
            }
            public Double ねじり基礎長さ
            {
                get => ねじり基礎長さ_;
                set => SetProperty(ref ねじり基礎長さ_, value);
            }
            public Double dt
            {
                get => dt_;
                set => SetProperty(ref dt_, value);
            }
        }

        public partial class BUZAIXべた基礎 : BUZAIX
        {
            /// <summary>
            /// Kind べた基礎 (303). Keys: 11 dmy21, 12 短辺, 13 長辺 (both "0.###"), 14 配筋, 16 スラブタイプNo, 18
            /// dt, 19 追加加重, 1B 種別; 15, 17, 1A and 1C to 1G are written as 0. Its constructor,
            /// unlike the strip and ground-beam kinds, does not set Pos.
            /// </summary>
            Int32 dmy21_;
            Double 短辺_;
            Double 長辺_;
            Int32 配筋_;
            Int32 種別_;
            Double 追加加重_;
            Int32 スラブタイプNo_;
            /// <summary>
            /// Starts at 7.0, but a file without key 18 loads as 0 because Deserialize reads it
            /// with a default of 0.
            /// </summary>
            Double dt_ = 7.0;

            public BUZAIXべた基礎(JDTFile jdtFile) : base(jdtFile, E部材種別.べた基礎) { }
            public BUZAIXべた基礎(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.dmy21 = ((BUZAIXべた基礎)sour).dmy21;
                this.短辺 = ((BUZAIXべた基礎)sour).短辺;
                this.長辺 = ((BUZAIXべた基礎)sour).長辺;
                this.配筋 = ((BUZAIXべた基礎)sour).配筋;
                this.dt = ((BUZAIXべた基礎)sour).dt;
                this.種別 = ((BUZAIXべた基礎)sour).種別;
                this.追加加重 = ((BUZAIXべた基礎)sour).追加加重;
                // スラブタイプNo is copied into the backing field directly, while the other values go
                // through their setters.
                this.スラブタイプNo_ = ((BUZAIXべた基礎)sour).スラブタイプNo;
            }
            public override BUZAIX Copy() => new BUZAIXべた基礎(this, true);
            public override object Clone() => new BUZAIXべた基礎(this, false);
            public override object CreateCopy() => new BUZAIXべた基礎(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIXべた基礎(jdtFile);

            /// <summary>
            /// 配置座標が3点以上ある場合だけ列挙します
            /// </summary>
            public IEnumerable<JDTFile.ItemBase.Position> EnumPositions()
            {
                // Pos is counted before iterating, so a member with two positions yields nothing
                // at all rather than a partial list, while four positions yield all four in stored
                // order. The sequence is lazy, so the check uses Pos as it is when the caller
                // starts iterating.
                if (Pos.Count() < 3) { yield break; }
                foreach (var p in Pos) { yield return p; }
            }
            #region Serialize / Deserialize
            /// <summary>
            /// Reads keys 11 to 14, 16, 18, 19 and 1B, then the positions row; 15, 17, 1A and 1C to
            /// 1G are not read.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                base.Deserialize(lines);
                this.dmy21 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.短辺 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.長辺 = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.配筋 = KisoCommon.FieldsValue<Int32>(lines, "14", 0);
                // スラブタイプNo from key 16 is stored in the backing field, bypassing its setter.
                this.スラブタイプNo_ = KisoCommon.FieldsValue<Int32>(lines, "16", 0);
                this.dt = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.追加加重 = KisoCommon.FieldsValue<Double>(lines, "19", 0);
                // 種別 sits at key 1B here, whereas 地中梁短期 keeps its 種別 at 1C.
                this.種別 = KisoCommon.FieldsValue<Int32>(lines, "1B", 0);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes the two side lengths with "0.###", dt and 追加加重 with the null format, and
            /// zeros in 15, 17, 1A and 1C to 1G.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(this.dmy21), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(this.短辺, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(this.長辺, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(this.配筋), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(this.スラブタイプNo), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(this.dt, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(this.追加加重, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(this.種別), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            [JDTProperty(true)]
            public Int32 dmy21
            {
                get => dmy21_;
                set => SetProperty(ref dmy21_, value);
            }
            [JDTProperty(true)]
            public Double 短辺
            {
                get => 短辺_;
                set => SetProperty(ref 短辺_, value);
            }
            [JDTProperty(true)]
            public Double 長辺
            {
                get => 長辺_;
                set => SetProperty(ref 長辺_, value);
            }
            [JDTProperty(true)]
            public Int32 配筋
            {
                get => 配筋_;
                set => SetProperty(ref 配筋_, value);
            }
            [JDTProperty(true)]
            public Double dt
            {
                get => dt_;
                set => SetProperty(ref dt_, value);
            }
            [JDTProperty(true)]
            public Int32 種別
            {
                get => 種別_;
                set => SetProperty(ref 種別_, value);
            }
            [JDTProperty(true)]
            public Double 追加加重
            {
                get => 追加加重_;
                set => SetProperty(ref 追加加重_, value);
            }
            [JDTProperty(true)]
            public Int32 スラブタイプNo
            {
                get => スラブタイプNo_;
                set => SetProperty(ref スラブタイプNo_, value);
            }
        }

        #region「BUZAIX Base」行目
        /// <summary>
        /// Kind 地中梁_長期__ (307). Keys: 11 dmy21, 12 接地圧負担幅 ("0.###"), 13 梁せい, 14 梁幅, 15 スパン
        /// ("0.###"), 18 dt, 19 上部主筋, 1A 下部主筋, 1B ST; 16, 17 and 1C to 1G are 0.
        /// </summary>
        public class BUZAIX地中梁長期 : BUZAIX
        {
            Int32 dmy21_;
            Double 接地圧負担幅_;
            Double 梁せい_;
            Double 梁幅_;
            Double スパン_;
            Int32 上部主筋_;
            Int32 下部主筋_;
            Int32 ST_;
            /// <summary>
            /// Starts at 7.0 for a new member, but a file without key 18 loads as 0.
            /// </summary>
            Double dt_ = 7.0;

            public BUZAIX地中梁長期(JDTFile jdtFile) : base(jdtFile, E部材種別.地中梁_長期__)
            {
                // Two default positions, as for the strip foundation kinds; DeserializeLine2
                // replaces them with the file's positions.
                base.Pos = new JDTFile.ItemBase.Position[] { new JDTFile.ItemBase.Position(), new JDTFile.ItemBase.Position() };
            }
            /// <summary>
            /// Copies nine kind-specific values through setters; sour must be a 地中梁長期.
            /// </summary>
            public BUZAIX地中梁長期(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.dmy21 = ((BUZAIX地中梁長期)sour).dmy21;
                this.接地圧負担幅 = ((BUZAIX地中梁長期)sour).接地圧負担幅;
                this.梁せい = ((BUZAIX地中梁長期)sour).梁せい;
                this.梁幅 = ((BUZAIX地中梁長期)sour).梁幅;
                this.スパン = ((BUZAIX地中梁長期)sour).スパン;
                this.dt = ((BUZAIX地中梁長期)sour).dt;
                this.上部主筋 = ((BUZAIX地中梁長期)sour).上部主筋;
                this.下部主筋 = ((BUZAIX地中梁長期)sour).下部主筋;
                this.ST = ((BUZAIX地中梁長期)sour).ST;
            }
            public override BUZAIX Copy() => new BUZAIX地中梁長期(this, true);
            public override Object Clone() => new BUZAIX地中梁長期(this, false);
            public override Object CreateCopy() => new BUZAIX地中梁長期(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX地中梁長期(jdtFile);
            #region Serialize / Deserialize
            /// <summary>
            /// Reads keys 11 to 15 and 18 to 1B, then the positions row; 16 and 17 are not read.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                base.Deserialize(lines);
                this.dmy21 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.接地圧負担幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.梁せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.梁幅 = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                this.スパン = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.dt = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.上部主筋 = KisoCommon.FieldsValue<Int32>(lines, "19", 0);
                this.下部主筋 = KisoCommon.FieldsValue<Int32>(lines, "1A", 0);
                this.ST = KisoCommon.FieldsValue<Int32>(lines, "1B", 0);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(this.dmy21), nameof(Serialize));
                // 接地圧負担幅 and スパン use "0.###", while 梁せい, 梁幅 and dt use the null format.
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(this.接地圧負担幅, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(this.梁せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(this.梁幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(this.スパン, "0.###"), nameof(Serialize));
                // Keys 16 and 17 are written as 0 for this kind; 地中梁短期 uses them for its second
                // span and 引き抜き力.
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(this.dt, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(this.上部主筋), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(this.下部主筋), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(this.ST), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize
            public Int32 dmy21
            {
                get => dmy21_;
                set => SetProperty(ref dmy21_, value);
            }
            public Double 接地圧負担幅
            {
                get => 接地圧負担幅_;
                set => SetProperty(ref 接地圧負担幅_, value);
            }
            public Double 梁せい
            {
                get => 梁せい_;
                set => SetProperty(ref 梁せい_, value);
            }
            public Double 梁幅
            {
                get => 梁幅_;
                set => SetProperty(ref 梁幅_, value);
            }
            public Double スパン
            {
                get => スパン_;
                set => SetProperty(ref スパン_, value);
            }
            public Double dt
            {
                get => dt_;
                set => SetProperty(ref dt_, value);
            }
            public Int32 上部主筋
            {
                get => 上部主筋_;
                set => SetProperty(ref 上部主筋_, value);
            }
            public Int32 下部主筋
            {
                get => 下部主筋_;
                set => SetProperty(ref 下部主筋_, value);
            }
            public Int32 ST
            {
                get => ST_;
                set => SetProperty(ref ST_, value);
            }
        }
        public partial class BUZAIX地中梁短期 : BUZAIX
        {
            /// <summary>
            /// Kind 地中梁_短期__ (308). Keys: 11 dmy21, 12 接地圧負担幅, 13 梁せい, 14 梁幅, 15 スパンL1, 16 スパンL2,
            /// 17 引き抜き力, 18 dt, 19 上部主筋, 1A 下部主筋, 1B ST, 1C 種別; 1D to 1G are 0. Compared with
            /// 地中梁長期, the single span becomes two and keys 16, 17 and 1C are used.
            /// </summary>
            Int32 dmy21_;
            Double 接地圧負担幅_;
            Double 梁せい_;
            Double 梁幅_;
            Double スパンL1_;
            Double スパンL2_;
            Double 引き抜き力_;
            Int32 上部主筋_;
            Int32 下部主筋_;
            Int32 ST_;
            Int32 種別_;
            Double dt_ = 7.0;

            public BUZAIX地中梁短期(JDTFile jdtFile) : base(jdtFile, E部材種別.地中梁_短期__)
            {
                // Two default positions, replaced by the file's positions when the member is
                // loaded.
                base.Pos = new JDTFile.ItemBase.Position[] { new JDTFile.ItemBase.Position(), new JDTFile.ItemBase.Position() };
            }
            /// <summary>
            /// Copies twelve kind-specific values through setters; sour must be a 地中梁短期.
            /// </summary>
            public BUZAIX地中梁短期(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.dmy21 = ((BUZAIX地中梁短期)sour).dmy21;
                this.接地圧負担幅 = ((BUZAIX地中梁短期)sour).接地圧負担幅;
                this.梁せい = ((BUZAIX地中梁短期)sour).梁せい;
                this.梁幅 = ((BUZAIX地中梁短期)sour).梁幅;
                this.スパンL1 = ((BUZAIX地中梁短期)sour).スパンL1;
                this.スパンL2 = ((BUZAIX地中梁短期)sour).スパンL2;
                this.引き抜き力 = ((BUZAIX地中梁短期)sour).引き抜き力;
                this.dt = ((BUZAIX地中梁短期)sour).dt;
                this.上部主筋 = ((BUZAIX地中梁短期)sour).上部主筋;
                this.下部主筋 = ((BUZAIX地中梁短期)sour).下部主筋;
                this.ST = ((BUZAIX地中梁短期)sour).ST;
                this.種別 = ((BUZAIX地中梁短期)sour).種別;
            }
            public override BUZAIX Copy() => new BUZAIX地中梁短期(this, true);
            public override Object Clone() => new BUZAIX地中梁短期(this, false);
            public override Object CreateCopy() => new BUZAIX地中梁短期(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX地中梁短期(jdtFile);
            #region Serialize / Deserialize
            public override void Deserialize(List<string> lines)
            {
                base.Deserialize(lines);
                this.dmy21 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.接地圧負担幅 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.梁せい = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.梁幅 = KisoCommon.FieldsValue<Double>(lines, "14", 0);
                // The two spans are held in locals and assigned only after DeserializeLine2 has
                // replaced Pos, so the values from keys 15 and 16 are the last ones set on the
                // member, after the positions.
                var SpanL1_ = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                var SpanL2_ = KisoCommon.FieldsValue<Double>(lines, "16", 0);
                this.引き抜き力 = KisoCommon.FieldsValue<Double>(lines, "17", 0);
                this.dt = KisoCommon.FieldsValue<Double>(lines, "18", 0);
                this.上部主筋 = KisoCommon.FieldsValue<Int32>(lines, "19", 0);
                this.下部主筋 = KisoCommon.FieldsValue<Int32>(lines, "1A", 0);
                this.ST = KisoCommon.FieldsValue<Int32>(lines, "1B", 0);
                this.種別 = KisoCommon.FieldsValue<Int32>(lines, "1C", 0);
                this.DeserializeLine2(lines);
                this.スパンL1 = SpanL1_;
                this.スパンL2 = SpanL2_;
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // Both spans are captured before base.Serialize and the other fields are written,
                // and the captured values are the ones that go into keys 15 and 16.
                var SpanL1_       = スパンL1;
                var SPanL2_       = スパンL2;
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(this.dmy21), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(this.接地圧負担幅, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(this.梁せい, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(this.梁幅, null), nameof(Serialize));
                // Both spans use "0.###", at most three decimals, the same format as the single
                // span of 地中梁長期.
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(SpanL1_, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(SPanL2_, "0.###"), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(this.引き抜き力, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(this.dt, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(this.上部主筋), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(this.下部主筋), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(this.ST), nameof(Serialize));
                // 種別 is written to 1C here; 1D to 1G follow as zeros.
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(this.種別), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 dmy21
            {
                get => dmy21_;
                set => SetProperty(ref dmy21_, value);
            }
            public Double 接地圧負担幅
            {
                get => 接地圧負担幅_;
                set => SetProperty(ref 接地圧負担幅_, value);
            }
            public Double 梁せい
            {
                get => 梁せい_;
                set => SetProperty(ref 梁せい_, value);
            }
            public Double 梁幅
            {
                get => 梁幅_;
                set => SetProperty(ref 梁幅_, value);
            }
            public Double スパンL1
            {
                get => スパンL1_;
                set => SetProperty(ref スパンL1_, value);
            }
            public Double スパンL2
            {
                get => スパンL2_;
                set => SetProperty(ref スパンL2_, value);
            }
            public Double 引き抜き力
            {
                get => 引き抜き力_;
                set => SetProperty(ref 引き抜き力_, value);
            }
            public Double dt
            {
                get => dt_;
                set => SetProperty(ref dt_, value);
            }
            public Int32 上部主筋
            {
                get => 上部主筋_;
                set => SetProperty(ref 上部主筋_, value);
            }
            public Int32 下部主筋
            {
                get => 下部主筋_;
                set => SetProperty(ref 下部主筋_, value);
            }
            public Int32 ST
            {
                get => ST_;
                set => SetProperty(ref ST_, value);
            }
            public Int32 種別
            {
                get => 種別_;
                set => SetProperty(ref 種別_, value);
            }
        }
        #endregion 「BUZAIX Base」行目
        #region「土台」       
        /// <summary>
        /// Kind 土台一般部 (309): 11 材種, 12 引き抜き力, 13 土台有効幅, 15 アンカーボルト間距離; 14 and 16 to 1G are written
        /// as 0. The class name drops the trailing 部 of the enum member.
        /// </summary>
        public class BUZAIX土台一般 : BUZAIX
        {
            Int32 材種_;
            Double 引き抜き力_;
            Double 土台有効幅_;
            Double アンカーボルト間距離_;
            public BUZAIX土台一般(JDTFile jdtFile) : base(jdtFile, E部材種別.土台一般部) { }
            /// <summary>
            /// Copies four kind-specific values through setters; sour must be a 土台一般.
            /// </summary>
            public BUZAIX土台一般(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種  = ((BUZAIX土台一般)sour).材種;
                this.引き抜き力 = ((BUZAIX土台一般)sour).引き抜き力;
                this.土台有効幅 = ((BUZAIX土台一般)sour).土台有効幅;
                this.アンカーボルト間距離 = ((BUZAIX土台一般)sour).アンカーボルト間距離;
            }
            public override BUZAIX Copy() => new BUZAIX土台一般(this, true);
            public override object Clone() => new BUZAIX土台一般(this, false);
            public override object CreateCopy() => new BUZAIX土台一般(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX土台一般(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 13 and 15, then the positions row; key 14 is not read.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.引き抜き力 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.土台有効幅 = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.アンカーボルト間距離 = KisoCommon.FieldsValue<Double>(lines, "15", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(引き抜き力, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(土台有効幅, null), nameof(Serialize));
                // Key 14 is written as 0, leaving アンカーボルト間距離 at 15, the key 土台隅角 uses for its
                // first distance.
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(アンカーボルト間距離, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));

                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 引き抜き力
            {
                get => 引き抜き力_;
                set { this.SetProperty(ref 引き抜き力_, value); }
            }
            public Double 土台有効幅
            {
                get => 土台有効幅_;
                set { this.SetProperty(ref 土台有効幅_, value); }
            }
            public Double アンカーボルト間距離
            {
                get => アンカーボルト間距離_;
                set { this.SetProperty(ref アンカーボルト間距離_, value); }
            }
        }
        /// <summary>
        /// Kind 土台隅角部 (310): the 土台一般部 layout with two anchor-bolt distances, L1 at key 15 and L2
        /// at key 16; 14 and 17 to 1G are written as 0.
        /// </summary>
        public class BUZAIX土台隅角 : BUZAIX
        {
            Int32 材種_;
            Double 引き抜き力_;
            Double 土台有効幅_;
            Double アンカーボルト間距離L1_;
            Double アンカーボルト間距離L2_;
            public BUZAIX土台隅角(JDTFile jdtFile) : base(jdtFile, E部材種別.土台隅角部) { }
            /// <summary>
            /// Copies five kind-specific values, both distances included; sour must be a 土台隅角.
            /// </summary>
            public BUZAIX土台隅角(BUZAIX sour, bool fCreateNew) : base(sour, fCreateNew)
            {
                this.材種    = ((BUZAIX土台隅角)sour).材種;
                this.引き抜き力 = ((BUZAIX土台隅角)sour).引き抜き力;
                this.土台有効幅 = ((BUZAIX土台隅角)sour).土台有効幅;
                this.アンカーボルト間距離L1 = ((BUZAIX土台隅角)sour).アンカーボルト間距離L1;
                this.アンカーボルト間距離L2 = ((BUZAIX土台隅角)sour).アンカーボルト間距離L2;
            }
            public override BUZAIX Copy() => new BUZAIX土台隅角(this, true);
            public override object Clone() => new BUZAIX土台隅角(this, false);
            public override object CreateCopy() => new BUZAIX土台隅角(this, true);

            public static BUZAIX CreateNew(JDTFile jdtFile) => new BUZAIX土台隅角(jdtFile);
            #region Serialize / Deserialize

            /// <summary>
            /// Reads keys 11 to 13, 15 and 16, then the positions row; key 14 is not read.
            /// </summary>
            public override void Deserialize(List<string> lines)
            {
                // 1行目
                base.Deserialize(lines);
                this.材種 = KisoCommon.FieldsValue<Int32>(lines, "11", 0);
                this.引き抜き力 = KisoCommon.FieldsValue<Double>(lines, "12", 0);
                this.土台有効幅 = KisoCommon.FieldsValue<Double>(lines, "13", 0);
                this.アンカーボルト間距離L1 = KisoCommon.FieldsValue<Double>(lines, "15", 0);
                this.アンカーボルト間距離L2 = KisoCommon.FieldsValue<Double>(lines, "16", 0);

                //2行目=>DeserializeLine2(lines);
                DeserializeLine2(lines);
            }
            /// <summary>
            /// Writes both distances with the null format and zeros in 14 and 17 to 1G, then the
            /// positions row.
            /// </summary>
            public override void Serialize(ref List<List<string>> Fields)
            {
                // 1行目
                base.Serialize(ref Fields);
                KisoCommon.SetField<string>(Fields, "11", Common.ValueToString(材種), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "12", Common.ValueToString(引き抜き力, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "13", Common.ValueToString(土台有効幅, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "14", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "15", Common.ValueToString(アンカーボルト間距離L1, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "16", Common.ValueToString(アンカーボルト間距離L2, null), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "17", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "18", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "19", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1A", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1B", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1C", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1D", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1E", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1F", Common.ValueToString(0), nameof(Serialize));
                KisoCommon.SetField<string>(Fields, "1G", Common.ValueToString(0), nameof(Serialize));


                //2行目=>SerializeLine2(ref Fields);
                SerializeLine2(ref Fields);
            }
            #endregion Serialize/Deserialize

            public Int32 材種
            {
                get => 材種_;
                set { this.SetProperty(ref 材種_, value); }
            }
            public Double 引き抜き力
            {
                get => 引き抜き力_;
                set { this.SetProperty(ref 引き抜き力_, value); }
            }
            public Double 土台有効幅
            {
                get => 土台有効幅_;
                set { this.SetProperty(ref 土台有効幅_, value); }
            }
            public Double アンカーボルト間距離L1
            {
                get => アンカーボルト間距離L1_;
                set { this.SetProperty(ref アンカーボルト間距離L1_, value); }
            }
            public Double アンカーボルト間距離L2
            {
                get => アンカーボルト間距離L2_;
                set { this.SetProperty(ref アンカーボルト間距離L2_, value); }
            }
        }
        #endregion
    }
}
