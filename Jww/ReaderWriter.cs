/*
 * Moves line segments between storage and IData callers. Writer saves a segment list with
 * BinaryFormatter, and Reader rebuilds one from such a file. Reader can also load segments from a
 * drawing, through the file dialog or directly through JwwDataLine, keeping entries whose Typ is
 * 1. On failure, the dialog and deserialize paths return null, while the direct path returns a
 * CReader whose IsDataReady is false.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using JwwControl;
using CG;
using System.Collections.Generic;

namespace Jww {
    public static class Writer {
        public static void SerializeDataWrite(string strJWWObjectFileName, IEnumerable<(float x0, float y0, float x1, float y1)> Lines) {
            try {
                // Copied into a List of tuples because ReadDeserialize casts to exactly that type
                // and LinesBinder admits only it.
                var serializeLines = new List<(float x0, float y0, float x1, float y1)>(Lines);
                // FileMode.Create replaces an existing file; any exception from here on is caught
                // below and the caller gets no signal.
                using (var fs = new FileStream(strJWWObjectFileName, FileMode.Create)) {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(fs, serializeLines);
                }
            }
            catch (Exception) {
            }
        }
    }

    public static class Reader {
        public static IData DoOpenDialog(Window owner) {
            CReader d = null;
            var dlg = new JwwFileReader();
            dlg.ShowDialog(owner);
            // A CReader is built only when the dialog reports data, otherwise null is returned;
            // its Lines is a lazy query that runs over dlg.JLine each time it is enumerated, not
            // here.
            if (dlg.JwIsData == true) {
                // データが取り込めたなら、線情報を保存しているデータクラスを作成
                d = new CReader {
                    IsDataReady = true,
                    Lines = dlg.JLine.Where(a => a.Typ == 1).Select(l => (l.x0, l.y0, l.x1, l.y1)),
                };
            }
            return d;
        }

        public static IData ReadDeserialize(string strJWWObjectFileName) {
            try {
                using (var fs = new FileStream(strJWWObjectFileName, FileMode.Open)) {
                    var formatter = new BinaryFormatter { Binder = new LinesBinder() };
                    var d = new CReader {
                        Lines = (List<(float x0, float y0, float x1, float y1)>)formatter.Deserialize(fs),
                    };
                    // An empty list still returns a CReader, but with IsDataReady false; a missing
                    // file, a disallowed type or any other exception yields null.
                    d.IsDataReady = d.Lines.Count() > 0;
                    return d;
                }
            }
            catch {
            }
            return null;
        }

        public static IData ReadJwwDirect(string strFileName, (float x, float y) orgPoint) {
            var d = new CReader();
            var dataInfo = new JwwDataLine();
            var pointInfo = new V2D(orgPoint.x, orgPoint.y);
            // JwwReadA overwrites both coordinates with the origin it chooses and shifts the lines
            // by it.
            dataInfo.JwwReadA(strFileName, ref pointInfo.x, ref pointInfo.y);
            // 読込んだJww情報を取り込めたチェック JwIsDataは、読込側に対してのフラグ
            if (dataInfo.JwIsData) {
                // データが取り込めたなら、線情報を保存しているデータクラスを作成
                d.IsDataReady = dataInfo.JwIsData;
                d.Lines = dataInfo.JLine
                    .Where(a => a.Typ == 1)
                    .Select(l => (l.x0, l.y0, l.x1, l.y1));
            }
            return d;
        }

        /// <summary>線情報の型だけを復元する</summary>
        private sealed class LinesBinder : SerializationBinder {
            private static readonly Type[] allowedTypes = {
                typeof(List<(float x0, float y0, float x1, float y1)>),
                typeof((float x0, float y0, float x1, float y1)),
                typeof((float x0, float y0, float x1, float y1)[]),
            };

            /// <summary>
            /// Throws for any type other than the three listed, so deserializing stops at the first
            /// other type in the stream and ReadDeserialize's catch returns null.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) {
                var type = Type.GetType($"{typeName}, {assemblyName}");
                if (type == null || Array.IndexOf(allowedTypes, type) < 0) {
                    throw new SerializationException(typeName);
                }
                return type;
            }
        }
    }
}
