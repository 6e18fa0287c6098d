/*
 * Reads and writes a JDT section whose items are segments between two grid points, each with a 壁種別
 * value and a CadBOT text. Each item occupies two lines: a field line with both grid index pairs
 * and 壁種別, and a line whose first token is CadBOT. The section's Deserialize reads the count and
 * then passes each two-line group to Item.Read, which drops segments with any index outside the
 * grid. Serialize and Write work the same way as the other section readers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;
using static GARROLIN.JDT.Common;

namespace GARROLIN.JDT;

public class SecKABE : JDTFile._SecBase
{
    public class Item : JDTFile.ItemBase
    {
        private int _壁種別;
        private string _CadBOT;

        /// <summary>
        /// Both endpoint indices come from Pos, which Deserialize fills through IndexToReal.
        /// </summary>
        [Browsable(false)] public int xIdx1 => Pos[0].x.idx;
        [Browsable(false)] public int yIdx1 => Pos[0].y.idx;
        [Browsable(false)] public int xIdx2 => Pos[1].x.idx;
        [Browsable(false)] public int yIdx2 => Pos[1].y.idx;

        /// <summary>
        /// These properties have no JDTProperty attribute, unlike the ones in SecHASHIRA.
        /// </summary>
        public int 壁種別 { get => _壁種別; set => SetProperty(ref _壁種別, value); }
        public string CadBOT { get => _CadBOT; set => SetProperty(ref _CadBOT, value); }

        /// <summary>
        /// The item gets two Positions, one for each endpoint. CadBOT stays null until Deserialize
        /// sets it.
        /// </summary>
        protected Item(JDTFile jdtFile) : base(jdtFile)
        {
            Pos = new Position[] { new(), new() };
        }
        protected Item(Item sour, bool fCreateNew) : base(sour, fCreateNew)
        {
            _壁種別 = sour._壁種別;
            _CadBOT = sour._CadBOT;
        }
        public override object Clone() => new Item(this, false);

        public override object CreateCopy() => new Item(this, true);

        public static new Item CreateNew(JDTFile jdtFile)
        {
            return new Item(jdtFile);
        }

        public bool Deserialize(string line1, string line2)
        {
            var strField = new List<List<string>> { new(), new() };

            strField[0] = Enumerable.ToList<string>(line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            strField[1] = Enumerable.ToList<string>(line2.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            int xIdx1 = FieldsIntValue(strField[0], 0);
            int yIdx1 = FieldsIntValue(strField[0], 1);
            int xIdx2 = FieldsIntValue(strField[0], 2);
            int yIdx2 = FieldsIntValue(strField[0], 3);

            // Every one of the four indices must lie within the 1-based grid range, or the whole
            // segment is rejected.
            if (xIdx1 < 1 || xIdx1 > jdtFile.GridX.Count) return false;
            if (xIdx2 < 1 || xIdx2 > jdtFile.GridX.Count) return false;
            if (yIdx1 < 1 || yIdx1 > jdtFile.GridY.Count) return false;
            if (yIdx2 < 1 || yIdx2 > jdtFile.GridY.Count) return false;

            壁種別 = FieldsIntValue(strField[0], 4);

            // Only the first token of line2 is kept, with "" when the line is empty. A CadBOT
            // containing spaces therefore comes back truncated.
            CadBOT = FieldsStringValue(strField[1], 0, "");

            Pos[0] = JDTFile.ItemBase.Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx1, yIdx1);
            Pos[1] = JDTFile.ItemBase.Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx2, yIdx2);

            return true;
        }

        public override IEnumerable<string> Serialize()
        {
            List<String> Field = new();

            Field.Clear();
            SetFieldValue(Field, 0, ValueToString(xIdx1));
            SetFieldValue(Field, 1, ValueToString(yIdx1));
            SetFieldValue(Field, 2, ValueToString(xIdx2));
            SetFieldValue(Field, 3, ValueToString(yIdx2));
            SetFieldValue(Field, 4, ValueToString(壁種別));
            // Fields 5 to 7 are written as zero and are not read by Deserialize.
            SetFieldValue(Field, 5, "0");
            SetFieldValue(Field, 6, "0");
            SetFieldValue(Field, 7, "0");
            yield return string.Join(" ", Field);

            Field.Clear();
            SetFieldValue(Field, 0, CadBOT);
            yield return string.Join(" ", Field);
        }
        public static Item? Read(JDTFile jdtFile, string line1, string line2)
        {
            Item item = new(jdtFile);

            if (!item.Deserialize(line1, line2)) return null;

            return item;
        }

    }


    public SecKABE(JDTFile jdtFile, string strName, int iFloor) : base(jdtFile, strName, iFloor) { }

    public override bool Deserialize(List<string> lines)
    {
        base.Deserialize(lines);

        int cnt = GetFieldInt(lines, 0);

        int idx = 1;
        // As in SecHASHIRA, cnt only gates the loop. Pairs are read while two lines remain after
        // idx.
        for (; cnt > 0 && idx + 1 < lines.Count; idx += 2)
        {
            var item = SecKABE.Item.Read(jdtFile, lines[idx], lines[idx + 1]);
            if (item != null) Items.Add(item);
        }
        return true;
    }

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
    /// A null section gives an empty section with an empty name.
    /// </summary>
    public static SecKABE? Read(JDTFile jdtFile, JDTFile.SectionRaw? section, int iFloor)
    {
        var sec = new SecKABE(jdtFile, section != null ? section.SectionName : "", iFloor);
        if (section != null)
        {
            if (!sec.Deserialize(section.strLines)) return null;
        }
        return sec;
    }
    /// <summary>
    /// The first serialized line becomes SectionName, and the count line plus the item lines become
    /// strLines.
    /// </summary>
    public bool Write(JDTFile.SectionRaw? section)
    {
        if (section == null) return false;
        section.SectionName = Serialize().First();
        section.strLines = Serialize().Skip(1).ToList();
        return true;
    }
}
