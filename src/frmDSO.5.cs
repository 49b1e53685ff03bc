/*
 * Paints the scope screen from the active unit's data and the Disp layout. The background and grid
 * come first; FFT mode then shows only the spectrum, and the other modes add the analog traces,
 * the logic traces, the trigger and cursor marks and a text readout. Sample positions map to x
 * through ScrollPos and HorzZoomFactor, and voltages and raw cursor values map to y through the
 * shared converters. The point buffers are reused on every paint and copied to exact-length arrays
 * before drawing. The readout turns cursor positions into times and volts and formats them with SI
 * prefixes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        /// <summary>
        /// Draws the screen: grid, analog traces, logic traces, trigger marks, cursors and the
        /// readouts, or the spectrum in FFT mode.
        /// </summary>
        private void frmDSO_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Only DataArea is cleared; the margins keep the form's own background.
            g.FillRectangle(new SolidBrush(Setup.BackgroundColor), Disp.DataArea);
            DrawGrid(g);
            // FFT mode shows only the grid and the spectrum, with no traces, marks or readouts.
            if (Disp.DisplayMode == (byte)DispModes.DISP_FFT)
            {
                DrawFFT(g);
                return;
            }
            // Analog traces are drawn in every mode except LA timing, and only for a displayed
            // channel with a valid capture. MarkHardwareChanged clears DataValid, so after a
            // setting change the traces disappear until the next capture.
            if (Disp.DisplayMode != (byte)DispModes.DISP_LA_TIMING)
            {
                for (byte ch = 0; ch < 2; ch++)
                {
                    if (HW.vars.DSOD[ActiveMSO].Display[ch] && HW.vars.DSOD[ActiveMSO].DataValid)
                    {
                        DrawAnalogTrace(g, ch);
                    }
                }
            }
            if (Disp.DisplayMode == (byte)DispModes.DISP_LA_TIMING || Disp.DisplayMode == (byte)DispModes.DISP_MSO_TIMING)
            {
                DrawLogicTraces(g);
            }
            DrawMarks(g);
            DrawReadouts(g);
        }

        private int ScreenXFromSample(double sample)
        {
            // For example, DataArea.X 50, ScrollPos 100 and zoom 0.8 put sample 150 at 50 + 40 =
            // 90.
            return (int)(Disp.DataArea.X + (sample - Disp.ScrollPos) * Disp.HorzZoomFactor);
        }

        /// <summary>
        /// Number of samples that fit the window from ScrollPos on, capped to the point buffers.
        /// </summary>
        private int VisibleSamples(int cap)
        {
            // Width over zoom, plus one so that a partial sample reaches the right edge; Math.Max
            // keeps a zero zoom from dividing by zero. The result is capped by what is left of the
            // 1024-sample record after ScrollPos and by the buffer size. For example, width 800,
            // zoom 0.8, ScrollPos 100 and cap 1024 give min(1001, 924, 1024) = 924.
            int n = (int)(Disp.DataArea.Width / Math.Max(Disp.HorzZoomFactor, 0.001)) + 1;
            return Math.Min(Math.Min(n, 1024 - Disp.ScrollPos), cap);
        }

        private void DrawGrid(Graphics g)
        {
            Rectangle r = Disp.DataDSOArea;
            int i;
            // Eleven lines bound 10 divisions across the whole DataArea, so they cross the logic
            // area too.
            for (i = 0; i <= 10; i++)
            {
                int x = (int)(Disp.DataArea.X + i * Disp.DivWidth);
                g.DrawLine(Setup.PenGrid, x, Disp.DataArea.Top, x, Disp.DataArea.Bottom);
            }
            // Horizontal lines are drawn only where the analog area has height, so LA mode has
            // none.
            if (r.Height > 0)
            {
                for (i = 0; i <= Disp.NumDivisionsTall; i++)
                {
                    int y = (int)(r.Y + i * Disp.DivHeight);
                    g.DrawLine(Setup.PenGrid, r.Left, y, r.Right, y);
                }
            }
        }

        private void DrawAnalogTrace(Graphics g, byte ch)
        {
            Rectangle r = Disp.DataDSOArea;
            int n = VisibleSamples(pointsA.Length);
            // DrawLines needs at least two points, so fewer visible samples draw nothing.
            if (n < 2)
            {
                return;
            }
            for (int i = 0; i < n; i++)
            {
                int y = CalcScreenPosFromVoltage(r.Top, r.Height, HW.vars.DSOD[ActiveMSO].AnalogVoltageData[ch][Disp.ScrollPos + i], HW.vars.DSOD[ActiveMSO].vDiv[ch], ActiveMSO);
                pointsA[i].X = ScreenXFromSample(Disp.ScrollPos + i);
                // Clamped to the analog area, so off-scale samples run along its top or bottom
                // edge instead of over the logic traces.
                pointsA[i].Y = Math.Max(r.Top, Math.Min(r.Bottom, y));
            }
            // pointsA can be longer than n and still holds points from earlier paints; the
            // exact-length copy keeps those out of the line.
            Point[] pts = new Point[n];
            Array.Copy(pointsA, pts, n);
            if (ch == 0)
            {
                g.DrawLines(Setup.PenCH1, pts);
            }
            else
            {
                g.DrawLines(Setup.PenCH2, pts);
            }
        }

        /// <summary>
        /// Each logic channel is a step trace of vertLATraceHeight pixels, channel 0 on top,
        /// moved by the LA scrollbar.
        /// </summary>
        private void DrawLogicTraces(Graphics g)
        {
            // Point buffers per logic channel, with two points per sample for the step shape; that
            // is why the cap is Length/2.
            Point[][] traces = { pointsLog0, pointsLog1, pointsLog2, pointsLog3, pointsLog4, pointsLog5, pointsLog6, pointsLog7 };
            Rectangle r = Disp.DataLAArea;
            int n = VisibleSamples(pointsLog0.Length / 2);
            int h = Disp.vertLATraceHeight;
            if (n < 2 || !HW.vars.DSOD[ActiveMSO].DataValid)
            {
                return;
            }
            // The clip starts at x 0 so the D0..D7 labels left of DataArea stay visible, while
            // traces moved by VertScrollPosLA cannot spill into the analog area.
            g.SetClip(Rectangle.FromLTRB(0, r.Top, r.Right, r.Bottom));
            for (int ch = 0; ch < 8; ch++)
            {
                // yLow is the channel's low level, 3 pixels above the bottom of its slot. For
                // example, with h 40, channel 2 and no scroll, it is r.Top + 120 - 3 = r.Top +
                // 117.
                int yLow = r.Top + (ch + 1) * h - 3 - Disp.VertScrollPosLA;
                Point[] pts = traces[ch];
                for (int i = 0; i < n; i++)
                {
                    // Bit ch of the sample picks low or high; high is h - 6 pixels up, for example
                    // 34 for h 40.
                    int y = yLow - (((HW.vars.DSOD[ActiveMSO].LogicData[Disp.ScrollPos + i] >> ch) & 1) * (h - 6));
                    // Each sample becomes a flat run from its own x to the next sample's x, so the
                    // segments that join the runs form the vertical edges.
                    pts[2 * i].X = ScreenXFromSample(Disp.ScrollPos + i);
                    pts[2 * i].Y = y;
                    pts[2 * i + 1].X = ScreenXFromSample(Disp.ScrollPos + i + 1);
                    pts[2 * i + 1].Y = y;
                }
                Point[] line = new Point[2 * n];
                Array.Copy(pts, line, 2 * n);
                g.DrawLines(Setup.PenLA, line);
                // The label sits left of DataArea, near the top of the channel's slot.
                g.DrawString("D" + ch.ToString(), Disp.FontLAChanName, Setup.BrushLA, Disp.MarginLeft - 30, yLow - h + 4);
            }
            // The marks drawn afterwards are not clipped.
            g.ResetClip();
        }

        private void DrawMarks(Graphics g)
        {
            Rectangle r = Disp.DataDSOArea;
            Rectangle a = Disp.DataArea;

            // The trigger time mark spans the whole data area, analog and logic.
            pointsCurTTime[0] = new Point(ScreenXFromSample(HW.vars.TrigPosition), a.Top);
            pointsCurTTime[1] = new Point(pointsCurTTime[0].X, a.Bottom);
            g.DrawLines(Setup.PenTrig, pointsCurTTime);
            g.DrawString("T", Disp.FontText, Brushes.Red, pointsCurTTime[0].X + 2, a.Top);

            // A trigger level tick is drawn only for an analog trigger source (TrigChan 2 is the
            // logic trigger) and only while the analog area is visible.
            if ((HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH1 || HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2) && r.Height > 0)
            {
                // The level is placed at TrigLevel plus the channel's offset, as a 20-pixel tick
                // at the right edge.
                int y = CalcScreenPosFromVoltage(r.Top, r.Height, HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan] + HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].TrigChan], HW.vars.DSOD[ActiveMSO].vDiv[HW.vars.DSOD[ActiveMSO].TrigChan], ActiveMSO);
                pointsTrigVolts[0] = new Point(r.Right - 20, y);
                pointsTrigVolts[1] = new Point(r.Right, y);
                g.DrawLines(Setup.PenTrig, pointsTrigVolts);
            }

            if (Disp.DispCurATime)
            {
                pointsCurATime[0] = new Point(ScreenXFromSample(Disp.CurAPos), a.Top);
                pointsCurATime[1] = new Point(pointsCurATime[0].X, a.Bottom);
                g.DrawLines(Setup.PenCurA, pointsCurATime);
            }
            if (Disp.DispCurBTime)
            {
                pointsCurBTime[0] = new Point(ScreenXFromSample(Disp.CurBPos), a.Top);
                pointsCurBTime[1] = new Point(pointsCurBTime[0].X, a.Bottom);
                g.DrawLines(Setup.PenCurB, pointsCurBTime);
            }
            // Volt cursors need a visible analog area, so LA mode hides them.
            if (r.Height > 0)
            {
                if (Disp.DispCurAVolt)
                {
                    int y = CalcScreenPosFromRawCursorValue(r.Top, r.Height, Disp.CurAVoltsPosDbl);
                    pointsCurAVolts[0] = new Point(r.Left, y);
                    pointsCurAVolts[1] = new Point(r.Right, y);
                    g.DrawLines(Setup.PenCurA, pointsCurAVolts);
                }
                if (Disp.DispCurBVolt)
                {
                    int y = CalcScreenPosFromRawCursorValue(r.Top, r.Height, Disp.CurBVoltsPosDbl);
                    pointsCurBVolts[0] = new Point(r.Left, y);
                    pointsCurBVolts[1] = new Point(r.Right, y);
                    g.DrawLines(Setup.PenCurB, pointsCurBVolts);
                }
            }
        }

        /// <summary>
        /// Time of a sample relative to the trigger, in ns.
        /// </summary>
        private double SampleTime(int pos)
        {
            // For example, TrigPosition 512, sampleInterval 5 and RisFactor 4 put sample 612 at
            // 100 * 5 / 4 = 125 ns after the trigger.
            return (pos - HW.vars.TrigPosition) * (double)HW.vars.sampleInterval / HW.vars.RisFactor;
        }

        /// <summary>
        /// Volt cursor value on the active channel, with its offset taken off.
        /// </summary>
        private double CursorVolts(double raw)
        {
            // Inverse of the raw-cursor scale for the active channel. For example, raw 768, 8
            // divisions, vDiv 500 and offset 0 give 256 * 8 / 1024 * 500 = 1000.
            return (raw - 512.0) * Disp.NumDivisionsTall / 1024.0 * HW.vars.DSOD[ActiveMSO].vDiv[HW.vars.DSOD[ActiveMSO].ActiveCh] - HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].ActiveCh];
        }

        private void DrawReadouts(Graphics g)
        {
            string stg = "";
            double ta = SampleTime(Disp.CurAPos);
            double tb = SampleTime(Disp.CurBPos);
            double va = CursorVolts(Disp.CurAVoltsPosDbl);
            double vb = CursorVolts(Disp.CurBVoltsPosDbl);
            if (Disp.Measurements[(int)MeasurementDefines.DispCurA])
            {
                // Times are in ns and voltages in thousandths of a volt, so dividing by 1e9 and
                // 1000 gives seconds and volts for FormatUnits.
                stg += "A: " + FormatUnits(ta / 1e9, "s") + "  " + FormatUnits(va / 1000, "V") + "   ";
            }
            if (Disp.Measurements[(int)MeasurementDefines.DispCurB])
            {
                stg += "B: " + FormatUnits(tb / 1e9, "s") + "  " + FormatUnits(vb / 1000, "V") + "   ";
            }
            if (Disp.Measurements[(int)MeasurementDefines.DispCurAB])
            {
                // Differences are taken before scaling, so A-B keeps its sign.
                stg += "A-B: " + FormatUnits((ta - tb) / 1e9, "s") + "  " + FormatUnits((va - vb) / 1000, "V");
            }
            // Drawn last so the text sits over the traces, at the top left of DataArea.
            g.DrawString(stg, Disp.FontText, Setup.BrushText, Disp.DataArea.X + 4, Disp.DataArea.Y + 2);
        }

        /// <summary>
        /// Formats a value with an SI prefix, e.g. 0.0005 s as "500us".
        /// </summary>
        private static string FormatUnits(double val, string unit)
        {
            string[] prefix = { "p", "n", "u", "m", "", "k", "M", "G" };
            // Index 4 is the empty prefix. Values below 1 step down by thousands as far as p, and
            // values of 1000 or more step up as far as G. For example, 2500000 goes to 2500 and
            // then 2.5, with p 6, giving "2.5M".
            int p = 4;
            double a = Math.Abs(val);
            // Without the a != 0 test, zero would step all the way down and print "0p"; with it,
            // zero stays unprefixed.
            while (a != 0 && a < 1 && p > 0)
            {
                a *= 1000;
                val *= 1000;
                p--;
            }
            while (a >= 1000 && p < prefix.Length - 1)
            {
                a /= 1000;
                val /= 1000;
                p++;
            }
            // Rounded to three decimals and written with the invariant culture, so the decimal
            // mark is a point under any locale.
            return Math.Round(val, 3).ToString(System.Globalization.CultureInfo.InvariantCulture) + prefix[p] + unit;
        }
    }
}
