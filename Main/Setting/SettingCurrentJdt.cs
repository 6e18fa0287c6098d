/*
 * Keeps the view position, the scale, the view mode and a string value between sessions, in an XML
 * file at a fixed relative path. Load returns the stored instance when the file exists and
 * deserializes without error, and a fresh default instance in every other case. Save writes the
 * current instance back, and any failure while saving ends without an error reaching the caller.
 */
using System;
using System.IO;
using System.Text;

namespace Main.Setting
{
    /// <summary>
    /// 現在のJDT座標設定を保持するクラス
    /// </summary>
    public class SettingCurrentJdt
    {
        //ビュー座標系の中心(図面左下) X
        public float ViewCenterX { get; set; }
        //ビュー座標系の中心(図面左下) Y
        public float ViewCenterY { get; set; }
        // 縮尺
        public float ViewScale { get; set; }
        /// <summary>
        /// The value -1 also remains after Load when the XML has no element for it, because
        /// XmlSerializer constructs the object before it fills in the elements it finds.
        /// </summary>
        public int ViewMode{ get; set; } = -1;
        public string Jww { get; set; }

        /// <summary>
        /// The path is resolved against the working directory, and because the field is static it
        /// is not written into the XML.
        /// </summary>
        public static string strFileName = @"..\kizLink\$SettingCurrentJdt.xml";

        public static SettingCurrentJdt Load()
        {
            if (System.IO.File.Exists(strFileName))
            {
                // XMLファイルから読み取り
                try
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingCurrentJdt));
                    var sr = new System.IO.StreamReader(strFileName, new System.Text.UTF8Encoding(false));
                    var stngCurrentJdt = (SettingCurrentJdt)serializer.Deserialize(sr);
                    sr.Close();
                    return stngCurrentJdt;
                }
                catch { }
            }

            return new SettingCurrentJdt();
        }
        public void Save()
        {
            try
            {
                // xmlファイルに書き込むときに使うStreamWriterを作成
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingCurrentJdt));
                // StreamWriter's default encoding is UTF-8 without a byte order mark, which is the
                // same encoding Load reads with.
                var sw = new System.IO.StreamWriter(strFileName);

                // パーツを書き込んで保存
                serializer.Serialize(sw, this);
                sw.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
