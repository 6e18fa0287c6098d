/*
 * Writes every section of a JDTFile to a Shift_JIS text file in a fixed order. Each value in the
 * array is handled by its runtime type. A string is written as one line. A single section object
 * is written as the lines from its Serialize(). A list of strings is written one line per element.
 * A list of section objects is serialized element by element.
 */
using GARROLIN.JDT;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CedxmControl
{
    /// <summary>
    /// Cedxmの対応のクラス
    /// </summary>
    class CedxmJDTWrite
    {
        /// <summary>
        /// JDTファイル
        /// </summary>
        readonly JDTFile jdtFile;

        /// <summary>
        /// 使用する外部変数
        /// </summary>
        /// <param name="jdtFile">jdtファイル</param>
        public CedxmJDTWrite(JDTFile jdtFile)
        {
            this.jdtFile = jdtFile;
        }

        /// <summary>
        /// JDTファイルと書き込む
        /// </summary>
        /// <param name="strFileName">保存するファイル名</param>
        public void WriteJDTFileData(string strFileName)
        {
            // The order of this array is the order of the sections in the written file, so moving
            // an entry moves its section in the output.
            object[] varry =
            {
                jdtFile.RawHeaders, jdtFile.Comment, jdtFile.General1, jdtFile.General2, jdtFile.General3,
                jdtFile.General4, jdtFile.General5, jdtFile.General6, jdtFile.General7, jdtFile.General8,
                jdtFile.General9, jdtFile.General10, jdtFile.General11, jdtFile.General12, jdtFile.General13,
                jdtFile.General14, jdtFile.General15, jdtFile.General16, jdtFile.General17, jdtFile.General18,
                jdtFile.General19, jdtFile.General20, jdtFile.General21, jdtFile.General22, jdtFile.General23,
                jdtFile.General25, jdtFile.General26, jdtFile.General27, jdtFile.Gaiyou01060, jdtFile.Gaiyou01070,
                jdtFile.Gaiyou01120, jdtFile.Gaiyou01080, jdtFile.Gaiyou01081, jdtFile.Gaiyou01160, jdtFile.Gaiyou02070,
                jdtFile.Gaiyou05000, jdtFile.ORYOKUDO, jdtFile.Jikubend, jdtFile.arTAIRYOKU_KABE, jdtFile.arKABE,
                jdtFile.arHASHIRA, jdtFile.arTSUKA, jdtFile.arHARI, jdtFile.arNEDA_DIRECTION, jdtFile.arPNEDA,
                jdtFile.arCHARI, jdtFile.arSHARI, jdtFile.arGAISYUU, jdtFile.arTGAISYUU, jdtFile.cSUBFILE,
                jdtFile.cVIEW, jdtFile.arKIZRUN
            };
            // append is false, so an existing file at strFileName is overwritten, not extended.
            using (var file = new StreamWriter(
                path: strFileName,
                append: false,
                encoding: Encoding.GetEncoding("shift_jis")))
            {
                foreach (var item in varry)
                {
                    // The type checks are tried in order, and a value that matches none of them
                    // writes nothing.
                    if (item is string)
                    {
                        file.WriteLine(value: (string)item);
                    }
                    else if (item is JDTFile._SecBase)
                    {
                        // A section object writes each line from Serialize() in the order
                        // returned.
                        foreach (string line in ((JDTFile._SecBase)item).Serialize())
                        {
                            file.WriteLine(value: line);
                        }
                    }
                    else if (item is List<string>)
                    {
                        // Each element of a string list becomes its own line, in list order.
                        for (var i = 0; i < ((List<string>)item).Count; i++)
                        {
                            file.WriteLine(value: ((List<string>)item)[index: i]);
                        }
                    }
                    else if (item.GetType().Name == typeof(List<>).Name
                        && item.GetType().GenericTypeArguments[0].BaseType == typeof(JDTFile._SecBase))
                    {
                        // This branch accepts only List<T> where T derives directly from _SecBase.
                        // A list of a type two levels down the hierarchy fails the BaseType test
                        // and is skipped.
                        foreach (var obj in item as System.Collections.IEnumerable)
                        {
                            // The cast cannot fail here, because the element type was checked
                            // above.
                            var jdtSecBase = (JDTFile._SecBase)obj;
                            foreach (string line in jdtSecBase.Serialize())
                            {
                                file.WriteLine(value: line);
                            }
                        }
                    }
                }
            }
        }
    }
}
