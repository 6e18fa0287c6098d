/*
 * Reads and writes one section of a JDT file in which each Item is a single grid point with its
 * attribute values, stored as three text lines: a space-separated field line, the 追加荷重名称 line and
 * the CadBOT line. The section's Deserialize reads the count line and then passes each three-line
 * group to Item.Read. Item.Read checks the grid indices against jdtFile.GridX and GridY and drops
 * any item that falls outside them. Serialize emits the section name, the item count and each
 * item's lines, and Write splits that stream back into a SectionRaw. UpdateBy計算結果 parses a further
 * block of lines and merges its JDTProperty values into existing items at the same grid point.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;
using System.Reflection;
using static GARROLIN.JDT.Common;

namespace GARROLIN.JDT;

public class SecHASHIRA : JDTFile._SecBase
{
    public class Item : JDTFile.ItemBase
    {
        /// <summary>
        /// Backing fields for the properties below. The constructor sets their defaults directly,
        /// which bypasses SetProperty, and Deserialize then overwrites them through the setters.
        /// </summary>
        private double _寸法;
        private int _材種;
        private bool _計算結果を出力;
        private double _ほぞ長辺;
        private double _ほぞ短辺;
        private int _土台材種;
        private double _Beta値X;
        private double _Beta値Y;
        private double _追加荷重Ｇ;
        private double _座屈長さ;
        private int _通し柱;
        private int _めり込みタイプ;
        private double _めり込み接地面積;
        private int _柱頭金物;
        private int _柱脚金物;
        private int _継ぎ手位置;
        private int _継ぎ手金物番号;
        private int _出隅;
        private double _追加荷重Ｐ;
        private double _追加荷重Ｐｅ;
        private double _追加荷重Ｓ;
        private string _追加荷重名称;
        private string _CadBOT;
        private double? _NValue;

        /// <summary>
        /// Grid indices come from Pos[0], which Deserialize fills through IndexToReal. UpdateBy計算結果
        /// matches items by these indices. They carry no JDTProperty attribute, so eJdtPropertys
        /// never copies them.
        /// </summary>
        [Browsable(false)] public int xIdx => Pos[0].x.idx;
        [Browsable(false)] public int yIdx => Pos[0].y.idx;

        [JDTProperty(true)]
        public double 寸法 { get => _寸法; set => SetProperty(ref _寸法, value); }
        [JDTProperty(true)]
        public int 材種 { get => _材種; set => SetProperty(ref _材種, value); }
        [JDTProperty(true)]
        public bool 計算結果を出力 { get => _計算結果を出力; set => SetProperty(ref _計算結果を出力, value); }
        [JDTProperty(true)]
        public double ほぞ長辺 { get => _ほぞ長辺; set => SetProperty(ref _ほぞ長辺, value); }
        [JDTProperty(true)]
        public double ほぞ短辺 { get => _ほぞ短辺; set => SetProperty(ref _ほぞ短辺, value); }
        [JDTProperty(true)]
        public int 土台材種 { get => _土台材種; set => SetProperty(ref _土台材種, value); }
        [JDTProperty(true)]
        public double Beta値X { get => _Beta値X; set => SetProperty(ref _Beta値X, value); }

        [JDTProperty(true)]
        public double Beta値Y { get => _Beta値Y; set => SetProperty(ref _Beta値Y, value); }
        [JDTProperty(true)]
        public double 追加荷重Ｇ { get => _追加荷重Ｇ; set => SetProperty(ref _追加荷重Ｇ, value); }
        [JDTProperty(true)]
        public double 座屈長さ { get => _座屈長さ; set => SetProperty(ref _座屈長さ, value); }
        [JDTProperty(true)]
        public int 通し柱 { get => _通し柱; set => SetProperty(ref _通し柱, value); }
        [JDTProperty(true)]
        public int めり込みタイプ { get => _めり込みタイプ; set => SetProperty(ref _めり込みタイプ, value); }
        [JDTProperty(true)]
        public double めり込み接地面積 { get => _めり込み接地面積; set => SetProperty(ref _めり込み接地面積, value); }
        [JDTProperty(true)]
        public int 柱頭金物 { get => _柱頭金物; set => SetProperty(ref _柱頭金物, value); }
        [JDTProperty(true)]
        public int 柱脚金物 { get => _柱脚金物; set => SetProperty(ref _柱脚金物, value); }
        [JDTProperty(true)]
        public int 継ぎ手位置 { get => _継ぎ手位置; set => SetProperty(ref _継ぎ手位置, value); }
        [JDTProperty(true)]
        public int 継ぎ手金物番号 { get => _継ぎ手金物番号; set => SetProperty(ref _継ぎ手金物番号, value); }
        [JDTProperty(true)]
        public int 出隅 { get => _出隅; set => SetProperty(ref _出隅, value); }

        [JDTProperty(true)]
        public double 追加荷重Ｐ { get => _追加荷重Ｐ; set => SetProperty(ref _追加荷重Ｐ, value); }
        [JDTProperty(true)]
        public double 追加荷重Ｐｅ { get => _追加荷重Ｐｅ; set => SetProperty(ref _追加荷重Ｐｅ, value); }
        [JDTProperty(true)]
        public double 追加荷重Ｓ { get => _追加荷重Ｓ; set => SetProperty(ref _追加荷重Ｓ, value); }
        [JDTProperty(true)]
        public string 追加荷重名称 { get => _追加荷重名称; set => SetProperty(ref _追加荷重名称, value); }
        [JDTProperty(true)]
        public string CadBOT { get => _CadBOT; set => SetProperty(ref _CadBOT, value); }
        /// <summary>
        /// NValue has no slot in the field line, so Deserialize and Serialize never touch it. It
        /// starts null and changes only through the copy constructor, CopyJDTPropertysFrom or the
        /// setter.
        /// </summary>
        [JDTProperty(true)]
        public double? NValue { get => _NValue; set => SetProperty(ref _NValue, value); }

        /// <summary>
        /// Sets the defaults a freshly read item starts from before Deserialize. ほぞ長辺, ほぞ短辺, 柱頭金物
        /// and 柱脚金物 start at -1 and the other numbers at 0.
        /// </summary>
        public Item(JDTFile jdtFile) : base(jdtFile)
        {
            _寸法 = 10.5;
            _材種 = 1;
            _計算結果を出力 = false;
            _ほぞ長辺 = -1;
            _ほぞ短辺 = -1;
            _土台材種 = 0;
            _Beta値X = 0;
            _Beta値Y = 0;
            _追加荷重Ｇ = 0;
            _座屈長さ = 0;
            _通し柱 = 0;
            _めり込みタイプ = 0;
            _めり込み接地面積 = 0;
            _柱頭金物 = -1;
            _柱脚金物 = -1;
            _継ぎ手位置 = 0;
            _継ぎ手金物番号 = 0;
            _出隅 = 0;
            _追加荷重Ｐ = 0;
            _追加荷重Ｐｅ = 0;
            _追加荷重Ｓ = 0;
            _追加荷重名称 = "";
            _CadBOT = "";

            // The item holds exactly one Position. Deserialize replaces Pos[0], and xIdx and yIdx
            // read it.
            Pos = new Position[] { new() };
        }
        /// <summary>
        /// Copies every backing field, including NValue. Clone passes false and CreateCopy passes
        /// true; the base constructor is what acts on that flag.
        /// </summary>
        protected Item(Item sour, bool fCreateNew) : base(sour, fCreateNew)
        {
            _寸法 = sour._寸法;
            _材種 = sour._材種;
            _計算結果を出力 = sour._計算結果を出力;
            _ほぞ長辺 = sour._ほぞ長辺;
            _ほぞ短辺 = sour._ほぞ短辺;
            _土台材種 = sour._土台材種;
            _Beta値X = sour._Beta値X;
            _Beta値Y = sour._Beta値Y;
            _追加荷重Ｇ = sour._追加荷重Ｇ;
            _座屈長さ = sour._座屈長さ;
            _通し柱 = sour._通し柱;
            _めり込みタイプ = sour._めり込みタイプ;
            _めり込み接地面積 = sour._めり込み接地面積;
            _柱頭金物 = sour._柱頭金物;
            _柱脚金物 = sour._柱脚金物;
            _継ぎ手位置 = sour._継ぎ手位置;
            _継ぎ手金物番号 = sour._継ぎ手金物番号;
            _出隅 = sour._出隅;
            _追加荷重Ｐ = sour._追加荷重Ｐ;
            _追加荷重Ｐｅ = sour._追加荷重Ｐｅ;
            _追加荷重Ｓ = sour._追加荷重Ｓ;
            _追加荷重名称 = sour._追加荷重名称;
            _CadBOT = sour._CadBOT;
            _NValue = sour._NValue;
        }
        public override object Clone() => new Item(this, false);
        public override object CreateCopy() => new Item(this, true);
        public new static Item CreateNew(JDTFile jdtFile)
        {
            return new Item(jdtFile);
        }

        /// <summary>
        /// This is a deferred LINQ query, so the reflection scan runs again each time it is
        /// enumerated. It yields the public properties of Item that carry JDTPropertyAttribute.
        /// </summary>
        public static IEnumerable<PropertyInfo> eJdtPropertys =
            (from propertyInfo in typeof(Item).GetProperties()
             where Attribute.GetCustomAttribute(propertyInfo, typeof(JDTPropertyAttribute)) != null select propertyInfo);
        /// <summary>
        /// Returns false without copying anything when sour is another item type. It also stops if
        /// the base copy fails, and only then copies the listed properties.
        /// </summary>
        public override bool CopyJDTPropertysFrom(JDTFile.ItemBase sour)
        {
            if (sour is not Item) return false;
            if (!base.CopyJDTPropertysFrom(sour)) return false;
            return CopyJDTPropertysFromImp(sour, eJdtPropertys);
        }
        /// <summary>
        /// Returns null when either grid index in line1 lies outside the grid, so the caller can
        /// skip that item.
        /// </summary>
        public static Item? Read(JDTFile jdtFile, string line1, string line2, string line3)
        {
            Item item = new(jdtFile);

            if (!item.Deserialize(line1, line2, line3)) return null;

            return item;
        }
        public bool Deserialize(string line1, string line2, string line3)
        {
            var strField = new List<List<string>> { new() };

            // Splitting with RemoveEmptyEntries means runs of spaces count as a single separator.
            strField[0] = Enumerable.ToList<string>(line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            int xIdx = FieldsIntValue(strField[0], 0);
            int yIdx = FieldsIntValue(strField[0], 1);

            // Indices are 1-based. With 5 GridX entries, an xIdx of 0 or 6 is rejected before any
            // property is set.
            if (xIdx < 1 || xIdx > jdtFile.GridX.Count) return false;
            if (yIdx < 1 || yIdx > jdtFile.GridY.Count) return false;

            寸法 = FieldsRealValue(strField[0], 2);
            材種 = FieldsIntValue(strField[0], 3);
            計算結果を出力 = FieldsBoolValue(strField[0], 4);
            ほぞ長辺 = FieldsRealValue(strField[0], 5);
            ほぞ短辺 = FieldsRealValue(strField[0], 6);
            土台材種 = FieldsIntValue(strField[0], 7);
            Beta値X = FieldsRealValue(strField[0], 8);
            Beta値Y = FieldsRealValue(strField[0], 9);
            // Fields after 9 use the same char keys that Serialize writes. Key 'D' is written but
            // never read back.
            追加荷重Ｇ = FieldsRealValue(strField[0], 'A');
            座屈長さ = FieldsRealValue(strField[0], 'B');
            通し柱 = FieldsIntValue(strField[0], 'C');
            めり込みタイプ = FieldsIntValue(strField[0], 'E');
            めり込み接地面積 = FieldsRealValue(strField[0], 'F');
            柱頭金物 = FieldsIntValue(strField[0], 'G');
            柱脚金物 = FieldsIntValue(strField[0], 'H');
            継ぎ手位置 = FieldsIntValue(strField[0], 'I');
            継ぎ手金物番号 = FieldsIntValue(strField[0], 'J');
            出隅 = FieldsIntValue(strField[0], 'K');
            追加荷重Ｐ = FieldsRealValue(strField[0], 'L');
            追加荷重Ｐｅ = FieldsRealValue(strField[0], 'M');
            追加荷重Ｓ = FieldsRealValue(strField[0], 'N');

            // Both text lines are stored whole and untrimmed, so spaces inside a name survive the
            // round trip.
            追加荷重名称 = line2;
            CadBOT = line3;

            Pos[0] = JDTFile.ItemBase.Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx, yIdx);

            return true;
        }

        /// <summary>
        /// Produces the three lines that Deserialize reads back, in the same order.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            List<String> Field = new();

            Field.Clear();
            SetFieldValue(Field, 0, ValueToString(Pos[0].x.idx));
            SetFieldValue(Field, 1, ValueToString(Pos[0].y.idx));
            SetFieldValue(Field, 2, ValueToString(寸法));
            SetFieldValue(Field, 3, ValueToString(材種));
            SetFieldValue(Field, 4, ValueToString(計算結果を出力));
            SetFieldValue(Field, 5, ValueToString(ほぞ長辺));
            SetFieldValue(Field, 6, ValueToString(ほぞ短辺));
            SetFieldValue(Field, 7, ValueToString(土台材種));
            SetFieldValue(Field, 8, ValueToString(Beta値X));
            SetFieldValue(Field, 9, ValueToString(Beta値Y));
            SetFieldValue(Field, 'A', ValueToString(追加荷重Ｇ));
            SetFieldValue(Field, 'B', ValueToString(座屈長さ));
            SetFieldValue(Field, 'C', ValueToString(通し柱));
            // Keys 'D', 'O' and 'P' are always written as zero and carry no property.
            SetFieldValue(Field, 'D', ValueToString(0));
            SetFieldValue(Field, 'E', ValueToString(めり込みタイプ));
            SetFieldValue(Field, 'F', ValueToString(めり込み接地面積));
            SetFieldValue(Field, 'G', ValueToString(柱頭金物));
            SetFieldValue(Field, 'H', ValueToString(柱脚金物));
            // The joint pair is written only when both values are non-zero. For example, 継ぎ手位置 = 2
            // with 継ぎ手金物番号 = 0 writes 0 for both 'I' and 'J'.
            SetFieldValue(Field, 'I', ValueToString(継ぎ手金物番号 == 0 ? 0 : 継ぎ手位置));
            SetFieldValue(Field, 'J', ValueToString(継ぎ手位置 == 0 ? 0 : 継ぎ手金物番号));
            SetFieldValue(Field, 'K', ValueToString(出隅));
            SetFieldValue(Field, 'L', ValueToString(追加荷重Ｐ));
            SetFieldValue(Field, 'M', ValueToString(追加荷重Ｐｅ));
            SetFieldValue(Field, 'N', ValueToString(追加荷重Ｓ));
            SetFieldValue(Field, 'O', "0");
            SetFieldValue(Field, 'P', "0");
            yield return string.Join(" ", Field);

            Field.Clear();
            SetFieldValue(Field, 0, 追加荷重名称);
            yield return string.Join(" ", Field);

            Field.Clear();
            SetFieldValue(Field, 0, CadBOT);
            yield return string.Join(" ", Field);

        }
    }


    public SecHASHIRA(JDTFile jdtFile, string strName, int iFloor) : base(jdtFile, strName, iFloor) { }

    /// <summary>
    /// lines[0] holds the item count, followed by three lines per item.
    /// </summary>
    public override bool Deserialize(List<string> lines)
    {
        base.Deserialize(lines);

        int cnt = GetFieldInt(lines, 0);

        int idx = 1;
        // cnt is never decremented, so it only decides whether any group is read. Reading
        // continues while three lines remain. For example, 7 lines give groups at 1 and 4, and a
        // trailing partial group is ignored.
        for (; cnt > 0 && idx + 2 < lines.Count; idx += 3)
        {
            var item = SecHASHIRA.Item.Read(jdtFile, lines[idx], lines[idx + 1], lines[idx + 2]);
            // Items rejected by Read are left out, so Items.Count can be smaller than the count
            // line.
            if (item != null) Items.Add(item);
        }
        return true;
    }

    /// <summary>
    /// Yields the name first and the item count second. Write relies on this order.
    /// </summary>
    public override IEnumerable<string> Serialize()
    {
        yield return Name;
        yield return ValueToString(Items.Count);
        foreach (var item in Items)
        {
            foreach (var s in item.Serialize()) yield return s;
        }
    }
    /// <summary>
    /// A null section yields an empty section with an empty name.
    /// </summary>
    public static SecHASHIRA? Read(JDTFile jdtFile, JDTFile.SectionRaw? section, int iFloor)
    {
        var sec = new SecHASHIRA(jdtFile, section != null ? section.SectionName : "", iFloor);
        if (section != null)
        {
            if (!sec.Deserialize(section.strLines)) return null;
        }
        return sec;
    }
    /// <summary>
    /// Enumerates Serialize twice: the first line becomes SectionName and the remainder, starting
    /// with the count, becomes strLines.
    /// </summary>
    public bool Write(JDTFile.SectionRaw? section)
    {
        if (section == null) return false;
        section.SectionName = Serialize().First();
        section.strLines = Serialize().Skip(1).ToList();
        return true;
    }

    /// <summary>
    /// Items matched by grid point receive the parsed JDTProperty values. Unmatched parsed items
    /// are returned and are not added to Items. With no input lines the result is an empty list.
    /// </summary>
    public List<Item>? UpdateBy計算結果(JDTFile jdtFile, IEnumerable<string> strSectionLines)
    {
        var addItems = new List<Item>();
        if(strSectionLines.Any()) {
            var sec = new SecHASHIRA(jdtFile, "temp", 0);

            // The lines must start with the count line, in the same layout as strLines.
            sec.Deserialize(strSectionLines.ToList());

            foreach (Item newItem in sec.Items.OfType<Item>())
            {
                // Only the first existing item at a grid point is updated. If the input holds two
                // items at the same point, both are copied into it and the later one wins.
                var item = Items.OfType<Item>().FirstOrDefault(a => a.xIdx == newItem.xIdx && a.yIdx == newItem.yIdx);
                if (item != null)
                {
                    item.CopyJDTPropertysFrom(newItem);
                }
                else
                {
                    addItems.Add(newItem);
                }
            }
        }

        return addItems;
    }
}
