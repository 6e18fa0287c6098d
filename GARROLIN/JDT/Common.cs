/*
 * Helpers for a line-oriented text format: parsing numbers and flags, reading and writing
 * space-separated fields in a line or a list of lines, and formatting values so that non-negative
 * numbers carry a leading space. Field indexes may be given as letters, which map to 10 and up.
 * Text is cut into sections at header lines made of a colon plus a name, and each section lazily
 * yields the lines up to the next header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    class Common
    {
        public static int StringToInt(string v, int defValue = 0)
        {
            int w = defValue;
            Int32.TryParse(v, out w);
            return w;
        }
        public static double StringToReal(string v, double defValue = 0)
        {
            double w = defValue;
            Double.TryParse(v, out w);
            return w;
        }
        /// <summary>
        /// Any integer other than 0 is true, so both "1" and "-1" read as true; text that is not an
        /// integer reads as false.
        /// </summary>
        public static bool StringToBool(string v)
        {
            return StringToInt(v) != 0;
        }

        /// <summary>
        /// Returns the whole line at iLineIdx, or an empty string when the index is past the end.
        /// </summary>
        public static string GetFieldStrData(List<string> strLines, int iLineIdx)
        {
            if (iLineIdx < strLines.Count)
                return strLines[iLineIdx];
            return "";
        }
        public static string GetFieldLineStraddleValues(List<string> strLines, int iLineIdx, int iLength)
        {
            var str = string.Join(Environment.NewLine, strLines);
            // Drops the first line, then takes iLength characters of what remains, line breaks
            // included, or all of it when shorter (the length counts a line break after the last
            // line, which the join leaves out); iLineIdx is not used.
            str = str.Remove(0, str.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
            str = str.Substring(0, Math.Min(iLength, str.Length));
            return str;
        }
        /// <summary>
        /// Replaces iOldCount lines starting at iStartIdx with the lines of value, padding with
        /// empty lines if the list is shorter than iStartIdx, and returns how many lines went in.
        /// Blank lines in value are dropped. Example: [a, b, c] with start 1, old count 1 and value
        /// x, newline, y gives [a, x, y, c] and returns 2.
        /// </summary>
        public static int SetFieldNewLineValues(List<string> strLines, int iStartIdx, int iOldCount, string value)
        {
            var flds = value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            if (iOldCount > 0) strLines.RemoveRange(iStartIdx, iOldCount);
            while (strLines.Count < iStartIdx) strLines.Add("");
            strLines.InsertRange(iStartIdx, flds);
            return flds.Count();
        }

        /// <summary>
        /// Letter indexes continue after 9: 'A' maps to 10, 'B' to 11 and so on, and every char
        /// overload here uses the same mapping.
        /// </summary>
        public static string FieldsStringValue(List<string> flds, char c, string defValue = "")
        {
            return FieldsStringValue(flds, c - 'A' + 10, defValue);
        }
        public static string FieldsStringValue(List<string> flds, int idx, string defValue = "")
        {
            var w = defValue;
            if (idx < flds.Count())
                w = flds[idx];
            return w;
        }
        public static int FieldsIntValue(List<string> flds, char c, int defValue = 0)
        {
            return FieldsIntValue(flds, c - 'A' + 10, defValue);
        }
        /// <summary>
        /// defValue is returned only when idx is past the end; a field that is present but does not
        /// parse gives 0.
        /// </summary>
        public static int FieldsIntValue(List<string> flds, int idx, int defValue = 0)
        {
            var w = defValue;
            if (idx < flds.Count())
                Int32.TryParse(flds[idx], out w);
            return w;
        }
        public static double FieldsRealValue(List<string> flds, char c, double defValue = 0)
        {
            return FieldsRealValue(flds, c - 'A' + 10, defValue);
        }
        public static double FieldsRealValue(List<string> flds, int idx, double defValue = 0)
        {
            var w = defValue;
            if (idx < flds.Count())
                Double.TryParse(flds[idx], out w);
            return w;
        }
        public static bool FieldsBoolValue(List<string> flds, char c, bool defValue = false)
        {
            return FieldsBoolValue(flds, c - 'A' + 10, defValue);
        }
        public static bool FieldsBoolValue(List<string> flds, int idx, bool defValue = false)
        {
            if (idx < flds.Count())
                return StringToBool(flds[idx]);
            return defValue;
        }
        /// <summary>
        /// Non-negative values get a leading space so they take the same width as a negative
        /// value's minus sign: 5 becomes " 5", and -5 stays "-5".
        /// </summary>
        public static string ValueToString(int v)
        {
            return (v >= 0 ? " " : "") + v.ToString();
        }
        public static string ValueToString(double v, string? strFormat = null)
        {
            return (v >= 0 ? " " : "")
                + (string.IsNullOrEmpty(strFormat) ?  v.ToString() : v.ToString(strFormat));
        }
        /// <summary>
        /// Writes true as "-1" and false as " 0", which StringToBool reads back as true and false.
        /// </summary>
        public static string ValueToString(bool v)
        {
            return v ? "-1" : " 0";
        }

        /// <summary>
        /// Splits on spaces only and treats a run of spaces as one separator. Example: "  3   7 "
        /// with column 1 gives "7"; a missing column gives "".
        /// </summary>
        public static string GetField(string strLine, int iColIdx)
        {
            string[] flds = strLine.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (iColIdx < flds.Length) return flds[iColIdx];
            return "";
        }
        public static string GetField(List<string> strLines, int iLineIdx, int iColIdx = 0)
        {
            if (iLineIdx < strLines.Count)
                return GetField(strLines[iLineIdx], iColIdx);
            return "";
        }
        public static int GetFieldInt(List<string> strLines, int iLineIdx, int iColIdx = 0)
        {
            var str = GetField(strLines, iLineIdx, iColIdx);
            var value = 0;
            Int32.TryParse(str, out value);
            return value;
        }
        /// <summary>
        /// Joins iCnt consecutive lines from iLineIdx with newlines, but only when the last of them
        /// exists; otherwise the result is empty. Example: with 5 lines, index 3 and count 3, the
        /// last needed index is 5, so "" is returned.
        /// </summary>
        public static string GetFieldCount(List<string> strLines, int iLineIdx, int iCnt)
        {
            string ret = string.Empty;
            for (int i = 0; i < iCnt; i++)
            {
                if (iLineIdx + iCnt - 1 < strLines.Count)
                {
                    if (ret != string.Empty) ret += Environment.NewLine;
                    ret += strLines[iLineIdx + i];
                }
            }
            return ret;
        }
        public static double GetFieldReal(List<string> strLines, int iLineIdx, int iColIdx = 0)
        {
            var str = GetField(strLines, iLineIdx, iColIdx);
            var value = 0d;
            Double.TryParse(str, out value);
            return value;
        }

        public static void SetFieldValue(List<string> flds, char c, string value)
        {
            SetFieldValue(flds, c - 'A' + 10, value);
        }
        /// <summary>
        /// Pads the list with empty strings until idx exists, then overwrites that entry; for an
        /// empty list and idx 2 the list becomes ["", "", value].
        /// </summary>
        public static void SetFieldValue(List<string> flds, int idx, string value)
        {
            while (flds.Count() < idx + 1) flds.Add("");
            flds[idx] = value;
        }

        public static void SetField<T>(List<string> strLines, char cLineIdx, int iColIdx, T value, [CallerMemberName] string? propertyName = null)
        {
            SetField(strLines, cLineIdx - 'A' + 10, iColIdx, value, propertyName);
        }
        /// <summary>
        /// Creates the line (empty) and any missing earlier columns (as "0") first, then rebuilds
        /// the line with single spaces, a trailing space, and a leading space unless T is string.
        /// Example: line " 3 5 ", column 3, value 7 gives " 3 5 0 7 ".
        /// </summary>
        public static void SetField<T>(List<string> strLines, int iLineIdx, int iColIdx, T value, [CallerMemberName] string? propertyName = null)
        {
            if (iLineIdx > strLines.Count - 1)
                SetFieldValue(strLines, iLineIdx, "");

            var flds = strLines[iLineIdx].Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            while (iColIdx > flds.Length - 1)
                flds = flds.Append("0").ToArray();

            flds[iColIdx] = value.ToString();

            var sep = typeof(T) == typeof(string) ? "" : " ";
            SetFieldValue(strLines, iLineIdx, sep + string.Join(" ", flds) + " ");
        }

        /// <summary>
        /// A header is a colon followed by a letter and at least one more letter or digit, so ":A"
        /// alone is not one. Returns null when no header remains. strLines is advanced past the
        /// header, so the next call skips this section's data while looking for the following
        /// header.
        /// </summary>
        public static (string sectionName, IEnumerable<string> data)? TakeSection(ref IEnumerable<string> strLines)
        {
            //正規表現「:[A-Za-z][A-Za-z0-9]+」
            Regex rxSection = new Regex(@"^:([A-Za-z][A-Za-z0-9]+)$", RegexOptions.Compiled);

            strLines = strLines.SkipWhile((a) => !rxSection.IsMatch(a));
            if (!strLines.Any()) return null;
            var m = rxSection.Match(strLines.First());
            strLines = strLines.Skip(1);
            var sectionName = m.Groups[1].Value;
            // data is lazy: it is evaluated from the source sequence each time it is enumerated.
            var data = strLines.TakeWhile((a) => !rxSection.IsMatch(a));
            return (sectionName, data);
        }
        public static IEnumerable<(string sectionName, IEnumerable<string> data)> EnumSection(IEnumerable<string> strLines)
        {
            var result = TakeSection(ref strLines);
            while (result != null)
            {
                yield return result.Value;
                result = TakeSection(ref strLines);
            }
        }
        /// <summary>
        /// Normalizes CRLF to LF and drops one trailing LF so that the split does not yield an
        /// extra empty line; lines whose first character is a semicolon are discarded. Empty text
        /// yields no sections.
        /// </summary>
        public static IEnumerable<(string sectionName, IEnumerable<string> data)> EnumSection(string strText)
        {
            strText = strText.Replace("\r\n", "\n");
            if (strText.Any())
            {
                if (strText.Last() == '\n')
                    strText = strText.Substring(0,strText.Length-1);
                var strLines = strText.Split('\n').Where(a => a.IndexOf(";") != 0);
                foreach (var r in EnumSection(strLines))
                    yield return r;
            }
        }
    }
}
