/*
 * Computes and draws the FFT view of the oscilloscope form. CalcFFT runs FFTDlg.FFTR2Dif on each
 * displayed channel of the active unit and leaves each spectrum in that channel's FFTDataRe array.
 * DrawFFT later reads bins 1..512 of those arrays and plots them. The tool-strip handlers either
 * recompute through FFTSettingChanged, which also copies the vertical scale index into Disp for
 * DrawFFT, or only toggle a trace's visibility and repaint. Both channels pass the same FFTMemRe
 * array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        // 1-based FFT work arrays: 1024 samples need slots 1..1024 and the scaling reads 514.
        private double[][] FFTDataRe = { new double[1026], new double[1026] };
        private double[][] FFTDataIm = { new double[1026], new double[1026] };
        private double[] FFTMemRe = new double[1026];
        /// <summary>
        /// One value per channel, passed by ref so FFTR2Dif can update it from call to call.
        /// </summary>
        private double[] FFTDCComp = new double[2];

        /// <summary>
        /// Spectrum of each displayed channel of the active unit's capture, with the window and
        /// type chosen in the FFT tool strip.
        /// </summary>
        public void CalcFFT(int unit)
        {
            // The work arrays above are not indexed by unit, so spectra are computed only for the
            // active unit.
            if (unit != ActiveMSO)
            {
                return;
            }
            for (byte ch = 0; ch < 2; ch++)
            {
                if (HW.vars.DSOD[unit].Display[ch])
                {
                    FFTDlg.FFTR2Dif(HW.vars.DSOD[unit].AnalogData[ch], FFTDataRe[ch], FFTDataIm[ch], HW.vars.DSOD[unit].FFTAvgRe[ch], FFTMemRe, false, 512,
                        toolStripFFTWindow.SelectedIndex, 1024, HW.GetVbit(timer1, ch, unit) * HW.vars.DSOD[unit].ProbeAttn[ch], HW.vars.DSOD[unit].vDiv[ch],
                        ref FFTDCComp[ch], toolStripFFTType.SelectedIndex, HW.vars.sampleInterval, HW.vars.DSOD[unit].FFTAVGCaptureCount[ch], HW.vars.DSOD[unit].FFTAvgStat[ch]);
                }
            }
        }

        private void btnFFT_Click(object sender, EventArgs e)
        {
            SetDisplayMode(DispModes.DISP_FFT);
            // This runs after the mode change because FFTSettingChanged only recomputes when
            // DisplayMode is already DISP_FFT.
            FFTSettingChanged(sender, e);
        }

        private void FFTDispFFT_Click(object sender, EventArgs e)
        {
            FFTDispFFT.Checked = !FFTDispFFT.Checked;
            // DrawFFT reads Checked, so a repaint is enough and the spectrum is not recomputed.
            RefreshScreen();
        }

        private void FFTDispFFT2_Click(object sender, EventArgs e)
        {
            FFTDispFFT2.Checked = !FFTDispFFT2.Checked;
            RefreshScreen();
        }

        private void FFTResetOff_Click(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].FFTAvgResetCount[0] = 0;
            FFTResetOff.Checked = true;
        }

        private void FFTResetOff2_Click(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].FFTAvgResetCount[1] = 0;
            FFTResetOff2.Checked = true;
        }

        /// <summary>
        /// A new window, type or scale applies to the capture already shown.
        /// </summary>
        private void FFTSettingChanged(object sender, EventArgs e)
        {
            // Copied before the guard so that a scale change repaints at the new scale even when
            // nothing is recomputed.
            Disp.FFTVertZoomDex = cbFFTVertscale.SelectedIndex;
            // A tool-strip list with nothing chosen reports -1, and the guard keeps that from
            // being passed to FFTR2Dif as a window or a type.
            if (Disp.DisplayMode == (byte)DispModes.DISP_FFT && HW.vars.DSOD[ActiveMSO].DataValid && toolStripFFTType.SelectedIndex >= 0 && toolStripFFTWindow.SelectedIndex >= 0)
            {
                CalcFFT(ActiveMSO);
            }
            RefreshScreen();
        }

        /// <summary>
        /// The dB type (log) uses 10 or 20 dB/div with +20 dB at the top; the others are volts
        /// with 1 mV .. 1 V/div from the bottom. Bins 0..511 span the width right of
        /// MarginLeftFFT.
        /// </summary>
        private void DrawFFT(Graphics g)
        {
            Rectangle r = Disp.DataDSOArea;
            int x0 = r.X + Disp.MarginLeftFFT;
            int w = r.Width - Disp.MarginLeftFFT;
            bool dB = (toolStripFFTType.SelectedIndex == 1);
            double[] linScale = { 0.001, 0.01, 0.1, 1.0 };
            double perDiv = 10.0;
            double top = 20.0;
            Point[] pts = new Point[512];
            bool[] show = { FFTDispFFT.Checked, FFTDispFFT2.Checked };

            // Example with 8 divisions: dB at index 1 gives 20 dB/div, labelled +20 down to -140.
            // Any other dB index keeps 10 dB/div, labelled +20 down to -60.
            if (dB && Disp.FFTVertZoomDex == 1)
            {
                perDiv = 20.0;
            }
            else if (!dB)
            {
                // Indices 0..2 all map to 1 mV/div and index 5 gives 1 V/div. The top is perDiv
                // times the division count, so zero volts lies on the bottom line.
                perDiv = linScale[Math.Max(Disp.FFTVertZoomDex - 2, 0)];
                top = perDiv * Disp.NumDivisionsTall;
            }
            for (int i = 0; i <= Disp.NumDivisionsTall; i++)
            {
                double val = top - i * perDiv;
                string stg = FormatUnits(val, "V");
                if (dB)
                {
                    stg = val.ToString() + "dB";
                }
                // Each label is raised 7 pixels so that it sits across its grid line.
                g.DrawString(stg, Disp.FontText, Setup.BrushText, r.X, (int)(r.Y + i * Disp.DivHeight) - 7);
            }
            for (byte ch = 0; ch < 2; ch++)
            {
                if (!(HW.vars.DSOD[ActiveMSO].Display[ch] && show[ch] && HW.vars.DSOD[ActiveMSO].DataValid))
                {
                    continue;
                }
                for (int k = 0; k < 512; k++)
                {
                    // Bins are 1-based, so point k reads slot k+1. Example in dB: a value of -30
                    // with top 20 at 10 dB/div lies 5 divisions below r.Y. Values off the grid are
                    // clamped to its top or bottom edge.
                    double y = r.Y + (top - FFTDataRe[ch][k + 1]) / perDiv * Disp.DivHeight;
                    // Multiplying before the integer division spreads the 512 points evenly over
                    // the w pixels right of x0.
                    pts[k].X = x0 + k * w / 512;
                    pts[k].Y = (int)Math.Max(r.Top, Math.Min(r.Bottom, y));
                }
                if (ch == 0)
                {
                    g.DrawLines(Setup.PenCH1, pts);
                }
                else
                {
                    g.DrawLines(Setup.PenCH2, pts);
                }
            }
            // The label shows half the effective sample rate. sampleInterval is in nanoseconds and
            // RisFactor multiplies the rate, so 10 ns with a factor of 1 labels 0 .. 50 MHz, and 5
            // ns with a factor of 10 labels 0 .. 1 GHz.
            g.DrawString("0 .. " + FormatUnits(0.5e9 / HW.vars.sampleInterval * HW.vars.RisFactor, "Hz"), Disp.FontText, Setup.BrushText, x0 + 4, r.Bottom - 16);
        }
    }
}
