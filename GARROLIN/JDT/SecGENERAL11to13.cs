/*
 * Reads and writes three sections of a JDT file, GENERAL13, GENERAL12 and GENERAL11, each held as
 * a list of text lines. Each section object is built by its static Read, which calls Deserialize
 * on the raw section lines. GENERAL13 and GENERAL11 then split those lines into fixed groups of
 * two lines per hardware item. Write sends Serialize output back into a raw section: the first
 * yielded string becomes the section name and the rest become its lines. The Update methods splice
 * the item lines from an incoming section text into the file's raw section, re-read it, and take
 * over only the rebuilt item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
  public class SecGENERAL13 : JDTFile._SecBase
  {
    public List<継ぎ手金物> 継ぎ手金物s = new List<継ぎ手金物>();
    public List<梁梁金物> 梁梁金物s = new List<梁梁金物>();
    public List<柱梁金物> 柱梁金物s = new List<柱梁金物>();

    public SecGENERAL13(JDTFile jdtFile) : base(jdtFile, "GENERAL13") { }

    public int 等級表示をするか { get { return Common.GetFieldInt(lines, 0); } }

    /// <summary>
    /// Writes the header, then each item's lines in list order; the order must match the offsets
    /// used in Deserialize for Read to read the output back. Every item yields exactly two lines.
    /// </summary>
    public override IEnumerable<string> Serialize()
    {
      yield return ":" + Name;
      foreach (var i in this.継ぎ手金物s) { foreach (var s in i.Serialize()) { yield return s; } }
      foreach (var i in this.梁梁金物s) { foreach (var s in i.Serialize()) { yield return s; } }
      foreach (var i in this.柱梁金物s) { foreach (var s in i.Serialize()) { yield return s; } }
    }

    public override bool Deserialize(List<string> lines)
    {
      base.Deserialize(lines);

      for (var i = 0; i < 10; i++)
      {
        var p = new 継ぎ手金物(jdtFile) { ID = i + 1, IDText = ((char)('Ａ' + i)).ToString() };
        p.Deserialize(lines[i * 2], lines[i * 2 + 1]);
        this.継ぎ手金物s.Add(p); this.Items.Add(p);
      }
      for (var i = 0; i < 10; i++)
      {
        // IDs are full-width digits counted up from １, so i = 0 gives １. The tenth item is written
        // as the two-character string １０ instead of adding 9 to the character.
        var p = new 梁梁金物(jdtFile) { ID = i + 1, IDText = i == 9 ? "１０" : ((char)('１' + i)).ToString() };
        // With 20 lines or fewer the item is still created and added, but with no lines, so its
        // getters return "" and 0 through their Count guards.
        if (lines.Count > 20) { p.Deserialize(lines[20 + i * 2], lines[21 + i * 2]); }
        this.梁梁金物s.Add(p); this.Items.Add(p);
      }
      for (var i = 0; i < 10; i++)
      {
        // IDText takes the i-th character of the hiragana string, one per item.
        var p = new 柱梁金物(jdtFile) { ID = i + 1, IDText = "あいうえおかきくけこ"[i].ToString() };
        if (lines.Count > 40) { p.Deserialize(lines[40 + i * 2], lines[41 + i * 2]); }
        this.柱梁金物s.Add(p); this.Items.Add(p);
      }

      return true;
    }

    /// <summary>
    /// Expects strSectionLines[0] to be the ":GENERAL13" header. The 20 lines after it replace the
    /// joint-item lines of the file's raw section, and raw lines from index 20 onward are kept.
    /// Returns false if the header is absent or the section is not found. The raw section inside
    /// jdtFile is changed in place.
    /// </summary>
    public bool Update継ぎ手金物(JDTFile jdtFile, IList<string> strSectionLines)
    {
      if (strSectionLines.Any() && strSectionLines[0].IndexOf(":GENERAL13") == 0)
      {
        var sectionRaw = jdtFile.FindSection(":GENERAL13");
        if (sectionRaw != null)
        {
          sectionRaw.strLines = strSectionLines.Skip(1).Take(20)
            .Concat(sectionRaw.strLines.Skip(20))
            .ToList();
          // A fresh object is read from the spliced lines, and only its joint list is copied. This
          // object's 梁梁金物s, 柱梁金物s and Items keep their previous contents.
          var digSec = SecGENERAL13.Read(jdtFile, sectionRaw);
          this.継ぎ手金物s = digSec.継ぎ手金物s;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// A null section yields an object with empty lists and no lines, without calling Deserialize.
    /// </summary>
    public static SecGENERAL13 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
    {
      var jdtObj = new SecGENERAL13(jdtFile);
      if (section != null) { jdtObj.Deserialize(section.strLines); }
      return jdtObj;
    }

    /// <summary>
    /// Serialize is enumerated twice. The first string, ":" plus Name with the colon included,
    /// becomes SectionName, and the remaining strings become strLines.
    /// </summary>
    public bool Write(JDTFile.SectionRaw section)
    {
      if (section == null) { return false; }
      section.SectionName = this.Serialize().First();
      section.strLines = this.Serialize().Skip(1).ToList();
      return true;
    }

    public class 継ぎ手金物 : JDTFile.ItemBase
    {
      public int ID { get; set; }
      public string IDText { get; set; } = "";
      public 継ぎ手金物() : base(null) { }
      public 継ぎ手金物(JDTFile jdtFile) : base(jdtFile) { }
      public string 名称
      {
        // The Count guard covers items that were created but never deserialized.
        get { return lines.Count == 0 ? "" : Common.FieldsStringValue(lines, 0); }
        set { SetFieldsValue(lines, 0, value); }
      }
      /// <summary>
      /// The setter does nothing, so this value can only come from field 0 of the deserialized
      /// second line.
      /// </summary>
      public double 引張耐力
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1); }
        private set { }
      }

      public override IEnumerable<string> Serialize()
      {
        yield return this.名称;
        // Only the parsed strength is written as the second line, so any other fields on that raw
        // line are not carried into the output.
        yield return this.引張耐力.ToString();
      }

      public bool Deserialize(string line1, string line2)
      {
        lines.AddRange(new string[] { line1, line2 });
        return true;
      }

      #region members
      /// <summary>
      /// Holds the item's two raw lines in order: the name line, then the numeric line.
      /// </summary>
      protected List<string> lines = new List<string>();
      #endregion
    }

    public class 梁梁金物 : JDTFile.ItemBase
    {
      public int ID { get; set; }
      public string IDText { get; set; } = "";
      public 梁梁金物(JDTFile jdtFile) : base(jdtFile) { }
      public string 名称
      {
        get { return lines.Count == 0 ? "" : Common.FieldsStringValue(lines, 0); }
        set { SetFieldsValue(lines, 0, value); }
      }
      public double 引張耐力
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1); }
        set { SetField(lines, 1, 0, value); }
      }
      public double せん断耐力
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1, 1); }
        set { SetField(lines, 1, 1, value); }
      }
      public int 最小梁せい
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldInt(lines, 1, 2); }
        set { SetField(lines, 1, 2, value); }
      }
      public int 最大梁せい
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldInt(lines, 1, 3); }
        set { SetField(lines, 1, 3, value); }
      }

      /// <summary>
      /// The second line is rebuilt from the four properties instead of being copied, so its format
      /// is fixed here.
      /// </summary>
      public override IEnumerable<string> Serialize()
      {
        yield return this.名称;
        // Values are space-separated, with a leading and a trailing space. For example, 12.5, 8,
        // 150 and 300 give " 12.5 8 150 300 ".
        yield return " " + string.Join(" ", new object[] {
          this.引張耐力, this.せん断耐力, this.最小梁せい, this.最大梁せい
        }) + " ";
      }

      public bool Deserialize(string line1, string line2)
      {
        lines.AddRange(new string[] { line1, line2 });
        return true;
      }

      #region members
      protected List<string> lines = new List<string>();
      #endregion
    }

    /// <summary>
    /// Uses the same two-line layout, properties and output format as 梁梁金物.
    /// </summary>
    public class 柱梁金物 : JDTFile.ItemBase
    {
      public int ID { get; set; }
      public string IDText { get; set; } = "";
      public 柱梁金物(JDTFile jdtFile) : base(jdtFile) { }
      public string 名称
      {
        get { return lines.Count == 0 ? "" : Common.FieldsStringValue(lines, 0); }
        set { SetFieldsValue(lines, 0, value); }
      }
      public double 引張耐力
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1); }
        set { SetField(lines, 1, 0, value); }
      }
      public double せん断耐力
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1, 1); }
        set { SetField(lines, 1, 1, value); }
      }
      public int 最小梁せい
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldInt(lines, 1, 2); }
        set { SetField(lines, 1, 2, value); }
      }
      public int 最大梁せい
      {
        get { return lines.Count == 0 ? 0 : Common.GetFieldInt(lines, 1, 3); }
        set { SetField(lines, 1, 3, value); }
      }

      public override IEnumerable<string> Serialize()
      {
        yield return this.名称;
        yield return " " + string.Join(" ", new object[] {
          this.引張耐力, this.せん断耐力, this.最小梁せい, this.最大梁せい
        }) + " ";
      }

      public bool Deserialize(string line1, string line2)
      {
        lines.AddRange(new string[] { line1, line2 });
        return true;
      }

      #region members
      protected List<string> lines = new List<string>();
      #endregion
    }
  }



  public class SecGENERAL12 : JDTFile._SecBase
  {
    public SecGENERAL12(JDTFile jdtFile) : base(jdtFile, "GENERAL12") { }

    public int 材種 { get { return Common.GetFieldInt(lines, 0); } set { SetField(lines, 0, 0, value); } }
    public int 変更する材種1 { get { return Common.GetFieldInt(lines, 0, 1); } set { SetField(lines, 0, 1, value); } }
    public double 外周部梁幅 { get { return Common.GetFieldReal(lines, 1); } set { SetField(lines, 1, 0, value); } }
    public double 内周部梁幅 { get { return Common.GetFieldReal(lines, 1, 1); } set { SetField(lines, 1, 1, value); } }
    public double 外周部最小梁せい { get { return Common.GetFieldReal(lines, 1, 2); } set { SetField(lines, 1, 2, value); } }
    public double 最大梁せい { get { return Common.GetFieldReal(lines, 1, 3); } set { SetField(lines, 1, 3, value); } }
    public double 梁せいの刻み { get { return Common.GetFieldReal(lines, 1, 4); } set { SetField(lines, 1, 4, value); } }
    public int Zの低減率 { get { return Common.GetFieldInt(lines, 2, 0); } set { SetField(lines, 2, 0, value); } }
    public int Aの低減率 { get { return Common.GetFieldInt(lines, 2, 1); } set { SetField(lines, 2, 1, value); } }
    public int Iの低減率 { get { return Common.GetFieldInt(lines, 2, 2); } set { SetField(lines, 2, 2, value); } }
    public int _1階柱土台の材種 { get { return Common.GetFieldInt(lines, 3, 0); } set { SetField(lines, 3, 0, value); } }
    public int _2階柱土台の材種 { get { return Common.GetFieldInt(lines, 3, 1); } set { SetField(lines, 3, 1, value); } }
    public int _3階柱土台の材種 { get { return Common.GetFieldInt(lines, 3, 2); } set { SetField(lines, 3, 2, value); } }
    public int _4階柱土台の材種 { get { return Common.GetFieldInt(lines, 3, 3); } set { SetField(lines, 3, 3, value); } }
    public double ほぞ寸法b { get { return Common.GetFieldReal(lines, 4, 0); } set { SetField(lines, 4, 0, value); } }
    public double ほぞ寸法D { get { return Common.GetFieldReal(lines, 4, 1); } set { SetField(lines, 4, 1, value); } }
    public int 壁の剛性 { get { return Common.GetFieldInt(lines, 5, 1); } set { SetField(lines, 5, 1, value); } }
    public double 床せん断耐力_屋根_天井 { get { return Common.GetFieldReal(lines, 6, 0); } set { SetField(lines, 6, 0, value); } }
    public double 床せん断耐力_3_2階床 { get { return Common.GetFieldReal(lines, 6, 1); } set { SetField(lines, 6, 1, value); } }
    public int 壁倍率の上限 { get { return Common.GetFieldInt(lines, 6, 2); } set { SetField(lines, 6, 2, value); } }
    public double 内周部最小梁せい { get { return Common.GetFieldReal(lines, 6, 3); } set { SetField(lines, 6, 3, value); } }

    /// <summary>
    /// Emits the stored lines verbatim, so setter edits made through SetField are the only changes
    /// written.
    /// </summary>
    public override IEnumerable<string> Serialize()
    {
      yield return ":" + Name;
      foreach (var i in lines) { yield return i; }
    }

    public override bool Deserialize(List<string> lines)
    {
      base.Deserialize(lines);
      return true;
    }

    public static SecGENERAL12 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
    {
      var jdtObj = new SecGENERAL12(jdtFile);
      if (section != null) { jdtObj.Deserialize(section.strLines); }
      return jdtObj;
    }

    public bool Write(JDTFile.SectionRaw section)
    {
      if (section == null) { return false; }
      section.SectionName = this.Serialize().First();
      section.strLines = this.Serialize().Skip(1).ToList();
      return true;
    }
  }

  public class SecGENERAL11 : JDTFile._SecBase
  {
    public List<柱金物> 柱金物s = new List<柱金物>();

    public SecGENERAL11(JDTFile jdtFile) : base(jdtFile, "GENERAL11") { }

    public int 等級表示をするか { get { return Common.GetFieldInt(lines, 0, 0); } set { SetField(lines, 0, 0, value); } }
    public int 耐震等級 { get { return Common.GetFieldInt(lines, 0, 1); } set { SetField(lines, 0, 1, value); } }
    public int 耐風等級 { get { return Common.GetFieldInt(lines, 0, 2); } set { SetField(lines, 0, 2, value); } }
    public int 耐積雪等級 { get { return Common.GetFieldInt(lines, 0, 3); } set { SetField(lines, 0, 3, value); } }
    public int 引き抜き力表に金物を印刷するか { get { return Common.GetFieldInt(lines, 1, 3); } set { SetField(lines, 1, 3, value); } }
    public int 引き抜き力伏図に金物を印刷するか { get { return Common.GetFieldInt(lines, 1, 4); } set { SetField(lines, 1, 4, value); } }
    public int 金物計算モード { get { return Common.GetFieldInt(lines, 1, 5); } set { SetField(lines, 1, 5, value); } }

    public int 土台の材種 { get { return Common.GetFieldInt(lines, 24, 0); } set { SetField(lines, 24, 0, value); } }
    public double 土台の材厚 { get { return Common.GetFieldReal(lines, 24, 1); } set { SetField(lines, 24, 1, value); } }
    public int アンカーボルト径 { get { return Common.GetFieldInt(lines, 24, 2); } set { SetField(lines, 24, 2, value); } }
    public int 積雪の単位荷重 { get { return Common.GetFieldInt(lines, 24, 5); } set { SetField(lines, 24, 5, value); } }
    public int 土台の材種グループ { get { return Common.GetFieldInt(lines, 24, 6); } set { SetField(lines, 24, 6, value); } }

    public override IEnumerable<string> Serialize()
    {
      yield return ":" + Name;
      foreach (var i in lines.Take(2)) { yield return i; }
      foreach (var i in this.柱金物s) { foreach (var s in i.Serialize()) { yield return s; } }
      yield return "";
      yield return " 0  1 ";
      foreach (var i in lines.Skip(24)) { yield return i; }
    }

    public override bool Deserialize(List<string> lines)
    {
      base.Deserialize(lines);

      // Needs at least 22 lines, or indexing throws. IDs here start at 0, while the GENERAL13
      // items start at 1. IDText follows the same full-width digit scheme, with １０ for the tenth
      // item.
      for (var i = 0; i < 10; i++)
      {
        var p = new 柱金物() { ID = i, IDText = i == 9 ? "１０" : ((char)('１' + i)).ToString() };
        p.Deserialize(lines[2 + i * 2], lines[3 + i * 2]);
        this.柱金物s.Add(p);
      }

      return true;
    }

    public bool Update金物(JDTFile jdtFile, IList<string> strSectionLines)
    {
      if (strSectionLines.Any() && strSectionLines[0].IndexOf(":GENERAL11") == 0)
      {
        var sectionRaw = jdtFile.FindSection(":GENERAL11");
        if (sectionRaw != null)
        {
          sectionRaw.strLines = sectionRaw.strLines
            .Replace(2, 22, strSectionLines.Skip(3).Take(22))
            .ToList();
          // Only 柱金物s is taken from the re-read object; this object's own lines field is not
          // replaced.
          var digSec = SecGENERAL11.Read(jdtFile, sectionRaw);
          this.柱金物s = digSec.柱金物s;
          return true;
        }
      }

      return false;
    }

    public static SecGENERAL11 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
    {
      var jdtObj = new SecGENERAL11(jdtFile);
      if (section != null) { jdtObj.Deserialize(section.strLines); }
      return jdtObj;
    }

    public bool Write(JDTFile.SectionRaw section)
    {
      if (section == null) { return false; }
      section.SectionName = this.Serialize().First();
      section.strLines = this.Serialize().Skip(1).ToList();
      return true;
    }

    /// <summary>
    /// Unlike the GENERAL13 items, this class has no JDTFile and no base class, and its getters
    /// have no Count guard, so reading from an item with no lines depends on Common's behaviour.
    /// </summary>
    public class 柱金物
    {
      public int ID { get; set; }
      public string IDText { get; set; } = "";
      public 柱金物() { }

      public string 名称
      {
        get { return Common.FieldsStringValue(lines, 0); }
        set { Common.SetFieldValue(lines, 0, value); }
      }
      /// <summary>
      /// The empty private setters make both strengths read-only views of the second raw line.
      /// </summary>
      public double 許容引張耐力
      {
        get { return Common.GetFieldReal(lines, 1); }
        private set { }
      }
      public double 降伏時倍率
      {
        get { return Common.GetFieldReal(lines, 1, 1); }
        private set { }
      }

      /// <summary>
      /// Emits the two raw lines unchanged, so a change made through the 名称 setter is written,
      /// while the strengths always come from the original second line.
      /// </summary>
      public IEnumerable<string> Serialize()
      {
        foreach (var i in lines) { yield return i; }
      }

      public bool Deserialize(string line1, string line2)
      {
        lines.AddRange(new string[] { line1, line2 });
        return true;
      }

      #region members
      protected List<string> lines = new List<string>();
      #endregion
    }
  }
}
