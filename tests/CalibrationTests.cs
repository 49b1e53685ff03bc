/*
 * xUnit tests of frmDSO's calibration controls. They cover the EEPROM write and read-back of the
 * serial number and offset values, the automatic offset calibration against a grounded unit, the
 * serial number box's key and range rules, and the user offset Up/Down steps. Tests that talk to a
 * unit create a StandInUnit before the form and dispose of it last. Message boxes the form shows
 * are answered through Answer, which returns their text for the assertions.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// Runs act and closes the message box it shows, from a timer that ticks inside the box's
        /// modal loop; returns the message, or null when none was shown.
        /// </summary>
        internal static string Answer(Action act)
        {
            string text = null;
            // A WinForms timer ticks on the UI thread, so it fires only while a message loop runs.
            // While act blocks, the modal loop of the message box supplies that loop.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // The box is found by its form type name, and its text is read from its
                    // msgbox_text field before the box is closed.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        text = TestForm.Get<string>(f, "msgbox_text");
                        f.Close();
                        break;
                    }
                }
            };
            t.Start();
            act();
            // If act showed no box, text is still null here and the timer is simply disposed.
            t.Dispose();
            return text;
        }

        [Fact]
        public void WrittenSerialAndCalibrationAreReadBackAtTheNextStart()
        {
            StandInUnit unit = new StandInUnit("");
            frmDSO form = null;
            try
            {
                form = StandInUnit.StartForm();
                frmDSO.Disp.EnableCalMode = true;
                DSODataType d = form.HW.vars.DSOD[0];
                form.ebSerialNum.Text = "12345";
                d.OffsetVBitDiv10[0] = 1.4464;
                d.OffsetCenterValDiv10[0] = 1995;
                d.vbit[1] = 0.4825;
                d.OffsetCenterVal[1] = 2111;
                Assert.Equal("eprom write done", Answer(() => TestForm.Call(form, "bWriteEEPUser_Click", form, EventArgs.Empty)));
                // Stopping this form and starting a new one while unit stays alive makes the
                // second half read its values back at start-up rather than from the first form's
                // memory.
                TestForm.Stop(form);

                form = StandInUnit.StartForm();
                d = form.HW.vars.DSOD[0];
                Assert.Equal("12345", form.rdMSO0.Text.Trim());
                Assert.Equal(12345, d.SerialNumber);
                // Exact equality: these values must come back unchanged through the write and the
                // read.
                Assert.Equal(1.4464, d.OffsetVBitDiv10[0]);
                Assert.Equal(1995, d.OffsetCenterValDiv10[0]);
                Assert.Equal(0.4825, d.vbit[1]);
                Assert.Equal(2111, d.OffsetCenterVal[1]);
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
        /// Channel 1 of a grounded unit whose stored centres are off: the stages end with centres
        /// at the unit's true zero code (2000), and the next Go sets the offset DAC from them.
        /// </summary>
        [Fact]
        public void CalibrationFindsTheTrueZeroOfChannel1()
        {
            StandInUnit unit = new StandInUnit("--ground");
            frmDSO form = null;
            try
            {
                form = StandInUnit.StartForm();
                DSODataType d = form.HW.vars.DSOD[0];
                // Both centres start 300 codes above the unit's zero, so the calibration run has
                // to move them.
                d.OffsetCenterVal[0] = d.OffsetCenterValDiv10[0] = 2300;
                TestForm.Call(form, "btnCalibrate_Click", form, EventArgs.Empty);
                DateTime end = DateTime.Now.AddMinutes(4);
                // The form is ticked by hand until both calibration stages have cleared their
                // flags. The four-minute limit makes a run that never finishes fail on the asserts
                // below instead of hanging.
                while ((d.CalibrateDSOOffset || d.CalibrateDSOOffsetDiv10) && DateTime.Now < end)
                {
                    Thread.Sleep(5);
                    TestForm.Tick(form);
                }
                Assert.InRange((int)d.OffsetCenterVal[0], 1992, 2002);
                Assert.InRange((int)d.OffsetCenterValDiv10[0], 1992, 2002);
                Assert.InRange(d.OffsetVBitDiv10[0], 1.40, 1.50);
                Assert.NotEqual("", form.tbCalOffset10_CH1.Text);

                form.GoCap.PerformClick();
                // The capture started by Go must put the Div10 centre found above into the offset
                // DAC value.
                Assert.Equal(d.OffsetCenterValDiv10[0], d.OffsetDacVal[0]);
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
        /// The handler is called directly, so an accepted key is never inserted, and the text
        /// changes only when the handler edits it itself. '7' at caret 1 of a full box replaces the
        /// following digit, giving 1345, while '7' at the end of a full box is refused. Backspace
        /// is always let through.
        /// </summary>
        [Theory]
        [InlineData('a', "12", 2, true, "12")]
        [InlineData('7', "12", 2, false, "12")]
        [InlineData('7', "12345", 5, true, "12345")]
        [InlineData('7', "12345", 1, false, "1345")]
        [InlineData('\b', "12345", 5, false, "12345")]
        public void SerialBoxTakesAtMostFiveDigits(char key, string text, int caret, bool refused, string after)
        {
            frmDSO form = TestForm.Start();
            try
            {
                form.ebSerialNum.Text = text;
                form.ebSerialNum.SelectionStart = caret;
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                TestForm.Call(form, "ebSerialNum_KeyPress", form.ebSerialNum, e);
                Assert.Equal(refused, e.Handled);
                Assert.Equal(after, form.ebSerialNum.Text);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Setting Text fires the box's change handler inside Answer. 70000 is clamped to 65535
        /// with no message, while a non-digit shows a message and leaves the serial number at 0.
        /// </summary>
        [Theory]
        [InlineData("123", 123, null)]
        [InlineData("70000", 65535, null)]
        [InlineData("12a", 0, "Serial number bad.")]
        public void SerialNumberIsKeptWithin0To65535(string text, int serial, string message)
        {
            frmDSO form = TestForm.Start();
            try
            {
                frmDSO.Disp.EnableCalMode = true;
                Assert.Equal(message, Answer(() => form.ebSerialNum.Text = text));
                Assert.Equal(serial, form.HW.vars.DSOD[0].SerialNumber);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Up lowers the centre value of the chosen range by one and Down raises it; a step past
        /// 1000..3000 shows its message (first sentence compared) and changes nothing.
        /// </summary>
        [Theory]
        [InlineData("A1 100mv(1x)", 2000, "bUpUser_Click", 1999, null)]
        [InlineData("A1 100mv(1x)", 3000, "bDownUser_Click", 3000, "calibration value too high")]
        [InlineData("A1 5mv(1x)", 1000, "bUpUser_Click", 1000, "calibration value too low")]
        public void UserOffsetStepsStayWithin1000To3000(string range, int start, string button, int end, string message)
        {
            frmDSO form = TestForm.Start();
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                // Ranges whose name contains 100 step the Div10 centre table; the others step
                // OffsetCenterVal.
                ushort[] centre = range.Contains("100") ? d.OffsetCenterValDiv10 : d.OffsetCenterVal;
                centre[0] = (ushort)start;
                TestForm.Get<ComboBox>(form, "cbUserCal").SelectedItem = range;
                // The null-conditional keeps null when no box appears, and Split compares only the
                // message's first sentence.
                Assert.Equal(message, Answer(() => TestForm.Call(form, button, form, EventArgs.Empty))?.Split('.')[0]);
                Assert.Equal(end, centre[0]);
                // label8 must show the range's centre value after the step, whether or not the
                // step was refused.
                Assert.Equal(end.ToString(), TestForm.Get<Label>(form, "label8").Text);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }
    }
}
