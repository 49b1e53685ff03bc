/*
 * Drives capture and the screen layout for one or more scope units. The Go button starts or stops
 * capture in HW, and each timer tick polls every unit: it re-arms changed units, simulates or
 * reads data, steps offset calibration and re-arms for the next capture. A unit radio button picks
 * which unit the knobs and screen show. Layout splits DataArea into analog and logic parts by
 * display mode, and the converters map raw cursor values, voltages and screen rows onto each
 * other. All shared state lives in HW.vars, indexed by unit, and in Disp; RefreshScreen only
 * queues a repaint.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        /// <summary>
        /// Hardware layer for all units; its vars hold per-unit state in arrays indexed by unit
        /// number 0..TotalMSO-1, such as DSOD, serialPort1 and CaptureDone.
        /// </summary>
        public mso19multi HW;
        /// <summary>
        /// Index of the unit whose settings the knobs and screen show. It is static, so every
        /// frmDSO instance shares it.
        /// </summary>
        public static int ActiveMSO;
        /// <summary>
        /// The polling timer whose Tick reads and re-arms the units; it is passed into every HW
        /// call.
        /// </summary>
        public static System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Holds the pens, brushes and background colour that the paint code draws with.
        /// </summary>
        public frmSetup Setup;

        private double m_value;
        /// <summary>
        /// Status text that SimulateData fills for demo-mode units; an empty string hides the
        /// Status label.
        /// </summary>
        private string SimulateDataStg;
        private bool tmpTimerStat;
        private bool tmpReadStat;
        private bool AutoSetupMode;
        private string VersionNum;
        private string ModelStg;
        private int FileVersion;
        private string FilePath;
        private FFTCalc FFTDlg;
        private frmMeasureSetup MeasureSetup;
        private frmCalibrate Calibrate;

        [DllImport("user32.dll")]
        private static extern short GetKeyState(Keys key);

        /// <summary>
        /// Go starts capturing on every unit, a second press stops it.
        /// </summary>
        private void GoCap_Click(object sender, EventArgs e)
        {
            // GoStat 1 means capture is running; any other value starts it.
            if (HW.vars.GoStat != 1)
            {
                HW.GoHit(timer1);
            }
            else
            {
                // After StopHit, GoStat is cleared here so that the button and the tick loop both
                // see capture as stopped.
                HW.StopHit(timer1);
                HW.vars.GoStat = 0;
            }
            // The button is redrawn from GoStat after the call, so it shows whatever state GoHit
            // or StopHit left.
            GoCapButtonSetup();
        }

        private void GoCapButtonSetup()
        {
            if (HW.vars.GoStat == 1)
            {
                GoCap.Text = "Stop";
                GoCap.BackColor = Color.Red;
            }
            else
            {
                GoCap.Text = "Go";
                GoCap.BackColor = Color.Green;
            }
        }

        /// <summary>
        /// Reads or simulates each unit, steps a running offset calibration once per capture and
        /// re-arms the unit while capture runs.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Set when any unit finishes a capture in this tick, so the screen repaints once per
            // tick, not once per unit.
            bool NewData = false;
            int i;

            ConfigHardware();
            for (i = 0; i < HW.vars.TotalMSO; i++)
            {
                // While capture runs, a unit flagged by MarkHardwareChanged is re-armed at once
                // through DSOGoLoop.
                if (HW.vars.DSOD[i].HardwareNeedsConfiguringMSO && HW.vars.GoStat == 1)
                {
                    HW.DSOGoLoop(HW.vars.serialPort1[i], timer1, i);
                }
                // A unit is either simulated in demo mode or read over its serial port; a unit in
                // neither state is not polled, but its CaptureDone flag is still checked below.
                if (HW.vars.DSOD[i].HardwareStatus == HW.vars.HARDWARE_DEMO_MODE)
                {
                    // SimulateData returns true when a simulated capture completes; the tick then
                    // marks the capture done and counts a trigger.
                    if (HW.SimulateData(timer1, ref SimulateDataStg, i))
                    {
                        HW.vars.CaptureDone[i] = 1;
                        HW.vars.DSOD[i].TriggerCnt++;
                    }
                    // Each demo unit overwrites the Status text, so the last one in the loop
                    // decides what shows.
                    Status.Text = SimulateDataStg;
                    Status.Visible = (SimulateDataStg != "");
                }
                else if (HW.vars.DSOD[i].HardwareStatus == HW.vars.HARDWARE_FOUND)
                {
                    HW.ReadSerial(HW.vars.serialPort1[i], timer1, i);
                }
                // CaptureDone 1 marks a finished capture for unit i; the demo branch above sets
                // it, and otherwise the value comes from HW.
                if (HW.vars.CaptureDone[i] == 1)
                {
                    NewData = true;
                    // CalBody works on the unit's ActiveCh only. It runs before the re-arm below,
                    // so the next capture already follows this calibration step.
                    if (HW.vars.DSOD[i].CalibrateDSOOffset || HW.vars.DSOD[i].CalibrateDSOOffsetDiv10)
                    {
                        HW.CalBody(timer1, HW.vars.DSOD[i].ActiveCh, i);
                        CalOffsetNext();
                    }
                    // In continuous capture the unit is re-armed right after each finished
                    // capture; when GoStat is not 1, the last capture stays on screen.
                    if (HW.vars.GoStat == 1)
                    {
                        HW.DSOGoLoop(HW.vars.serialPort1[i], timer1, i);
                    }
                }
            }
            if (NewData)
            {
                RefreshScreen();
                // The exit flag is cleared first so this runs once. The Go button's click then
                // toggles capture, and Close runs FormClosing and its saves.
                if (Disp.ExitAfterCapture)
                {
                    Disp.ExitAfterCapture = false;
                    GoCap.PerformClick();
                    Close();
                }
            }
        }

        public void serialPort1_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Unless disabled, the user is warned first; the process then ends with exit code 1
            // whether or not the box was shown.
            if (!Disp.DisableUSBErrorDLG)
            {
                MessageBox.Show("USB connection lost.\n\nCheck USB cable", "Warning");
            }
            System.Environment.Exit(1);
        }

        private void rdMSO_CheckedChanged(object sender, EventArgs e)
        {
            // The eight unit radio buttons in unit order, so the sender's index is the unit
            // number.
            RadioButton[] rd = { rdMSO0, rdMSO1, rdMSO2, rdMSO3, rdMSO4, rdMSO5, rdMSO6, rdMSO7 };
            int i = Array.IndexOf(rd, sender);
            // Both the unchecked and the newly checked button raise CheckedChanged. Only the
            // checked one is acted on, and a button past the connected unit count is ignored.
            if (rd[i].Checked && i < HW.vars.TotalMSO)
            {
                ActiveMSO = i;
                // The knobs take the chosen unit's lists and settings.
                SetupKnobVDiv();
                // The new unit's V/div list is built first and each channel's V/div is snapped
                // onto it. The offset list is rebuilt only after that, because it follows the
                // V/div, and then the offset is snapped.
                for (byte ch = 0; ch < 2; ch++)
                {
                    HW.vars.DSOD[ActiveMSO].vDiv[ch] = FindNearestVDiv(HW.vars.DSOD[ActiveMSO].vDiv[ch], ch);
                    SetupKnobOffset(ch);
                    HW.vars.DSOD[ActiveMSO].OffsetDbl[ch] = FindNearestOffset(HW.vars.DSOD[ActiveMSO].OffsetDbl[ch], ch);
                }
                // The trigger level knob is rebuilt last, after both channels' ranges are settled.
                SetupknobTriggerLevel();
                RefreshScreen();
            }
        }

        /// <summary>
        /// Only invalidates; frmDSO_Paint draws on the next paint message, so several calls in one
        /// event cost a single repaint.
        /// </summary>
        public void RefreshScreen()
        {
            Invalidate();
        }

        private void frmDSO_Resize(object sender, EventArgs e)
        {
            // Layout comes first because ZoomFitCalc reads DataArea.Width; a resize therefore
            // refits the whole record, replacing any zoom.
            CalcDataAreaSize(this.Width, this.Height);
            ZoomFitCalc();
            RefreshScreen();
        }

        /// <summary>
        /// The screen fills the client area left of the scrollbars and between the tool strip and
        /// the horizontal scrollbar, which follow the window's size (w, h) through their anchors;
        /// in MSO mode the logic traces take the bottom of it.
        /// </summary>
        private void CalcDataAreaSize(int w, int h)
        {
            Disp.DataArea.X = Disp.MarginLeft;
            Disp.DataArea.Y = toolStrip1.Bottom + Disp.MarginTop;
            // Math.Max keeps width and height at 10 pixels or more, so a tiny window never gives
            // zero or negative division sizes.
            Disp.DataArea.Width = Math.Max(vScrollBar1.Left - Disp.MarginRight - Disp.DataArea.X, 10);
            Disp.DataArea.Height = Math.Max(hScrollBar1.Top - Disp.MarginBottom - Disp.DataArea.Y, 10);

            // Total height of all logic traces; for example, NumLAScreenCh 8 and vertLATraceHeight
            // 40 give 320.
            int LAHeight = Disp.NumLAScreenCh * Disp.vertLATraceHeight;
            // By default the analog area takes all of DataArea, and the logic area is a
            // zero-height strip at its bottom.
            Disp.DataDSOArea = Disp.DataArea;
            Disp.DataLAArea = new Rectangle(Disp.DataArea.X, Disp.DataArea.Bottom, Disp.DataArea.Width, 0);
            if (Disp.DisplayMode == (byte)DispModes.DISP_LA_TIMING)
            {
                // In LA mode the analog area has no height, so the grid lines and volt marks that
                // check its height are skipped.
                Disp.DataDSOArea.Height = 0;
                Disp.DataLAArea = Disp.DataArea;
            }
            else if (Disp.DisplayMode == (byte)DispModes.DISP_MSO_TIMING)
            {
                // In MSO mode the logic traces take LAHeight at the bottom, and the analog area
                // keeps the rest minus a MarginBottom gap. For example, DataArea 600 high,
                // LAHeight 320 and MarginBottom 20 leave 260.
                Disp.DataDSOArea.Height = Math.Max(Disp.DataArea.Height - LAHeight - Disp.MarginBottom, 10);
                Disp.DataLAArea = new Rectangle(Disp.DataArea.X, Disp.DataArea.Bottom - LAHeight, Disp.DataArea.Width, LAHeight);
            }
            // Ten time divisions span the full width, while DivHeight splits only the analog part,
            // so DivHeight is 0 in LA mode.
            Disp.DivWidth = Disp.DataArea.Width / 10.0;
            Disp.DivHeight = Disp.DataDSOArea.Height / (double)Disp.NumDivisionsTall;
        }

        /// <summary>
        /// A raw cursor value runs 0..1023 over the 8 divisions, 512 at the centre, larger values
        /// higher on the screen.
        /// </summary>
        private int CalcScreenPosFromRawCursorValue(int top, int height, double raw)
        {
            // With top 0 and height 400, raw 512 gives 400 - 200 = 200, the middle, and raw 0
            // gives the bottom row, 400.
            return (int)(top + height - raw * height / 1024.0);
        }

        private double CalcRawCursorValueFromScreenPos(int top, int height, int y, int unit)
        {
            // Inverse of the mapping above, clamped to 0..1023 so a drag outside the area pins the
            // cursor at an edge. For example, top 0, height 400 and y 100 give 300 * 1024 / 400 =
            // 768.
            double raw = (top + height - y) * 1024.0 / height;
            return Math.Max(0, Math.Min(1023, raw));
        }

        private int CalcScreenPosFromVoltage(int top, int height, double volts, double vDiv, int unit)
        {
            // Zero volts sits at the centre, and each vDiv of voltage moves
            // height/NumDivisionsTall pixels up. For example, height 400, 8 divisions, vDiv 500
            // and 1000 volts give 2 * 50 = 100 above the centre, so y = top + 100.
            return (int)(top + height / 2.0 - volts / vDiv * height / Disp.NumDivisionsTall);
        }

        private double CalcVoltageFromScreenPos(int top, int height, int y, byte chan, int unit)
        {
            // Inverse of CalcScreenPosFromVoltage, using the unit's current V/div for chan.
            return (top + height / 2.0 - y) * Disp.NumDivisionsTall / height * HW.vars.DSOD[unit].vDiv[chan];
        }

        private double CalcRawCursorValueFromVoltage(double volts, byte chan, int unit)
        {
            // Puts 0 volts at 512 with 1024/NumDivisionsTall counts per division. For example, 8
            // divisions, vDiv 500 and 1000 give 512 + 2 * 128 = 768.
            return 512.0 + volts / HW.vars.DSOD[unit].vDiv[chan] * 1024.0 / Disp.NumDivisionsTall;
        }

        private void btnTimingMSO_Click(object sender, EventArgs e)
        {
            SetDisplayMode(DispModes.DISP_MSO_TIMING);
        }

        private void btnTimingLA_Click(object sender, EventArgs e)
        {
            SetDisplayMode(DispModes.DISP_LA_TIMING);
        }

        private void SetDisplayMode(DispModes mode)
        {
            // The layout is recomputed before the repaint because the analog/logic split depends
            // on DisplayMode; the width, and so the zoom, stay unchanged.
            Disp.DisplayMode = (byte)mode;
            DisplayBtns();
            CalcDataAreaSize(this.Width, this.Height);
            RefreshScreen();
        }

        private void ZoomFit_Click(object sender, EventArgs e)
        {
            CalcDataAreaSize(this.Width, this.Height);
            ZoomFitCalc();
            // Zoom fit also goes back to the start of the record, keeping ScrollPos and the
            // scrollbar in step.
            Disp.ScrollPos = 0;
            hScrollBar1.Value = 0;
            RefreshScreen();
        }

        /// <summary>
        /// The whole record (10 divisions of NumDataPointsPerDivision samples) fits the window.
        /// </summary>
        private void ZoomFitCalc()
        {
            // 1000 samples span the width; for example, an 800-pixel area gives 0.8 pixels per
            // sample.
            Disp.HorzZoomFactor = Disp.DataArea.Width / 1000.0;
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll position is in samples; ScreenXFromSample and VisibleSamples both start
            // from it.
            Disp.ScrollPos = e.NewValue;
            RefreshScreen();
        }

        private void vScrollBarLA_Scroll(object sender, ScrollEventArgs e)
        {
            // Pixel offset taken off every logic trace's y in DrawLogicTraces.
            Disp.VertScrollPosLA = e.NewValue;
            RefreshScreen();
        }

        private void sbTimeCurA_Scroll(object sender, ScrollEventArgs e)
        {
            // Time cursors are kept as sample positions, the form that DrawMarks and SampleTime
            // read.
            Disp.CurAPos = e.NewValue;
            RefreshScreen();
        }

        private void sbTimeCurB_Scroll(object sender, ScrollEventArgs e)
        {
            Disp.CurBPos = e.NewValue;
            RefreshScreen();
        }

        private void sbVoltCurA_Scroll(object sender, ScrollEventArgs e)
        {
            // The scrollbar value is taken directly as a raw cursor value on the 0..1023 scale.
            Disp.CurAVoltsPosDbl = e.NewValue;
            RefreshScreen();
        }

        private void sbVoltCurB_Scroll(object sender, ScrollEventArgs e)
        {
            Disp.CurBVoltsPosDbl = e.NewValue;
            RefreshScreen();
        }
    }
}
