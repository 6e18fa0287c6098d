/*
 * Keeps this PC's window position, size, state and docking layout in an XML file. Load turns the
 * file into an instance or falls back to defaults. The caller then fills the properties, and Save
 * writes the whole instance back over the same file. XmlSerializer only writes public instance
 * properties, so the static strFileName is not stored in the XML.
 */
using System;

namespace Main.Setting
{
    /// <summary>
    /// この PC でのウィンドウ位置・サイズとドッキング配置を保持するクラス
    /// </summary>
    public class SettingLocalPC
    {
        /// <summary>
        /// -1 means no window state was saved; the XAML size and position then stay.
        /// </summary>
        public int WindowState { get; set; } = -1;
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowWidth { get; set; }
        public double WindowHeight { get; set; }
        /// <summary>
        /// AvalonDock layout text (MainWindow.AvalonDockLayoutToString).
        /// </summary>
        public string AvalondockStat { get; set; }

        /// <summary>
        /// The path is relative, so it resolves against the process's current directory. Because
        /// the field is public and static, callers can point Load and Save elsewhere before using
        /// them.
        /// </summary>
        public static string strFileName = @"..\kizLink\$SettingLocalPC.xml";

        public static SettingLocalPC Load()
        {
            // A missing or unreadable file gives defaults.
            if (System.IO.File.Exists(strFileName))
            {
                // A malformed or half-written file throws inside Deserialize. The empty catch
                // swallows that, and control falls through to the defaults below.
                try
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingLocalPC));
                    // Reads as UTF-8. StreamWriter(path) in Save also writes UTF-8 without a byte
                    // order mark, so the two sides match.
                    using (var sr = new System.IO.StreamReader(strFileName, new System.Text.UTF8Encoding(false)))
                    {
                        return (SettingLocalPC)serializer.Deserialize(sr);
                    }
                }
                catch { }
            }

            return new SettingLocalPC();
        }

        /// <summary>
        /// Creates or overwrites the file. Any failure, such as a missing folder or denied access,
        /// is swallowed, so the caller never learns whether the settings were kept.
        /// </summary>
        public void Save()
        {
            try
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingLocalPC));
                using (var sw = new System.IO.StreamWriter(strFileName))
                {
                    serializer.Serialize(sw, this);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
