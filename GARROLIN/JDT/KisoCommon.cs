/*
 * Reads and writes typed values in the field lines of the foundation sections, addressed by a
 * two-character row/column key or by explicit indexes. FieldsValue reads from raw text lines and
 * falls back to a default, while SetField writes into a grid of string fields that grows as
 * needed. An attribute marks properties as foundation items, and Replace splices one sequence into
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    /// <summary>
    /// 基礎 (KISO_*, BUZAIX) の項目であることを示す（JDTPropertyAttribute と同じ形）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KisoPropertyAttribute : Attribute
    {
        public bool IsKisoProperty { get; }
        public KisoPropertyAttribute(bool fTrue) { IsKisoProperty = fTrue; }
    }

    /// <summary>
    /// 基礎セクションの値の読み書き。値は「行+列」のキーで指す（"00" は 0 行 0 列、"1A" は 1 行 10 列。
    /// 列の文字は数字の後に続き 'A' が 10）。キーが 1 文字なら列は 0。
    /// </summary>
    public static class KisoCommon
    {
        /// <summary>
        /// Only digits and uppercase letters map as intended: '7' gives 7 and 'C' gives 12.
        /// </summary>
        static int KeyIndex(char c) => char.IsDigit(c) ? c - '0' : c - 'A' + 10;

        /// <summary>
        /// "1A" gives (1, 10) and "3" gives (3, 0); an empty key throws, since key[0] does not
        /// exist.
        /// </summary>
        static (int row, int col) Key(string key) => (KeyIndex(key[0]), key.Length > 1 ? KeyIndex(key[1]) : 0);

        public static T FieldsValue<T>(this List<string> lines, string key, T defValue)
        {
            var (row, col) = Key(key);
            return FieldsValue(lines, row, col, defValue);
        }

        /// <summary>
        /// row 行目（空白区切り）の col 番目の値。行が無いか列が無ければ defValue。
        /// 文字列は、行があれば列が無くても空文字。
        /// </summary>
        public static T FieldsValue<T>(this List<string> lines, int row, int col, T defValue)
        {
            if (row < 0 || row >= lines.Count) return defValue;
            var s = Common.GetField(lines[row], col);
            // Strings take this branch before the empty check, so an existing row yields the text
            // even when it is empty.
            if (typeof(T) == typeof(string)) return (T)(object)s;
            // For int, double and bool, an empty field means the default is used rather than a
            // parsed value.
            if (s.Length == 0) return defValue;
            if (typeof(T) == typeof(int)) return (T)(object)Common.StringToInt(s);
            if (typeof(T) == typeof(double)) return (T)(object)Common.StringToReal(s);
            if (typeof(T) == typeof(bool)) return (T)(object)Common.StringToBool(s);
            // Types other than string, int, double and bool always get the default.
            return defValue;
        }

        public static void SetField<T>(this List<List<string>> fields, string key, T value, [CallerMemberName] string propertyName = null)
        {
            var (row, col) = Key(key);
            SetField(fields, row, col, value, propertyName);
        }

        /// <summary>
        /// (row, col) に値を書く。足りない行は足し、足りない列は "0" で埋める
        /// </summary>
        public static void SetField<T>(this List<List<string>> fields, int row, int col, T value, [CallerMemberName] string propertyName = null)
        {
            while (fields.Count <= row) fields.Add(new List<string>());
            var line = fields[row];
            while (line.Count <= col) line.Add("0");
            // A null value is stored as an empty string.
            line[col] = value?.ToString() ?? "";
        }
    }

    /// <summary>
    /// 列の一部の置き換え
    /// </summary>
    public static class JDTEnumerableExtensions
    {
        /// <summary>
        /// index から count 個を items で置き換える（count が 0 なら挿入）
        /// </summary>
        public static IEnumerable<T> Replace<T>(this IEnumerable<T> source, int index, int count, IEnumerable<T> items)
        {
            // The source is buffered so it is enumerated only once.
            var list = source.ToList();
            // Source [a,b,c,d] with index 1, count 2 and items [x] gives [a] + [x] + [d] =
            // [a,x,d].
            return list.Take(index).Concat(items).Concat(list.Skip(index + count)).ToList();
        }
    }
}
