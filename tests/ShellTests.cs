using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Main.Setting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Application shell parts that run without WPF: the start's resources and the per-PC and
    /// per-file settings.
    /// </summary>
    public class ShellTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ShellTests_" + Guid.NewGuid().ToString("N"));

        public ShellTests() => Directory.CreateDirectory(dir);
        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void The_start_window_is_compiled_where_StartupUri_looks_for_it()
        {
            // App.xaml's StartupUri="MainWindow.xaml" resolves against the application root of
            // App.exe's BAML resources (read as data; no WPF type is loaded).
            var app = Assembly.Load(new AssemblyName("App"));
            using var reader = new ResourceReader(app.GetManifestResourceStream("App.g.resources"));
            var names = reader.Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key).ToList();
            Assert.Contains("mainwindow.baml", names);
        }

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
    }
}
