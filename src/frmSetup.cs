/*
 * Start settings for all eight unit records, logic-channel inversion flags, and the pens and
 * brushes for the screen. SetDefaults writes through frm1.HW.vars, so frm1 must be assigned before
 * it is called. It then has frm1 rebuild its vertical-scale, offset and trigger-level knob lists
 * from the new values. SetupPens builds the drawing objects, taking the channel line width from
 * frmDSO.Disp at the time of the call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSO1800
{
    /// <summary>
    /// Start values of every unit, the logic-channel inversion flags and the pens the screen
    /// is drawn with.
    /// </summary>
    public class frmSetup : Form
    {
        /// <summary>
        /// Null until the owning form assigns it; SetDefaults dereferences it with no check.
        /// </summary>
        public frmDSO frm1;
        public bool[][] InvertLA;

        public Color BackgroundColor;
        public Pen PenGrid, PenCH1, PenCH2, PenLA, PenCurA, PenCurB, PenTrig;
        public Brush BrushText, BrushCH1, BrushCH2, BrushLA;

        public frmSetup()
        {
            // Eight rows of eight flags, all false at construction.
            InvertLA = new bool[8][];
            for (int i = 0; i < 8; i++)
            {
                InvertLA[i] = new bool[8];
            }
        }

        /// <summary>
        /// Probe 1x, 500 mV/div, offset 0, trigger on A1 rising at 0 V, both channels shown, and
        /// the knob lists filled so Load can snap to real steps.
        /// </summary>
        public void SetDefaults()
        {
            // Covers all eight records whether or not a unit is attached, because TotalMSO is not
            // consulted here.
            for (int m = 0; m < 8; m++)
            {
                for (int ch = 0; ch < 2; ch++)
                {
                    frm1.HW.vars.DSOD[m].ProbeAttn[ch] = 1;
                    frm1.HW.vars.DSOD[m].vDiv[ch] = 500;
                    frm1.HW.vars.DSOD[m].OffsetDbl[ch] = 0;
                    frm1.HW.vars.DSOD[m].Display[ch] = true;
                }
                frm1.HW.vars.DSOD[m].TrigChan = DLPlatform.CH1;
                frm1.HW.vars.DSOD[m].TrigSlope[DLPlatform.CH1] = 0;
                frm1.HW.vars.DSOD[m].TrigLevel[DLPlatform.CH1] = 0;
                frm1.HW.vars.DSOD[m].TrigLAWord = "XXXXXXXX";
                frm1.HW.vars.DSOD[m].HardwareNeedsConfiguringMSO = true;
            }
            frm1.HW.vars.TrigPosition = 500;
            frm1.HW.vars.RisFactor = 1;

            frm1.SetupKnobVDiv();
            frm1.SetupKnobOffset(DLPlatform.CH1);
            frm1.SetupKnobOffset(DLPlatform.CH2);
            frm1.SetupknobTriggerLevel();
        }

        public void SetupPens()
        {
            BackgroundColor = Color.Black;
            PenGrid = new Pen(Color.DimGray, 1);
            PenGrid.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // The width is read only here, so a later change to LineThickness takes effect only
            // after SetupPens runs again.
            PenCH1 = new Pen(Color.Yellow, frmDSO.Disp.LineThickness);
            PenCH2 = new Pen(Color.Cyan, frmDSO.Disp.LineThickness);
            PenLA = new Pen(Color.LimeGreen, 1);
            PenCurA = new Pen(Color.Orange, 1);
            PenCurB = new Pen(Color.Violet, 1);
            PenTrig = new Pen(Color.Red, 1);
            // These are shared library brushes, so they must not be disposed, unlike the pens
            // above, which each call creates anew.
            BrushText = Brushes.White;
            BrushCH1 = Brushes.Yellow;
            BrushCH2 = Brushes.Cyan;
            BrushLA = Brushes.LimeGreen;
        }
    }
}
