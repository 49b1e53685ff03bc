/*
 * Tests saving and reopening capture files, both inside the test process and through separate
 * program runs. The in-process test drives a real window through TestForm's reflection helpers,
 * saves with FileSaveBody, then drops the file on a fresh window and checks settings and samples.
 * The other two tests start the program under mono with command-line keywords, using Run to launch
 * it and Ends to bound each wait, and check the files it leaves behind. Each test works in its own
 * temporary folder and deletes it in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class FileTests
    {
        [Fact]
        public void SavedFileOpensInANewWindowWithItsSettingsAndCapture()
        {
            string path = Path.Combine(TestForm.TempDir(), "roundtrip.msd");
            frmDSO form = TestForm.Start();
            DSODataType saved;
            try
            {
                // Knob position 5 is expected to come back as 100 per division on channel 0 after
                // loading.
                TestForm.Get<KnobControl.KnobControl>(form, "knobVDiv").Value = 5;
                TestForm.Get<ToolStripMenuItem>(form, "toolStripCoupleDC").PerformClick();
                TestForm.Get<ToolStripMenuItem>(form, "TrigModePulseLT").PerformClick();
                TestForm.Get<ToolStripMenuItem>(form, "TrigEdgeFalling").PerformClick();
                TestForm.Get<ToolStripMenuItem>(form, "CH2DispOff").PerformClick();
                // Go, one timer pass, then Go again, so one pass of capture runs between start and
                // stop before the save.
                form.GoCap.PerformClick();
                TestForm.Tick(form);
                form.GoCap.PerformClick();
                TestForm.Call(form, "FileSaveBody", path);
                // The saved unit's data is kept so its samples can be compared with what the
                // second window loads.
                saved = form.HW.vars.DSOD[0];
            }
            finally
            {
                // Under the test host the default settings file sits beside the host, shared.
                frmDSO.Disp.AutoSaveSettingsData = false;
                TestForm.Stop(form);
            }
            frmDSO loaded = TestForm.Start();
            try
            {
                // Opened as a file dropped on the window, which goes through FileOpenBody.
                DataObject drop = new DataObject(DataFormats.FileDrop, new string[] { path });
                TestForm.Call(loaded, "frmDSO_DragDrop", loaded, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                DSODataType d = loaded.HW.vars.DSOD[0];
                Assert.Equal(100.0, d.vDiv[0]);
                Assert.Equal(5, TestForm.Get<KnobControl.KnobControl>(loaded, "knobVDiv").Value);
                Assert.Equal(0, d.ACDCMode[0]);
                Assert.True(TestForm.Get<ToolStripMenuItem>(loaded, "toolStripCoupleDC").Checked);
                Assert.Equal(2, d.TrigModeDSO);
                Assert.Equal(1, d.TrigSlope[0]);
                Assert.False(d.Display[1]);
                Assert.True(d.DataValid);
                // Only the first 1024 samples of each analog channel are compared; the logic data
                // is compared whole.
                Assert.Equal(saved.AnalogData[0].Take(1024), d.AnalogData[0].Take(1024));
                Assert.Equal(saved.AnalogData[1].Take(1024), d.AnalogData[1].Take(1024));
                Assert.Equal(saved.LogicData, d.LogicData);
            }
            finally
            {
                frmDSO.Disp.AutoSaveSettingsData = false;
                TestForm.Stop(loaded);
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        /// <summary>
        /// Starts the program as its own process with these arguments (frmDSO_Load reads the
        /// process's command line); the default settings file beside it is left from the last run.
        /// </summary>
        private static readonly string ProgramDir = Path.GetDirectoryName(typeof(frmDSO).Assembly.Location);

        private static Process Run(params string[] args)
        {
            string exe = Path.Combine(ProgramDir, "MSO1800.exe");
            // Each argument is wrapped in double quotes on the mono command line, so a path with
            // spaces stays one argument.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"");
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        /// <summary>
        /// Waits up to ms milliseconds; on timeout it kills the process and returns false, so a
        /// hung run fails the assert instead of outliving the test.
        /// </summary>
        private static bool Ends(Process p, int ms)
        {
            if (!p.WaitForExit(ms))
            {
                p.Kill();
                return false;
            }
            return true;
        }

        [Fact]
        public void ExitAfterCaptureSavesTheCaptureAndLoadFileSettingsSurviveARestart()
        {
            string dir = TestForm.TempDir();
            string a = Path.Combine(dir, "a.msd"), b = Path.Combine(dir, "b.msd");
            try
            {
                // Removing the settings file first makes the first run start from defaults rather
                // than from what the last run left.
                File.Delete(Path.Combine(ProgramDir, "MSO28_Settings.msd"));
                // The output path is appended directly to the keyword, with no separator.
                Assert.True(Ends(Run("GO", "EXITAFTERCAPTURE", "SAVEFILEBEFOREEXIT" + a), 30000));
                string[] lines = File.ReadAllLines(a);
                Assert.Equal("FileVersion=5", lines[0]);
                // One digit group plus 1023 more means exactly 1024 comma-separated samples.
                Assert.Contains(lines, l => Regex.IsMatch(l, @"^AnalogData0=\d+(,\d+){1023}$"));
                // The edited VDiv0 is a marker value; its return in b shows that the loaded
                // setting was kept.
                File.WriteAllLines(a, lines.Select(l => l.StartsWith("VDiv0=") ? "VDiv0=100" : l));

                Assert.True(Ends(Run("LOADFILE" + a, "GO", "EXITAFTERCAPTURE"), 30000));
                // This third run has no LOADFILE, so VDiv0=100 in b must come from settings kept
                // across the restart.
                Assert.True(Ends(Run("GO", "EXITAFTERCAPTURE", "SAVEFILEBEFOREEXIT" + b), 30000));
                Assert.Contains("VDiv0=100", File.ReadAllLines(b));
            }
            finally
            {
                File.Delete(Path.Combine(ProgramDir, "MSO28_Settings.msd"));
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SaveFileNameNotEndingInMsdShowsLoadsErrorAndIsNotWritten()
        {
            string dir = TestForm.TempDir();
            string c = Path.Combine(dir, "c.txt");
            try
            {
                Process p = Run("SAVEFILEBEFOREEXIT" + c, "GO", "EXITAFTERCAPTURE");
                // Load's MessageBox holds the process; click its OK button on this display.
                Process click = Process.Start("xdotool", "search --sync --onlyvisible --pid " + p.Id + " --name ^OK$ mousemove --window %1 5 5 click 1");
                // Waiting on the click first and then on the program lets both be collected before
                // any assert fails, so neither is left running.
                bool clicked = Ends(click, 20000) && click.ExitCode == 0;
                Assert.True(Ends(p, 30000));
                Assert.True(clicked);
                Assert.False(File.Exists(c));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
