/*
 * Turns knob, menu and button changes into settings on the active unit, HW.vars.DSOD[ActiveMSO];
 * the sample rate and capture mode sit directly in HW.vars. Menu check marks are kept in step with
 * the chosen value, and most changes end in MarkHardwareChanged, which flags every unit and
 * invalidates the shown capture. Dependent settings are refreshed in order: a V/div change
 * rebuilds the offset knob and snaps the offset before the trigger level knob is rebuilt. Trigger
 * slope and level are stored per trigger channel, so switching the source brings back that
 * channel's stored values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        /// <summary>
        /// A changed setting reaches every unit with its next configure, and the shown capture no
        /// longer matches it.
        /// </summary>
        private void MarkHardwareChanged()
        {
            for (int i = 0; i < HW.vars.TotalMSO; i++)
            {
                HW.vars.DSOD[i].HardwareNeedsConfiguringMSO = true;
                // Clearing DataValid hides the traces until a capture taken with the new settings
                // arrives, and FileSaveBody then leaves out the sample data.
                HW.vars.DSOD[i].DataValid = false;
            }
            RefreshScreen();
        }

        /// <summary>
        /// Up to 200 MSa/s the interval is 1e9 / rate ns; faster rates keep the 5 ns interval and
        /// interleave RisFactor = rate / 200 MSa/s captures.
        /// </summary>
        private void knobRate_ValueChanged(object sender, EventArgs e)
        {
            // RateList is indexed by knob position, one entry per sample rate.
            double rate = Disp.RateList[knobRate.Value];
            // For example, 1 GSa/s gives a 5 ns interval with RisFactor 5, and 500 MSa/s truncates
            // to RisFactor 2.
            if (rate > 200000000)
            {
                HW.vars.sampleInterval = 5;
                HW.vars.RisFactor = (int)(rate / 200000000);
            }
            else
            {
                // Integer truncation: for example, 50 MSa/s gives 20 ns and 3 MSa/s gives 333 ns.
                HW.vars.sampleInterval = (int)(1e9 / rate);
                HW.vars.RisFactor = 1;
            }
            MarkHardwareChanged();
        }

        public void SetupKnobRate()
        {
            knobRate.ShowLargeScale = false;
            knobRate.ShowSmallScale = true;
            // Knob positions run 0..NumSampleRates-1, matching the RateList and TimeDivList
            // indexes.
            knobRate.Maximum = HW.vars.NumSampleRates - 1;
            for (int i = 0; i < HW.vars.NumSampleRates; i++)
            {
                // 'T' labels each step with its time per division (TimeDivList in ns), and any
                // other value labels it with the sample rate. For example, 1000 ns gives 1e-6 s,
                // which reads "1us/div".
                if (Disp.TimeOrSamples == 'T')
                {
                    knobRate.ItemStgList[i] = FormatUnits(Disp.TimeDivList[i] / 1e9, "s") + "/div";
                }
                else
                {
                    knobRate.ItemStgList[i] = FormatUnits(Disp.RateList[i], "Sa/s");
                }
            }
        }

        private void knobVDiv_ValueChanged(object sender, EventArgs e)
        {
            VDivChanged(DLPlatform.CH1, knobVDiv.Value);
        }

        private void knobVDiv2_ValueChanged(object sender, EventArgs e)
        {
            VDivChanged(DLPlatform.CH2, knobVDiv2.Value);
        }

        private void VDivChanged(byte ch, int v)
        {
            // The knob index picks from the active unit's V/div list for this channel. The offset
            // list follows the V/div, so it is rebuilt and the current offset snapped onto it
            // before the trigger level knob is rebuilt.
            HW.vars.DSOD[ActiveMSO].vDiv[ch] = HW.vars.DSOD[ActiveMSO].VDivList[ch][v];
            SetupKnobOffset(ch);
            HW.vars.DSOD[ActiveMSO].OffsetDbl[ch] = FindNearestOffset(HW.vars.DSOD[ActiveMSO].OffsetDbl[ch], ch);
            SetupknobTriggerLevel();
            MarkHardwareChanged();
        }

        private void knobOffset_ValueChanged(object sender, EventArgs e)
        {
            // The knob index selects from channel 1's offset list.
            HW.vars.DSOD[ActiveMSO].OffsetDbl[DLPlatform.CH1] = HW.vars.DSOD[ActiveMSO].OffsetList[DLPlatform.CH1][knobOffset.Value];
            MarkHardwareChanged();
        }

        private void knobOffset2_ValueChanged(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].OffsetDbl[DLPlatform.CH2] = HW.vars.DSOD[ActiveMSO].OffsetList[DLPlatform.CH2][knobOffset2.Value];
            MarkHardwareChanged();
        }

        private void knobTriggerLevel_ValueChanged(object sender, EventArgs e)
        {
            // The level is stored under the current trigger channel, including TrigChan 2, so each
            // source keeps its own level.
            HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan] = HW.vars.DSOD[ActiveMSO].TrigLevelList[knobTriggerLevel.Value];
            MarkHardwareChanged();
        }

        private void DisplayBtns()
        {
            // Exactly one mode button is checked for these three modes; any other mode leaves all
            // three unchecked.
            btnTimingMSO.Checked = (Disp.DisplayMode == (byte)DispModes.DISP_MSO_TIMING);
            btnTimingLA.Checked = (Disp.DisplayMode == (byte)DispModes.DISP_LA_TIMING);
            btnFFT.Checked = (Disp.DisplayMode == (byte)DispModes.DISP_FFT);
        }

        private void toolStripProb1x_Click(object sender, EventArgs e)
        {
            SetProbe(1);
        }

        private void toolStripProb10x_Click(object sender, EventArgs e)
        {
            SetProbe(10);
        }

        /// <summary>
        /// The probe factor of the selected channel scales its V/div list; the knob moves to the
        /// step nearest the V/div in use.
        /// </summary>
        private void SetProbe(double attn)
        {
            // The probe applies to ActiveCh, the selected channel, not to a fixed channel.
            byte ch = HW.vars.DSOD[ActiveMSO].ActiveCh;
            HW.vars.DSOD[ActiveMSO].ProbeAttn[ch] = attn;
            // A factor other than 1 or 10, such as one read from a file, leaves both menu items
            // unchecked.
            toolStripProb1x.Checked = (attn == 1);
            toolStripProb10x.Checked = (attn == 10);
            // The V/div list is rebuilt for the new factor first, and the current V/div is then
            // snapped to its nearest step.
            SetupKnobVDiv();
            HW.vars.DSOD[ActiveMSO].vDiv[ch] = FindNearestVDiv(HW.vars.DSOD[ActiveMSO].vDiv[ch], ch);
        }

        private void toolStripCoupleAC_Click(object sender, EventArgs e)
        {
            SetCoupling(DLPlatform.CH1, 0x80);
        }

        private void toolStripCoupleDC_Click(object sender, EventArgs e)
        {
            SetCoupling(DLPlatform.CH1, 0);
        }

        private void toolStripCoupleDC2_Click(object sender, EventArgs e)
        {
            SetCoupling(DLPlatform.CH2, 0);
        }

        /// <summary>
        /// 0x80 is AC coupling, the bit ConfigureHardwareMSO puts into the control base.
        /// </summary>
        private void SetCoupling(byte ch, byte mode)
        {
            HW.vars.DSOD[ActiveMSO].ACDCMode[ch] = mode;
            if (ch == DLPlatform.CH1)
            {
                // Any nonzero mode counts as AC for the menu checks.
                toolStripCoupleAC.Checked = (mode != 0);
                toolStripCoupleDC.Checked = (mode == 0);
            }
            else
            {
                toolStripCoupleDC2.Checked = (mode == 0);
            }
            MarkHardwareChanged();
        }

        private void TrigEdgeRising_Click(object sender, EventArgs e)
        {
            SetTrigSlope(0);
        }

        private void TrigEdgeFalling_Click(object sender, EventArgs e)
        {
            SetTrigSlope(1);
        }

        /// <summary>
        /// Slope 0 is the rising voltage edge, 1 the falling one.
        /// </summary>
        private void SetTrigSlope(byte slope)
        {
            // SetTrigChan calls this with the new channel's stored slope, which restores it and
            // refreshes the edge menu.
            HW.vars.DSOD[ActiveMSO].TrigSlope[HW.vars.DSOD[ActiveMSO].TrigChan] = slope;
            TrigEdgeRising.Checked = (slope == 0);
            TrigEdgeFalling.Checked = (slope == 1);
            MarkHardwareChanged();
        }

        private void TrigSourceDSO_Click(object sender, EventArgs e)
        {
            SetTrigChan(DLPlatform.CH1);
        }

        private void TrigSourceDSO2_Click(object sender, EventArgs e)
        {
            SetTrigChan(DLPlatform.CH2);
        }

        private void TrigSourceLA_Click(object sender, EventArgs e)
        {
            // A pending edit in the trigger word box is applied before the source switches to the
            // logic trigger, channel 2.
            tbTrigWord_Leave(sender, e);
            SetTrigChan(2);
        }

        private void SetTrigChan(int chan)
        {
            HW.vars.DSOD[ActiveMSO].TrigChan = chan;
            TrigSourceDSO.Checked = (chan == DLPlatform.CH1);
            TrigSourceDSO2.Checked = (chan == DLPlatform.CH2);
            TrigSourceLA.Checked = (chan == 2);
            SetupknobTriggerLevel();
            // Reapplying the stored slope ends in MarkHardwareChanged, so a source change also
            // reaches the hardware.
            SetTrigSlope(HW.vars.DSOD[ActiveMSO].TrigSlope[chan]);
        }

        private void TrigModeEdge_Click(object sender, EventArgs e)
        {
            SetTrigMode(0);
        }

        private void TrigModePulseGT_Click(object sender, EventArgs e)
        {
            SetTrigMode(1);
        }

        private void TrigModePulseLT_Click(object sender, EventArgs e)
        {
            SetTrigMode(2);
        }

        /// <summary>
        /// Mode 0 is the edge trigger; 1 and 2 trigger on a pulse wider or narrower than
        /// TrigWidth (ns, typed in tbTrigWidth).
        /// </summary>
        private void SetTrigMode(int mode)
        {
            // Any pending width edit is applied first, so the new mode uses the typed width.
            tbTrigWidth_Leave(this, EventArgs.Empty);
            HW.vars.DSOD[ActiveMSO].TrigModeDSO = mode;
            TrigModeEdge.Checked = (mode == 0);
            TrigModePulseGT.Checked = (mode == 1);
            TrigModePulseLT.Checked = (mode == 2);
            MarkHardwareChanged();
        }

        private void tbTrigWidth_Leave(object sender, EventArgs e)
        {
            int width;
            // Only a positive integer is taken; anything else keeps the old width. The box is
            // rewritten from the stored value either way, so typing "abc" brings back the previous
            // number.
            if (int.TryParse(tbTrigWidth.Text, out width) && width > 0)
            {
                HW.vars.DSOD[ActiveMSO].TrigWidth = width;
                MarkHardwareChanged();
            }
            tbTrigWidth.Text = HW.vars.DSOD[ActiveMSO].TrigWidth.ToString();
        }

        private void btnAuto_Click(object sender, EventArgs e)
        {
            SetCaptureMode(1);
        }

        private void btnNormal_Click(object sender, EventArgs e)
        {
            SetCaptureMode(0);
        }

        /// <summary>
        /// 1 is auto (a capture even without a trigger), 0 normal (only triggered captures).
        /// </summary>
        private void SetCaptureMode(int mode)
        {
            HW.vars.CaptureMode = mode;
            // Both buttons are reset first, so a mode other than 0 or 1 leaves neither
            // highlighted.
            btnAuto.BackColor = SystemColors.Control;
            btnNormal.BackColor = SystemColors.Control;
            if (mode == 1)
            {
                btnAuto.BackColor = Color.LightGreen;
            }
            else if (mode == 0)
            {
                btnNormal.BackColor = Color.LightGreen;
            }
            MarkHardwareChanged();
        }
    }
}
