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
            DSODataType d = HW.vars.DSOD[0];
            HW.ReadEprom(HW.vars.serialPort1[0], timer1, 0);
            tbCalVbit_CH1.Text = d.vbit[0].ToString();
            tbCalVbit10_CH1.Text = d.vbitDiv10[0].ToString();
            tbCalVbit_CH2.Text = d.vbit[1].ToString();
            tbCalVbit10_CH2.Text = d.vbitDiv10[1].ToString();
            tbCalOffset_CH1.Text = "OVB=" + d.OffsetVBit[0] + " OC=" + d.OffsetCenterVal[0];
            tbCalOffset10_CH1.Text = "OVB=" + d.OffsetVBitDiv10[0] + " OC=" + d.OffsetCenterValDiv10[0];
            tbCalOffset_CH2.Text = "OVB=" + d.OffsetVBit[1] + " OC=" + d.OffsetCenterVal[1];
            tbCalOffset10_CH2.Text = "OVB=" + d.OffsetVBitDiv10[1] + " OC=" + d.OffsetCenterValDiv10[1];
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
            DSODataType d = HW.vars.DSOD[ActiveMSO];
            // CalBody walks each stage from its stored code but judges the first step by a capture
            // taken at the code in use, so all three stages start from that code.
            d.CalOffsetDacTop[chan] = d.CalOffsetDacCenter[chan] = d.CalOffsetDacBottom[chan] = d.OffsetDacVal[chan];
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
            DSODataType d = HW.vars.DSOD[ActiveMSO];
            // Once done, the next capture sets the offset DACs from the new values again.
            d.HardwareNeedsConfiguringMSO |= !d.CalibrateDSOOffset && !d.CalibrateDSOOffsetDiv10;
            if (CalOffsetCH2Next && !d.CalibrateDSOOffset && !d.CalibrateDSOOffsetDiv10)
            {
                CalOffsetCH2Next = false;
                StartOffsetCal(DLPlatform.CH2);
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
