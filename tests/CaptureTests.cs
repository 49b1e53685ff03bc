/*
 * xUnit tests of frmDSO's capture loop and screen layout in demo mode. Each test starts a form
 * through TestForm and drives it by clicking buttons, calling private handlers and ticking the
 * capture timer by hand. It stops the form in finally. PaintedPixels renders a frame into a bitmap
 * so a test can check that traces were drawn.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// Counts the pixels of one colour that the paint handler draws into a bitmap the size of
        /// the form.
        /// </summary>
        private static int PaintedPixels(frmDSO form, Color c)
        {
            using (Bitmap bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The clip rectangle covers the whole bitmap, so the handler paints the full
                // frame.
                TestForm.Call(form, "frmDSO_Paint", form, new PaintEventArgs(g, new Rectangle(Point.Empty, bmp.Size)));
                int n = 0;
                for (int x = 0; x < bmp.Width; x++)
                {
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        // Only exact ARGB matches are counted, so edge pixels blended with other
                        // colours do not count.
                        n += bmp.GetPixel(x, y).ToArgb() == c.ToArgb() ? 1 : 0;
                    }
                }
                return n;
            }
        }

        [Fact]
        public void GoCapturesDemoDataOnEveryTickUntilStop()
        {
            frmDSO form = TestForm.Start();
            try
            {
                form.GoCap.PerformClick();
                Assert.Equal("Stop", form.GoCap.Text);
                TestForm.Tick(form);
                // The count after the first tick is the baseline, and the next two ticks must
                // raise it.
                int first = form.HW.vars.DSOD[0].TriggerCnt;
                TestForm.Tick(form);
                TestForm.Tick(form);
                Assert.True(form.HW.vars.DSOD[0].DataValid);
                Assert.True(form.HW.vars.DSOD[0].TriggerCnt > first);
                // More than 100 yellow pixels shows that a trace reached the screen.
                Assert.True(PaintedPixels(form, Color.Yellow) > 100);

                // A2 as the trigger source and a new rate while capturing: the demo data follow
                // and the capture timer keeps running.
                TestForm.Get<ToolStripMenuItem>(form, "TrigSourceDSO2").PerformClick();
                // '+' steps the rate knob up one position while the capture runs.
                TestForm.Call(form, "frmDSO_KeyPress", form, new KeyPressEventArgs('+'));
                TestForm.Tick(form);
                Assert.True(form.HW.vars.DSOD[0].DataValid);
                Assert.True(frmDSO.timer1.Enabled);

                form.GoCap.PerformClick();
                int stopped = form.HW.vars.DSOD[0].TriggerCnt;
                // Pumps messages for about 300 ms, so any timer tick still pending would run and
                // would change TriggerCnt.
                for (int i = 0; i < 20; i++)
                {
                    Thread.Sleep(15);
                    Application.DoEvents();
                }
                Assert.Equal(0, form.HW.vars.GoStat);
                Assert.Equal(stopped, form.HW.vars.DSOD[0].TriggerCnt);
                Assert.Equal("Go", form.GoCap.Text);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// LA mode gives the whole screen to the logic traces, MSO mode puts them below the
        /// analog grid, DSO mode has none.
        /// </summary>
        [Theory]
        [InlineData(frmDSO.DispModes.DISP_LA_TIMING)]
        [InlineData(frmDSO.DispModes.DISP_MSO_TIMING)]
        [InlineData(frmDSO.DispModes.DISP_DSO_TIMING)]
        public void DataAreaSplitsBetweenAnalogAndLogicByDisplayMode(frmDSO.DispModes mode)
        {
            frmDSO form = TestForm.Start();
            try
            {
                TestForm.Call(form, "SetDisplayMode", mode);
                Rectangle all = frmDSO.Disp.DataArea;
                Rectangle dso = frmDSO.Disp.DataDSOArea;
                Rectangle la = frmDSO.Disp.DataLAArea;
                // Expected logic area height: all of DataArea in LA mode, eight trace heights in
                // MSO mode, none in DSO mode.
                int laHeight = mode == frmDSO.DispModes.DISP_LA_TIMING ? all.Height : mode == frmDSO.DispModes.DISP_MSO_TIMING ? 8 * frmDSO.Disp.vertLATraceHeight : 0;
                Assert.Equal(laHeight, la.Height);
                Assert.Equal(all.Bottom, la.Bottom);
                Assert.True(mode == frmDSO.DispModes.DISP_LA_TIMING ? dso.Height == 0 : dso.Bottom <= la.Top && dso.Height > 100);
                // The grid is 8 divisions of the analog area tall and 10 divisions of the whole
                // data area wide.
                Assert.Equal(dso.Height / 8.0, frmDSO.Disp.DivHeight);
                Assert.Equal(all.Width / 10.0, frmDSO.Disp.DivWidth);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        [Fact]
        public void ExitAfterCaptureClosesTheWindowAfterTheFirstCapture()
        {
            frmDSO form = TestForm.Start();
            try
            {
                frmDSO.Disp.ExitAfterCapture = true;
                form.GoCap.PerformClick();
                TestForm.Tick(form);
                Assert.True(form.IsDisposed || !form.Visible);
                Assert.Equal(0, form.HW.vars.GoStat);
                // The one-shot flag has been cleared after use.
                Assert.False(frmDSO.Disp.ExitAfterCapture);
            }
            finally
            {
                // Disp is static, so the flag is also reset here in case an assert fails first;
                // otherwise it would carry over into later tests.
                frmDSO.Disp.ExitAfterCapture = false;
                TestForm.Stop(form);
            }
        }
    }
}
