using System;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        // Set by CalOffsetBoth: channel 2 is calibrated once channel 1 is done.
        private bool CalOffsetCH2Next;

        private void bReadEprom_Click(object sender, EventArgs e)
        {
            HW.ReadEprom(HW.vars.serialPort1[0], timer1, 0);
            tbCalVbit_CH1.Text = HW.vars.DSOD[0].vbit[0].ToString();
            tbCalVbit10_CH1.Text = HW.vars.DSOD[0].vbitDiv10[0].ToString();
            tbCalVbit_CH2.Text = HW.vars.DSOD[0].vbit[1].ToString();
            tbCalVbit10_CH2.Text = HW.vars.DSOD[0].vbitDiv10[1].ToString();
            tbCalOffset_CH1.Text = "OVB=" + HW.vars.DSOD[0].OffsetVBit[0] + " OC=" + HW.vars.DSOD[0].OffsetCenterVal[0];
            tbCalOffset10_CH1.Text = "OVB=" + HW.vars.DSOD[0].OffsetVBitDiv10[0] + " OC=" + HW.vars.DSOD[0].OffsetCenterValDiv10[0];
            tbCalOffset_CH2.Text = "OVB=" + HW.vars.DSOD[0].OffsetVBit[1] + " OC=" + HW.vars.DSOD[0].OffsetCenterVal[1];
            tbCalOffset10_CH2.Text = "OVB=" + HW.vars.DSOD[0].OffsetVBitDiv10[1] + " OC=" + HW.vars.DSOD[0].OffsetCenterValDiv10[1];
        }

        private void btnCalibrate_Click(object sender, EventArgs e)
        {
            StartOffsetCal(DLPlatform.CH1);
        }

        private void btnCalibrate_CH2_Click(object sender, EventArgs e)
        {
            StartOffsetCal(DLPlatform.CH2);
        }

        private void CalOffsetBoth_Click(object sender, EventArgs e)
        {
            StartOffsetCal(DLPlatform.CH1);
            CalOffsetCH2Next = true;
        }

        /// <summary>
        /// Starts the offset calibration stages of a channel; the tick then runs one CalBody step
        /// per capture, in auto mode.
        /// </summary>
        private void StartOffsetCal(byte chan)
        {
            // CalBody walks each stage from its stored code but judges the first step by a capture
            // taken at the code in use, so all three stages start from that code.
            HW.vars.DSOD[ActiveMSO].CalOffsetDacTop[chan] = HW.vars.DSOD[ActiveMSO].CalOffsetDacCenter[chan] = HW.vars.DSOD[ActiveMSO].CalOffsetDacBottom[chan] = HW.vars.DSOD[ActiveMSO].OffsetDacVal[chan];
            tabVertical.SelectTab(chan);
            HW.vars.DSOD[ActiveMSO].ActiveCh = chan;
            HW.vars.DSOD[ActiveMSO].CalStage = 1;
            HW.CalVdivBody(timer1, 2000, 10, chan, ActiveMSO);
            btnAuto.PerformClick();
            if (HW.vars.GoStat != 1)
            {
                GoCap.PerformClick();
            }
        }

        /// <summary>
        /// Called after each calibration step: a finished channel 1 run started by
        /// CalOffsetBoth goes on with channel 2.
        /// </summary>
        private void CalOffsetNext()
        {
            if (!HW.vars.DSOD[ActiveMSO].CalibrateDSOOffset && !HW.vars.DSOD[ActiveMSO].CalibrateDSOOffsetDiv10)
            {
                // Once done, the next capture sets the offset DACs from the new values again.
                HW.vars.DSOD[ActiveMSO].HardwareNeedsConfiguringMSO = true;
                if (CalOffsetCH2Next)
                {
                    CalOffsetCH2Next = false;
                    StartOffsetCal(DLPlatform.CH2);
                }
            }
        }

        private void btnCalibrateStop_Click(object sender, EventArgs e)
        {
            CalOffsetCH2Next = false;
            for (int i = 0; i < HW.vars.TotalMSO; i++)
            {
                HW.vars.DSOD[i].CalibrateDSOOffset = HW.vars.DSOD[i].CalibrateDSOOffsetDiv10 = false;
                HW.vars.DSOD[i].CalStage = 0;
                HW.vars.DSOD[i].HardwareNeedsConfiguringMSO = true;
            }
            if (HW.vars.GoStat == 1)
            {
                GoCap.PerformClick();
            }
        }

        private void btnCalVbit_Click(object sender, EventArgs e)
        {
            tbCalVbit_CH1.Text = (HW.vars.DSOD[ActiveMSO].vbit[0] = HW.CalVBit(0, ActiveMSO)).ToString();
        }

        private void btnCalVbit10_Click(object sender, EventArgs e)
        {
            tbCalVbit10_CH1.Text = (HW.vars.DSOD[ActiveMSO].vbitDiv10[0] = HW.CalVBit(0, ActiveMSO)).ToString();
        }

        private void btnCalVbit_CH2_Click(object sender, EventArgs e)
        {
            tbCalVbit_CH2.Text = (HW.vars.DSOD[ActiveMSO].vbit[1] = HW.CalVBit(1, ActiveMSO)).ToString();
        }

        private void btnCalVbit10_CH2_Click(object sender, EventArgs e)
        {
            tbCalVbit10_CH2.Text = (HW.vars.DSOD[ActiveMSO].vbitDiv10[1] = HW.CalVBit(1, ActiveMSO)).ToString();
        }
    }
}
