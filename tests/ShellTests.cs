using System;
using System.IO;
using System.Linq;
using System.Text;
using GARROLIN.JDT;
using Main;
using Main.Setting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Application shell parts that run without WPF: the per-PC and per-file settings, the pipe
    /// file the host leaves for each message, and the JDT work of the grid message (22).
    /// </summary>
    public class ShellTests : IDisposable
    {
        static readonly Encoding ShiftJis = Encoding.GetEncoding(932);
        readonly string dir = Path.Combine(Path.GetTempPath(), "ShellTests_" + Guid.NewGuid().ToString("N"));

        public ShellTests() => Directory.CreateDirectory(dir);
        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void Settings_are_saved_and_loaded_and_fall_back_to_defaults()
        {
            SettingLocalPC.strFileName = Path.Combine(dir, "$SettingLocalPC.xml");
            Assert.Equal(-1, SettingLocalPC.Load().WindowState);   // no file yet

            new SettingLocalPC { WindowState = 2, WindowLeft = 10, WindowTop = 20, WindowWidth = 800, WindowHeight = 600, AvalondockStat = "3\n<LayoutRoot />" }.Save();
            var pc = SettingLocalPC.Load();
            Assert.Equal((2, 10d, 20d, 800d, 600d, "3\n<LayoutRoot />"),
                (pc.WindowState, pc.WindowLeft, pc.WindowTop, pc.WindowWidth, pc.WindowHeight, pc.AvalondockStat));

            SettingCurrentJdt.strFileName = Path.Combine(dir, "$SettingCurrentJdt.xml");
            new SettingCurrentJdt { ViewCenterX = 1.5f, ViewCenterY = 2.5f, ViewScale = 3f, ViewMode = 1, Jww = "a.$jw" }.Save();
            var jdt = SettingCurrentJdt.Load();
            Assert.Equal((1.5f, 2.5f, 3f, 1, "a.$jw"), (jdt.ViewCenterX, jdt.ViewCenterY, jdt.ViewScale, jdt.ViewMode, jdt.Jww));

            // A broken file gives the defaults (ViewMode -1: nothing to restore).
            File.WriteAllText(SettingCurrentJdt.strFileName, "<SettingCurrentJdt><ViewMode>");
            Assert.Equal(-1, SettingCurrentJdt.Load().ViewMode);
        }

        [Fact]
        public void Pipe_file_is_read_as_ShiftJis_and_trimmed_only_for_a_single_value()
        {
            var pipe = Path.Combine(dir, "kizukuriPipe.txt");
            File.WriteAllText(pipe, "\"C:\\物件\\邸.jdt\"\r\n", ShiftJis);
            Assert.Equal("\"C:\\物件\\邸.jdt\"", PipeFile.Read(pipe, true));
            Assert.Equal("\"C:\\物件\\邸.jdt\"\r\n", PipeFile.Read(pipe, false));
            Assert.Equal("", PipeFile.Read(Path.Combine(dir, "none.txt"), true));
        }

        static readonly string[] Jdt =
        {
            "JDT 1.0",
            ":GENERAL1",
            "TEST HOUSE",
            "TOKYO",
            ":GENERAL2",
            " 2 1 0 0 0 0 0 ",
            " 0 ",
            " 0.91 ",
            " 0 ",
            "X1, 0.91", "X2, 1.82", "X3, 0.91",
            "Y1, 0.91", "Y2, 0.91", "Y3, 0.91",
        };

        [Fact]
        public void Grid_message_takes_names_and_pitches_from_the_pipe_and_ignores_other_sections()
        {
            var path = Path.Combine(dir, "a.jdt");
            File.WriteAllText(path, string.Join("\r\n", Jdt) + "\r\n", ShiftJis);
            var jdt = JDTFile.Read(path);
            float before = jdt.GridX[2].posWorld - jdt.GridX[0].posWorld;

            // Message 22: the host writes the whole GENERAL2 section to the pipe file.
            var pipe = Path.Combine(dir, "pipe.txt");
            File.WriteAllText(pipe, string.Join("\r\n", Jdt.Skip(4).Select(a => a.Replace("X2, 1.82", "XB, 2.73"))) + "\r\n", ShiftJis);
            Assert.True(jdt.UpdateByMainグリッド(PipeFile.Read(pipe, false)));

            Assert.Equal("XB", jdt.GridX[1].Name);
            Assert.Equal(2.73f, jdt.GridX[1].Pitch, 3);
            // The positions are recomputed: X1 to X3 grows by the 0.91 added to one pitch.
            Assert.Equal(before + 0.91f, jdt.GridX[2].posWorld - jdt.GridX[0].posWorld, 3);

            // A payload of another section changes nothing.
            File.WriteAllText(pipe, ":GENERAL13\r\n 0\r\n", ShiftJis);
            Assert.False(jdt.UpdateByMainグリッド(PipeFile.Read(pipe, false)));
            Assert.Equal("XB", jdt.GridX[1].Name);
        }
    }
}
