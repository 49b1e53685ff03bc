using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    /// <summary>
    /// The unit stand-in (stubs/device/msounit.py) on a pseudo-terminal, with the registry entries
    /// the program searches made in-process. Needs MONO_REGISTRY_PATH on a private folder (test.sh
    /// sets it), so no other process sees the entries.
    /// </summary>
    public sealed class StandInUnit : IDisposable
    {
        public const string Usb = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_3195&Pid_f280";
        private readonly Process unit;
        public readonly string State;
        public readonly string Port;

        /// <summary>
        /// One unit with its own state folder (calibration memory), removed with the unit.
        /// </summary>
        public StandInUnit(string args)
        {
            State = TestForm.TempDir();
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")), "MONO_REGISTRY_PATH must name a private folder (test.sh sets it)");
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs/device/msounit.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            unit = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs/device/msounit.py") + " --state " + State + " " + args) { UseShellExecute = false, RedirectStandardOutput = true });
            Port = unit.StandardOutput.ReadLine();
            Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM").SetValue(@"\Device\Silabser0", Port);
            RegistryKey k = Registry.LocalMachine.CreateSubKey(Usb + @"\unit0");
            k.SetValue("FriendlyName", "USB to UART Bridge (" + Port + ")");
            k.SetValue("HardwareID", new string[] { @"USB\Vid_3195&Pid_f280" });
        }

        /// <summary>
        /// Starts the real form as TestForm.Start does, with the serial read wait the W50 argument
        /// gives: Load sets the wait before its search, and ZoomFit's click comes in between.
        /// </summary>
        public static frmDSO StartForm()
        {
            frmDSO form = new frmDSO();
            TestForm.Get<ToolStripButton>(form, "ZoomFit").Click += (s, e) => form.HW.vars.DSOD[0].ReadRawWait = 50;
            form.Show();
            Application.DoEvents();
            return form;
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"HARDWARE\DEVICEMAP\SERIALCOMM");
            Registry.LocalMachine.DeleteSubKeyTree(Usb);
            unit.Kill();
            unit.WaitForExit();
            Directory.Delete(State, true);
        }
    }

    public class UnitTests
    {
        [Fact]
        public void UnitIsFoundAndItsCaptureHasTheEdgeAtTheTriggerPosition()
        {
            StandInUnit unit = new StandInUnit("--serial 4321");
            frmDSO form = null;
            try
            {
                form = StandInUnit.StartForm();
                hwvarType vars = form.HW.vars;
                DSODataType d = vars.DSOD[0];
                Assert.Equal(1, vars.TotalMSO);
                Assert.Equal(vars.HARDWARE_FOUND, d.HardwareStatus);
                Assert.Equal("4321", form.rdMSO0.Text.Trim());

                form.GoCap.PerformClick();
                for (int i = 0; i < 200 && d.TriggerCnt == 0; i++)
                {
                    Thread.Sleep(20);
                    TestForm.Tick(form);
                }
                Assert.True(d.TriggerCnt > 0);
                int level = form.HW.CalcRawValueFromVoltage(frmDSO.timer1, d.TrigLevel[0] + d.OffsetDbl[0], 0, 0);
                Assert.InRange((int)d.AnalogData[0][vars.TrigPosition - 1], level, 1023);
                Assert.InRange((int)d.AnalogData[0][vars.TrigPosition], 0, level - 1);
            }
            finally
            {
                // The form goes first: its closing writes to the unit.
                if (form != null)
                {
                    TestForm.Stop(form);
                }
                unit.Dispose();
            }
        }

        /// <summary>
        /// Another device whose port name starts with the unit's (as COM10 does with COM1) is not
        /// taken for the unit, so its port is opened once.
        /// </summary>
        [Fact]
        public void AnotherDevicesLongerPortNameIsNotTakenForTheUnit()
        {
            StandInUnit unit = new StandInUnit("");
            frmDSO form = null;
            try
            {
                RegistryKey k = Registry.LocalMachine.CreateSubKey(StandInUnit.Usb + @"\unit1");
                k.SetValue("FriendlyName", "USB to UART Bridge (" + unit.Port + "1)");
                k.SetValue("HardwareID", new string[] { @"USB\Vid_3195&Pid_f280" });
                Assert.Null(CalibrationTests.Answer(() => form = StandInUnit.StartForm()));
                Assert.Equal(1, form.HW.vars.TotalMSO);
                Assert.Equal(form.HW.vars.HARDWARE_FOUND, form.HW.vars.DSOD[0].HardwareStatus);
            }
            finally
            {
                if (form != null)
                {
                    TestForm.Stop(form);
                }
                unit.Dispose();
            }
        }

        /// <summary>
        /// The edge search measures the level on the trigger channel's scale and offset, whichever
        /// channel tab is in front: an edge 2 samples late moves to the trigger position.
        /// </summary>
        [Fact]
        public void EdgeSearchUsesTheTriggerChannelsScale()
        {
            frmDSO form = TestForm.Start();
            try
            {
                hwvarType vars = form.HW.vars;
                DSODataType d = vars.DSOD[0];
                vars.CaptureMode = 0;
                d.ActiveCh = 1;
                d.OffsetDbl[1] = 1000;
                int level = form.HW.CalcRawValueFromVoltage(frmDSO.timer1, d.TrigLevel[0] + d.OffsetDbl[0], 0, 0);
                for (int i = 0; i < 1024; i++)
                {
                    if (i < vars.TrigPosition + 2)
                    {
                        d.AnalogData[0][i] = (ushort)(level + 20);
                    }
                    else
                    {
                        d.AnalogData[0][i] = (ushort)(level - 20);
                    }
                }
                TestForm.Call(form.HW, "FineTuneTriggerPosition", frmDSO.timer1, vars.TrigPosition, (byte)0, 0, 0);
                Assert.Equal(level + 20, d.AnalogData[0][vars.TrigPosition - 1]);
                Assert.Equal(level - 20, d.AnalogData[0][vars.TrigPosition]);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        [Fact]
        public void FrameBytesDecodeToEveryAddressAndValueAndNeverMarkTheFrame()
        {
            mso19multi hw = new mso19multi();
            MethodInfo upper = typeof(mso19multi).GetMethod("BufTransUpper", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo lower = typeof(mso19multi).GetMethod("BufTransLower", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int a = 0; a < 16; a++)
            {
                for (int v = 0; v < 256; v++)
                {
                    byte up = (byte)upper.Invoke(hw, new object[] { (byte)a, (byte)v });
                    byte lo = (byte)lower.Invoke(hw, new object[] { (byte)a, (byte)v });
                    Assert.Equal(a, up & 0x0F);
                    Assert.Equal(v, ((up >> 4) & 3) << 6 | (lo & 0x3F));
                    Assert.InRange(up, 0x20, 0x7D);
                    Assert.InRange(lo, 0x20, 0x7D);
                }
            }
        }

        /// <summary>
        /// A known block (sample k: A1 = 7k, A2 = 1023 - 3k, logic = 5k, each masked to its width)
        /// handed to ReadSerial through a pseudo-terminal: group 0 is skipped, the 4-byte groups
        /// split into the three channels, and in auto mode the samples move 3 places to the
        /// trigger position.
        /// </summary>
        [Fact]
        public void ReadSerialSplitsTheCaptureBlockIntoTheChannels()
        {
            string state = TestForm.TempDir();
            byte[] block = new byte[4096];
            for (int k = 0; k < 1023; k++)
            {
                int a0 = (7 * k) & 1023, a1 = (1023 - 3 * k) & 1023, lg = (5 * k) & 0xFF;
                block[4 * k + 4] = (byte)a0;
                block[4 * k + 5] = (byte)((a0 >> 8) | ((a1 & 0x3F) << 2));
                block[4 * k + 6] = (byte)((a1 >> 6) | ((lg & 0x0F) << 4));
                block[4 * k + 7] = (byte)(lg >> 4);
            }
            File.WriteAllBytes(Path.Combine(state, "block"), block);
            string py = "import os,pty,sys,tty\nm,s=pty.openpty()\ntty.setraw(s)\nprint(os.ttyname(s),flush=True)\nsys.stdin.readline()\nos.write(m,open(sys.argv[1],'rb').read())\nsys.stdin.readline()";
            File.WriteAllText(Path.Combine(state, "feed.py"), py);
            Process p = Process.Start(new ProcessStartInfo("python3", Path.Combine(state, "feed.py") + " " + Path.Combine(state, "block")) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            frmDSO form = TestForm.Start();
            System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort(p.StandardOutput.ReadLine());
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                form.HW.vars.CaptureMode = 1;
                port.Open();
                p.StandardInput.WriteLine();
                for (int i = 0; i < 100 && port.BytesToRead < 4095; i++)
                {
                    Thread.Sleep(20);
                }
                form.HW.ReadSerial(port, frmDSO.timer1, 0);
                Assert.Equal(1, form.HW.vars.CaptureDone[0]);
                for (int i = 0; i < 1018; i++)
                {
                    int k = i + 3;
                    Assert.Equal((7 * k) & 1023, d.AnalogData[0][i]);
                    Assert.Equal((1023 - 3 * k) & 1023, d.AnalogData[1][i]);
                    Assert.Equal((5 * k) & 0xFF, d.LogicData[i]);
                }
            }
            finally
            {
                port.Close();
                p.Kill();
                TestForm.Stop(form);
                Directory.Delete(state, true);
            }
        }
    }
}
