/*
 * Holds the form's display-state and temporary-settings structs and the enums for display modes,
 * zoom styles, print options and measurements. It also holds the handlers for the calibration,
 * serial-number and channel-display controls. Most handlers read or write HW.vars.DSOD[ActiveMSO]
 * and then redraw or mark the hardware as changed. Calibration drives other controls through
 * PerformClick in a fixed order, so what calibration does depends on those controls' handlers.
 * Disp and tmpDSODSettings are static, so all frmDSO instances share one copy of each.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.DirectoryServices;

namespace MSO1800
{
    public partial class frmDSO : Form
    {

        #region Defines

        /// <summary>
        /// DISPLAY_TYPE is a struct, so a write such as Disp.CurAPos = x changes the static field
        /// in place; copying Disp into a local and editing that copy leaves the shared state
        /// unchanged.
        /// </summary>
        public static DISPLAY_TYPE Disp;
        public static MSO_1800_TMP_SETTINGS tmpDSODSettings;

        /// <summary>
        /// Value type grouping screen, print, scroll, decoding and measurement settings; its
        /// reference members (fonts, arrays, strings) stay null until assigned.
        /// </summary>
        public struct DISPLAY_TYPE
        {
            //Cursor positions
            private int mCurAPos;
            public int CurAPos
            {
                get
                {
                    return this.mCurAPos;
                }
                set
                {
                    // Clamps to 0–1000: 1200 is stored as 1000 and −5 as 0.
                    if (value > 1000) { this.mCurAPos = 1000; return; }
                    if (value < 0) { this.mCurAPos = 0; return; }
                    this.mCurAPos = value;
                }
            }

            private int mCurBPos;
            public int CurBPos
            {
                get
                {
                    return this.mCurBPos;
                }
                set
                {
                    // Same 0–1000 clamp as CurAPos.
                    if (value > 1000) { this.mCurBPos = 1000; return; }
                    if (value < 0) { this.mCurBPos = 0; return; }
                    this.mCurBPos = value;
                }
            }
            //end

            //Vertical position
            private double mCurAVoltsPosDbl;
            public double CurAVoltsPosDbl
            {
                get
                {
                    return this.mCurAVoltsPosDbl;
                }
                set
                {
                    // Bounds are tested on the truncated value, so 1500 becomes 1023 and −3
                    // becomes 0, but 1023.7 and −0.5 are stored unchanged because they truncate to
                    // 1023 and 0.
                    if ((int)value > 1023) { this.mCurAVoltsPosDbl = 1023; return; }
                    if ((int)value < 0) { this.mCurAVoltsPosDbl = 0; return; }
                    this.mCurAVoltsPosDbl = value;
                }
            }
            private double mCurBVoltsPosDbl;
            public double CurBVoltsPosDbl
            {
                get
                {
                    return this.mCurBVoltsPosDbl;
                }
                set
                {
                    // Same truncated 0–1023 clamp as CurAVoltsPosDbl.
                    if ((int)value > 1023) { this.mCurBVoltsPosDbl = 1023; return; }
                    if ((int)value < 0) { this.mCurBVoltsPosDbl = 0; return; }
                    this.mCurBVoltsPosDbl = value;
                }
            }
            //end

            public bool ScreenDisplay;
            public byte PrintColorScheme;
            public byte PrintRange;
            public int PrintPointsPerPage;
            public int PrintNumPages;
            public int PrintPageCount;
            public int PrintStartAddr, PrintEndAddr;
            public int LineThickness;

            //Display parameters
            public bool DispCurAVolt, DispCurBVolt;
            public bool DispCurATime, DispCurBTime;
            public char TimeOrSamples;
            public bool FFTCustomVertScale;
            public String FFTCustomVertScaleTxt;
            public double FFTCustomVertScaleNum;
            public String FFTCustomVertUnits;
            public bool DisplaySampleRate;
            public bool AbsoluteTime;
            public bool AutoSaveSettingsData;
            public bool DataLog;
            public int DataLogCounter;
            public String DataLogFileName, DataLogFolderName;
            public bool DataLogFileOpen;
            public String DataLogFileLastOpened;
            public bool LoadMemoryFromDatalogFiles;
            public int vertLAZoomFactor;
            public int vertLATraceHeight;
            public int NumLAScreenCh;
            public int NumDivisionsTall;
            public int NumDivisionsWide;

            //Display areas
            public Rectangle DataArea;
            public Rectangle MultiMSODispArea;
            public Rectangle DataDSOArea, DataLAArea, DataLAMemArea;

            //Pixels per div
            public double DivWidth;
            public double DivHeight;

            //HorzZoomFactor
            public double HorzZoomFactor;

            //Borders pixel sizing
            public int MarginLeft, MarginRight, MarginTop, MarginBottom, MarginLeftFFT;

            //Fonts
            public Font FontLA;
            public Font FontText;
            public Font FontLAChanName;

            public bool EnableCalMode;
            public bool EnableUserCalMode;
            public bool EnableAdvancedMenus;
            public bool StartInGoMode;
            public bool DisableUSBErrorDLG;
            public bool AnalogDataFilter;
            public bool ExitAfterCapture;
            public bool SaveFileBeforeExit;
            public String SaveFileUser;
            public bool LoadFileAtStart;
            public String LoadFileUser;
            public bool CalFirstTimeCal;
            public int ScreenShotFileType;

            //Flags
            public byte SelectedItem;
            public Point SelectedItemPostion;
            public byte DisplayMode;

            //Scroll info
            public int ScrollPos;
            public int PGScrollPos;
            public int PGSelectionStartAddr, PGSelectionEndAddr;
            public int PGSelectionFirstCh, PGSelectionLastCh;
            public int StatelistScrollPos;
            public int SPIScrollPos;
            public int I2CScrollPos;
            public int I2CAddressDecodeBits;
            public int VertScrollPos;
            public int VertScrollPosLA;
            public int FFTVertZoomDex;

            //Lasi info
            public byte HorzZoomStyle;
            public byte HorzZoomStylePG;
            public bool DispDSOMem;
            public bool LADispTimingMem;

            //Spi info
            public int SPIFirstCommand, SPILastCommand;
            public bool SPIStoreBits;
            public int SPICommandListCount;
            public bool SPIBitOrderLSBMSB;
            public int I2CFirstCommand, I2CLastCommand, I2CCommandListCount;

            //Measurement Values
            public bool[] Measurements;
            public short DispLAPulseWidth;
            public byte MeasurementDispRange;

            //Misc
            public int[] TimeDivList;
            public int[] RateList;
            public int[] TrigDelayMemory;

            /// <summary>
            /// Only 'S' is stored as given and any other value becomes 'K'; in a fresh struct the
            /// backing field is '\0', which the getter returns until the property is first set.
            /// </summary>
            public char KnobControlStyle
            {
                get
                {
                    return this.mKnobControlStyle;
                }

                set
                {
                    if (value == 'S')
                        this.mKnobControlStyle = value;
                    else
                        this.mKnobControlStyle = 'K';

                }

            }
            private char mKnobControlStyle;




        }

        #endregion Defines

        #region General defines

        public enum Defines
        {

            MaxHorzDivisions = 200,
            MaxVertDivisions = 8,
            LALineHeightDefault = 20,

            MaxDelayDivisions = 100,

            FastestsampleInterval = 5

        }

        public enum SelectedItemTypes : byte
        {
            Nothing = 0x00,
            CurATime = 0x01,
            CurBTime = 0x02,
            CurTTime = 0x03,
            CurAVolts = 0x04,
            CurBVolts = 0x05,
            CurTVolts = 0x06
        }

        /// <summary>
        /// Its byte underlying type matches Disp.DisplayMode, so casts between them lose nothing.
        /// </summary>
        public enum DispModes : byte
        {

            DISP_LA_TIMING = 0,     //Logic analyzer custom modules
            DISP_DSO_TIMING = 1,    //DSO display mode
            DISP_FFT = 2,           //FFT display mode
            DISP_MSO_TIMING = 3,     //Mixed signal analyzer modules
            DISP_TDR = 4,
            DISP_NETWORK_ANALYSIS = 5,
            DISP_XY = 6


        }
        #endregion

        #region Enums

        public enum ZoomStyleTypes : byte
        {
            FitToWin = 0x00,
            Zoom1to1 = 0x01,
            Zoom1to2Expand = 0x02,
            Zoom1to5Expand = 0x03,
            Zoom1to10Expand = 0x04
        }

        public enum PrnDefs : byte
        {
            PrintColorScheme = 0x00,

            BW = 0x01,
            UserDef = 0x02,
            RangeEntireBuffer = 0x03,
            RangeAB = 0x04
        }

        public enum LAPulseWidthDefines : byte
        {
            Off = 0x00,
            DispPulseWidth = 0x01,
            DispFreqHL = 0x02,
            DispFreqLH = 0x03,

            /// <summary>
            /// nNum follows the four modes, so its value equals their count, 4.
            /// </summary>
            nNum = 0x04
        }

        public enum MeasurementDefines : byte
        {
            DispCurA = 0x00,
            DispCurB = 0x01,
            DispCurAB = 0x02,
            DispFreq = 0x03,
            DispCycles = 0x04,
            DispPeriod = 0x05,
            DispMin = 0x06,
            DispMax = 0x07,
            DispPeak = 0x08,
            DispMean = 0x09,
            DispMedian = 0x0A,
            DispFalltime = 0x0B,
            DispRisetime = 0x0C,
            DispTimeDiv = 0x0D,
            DispACRMS = 0x0E,
            DispVoltageAtCurAt = 0x0F,
            DispVoltageAtCurBt = 0x10,
            DispPulseWidthFalling = 0x11,
            DispPulseWidthRising = 0x12,

            /// <summary>
            /// nNumMeasurements follows the last measurement, so its value 0x13 equals the count of
            /// measurements, 19.
            /// </summary>
            nNumMeasurements = 0x13
        }

        public enum MeasureModes : byte
        {
            RangeFull = 0x00,
            RangeAB = 0x01,
            RangeAT = 0x02,
            RangeBT = 0x03
        }

        #endregion Enums

        #region Structs

        /// <summary>
        /// PGData is an array reference, so a copy of this struct shares the same byte array with
        /// the original.
        /// </summary>
        public struct MSO_1800_TMP_SETTINGS
        {
            public bool InitDone;    //Has form been initialized
            public int TrigPosition;          //Point where trigger occured
            public UInt16 LAThreshold;        //Threshold bits D15-9 are valid
            public byte PGOutputEnable;      //Output enable bits for module 0 & 1
            public int PGStart;               //Start aft
            public int PGEnd;                 //End aft
            public byte PGLoopCnt;           //Number of loops the module executes (0-127)
            public byte PGStartMode;         //start on normal trig or on TriggerIn edge
            public byte PGLoopMode;          //ouput while data flows or only while looping (cyle_limited)
            public byte ACDCMode;            //In DC couple or AC couple mode
            public double OffsetDbl;           //Current offset level in mv or pixel
            public double OffsetDbl2;          //Current offset level in mv or pixel
            public byte ActiveCh;            //Which eahl are we setting parameters for?
            public double TrigLevel;
            public byte TrigOutSrc;
            public int sampleInterval;                 //Sample interval
            public int PGsampleInterval;                 //Sample interval
            public int NumDataPointsPerDivision;   //Useful
            public int RisFactor;
            public byte[] PGData;
        };

        #endregion Structs

        #region derived properties and methods

        /// <summary>
        /// Maps the calibration combo text to a unit-0 calibration with a 1x probe: A1 is channel 0
        /// and A2 channel 1, each at 5 or 100 mV. Text matching none of the four entries does
        /// nothing, and val is passed on as the step.
        /// </summary>
        private void UserMenu(short val)
        {
            switch (this.cbUserCal.Text)
            {
                case "A1 5mv(1x)":
                    UserCalibrate(0, 0, 5, 1, val);
                    break;
                case "A1 100mv(1x)":
                    UserCalibrate(0, 0, 100, 1, val);
                    break;
                case "A2 5mv(1x)":
                    UserCalibrate(0, 1, 5, 1, val);
                    break;
                case "A2 100mv(1x)":
                    UserCalibrate(0, 1, 100, 1, val);
                    break;
            }

        }

        #endregion

        private delegate void SetNorvetroCallback(string text);


        #region Frmae events

        /// <summary>
        /// Tab 0 selects channel 0 and tab 1 channel 1; any other index leaves ActiveCh as it was.
        /// The offset knob is set up and the offset snapped, then the volts-per-division knob is
        /// set up and vDiv snapped.
        /// </summary>
        private void tabVertical_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Now check to see which tab page was selected
            //Update active channel variable with selected tab
            if (this.tabVertical.SelectedIndex == 0)
                HW.vars.DSOD[ActiveMSO].ActiveCh = 0;
            else if (this.tabVertical.SelectedIndex == 1)
                HW.vars.DSOD[ActiveMSO].ActiveCh = 1;


            //Setup the offset and voltage division variables
            SetupKnobOffset(HW.vars.DSOD[ActiveMSO].ActiveCh);
            HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].ActiveCh] = FindNearestOffset(HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].ActiveCh], HW.vars.DSOD[ActiveMSO].ActiveCh);
            SetupKnobVDiv();
            HW.vars.DSOD[ActiveMSO].vDiv[HW.vars.DSOD[ActiveMSO].ActiveCh] = FindNearestVDiv(HW.vars.DSOD[ActiveMSO].vDiv[HW.vars.DSOD[ActiveMSO].ActiveCh], HW.vars.DSOD[ActiveMSO].ActiveCh);
            // The offset is snapped again so the stored value comes from a FindNearestOffset call
            // made after vDiv was updated.
            HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].ActiveCh] = FindNearestOffset(HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].ActiveCh], HW.vars.DSOD[ActiveMSO].ActiveCh);



        }

        private void bEraseEPP_Click(object sender, EventArgs e)
        {
            // Unit 0 is erased over HW.vars.serialPort1[0] on the UI thread, so the message box
            // appears only after HW.EraseEprom returns.
            HW.EraseEprom(HW.vars.serialPort1[0], timer1, 0);
            MessageBox.Show("eprom erase done");
        }

        private void ebSerialNum_TextChanged(object sender, EventArgs e)
        {
            // The typed text is stored only in calibration mode.
            if (Disp.EnableCalMode == true)
            {
                //handle empty string.
                HW.vars.DSOD[ActiveMSO].SerialNumber = (int)0;
                // SerialNumber was just reset to 0, so empty text stores 0.
                if (ebSerialNum.Text.Length > 0)
                {
                    try
                    {
                        // Text too long for an int, or a non-digit pasted in, makes the conversion
                        // throw, and the catch below handles it.
                        HW.vars.DSOD[ActiveMSO].SerialNumber = Convert.ToInt32(ebSerialNum.Text);
                    }
                    catch
                    {
                        MessageBox.Show("Serial number bad.");
                        HW.vars.DSOD[ActiveMSO].SerialNumber = (int)(0);
                        // Writing "0" into the box raises TextChanged again, and that call parses
                        // it cleanly.
                        ebSerialNum.Text = HW.vars.DSOD[ActiveMSO].SerialNumber.ToString(); ;
                    }
                }
                //restrict value
                if (HW.vars.DSOD[ActiveMSO].SerialNumber > 65535)
                {
                    // Clamped to 0–65535; e.g. typing 70000 stores 65535 while the box still shows
                    // 70000.
                    HW.vars.DSOD[ActiveMSO].SerialNumber = (int)(65535);

                }
                else if (HW.vars.DSOD[ActiveMSO].SerialNumber < 0)
                {
                    HW.vars.DSOD[ActiveMSO].SerialNumber = (int)(0);
                }

            }
        }

        //keyboard filter for ebSerialNum
        private void ebSerialNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            //remember the current selection
            int selectSt = ebSerialNum.SelectionStart;
            //am I a number?
            char eVal = e.KeyChar;
            // Only digits and backspace (0x08) pass; any other key is swallowed by setting
            // Handled.
            if (eVal == '0' ||
                eVal == '1' ||
                eVal == '2' ||
                eVal == '3' ||
                eVal == '4' ||
                eVal == '5' ||
                eVal == '6' ||
                eVal == '7' ||
                eVal == '8' ||
                eVal == '9' ||
                eVal == 0x08) //backspace
            {
            }
            else
            {
                //get out
                e.Handled = true;
            }
            // A refused key changes nothing, and backspace is left to the box.
            if (e.Handled || e.KeyChar == (char)0x08)
                return;

            //can I remove text
            if (ebSerialNum.SelectedText.Length > 0)
            {
                // A digit typed over a selection first deletes the selection; the box then inserts
                // the digit at SelectionStart because the key is not yet handled.
                ebSerialNum.Text = ebSerialNum.Text.Remove(ebSerialNum.SelectionStart, ebSerialNum.SelectionLength);
            }
            //add text to end of string
            else
            {
                if (
                    (ebSerialNum.SelectionStart < ebSerialNum.TextLength)
                    &&
                    (ebSerialNum.TextLength == 5)
                )
                {
                    // With five characters and the caret before the end, the character after the
                    // caret is deleted so the typed digit replaces it: "12345" with the caret at 1
                    // becomes "1345", and typing 9 then gives "19345".
                    ebSerialNum.Text = ebSerialNum.Text.Remove(ebSerialNum.SelectionStart, 1);
                }
            }
            //move cursor
            if (ebSerialNum.Text.Length > selectSt)
            {
                // Text may have been replaced above, so the caret goes back to the saved position,
                // or to the end when the text is now shorter.
                ebSerialNum.SelectionStart = selectSt;
            }
            else
            {
                ebSerialNum.SelectionStart = ebSerialNum.Text.Length;
            }
            //letter already entered.
            if (ebSerialNum.Text.Length >= 5)
            {
                if (e.KeyChar != (char)0x08)
                {
                    // A text already five long refuses the digit, capping input at five digits;
                    // e.g. "12345" with the caret at the end loses nothing above and the key is
                    // dropped here.
                    e.Handled = true;
                }
            }
        }

        private void bClearStatBoxes_Click(object sender, EventArgs e)
        {
            // Empties the offset and volts-per-bit result boxes for both channels, eight in all.
            tbCalOffset_CH1.Text = tbCalOffset_CH2.Text = tbCalOffset10_CH1.Text = tbCalOffset10_CH2.Text = tbCalVbit10_CH1.Text = tbCalVbit10_CH2.Text = tbCalVbit_CH1.Text = tbCalVbit_CH2.Text = "";

        }

        private void CH1DispOn_Click(object sender, EventArgs e)
        {
            // Each display toggle sets the channel's Display flag, checks its own menu item and
            // unchecks its opposite so the pair stays exclusive, then redraws.
            HW.vars.DSOD[ActiveMSO].Display[0] = true;
            CH1DispOn.Checked = true;
            CH1DispOff.Checked = false;
            RefreshScreen();
        }

        private void CH1DispOff_Click(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].Display[0] = false;
            CH1DispOn.Checked = false;
            CH1DispOff.Checked = true;
            RefreshScreen();
        }

        private void CH2DispOn_Click(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].Display[1] = true;
            CH2DispOn.Checked = true;
            CH2DispOff.Checked = false;
            RefreshScreen();
        }

        private void CH2DispOff_Click(object sender, EventArgs e)
        {
            HW.vars.DSOD[ActiveMSO].Display[1] = false;
            CH2DispOn.Checked = false;
            CH2DispOff.Checked = true;
            RefreshScreen();
        }

        private void tbTrigWord_Leave(object sender, EventArgs e)
        {
            // The trigger word is stored upper-cased, and the hardware is marked changed when
            // focus leaves the box rather than on each keystroke.
            HW.vars.DSOD[ActiveMSO].TrigLAWord = tbTrigWord.Text.ToUpper();
            MarkHardwareChanged();
        }

        #endregion

        private void frmDSO_Activated(object sender, EventArgs e)
        {
            // Clearing ActiveControl leaves no control focused each time the form is activated.
            ActiveControl = null;
        }

        private void frmDSO_Shown(object sender, EventArgs e)
        {
            // Same focus clearing when the form is first shown.
            ActiveControl = null;
        }

        private void frmDSO_Enter(object sender, EventArgs e)
        {

        }

        private void frmDSO_Validated(object sender, EventArgs e)
        {
        }

        private void bWriteEEPUser_Click(object sender, EventArgs e)
        {

            // When HW.vars.GoStat is 1, GoCap is clicked and the UI thread then sleeps one second;
            // the EEPROM of unit 0 is erased before it is written.
            if (HW.vars.GoStat == 1)
            {
                GoCap.PerformClick();
                Thread.Sleep(1000);
            }
            HW.EraseEprom(HW.vars.serialPort1[0], timer1, 0);
            HW.WriteEprom(HW.vars.serialPort1[0], timer1, 0);
            MessageBox.Show("eprom write done");
        }

        private void bRunUser_Click(object sender, EventArgs e)
        {
            UserMenu(0);
        }

        private void bUpUser_Click(object sender, EventArgs e)
        {
            // Up passes −1 and Down +1 as the step.
            UserMenu(-1);
        }

        private void bDownUser_Click(object sender, EventArgs e)
        {
            UserMenu(1);
        }

        private void cbUserCal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new selection runs the chosen calibration with a zero step, which still
            // range-checks the stored value and resets the view for that channel.
            UserMenu(0);
        }

        /// <summary>
        /// Adds ChangeVal to one of two offset center values for unit UnitNum, then sets the form
        /// up to show the result. That means showing only channel Chan with DC coupling, resetting
        /// the knobs, choosing the probe, running auto setup and clicking GoCap again. Through
        /// UserMenu, ChangeVal is −1, 0 or +1.
        /// </summary>
        private void UserCalibrate(int UnitNum, int Chan, ushort VDiv, ushort Probe, short ChangeVal)
        {

            int val;

            // GoCap is clicked here before any change and clicked once more at the end.
            if (HW.vars.GoStat == 1)
                GoCap.PerformClick();

            // VDiv 5 and 50 adjust OffsetCenterVal; any other VDiv adjusts OffsetCenterValDiv10.
            if (VDiv == 5 || VDiv == 50)
            {
                // The sum must stay within 1000–3000 inclusive; otherwise a message is shown and
                // nothing is stored, e.g. 3000 + 1 is refused while 2999 + 1 becomes 3000.
                if (HW.vars.DSOD[UnitNum].OffsetCenterVal[Chan] + ChangeVal > 3000)
                    MessageBox.Show("calibration value too high. Please call Northwind Support");
                else if (HW.vars.DSOD[UnitNum].OffsetCenterVal[Chan] + ChangeVal < 1000)
                    MessageBox.Show("calibration value too low. Please call Northwind Support");
                else
                {
                    val = HW.vars.DSOD[UnitNum].OffsetCenterVal[Chan];
                    val += ChangeVal;
                    // The check above keeps the sum in 1000–3000, so the cast back to ushort keeps
                    // its value.
                    HW.vars.DSOD[UnitNum].OffsetCenterVal[Chan] = (ushort)(val);
                    label8.Text = HW.vars.DSOD[UnitNum].OffsetCenterVal[Chan].ToString();
                }

            }
            else
            {
                if (HW.vars.DSOD[UnitNum].OffsetCenterValDiv10[Chan] + ChangeVal > 3000)
                    MessageBox.Show("calibration value too high. Please call Northwind Support");
                else if (HW.vars.DSOD[UnitNum].OffsetCenterValDiv10[Chan] + ChangeVal < 1000)
                    MessageBox.Show("calibration value too low. Please call Northwind Support");
                else
                {
                    val = HW.vars.DSOD[UnitNum].OffsetCenterValDiv10[Chan];
                    val += ChangeVal;
                    HW.vars.DSOD[UnitNum].OffsetCenterValDiv10[Chan] = (ushort)(val);
                    label8.Text = HW.vars.DSOD[UnitNum].OffsetCenterValDiv10[Chan].ToString();
                }
            }

            // The steps below run whether or not the value changed, so a refused step still resets
            // the view.
            ZoomFit.PerformClick();

            //Show results for channel we are calibrating
            if (Chan == 0)
            {
                CH1DispOn.PerformClick();
                CH2DispOff.PerformClick();
                // The offset is reset to the choice nearest 0 for the channel before its knob is
                // set up.
                HW.vars.DSOD[ActiveMSO].OffsetDbl[0] = FindNearestOffset(0, 0);
                SetupKnobOffset((byte)(Chan));
                tabVertical.SelectTab(0);
                toolStripCoupleDC.PerformClick();
                // Knob position 0 is used for the 5 and 50 cases and position 5 for the others.
                if (VDiv == 5 || VDiv == 50)
                    knobVDiv.Value = 0;
                else
                    knobVDiv.Value = 5;

            }
            else
            {
                CH2DispOn.PerformClick();
                CH1DispOff.PerformClick();
                HW.vars.DSOD[ActiveMSO].OffsetDbl[1] = FindNearestOffset(0, 1);
                SetupKnobOffset((byte)(Chan));
                tabVertical.SelectTab(1);
                toolStripCoupleDC2.PerformClick();
                if (VDiv == 5 || VDiv == 50)
                    knobVDiv2.Value = 0;
                else
                    knobVDiv2.Value = 5;

            }

            // Probe 1 picks the 1x menu item; any other value picks 10x.
            if (Probe == 1)
            {
                toolStripProb1x.PerformClick();
            }
            else
            {
                toolStripProb10x.PerformClick();
            }

            // Auto setup runs after channel, coupling and probe are set, and GoCap is clicked last
            // so it follows all of them.
            btnAuto.PerformClick();

            GoCap.PerformClick();




        }
    }
}
