using System.IO;
using System.Text;

namespace Main
{
    /// <summary>
    /// 本体プログラムとのやり取りに使うパイプ ファイルの読み込み
    /// </summary>
    public static class PipeFile
    {
        /// <summary>
        /// Reads the whole file (Shift_JIS unless it starts with a byte order mark); a missing or
        /// unreadable file gives "". fTrim removes the surrounding white space and line breaks, for
        /// a payload that is a single value such as a file name.
        /// </summary>
        public static string Read(string strFileName, bool fTrim)
        {
            string strText = "";
            try
            {
                if (File.Exists(strFileName))
                {
                    using (var sr = new StreamReader(strFileName, Encoding.GetEncoding(932), true))
                    {
                        strText = sr.ReadToEnd();
                    }
                }
            }
            catch (IOException)
            {
            }
            return fTrim ? strText.Trim() : strText;
        }
    }
}
