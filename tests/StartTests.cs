/*
 * Opens the main window with no unit attached and checks its starting state: demo mode with one
 * unit, 500 per division on both analog channels, the window title's ending and the Go button's
 * label.
 */
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsInDemoModeWithOneUnitAt500mVPerDivision()
        {
            frmDSO form = TestForm.Start();
            try
            {
                hwvarType vars = form.HW.vars;
                Assert.Equal(1, vars.TotalMSO);
                Assert.Equal(vars.HARDWARE_DEMO_MODE, vars.DSOD[0].HardwareStatus);
                Assert.Equal(500.0, vars.DSOD[0].vDiv[0]);
                Assert.Equal(500.0, vars.DSOD[0].vDiv[1]);
                Assert.EndsWith("Mixed Signal Oscilloscope", form.Text);
                Assert.Equal("Go", form.GoCap.Text);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }
    }
}
