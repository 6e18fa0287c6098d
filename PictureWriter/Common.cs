/*
 * Encodes values as byte arrays for the JWW writer. Strings use the Shift_JIS encoding, either
 * padded or cut to a fixed byte width, or prefixed with their byte count. Numbers use BitConverter
 * in the machine's byte order. Array overloads encode each element with the scalar overload and
 * join the results in index order, walking two-dimensional arrays row by row.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PictureWriter
{
    internal static class Common
    {
        /// <summary>
        /// JWWファイルのエンコード定義
        /// </summary>
        public const string jwwFileEncoding = "shift_jis";

        /// <summary>
        /// 文字列をバイナリに指定桁数で変更する
        /// </summary>
        /// <param name="val">変換する文字列</param>
        /// <param name="length">バイナリ変換する文字列桁数</param>
        /// <param name="embedchar">バイナリの不足状態の場合に埋める文字</param>
        /// <returns>変換したバイナリ</returns>
        public static byte[] GetBytes(string val, int length, char embedchar = ' ')
        {
            // 文字列素データ作成
            var s = System.Text.Encoding.GetEncoding(Common.jwwFileEncoding);
            // embed is the byte shortfall against the requested width: positive means padding is
            // needed, negative means truncation, and zero returns the encoded bytes unchanged.
            byte[] rslt = s.GetBytes(val);
            int embed = (length) - rslt.Length;
            if (embed < 0)
            {
                // 出力結果が超過した場合は文字ごとに、出力可能かチェック
                var cRslt = new List<byte[]>();
                int len = 0;
                // Truncation keeps whole characters so a two-byte Shift_JIS character is never
                // split. For example, "あいう" with length 5 is 6 bytes: あ brings len to 2, い to 4,
                // and う would make 6, so the loop stops at 4 bytes and embed becomes 1.
                foreach (char c in val.ToCharArray())
                {
                    var c1 = s.GetBytes(new char[] { c });
                    len += c1.Length;
                    if (len > length)
                    {
                        len -= c1.Length;
                        break;
                    }
                    else
                    {
                        cRslt.Add(c1);
                    }
                }
                int pos = 0;
                // Only the characters that fit, gathered in cRslt, are copied into a buffer of
                // exactly len bytes.
                rslt = new byte[len];
                foreach (var d in cRslt)
                {
                    System.Buffer.BlockCopy(d, 0, rslt, pos, d.Length);
                    pos += d.Length;
                }

                // 超過した分正確値を計算
                embed = length - rslt.Length;
            }
            // After truncation embed is zero or positive, so this branch also pads a truncated
            // result. In the example above, one embedchar fills byte 5.
            if (embed > 0)
            {
                int iCnt = 0;
                var tmp = rslt;
                // The kept bytes are copied to the front of a buffer of the full width, and the
                // encoded padding follows them. With the default space each pad character is one
                // byte, so the total is exactly length.
                rslt = new byte[length];
                foreach (byte b in tmp)
                {
                    rslt[iCnt] = tmp[iCnt];
                    iCnt++;
                }
                // 文字データコンスト
                var strEmbed = "".PadRight(embed, embedchar);
                var rsltEmbed = s.GetBytes(strEmbed);
                foreach (var data in rsltEmbed)
                {
                    System.Buffer.BlockCopy(new byte[] { data }, 0, rslt, iCnt, 1);
                    iCnt++;
                }
            }
            return rslt;
        }
        /// <summary>
        /// uint型から4バイト整数のバイナリに変換する。
        /// </summary>
        /// <param name="val">整数</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(uint val)
        {
            return BitConverter.GetBytes(val);
        }
        /// <summary>
        /// uint配列から4バイト整数のバイナリに変換する。
        /// </summary>
        /// <param name="val">整数配列</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(uint[] val)
        {
            // Each uint takes 4 bytes, so element i starts at offset 4*i.
            var rslt = new byte[4 * val.Length];
            int pos = 0;
            for (int i = 0; i <val.Length; i++)
            {
                System.Buffer.BlockCopy(GetBytes(val[i]), 0, rslt, pos, 4);
                pos += 4;
            }
            return rslt;
        }
        /// <summary>
        /// uint 2次元配列から4バイト整数のバイナリに変換する。
        /// </summary>
        /// <param name="val">整数配列</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(uint[,] val)
        {
            // val.Length counts every element of the two-dimensional array, and the nested loops
            // write them row by row.
            var rslt = new byte[4 * val.Length];
            int pos = 0;
            for (int i = 0; i < val.GetLength(0); i++)
            {
                for (int j = 0; j < val.GetLength(1); j++)
                {
                    System.Buffer.BlockCopy(GetBytes(val[i, j]), 0, rslt, pos, 4);
                    pos += 4;
                }
            }
            return rslt;
        }
        /// <summary>
        /// byte型から1バイトのバイナリに変換する。
        /// </summary>
        /// <param name="val">整数</param>
        /// <returns>バイナリ</returns>

        public static byte[] GetBytes(byte val)
        {
            return new byte[] { val };
        }
        /// <summary>
        /// ushort型から2バイトのバイナリに変換する。
        /// </summary>
        /// <param name="val">整数</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(ushort val)
        {
            return System.BitConverter.GetBytes(val);
        }
        /// <summary>
        /// double型から8バイトのバイナリに変換する。
        /// </summary>
        /// <param name="val">小数</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(double val)
        {
            return BitConverter.GetBytes(val);
        }
        /// <summary>
        /// double配列から8バイトのバイナリに変換する。
        /// </summary>
        /// <param name="val">小数配列</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(double[] val)
        {
            // Each double takes 8 bytes, so element i starts at offset 8*i.
            var rslt = new byte[8 * val.Length];
            int pos = 0;
            for (int i = 0; i < val.Length; i++)
            {
                System.Buffer.BlockCopy(GetBytes(val[i]), 0, rslt, pos, 8);
                pos += 8;
            }
            return rslt;
        }
        /// <summary>
        /// double 2次元配列から8バイトのバイナリに変換する。
        /// </summary>
        /// <param name="val">小数配列</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(double[,] val)
        {
            // Row-major order, 8 bytes per element, sized from the total element count.
            var rslt = new byte[8 * val.Length];
            int pos = 0;
            for (int i = 0; i < val.GetLength(0); i++)
            {
                for (int j = 0; j < val.GetLength(1); j++)
                {
                    System.Buffer.BlockCopy(GetBytes(val[i, j]), 0, rslt, pos, 8);
                    pos += 8;
                }
            }
            return rslt;
        }
        /// <summary>
        /// 文字列から文字列配列の各バイトに変換する。
        /// FF+2バイトの文字列バイト数+指定文字列のバイナリに変換して整数型の詰めるのが正しい。
        /// ただし、主に0x25 から表記されているものだけ取り上げているようなので、文字列はu1としておいて、
        /// iBinaryListにそのままバイナリを追加するようにした。
        /// </summary>
        /// <param name="val">変換する文字列</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(string val)
        {
            // 文字列素データ作成
            var s = System.Text.Encoding.GetEncoding(jwwFileEncoding);
            // The prefix holds the encoded byte count, not the character count, because Shift_JIS
            // characters can be one or two bytes.
            int valLength = s.GetBytes(val).Length;

            int length = valLength + 1;
            // Counts up to 254 fit in one prefix byte. Longer strings get the marker 255 and then
            // a 2-byte ushort count. A 10-byte string becomes 11 bytes [10, data]; a 300-byte
            // string becomes 303 bytes [255, count low, count high, data].
            if (valLength > 254)
            {
                length += 2;
            }
            var rslt = new byte[length];

            int pos = 0;
            if(valLength > 254)
            {
                // 255 cannot be a plain count because it marks the extended form.
                rslt[pos++] = (255);
                System.Buffer.BlockCopy(GetBytes((ushort)valLength), 0, rslt, pos, 2);
                pos += 2;
            }
            else
            {
                rslt[pos++] = (byte)(valLength);
            }
            // 文字データコンスト
            var tmp = s.GetBytes(val);
            System.Buffer.BlockCopy(tmp, 0, rslt, pos, tmp.Length);

            return rslt;
        }
        /// <summary>
        /// 文字列配列から文字列配列の各バイトに変換する。
        /// FF+2バイトの文字列バイト数+指定文字列のバイナリに変換して整数型の詰めるのが正しい。
        /// ただし、主に0x25 から表記されているものだけ取り上げているようなので、文字列はu1としておいて、
        /// iBinaryListにそのままバイナリを追加するようにした。
        /// </summary>
        /// <param name="val">文字列リスト</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(string[] val)
        {
            int length = 0;
            // Each string is encoded with its own prefix first so the combined size is known
            // before one output buffer is allocated; an empty array yields an empty result.
            var bytes = new List<byte[]>();

            for (int i=0; i<val.Length; i++)
            {
                var tmp = GetBytes(val[i]);
                bytes.Add(tmp);
                length += tmp.Length;
            }
            var rslt = new byte[length];
            int pos = 0;
            foreach (var data in bytes)
            {
                System.Buffer.BlockCopy(data, 0, rslt, pos, data.Length);
                pos += data.Length;
            }
            return rslt;
        }
        /// <summary>
        /// 文字列から文字列配列の各バイトに変換する。
        /// FF+2バイトの文字列バイト数+指定文字列のバイナリに変換して整数型の詰めるのが正しい。
        /// ただし、主に0x25 から表記されているものだけ取り上げているようなので、文字列はu1としておいて、
        /// iBinaryListにそのままバイナリを追加するようにした。
        /// </summary>
        /// <param name="val">文字列2次元リスト</param>
        /// <returns>バイナリ</returns>
        public static byte[] GetBytes(string[,] val)
        {
            // Same two-pass joining as the string array overload, with elements taken row by row.
            int length = 0;
            var bytes = new List<byte[]>();

            for (int i = 0; i < val.GetLength(0); i++)
            {
                for (int j = 0; j < val.GetLength(1); j++)
                {
                    var tmp = GetBytes(val[i,j]);
                    bytes.Add(tmp);
                    length += tmp.Length;
                }
            }
            var rslt = new byte[length];
            int pos = 0;
            foreach (var data in bytes)
            {
                System.Buffer.BlockCopy(data, 0, rslt, pos, data.Length);
                pos += data.Length;
            }
            return rslt;
        }
    }
}
