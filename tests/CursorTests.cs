/*
 * xUnit tests of mouse handling and coordinate conversion on frmDSO's screen. Mouse events reach
 * the private handlers through Mouse. X and Sample convert between sample indices and screen x
 * using the static Disp's scroll position and horizontal zoom. The tests drag cursor A and the
 * trigger level, click cursor A on the FFT screen while a real A key is held, and check that the
 * raw, screen and voltage conversions agree with each other.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class CursorTests
    {
        private static void Mouse(frmDSO form, string handler, int x, int y)
        {
            // Left button, one click, no wheel delta.
            TestForm.Call(form, handler, form, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Screen x of a sample, as the screen draws it.
        /// </summary>
        private static int X(int sample)
        {
            // Truncates to a whole pixel, so X followed by Sample can land on a different sample
            // when the zoom is not 1.
            return frmDSO.Disp.DataDSOArea.X + (int)((sample - frmDSO.Disp.ScrollPos) * frmDSO.Disp.HorzZoomFactor);
        }

        private static int Sample(int x)
        {
            return frmDSO.Disp.ScrollPos + (int)((x - frmDSO.Disp.DataDSOArea.X) / frmDSO.Disp.HorzZoomFactor);
        }

        [Fact]
        public void DraggingCursorAAndTheTriggerLevelMovesThemAndTheirControls()
        {
            frmDSO form = TestForm.Start();
            try
            {
                DSODataType d = form.HW.vars.DSOD[0];
                HScrollBar sbA = TestForm.Get<HScrollBar>(form, "sbTimeCurA");
                KnobControl.KnobControl knob = TestForm.Get<KnobControl.KnobControl>(form, "knobTriggerLevel");
                Rectangle r = frmDSO.Disp.DataDSOArea;
                Rectangle la = frmDSO.Disp.DataLAArea;
                int centre = r.Y + r.Height / 2;

                Mouse(form, "frmDSO_MouseMove", X(100), r.Y + 10);
                Assert.Equal(Cursors.SizeWE, form.Cursor);
                Mouse(form, "frmDSO_MouseDown", X(100), r.Y + 10);
                Assert.Equal(DSO.CURA, frmDSO.Disp.SelectedItem);
                Mouse(form, "frmDSO_MouseMove", X(400), r.Y + 10);
                // Compared with Sample(X(400)) rather than 400 because the pixel is truncated on
                // the way.
                Assert.Equal(Sample(X(400)), frmDSO.Disp.CurAPos);
                Assert.Equal(frmDSO.Disp.CurAPos, sbA.Value);
                // The drag keeps following the pointer while it is over the logic area below the
                // analog grid.
                Mouse(form, "frmDSO_MouseMove", X(600), la.Y + 10);
                Assert.Equal(Sample(X(600)), frmDSO.Disp.CurAPos);
                Assert.Equal(frmDSO.Disp.CurAPos, sbA.Value);
                Mouse(form, "frmDSO_MouseUp", X(600), la.Y + 10);
                // Releasing the button clears the selection to 0 and restores the arrow cursor.
                Assert.Equal(0, frmDSO.Disp.SelectedItem);
                Assert.Equal(Cursors.Arrow, form.Cursor);

                Mouse(form, "frmDSO_MouseMove", r.Right - 10, centre);
                Assert.Equal(Cursors.SizeNS, form.Cursor);
                Mouse(form, "frmDSO_MouseDown", r.Right - 10, centre);
                // Drags up by a quarter of the height, two of the eight divisions above the
                // centre. The assertion accepts either of two knob positions.
                Mouse(form, "frmDSO_MouseMove", r.Right - 10, centre - r.Height / 4);
                Mouse(form, "frmDSO_MouseUp", r.Right - 10, centre - r.Height / 4);
                Assert.InRange(knob.Value, 23, 24);
                Assert.Equal(d.TrigLevelList[knob.Value], d.TrigLevel[0]);
                Assert.True(d.HardwareNeedsConfiguringMSO);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Holding A and clicking on the FFT screen left of its plot puts cursor A at the start.
        /// </summary>
        [Fact]
        public void CursorAClickLeftOfTheFftPlotStaysInRange()
        {
            frmDSO form = TestForm.Start();
            try
            {
                TestForm.Get<ToolStripButton>(form, "btnFFT").PerformClick();
                Rectangle r = frmDSO.Disp.DataDSOArea;
                // Holds the real A key down through an external xdotool process, so the key is
                // down during the click.
                Process.Start("xdotool", "keydown a").WaitForExit();
                try
                {
                    // x is 5 pixels into the area, left of the FFT plot.
                    Mouse(form, "frmDSO_MouseDown", r.X + 5, r.Y + 10);
                }
                finally
                {
                    // Released in finally, so a failing click never leaves the key held for later
                    // tests.
                    Process.Start("xdotool", "keyup a").WaitForExit();
                }
                Assert.Equal(0, frmDSO.Disp.CurAPos);
                Assert.Equal(0, TestForm.Get<HScrollBar>(form, "sbTimeCurA").Value);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Raw cursor values 0..1023 span the 8 divisions, 128 a division, 512 at the centre; on a
        /// 512-pixel screen one pixel is two raw counts and 500 mV / 64 at 500 mV/div.
        /// </summary>
        [Fact]
        public void RawScreenAndVoltageConversionsAgree()
        {
            frmDSO form = TestForm.Start();
            try
            {
                int top = 40, h = 512;
                object Conv(string name, params object[] args) => TestForm.Call(form, name, args);

                // Raw 512 of 1024 counts lands halfway down the 512-pixel area. Raw 0 is the
                // bottom edge and 1023 the top.
                Assert.Equal(top + 256, Conv("CalcScreenPosFromRawCursorValue", top, h, 512.0));
                Assert.Equal(top + h, Conv("CalcScreenPosFromRawCursorValue", top, h, 0.0));
                Assert.Equal(top, Conv("CalcScreenPosFromRawCursorValue", top, h, 1023.0));
                // One division is 128 raw counts, so +500 mV at 500 mV/div is raw 640. At two
                // counts a pixel, raw 639 falls on the same line, and the same holds for 383 and
                // 384 below centre.
                Assert.Equal(Conv("CalcScreenPosFromVoltage", top, h, 500.0, 500.0, 0), Conv("CalcScreenPosFromRawCursorValue", top, h, 639.0));
                Assert.Equal(Conv("CalcScreenPosFromVoltage", top, h, -500.0, 500.0, 0), Conv("CalcScreenPosFromRawCursorValue", top, h, 383.0));
                Assert.Equal(640.0, Conv("CalcRawCursorValueFromVoltage", 500.0, (byte)0, 0));
                Assert.Equal(384.0, Conv("CalcRawCursorValueFromVoltage", -500.0, (byte)1, 0));
                // The top edge is four divisions above centre, which is 2000 mV at the 500 mV/div
                // this test expects for A1.
                Assert.Equal(2000.0, Conv("CalcVoltageFromScreenPos", top, h, top, (byte)0, 0));

                foreach (double raw in new[] { 0.0, 200.0, 512.0, 639.0, 1000.0 })
                {
                    int y = (int)Conv("CalcScreenPosFromRawCursorValue", top, h, raw);
                    // A round trip may be off by one pixel, which is two raw counts.
                    Assert.InRange((double)Conv("CalcRawCursorValueFromScreenPos", top, h, y, 0), raw - 2, raw + 2);
                }
                foreach (double mv in new[] { -1700.0, -500.0, 0.0, 333.0 })
                {
                    int y = (int)Conv("CalcScreenPosFromVoltage", top, h, mv, 500.0, 0);
                    // One pixel at 500 mV/div is 500 / 64, about 7.8 mV, hence the 8 mV tolerance.
                    Assert.InRange((double)Conv("CalcVoltageFromScreenPos", top, h, y, (byte)0, 0), mv - 8, mv + 8);
                }
                // Positions outside the area are clamped: below the bottom gives 0 and above the
                // top gives 1023.
                Assert.Equal(0.0, Conv("CalcRawCursorValueFromScreenPos", top, h, top + h + 20, 0));
                Assert.Equal(1023.0, Conv("CalcRawCursorValueFromScreenPos", top, h, top - 20, 0));
            }
            finally
            {
                TestForm.Stop(form);
            }
        }
    }
}
