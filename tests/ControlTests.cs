/*
 * xUnit tests of frmDSO's front-panel controls in demo mode, and of the frames and values the HW
 * object builds from them. Hotkeys go through the private frmDSO_KeyPress handler, and knob
 * positions are read back with KnobValue. The settings behind the knobs are read from HW.vars and
 * its per-unit DSOD entries. Other tests set DSOD fields directly, then call HW's trigger frame
 * builder, demo data generator or offset conversion and check what it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class ControlTests
    {
        private static void Key(frmDSO form, char c)
        {
            TestForm.Call(form, "frmDSO_KeyPress", form, new KeyPressEventArgs(c));
        }

        private static int KnobValue(frmDSO form, string name)
        {
            return TestForm.Get<KnobControl.KnobControl>(form, name).Value;
        }

        [Fact]
        public void HotkeysMoveTheKnobsAndTheSettingsTheyStandFor()
        {
            frmDSO form = TestForm.Start();
            try
            {
                hwvarType vars = form.HW.vars;
                DSODataType d = vars.DSOD[0];
                // The starting knob positions, so the steps below are checked relative to them.
                int vdiv = KnobValue(form, "knobVDiv");
                int rate = KnobValue(form, "knobRate");

                Key(form, 'v');
                Key(form, '+');
                Key(form, 'O');
                Key(form, 'T');
                // From the start position, one 'v' steps knobVDiv down to the 350 mV/div position,
                // and '+' steps knobRate up one.
                Assert.Equal(vdiv - 1, KnobValue(form, "knobVDiv"));
                Assert.Equal(350.0, d.vDiv[0]);
                Assert.Equal(rate + 1, KnobValue(form, "knobRate"));
                // sampleInterval is the period of the chosen rate in nanoseconds, truncated to an
                // int.
                Assert.Equal((int)(1e9 / frmDSO.Disp.RateList[rate + 1]), vars.sampleInterval);
                // The offset and the trigger level must equal the list entries at their knobs'
                // positions, so each knob and its setting agree.
                Assert.Equal(d.OffsetList[0][KnobValue(form, "knobOffset")], d.OffsetDbl[0]);
                Assert.True(d.TrigLevel[0] > 0);
                Assert.Equal(d.TrigLevelList[KnobValue(form, "knobTriggerLevel")], d.TrigLevel[0]);

                Key(form, '.');
                Key(form, 'v');
                // '.' makes A2 the active channel. The next 'v' acts on that channel's V/div and
                // flags the hardware for reconfiguration.
                Assert.Equal(1, d.ActiveCh);
                Assert.Equal(350.0, d.vDiv[1]);
                Assert.True(d.HardwareNeedsConfiguringMSO);

                // Keys typed into a text box are its own.
                form.ActiveControl = TestForm.Get<TextBox>(form, "tbTrigWord");
                foreach (char c in "0+45")
                {
                    Key(form, c);
                }
                Assert.Equal(0, vars.GoStat);
                Assert.Equal(rate + 1, KnobValue(form, "knobRate"));
                Assert.Equal(350.0, d.vDiv[1]);
                Assert.Equal(d.TrigLevelList[KnobValue(form, "knobTriggerLevel")], d.TrigLevel[0]);
                Assert.True(d.TrigLevel[0] > 0);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Each unit keeps its own V/div: choosing a unit moves the knobs to its settings, and the
        /// next step starts from there.
        /// </summary>
        [Fact]
        public void ChoosingAUnitMovesTheKnobsToItsSettings()
        {
            frmDSO form = TestForm.Start();
            try
            {
                hwvarType vars = form.HW.vars;
                // With two units, rdMSO1 has a unit to choose.
                vars.TotalMSO = 2;
                Key(form, 'v');
                Key(form, 'v');
                form.rdMSO1.Checked = true;
                // Unit 1 has had no steps, so the knob shows position 8, while unit 0, two steps
                // down, is at 6.
                Assert.Equal(8, KnobValue(form, "knobVDiv"));
                Key(form, 'v');
                Key(form, 'O');
                // The 'v' after the switch acted only on unit 1, so its V/div is 350 while unit 0
                // keeps 200.
                Assert.Equal(350.0, vars.DSOD[1].vDiv[0]);
                form.rdMSO0.Checked = true;
                Assert.Equal(6, KnobValue(form, "knobVDiv"));
                Assert.Equal(200.0, vars.DSOD[0].vDiv[0]);
                // Unit 1's trigger levels stay on its own scale and offset.
                Assert.NotEqual(vars.DSOD[0].OffsetDbl[0], vars.DSOD[1].OffsetDbl[0]);
                // Unit 1's level list starts 4 divisions below centre less its own offset and
                // steps a quarter division. At 350 mV/div, the first entry is -1400 minus
                // OffsetDbl and each step is 87.5.
                Assert.Equal(-4 * 350.0 - vars.DSOD[1].OffsetDbl[0], vars.DSOD[1].TrigLevelList[0], 6);
                Assert.Equal(4 * 350.0 / 16, vars.DSOD[1].TrigLevelList[1] - vars.DSOD[1].TrigLevelList[0], 6);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// The trigger level sits on the trigger channel's scale, whichever channel tab is in front:
        /// A2 at another offset than A1 keeps its level through a file load, a save and a change
        /// of the trigger source.
        /// </summary>
        [Fact]
        public void TriggerLevelKeepsItsValueOnTheTriggerChannelsScale()
        {
            string path = Path.Combine(TestForm.TempDir(), "a.msd");
            // A2 is the trigger channel with a level of 1500, at a V/div and an offset that A1
            // does not share.
            File.WriteAllLines(path, new string[] { "FileVersion=5", "TrigChan=1", "TrigLevel=1500", "VDiv1=2000", "Offset1=-1000" });
            frmDSO form = TestForm.Start();
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                TestForm.Call(form, "FileOpenBody", path);
                // The front tab stays on A1 while the level is stored on A2.
                Assert.Equal(0, d.ActiveCh);
                Assert.Equal(1500.0, d.TrigLevel[1]);
                TestForm.Call(form, "FileSaveBody", path);
                // The save writes A2's level back unchanged, not a value recomputed on A1's scale.
                Assert.Contains("TrigLevel=1500", File.ReadAllLines(path));

                d.TrigLevel[1] = 0;
                TestForm.Get<ToolStripMenuItem>(form, "TrigSourceDSO").PerformClick();
                TestForm.Get<ToolStripMenuItem>(form, "TrigSourceDSO2").PerformClick();
                // Switching the trigger source away and back leaves the stored level as it was.
                Assert.Equal(0.0, d.TrigLevel[1]);
            }
            finally
            {
                TestForm.Stop(form);
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        /// <summary>
        /// Rates above 200 MSa/s keep the 5 ns interval and interleave captures.
        /// </summary>
        [Fact]
        public void FastRateSetsTheShortestIntervalAndRisFactor()
        {
            frmDSO form = TestForm.Start();
            try
            {
                TestForm.Get<KnobControl.KnobControl>(form, "knobRate").Value = 20;
                Assert.Equal(5, form.HW.vars.sampleInterval);
                Assert.Equal(10, form.HW.vars.RisFactor);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        [Fact]
        public void TriggerFrameCarriesEachRegister()
        {
            frmDSO form = TestForm.Start();
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                d.TrigChan = 1;
                d.TrigSlope[1] = 1;
                d.TrigModeDSO = 2;
                d.SlowMode = 0x20;
                d.TrigLAWord = "XXXX0101";
                d.TrigWidth = 3000;
                d.TrigLevel[1] = 250;
                form.HW.vars.sampleInterval = 10;
                string buf = "";
                // Builds the trigger frame for unit 0 into buf.
                form.HW.ConfigureTriggerHardware(frmDSO.timer1, ref buf, 0);

                Assert.StartsWith("@LDS~", buf);
                Assert.EndsWith("~", buf);
                Dictionary<int, int> regs = new Dictionary<int, int>();
                // Decodes the pairs after the 5-character header, up to but not including the
                // closing '~'. The first character's low nibble is the register address, its bits
                // 4..5 become bits 6..7 of the value, and the second character's low 6 bits give
                // the rest. Example: 0xA9 travels as bits 4..5 = 2 and low bits 0x29.
                for (int i = 5; i + 1 < buf.Length; i += 2)
                {
                    regs[buf[i] & 0x0F] = (((buf[i] >> 4) & 3) << 6) | (buf[i + 1] & 0x3F);
                }
                // The level code is computed for 250 mV plus A2's offset on channel 1. Its low
                // byte is expected in register 4 and its high byte in register 5.
                int level = form.HW.CalcRawValueFromVoltage(frmDSO.timer1, 250 + d.OffsetDbl[1], 1, 0);
                Assert.Equal(0x01 | 0x08 | 0x20 | 0x80, regs[3]);
                Assert.Equal(level & 0xFF, regs[4]);
                Assert.Equal(level >> 8, regs[5]);
                // Registers 11 and 12 hold the values that TrigLAWord XXXX0101 produces.
                Assert.Equal(0x05, regs[11]);
                Assert.Equal(0xF0, regs[12]);
                // TrigWidth 3000 divided by the 10 ns interval is 300, with the low byte in
                // register 13 and the high byte in register 15.
                Assert.Equal(300 & 0xFF, regs[13]);
                Assert.Equal(300 >> 8, regs[15]);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Demo pulse-width trigger on the falling edge, wider than every demo pulse: the pulse
        /// train wraps around its 1000-sample ring.
        /// </summary>
        [Fact]
        public void DemoPulseWidthTriggerTakesAWideWidth()
        {
            frmDSO form = TestForm.Start();
            try
            {
                TestForm.Get<ToolStripMenuItem>(form, "TrigEdgeFalling").PerformClick();
                TestForm.Get<ToolStripMenuItem>(form, "TrigModePulseGT").PerformClick();
                // The width is committed by calling the Leave handler after the text is set.
                TestForm.Get<TextBox>(form, "tbTrigWidth").Text = "1000000";
                TestForm.Call(form, "tbTrigWidth_Leave", form, EventArgs.Empty);
                string stg = "";
                Assert.True(form.HW.SimulateData(frmDSO.timer1, ref stg, 0));
                Assert.Equal("Demo data: Pulse width trigger", stg);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// The offset DAC code takes its centre and its scale from the same calibration range:
        /// a 10x probe at 200 mV/div is the normal range at the input.
        /// </summary>
        [Fact]
        public void OffsetCodeTakesCentreAndScaleFromOneRange()
        {
            frmDSO form = TestForm.Start();
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                TestForm.Get<ToolStripMenuItem>(form, "toolStripProb10x").PerformClick();
                d.vDiv[0] = 200;
                // Expected code: a 1000 mV offset divided by the probe's factor of 10 is 100 mV at
                // the input. That is divided by OffsetVBit and subtracted from OffsetCenterVal,
                // both taken from the normal range rather than the Div10 one.
                Assert.Equal((int)(d.OffsetCenterVal[0] - 1000.0 / 10 / d.OffsetVBit[0]), form.HW.CalcOffsetRawValueFromVoltage(frmDSO.timer1, 1000, 0, 0));
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        [Theory]
        [InlineData(1000.0, false, "Not triggered: Trigger level higher than demo data stream")]
        [InlineData(-1000.0, false, "Not triggered: Trigger level lower than demo data stream")]
        [InlineData(250.0, true, "Demo data: Sine wave")]
        public void NormalModeCapturesOnlyWhenTheLevelMeetsTheSignal(double level, bool captured, string status)
        {
            frmDSO form = TestForm.Start();
            try
            {
                // In normal mode, a level outside the demo signal gives no capture, and the status
                // says on which side the level missed.
                TestForm.Call(form, "btnNormal_Click", form, EventArgs.Empty);
                form.HW.vars.DSOD[0].TrigLevel[0] = level;
                string stg = "";
                Assert.Equal(captured, form.HW.SimulateData(frmDSO.timer1, ref stg, 0));
                Assert.Equal(status, stg);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        [Theory]
        [InlineData(0, -1)]
        [InlineData(1, 1)]
        public void SlopePicksTheEdgeAtTheTriggerPosition(byte slope, int countStep)
        {
            frmDSO form = TestForm.Start();
            try
            {
                hwvarType vars = form.HW.vars;
                TestForm.Call(form, "btnNormal_Click", form, EventArgs.Empty);
                vars.DSOD[0].TrigLevel[0] = 250;
                vars.DSOD[0].TrigSlope[0] = slope;
                string stg = "";
                Assert.True(form.HW.SimulateData(frmDSO.timer1, ref stg, 0));
                UInt16[] data = vars.DSOD[0].AnalogData[0];
                // Slope 0 must give a falling step into the trigger sample and slope 1 a rising
                // one. The comparison reads the sample before TrigPosition, so it needs
                // TrigPosition of at least 1.
                Assert.Equal(countStep, Math.Sign(data[vars.TrigPosition] - data[vars.TrigPosition - 1]));
            }
            finally
            {
                TestForm.Stop(form);
            }
        }
    }
}
