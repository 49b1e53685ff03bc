/*
 * Sets up the main oscilloscope window and its shared state. The constructor creates the hardware
 * object and links it back to this form, sets up a 25 ms UI timer and serial error handlers, fills
 * display defaults and the sample-rate tables, then builds the designer controls and helper
 * dialogs. The Load handler runs afterwards: it parses command-line switches, hides calibration
 * controls, sizes the plot margins from font metrics, and probes and resets each connected unit.
 * It then drives many buttons through PerformClick so their own handlers set state, and last opens
 * a settings file. Values in Disp and HW.vars are assigned before the code that reads them, so
 * moving these steps can leave handlers working on unset fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
namespace MSO1800
{
    public partial class frmDSO : Form
    {
        /// <summary>
        /// Gets and sets the backing field m_value directly, with no range check.
        /// </summary>
        public double Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// en-US gives a fixed culture whose decimal separator is a period, whatever the PC's
        /// regional settings are.
        /// </summary>
        private CultureInfo cultureUSFmt = new CultureInfo("en-US");
        /// <summary>
        /// 0x00ff keeps only the low eight bits of a 16-bit word; 0x0100 below is bit 8, just above
        /// them.
        /// </summary>
        private ushort Mask8bit = 0x00ff;
        private ushort MaskValid8Bit = 0x0100;

        /// <summary>
        /// Index into the rate tables that Load assigns to knobRate after SetupKnobRate, replacing
        /// the earlier value of 14.
        /// </summary>
        private int DefaultRate = 12;

        /// <summary>
        /// Preallocated point buffers, one per trace and overlay, so they can be reused on each
        /// redraw; the eight log buffers hold 2000 points each.
        /// </summary>
        private Point[] pointsA = new Point[1000];
        private Point[] pointsLog0 = new Point[2000];
        private Point[] pointsLog1 = new Point[2000];
        private Point[] pointsLog2 = new Point[2000];
        private Point[] pointsLog3 = new Point[2000];
        private Point[] pointsLog4 = new Point[2000];
        private Point[] pointsLog5 = new Point[2000];
        private Point[] pointsLog6 = new Point[2000];
        private Point[] pointsLog7 = new Point[2000];

        /// <summary>
        /// The two-point arrays are sized for a single segment each, one start point and one end
        /// point.
        /// </summary>
        private Point[] pointsTrigVolts = new Point[2];
        private Point[] pointsOff = new Point[4];

        private Point[] pointsCurTTime = new Point[2];
        private Point[] pointsCurATime = new Point[2];
        private Point[] pointsCurBTime = new Point[2];

        private Point[] pointsCurAVolts = new Point[2];
        private Point[] pointsCurBVolts = new Point[2];

        private Point[] pointsGridH = new Point[410];
        private Point[] pointsGridV = new Point[36];

        
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public frmDSO()
        {
            // HW is created first and given a reference back to this form, because the loop below
            // and most later setup read HW.vars.
            HW = new mso19multi();
            HW.frm1 = this;
            ActiveMSO = 0;

            // The timer is created but not started here; at 25 ms it would tick about 40 times a
            // second. It is also passed into many HW calls in Load.
            timer1 = new System.Windows.Forms.Timer();
            timer1.Interval = 25;
            timer1.Tick += new EventHandler(timer1_Tick);

            // Hooks the same error handler to serial ports 0 to 7, so HW.vars.serialPort1 must
            // already hold at least eight ports.
            for (ushort i25 = 0; i25 < 8; i25++)
            {
                    HW.vars.serialPort1[i25].ErrorReceived += new SerialErrorReceivedEventHandler(serialPort1_ErrorReceived);
            }

           
            HW.vars.ShowDebugMessages = false;
            HW.vars.ShowDetectionMessages = false;
            SimulateDataStg = "";

            tmpTimerStat = false;
            tmpReadStat = false;

            // Each table has 24 slots, more than the 21 entries SetupRateList fills, so it must
            // run after these allocations.
            Disp.RateList = new int[24];
            Disp.TimeDivList = new int[24];
            Disp.TrigDelayMemory = new int[24];

            SetupRateList();

            Disp.ScreenDisplay = true;
            Disp.PrintColorScheme = 0;
            Disp.PrintRange = 3;
            AutoSetupMode = false;
            VersionNum = "V1.44b 1/27/2014";

            ModelStg = "MSO-28";
            FileVersion = 5;
            ActiveMSO = 0;

            Disp.EnableAdvancedMenus = false;
            Disp.EnableCalMode = false;
            Disp.EnableUserCalMode = false;
            Disp.CalFirstTimeCal = false;
            Disp.AnalogDataFilter = true;
            Disp.StartInGoMode = false;
            Disp.DisableUSBErrorDLG = false;
            Disp.ExitAfterCapture = false;
            Disp.SaveFileBeforeExit = false;
            Disp.LoadFileAtStart = false;
            Disp.KnobControlStyle = 'K';
            Disp.TimeOrSamples = 'T';
            Disp.DisplaySampleRate = true;
            Disp.FFTCustomVertScale = false;
            Disp.FFTCustomVertScaleTxt = "1.0";
            Disp.FFTCustomVertScaleNum = 1.0;
            Disp.FFTCustomVertUnits = "mV";

            Disp.PGScrollPos = 0;
            Disp.PGSelectionStartAddr = 0;
            Disp.PGSelectionEndAddr = 1024;
            Disp.PGSelectionFirstCh = 0;
            Disp.PGSelectionLastCh = 7;
            Disp.AbsoluteTime = false;
            tmpDSODSettings.InitDone = false;
            // Marks delay memory slots 0 through 22 with -1; the loop stops before index 23.
            for (ushort i26 = 0; i26 < 23; i26++)
            {
                Disp.TrigDelayMemory[i26] = -1;
            }
            Disp.NumDivisionsTall = 8;
            Disp.NumDivisionsWide = 200;
            Disp.HorzZoomStyle = 0;
            Disp.HorzZoomStylePG = 1;
            Disp.ScreenShotFileType = 1; //BMP = 0, PNG = 1
            Disp.DisplayMode = 1; //single = 0;  dual = 1
            Disp.vertLAZoomFactor = 10;
            Disp.vertLATraceHeight = 15;
            Disp.NumLAScreenCh = 8;
            Disp.ScrollPos = 0;
            Disp.StatelistScrollPos = 0;
            Disp.SPIScrollPos = 0;
            Disp.I2CScrollPos = 0;
            Disp.I2CAddressDecodeBits = 8; //could be 7
            Disp.DataArea.Y = 5;
            Disp.HorzZoomFactor = 1;
            Disp.CurAPos = 100;
            Disp.CurBPos = 200;

            // All three fonts are monospace at vertLAZoomFactor points, which is 10 here, so text
            // on the plot lines up in columns.
            Disp.FontLAChanName = new Font(FontFamily.GenericMonospace, (float)(Disp.vertLAZoomFactor));
            Disp.FontLA = new Font(FontFamily.GenericMonospace, (float)(Disp.vertLAZoomFactor));
            Disp.FontText = new Font(FontFamily.GenericMonospace, (float)(Disp.vertLAZoomFactor));

            Disp.Measurements = new bool[19];
            Disp.DispLAPulseWidth = 0;// negative pulse width

            // 1024 bytes matches PGSelectionEndAddr set above.
            tmpDSODSettings.PGData = new byte[1024];
            // InitializeComponent runs only after the Disp defaults are in place, and the helper
            // dialogs are created only after the controls exist.
            InitializeComponent();
            this.Resize += new EventHandler(frmDSO_Resize);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Setup receives a reference to this form before SetDefaults runs.
            Setup = new frmSetup();
            Setup.frm1 = this;
            FFTDlg = new FFTCalc();
            MeasureSetup = new frmMeasureSetup();
            Calibrate = new frmCalibrate();
            Setup.SetDefaults();
            Disp.MeasurementDispRange = 0;

               // Clears all 19 measurement flags after Setup.SetDefaults, then turns on only
               // indices 0, 1 and 2.
               for (ushort i28 = 0; i28 < 19; i28++)
                {
                    Disp.Measurements[i28] = false;
                }
                   Disp.Measurements[0] = true;
                   Disp.Measurements[1] = true;
                   Disp.Measurements[2] = true;
                   Disp.Measurements[13] = false;

            // Pens are built and the data area is sized from the current form size once the
            // defaults above are final.
            Setup.SetupPens();
            CalcDataAreaSize(this.Width, this.Height);
         
         
        }


      
        #region Form Event Code

        /// <summary>
        /// Called when the form is loaded, set default values.
        /// </summary>
        private void frmDSO_Load(object sender, EventArgs e)
        {
            helpProvider1.HelpNamespace = "mso28.chm";
            Disp.LineThickness = 1;    
       
            CH1.BackColor = this.BackColor;
            CH2.BackColor = this.BackColor;

              toolStripEditPG.Visible = false;
              btnTDR.Visible = false;

            for (int m = 0; m < HW.vars.TotalMSO; m++)
            {
                // Snaps each unit's stored volts-per-division for channels 0 and 1 to the nearest
                // valid setting before any knob shows it.
                HW.vars.DSOD[m].vDiv[0] = FindNearestVDiv(HW.vars.DSOD[m].vDiv[0], 0);  //update the gui with a valid vert setting
                HW.vars.DSOD[m].vDiv[1] = FindNearestVDiv(HW.vars.DSOD[m].vDiv[1], 1);  //update the gui with a valid vert setting
            }

            knobRate.Value = 14;


                Disp.DispCurAVolt = true;
                Disp.DispCurBVolt = true;
                Disp.DispCurATime = true;
                Disp.DispCurBTime = true;
           
           btnPG_GO_STOP.BackColor = Color.Green;
           btnPG_GO_STOP.Visible = false;

           toolStripFFTSetup.Top = GoCap.Top;

          
               
           btnDataLogPlus.Visible = false;
           btnDataLogMinus.Visible = false;
            
            
            Disp.AutoSaveSettingsData = true;
                Disp.DataLogCounter = 0;
                Disp.DataLogFileName = "DL";
                Disp.DataLogFolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Disp.DataLog = false;
                Disp.DataLogFileOpen = false;
                Disp.DataLogFileLastOpened = "";
                Disp.LoadMemoryFromDatalogFiles = false;

            // PerformClick runs each item's Click handler, so state is set the same way a user
            // click would set it.
            FFTDispFFT.PerformClick();
            FFTDispFFT2.PerformClick();

            // Base name of the settings file; below it is joined with the executable's folder and
            // ".msd".
            HW.vars.FileSettingsLoad = "MSO_Settings";
            String vStr =Application.ProductVersion.ToString();
            String MyPath = Application.StartupPath.ToString();
           

            // Default read wait for unit 0 only; the W0 to W50 switches below replace it, and a
            // later switch wins over an earlier one.
            HW.vars.DSOD[0].ReadRawWait = 21;
            // GetCommandLineArgs includes the program path at index 0, so it is tested along with
            // the real switches. Each test compares the upper-cased argument exactly, so "go" and
            // "GO" both match.
            string[] aArgs = System.Environment.GetCommandLineArgs();
            for (int i = 0; i < aArgs.Length;i++ )
                {
                    string MyString = aArgs[i];
                    if (MyString.ToUpper() == "CAL")
                    {
                        Disp.EnableCalMode = true;
                    }
                    if (MyString.ToUpper() == "OFFSET")
                    {
                        Disp.EnableUserCalMode = true;
                    }
                    if (MyString.ToUpper() == "ADVANCED")
                    {
                        Disp.EnableAdvancedMenus = true;
                    }
                    if (MyString.ToUpper() == "GO")
                    {
                        Disp.StartInGoMode = true;
                    }
                    if (MyString.ToUpper() == "EXITAFTERUNPLG")
                    {
                        Disp.DisableUSBErrorDLG = true;
                    }
                    if (MyString.ToUpper() == "FILTEROFF")
                    {
                        Disp.AnalogDataFilter = false;
                    }
                    if (MyString.ToUpper() == "EXITAFTERCAPTURE")
                    {
                        Disp.ExitAfterCapture = true;
                    }
                    // The prefix test ignores case, but Substring(18) keeps the rest of the
                    // argument as typed. For example "SaveFileBeforeExitc:\\run.msd" leaves
                    // "c:\\run.msd", since the prefix is 18 characters long.
                    if (MyString.ToUpper().StartsWith("SAVEFILEBEFOREEXIT"))
                    {
                        Disp.SaveFileBeforeExit = true;
                        Disp.SaveFileUser = MyString.Substring(18);
                        if (Disp.SaveFileUser == null)
                        {
                            MessageBox.Show("Error: The SAVEFILEBEFOREEXIT option must include a file name. SAVEFILEBEFOREEXITc:\\myfile.msd");
                            Disp.SaveFileBeforeExit = false;
                        }
                        else if (Disp.SaveFileUser.ToUpper().EndsWith(".MSD")==false)
                        {
                            MessageBox.Show("Error: File name: " + Disp.SaveFileUser + "should end with .MSD");
                            Disp.SaveFileBeforeExit = false;
                        }
                        
                    }
                    // Same pattern as above with the 8-character LOADFILE prefix.
                    // "LOADFILEc:\\a.msd" yields "c:\\a.msd", which is opened at the end of Load
                    // in place of the default settings file.
                    if (MyString.ToUpper().StartsWith("LOADFILE"))
                    {
                        Disp.LoadFileAtStart = true;
                        Disp.LoadFileUser =MyString.Substring(8);

                        if (Disp.LoadFileUser == null)
                        {
                            MessageBox.Show("Error: The LOADFILE option must include a file name. LOADFILEc:\\myfile.msd");
                            Disp.LoadFileAtStart = false;
                        }
                        else if (Disp.LoadFileUser.ToUpper().EndsWith(".MSD") == false)
                        {
                            MessageBox.Show("Error: File name: " + Disp.LoadFileUser + "should end with .MSD");
                            Disp.LoadFileAtStart = false;
                        }
                    }
                    if (MyString.ToUpper() == "W0")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 0;
                    }
                    if (MyString.ToUpper() == "W5")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 5;
                    }
                    if (MyString.ToUpper() == "W10")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 10;
                    }
                    if (MyString.ToUpper() == "W15")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 15;
                    }
                    if (MyString.ToUpper() == "W20")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 20;
                    }
                    if (MyString.ToUpper() == "W25")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 25;
                    }
                    if (MyString.ToUpper() == "W30")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 30;
                    }
                    if (MyString.ToUpper() == "W40")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 40;
                    }
                    if (MyString.ToUpper() == "W50")
                    {
                        HW.vars.DSOD[0].ReadRawWait = 50;
                    }
                    
                  
                    
                }

            
                // Calibration controls stay hidden unless their switch was given. Even in CAL mode
                // the 200 variants stay hidden, and btnCalVbit200 is hidden either way.
                if (Disp.EnableUserCalMode == false)
                {
                    cbUserCal.Visible = false;
                    bUpUser.Visible = false;
                    label8.Visible = false;
                    bDownUser.Visible = false;
                    lUser1.Visible = false;
                    lUser2.Visible = false;
                    bWriteEEPUser.Visible = false;
                }
                if (Disp.EnableCalMode == false)
                {
                    CalOffsetBoth.Visible = false;
                    btnCalVbit200.Visible = false;
                    btnCalibrate200.Visible = false;
                    btnCalVbit.Visible = false;
                    btnCalibrate.Visible = false;
                    btnCalibrateStop.Visible = false;
                    tbCalData.Visible = false;
                    tbCalData200.Visible = false;

                    labelCalCH1.Visible = false;
                    tbCalVbit10_CH1.Visible = false;
                    tbCalVbit_CH1.Visible = false;
                    tbCalVbit200msa_CH1.Visible = false;
                    tbCalOffset10_CH1.Visible = false;
                    tbCalOffset_CH1.Visible = false;
                    btnCalVbit10.Visible = false;
                    ebSerialNum.Visible = false;
                    labelCALSN.Visible = false;
                    label_offset10_CH1.Visible = false;
                    label_offset10_CH2.Visible = false;
                    bEraseEPP.Visible = false;
                    bReadEprom.Visible = false;
                    bWriteEEP.Visible = false;

                    labelCalCH2.Visible = false;
                    tbCalOffset10_CH2.Visible = false;
                    tbCalVbit10_CH2.Visible = false;
                    tbCalVbit_CH2.Visible = false;
                    btnCalVbit10_CH2.Visible = false;
                    btnCalVbit_CH2.Visible = false;
                    btnCalibrate_CH2.Visible = false;
                    tbCalOffset_CH2.Visible = false;
                    bClearStatBoxes.Visible = false;

                   
                }
                else
                {
                tbCalVbit200msa_CH1.Visible = false;
                btnCalibrate200.Visible = false;
                tbCalData200.Visible = false;
                }
            btnCalVbit200.Visible = false;
                
            checkboxScrollmode.Visible = false;

            Disp.SPIFirstCommand = 0;
            Disp.SPILastCommand = 0;
            Disp.SPICommandListCount = 0;
            Disp.SPIStoreBits = false;
            Disp.SPIBitOrderLSBMSB = true;

            Disp.I2CFirstCommand = 0;
            Disp.I2CLastCommand = 0;
            Disp.I2CCommandListCount = 0;
                  
            // Starting margins; the left margins are then replaced with values measured from the
            // font.
            Disp.MarginLeft = 70;
            Disp.MarginRight = 10;
            Disp.MarginTop = 10;
            Disp.MarginBottom = 10;

           
            // The left margin is wide enough for the longest axis label in FontText. If
            // "-999.999mV" measures 60 px, then 60 × 1.2 = 72, plus 10 gives 82. Any result under
            // 50 is raised to 50.
            Graphics _graphics = CreateGraphics();
            String MarginString = "-999.999mV";
            SizeF MyStringSize = new SizeF();
            MyStringSize = _graphics.MeasureString(MarginString, Disp.FontText);
            Disp.MarginLeft = (int)(((float)MyStringSize.Width) * 1.2);
            Disp.MarginLeft = Disp.MarginLeft + 10;
            if (Disp.MarginLeft < 50) Disp.MarginLeft = 50;


            // The FFT margin uses the shorter label and no extra 10 px. A 36 px width gives 43,
            // which the floor raises to 50.
            MarginString = "-999mV";
            MyStringSize = _graphics.MeasureString(MarginString, Disp.FontText);
            Disp.MarginLeftFFT = (int)(((float)MyStringSize.Width) * 1.2);
            if (Disp.MarginLeftFFT < 50) Disp.MarginLeftFFT = 50;
            // The Graphics from CreateGraphics is released here because it is not needed after
            // measuring.
            _graphics.Dispose();

            FFTResetOff.PerformClick();
            toolStripFFTType.SelectedIndex = 0;
            toolStripFFTWindow.SelectedIndex = 0;
            cbFFTVertscale.SelectedIndex = 3;

            FFTResetOff2.PerformClick();

            this.AllowDrop = true;
          

            toolStripProb1x.PerformClick();
            toolStripCoupleAC.PerformClick();
            Disp.DispDSOMem = false;
            Disp.LADispTimingMem = false;
            Disp.vertLATraceHeight = 20;
            Status.Visible = false;
            ZoomFit.PerformClick();
            // Probing runs before the EEPROM read and the voltage conversion, which work on unit 0
            // and ActiveMSO.
            HW.SearchReg(timer1);
            
            // Reads EEPROM page 0 of unit 0 only if it has not been read yet, so that the
            // calibration values are present before VoltageConvert uses them.
            if (HW.ReadEpromPageStat[0] == false) HW.ReadEpromPage(HW.vars.serialPort1[0], timer1, 0, 0);  //make sure we have cal settings for active HW

            HW.VoltageConvert(timer1, ActiveMSO);
            Disp.CurAVoltsPosDbl = 639.0;
            Disp.CurBVoltsPosDbl = 383.0;
            // Cursor A and cursor B are placed at the raw positions for +500 and -500 in channel 0
            // of unit 0; this is only valid after VoltageConvert has run.
            Disp.CurAVoltsPosDbl = CalcRawCursorValueFromVoltage(500.0, 0, 0);
            Disp.CurBVoltsPosDbl = CalcRawCursorValueFromVoltage(-500.0, 0, 0);

            this.Text = ModelStg + "Mixed Signal Oscilloscope";

            // Resets each detected unit in turn and blocks the UI thread for 500 ms after each
            // one, so two units add one second to startup.
            for (int h = 0; h < HW.vars.TotalMSO; h++)
            {
                    HW.ResetFSM(HW.vars.serialPort1[h], timer1, HW.vars.DSOD[h].HardwareStatus, HW.vars.DSOD[h].DSOCtlBase, h);
                    Thread.Sleep(500);
            }
            btnSPI.Checked = false;
            btnI2C.Checked = false;
            btnStatelist.Checked = false;
            btnTimingLA.Checked = false;

            TrigEdgeRising.PerformClick();

            // The rate knob is set up from the tables filled by SetupRateList before DefaultRate
            // is applied.
            SetupKnobRate();
            knobRate.Value = DefaultRate;
            cbTrigDelay.SelectedIndex = 0;
         
            
            hScrollBar1.Minimum = 0;
            hScrollBar1.Maximum = 1000;

            // The vertical bar covers -512 to 512, centred on zero.
            vScrollBar1.Minimum = -512;
            vScrollBar1.Maximum = 512;

            vScrollBarLA.Minimum = 0;
            vScrollBarLA.SmallChange = 10;
            // The logic-analyser bar steps by 10 over a range of 80, one step for each of the 8
            // channels.
            vScrollBarLA.Maximum = vScrollBarLA.SmallChange * 8;
            vScrollBarLA.Value = 0;

            sbTimeCurA.Minimum = 0;
            sbTimeCurB.Minimum = 0;
            sbTimeCurA.Maximum = 1000;
            sbTimeCurB.Maximum = 1000;
           
            btnAuto.PerformClick();

            knobOffset.Value = 16;
            knobOffset2.Value = 16;
            knobTriggerLevel.Value = 16;

            DisplayBtns();              
            SetupKnobVDiv();

            knobVDiv.Value = 8;
            knobVDiv2.Value = 8;
            btnTimingMSO.PerformClick();
            
            GoCapButtonSetup();


            // ExecutablePath gives the folder that loadPath is built from below.
            FilePath = Application.ExecutablePath;
            FileLoadBasicSettings();

           

            System.IO.FileInfo loadInfo = new System.IO.FileInfo(FilePath);

                string loadPath = loadInfo.DirectoryName + "\\" + HW.vars.FileSettingsLoad + ".msd";
                sbVoltCurA.Value = (int)Disp.CurAVoltsPosDbl;
                sbVoltCurB.Value = (int)Disp.CurBVoltsPosDbl;
                // The ranges are set again before the values are assigned, because setting a
                // scroll bar Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
                // CurAPos 100 and CurBPos 200 fit within 0..1000.
                sbTimeCurA.Minimum = 0;
                sbTimeCurB.Minimum = 0;
                sbTimeCurA.Maximum = 1000;
                sbTimeCurB.Maximum = 1000;
                sbTimeCurA.Value = Disp.CurAPos;
                sbTimeCurB.Value = Disp.CurBPos;
                
                // Syncs the paired on/off menu checks with each channel's stored display flag for
                // the active unit.
                if (HW.vars.DSOD[ActiveMSO].Display[0])
                {
                    CH1DispOn.Checked = true;
                    CH1DispOff.Checked = false;
                }
                else
                {
                    CH1DispOn.Checked = false;
                    CH1DispOff.Checked = true;
                }

                if (HW.vars.DSOD[ActiveMSO].Display[1])
                {
                    CH2DispOn.Checked = true;
                    CH2DispOff.Checked = false;
                }
                else
                {
                    CH2DispOn.Checked = false;
                    CH2DispOff.Checked = true;
                }

            // A file named on the command line replaces the default settings file, which is the
            // executable's folder plus "\\MSO_Settings.msd".
            if (Disp.LoadFileAtStart)
            {
                FileOpenBody(Disp.LoadFileUser);
            }
            else
            {
                FileOpenBody(loadPath);
            }


            // Waits two seconds on the UI thread before starting capture, so the settings from the
            // file opened above are applied first.
            if (Disp.StartInGoMode)
            {
                Thread.Sleep(2000);
                GoCap.PerformClick();
            }


           
           
        }

        /// <summary>
        /// Fills RateList in ascending order of rate and TimeDivList in descending order, with the
        /// same index pairing the two. The count stored first selects which block runs; 21 is
        /// stored here, so the 21-entry block below is the one that runs.
        /// </summary>
        public void SetupRateList()
        {
            HW.vars.NumSampleRates =21;
            if (HW.vars.NumSampleRates == 22)
            {
             
                      Disp.RateList[21] = 2000000000;
                      Disp.RateList[20] = 1000000000;
                      Disp.RateList[19] = 200000000;
                      Disp.RateList[18] = 100000000;
                      Disp.RateList[17] = 50000000;
                      Disp.RateList[16] = 20000000;
                      Disp.RateList[15] = 10000000;
                      Disp.RateList[14] = 5000000;
                      Disp.RateList[13] = 2000000;
                      Disp.RateList[12] = 1000000;
                      Disp.RateList[11] = 500000;
                      Disp.RateList[10] = 200000; //recomended slowest high speed sample rate
                      Disp.RateList[9] = 100000;
                      Disp.RateList[8] = 50000;
                      Disp.RateList[7] = 20000;
                      Disp.RateList[6] = 10000;
                      Disp.RateList[5] = 5000;
                      Disp.RateList[4] = 2000;
                      Disp.RateList[3] = 1000;
                      Disp.RateList[2] = 500;
                      Disp.RateList[1] = 200;
                      Disp.RateList[0] = 100;

                      Disp.TimeDivList[21] = 50;
                      Disp.TimeDivList[20] = 100;
                      Disp.TimeDivList[19] = 500;
                      Disp.TimeDivList[18] = 1000;
                      Disp.TimeDivList[17] = 2000;
                      Disp.TimeDivList[16] = 5000;
                      Disp.TimeDivList[15] = 10000;
                      Disp.TimeDivList[14] = 20000;
                      Disp.TimeDivList[13] = 50000;
                      Disp.TimeDivList[12] = 100000;
                      Disp.TimeDivList[11] = 200000;
                      Disp.TimeDivList[10] = 500000;
                      Disp.TimeDivList[9] = 1000000;
                      Disp.TimeDivList[8] = 2000000;
                      Disp.TimeDivList[7] = 5000000;
                      Disp.TimeDivList[6] = 10000000;
                      Disp.TimeDivList[5] = 20000000;
                      Disp.TimeDivList[4] = 50000000;
                      Disp.TimeDivList[3] = 100000000;
                      Disp.TimeDivList[2] = 200000000;
                      Disp.TimeDivList[1] = 500000000;
                      Disp.TimeDivList[0] = 1000000000;
                     
           
            }
            else if (HW.vars.NumSampleRates == 21)
            {

                // Every pair in this block has a product of 1e11. For example index 20 is
                // 2000000000 × 50, and index 0 is 200 × 500000000, so a faster rate always pairs
                // with a smaller time per division.
                Disp.RateList[20] = 2000000000;
                Disp.RateList[19] = 1000000000;
                Disp.RateList[18] = 200000000;
                Disp.RateList[17] = 100000000;
                Disp.RateList[16] = 50000000;
                Disp.RateList[15] = 20000000;
                Disp.RateList[14] = 10000000;
                Disp.RateList[13] = 5000000;
                Disp.RateList[12] = 2000000;
                Disp.RateList[11] = 1000000;
                Disp.RateList[10] = 500000;
                Disp.RateList[9] = 200000; //recomended slowest high speed sample rate
                Disp.RateList[8] = 100000;
                Disp.RateList[7] = 50000;
                Disp.RateList[6] = 20000;
                Disp.RateList[5] = 10000;
                Disp.RateList[4] = 5000;
                Disp.RateList[3] = 2000;
                Disp.RateList[2] = 1000;
                Disp.RateList[1] = 500;
                Disp.RateList[0] = 200;

                Disp.TimeDivList[20] = 50;
                Disp.TimeDivList[19] = 100;
                Disp.TimeDivList[18] = 500;
                Disp.TimeDivList[17] = 1000;
                Disp.TimeDivList[16] = 2000;
                Disp.TimeDivList[15] = 5000;
                Disp.TimeDivList[14] = 10000;
                Disp.TimeDivList[13] = 20000;
                Disp.TimeDivList[12] = 50000;
                Disp.TimeDivList[11] = 100000;
                Disp.TimeDivList[10] = 200000;
                Disp.TimeDivList[9] = 500000;
                Disp.TimeDivList[8] = 1000000;
                Disp.TimeDivList[7] = 2000000;
                Disp.TimeDivList[6] = 5000000;
                Disp.TimeDivList[5] = 10000000;
                Disp.TimeDivList[4] = 20000000;
                Disp.TimeDivList[3] = 50000000;
                Disp.TimeDivList[2] = 100000000;
                Disp.TimeDivList[1] = 200000000;
                Disp.TimeDivList[0] = 500000000;

            }
            else
            {
                Disp.RateList[15] = 2000000000;
                Disp.RateList[14] = 1000000000;
                Disp.RateList[13] = 200000000;
                Disp.RateList[12] = 100000000;
                Disp.RateList[11] = 50000000;
                Disp.RateList[10] = 20000000;
                Disp.RateList[9] = 10000000;
                Disp.RateList[8] = 5000000;
                Disp.RateList[7] = 2000000;
                Disp.RateList[6] = 1000000;
                Disp.RateList[5] = 500000;
                Disp.RateList[4] = 200000; //recomended slowest high speed sample rate
                Disp.RateList[3] = 100000;
                Disp.RateList[2] = 50000;
                Disp.RateList[1] = 20000;
                Disp.RateList[0] = 1000; //slowest sample mode

                Disp.TimeDivList[15] = 50; 
                Disp.TimeDivList[14] = 100; 
                Disp.TimeDivList[13] = 500; 
                Disp.TimeDivList[12] = 1000; 
                Disp.TimeDivList[11] = 2000; 
                Disp.TimeDivList[10] = 5000; 
                Disp.TimeDivList[9] = 10000;
                Disp.TimeDivList[8] = 20000; 
                Disp.TimeDivList[7] = 50000; 
                Disp.TimeDivList[6] = 100000; 
                Disp.TimeDivList[5] = 200000; 
                Disp.TimeDivList[4] = 500000; 
                Disp.TimeDivList[3] =  1000000; 
                Disp.TimeDivList[2] =  2000000;
                Disp.TimeDivList[1] =  5000000;
                Disp.TimeDivList[0] =  10000000; //slowest sample mode

            }
        
        
        }
        #endregion

    }
}
