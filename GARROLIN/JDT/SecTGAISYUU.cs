/*
 * Reads and writes a section holding a count, that many item lines, and then one settings line of
 * thirteen values; each item has a floor, a kind, a height and a list of grid points. Each setting
 * is stored with -1 meaning unset. Except for the last two, the public properties substitute a
 * default for an unset value, and every setter marks the section modified. Serializing writes the
 * count of items actually held, the item lines, and the settings through the properties, so unset
 * values are written as their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static GARROLIN.JDT.Common;

namespace GARROLIN.JDT
{
    public class SecTGAISYUU : JDTFile._SecBase
    {
        public int 外周数 => Items.Count;

        /// <summary>
        /// Written as !(x &lt; 0) rather than x &gt;= 0, so a NaN coefficient is returned as it is
        /// instead of the default 1.
        /// </summary>
        public double 平屋地震力使用壁量係数
        {
            get => !(平屋地震力使用壁量係数_ < 0) ? 平屋地震力使用壁量係数_ : 1;
            set { 平屋地震力使用壁量係数_ = value; IsModified = true; }
        }
        public double _1階地震力使用壁量係数
        {
            get => !(_1階地震力使用壁量係数_ < 0) ? _1階地震力使用壁量係数_ : 1;
            set { _1階地震力使用壁量係数_ = value; IsModified = true; }
        }
        public double _2階地震力使用壁量係数
        {
            get => !(_2階地震力使用壁量係数_ < 0) ? _2階地震力使用壁量係数_ : 1;
            set { _2階地震力使用壁量係数_ = value; IsModified = true; }
        }
        public double 平屋重心算定用重み付け係数
        {
            get => !(平屋重心算定用重み付け係数_ < 0) ? 平屋重心算定用重み付け係数_ : 1;
            set { 平屋重心算定用重み付け係数_ = value; IsModified = true; }
        }
        public double _1階重心算定用重み付け係数
        {
            get => !(_1階重心算定用重み付け係数_ < 0) ? _1階重心算定用重み付け係数_ : 1;
            set { _1階重心算定用重み付け係数_ = value; IsModified = true; }
        }
        public double _2階重心算定用重み付け係数
        {
            get => !(_2階重心算定用重み付け係数_ < 0) ? _2階重心算定用重み付け係数_ : 1;
            set { _2階重心算定用重み付け係数_ = value; IsModified = true; }
        }
        public int 柱直下率閾値
        {
            get => 柱直下率閾値_ >= 0 ? 柱直下率閾値_ : 60;
            set { 柱直下率閾値_ = value; IsModified = true; }
        }
        public int 壁直下率閾値
        {
            get => 壁直下率閾値_ >= 0 ? 壁直下率閾値_ : 50;
            set { 壁直下率閾値_ = value; IsModified = true; }
        }
        public int 耐力壁直下率閾値
        {
            get => 耐力壁直下率閾値_ >= 0 ? 耐力壁直下率閾値_ : 50;
            set { 耐力壁直下率閾値_ = value; IsModified = true; }
        }
        public int 計算モード
        {
            get => 計算モード_ >= 0 ? 計算モード_ : 1;
            set { 計算モード_ = value; IsModified = true; }
        }
        public int _2階耐力壁に取りつく柱の下に柱がない場合
        {
            get => _2階耐力壁に取りつく柱の下に柱がない場合_ >= 0 ? _2階耐力壁に取りつく柱の下に柱がない場合_ : 1;
            set { _2階耐力壁に取りつく柱の下に柱がない場合_ = value; IsModified = true; }
        }
        /// <summary>
        /// Has no substituted default; -1 is returned and written when unset.
        /// </summary>
        public int 風圧力に対する所要壁量
        {
            get => 風圧力に対する所要壁量_; /* デフォルトは -1 */
            set { 風圧力に対する所要壁量_ = value; IsModified = true; }
        }
        public int 地盤種別
        {
            get => 地盤種別_; /* デフォルトは -1 */
            set { 地盤種別_ = value; IsModified = true; }
        }

        public SecTGAISYUU(JDTFile jdtFile, string strName) : base(jdtFile, strName) { }

        double 平屋地震力使用壁量係数_ = -1;
        double _1階地震力使用壁量係数_ = -1;
        double _2階地震力使用壁量係数_ = -1;
        double 平屋重心算定用重み付け係数_ = -1;
        double _1階重心算定用重み付け係数_ = -1;
        double _2階重心算定用重み付け係数_ = -1;
        int 柱直下率閾値_ = -1;
        int 壁直下率閾値_ = -1;
        int 耐力壁直下率閾値_ = -1;
        int 計算モード_ = -1;
        int _2階耐力壁に取りつく柱の下に柱がない場合_ = -1;

        public int 風圧力に対する所要壁量_ = -1;
        public int 地盤種別_ = -1;

        /// <summary>
        /// The settings line sits right after the cnt item lines, at lines[cnt + 1]. Items that
        /// fail to parse are dropped but still use up their line, so that position holds. If there
        /// is no such line, every setting stays -1. Example: cnt 2 with 4 lines reads settings from
        /// lines[3], while with 3 lines the method returns after the items.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            int cnt = GetFieldInt(lines, 0);
            for (int index = 1; index < cnt + 1 && index < lines.Count; index++)
            {
                var item = SecTGAISYUU.Item.Read(jdtFile, lines[index]);
                if (item != null) Items.Add(item);
            }

            if (cnt >= lines.Count - 1) return true;
            List<List<string>> ss = new() { new() };
            ss[0] = lines[cnt + 1].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // A settings line that is too short leaves fields 0 to 8 at 0, not -1, so their
            // properties return 0 rather than their defaults; fields 9 and 10 fall back to 1, and
            // fields 11 and 12 fall back to -1.
            平屋地震力使用壁量係数_ = FieldsRealValue(ss[0], 0);
            _1階地震力使用壁量係数_ = FieldsRealValue(ss[0], 1);
            _2階地震力使用壁量係数_ = FieldsRealValue(ss[0], 2);
            平屋重心算定用重み付け係数_ = FieldsRealValue(ss[0], 3);
            _1階重心算定用重み付け係数_ = FieldsRealValue(ss[0], 4);
            _2階重心算定用重み付け係数_ = FieldsRealValue(ss[0], 5);

            柱直下率閾値_ = FieldsIntValue(ss[0], 6);
            壁直下率閾値_ = FieldsIntValue(ss[0], 7);
            耐力壁直下率閾値_ = FieldsIntValue(ss[0], 8);
            計算モード_ = FieldsIntValue(ss[0], 9, 1);
            _2階耐力壁に取りつく柱の下に柱がない場合_ = FieldsIntValue(ss[0], 10, 1);
            風圧力に対する所要壁量_ = FieldsIntValue(ss[0], 11, -1);
            地盤種別_ = FieldsIntValue(ss[0], 12, -1);
            return true;
        }

        /// <summary>
        /// A null section gives a section with an empty name and all settings unset.
        /// </summary>
        public static SecTGAISYUU Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var o = new SecTGAISYUU(jdtFile, section?.SectionName ?? "");
            if (section != null) o.Deserialize(section.strLines);
            return o;
        }
        /// <summary>
        /// The count is taken from Items, so dropped items are not counted. Values in the settings
        /// line are separated by two spaces and formatted with the current culture.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            yield return ValueToString(外周数);

            foreach (var item in Items)
                foreach (var l in item.Serialize()) yield return l;

            yield return $" {平屋地震力使用壁量係数}  {_1階地震力使用壁量係数}  {_2階地震力使用壁量係数}  {平屋重心算定用重み付け係数}  {_1階重心算定用重み付け係数}  {_2階重心算定用重み付け係数}  {柱直下率閾値}  {壁直下率閾値}  {耐力壁直下率閾値}  {計算モード}  {_2階耐力壁に取りつく柱の下に柱がない場合}  {風圧力に対する所要壁量}  {地盤種別}";
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }

        public class Item : JDTFile.ItemBase
        {
            private int 階_; public int 階 { get => 階_; set => SetProperty(ref 階_, value); }
            private int 種別_; public int 種別 { get => 種別_; set => SetProperty(ref 種別_, value); }
            private double ロフト高_; public double ロフト高 { get => ロフト高_; set => SetProperty(ref ロフト高_, value); }
            private int グリッド数_; public int グリッド数 { get => グリッド数_; set => SetProperty(ref グリッド数_, value); }

            /// <summary>
            /// Both wrap the Pos array created in Deserialize; assigning a new array to Pos later
            /// does not update them.
            /// </summary>
            private idx xidx;
            private idx yidx;

            protected Item(JDTFile jdtFile) : base(jdtFile) { }
            protected Item(Item o, bool fCreateNew) : base(o, fCreateNew)
            {
                 階_ = o.階_;
                 種別_ = o.種別_;
                 ロフト高_ = o.ロフト高_;
                 グリッド数_ = o.グリッド数_;
        }
            public override object Clone()
            {
                return new Item(this, fCreateNew: false);
            }
            public override object CreateCopy()
            {
                return new Item(this, fCreateNew: true);
            }
        
            public static Item CreateNew(JDTFile jdtFile)
            {
                return new Item(jdtFile);
            }
            public static Item? Read(JDTFile jdtFile, string line1)
            {
                var item = new Item(jdtFile);
                if (!item.Deserialize(line1)) return null;
                return item;
            }
            /// <summary>
            /// Fields are floor, kind, height and point count c, followed by c pairs of 1-based
            /// grid indexes. Point i reads fields 4 + 2i and 5 + 2i, so c = 3 uses fields 4 to 9. A
            /// single index outside its grid list fails the whole item.
            /// </summary>
            public bool Deserialize(string line1)
            {
                List<List<string>> ss = new() { new() };

                ss[0] = line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                階 = FieldsIntValue(ss[0], 0);
                種別 = FieldsIntValue(ss[0], 1);
                ロフト高 = FieldsRealValue(ss[0],2);

                var c = FieldsIntValue(ss[0], 3);
                グリッド数 = c;
                Pos = new Position[c];
                xidx = new idx(ref Pos, idx.coordinate.X);
                yidx = new idx(ref Pos, idx.coordinate.Y);

                for (int i = 0; i < c; i++)
                {
                    var x = FieldsIntValue(ss[0], 4 + 2 * i);
                    var y = FieldsIntValue(ss[0], 5 + 2 * i);

                    if (x < 1 || x > jdtFile.GridX.Count || y < 1 || y > jdtFile.GridY.Count)
                        return false;

                    Pos[i] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x, y);
                }

                return true;
            }
            /// <summary>
            /// Writes グリッド数 pairs from Pos, so Pos must hold at least that many points. Example:
            /// floor 1, kind 0, height 0 and the two points (3, 4) and (5, 6) give " 1  0  0  2  3
            /// 4  5  6".
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                var ss = new List<string>();
                ss.Clear();
                SetFieldValue(ss, 0, ValueToString(階));
                SetFieldValue(ss, 1, ValueToString(種別));
                SetFieldValue(ss, 2, ValueToString(ロフト高));
                SetFieldValue(ss, 3, ValueToString(グリッド数));
                for (int i = 0; i < グリッド数; i++)
                {
                    SetFieldValue(ss, 4 + 2 * i, ValueToString(Pos[i].x.idx));
                    SetFieldValue(ss, 5 + 2 * i, ValueToString(Pos[i].y.idx));
                }
                yield return string.Join(" ", ss);
            }

            /// <summary>
            /// Yields nothing when Pos is null.
            /// </summary>
            public IEnumerable<Position> EnumPositions()
            {
                if (Pos == null) yield break;
                foreach (var p in Pos)
                    yield return p;
            }

            /// <summary>
            /// Maps an index to the x or y grid index of that point, chosen by XY. The ref
            /// parameter only passes the array, whose reference is stored.
            /// </summary>
            public class idx
            {
                public enum coordinate { X, Y };
                coordinate XY;
                Position[] Pos;

                public idx(ref Position[] pos, coordinate xy)
                {
                    Pos = pos;
                    XY = xy;
                }

                public int this[int index] => XY == coordinate.X ? Pos[index].x.idx : Pos[index].y.idx;
            }
        }
    }

}
