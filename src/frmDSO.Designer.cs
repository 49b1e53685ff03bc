namespace MSO1800
{
    partial class frmDSO
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.CH1DispOn = new System.Windows.Forms.ToolStripMenuItem();
            this.CH1DispOff = new System.Windows.Forms.ToolStripMenuItem();
            this.CH2DispOn = new System.Windows.Forms.ToolStripMenuItem();
            this.CH2DispOff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProb1x = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripProb10x = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCoupleAC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCoupleDC = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCoupleDC2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTrigger = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigEdgeRising = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigEdgeFalling = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.TrigSourceDSO = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigSourceDSO2 = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigSourceLA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.TrigModeEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigModePulseGT = new System.Windows.Forms.ToolStripMenuItem();
            this.TrigModePulseLT = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripEditPG = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnTimingMSO = new System.Windows.Forms.ToolStripButton();
            this.btnTimingLA = new System.Windows.Forms.ToolStripButton();
            this.btnFFT = new System.Windows.Forms.ToolStripButton();
            this.btnSPI = new System.Windows.Forms.ToolStripButton();
            this.btnI2C = new System.Windows.Forms.ToolStripButton();
            this.btnStatelist = new System.Windows.Forms.ToolStripButton();
            this.btnTDR = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.ZoomFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripFFTSetup = new System.Windows.Forms.ToolStrip();
            this.FFTDispFFT = new System.Windows.Forms.ToolStripButton();
            this.FFTResetOff = new System.Windows.Forms.ToolStripButton();
            this.toolStripFFTType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripFFTWindow = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripFFTSetup2 = new System.Windows.Forms.ToolStrip();
            this.FFTDispFFT2 = new System.Windows.Forms.ToolStripButton();
            this.FFTResetOff2 = new System.Windows.Forms.ToolStripButton();
            this.GoCap = new System.Windows.Forms.Button();
            this.btnAuto = new System.Windows.Forms.Button();
            this.btnNormal = new System.Windows.Forms.Button();
            this.cbTrigDelay = new System.Windows.Forms.ComboBox();
            this.btnPG_GO_STOP = new System.Windows.Forms.Button();
            this.lblRate = new System.Windows.Forms.Label();
            this.knobRate = new KnobControl.KnobControl();
            this.lblTrigLevel = new System.Windows.Forms.Label();
            this.knobTriggerLevel = new KnobControl.KnobControl();
            this.lblTrigWord = new System.Windows.Forms.Label();
            this.tbTrigWord = new System.Windows.Forms.TextBox();
            this.lblTrigWidth = new System.Windows.Forms.Label();
            this.tbTrigWidth = new System.Windows.Forms.TextBox();
            this.cbFFTVertscale = new System.Windows.Forms.ComboBox();
            this.checkboxScrollmode = new System.Windows.Forms.CheckBox();
            this.btnDataLogPlus = new System.Windows.Forms.Button();
            this.btnDataLogMinus = new System.Windows.Forms.Button();
            this.tabVertical = new System.Windows.Forms.TabControl();
            this.CH1 = new System.Windows.Forms.TabPage();
            this.lblVDiv = new System.Windows.Forms.Label();
            this.knobVDiv = new KnobControl.KnobControl();
            this.lblOffset = new System.Windows.Forms.Label();
            this.knobOffset = new KnobControl.KnobControl();
            this.CH2 = new System.Windows.Forms.TabPage();
            this.lblVDiv2 = new System.Windows.Forms.Label();
            this.knobVDiv2 = new KnobControl.KnobControl();
            this.lblOffset2 = new System.Windows.Forms.Label();
            this.knobOffset2 = new KnobControl.KnobControl();
            this.grpUnits = new System.Windows.Forms.GroupBox();
            this.rdMSO0 = new System.Windows.Forms.RadioButton();
            this.rdMSO1 = new System.Windows.Forms.RadioButton();
            this.rdMSO2 = new System.Windows.Forms.RadioButton();
            this.rdMSO3 = new System.Windows.Forms.RadioButton();
            this.rdMSO4 = new System.Windows.Forms.RadioButton();
            this.rdMSO5 = new System.Windows.Forms.RadioButton();
            this.rdMSO6 = new System.Windows.Forms.RadioButton();
            this.rdMSO7 = new System.Windows.Forms.RadioButton();
            this.grpCursors = new System.Windows.Forms.GroupBox();
            this.sbTimeCurA = new System.Windows.Forms.HScrollBar();
            this.sbTimeCurB = new System.Windows.Forms.HScrollBar();
            this.sbVoltCurA = new System.Windows.Forms.VScrollBar();
            this.sbVoltCurB = new System.Windows.Forms.VScrollBar();
            this.labelCALSN = new System.Windows.Forms.Label();
            this.ebSerialNum = new System.Windows.Forms.TextBox();
            this.bReadEprom = new System.Windows.Forms.Button();
            this.bWriteEEP = new System.Windows.Forms.Button();
            this.bEraseEPP = new System.Windows.Forms.Button();
            this.bClearStatBoxes = new System.Windows.Forms.Button();
            this.btnCalibrateStop = new System.Windows.Forms.Button();
            this.CalOffsetBoth = new System.Windows.Forms.Button();
            this.labelCalCH1 = new System.Windows.Forms.Label();
            this.btnCalibrate = new System.Windows.Forms.Button();
            this.tbCalData = new System.Windows.Forms.TextBox();
            this.tbCalOffset_CH1 = new System.Windows.Forms.TextBox();
            this.btnCalVbit = new System.Windows.Forms.Button();
            this.tbCalVbit_CH1 = new System.Windows.Forms.TextBox();
            this.btnCalVbit10 = new System.Windows.Forms.Button();
            this.tbCalVbit10_CH1 = new System.Windows.Forms.TextBox();
            this.label_offset10_CH1 = new System.Windows.Forms.Label();
            this.tbCalOffset10_CH1 = new System.Windows.Forms.TextBox();
            this.btnCalibrate200 = new System.Windows.Forms.Button();
            this.tbCalData200 = new System.Windows.Forms.TextBox();
            this.btnCalVbit200 = new System.Windows.Forms.Button();
            this.tbCalVbit200msa_CH1 = new System.Windows.Forms.TextBox();
            this.labelCalCH2 = new System.Windows.Forms.Label();
            this.btnCalibrate_CH2 = new System.Windows.Forms.Button();
            this.tbCalOffset_CH2 = new System.Windows.Forms.TextBox();
            this.btnCalVbit_CH2 = new System.Windows.Forms.Button();
            this.tbCalVbit_CH2 = new System.Windows.Forms.TextBox();
            this.btnCalVbit10_CH2 = new System.Windows.Forms.Button();
            this.tbCalVbit10_CH2 = new System.Windows.Forms.TextBox();
            this.label_offset10_CH2 = new System.Windows.Forms.Label();
            this.tbCalOffset10_CH2 = new System.Windows.Forms.TextBox();
            this.lUser1 = new System.Windows.Forms.Label();
            this.cbUserCal = new System.Windows.Forms.ComboBox();
            this.bUpUser = new System.Windows.Forms.Button();
            this.bDownUser = new System.Windows.Forms.Button();
            this.lUser2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.bWriteEEPUser = new System.Windows.Forms.Button();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.vScrollBarLA = new System.Windows.Forms.VScrollBar();
            this.Status = new System.Windows.Forms.Label();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStripFFTSetup.SuspendLayout();
            this.toolStripFFTSetup2.SuspendLayout();
            this.tabVertical.SuspendLayout();
            this.CH1.SuspendLayout();
            this.CH2.SuspendLayout();
            this.grpUnits.SuspendLayout();
            this.grpCursors.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChannel,
            this.mnuTrigger,
            this.mnuTools});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1280, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuChannel
            // 
            this.mnuChannel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CH1DispOn,
            this.CH1DispOff,
            this.CH2DispOn,
            this.CH2DispOff,
            this.toolStripSeparator1,
            this.toolStripProb1x,
            this.toolStripProb10x,
            this.toolStripSeparator2,
            this.toolStripCoupleAC,
            this.toolStripCoupleDC,
            this.toolStripCoupleDC2});
            this.mnuChannel.Name = "mnuChannel";
            this.mnuChannel.Size = new System.Drawing.Size(63, 20);
            this.mnuChannel.Text = "Channel";
            // 
            // CH1DispOn
            // 
            this.CH1DispOn.Name = "CH1DispOn";
            this.CH1DispOn.Size = new System.Drawing.Size(180, 22);
            this.CH1DispOn.Text = "A1 On";
            this.CH1DispOn.Click += new System.EventHandler(this.CH1DispOn_Click);
            // 
            // CH1DispOff
            // 
            this.CH1DispOff.Name = "CH1DispOff";
            this.CH1DispOff.Size = new System.Drawing.Size(180, 22);
            this.CH1DispOff.Text = "A1 Off";
            this.CH1DispOff.Click += new System.EventHandler(this.CH1DispOff_Click);
            // 
            // CH2DispOn
            // 
            this.CH2DispOn.Name = "CH2DispOn";
            this.CH2DispOn.Size = new System.Drawing.Size(180, 22);
            this.CH2DispOn.Text = "A2 On";
            this.CH2DispOn.Click += new System.EventHandler(this.CH2DispOn_Click);
            // 
            // CH2DispOff
            // 
            this.CH2DispOff.Name = "CH2DispOff";
            this.CH2DispOff.Size = new System.Drawing.Size(180, 22);
            this.CH2DispOff.Text = "A2 Off";
            this.CH2DispOff.Click += new System.EventHandler(this.CH2DispOff_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // toolStripProb1x
            // 
            this.toolStripProb1x.Name = "toolStripProb1x";
            this.toolStripProb1x.Size = new System.Drawing.Size(180, 22);
            this.toolStripProb1x.Text = "Probe 1x";
            this.toolStripProb1x.Click += new System.EventHandler(this.toolStripProb1x_Click);
            // 
            // toolStripProb10x
            // 
            this.toolStripProb10x.Name = "toolStripProb10x";
            this.toolStripProb10x.Size = new System.Drawing.Size(180, 22);
            this.toolStripProb10x.Text = "Probe 10x";
            this.toolStripProb10x.Click += new System.EventHandler(this.toolStripProb10x_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
            // 
            // toolStripCoupleAC
            // 
            this.toolStripCoupleAC.Name = "toolStripCoupleAC";
            this.toolStripCoupleAC.Size = new System.Drawing.Size(180, 22);
            this.toolStripCoupleAC.Text = "A1 AC";
            this.toolStripCoupleAC.Click += new System.EventHandler(this.toolStripCoupleAC_Click);
            // 
            // toolStripCoupleDC
            // 
            this.toolStripCoupleDC.Name = "toolStripCoupleDC";
            this.toolStripCoupleDC.Size = new System.Drawing.Size(180, 22);
            this.toolStripCoupleDC.Text = "A1 DC";
            this.toolStripCoupleDC.Click += new System.EventHandler(this.toolStripCoupleDC_Click);
            // 
            // toolStripCoupleDC2
            // 
            this.toolStripCoupleDC2.Name = "toolStripCoupleDC2";
            this.toolStripCoupleDC2.Size = new System.Drawing.Size(180, 22);
            this.toolStripCoupleDC2.Text = "A2 DC";
            this.toolStripCoupleDC2.Click += new System.EventHandler(this.toolStripCoupleDC2_Click);
            // 
            // mnuTrigger
            // 
            this.mnuTrigger.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TrigEdgeRising,
            this.TrigEdgeFalling,
            this.toolStripSeparator3,
            this.TrigSourceDSO,
            this.TrigSourceDSO2,
            this.TrigSourceLA,
            this.toolStripSeparator4,
            this.TrigModeEdge,
            this.TrigModePulseGT,
            this.TrigModePulseLT});
            this.mnuTrigger.Name = "mnuTrigger";
            this.mnuTrigger.Size = new System.Drawing.Size(59, 20);
            this.mnuTrigger.Text = "Trigger";
            // 
            // TrigEdgeRising
            // 
            this.TrigEdgeRising.Name = "TrigEdgeRising";
            this.TrigEdgeRising.Size = new System.Drawing.Size(180, 22);
            this.TrigEdgeRising.Text = "Rising edge";
            this.TrigEdgeRising.Click += new System.EventHandler(this.TrigEdgeRising_Click);
            // 
            // TrigEdgeFalling
            // 
            this.TrigEdgeFalling.Name = "TrigEdgeFalling";
            this.TrigEdgeFalling.Size = new System.Drawing.Size(180, 22);
            this.TrigEdgeFalling.Text = "Falling edge";
            this.TrigEdgeFalling.Click += new System.EventHandler(this.TrigEdgeFalling_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
            // 
            // TrigSourceDSO
            // 
            this.TrigSourceDSO.Name = "TrigSourceDSO";
            this.TrigSourceDSO.Size = new System.Drawing.Size(180, 22);
            this.TrigSourceDSO.Text = "A1";
            this.TrigSourceDSO.Click += new System.EventHandler(this.TrigSourceDSO_Click);
            // 
            // TrigSourceDSO2
            // 
            this.TrigSourceDSO2.Name = "TrigSourceDSO2";
            this.TrigSourceDSO2.Size = new System.Drawing.Size(180, 22);
            this.TrigSourceDSO2.Text = "A2";
            this.TrigSourceDSO2.Click += new System.EventHandler(this.TrigSourceDSO2_Click);
            // 
            // TrigSourceLA
            // 
            this.TrigSourceLA.Name = "TrigSourceLA";
            this.TrigSourceLA.Size = new System.Drawing.Size(180, 22);
            this.TrigSourceLA.Text = "Logic pattern";
            this.TrigSourceLA.Click += new System.EventHandler(this.TrigSourceLA_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(177, 6);
            // 
            // TrigModeEdge
            // 
            this.TrigModeEdge.Name = "TrigModeEdge";
            this.TrigModeEdge.Size = new System.Drawing.Size(180, 22);
            this.TrigModeEdge.Text = "Edge";
            this.TrigModeEdge.Click += new System.EventHandler(this.TrigModeEdge_Click);
            // 
            // TrigModePulseGT
            // 
            this.TrigModePulseGT.Name = "TrigModePulseGT";
            this.TrigModePulseGT.Size = new System.Drawing.Size(180, 22);
            this.TrigModePulseGT.Text = "Pulse width >";
            this.TrigModePulseGT.Click += new System.EventHandler(this.TrigModePulseGT_Click);
            // 
            // TrigModePulseLT
            // 
            this.TrigModePulseLT.Name = "TrigModePulseLT";
            this.TrigModePulseLT.Size = new System.Drawing.Size(180, 22);
            this.TrigModePulseLT.Text = "Pulse width <";
            this.TrigModePulseLT.Click += new System.EventHandler(this.TrigModePulseLT_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripEditPG});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(46, 20);
            this.mnuTools.Text = "Tools";
            // 
            // toolStripEditPG
            // 
            this.toolStripEditPG.Name = "toolStripEditPG";
            this.toolStripEditPG.Size = new System.Drawing.Size(201, 22);
            this.toolStripEditPG.Text = "Edit pattern generator";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnTimingMSO,
            this.btnTimingLA,
            this.btnFFT,
            this.btnSPI,
            this.btnI2C,
            this.btnStatelist,
            this.btnTDR,
            this.toolStripSeparator5,
            this.ZoomFit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1280, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnTimingMSO
            // 
            this.btnTimingMSO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTimingMSO.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTimingMSO.Name = "btnTimingMSO";
            this.btnTimingMSO.Size = new System.Drawing.Size(35, 22);
            this.btnTimingMSO.Text = "MSO";
            this.btnTimingMSO.Click += new System.EventHandler(this.btnTimingMSO_Click);
            // 
            // btnTimingLA
            // 
            this.btnTimingLA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTimingLA.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTimingLA.Name = "btnTimingLA";
            this.btnTimingLA.Size = new System.Drawing.Size(24, 22);
            this.btnTimingLA.Text = "LA";
            this.btnTimingLA.Click += new System.EventHandler(this.btnTimingLA_Click);
            // 
            // btnFFT
            // 
            this.btnFFT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnFFT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFFT.Name = "btnFFT";
            this.btnFFT.Size = new System.Drawing.Size(30, 22);
            this.btnFFT.Text = "FFT";
            this.btnFFT.Click += new System.EventHandler(this.btnFFT_Click);
            // 
            // btnSPI
            // 
            this.btnSPI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSPI.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSPI.Name = "btnSPI";
            this.btnSPI.Size = new System.Drawing.Size(28, 22);
            this.btnSPI.Text = "SPI";
            this.btnSPI.Visible = false;
            // 
            // btnI2C
            // 
            this.btnI2C.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnI2C.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnI2C.Name = "btnI2C";
            this.btnI2C.Size = new System.Drawing.Size(29, 22);
            this.btnI2C.Text = "I2C";
            this.btnI2C.Visible = false;
            // 
            // btnStatelist
            // 
            this.btnStatelist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnStatelist.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStatelist.Name = "btnStatelist";
            this.btnStatelist.Size = new System.Drawing.Size(59, 22);
            this.btnStatelist.Text = "State list";
            this.btnStatelist.Visible = false;
            // 
            // btnTDR
            // 
            this.btnTDR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTDR.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTDR.Name = "btnTDR";
            this.btnTDR.Size = new System.Drawing.Size(32, 22);
            this.btnTDR.Text = "TDR";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // ZoomFit
            // 
            this.ZoomFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ZoomFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoomFit.Name = "ZoomFit";
            this.ZoomFit.Size = new System.Drawing.Size(56, 22);
            this.ZoomFit.Text = "Zoom fit";
            this.ZoomFit.Click += new System.EventHandler(this.ZoomFit_Click);
            // 
            // toolStripFFTSetup
            // 
            this.toolStripFFTSetup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FFTDispFFT,
            this.FFTResetOff,
            this.toolStripFFTType,
            this.toolStripFFTWindow});
            this.toolStripFFTSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripFFTSetup.AutoSize = true;
            this.toolStripFFTSetup.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFFTSetup.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFFTSetup.Location = new System.Drawing.Point(925, 70);
            this.toolStripFFTSetup.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripFFTSetup.Name = "toolStripFFTSetup";
            this.toolStripFFTSetup.Size = new System.Drawing.Size(255, 25);
            this.toolStripFFTSetup.TabIndex = 2;
            this.toolStripFFTSetup.Text = "toolStripFFTSetup";
            // 
            // FFTDispFFT
            // 
            this.FFTDispFFT.CheckOnClick = false;
            this.FFTDispFFT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FFTDispFFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FFTDispFFT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FFTDispFFT.Name = "FFTDispFFT";
            this.FFTDispFFT.Size = new System.Drawing.Size(44, 22);
            this.FFTDispFFT.Text = "FFT A1";
            this.FFTDispFFT.Click += new System.EventHandler(this.FFTDispFFT_Click);
            // 
            // FFTResetOff
            // 
            this.FFTResetOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FFTResetOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FFTResetOff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FFTResetOff.Name = "FFTResetOff";
            this.FFTResetOff.Size = new System.Drawing.Size(47, 22);
            this.FFTResetOff.Text = "Avg off";
            this.FFTResetOff.Click += new System.EventHandler(this.FFTResetOff_Click);
            // 
            // toolStripFFTType
            // 
            this.toolStripFFTType.Items.AddRange(new object[] {
            "Linear",
            "Log",
            "TOI",
            "Imag",
            "Raw"});
            this.toolStripFFTType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripFFTType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripFFTType.Name = "toolStripFFTType";
            this.toolStripFFTType.Size = new System.Drawing.Size(55, 25);
            this.toolStripFFTType.SelectedIndexChanged += new System.EventHandler(this.FFTSettingChanged);
            // 
            // toolStripFFTWindow
            // 
            this.toolStripFFTWindow.Items.AddRange(new object[] {
            "Rectangular",
            "Flat top",
            "Triangle",
            "Hamming",
            "Hanning",
            "Blackman",
            "Blackman-Harris"});
            this.toolStripFFTWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripFFTWindow.DropDownWidth = 120;
            this.toolStripFFTWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripFFTWindow.Name = "toolStripFFTWindow";
            this.toolStripFFTWindow.Size = new System.Drawing.Size(85, 25);
            this.toolStripFFTWindow.SelectedIndexChanged += new System.EventHandler(this.FFTSettingChanged);
            // 
            // toolStripFFTSetup2
            // 
            this.toolStripFFTSetup2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FFTDispFFT2,
            this.FFTResetOff2});
            this.toolStripFFTSetup2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripFFTSetup2.AutoSize = true;
            this.toolStripFFTSetup2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFFTSetup2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFFTSetup2.Location = new System.Drawing.Point(925, 95);
            this.toolStripFFTSetup2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripFFTSetup2.Name = "toolStripFFTSetup2";
            this.toolStripFFTSetup2.Size = new System.Drawing.Size(111, 25);
            this.toolStripFFTSetup2.TabIndex = 3;
            this.toolStripFFTSetup2.Text = "toolStripFFTSetup2";
            // 
            // FFTDispFFT2
            // 
            this.FFTDispFFT2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FFTDispFFT2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FFTDispFFT2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FFTDispFFT2.Name = "FFTDispFFT2";
            this.FFTDispFFT2.Size = new System.Drawing.Size(44, 22);
            this.FFTDispFFT2.Text = "FFT A2";
            this.FFTDispFFT2.Click += new System.EventHandler(this.FFTDispFFT2_Click);
            // 
            // FFTResetOff2
            // 
            this.FFTResetOff2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.FFTResetOff2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FFTResetOff2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FFTResetOff2.Name = "FFTResetOff2";
            this.FFTResetOff2.Size = new System.Drawing.Size(47, 22);
            this.FFTResetOff2.Text = "Avg off";
            this.FFTResetOff2.Click += new System.EventHandler(this.FFTResetOff2_Click);
            // 
            // GoCap
            // 
            this.GoCap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GoCap.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GoCap.Location = new System.Drawing.Point(1185, 70);
            this.GoCap.Name = "GoCap";
            this.GoCap.Size = new System.Drawing.Size(90, 40);
            this.GoCap.TabIndex = 5;
            this.GoCap.Text = "Go";
            this.GoCap.UseVisualStyleBackColor = true;
            this.GoCap.Click += new System.EventHandler(this.GoCap_Click);
            // 
            // btnAuto
            // 
            this.btnAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAuto.Location = new System.Drawing.Point(925, 124);
            this.btnAuto.Name = "btnAuto";
            this.btnAuto.Size = new System.Drawing.Size(70, 24);
            this.btnAuto.TabIndex = 6;
            this.btnAuto.Text = "Auto";
            this.btnAuto.UseVisualStyleBackColor = true;
            this.btnAuto.Click += new System.EventHandler(this.btnAuto_Click);
            // 
            // btnNormal
            // 
            this.btnNormal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNormal.Location = new System.Drawing.Point(999, 124);
            this.btnNormal.Name = "btnNormal";
            this.btnNormal.Size = new System.Drawing.Size(70, 24);
            this.btnNormal.TabIndex = 7;
            this.btnNormal.Text = "Normal";
            this.btnNormal.UseVisualStyleBackColor = true;
            this.btnNormal.Click += new System.EventHandler(this.btnNormal_Click);
            // 
            // cbTrigDelay
            // 
            this.cbTrigDelay.Items.AddRange(new object[] {
            "0"});
            this.cbTrigDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTrigDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrigDelay.FormattingEnabled = true;
            this.cbTrigDelay.Location = new System.Drawing.Point(1073, 125);
            this.cbTrigDelay.Name = "cbTrigDelay";
            this.cbTrigDelay.Size = new System.Drawing.Size(55, 21);
            this.cbTrigDelay.TabIndex = 8;
            // 
            // btnPG_GO_STOP
            // 
            this.btnPG_GO_STOP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPG_GO_STOP.Location = new System.Drawing.Point(1205, 124);
            this.btnPG_GO_STOP.Name = "btnPG_GO_STOP";
            this.btnPG_GO_STOP.Size = new System.Drawing.Size(70, 24);
            this.btnPG_GO_STOP.TabIndex = 9;
            this.btnPG_GO_STOP.Text = "PG Go";
            this.btnPG_GO_STOP.UseVisualStyleBackColor = true;
            // 
            // lblRate
            // 
            this.lblRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRate.AutoSize = true;
            this.lblRate.Location = new System.Drawing.Point(925, 153);
            this.lblRate.Name = "lblRate";
            this.lblRate.TabIndex = 10;
            this.lblRate.Text = "Time/div";
            // 
            // knobRate
            // 
            this.knobRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.knobRate.Location = new System.Drawing.Point(925, 169);
            this.knobRate.Maximum = 20;
            this.knobRate.Minimum = 0;
            this.knobRate.Name = "knobRate";
            this.knobRate.Size = new System.Drawing.Size(90, 100);
            this.knobRate.TabIndex = 11;
            this.knobRate.ValueChanged += new System.EventHandler(this.knobRate_ValueChanged);
            // 
            // lblTrigLevel
            // 
            this.lblTrigLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTrigLevel.AutoSize = true;
            this.lblTrigLevel.Location = new System.Drawing.Point(1025, 153);
            this.lblTrigLevel.Name = "lblTrigLevel";
            this.lblTrigLevel.TabIndex = 12;
            this.lblTrigLevel.Text = "Trigger level";
            // 
            // knobTriggerLevel
            // 
            this.knobTriggerLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.knobTriggerLevel.Location = new System.Drawing.Point(1025, 169);
            this.knobTriggerLevel.Maximum = 32;
            this.knobTriggerLevel.Minimum = 0;
            this.knobTriggerLevel.Name = "knobTriggerLevel";
            this.knobTriggerLevel.Size = new System.Drawing.Size(90, 100);
            this.knobTriggerLevel.TabIndex = 13;
            this.knobTriggerLevel.ValueChanged += new System.EventHandler(this.knobTriggerLevel_ValueChanged);
            // 
            // lblTrigWord
            // 
            this.lblTrigWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTrigWord.AutoSize = true;
            this.lblTrigWord.Location = new System.Drawing.Point(1125, 159);
            this.lblTrigWord.Name = "lblTrigWord";
            this.lblTrigWord.TabIndex = 14;
            this.lblTrigWord.Text = "Pattern";
            // 
            // tbTrigWord
            // 
            this.tbTrigWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTrigWord.Location = new System.Drawing.Point(1190, 156);
            this.tbTrigWord.MaxLength = 8;
            this.tbTrigWord.Name = "tbTrigWord";
            this.tbTrigWord.Size = new System.Drawing.Size(85, 20);
            this.tbTrigWord.TabIndex = 15;
            this.tbTrigWord.Text = "XXXXXXXX";
            this.tbTrigWord.Leave += new System.EventHandler(this.tbTrigWord_Leave);
            // 
            // lblTrigWidth
            // 
            this.lblTrigWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTrigWidth.AutoSize = true;
            this.lblTrigWidth.Location = new System.Drawing.Point(1125, 185);
            this.lblTrigWidth.Name = "lblTrigWidth";
            this.lblTrigWidth.TabIndex = 16;
            this.lblTrigWidth.Text = "Width ns";
            // 
            // tbTrigWidth
            // 
            this.tbTrigWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTrigWidth.Location = new System.Drawing.Point(1190, 182);
            this.tbTrigWidth.Name = "tbTrigWidth";
            this.tbTrigWidth.Size = new System.Drawing.Size(85, 20);
            this.tbTrigWidth.TabIndex = 17;
            this.tbTrigWidth.Text = "100";
            this.tbTrigWidth.Leave += new System.EventHandler(this.tbTrigWidth_Leave);
            // 
            // cbFFTVertscale
            // 
            this.cbFFTVertscale.Items.AddRange(new object[] {
            "10 dB/div",
            "20 dB/div",
            "1 mV/div",
            "10 mV/div",
            "100 mV/div",
            "1 V/div"});
            this.cbFFTVertscale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFFTVertscale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFFTVertscale.FormattingEnabled = true;
            this.cbFFTVertscale.Location = new System.Drawing.Point(1125, 208);
            this.cbFFTVertscale.Name = "cbFFTVertscale";
            this.cbFFTVertscale.Size = new System.Drawing.Size(150, 21);
            this.cbFFTVertscale.TabIndex = 18;
            this.cbFFTVertscale.SelectedIndexChanged += new System.EventHandler(this.FFTSettingChanged);
            // 
            // checkboxScrollmode
            // 
            this.checkboxScrollmode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkboxScrollmode.AutoSize = true;
            this.checkboxScrollmode.Location = new System.Drawing.Point(1125, 240);
            this.checkboxScrollmode.Name = "checkboxScrollmode";
            this.checkboxScrollmode.Size = new System.Drawing.Size(94, 18);
            this.checkboxScrollmode.TabIndex = 19;
            this.checkboxScrollmode.Text = "Scroll mode";
            this.checkboxScrollmode.UseVisualStyleBackColor = true;
            // 
            // btnDataLogPlus
            // 
            this.btnDataLogPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDataLogPlus.Location = new System.Drawing.Point(1221, 237);
            this.btnDataLogPlus.Name = "btnDataLogPlus";
            this.btnDataLogPlus.Size = new System.Drawing.Size(26, 24);
            this.btnDataLogPlus.TabIndex = 20;
            this.btnDataLogPlus.Text = "+";
            this.btnDataLogPlus.UseVisualStyleBackColor = true;
            // 
            // btnDataLogMinus
            // 
            this.btnDataLogMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDataLogMinus.Location = new System.Drawing.Point(1249, 237);
            this.btnDataLogMinus.Name = "btnDataLogMinus";
            this.btnDataLogMinus.Size = new System.Drawing.Size(26, 24);
            this.btnDataLogMinus.TabIndex = 21;
            this.btnDataLogMinus.Text = "-";
            this.btnDataLogMinus.UseVisualStyleBackColor = true;
            // 
            // tabVertical
            // 
            this.tabVertical.Controls.Add(this.CH1);
            this.tabVertical.Controls.Add(this.CH2);
            this.tabVertical.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tabVertical.Location = new System.Drawing.Point(925, 275);
            this.tabVertical.Name = "tabVertical";
            this.tabVertical.SelectedIndex = 0;
            this.tabVertical.Size = new System.Drawing.Size(230, 145);
            this.tabVertical.TabIndex = 22;
            this.tabVertical.SelectedIndexChanged += new System.EventHandler(this.tabVertical_SelectedIndexChanged);
            // 
            // CH1
            // 
            this.CH1.Controls.Add(this.lblVDiv);
            this.CH1.Controls.Add(this.knobVDiv);
            this.CH1.Controls.Add(this.lblOffset);
            this.CH1.Controls.Add(this.knobOffset);
            this.CH1.Location = new System.Drawing.Point(4, 22);
            this.CH1.Name = "CH1";
            this.CH1.Padding = new System.Windows.Forms.Padding(3);
            this.CH1.Size = new System.Drawing.Size(222, 119);
            this.CH1.TabIndex = 23;
            this.CH1.Text = "A1";
            this.CH1.UseVisualStyleBackColor = true;
            // 
            // lblVDiv
            // 
            this.lblVDiv.AutoSize = true;
            this.lblVDiv.Location = new System.Drawing.Point(10, 2);
            this.lblVDiv.Name = "lblVDiv";
            this.lblVDiv.TabIndex = 24;
            this.lblVDiv.Text = "V/div";
            // 
            // knobVDiv
            // 
            this.knobVDiv.Location = new System.Drawing.Point(10, 16);
            this.knobVDiv.Maximum = 8;
            this.knobVDiv.Minimum = 0;
            this.knobVDiv.Name = "knobVDiv";
            this.knobVDiv.Size = new System.Drawing.Size(90, 100);
            this.knobVDiv.TabIndex = 25;
            this.knobVDiv.ValueChanged += new System.EventHandler(this.knobVDiv_ValueChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(120, 2);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.TabIndex = 26;
            this.lblOffset.Text = "Offset";
            // 
            // knobOffset
            // 
            this.knobOffset.Location = new System.Drawing.Point(120, 16);
            this.knobOffset.Maximum = 32;
            this.knobOffset.Minimum = 0;
            this.knobOffset.Name = "knobOffset";
            this.knobOffset.Size = new System.Drawing.Size(90, 100);
            this.knobOffset.TabIndex = 27;
            this.knobOffset.ValueChanged += new System.EventHandler(this.knobOffset_ValueChanged);
            // 
            // CH2
            // 
            this.CH2.Controls.Add(this.lblVDiv2);
            this.CH2.Controls.Add(this.knobVDiv2);
            this.CH2.Controls.Add(this.lblOffset2);
            this.CH2.Controls.Add(this.knobOffset2);
            this.CH2.Location = new System.Drawing.Point(4, 22);
            this.CH2.Name = "CH2";
            this.CH2.Padding = new System.Windows.Forms.Padding(3);
            this.CH2.Size = new System.Drawing.Size(222, 119);
            this.CH2.TabIndex = 28;
            this.CH2.Text = "A2";
            this.CH2.UseVisualStyleBackColor = true;
            // 
            // lblVDiv2
            // 
            this.lblVDiv2.AutoSize = true;
            this.lblVDiv2.Location = new System.Drawing.Point(10, 2);
            this.lblVDiv2.Name = "lblVDiv2";
            this.lblVDiv2.TabIndex = 29;
            this.lblVDiv2.Text = "V/div";
            // 
            // knobVDiv2
            // 
            this.knobVDiv2.Location = new System.Drawing.Point(10, 16);
            this.knobVDiv2.Maximum = 8;
            this.knobVDiv2.Minimum = 0;
            this.knobVDiv2.Name = "knobVDiv2";
            this.knobVDiv2.Size = new System.Drawing.Size(90, 100);
            this.knobVDiv2.TabIndex = 30;
            this.knobVDiv2.ValueChanged += new System.EventHandler(this.knobVDiv2_ValueChanged);
            // 
            // lblOffset2
            // 
            this.lblOffset2.AutoSize = true;
            this.lblOffset2.Location = new System.Drawing.Point(120, 2);
            this.lblOffset2.Name = "lblOffset2";
            this.lblOffset2.TabIndex = 31;
            this.lblOffset2.Text = "Offset";
            // 
            // knobOffset2
            // 
            this.knobOffset2.Location = new System.Drawing.Point(120, 16);
            this.knobOffset2.Maximum = 32;
            this.knobOffset2.Minimum = 0;
            this.knobOffset2.Name = "knobOffset2";
            this.knobOffset2.Size = new System.Drawing.Size(90, 100);
            this.knobOffset2.TabIndex = 32;
            this.knobOffset2.ValueChanged += new System.EventHandler(this.knobOffset2_ValueChanged);
            // 
            // grpUnits
            // 
            this.grpUnits.Controls.Add(this.rdMSO0);
            this.grpUnits.Controls.Add(this.rdMSO1);
            this.grpUnits.Controls.Add(this.rdMSO2);
            this.grpUnits.Controls.Add(this.rdMSO3);
            this.grpUnits.Controls.Add(this.rdMSO4);
            this.grpUnits.Controls.Add(this.rdMSO5);
            this.grpUnits.Controls.Add(this.rdMSO6);
            this.grpUnits.Controls.Add(this.rdMSO7);
            this.grpUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpUnits.Location = new System.Drawing.Point(1160, 275);
            this.grpUnits.Name = "grpUnits";
            this.grpUnits.Size = new System.Drawing.Size(115, 145);
            this.grpUnits.TabIndex = 33;
            this.grpUnits.TabStop = false;
            this.grpUnits.Text = "Units";
            // 
            // rdMSO0
            // 
            this.rdMSO0.Checked = true;
            this.rdMSO0.Location = new System.Drawing.Point(5, 20);
            this.rdMSO0.Name = "rdMSO0";
            this.rdMSO0.Size = new System.Drawing.Size(52, 20);
            this.rdMSO0.TabIndex = 34;
            this.rdMSO0.TabStop = true;
            this.rdMSO0.Text = "mso0";
            this.rdMSO0.UseVisualStyleBackColor = true;
            this.rdMSO0.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO1
            // 
            this.rdMSO1.Location = new System.Drawing.Point(5, 50);
            this.rdMSO1.Name = "rdMSO1";
            this.rdMSO1.Size = new System.Drawing.Size(52, 20);
            this.rdMSO1.TabIndex = 35;
            this.rdMSO1.Text = "mso1";
            this.rdMSO1.UseVisualStyleBackColor = true;
            this.rdMSO1.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO2
            // 
            this.rdMSO2.Location = new System.Drawing.Point(5, 80);
            this.rdMSO2.Name = "rdMSO2";
            this.rdMSO2.Size = new System.Drawing.Size(52, 20);
            this.rdMSO2.TabIndex = 36;
            this.rdMSO2.Text = "mso2";
            this.rdMSO2.UseVisualStyleBackColor = true;
            this.rdMSO2.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO3
            // 
            this.rdMSO3.Location = new System.Drawing.Point(5, 110);
            this.rdMSO3.Name = "rdMSO3";
            this.rdMSO3.Size = new System.Drawing.Size(52, 20);
            this.rdMSO3.TabIndex = 37;
            this.rdMSO3.Text = "mso3";
            this.rdMSO3.UseVisualStyleBackColor = true;
            this.rdMSO3.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO4
            // 
            this.rdMSO4.Location = new System.Drawing.Point(58, 20);
            this.rdMSO4.Name = "rdMSO4";
            this.rdMSO4.Size = new System.Drawing.Size(52, 20);
            this.rdMSO4.TabIndex = 38;
            this.rdMSO4.Text = "mso4";
            this.rdMSO4.UseVisualStyleBackColor = true;
            this.rdMSO4.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO5
            // 
            this.rdMSO5.Location = new System.Drawing.Point(58, 50);
            this.rdMSO5.Name = "rdMSO5";
            this.rdMSO5.Size = new System.Drawing.Size(52, 20);
            this.rdMSO5.TabIndex = 39;
            this.rdMSO5.Text = "mso5";
            this.rdMSO5.UseVisualStyleBackColor = true;
            this.rdMSO5.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO6
            // 
            this.rdMSO6.Location = new System.Drawing.Point(58, 80);
            this.rdMSO6.Name = "rdMSO6";
            this.rdMSO6.Size = new System.Drawing.Size(52, 20);
            this.rdMSO6.TabIndex = 40;
            this.rdMSO6.Text = "mso6";
            this.rdMSO6.UseVisualStyleBackColor = true;
            this.rdMSO6.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // rdMSO7
            // 
            this.rdMSO7.Location = new System.Drawing.Point(58, 110);
            this.rdMSO7.Name = "rdMSO7";
            this.rdMSO7.Size = new System.Drawing.Size(52, 20);
            this.rdMSO7.TabIndex = 41;
            this.rdMSO7.Text = "mso7";
            this.rdMSO7.UseVisualStyleBackColor = true;
            this.rdMSO7.CheckedChanged += new System.EventHandler(this.rdMSO_CheckedChanged);
            // 
            // grpCursors
            // 
            this.grpCursors.Controls.Add(this.sbTimeCurA);
            this.grpCursors.Controls.Add(this.sbTimeCurB);
            this.grpCursors.Controls.Add(this.sbVoltCurA);
            this.grpCursors.Controls.Add(this.sbVoltCurB);
            this.grpCursors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCursors.Location = new System.Drawing.Point(925, 425);
            this.grpCursors.Name = "grpCursors";
            this.grpCursors.Size = new System.Drawing.Size(350, 72);
            this.grpCursors.TabIndex = 42;
            this.grpCursors.TabStop = false;
            this.grpCursors.Text = "Cursors";
            // 
            // sbTimeCurA
            // 
            this.sbTimeCurA.Location = new System.Drawing.Point(10, 20);
            this.sbTimeCurA.Maximum = 1000;
            this.sbTimeCurA.Name = "sbTimeCurA";
            this.sbTimeCurA.Size = new System.Drawing.Size(270, 17);
            this.sbTimeCurA.TabIndex = 43;
            this.sbTimeCurA.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbTimeCurA_Scroll);
            // 
            // sbTimeCurB
            // 
            this.sbTimeCurB.Location = new System.Drawing.Point(10, 44);
            this.sbTimeCurB.Maximum = 1000;
            this.sbTimeCurB.Name = "sbTimeCurB";
            this.sbTimeCurB.Size = new System.Drawing.Size(270, 17);
            this.sbTimeCurB.TabIndex = 44;
            this.sbTimeCurB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbTimeCurB_Scroll);
            // 
            // sbVoltCurA
            // 
            this.sbVoltCurA.Location = new System.Drawing.Point(295, 16);
            this.sbVoltCurA.Maximum = 1023;
            this.sbVoltCurA.Name = "sbVoltCurA";
            this.sbVoltCurA.Size = new System.Drawing.Size(17, 50);
            this.sbVoltCurA.TabIndex = 45;
            this.sbVoltCurA.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbVoltCurA_Scroll);
            // 
            // sbVoltCurB
            // 
            this.sbVoltCurB.Location = new System.Drawing.Point(320, 16);
            this.sbVoltCurB.Maximum = 1023;
            this.sbVoltCurB.Name = "sbVoltCurB";
            this.sbVoltCurB.Size = new System.Drawing.Size(17, 50);
            this.sbVoltCurB.TabIndex = 46;
            this.sbVoltCurB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbVoltCurB_Scroll);
            // 
            // labelCALSN
            // 
            this.labelCALSN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCALSN.AutoSize = true;
            this.labelCALSN.Location = new System.Drawing.Point(925, 509);
            this.labelCALSN.Name = "labelCALSN";
            this.labelCALSN.TabIndex = 47;
            this.labelCALSN.Text = "S/N";
            // 
            // ebSerialNum
            // 
            this.ebSerialNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ebSerialNum.Location = new System.Drawing.Point(1013, 507);
            this.ebSerialNum.MaxLength = 5;
            this.ebSerialNum.Name = "ebSerialNum";
            this.ebSerialNum.Size = new System.Drawing.Size(86, 20);
            this.ebSerialNum.TabIndex = 48;
            this.ebSerialNum.TextChanged += new System.EventHandler(this.ebSerialNum_TextChanged);
            this.ebSerialNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ebSerialNum_KeyPress);
            // 
            // bReadEprom
            // 
            this.bReadEprom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bReadEprom.Location = new System.Drawing.Point(1101, 505);
            this.bReadEprom.Name = "bReadEprom";
            this.bReadEprom.Size = new System.Drawing.Size(86, 24);
            this.bReadEprom.TabIndex = 49;
            this.bReadEprom.Text = "Read";
            this.bReadEprom.UseVisualStyleBackColor = true;
            this.bReadEprom.Click += new System.EventHandler(this.bReadEprom_Click);
            // 
            // bWriteEEP
            // 
            this.bWriteEEP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bWriteEEP.Location = new System.Drawing.Point(1189, 505);
            this.bWriteEEP.Name = "bWriteEEP";
            this.bWriteEEP.Size = new System.Drawing.Size(86, 24);
            this.bWriteEEP.TabIndex = 50;
            this.bWriteEEP.Text = "Write";
            this.bWriteEEP.UseVisualStyleBackColor = true;
            this.bWriteEEP.Click += new System.EventHandler(this.bWriteEEPUser_Click);
            // 
            // bEraseEPP
            // 
            this.bEraseEPP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bEraseEPP.Location = new System.Drawing.Point(925, 532);
            this.bEraseEPP.Name = "bEraseEPP";
            this.bEraseEPP.Size = new System.Drawing.Size(86, 24);
            this.bEraseEPP.TabIndex = 51;
            this.bEraseEPP.Text = "Erase";
            this.bEraseEPP.UseVisualStyleBackColor = true;
            this.bEraseEPP.Click += new System.EventHandler(this.bEraseEPP_Click);
            // 
            // bClearStatBoxes
            // 
            this.bClearStatBoxes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bClearStatBoxes.Location = new System.Drawing.Point(1013, 532);
            this.bClearStatBoxes.Name = "bClearStatBoxes";
            this.bClearStatBoxes.Size = new System.Drawing.Size(86, 24);
            this.bClearStatBoxes.TabIndex = 52;
            this.bClearStatBoxes.Text = "Clear";
            this.bClearStatBoxes.UseVisualStyleBackColor = true;
            this.bClearStatBoxes.Click += new System.EventHandler(this.bClearStatBoxes_Click);
            // 
            // btnCalibrateStop
            // 
            this.btnCalibrateStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalibrateStop.Location = new System.Drawing.Point(1101, 532);
            this.btnCalibrateStop.Name = "btnCalibrateStop";
            this.btnCalibrateStop.Size = new System.Drawing.Size(86, 24);
            this.btnCalibrateStop.TabIndex = 53;
            this.btnCalibrateStop.Text = "Stop cal";
            this.btnCalibrateStop.UseVisualStyleBackColor = true;
            this.btnCalibrateStop.Click += new System.EventHandler(this.btnCalibrateStop_Click);
            // 
            // CalOffsetBoth
            // 
            this.CalOffsetBoth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CalOffsetBoth.Location = new System.Drawing.Point(1189, 532);
            this.CalOffsetBoth.Name = "CalOffsetBoth";
            this.CalOffsetBoth.Size = new System.Drawing.Size(86, 24);
            this.CalOffsetBoth.TabIndex = 54;
            this.CalOffsetBoth.Text = "Cal both";
            this.CalOffsetBoth.UseVisualStyleBackColor = true;
            this.CalOffsetBoth.Click += new System.EventHandler(this.CalOffsetBoth_Click);
            // 
            // labelCalCH1
            // 
            this.labelCalCH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCalCH1.AutoSize = true;
            this.labelCalCH1.Location = new System.Drawing.Point(925, 563);
            this.labelCalCH1.Name = "labelCalCH1";
            this.labelCalCH1.TabIndex = 55;
            this.labelCalCH1.Text = "A1";
            // 
            // btnCalibrate
            // 
            this.btnCalibrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalibrate.Location = new System.Drawing.Point(1013, 559);
            this.btnCalibrate.Name = "btnCalibrate";
            this.btnCalibrate.Size = new System.Drawing.Size(86, 24);
            this.btnCalibrate.TabIndex = 56;
            this.btnCalibrate.Text = "Cal A1";
            this.btnCalibrate.UseVisualStyleBackColor = true;
            this.btnCalibrate.Click += new System.EventHandler(this.btnCalibrate_Click);
            // 
            // tbCalData
            // 
            this.tbCalData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalData.Location = new System.Drawing.Point(1101, 561);
            this.tbCalData.Name = "tbCalData";
            this.tbCalData.Size = new System.Drawing.Size(86, 20);
            this.tbCalData.TabIndex = 57;
            // 
            // tbCalOffset_CH1
            // 
            this.tbCalOffset_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalOffset_CH1.Location = new System.Drawing.Point(1189, 561);
            this.tbCalOffset_CH1.Name = "tbCalOffset_CH1";
            this.tbCalOffset_CH1.Size = new System.Drawing.Size(86, 20);
            this.tbCalOffset_CH1.TabIndex = 58;
            // 
            // btnCalVbit
            // 
            this.btnCalVbit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalVbit.Location = new System.Drawing.Point(925, 586);
            this.btnCalVbit.Name = "btnCalVbit";
            this.btnCalVbit.Size = new System.Drawing.Size(86, 24);
            this.btnCalVbit.TabIndex = 59;
            this.btnCalVbit.Text = "Vbit A1";
            this.btnCalVbit.UseVisualStyleBackColor = true;
            this.btnCalVbit.Click += new System.EventHandler(this.btnCalVbit_Click);
            // 
            // tbCalVbit_CH1
            // 
            this.tbCalVbit_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalVbit_CH1.Location = new System.Drawing.Point(1013, 588);
            this.tbCalVbit_CH1.Name = "tbCalVbit_CH1";
            this.tbCalVbit_CH1.Size = new System.Drawing.Size(86, 20);
            this.tbCalVbit_CH1.TabIndex = 60;
            // 
            // btnCalVbit10
            // 
            this.btnCalVbit10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalVbit10.Location = new System.Drawing.Point(1101, 586);
            this.btnCalVbit10.Name = "btnCalVbit10";
            this.btnCalVbit10.Size = new System.Drawing.Size(86, 24);
            this.btnCalVbit10.TabIndex = 61;
            this.btnCalVbit10.Text = "Vbit10 A1";
            this.btnCalVbit10.UseVisualStyleBackColor = true;
            this.btnCalVbit10.Click += new System.EventHandler(this.btnCalVbit10_Click);
            // 
            // tbCalVbit10_CH1
            // 
            this.tbCalVbit10_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalVbit10_CH1.Location = new System.Drawing.Point(1189, 588);
            this.tbCalVbit10_CH1.Name = "tbCalVbit10_CH1";
            this.tbCalVbit10_CH1.Size = new System.Drawing.Size(86, 20);
            this.tbCalVbit10_CH1.TabIndex = 62;
            // 
            // label_offset10_CH1
            // 
            this.label_offset10_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_offset10_CH1.AutoSize = true;
            this.label_offset10_CH1.Location = new System.Drawing.Point(925, 617);
            this.label_offset10_CH1.Name = "label_offset10_CH1";
            this.label_offset10_CH1.TabIndex = 63;
            this.label_offset10_CH1.Text = "Off10 A1";
            // 
            // tbCalOffset10_CH1
            // 
            this.tbCalOffset10_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalOffset10_CH1.Location = new System.Drawing.Point(1013, 615);
            this.tbCalOffset10_CH1.Name = "tbCalOffset10_CH1";
            this.tbCalOffset10_CH1.Size = new System.Drawing.Size(86, 20);
            this.tbCalOffset10_CH1.TabIndex = 64;
            // 
            // btnCalibrate200
            // 
            this.btnCalibrate200.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalibrate200.Location = new System.Drawing.Point(1101, 613);
            this.btnCalibrate200.Name = "btnCalibrate200";
            this.btnCalibrate200.Size = new System.Drawing.Size(86, 24);
            this.btnCalibrate200.TabIndex = 65;
            this.btnCalibrate200.Text = "Cal200";
            this.btnCalibrate200.UseVisualStyleBackColor = true;
            // 
            // tbCalData200
            // 
            this.tbCalData200.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalData200.Location = new System.Drawing.Point(1189, 615);
            this.tbCalData200.Name = "tbCalData200";
            this.tbCalData200.Size = new System.Drawing.Size(86, 20);
            this.tbCalData200.TabIndex = 66;
            // 
            // btnCalVbit200
            // 
            this.btnCalVbit200.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalVbit200.Location = new System.Drawing.Point(925, 640);
            this.btnCalVbit200.Name = "btnCalVbit200";
            this.btnCalVbit200.Size = new System.Drawing.Size(86, 24);
            this.btnCalVbit200.TabIndex = 67;
            this.btnCalVbit200.Text = "Vbit200";
            this.btnCalVbit200.UseVisualStyleBackColor = true;
            // 
            // tbCalVbit200msa_CH1
            // 
            this.tbCalVbit200msa_CH1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalVbit200msa_CH1.Location = new System.Drawing.Point(1013, 642);
            this.tbCalVbit200msa_CH1.Name = "tbCalVbit200msa_CH1";
            this.tbCalVbit200msa_CH1.Size = new System.Drawing.Size(86, 20);
            this.tbCalVbit200msa_CH1.TabIndex = 68;
            // 
            // labelCalCH2
            // 
            this.labelCalCH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCalCH2.AutoSize = true;
            this.labelCalCH2.Location = new System.Drawing.Point(925, 671);
            this.labelCalCH2.Name = "labelCalCH2";
            this.labelCalCH2.TabIndex = 69;
            this.labelCalCH2.Text = "A2";
            // 
            // btnCalibrate_CH2
            // 
            this.btnCalibrate_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalibrate_CH2.Location = new System.Drawing.Point(1013, 667);
            this.btnCalibrate_CH2.Name = "btnCalibrate_CH2";
            this.btnCalibrate_CH2.Size = new System.Drawing.Size(86, 24);
            this.btnCalibrate_CH2.TabIndex = 70;
            this.btnCalibrate_CH2.Text = "Cal A2";
            this.btnCalibrate_CH2.UseVisualStyleBackColor = true;
            this.btnCalibrate_CH2.Click += new System.EventHandler(this.btnCalibrate_CH2_Click);
            // 
            // tbCalOffset_CH2
            // 
            this.tbCalOffset_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalOffset_CH2.Location = new System.Drawing.Point(1101, 669);
            this.tbCalOffset_CH2.Name = "tbCalOffset_CH2";
            this.tbCalOffset_CH2.Size = new System.Drawing.Size(86, 20);
            this.tbCalOffset_CH2.TabIndex = 71;
            // 
            // btnCalVbit_CH2
            // 
            this.btnCalVbit_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalVbit_CH2.Location = new System.Drawing.Point(925, 694);
            this.btnCalVbit_CH2.Name = "btnCalVbit_CH2";
            this.btnCalVbit_CH2.Size = new System.Drawing.Size(86, 24);
            this.btnCalVbit_CH2.TabIndex = 72;
            this.btnCalVbit_CH2.Text = "Vbit A2";
            this.btnCalVbit_CH2.UseVisualStyleBackColor = true;
            this.btnCalVbit_CH2.Click += new System.EventHandler(this.btnCalVbit_CH2_Click);
            // 
            // tbCalVbit_CH2
            // 
            this.tbCalVbit_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalVbit_CH2.Location = new System.Drawing.Point(1013, 696);
            this.tbCalVbit_CH2.Name = "tbCalVbit_CH2";
            this.tbCalVbit_CH2.Size = new System.Drawing.Size(86, 20);
            this.tbCalVbit_CH2.TabIndex = 73;
            // 
            // btnCalVbit10_CH2
            // 
            this.btnCalVbit10_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalVbit10_CH2.Location = new System.Drawing.Point(1101, 694);
            this.btnCalVbit10_CH2.Name = "btnCalVbit10_CH2";
            this.btnCalVbit10_CH2.Size = new System.Drawing.Size(86, 24);
            this.btnCalVbit10_CH2.TabIndex = 74;
            this.btnCalVbit10_CH2.Text = "Vbit10 A2";
            this.btnCalVbit10_CH2.UseVisualStyleBackColor = true;
            this.btnCalVbit10_CH2.Click += new System.EventHandler(this.btnCalVbit10_CH2_Click);
            // 
            // tbCalVbit10_CH2
            // 
            this.tbCalVbit10_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalVbit10_CH2.Location = new System.Drawing.Point(1189, 696);
            this.tbCalVbit10_CH2.Name = "tbCalVbit10_CH2";
            this.tbCalVbit10_CH2.Size = new System.Drawing.Size(86, 20);
            this.tbCalVbit10_CH2.TabIndex = 75;
            // 
            // label_offset10_CH2
            // 
            this.label_offset10_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_offset10_CH2.AutoSize = true;
            this.label_offset10_CH2.Location = new System.Drawing.Point(925, 725);
            this.label_offset10_CH2.Name = "label_offset10_CH2";
            this.label_offset10_CH2.TabIndex = 76;
            this.label_offset10_CH2.Text = "Off10 A2";
            // 
            // tbCalOffset10_CH2
            // 
            this.tbCalOffset10_CH2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCalOffset10_CH2.Location = new System.Drawing.Point(1013, 723);
            this.tbCalOffset10_CH2.Name = "tbCalOffset10_CH2";
            this.tbCalOffset10_CH2.Size = new System.Drawing.Size(86, 20);
            this.tbCalOffset10_CH2.TabIndex = 77;
            // 
            // lUser1
            // 
            this.lUser1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lUser1.AutoSize = true;
            this.lUser1.Location = new System.Drawing.Point(925, 754);
            this.lUser1.Name = "lUser1";
            this.lUser1.TabIndex = 78;
            this.lUser1.Text = "Offset";
            // 
            // cbUserCal
            // 
            this.cbUserCal.Items.AddRange(new object[] {
            "A1 5mv(1x)",
            "A1 100mv(1x)",
            "A2 5mv(1x)",
            "A2 100mv(1x)"});
            this.cbUserCal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUserCal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUserCal.FormattingEnabled = true;
            this.cbUserCal.Location = new System.Drawing.Point(975, 750);
            this.cbUserCal.Name = "cbUserCal";
            this.cbUserCal.Size = new System.Drawing.Size(120, 21);
            this.cbUserCal.TabIndex = 79;
            this.cbUserCal.SelectedIndexChanged += new System.EventHandler(this.cbUserCal_SelectedIndexChanged);
            // 
            // bUpUser
            // 
            this.bUpUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bUpUser.Location = new System.Drawing.Point(1101, 749);
            this.bUpUser.Name = "bUpUser";
            this.bUpUser.Size = new System.Drawing.Size(55, 24);
            this.bUpUser.TabIndex = 80;
            this.bUpUser.Text = "Up";
            this.bUpUser.UseVisualStyleBackColor = true;
            this.bUpUser.Click += new System.EventHandler(this.bUpUser_Click);
            // 
            // bDownUser
            // 
            this.bDownUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bDownUser.Location = new System.Drawing.Point(1160, 749);
            this.bDownUser.Name = "bDownUser";
            this.bDownUser.Size = new System.Drawing.Size(55, 24);
            this.bDownUser.TabIndex = 81;
            this.bDownUser.Text = "Down";
            this.bDownUser.UseVisualStyleBackColor = true;
            this.bDownUser.Click += new System.EventHandler(this.bDownUser_Click);
            // 
            // lUser2
            // 
            this.lUser2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lUser2.AutoSize = true;
            this.lUser2.Location = new System.Drawing.Point(925, 780);
            this.lUser2.Name = "lUser2";
            this.lUser2.TabIndex = 82;
            this.lUser2.Text = "Center";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(975, 780);
            this.label8.Name = "label8";
            this.label8.TabIndex = 83;
            this.label8.Text = "0";
            // 
            // bWriteEEPUser
            // 
            this.bWriteEEPUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bWriteEEPUser.Location = new System.Drawing.Point(1101, 775);
            this.bWriteEEPUser.Name = "bWriteEEPUser";
            this.bWriteEEPUser.Size = new System.Drawing.Size(114, 24);
            this.bWriteEEPUser.TabIndex = 84;
            this.bWriteEEPUser.Text = "Write";
            this.bWriteEEPUser.UseVisualStyleBackColor = true;
            this.bWriteEEPUser.Click += new System.EventHandler(this.bWriteEEPUser_Click);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.Location = new System.Drawing.Point(10, 752);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(900, 17);
            this.hScrollBar1.TabIndex = 85;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar1.Location = new System.Drawing.Point(890, 60);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(15, 685);
            this.vScrollBar1.TabIndex = 86;
            // 
            // vScrollBarLA
            // 
            this.vScrollBarLA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBarLA.Location = new System.Drawing.Point(907, 60);
            this.vScrollBarLA.Name = "vScrollBarLA";
            this.vScrollBarLA.Size = new System.Drawing.Size(15, 685);
            this.vScrollBarLA.TabIndex = 87;
            this.vScrollBarLA.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarLA_Scroll);
            // 
            // Status
            // 
            this.Status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Status.AutoSize = true;
            this.Status.Location = new System.Drawing.Point(10, 775);
            this.Status.Name = "Status";
            this.Status.Size = new System.Drawing.Size(37, 13);
            this.Status.TabIndex = 88;
            this.Status.Text = "Status";
            // 
            // frmDSO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.GoCap);
            this.Controls.Add(this.toolStripFFTSetup);
            this.Controls.Add(this.toolStripFFTSetup2);
            this.Controls.Add(this.btnAuto);
            this.Controls.Add(this.btnNormal);
            this.Controls.Add(this.cbTrigDelay);
            this.Controls.Add(this.btnPG_GO_STOP);
            this.Controls.Add(this.lblRate);
            this.Controls.Add(this.knobRate);
            this.Controls.Add(this.lblTrigLevel);
            this.Controls.Add(this.knobTriggerLevel);
            this.Controls.Add(this.lblTrigWord);
            this.Controls.Add(this.tbTrigWord);
            this.Controls.Add(this.lblTrigWidth);
            this.Controls.Add(this.tbTrigWidth);
            this.Controls.Add(this.cbFFTVertscale);
            this.Controls.Add(this.checkboxScrollmode);
            this.Controls.Add(this.btnDataLogPlus);
            this.Controls.Add(this.btnDataLogMinus);
            this.Controls.Add(this.tabVertical);
            this.Controls.Add(this.grpUnits);
            this.Controls.Add(this.grpCursors);
            this.Controls.Add(this.labelCALSN);
            this.Controls.Add(this.ebSerialNum);
            this.Controls.Add(this.bReadEprom);
            this.Controls.Add(this.bWriteEEP);
            this.Controls.Add(this.bEraseEPP);
            this.Controls.Add(this.bClearStatBoxes);
            this.Controls.Add(this.btnCalibrateStop);
            this.Controls.Add(this.CalOffsetBoth);
            this.Controls.Add(this.labelCalCH1);
            this.Controls.Add(this.btnCalibrate);
            this.Controls.Add(this.tbCalData);
            this.Controls.Add(this.tbCalOffset_CH1);
            this.Controls.Add(this.btnCalVbit);
            this.Controls.Add(this.tbCalVbit_CH1);
            this.Controls.Add(this.btnCalVbit10);
            this.Controls.Add(this.tbCalVbit10_CH1);
            this.Controls.Add(this.label_offset10_CH1);
            this.Controls.Add(this.tbCalOffset10_CH1);
            this.Controls.Add(this.btnCalibrate200);
            this.Controls.Add(this.tbCalData200);
            this.Controls.Add(this.btnCalVbit200);
            this.Controls.Add(this.tbCalVbit200msa_CH1);
            this.Controls.Add(this.labelCalCH2);
            this.Controls.Add(this.btnCalibrate_CH2);
            this.Controls.Add(this.tbCalOffset_CH2);
            this.Controls.Add(this.btnCalVbit_CH2);
            this.Controls.Add(this.tbCalVbit_CH2);
            this.Controls.Add(this.btnCalVbit10_CH2);
            this.Controls.Add(this.tbCalVbit10_CH2);
            this.Controls.Add(this.label_offset10_CH2);
            this.Controls.Add(this.tbCalOffset10_CH2);
            this.Controls.Add(this.lUser1);
            this.Controls.Add(this.cbUserCal);
            this.Controls.Add(this.bUpUser);
            this.Controls.Add(this.bDownUser);
            this.Controls.Add(this.lUser2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.bWriteEEPUser);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.vScrollBarLA);
            this.Controls.Add(this.Status);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmDSO";
            this.Text = "Mixed Signal Oscilloscope";
            this.Load += new System.EventHandler(this.frmDSO_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmDSO_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDSO_KeyDown);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.frmDSO_PreviewKeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmDSO_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmDSO_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmDSO_MouseUp);
            this.Activated += new System.EventHandler(this.frmDSO_Activated);
            this.Shown += new System.EventHandler(this.frmDSO_Shown);
            this.Enter += new System.EventHandler(this.frmDSO_Enter);
            this.Validated += new System.EventHandler(this.frmDSO_Validated);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDSO_Paint);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDSO_FormClosing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmDSO_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmDSO_DragDrop);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripFFTSetup.ResumeLayout(false);
            this.toolStripFFTSetup.PerformLayout();
            this.toolStripFFTSetup2.ResumeLayout(false);
            this.toolStripFFTSetup2.PerformLayout();
            this.tabVertical.ResumeLayout(false);
            this.CH1.ResumeLayout(false);
            this.CH1.PerformLayout();
            this.CH2.ResumeLayout(false);
            this.CH2.PerformLayout();
            this.grpUnits.ResumeLayout(false);
            this.grpUnits.PerformLayout();
            this.grpCursors.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuChannel;
        private System.Windows.Forms.ToolStripMenuItem CH1DispOn;
        private System.Windows.Forms.ToolStripMenuItem CH1DispOff;
        private System.Windows.Forms.ToolStripMenuItem CH2DispOn;
        private System.Windows.Forms.ToolStripMenuItem CH2DispOff;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripProb1x;
        private System.Windows.Forms.ToolStripMenuItem toolStripProb10x;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripCoupleAC;
        private System.Windows.Forms.ToolStripMenuItem toolStripCoupleDC;
        private System.Windows.Forms.ToolStripMenuItem toolStripCoupleDC2;
        private System.Windows.Forms.ToolStripMenuItem mnuTrigger;
        private System.Windows.Forms.ToolStripMenuItem TrigEdgeRising;
        private System.Windows.Forms.ToolStripMenuItem TrigEdgeFalling;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.ToolStripMenuItem TrigSourceDSO;
        public System.Windows.Forms.ToolStripMenuItem TrigSourceDSO2;
        private System.Windows.Forms.ToolStripMenuItem TrigSourceLA;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem TrigModeEdge;
        private System.Windows.Forms.ToolStripMenuItem TrigModePulseGT;
        private System.Windows.Forms.ToolStripMenuItem TrigModePulseLT;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem toolStripEditPG;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnTimingMSO;
        private System.Windows.Forms.ToolStripButton btnTimingLA;
        private System.Windows.Forms.ToolStripButton btnFFT;
        private System.Windows.Forms.ToolStripButton btnSPI;
        private System.Windows.Forms.ToolStripButton btnI2C;
        private System.Windows.Forms.ToolStripButton btnStatelist;
        private System.Windows.Forms.ToolStripButton btnTDR;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton ZoomFit;
        public System.Windows.Forms.ToolStrip toolStripFFTSetup;
        private System.Windows.Forms.ToolStripButton FFTDispFFT;
        private System.Windows.Forms.ToolStripButton FFTResetOff;
        private System.Windows.Forms.ToolStripComboBox toolStripFFTType;
        private System.Windows.Forms.ToolStripComboBox toolStripFFTWindow;
        public System.Windows.Forms.ToolStrip toolStripFFTSetup2;
        private System.Windows.Forms.ToolStripButton FFTDispFFT2;
        private System.Windows.Forms.ToolStripButton FFTResetOff2;
        public System.Windows.Forms.Button GoCap;
        private System.Windows.Forms.Button btnAuto;
        private System.Windows.Forms.Button btnNormal;
        private System.Windows.Forms.ComboBox cbTrigDelay;
        private System.Windows.Forms.Button btnPG_GO_STOP;
        private System.Windows.Forms.Label lblRate;
        private KnobControl.KnobControl knobRate;
        private System.Windows.Forms.Label lblTrigLevel;
        private KnobControl.KnobControl knobTriggerLevel;
        private System.Windows.Forms.Label lblTrigWord;
        private System.Windows.Forms.TextBox tbTrigWord;
        private System.Windows.Forms.Label lblTrigWidth;
        private System.Windows.Forms.TextBox tbTrigWidth;
        private System.Windows.Forms.ComboBox cbFFTVertscale;
        private System.Windows.Forms.CheckBox checkboxScrollmode;
        private System.Windows.Forms.Button btnDataLogPlus;
        private System.Windows.Forms.Button btnDataLogMinus;
        private System.Windows.Forms.TabControl tabVertical;
        private System.Windows.Forms.TabPage CH1;
        private System.Windows.Forms.Label lblVDiv;
        private KnobControl.KnobControl knobVDiv;
        private System.Windows.Forms.Label lblOffset;
        private KnobControl.KnobControl knobOffset;
        private System.Windows.Forms.TabPage CH2;
        private System.Windows.Forms.Label lblVDiv2;
        private KnobControl.KnobControl knobVDiv2;
        private System.Windows.Forms.Label lblOffset2;
        private KnobControl.KnobControl knobOffset2;
        private System.Windows.Forms.GroupBox grpUnits;
        public System.Windows.Forms.RadioButton rdMSO0;
        public System.Windows.Forms.RadioButton rdMSO1;
        public System.Windows.Forms.RadioButton rdMSO2;
        public System.Windows.Forms.RadioButton rdMSO3;
        public System.Windows.Forms.RadioButton rdMSO4;
        public System.Windows.Forms.RadioButton rdMSO5;
        public System.Windows.Forms.RadioButton rdMSO6;
        public System.Windows.Forms.RadioButton rdMSO7;
        private System.Windows.Forms.GroupBox grpCursors;
        private System.Windows.Forms.HScrollBar sbTimeCurA;
        private System.Windows.Forms.HScrollBar sbTimeCurB;
        private System.Windows.Forms.VScrollBar sbVoltCurA;
        private System.Windows.Forms.VScrollBar sbVoltCurB;
        private System.Windows.Forms.Label labelCALSN;
        public System.Windows.Forms.TextBox ebSerialNum;
        private System.Windows.Forms.Button bReadEprom;
        private System.Windows.Forms.Button bWriteEEP;
        private System.Windows.Forms.Button bEraseEPP;
        private System.Windows.Forms.Button bClearStatBoxes;
        private System.Windows.Forms.Button btnCalibrateStop;
        private System.Windows.Forms.Button CalOffsetBoth;
        private System.Windows.Forms.Label labelCalCH1;
        private System.Windows.Forms.Button btnCalibrate;
        public System.Windows.Forms.TextBox tbCalData;
        public System.Windows.Forms.TextBox tbCalOffset_CH1;
        private System.Windows.Forms.Button btnCalVbit;
        private System.Windows.Forms.TextBox tbCalVbit_CH1;
        private System.Windows.Forms.Button btnCalVbit10;
        private System.Windows.Forms.TextBox tbCalVbit10_CH1;
        private System.Windows.Forms.Label label_offset10_CH1;
        public System.Windows.Forms.TextBox tbCalOffset10_CH1;
        private System.Windows.Forms.Button btnCalibrate200;
        private System.Windows.Forms.TextBox tbCalData200;
        private System.Windows.Forms.Button btnCalVbit200;
        private System.Windows.Forms.TextBox tbCalVbit200msa_CH1;
        private System.Windows.Forms.Label labelCalCH2;
        private System.Windows.Forms.Button btnCalibrate_CH2;
        public System.Windows.Forms.TextBox tbCalOffset_CH2;
        private System.Windows.Forms.Button btnCalVbit_CH2;
        private System.Windows.Forms.TextBox tbCalVbit_CH2;
        private System.Windows.Forms.Button btnCalVbit10_CH2;
        private System.Windows.Forms.TextBox tbCalVbit10_CH2;
        private System.Windows.Forms.Label label_offset10_CH2;
        public System.Windows.Forms.TextBox tbCalOffset10_CH2;
        private System.Windows.Forms.Label lUser1;
        private System.Windows.Forms.ComboBox cbUserCal;
        private System.Windows.Forms.Button bUpUser;
        private System.Windows.Forms.Button bDownUser;
        private System.Windows.Forms.Label lUser2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button bWriteEEPUser;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.VScrollBar vScrollBarLA;
        private System.Windows.Forms.Label Status;
        private System.Windows.Forms.HelpProvider helpProvider1;
    }
}
