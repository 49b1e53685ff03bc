/*
 * Drives one to eight two-channel scope units over serial ports. It finds them through registry
 * entries, handshakes with each one, reads and writes calibration pages in its SPI memory, sends
 * capture settings and arms captures. It then polls trigger status and turns each returned block
 * of 4-byte records into raw samples, voltages and logic bytes. Every command is a packet: the
 * same five header bytes, register/value pairs packed by BufTransUpper and BufTransLower into
 * bytes 0x20–0x5F, and a closing 0x7E; SPI devices are driven bit by bit through writes to
 * register 6. A run goes GoHit, then DSOGoLoop (configure if flagged, arm, request status), then
 * repeated ReadSerial calls; status 6 makes ReadBuffer request the block, and a later call
 * decodes, aligns, converts and filters it. Without hardware, the SimulateData methods fill the
 * same per-unit arrays in vars, which holds all shared state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class mso19multi : System.Windows.Forms.Form
    {
        /// <summary>
        /// Packet strings made from the byte buffers; each is overwritten by GetString before it is
        /// written, so the two-space start value is never sent.
        /// </summary>
        private string Buf8 = "  ";
        private string Buf40 = "  ";
        private string Buf74 = "  ";
        /// <summary>
        /// Every packet byte built in this class is at most 0x7E, so ASCII conversion keeps each
        /// byte as one character with the same code, and the port receives the bytes as built.
        /// </summary>
        private System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
        /// <summary>
        /// Shared hardware state: DSOD holds one entry per unit slot, serialPort1 one port per
        /// slot, and the remaining members hold settings common to all units, such as sample
        /// interval, trigger position, capture mode and the repetitive-sampling state.
        /// </summary>
        public hwvarType vars;
        private string Buf10;
        private string Buf12;

        private byte[] HexBuf46;
        /// <summary>
        /// Packet buffers sized to their packets: 5 header bytes, two bytes per register write and
        /// a closing 0x7E. The 8-byte buffer holds one write, 10 two and 12 three; 40 holds one SPI
        /// byte (17 writes) and 74 one DAC word (select, 32 bit writes, deselect).
        /// </summary>
        private byte[] HexBuf8;
        private byte[] HexBuf10;
        private byte[] HexBuf12;
        private byte[] SerTrigWd8;
        private byte[] HexBuf40;
        private byte[] HexBuf74;
        private string[] tmpTrigWordStgs;
        /// <summary>
        /// Owning display form. Its controls, Setup, CalcFFT and static Disp are used throughout
        /// without a null check, so it must be assigned before detection, EEPROM reads, calibration
        /// or simulation run.
        /// </summary>
        public frmDSO frm1;

        // USB comm error
        public static bool USBError = false;

        // SPI data
        public static byte Mem_bit;
        /// <summary>
        /// Replaced by a fresh 128-byte array at the start of each SPI page or full read. The bytes
        /// read go into the caller's buffer, not into this array.
        /// </summary>
        public static byte[] MemBuf;

        public double CenterADCValue = 511.0;

        /// <summary>
        /// One flag per 16-byte EEPROM page. Once a flag is set, GetVbit, GetOffsetVBit and
        /// GetOffsetCenterVal stop reading that page from the unit.
        /// </summary>
        public bool[] ReadEpromPageStat = new bool[8];

        // EEPROM file format
        private byte EEPromFileFormat = 2;

        /// <summary>
        /// Used by FineTuneTriggerPosition: edge searches begin this many samples before
        /// TrigPosition, and captures without a search are shifted left by one less than this
        /// value.
        /// </summary>
        public UInt16 AdjAddrDefault = 4;

        private System.ComponentModel.IContainer components;
       
        /// <summary>
        /// Allocates the packet buffers once; the send methods refill and reuse them on every call.
        /// </summary>
        public mso19multi()
        {
            InitializeComponent();
            vars = new hwvarType();
            HexBuf8 = new byte[8];
            HexBuf74 = new byte[74];
            HexBuf40 = new byte[40];
            tmpTrigWordStgs = new string[4];
            SerTrigWd8 = new byte[8];
            HexBuf12 = new byte[12];
            HexBuf10 = new byte[10];
            HexBuf46 = new byte[46];

            for (int i = 0; i < 8; i++)
            {
                ReadEpromPageStat[i] = false;
            }
        }
        /// <summary>
        /// Fixes the channel counts and the model code for one unit slot. SearchReg calls it for
        /// each matched port and, when a port value is missing, for slot 0.
        /// </summary>
        public void SetupHardwareParms(int UnitNum)
        {
            vars.DSOD[UnitNum].NumDSOCh = 2;
            vars.DSOD[UnitNum].NumLACh = 8;
            vars.DSOD[UnitNum].NumPGCh = 0;

            // revise settings file name
            vars.FileSettingsLoad = "MSO28_Settings";
            vars.DSOD[UnitNum].Model = 7;
        }

        /// <summary>
        /// Reads one 16-byte page of the unit's SPI memory (device 2) and copies its calibration
        /// fields into DSOD. A page costs 16 bytes × 8 bits = 128 status round trips through
        /// SPI_Read_Gut82. Pages 0 and 1 carry data. Pages 3, 5 and 6 are only marked read, and
        /// pages 2, 4 and 7 leave their flag unset.
        /// </summary>
        public void ReadEpromPage(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum, int PageNum)
        {
            int i, j;

            int BytesPerPage = 16;

            bool SkipPage = false;

            // Without hardware nothing can be read. Model and serial get defaults and pages 0–6
            // are marked read so the getters never try again, and the calibration defaults from
            // SearchReg stay in use.
            if (vars.DSOD[UnitNum].HardwareStatus != vars.HARDWARE_FOUND)
            {
                vars.DSOD[UnitNum].Model = 7;
                vars.DSOD[UnitNum].SerialNumber = 0;
                ReadEpromPageStat[0] = true;
                ReadEpromPageStat[1] = true;
                ReadEpromPageStat[2] = true;
                ReadEpromPageStat[3] = true;
                ReadEpromPageStat[4] = true;
                ReadEpromPageStat[5] = true;
                ReadEpromPageStat[6] = true;
                return;
            }

            // The page lands at its own offset (Page × 16) in this 128-byte buffer, so the cases
            // below index from PageNum × BytesPerPage. This local hides the static MemBuf field.
            byte[] MemBuf = new byte[128];

            for (i = 0; i < 128; i++)
            {
                MemBuf[i] = 0;
            }

            SPI_Read_Buf_Page(SerialP1, timer1, 2, 0, MemBuf, (byte)PageNum);

            UInt16 mTemp;

            if (PageNum == 0)
            {
                // Byte 0 holds the layout id that WriteEprom stores; a match means the page was
                // written in the layout the cases below decode.
                if (MemBuf[0] == EEPromFileFormat)
                {
                    // The SerialNumber set here is replaced in case 0 below, which combines the
                    // same two bytes with byte 3 as the high byte.
                    vars.DSOD[UnitNum].SerialNumber = (MemBuf[2] << 8) + MemBuf[3];
                    frm1.ebSerialNum.Text = vars.DSOD[UnitNum].SerialNumber.ToString();
                }
                else if (MemBuf[0] != EEPromFileFormat)
                {
                    // Any other id, for example 0 from a chip cleared by EraseEprom, keeps only
                    // the model and serial. All pages are marked read, and the return below leaves
                    // the SearchReg default calibration in place.
                    vars.DSOD[UnitNum].Model = MemBuf[1];
                    vars.DSOD[UnitNum].SerialNumber = (MemBuf[2] << 8) + MemBuf[3];
                    frm1.ebSerialNum.Text = vars.DSOD[UnitNum].SerialNumber.ToString();
                    vars.DSOD[UnitNum].FullSerialNumberString = vars.DSOD[UnitNum].SerialNumber.ToString();
                    SkipPage = true;

                    ReadEpromPageStat[0] = true;
                    ReadEpromPageStat[1] = true;
                    ReadEpromPageStat[2] = true;
                    ReadEpromPageStat[3] = true;
                    ReadEpromPageStat[4] = true;
                    ReadEpromPageStat[5] = true;
                    ReadEpromPageStat[6] = true;
                }
            }
            if (SkipPage == true)
            {
                return;
            }

            switch (PageNum)
            {
                case 0:
                    j = PageNum * BytesPerPage;
                    ReadEpromPageStat[PageNum] = true;
                    vars.DSOD[UnitNum].Model = MemBuf[1];
                    // Stored low byte first by WriteEprom, so bytes 0x39 and 0x30 give 0x3039 =
                    // 12345.
                    vars.DSOD[UnitNum].SerialNumber = (MemBuf[3] << 8) + MemBuf[2];

                    // A zero serial marks a unit not yet calibrated. First-time calibration is
                    // flagged, FileLoadLastSNFile is given the saved last-serial file, and the
                    // serial is then increased by one, from 0 to 1 unless that call changed it.
                    if (vars.DSOD[UnitNum].SerialNumber == 0)
                    {
                        frmDSO.Disp.CalFirstTimeCal = true;
                        frm1.FileLoadLastSNFile("c:\\mso28cal\\lastsn28.ini");
                        vars.DSOD[UnitNum].SerialNumber += 1;

                    }
                    frm1.ebSerialNum.Text = vars.DSOD[UnitNum].SerialNumber.ToString();
                    if (vars.DSOD[UnitNum].SerialNumber != 0)
                    {
                        // The prefix depends on the USB PID recorded during detection: 0xF281
                        // units get the second prefix, and all others the first.
                        string frontvals="125100";
                        if (vars.DSOD[UnitNum].USBPID == 0xF281)
                        {
                            frontvals = "225100";
                        }
                        // Pads the decimal serial to five digits after the prefix and a space,
                        // chosen by its text length, so serial 42 (two characters) gives "125100
                        // 00042". Lengths above 5 match no case and leave FullSerialNumberString
                        // as it was.
                        switch (frm1.ebSerialNum.TextLength)
                        {
                            case 0:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " 00000" + frm1.ebSerialNum.Text;
                                break;
                            case 1:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " 0000" + frm1.ebSerialNum.Text;
                                break;
                            case 2:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " 000" + frm1.ebSerialNum.Text;
                                break;
                            case 3:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " 00" + frm1.ebSerialNum.Text;
                                break;
                            case 4:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " 0" + frm1.ebSerialNum.Text;
                                break;
                            case 5:
                                vars.DSOD[UnitNum].FullSerialNumberString = frontvals + " " + frm1.ebSerialNum.Text;
                                break;
                        }

                    }

                    j = 4;      // skip 4 bytes used for model number, file format id and serial number
                    // Three channel pairs of 16-bit low-byte-first words follow the 4-byte head:
                    // bytes 4–7 vbitDiv10, 8–11 OffsetVBitDiv10 and 12–15 OffsetCenterValDiv10.
                    // Scaled words are divided by 10000, so bytes 0xD9 and 0x12 give 4825 and
                    // 0.4825.
                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        vars.DSOD[UnitNum].vbitDiv10[i] = mTemp / 10000.0;
                        j += 2;
                    }
                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        vars.DSOD[UnitNum].OffsetVBitDiv10[i] = mTemp / 10000.0;
                        j += 2;
                    }
                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        // Centre values are stored as raw DAC counts, with no scaling.
                        vars.DSOD[UnitNum].OffsetCenterValDiv10[i] = mTemp;
                        j += 2;
                    }
                    break;

                case 1:
                    // Page 1 starts at byte 16 and repeats page 0's six-word layout for the other
                    // set: vbit, OffsetVBit and OffsetCenterVal for channels 0 and 1 in bytes
                    // 16–27.
                    j = PageNum * BytesPerPage;
                    ReadEpromPageStat[PageNum] = true;

                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        vars.DSOD[UnitNum].vbit[i] = mTemp / 10000.0;
                        j += 2;
                    }
                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        vars.DSOD[UnitNum].OffsetVBit[i] = mTemp / 10000.0;
                        j += 2;
                    }
                    for (i = 0; i < 2; i++)
                    {
                        mTemp = System.Convert.ToUInt16((MemBuf[j + 1] << 8) + MemBuf[j]);
                        vars.DSOD[UnitNum].OffsetCenterVal[i] = mTemp;
                        j += 2;
                    }
                    break;

                // Pages 3, 5 and 6 hold no fields read here; marking them read only stops later
                // requests for them.
                case 3:
                    j = PageNum * BytesPerPage;
                    ReadEpromPageStat[PageNum] = true;
                    break;

                case 5:
                    j = PageNum * BytesPerPage;
                    ReadEpromPageStat[PageNum] = true;
                    break;
                case 6:
                    j = PageNum * BytesPerPage;
                    ReadEpromPageStat[PageNum] = true;
                    break;

            }
        }
        /// <summary>
        /// Reads pages 0 and 1 only, 256 status round trips in all. Each page overwrites the DSOD
        /// fields it carries.
        /// </summary>
        public void ReadEprom(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            ReadEpromPage(SerialP1, timer1, UnitNum, 0);
            ReadEpromPage(SerialP1, timer1, UnitNum, 1);
        }
        /// <summary>
        /// Low byte of an int. Byte1 gives bits 8–15 and drops any higher bits, so 1234 = 0x04D2
        /// gives 0xD2 here and 0x04 from Byte1.
        /// </summary>
        public byte Byte0(int Val)
        {
            return System.Convert.ToByte(Val & 0xFF);
        }
        public byte Byte1(int Val)
        {
            return System.Convert.ToByte((Val & 0xFF00) >> 8);
        }
        /// <summary>
        /// The stored form is value × 10000, rounded, keeping only 16 bits. Values from 0 to 6.5535
        /// round-trip and larger ones wrap. Example: 0.48249 is stored as 4825 and reads back as
        /// 0.4825.
        /// </summary>
        public byte ByteFromDouble0(double Val)
        {
            Int32 TempInt = (Int32)Math.Round(Val * 10000.0);
            return System.Convert.ToByte(TempInt & 0xFF);
        }
        /// <summary>
        /// High byte of the same scaled word: 4.83 becomes 48300 = 0xBCAC, giving 0xBC here and
        /// 0xAC from ByteFromDouble0.
        /// </summary>
        public byte ByteFromDouble1(double Val)
        {
            Int32 TempInt = (Int32)Math.Round(Val * 10000.0);
            return System.Convert.ToByte((TempInt & 0xFF00) >> 8);
        }
        /// <summary>
        /// Clears all 128 bytes (8 pages). Byte 0 then no longer equals EEPromFileFormat, so later
        /// ReadEpromPage calls keep only model and serial (both 0) and fall back to the default
        /// calibration.
        /// </summary>
        public void EraseEprom(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            int i;
            byte[] MemBuf = new byte[128];

            for (i = 0; i < 128; i++)
            {
                MemBuf[i] = 0;
            }

            SPI_Write_Buf(SerialP1, timer1, 2, 0, MemBuf);

        }
        /// <summary>
        /// Writes the full 128-byte image in the layout ReadEpromPage decodes. Page 0 holds the id,
        /// model, serial and Div10 set, page 1 (bytes 16–27) holds the normal set, and bytes 28–127
        /// are zeros. Scaled values go through ByteFromDouble0/1 and centre values through Byte0/1.
        /// </summary>
        public void WriteEprom(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            int i;
            int j;

            byte[] MemBuf = new byte[128];

            for (i = 0; i < 128; i++)
            {
                MemBuf[i] = 0;
            }
            // Byte 0 carries the layout id that ReadEpromPage checks, and the model goes into byte
            // 1.
            MemBuf[0] = EEPromFileFormat;
            MemBuf[1] = vars.DSOD[UnitNum].Model;
            // The serial is stored low byte first; bits above 15 are dropped.
            MemBuf[2] = Byte0(vars.DSOD[UnitNum].SerialNumber);
            MemBuf[3] = Byte1(vars.DSOD[UnitNum].SerialNumber);

            j = 4;      // skip 4 bytes used for model number, file format id and serial number
            for (i = 0; i < 2; i++)
            {
                MemBuf[j] = ByteFromDouble0(vars.DSOD[UnitNum].vbitDiv10[i]);
                MemBuf[j + 1] = ByteFromDouble1(vars.DSOD[UnitNum].vbitDiv10[i]);

                j += 2;
            }
            for (i = 0; i < 2; i++)
            {
                MemBuf[j] = ByteFromDouble0(vars.DSOD[UnitNum].OffsetVBitDiv10[i]);
                MemBuf[j + 1] = ByteFromDouble1(vars.DSOD[UnitNum].OffsetVBitDiv10[i]);

                j += 2;
            }
            for (i = 0; i < 2; i++)
            {
                // Centre values are written as raw counts, low byte first.
                MemBuf[j] = Byte0(vars.DSOD[UnitNum].OffsetCenterValDiv10[i]);
                MemBuf[j + 1] = Byte1(vars.DSOD[UnitNum].OffsetCenterValDiv10[i]);
                j += 2;
            }

            // Page 1 starts at byte 16 (ParamOffset 1 × 16 bytes per page).
            int ParamOffset = 0;
            int BytesPerPage = 16;
            ParamOffset = 1;
            j = ParamOffset * BytesPerPage;
            for (i = 0; i < 2; i++)
            {
                MemBuf[j] = ByteFromDouble0(vars.DSOD[UnitNum].vbit[i]);
                MemBuf[j + 1] = ByteFromDouble1(vars.DSOD[UnitNum].vbit[i]);

                j += 2;
            }
            for (i = 0; i < 2; i++)
            {
                MemBuf[j] = ByteFromDouble0(vars.DSOD[UnitNum].OffsetVBit[i]);
                MemBuf[j + 1] = ByteFromDouble1(vars.DSOD[UnitNum].OffsetVBit[i]);

                j += 2;
            }
            for (i = 0; i < 2; i++)
            {
                MemBuf[j] = Byte0(vars.DSOD[UnitNum].OffsetCenterVal[i]);
                MemBuf[j + 1] = Byte1(vars.DSOD[UnitNum].OffsetCenterVal[i]);
                j += 2;
            }

            // One call writes all eight pages, and SPI_Write_Buf pauses 10 ms after each.
            SPI_Write_Buf(SerialP1, timer1, 2, 0, MemBuf);
        }
        /// <summary>
        /// Sets per-unit defaults, then finds units through the serial-port registry entries. Ports
        /// named \Device\Silabser0–9 are matched, in brackets, against the FriendlyName of each
        /// device under the USB enum key for the first PID. A matched port is opened and
        /// handshaked, and its page 0 is read. A second pass with the other PID runs only when the
        /// first found nothing.
        /// </summary>
        public void SearchReg(System.Windows.Forms.Timer timer1)
        {
            int i = 0;
            byte k;
            // Default calibration for all eight slots, written before any EEPROM read. Units with
            // an erased or other-format page 0, and units in demo mode, keep these values. The
            // per-channel values set after the inner loop are the ones that remain.
            for (i = 0; i < 8; i++)
            {
                for (k = 0; k < 2; k++)
                {
                    vars.DSOD[i].vbit[k] = 4.1;
                    vars.DSOD[i].OffsetVBit[k] = 0.9;
                    vars.DSOD[i].OffsetCenterVal[k] = 1408;

                    vars.DSOD[i].vbitDiv10[k] = 4.1;
                    vars.DSOD[i].OffsetVBitDiv10[k] = 0.9;
                    vars.DSOD[i].OffsetCenterValDiv10[k] = 1408;
                }

                // One raw count on channel 0 becomes 0.482 × ProbeAttn in CalcVoltageFromRawValue
                // until an EEPROM page replaces this value.
                vars.DSOD[i].vbit[0] = 0.482;
                vars.DSOD[i].vbit200[0] = 0.482;
                vars.DSOD[i].OffsetVBit[0] = 0.145;
                vars.DSOD[i].OffsetVBit200[0] = 0.145;
                vars.DSOD[i].OffsetCenterVal[0] = 2092;
                vars.DSOD[i].OffsetCenterVal200[0] = 2092;

                vars.DSOD[i].vbit[1] = 0.483;
                vars.DSOD[i].vbit200[1] = 0.483;
                vars.DSOD[i].OffsetVBit[1] = 0.145;
                vars.DSOD[i].OffsetVBit200[1] = 0.145;
                vars.DSOD[i].OffsetCenterVal[1] = 2072;
                vars.DSOD[i].OffsetCenterVal200[1] = 2072;

                vars.DSOD[i].vbitDiv10[0] = 4.83;
                vars.DSOD[i].vbit200Div10[0] = 4.83;
                vars.DSOD[i].OffsetVBitDiv10[0] = 1.45;
                vars.DSOD[i].OffsetVBit200Div10[0] = 1.45;
                vars.DSOD[i].OffsetCenterValDiv10[0] = 2072;
                vars.DSOD[i].OffsetCenterVal200Div10[0] = 2072;

                vars.DSOD[i].vbitDiv10[1] = 4.825;
                vars.DSOD[i].vbit200Div10[1] = 4.825;
                vars.DSOD[i].OffsetVBitDiv10[1] = 1.45;
                vars.DSOD[i].OffsetVBit200Div10[1] = 1.45;
                vars.DSOD[i].OffsetCenterValDiv10[1] = 2082;
                vars.DSOD[i].OffsetCenterVal200Div10[1] = 2082;

            }
            // Windows lists each serial device object under this key, with its COM port name as
            // the value data; the loop below looks up \Device\Silabser0 to \Device\Silabser9.
            string regStr = @"HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM";
            string portstg = "                           ";
            string keystg2 = "                                                                    ";
            // TotalMSO counts answering units. i is the slot the next found unit goes into, and it
            // moves on only after a unit answers.
            vars.TotalMSO = 0;
            int j;

            bool endsearch = false;
            // USB enumeration key for the first PID; its subkeys are device instances whose
            // FriendlyName includes the COM port in brackets.
            string RegKey3str = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_3195&Pid_f280";
            int PIDval = 0xF280;
            while (!endsearch)
            {
                j = 0;

                i = 0;
                for (; j < 10; j++)
                {
                    // With no format items, string.Format returns the text unchanged, giving the
                    // names \Device\Silabser0 to \Device\Silabser9 in turn.
                    keystg2 = string.Format("\\Device\\Silabser" + j.ToString());

                    // Registry.GetValue returns null when the key is absent and the "not found"
                    // default when the value is absent; both mean there is no port for this device
                    // number.
                    portstg = (string)Microsoft.Win32.Registry.GetValue(regStr, keystg2, "not found");

                    if (portstg != null && portstg != "not found")
                    {
                        vars.DSOD[i].HWDetectStatus = "key1,";
                        if (vars.ShowDetectionMessages)
                        {
                            MessageBox.Show("portstg found");
                        }
                        // The port name goes into the slot before the USB match is checked, so a
                        // later device number can replace it while i has not moved.
                        vars.serialPort1[i].PortName = portstg;
                        Microsoft.Win32.RegistryKey RegKey3 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegKey3str);
                        if (RegKey3 != null)
                        {
                            string regStr2, portstg2;
                            foreach (string subKey in RegKey3.GetSubKeyNames())
                            {
                                regStr2 = @"HKEY_LOCAL_MACHINE\" + RegKey3str + @"\" + subKey;
                                portstg2 = (string)Microsoft.Win32.Registry.GetValue(regStr2, "FriendlyName", "not found");
                                string[] sl2 = (string[])Microsoft.Win32.Registry.GetValue(regStr2, "HardwareID", "not found");
                                vars.DSOD[i].CommPortStg = (string)portstg;
                                // A FriendlyName such as "… (COM3)" matches port "COM3". The
                                // brackets keep "COM3" from matching "(COM31)".
                                if (portstg2.Contains("(" + portstg + ")"))
                                {
                                    vars.DSOD[i].HWDetectStatus += " key2,";

                                    vars.NumSampleRates = 21;
                                    frm1.SetupRateList();

                                    if (vars.DSOD[i].vbit[0] == 0)
                                    {
                                        vars.DSOD[i].vbit[0] = 4.19195;
                                    }
                                    if (vars.DSOD[i].vbit[1] == 0)
                                    {
                                        vars.DSOD[i].vbit[1] = 4.19195;
                                    }
                                    // Temporary label, replaced by the serial once page 0 has been
                                    // read below.
                                    vars.DSOD[i].SerialNumberStg = "mso(" + i.ToString() + ")";
                                    // Opens and handshakes the port. On success HardwareStatus
                                    // becomes HARDWARE_FOUND; otherwise it becomes demo mode. Only
                                    // a found unit gets its PID recorded and keeps its slot.
                                    OpenSerialPort(vars.serialPort1[i], timer1, ref vars.DSOD[i].HardwareStatus, vars.DSOD[i].DSOCtlBase, i);
                                    if (vars.DSOD[i].HardwareStatus == vars.HARDWARE_FOUND)
                                    {
                                        vars.DSOD[i].USBPID = PIDval;
                                    }
                                    // Runs after the handshake, so model 7 is set first and page 0
                                    // can then replace it with the stored model.
                                    SetupHardwareParms(i);
                                    // Reads page 0 for the model, serial and Div10 calibration
                                    // set; a demo-mode unit gets model 7 and serial 0 instead.
                                    ReadEpromPage(vars.serialPort1[i], timer1, i, 0);
                                    vars.DSOD[i].SerialNumberStg = vars.DSOD[i].SerialNumber.ToString();
                                    // Shows the serial on the selector for slots 0–7; the trailing
                                    // spaces pad the text.
                                    switch (i)
                                    {

                                        case 0:
                                            frm1.rdMSO0.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 1:
                                            frm1.rdMSO1.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 2:
                                            frm1.rdMSO2.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 3:
                                            frm1.rdMSO3.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 4:
                                            frm1.rdMSO4.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 5:
                                            frm1.rdMSO5.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 6:
                                            frm1.rdMSO6.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                        case 7:
                                            frm1.rdMSO7.Text = vars.DSOD[i].SerialNumberStg + "        ";

                                            break;
                                    }

                                }
                            }
                            RegKey3.Close();
                            // The slot moves on only for an answering unit, and never past 7.
                            if (i < 7)
                            {
                                if (vars.DSOD[i].HardwareStatus == vars.HARDWARE_FOUND)
                                {
                                    i++;
                                    vars.TotalMSO++;
                                }
                            }

                        }

                    }
                    else
                    {
                        // A device number with no port value sets slot 0's parameters and marks
                        // the next free slot as demo. A unit already found keeps its slot because
                        // i has moved past it.
                        SetupHardwareParms(0);
                        vars.DSOD[i].HardwareStatus = vars.HARDWARE_DEMO_MODE;
                        vars.DSOD[i].HWDetectStatus = " reg value not found";
                    }
                }

                // Any found unit ends the search. Otherwise the PID switch below gives one more
                // pass with 0xF281, and the search ends after that pass whatever it found.
                if (i > 0)
                {
                    endsearch = true;
                }
                if (RegKey3str == @"SYSTEM\CurrentControlSet\Enum\USB\Vid_3195&Pid_f280")
                {
                    PIDval = 0xF281;
                    RegKey3str = @"SYSTEM\CurrentControlSet\Enum\USB\Vid_3195&Pid_f281";
                }
                else if (RegKey3str == @"SYSTEM\CurrentControlSet\Enum\USB\Vid_3195&Pid_f281")
                {
                    endsearch = true;
                }
            }
            if (vars.DSOD[0].NumDSOCh > 1)
            {
                // For two-channel units the two trigger sources are labelled and the second FFT
                // toolstrip is stacked under the first; otherwise the second source is hidden.
                // Only unit 0's channel count is checked.
                frm1.TrigSourceDSO.Text = "DSO (A1)";
                frm1.TrigSourceDSO2.Text = "DSO (A2)";
                frm1.toolStripFFTSetup2.Top = frm1.toolStripFFTSetup.Bottom;
                frm1.toolStripFFTSetup2.Left = frm1.toolStripFFTSetup.Left;

            }
            else
            {
                frm1.TrigSourceDSO2.Visible = false;

            }
            // With no unit found the count is still 1, so loops over TotalMSO still visit slot 0.
            if (vars.TotalMSO == 0)
            {
                vars.TotalMSO = 1;
            }
        }
        /// <summary>
        /// Appends an EAN-13 style check digit to the first 12 digits. Weights alternate 1 and 3
        /// from the left, and the check digit is (10 − sum mod 10) mod 10. Example "400638133393":
        /// the weighted sum is 89, 10 − 9 = 1, result "4006381333931". Characters count as char −
        /// 48, and fewer than 12 characters throw IndexOutOfRangeException.
        /// </summary>
        public string BarcodeStgCalc(string stg12)
        {
            string wtstg = "1313131313131313";
            int i;
            int num;
            int wt;
            int sum;
            if ((stg12.Length >= 12) && (wtstg.Length >= 12))
            {
                i = 0;
                sum=0;
                for (; i < 12; i++)
                {
                    num = System.Convert.ToInt32(stg12[i]) - 48;
                    wt = System.Convert.ToInt32(wtstg[i]) - 48;
                    sum = sum + num * wt;
                            }
                if (sum > 0)
                {
                sum = 10 - (sum % 10);
                }

            }
            else
            {
                sum = 0;
            }

            i = 0;
            sum = 0;
            for (; i < 12; i++)
            {
                num = System.Convert.ToInt32(stg12[i]) - 48;
                wt = System.Convert.ToInt32(wtstg[i]) - 48;
                sum = sum + num * wt;
            }

            if (sum > 0)
            {
                sum = 10 - (sum % 10);
            }
            // A sum that is a multiple of 10 gives 10 here; mapping it to 0 keeps the check a
            // single digit. A sum of 0 skips both steps and also gives 0.
            if (sum == 10)
            {
                sum = 0;
            }

            return stg12 + sum.ToString();
        }
        /// <summary>
        /// Here the weights alternate 3 and 1 starting at the first digit, the reverse of
        /// BarcodeStgCalc. Each sum is reduced to 10 − sum mod 10 without mapping 10 to 0.
        /// </summary>
        public void BarcodeCalc()
        {
            string wt = "31313131313131313";
            string[] stg12 = new string[50];
            stg12[0] = "6031000013282";
            stg12[1] = "6291041500210";

            stg12[2] = "6031000013213";
            stg12[3] = "6031000013244";
            stg12[4] = "6031000013206";
            stg12[5] = "6031000013275";
            stg12[6] = "6031000013268";
            stg12[7] = "6031000013251";
            stg12[8] = "6031000013220";

            int i, num, wts, sum;

            int j;
            for (j = 0; j < 8; j++)
            {
                i = 0;
                sum = 0;
                for (; i < 12; i++)
                {
                    num = System.Convert.ToInt32(stg12[j][i]) - 48;
                    wts = System.Convert.ToInt32(wt[i]) - 48;
                    sum = sum + num * wts;
                }
                sum = 10 - (sum % 10);

            }
        }
        /// <summary>
        /// Opens a detected port and checks twice that the unit answers a status request: before
        /// and after an offset-DAC write and an ADC reset. HardwareStatus is set to found first, so
        /// the sends in between actually go out; it drops to demo mode on a missing or unexpected
        /// reply. Failing to open the port ends the process with exit code 1.
        /// </summary>
        public void OpenSerialPort(SerialPort SerialP1, System.Windows.Forms.Timer timer1, ref int HardwareStatus, byte DSOCtlBase, int UnitNum)
        {

            try
            {
                SerialP1.Open();

            }
            catch
            {
                MessageBox.Show("serial error (2.0)");
                System.Environment.Exit(1);
            }
            try
            {
               SerialP1.DiscardInBuffer();
            }
            catch
            {
                MessageBox.Show("serial error(2.1)");
            }
            try
            {
                SerialP1.DiscardOutBuffer();
            }
            catch
            {
                MessageBox.Show("serial error(2.2)");
            }
            HardwareStatus = vars.HARDWARE_FOUND;
            vars.DSOD[UnitNum].HWDetectStatus += " HW found,";

            bool endloop = false;
            int time0;
            int time1;
            int trigval0=-1;
            int trigval1=-1;

            // The reply is read back through ReadSerialRAW. time0 starts a 3-second budget, and
            // the second handshake below measures from the same time0, so the 1.5 s of sleeps
            // between them count against it.
            CheckTriggerStatus(SerialP1, timer1, HardwareStatus);
            time0 = time1 = System.Environment.TickCount;
            while (!endloop)
            {
                trigval0 = ReadSerialRAW(SerialP1);
                // Only the low six bits are compared. No reply gives −1, whose low six bits are
                // 0x3F, so that value means keep waiting; 33 (0x21) and 49 (0x31) are the accepted
                // replies.
                trigval0 &= 0x3f;

                System.Threading.Thread.Sleep(100);

                if (((trigval0 == 33) || (trigval0 == 49)))
                {
                    endloop = true;
                }
                else if (trigval0 == 0x3f)
                {

                    time1 = System.Environment.TickCount;
                    if (time1 > time0 + 3000)
                    {
                        endloop = true;
                        HardwareStatus = vars.HARDWARE_DEMO_MODE;
                        vars.DSOD[UnitNum].HWDetectStatus += " open port err1";
                    }

                }
                else
                {
                    // Any other reply puts the unit in demo mode at once, without waiting.
                    endloop = true;
                    HardwareStatus = vars.HARDWARE_DEMO_MODE;
                    vars.DSOD[UnitNum].HWDetectStatus += " open port err2";
                }
            }
            try
            {
                SerialP1.DiscardInBuffer();
            }
            catch
            {
                MessageBox.Show("serial error(2.3)");
            }
            // After a good first reply, both offset DACs go to 2048, the middle of the 0–4095
            // range, and the ADC is reset. After the waits, the status is requested again and
            // checked under the same rules.
            if (endloop&&(HardwareStatus==vars.HARDWARE_FOUND))
            {
                vars.DSOD[UnitNum].OffsetDacVal[0] = 2048;
                vars.DSOD[UnitNum].OffsetDacVal[1] = 2048;
                DAC_Out_SPI(SerialP1, timer1, UnitNum);
                System.Threading.Thread.Sleep(500);
                ResetADC(SerialP1, timer1, HardwareStatus, DSOCtlBase, UnitNum);
                System.Threading.Thread.Sleep(1000);
                CheckTriggerStatus(SerialP1, timer1, HardwareStatus);
                endloop = false;
                while (!endloop)
                {
                    trigval1 = ReadSerialRAW(SerialP1);
                    trigval1 &= 0x3f;
                    System.Threading.Thread.Sleep(100);
                    if (((trigval1 == 33) || (trigval1 == 49)))
                    {
                        endloop = true;
                    }
                    else if (trigval1 == 0x3f)
                    {

                        time1 = System.Environment.TickCount;
                        if (time1 > time0 + 3000)
                        {
                            endloop = true;
                            HardwareStatus = vars.HARDWARE_DEMO_MODE;
                            vars.DSOD[UnitNum].HWDetectStatus += " open port err3";
                        }

                    }
                    else
                    {
                        endloop = true;
                        HardwareStatus = vars.HARDWARE_DEMO_MODE;
                        vars.DSOD[UnitNum].HWDetectStatus += " open port err4";
                    }
                }
            }
            try
            {
                SerialP1.DiscardInBuffer();
            }
            catch
            {
                MessageBox.Show("serial error(2.4)");
            }
        }
        /// <summary>
        /// Pulses bit 3 of register 14 by writing DSOCtlBase with 0x08 set, then DSOCtlBase
        /// unchanged, in one packet. ReadSerial sends it at most once per armed capture in capture
        /// mode 1, and CalBody sends it after pressing Go during calibration.
        /// </summary>
        public void ForceCaptureForAutoMode(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int HardwareStatus, byte DSOCtlBase, int UnitNum)
        {
            if (HardwareStatus == vars.HARDWARE_FOUND)
            {
                HexBuf10[0] = 0x40;
                HexBuf10[1] = 0x4C;
                HexBuf10[2] = 0x44;
                HexBuf10[3] = 0x53;
                HexBuf10[4] = 0x7e;
                HexBuf10[5] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase | 0x08));
                HexBuf10[6] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase | 0x08));
                HexBuf10[7] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase));
                HexBuf10[8] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase));
                HexBuf10[9] = 0x7e;
                Buf10 = enc.GetString(HexBuf10);
                SerialWrite(SerialP1, timer1, Buf10, HardwareStatus);
            }
        }
       /// <summary>
       /// Arms a capture by writing register 14 three times: DSOCtlBase with bit 0 set, then with
       /// bit 1 set, then the plain value. With RisFactor above 1, SetupRISParms first starts a new
       /// repetitive-sampling series unless one is still running.
       /// </summary>
       public void ArmMSO(System.IO.Ports.SerialPort SerialP1, System.Windows.Forms.Timer timer1, int HardwareStatus, byte DSOCtlBase, int RisFactor, int UnitNum)
        {

            if (RisFactor>1)
            {
              SetupRISParms();
            }

            HexBuf12[0] = 0x40;
            HexBuf12[1] = 0x4C;
            HexBuf12[2] = 0x44;
            HexBuf12[3] = 0x53;
            HexBuf12[4] = 0x7e;
            HexBuf12[5] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase | 0x01));
            HexBuf12[6] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase | 0x01));
            HexBuf12[7] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase | 0x02));
            HexBuf12[8] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase | 0x02));
            HexBuf12[9] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase));
            HexBuf12[10] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase));
            HexBuf12[11] = 0x7e;
            Buf12 = enc.GetString(HexBuf12);
            SerialWrite(SerialP1, timer1, Buf12, HardwareStatus);
        }

        /// <summary>
        /// Keeps the low six bits of Val and adds 0x40 when bit 5 is clear, so the result lies in
        /// 0x20–0x3F or 0x40–0x5F and never equals the 0x7E frame byte. Example: 0x81 → 0x01 →
        /// 0x41.
        /// </summary>
        private byte BufTransLower(byte Addr, byte Val)
        {
            byte Temp = System.Convert.ToByte(Val & 0x3f);
            if ((Temp & 0x20) != 0x20)
            {
                Temp |= 0x40;
            }
            return Temp;
        }
        /// <summary>
        /// Puts the register number in bits 0–3 and Val's top two bits in bits 4–5, adding 0x40
        /// when bit 5 is clear. Example Addr 14, Val 0x81: 0x0E | 0x20 = 0x2E; bit 5 is set, so it
        /// stays. With BufTransLower's 0x41, the pair carries register 14 and all eight bits of
        /// 0x81. Registers above 15 lose their upper bits.
        /// </summary>
        private byte BufTransUpper(byte Addr, byte Val)
        {
            byte Temp0 = System.Convert.ToByte(Addr & 0x0F);
            byte Temp1 = System.Convert.ToByte(Val & 0xc0);
            Temp1 = System.Convert.ToByte(Temp1 >> 2);
            byte Temp2 = System.Convert.ToByte(Temp0 | Temp1);

            if ((Temp2 & 0x20) != 0x20)
            {
                Temp2 |= 0x40;
            }
            return Temp2;
        }
        /// <summary>
        /// Sends only for a found unit, so demo-mode callers can run the same command code without
        /// output. A write failure shows the lost-connection box once per process (USBError), stops
        /// the display timer and calls Application.Exit.
        /// </summary>
        public void SerialWrite(SerialPort SerialP1, System.Windows.Forms.Timer timer1, string Buf, int HardwareStatus)
        {

            if (HardwareStatus == vars.HARDWARE_FOUND)
            {
                try
                {
                    SerialP1.Write(Buf);
                }
                catch
                {

                    if (!USBError)
                    {
                      USBError = true;
                        MessageBox.Show("USB connection lost.\n\nCheck USB cable \n\nor\n\nPotentially dangerous MSO Ground connection problem\n\ncode(W1)", "Warning");
                    }
                    if (frmDSO.timer1.Enabled)
                    {
                        frmDSO.timer1.Stop();
                    }
                    Application.Exit();
                }
            }
        }
        /// <summary>
        /// The timer stops first so no tick reads while units are reset. Input is discarded before
        /// the reset only for found units without a completed capture. It is discarded again
        /// afterwards for found units only, since DiscardInBuffer throws on a port that was never
        /// opened.
        /// </summary>
        public void StopHit(System.Windows.Forms.Timer timer1)
        {
            timer1.Stop();
            for (int i = 0; i < vars.TotalMSO; i++)
            {
                // Stopping also ends any offset calibration, so ConfigureHardwareMSO goes back to
                // computing offset DAC values from OffsetDbl.
                vars.DSOD[i].CalibrateDSOOffset = vars.DSOD[i].CalibrateDSOOffsetDiv10 = false;

                if ((vars.DSOD[i].TriggerCnt <= 0) && (vars.DSOD[i].HardwareStatus == vars.HARDWARE_FOUND))
                {
                    vars.serialPort1[i].DiscardInBuffer();
                }
                // ResetFSM writes only for found units; demo slots pass through the loop without
                // output.
                ResetFSM(vars.serialPort1[i], timer1, vars.DSOD[i].HardwareStatus, vars.DSOD[i].DSOCtlBase, i);
                if (vars.DSOD[i].HardwareStatus == vars.HARDWARE_FOUND)
                try
                {
                    vars.serialPort1[i].DiscardInBuffer();
                }
                catch
                {
                    MessageBox.Show("serial error (3)");
                }
            }
        }

        /// <summary>
        /// Starts a run on every unit. It clears trigger counts and data-valid flags, restarts any
        /// FFT averaging, drops stale input, and configures if needed and arms each unit through
        /// DSOGoLoop. The timer is started last.
        /// </summary>
        public void GoHit(System.Windows.Forms.Timer timer1)
        {
            int i;

            vars.GoStat = 1;
            for (i = 0; i < vars.TotalMSO; i++)
            {
                // With TriggerCnt back at 0, and a positive AverageResetAfterNum, the first
                // VoltageConvert of the run skips averaging, because 0 mod N is 0.
                vars.DSOD[i].TriggerCnt = 0;
            }
            for (i = 0; i < vars.TotalMSO; i++)
            {
                vars.DSOD[i].DataValid = false;
                vars.DSOD[i].TriggerCnt = 0;

                // An FFT average in progress restarts with each run: its capture count goes to 0
                // and its buffer is cleared.
                if (vars.DSOD[i].FFTAvgStat[0])
                {
                    vars.DSOD[i].FFTAVGCaptureCount[0] = 0;
                    vars.FFTResetBuffer(vars.DSOD[i].FFTAvgRe[0]);
                }
                if (vars.DSOD[i].FFTAvgStat[1])
                {
                    vars.DSOD[i].FFTAVGCaptureCount[1] = 0;
                    vars.FFTResetBuffer(vars.DSOD[i].FFTAvgRe[1]);
                }

                if (vars.DSOD[i].HardwareStatus == vars.HARDWARE_FOUND)
                try
                {
                    // Leftover bytes would be taken by ReadSerial as a status reply when one or
                    // two are waiting, so they are dropped before arming.
                    vars.serialPort1[i].DiscardInBuffer();
                }
                catch
                {
                    MessageBox.Show("serial error (5)");
                }
                DSOGoLoop(vars.serialPort1[i], timer1, i);
            }
            timer1.Start();
        }
        /// <summary>
        /// Prepares and arms one unit while GoStat is 1. Pending configuration goes first:
        /// ResetFSM, a discard of stale input, then ConfigureHardwareMSO. After arming, the
        /// per-capture counters are cleared and a status request is sent, so a later ReadSerial
        /// finds the one- or two-byte reply it checks for.
        /// </summary>
        public void DSOGoLoop(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            // DSO goes here
            vars.DSOD[UnitNum].HardwareNeedsConfiguringPG = false;
            if (vars.GoStat == 1)
            {
                if (vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO || vars.DSOD[UnitNum].HardwareNeedsConfiguringDAC)
                {
                    ResetFSM(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus, vars.DSOD[UnitNum].DSOCtlBase, UnitNum);
                    if (vars.DSOD[UnitNum].HardwareStatus == vars.HARDWARE_FOUND)
                    try
                    {
                        SerialP1.DiscardInBuffer();
                    }
                    catch
                    {
                        MessageBox.Show("serial error(6)");
                    }
                    ConfigureHardwareMSO(SerialP1, timer1, UnitNum);
                }

                ArmMSO(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus, vars.DSOD[UnitNum].DSOCtlBase, vars.RisFactor, UnitNum);

                // Per-capture state is cleared for the new arm; ForceCaptureCalled 0 allows one
                // forced capture in capture mode 1.
                vars.TriggerStatVal = 0;
                vars.CaptureDone[UnitNum] = 0;
                vars.ForceCaptureCalled = 0;
                vars.NotTriggeredCnt = 0;

                CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            }
        }
        /// <summary>
        /// Writes DSOCtlBase with bit 0 set to register 14. The bit stays set until the next
        /// register 14 write; ArmMSO and the other control writes end on the plain value.
        /// </summary>
        public void ResetFSM(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int HardwareStatus, byte DSOCtlBase, int UnitNum)
        {
            vars.DSOD[UnitNum].HardwareNeedsConfiguringPG = false;
            if (HardwareStatus == vars.HARDWARE_FOUND)
            {
                HexBuf8[0] = 0x40;
                HexBuf8[1] = 0x4C;
                HexBuf8[2] = 0x44;
                HexBuf8[3] = 0x53;
                HexBuf8[4] = 0x7e;
                HexBuf8[5] = BufTransUpper(14, System.Convert.ToByte(DSOCtlBase | 0x01));
                HexBuf8[6] = BufTransLower(14, System.Convert.ToByte(DSOCtlBase | 0x01));
                HexBuf8[7] = 0x7e;
                Buf8 = enc.GetString(HexBuf8);
                SerialWrite(SerialP1, timer1, Buf8, HardwareStatus);
            }
        }
        /// <summary>
        /// Sends a unit's sample rate, offset DACs, trigger setup and trigger position. The offset
        /// DACs go out at once in their own SPI packets; the rate, trigger and position packets are
        /// joined into one write at the end. The display timer is paused meanwhile and restarted
        /// only if it was running. The needs-configuring flags are cleared even for a demo unit.
        /// </summary>
        public void ConfigureHardwareMSO(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            byte MSB = 0;
            byte LSB = 0;
            bool TimerOn = false;

            if (frmDSO.timer1.Enabled)
            {
                TimerOn = true;
                frmDSO.timer1.Stop();
            }
            if (vars.DSOD[UnitNum].HardwareStatus == vars.HARDWARE_FOUND)
            {
                // Bit 7 is cleared and ACDCMode[0] is ORed in, so every bit set in channel 0's
                // mode value is set in the control base.
                vars.DSOD[UnitNum].DSOCtlBase = System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase & 0x7F);
                vars.DSOD[UnitNum].DSOCtlBase = System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase | vars.DSOD[UnitNum].ACDCMode[0]);


                string stg1 = "";


                // The result of CalcRateMSBLSB is not checked. An interval missing from its table
                // leaves MSB and LSB at their start value of 0, and 0, 0 is sent.
                CalcRateMSBLSB(vars.sampleInterval, ref MSB, ref LSB, UnitNum);
                ClkRate_Out(MSB, LSB, ref stg1);

                // During offset calibration CalBody sets OffsetDacVal directly, so the values
                // computed from OffsetDbl must not replace it.
                if ((!vars.DSOD[UnitNum].CalibrateDSOOffset) && (!vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10))
                {
                    vars.DSOD[UnitNum].OffsetDacVal[0] = CalcOffsetRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[0], 0, UnitNum);
                    vars.DSOD[UnitNum].OffsetDacVal[1] = CalcOffsetRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[1], 1, UnitNum);
                }
                string stg2 = "";
                string stg3 = "";

                DAC_Out_SPI(SerialP1, timer1, UnitNum);

                string stg5 = "";

                // ConfigureTriggerHardware fills stg5 with the trigger packet; stg2 and stg3 stay
                // empty strings.
                ConfigureTriggerHardware(timer1, ref stg5, UnitNum);

                UInt16 TempUInt16;
                // Trigger position is sent as sign and magnitude: bit 15 marks a negative value
                // and bits 0–14 hold its size, so −100 becomes 0x8064. A rate-dependent count is
                // then added: 11 at interval 5, 9 at 10 and 20, 3 otherwise. Position 500 at
                // interval 100 therefore sends 503 = 0x01F7, with LSB 0xF7 to register 7 and MSB
                // 0x01 to register 8.
                if (vars.TrigPosition >= 0)
                {
                    TempUInt16 = System.Convert.ToUInt16(vars.TrigPosition);

                    TempUInt16 &= Convert.ToUInt16(0x7fff);

                }
                else
                {
                    TempUInt16 = System.Convert.ToUInt16(vars.TrigPosition * -1);

                    TempUInt16 |= Convert.ToUInt16(0x8000);
                }
                if (vars.sampleInterval == 5)
                {
                    TempUInt16 += 11;
                }
                else if (vars.sampleInterval == 10)
                {
                    TempUInt16 += 9;
                }
                else if (vars.sampleInterval == 20)
                {
                    TempUInt16 += 9;
                }
                else
                {
                    TempUInt16 += 3;

                }
                LSB = System.Convert.ToByte(TempUInt16 & 0xFF);
                MSB = System.Convert.ToByte((TempUInt16 & 0xFF00) >> 8);

                HexBuf10[0] = 0x40;
                HexBuf10[1] = 0x4C;
                HexBuf10[2] = 0x44;
                HexBuf10[3] = 0x53;
                HexBuf10[4] = 0x7e;
                HexBuf10[5] = BufTransUpper(7, LSB);
                HexBuf10[6] = BufTransLower(7, LSB);
                HexBuf10[7] = BufTransUpper(8, MSB);
                HexBuf10[8] = BufTransLower(8, MSB);
                HexBuf10[9] = 0x7e;
                Buf10 = enc.GetString(HexBuf10);
                // The rate, trigger and position packets go out as one string, and each still
                // carries its own header and closing byte.
                SerialWrite(SerialP1, timer1, stg1 + stg2 + stg3 + stg5 + Buf10, vars.DSOD[UnitNum].HardwareStatus);

            }



            vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = false;
            vars.DSOD[UnitNum].HardwareNeedsConfiguringDAC = false;

            if (TimerOn)
            {
                frmDSO.timer1.Start();
            }

        }

        public void ConfigureHardwarePG(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
        }

        /// <summary>
        /// Sets bit ShiftVal in wd01 for '1' and in wdX for 'X' or 'x'; '0' and any other character
        /// leave both bytes as they are. Example ch 'X', ShiftVal 3: wdX |= 0x08. A ShiftVal above
        /// 7 gives a value over 255 and Convert.ToByte throws OverflowException.
        /// </summary>
        public void TrigWordCharToByte(char ch, byte ShiftVal, ref byte wd01, ref byte wdX)
        {
            if (ch == '1')
            {
                wd01 = System.Convert.ToByte(wd01 | (1 << ShiftVal));
            }
            if ((ch == 'X') || (ch == 'x'))
            {
                wdX = System.Convert.ToByte(wdX | (1 << ShiftVal));
            }
        }
        public void DAC_Out(UInt16 DacVal, ref string Buf, byte DSOCtlBase)
        {
        }
        /// <summary>
        /// Loads both offset DAC channels and the logic threshold over SPI. Offset words stay
        /// within 0–4095, so their high byte is at most 0x0F; bit 7 of it marks channel 0 and bit 6
        /// channel 1. For 2048 = 0x0800, channel 0 sends 0x88, 0x00 and channel 1 sends 0x48, 0x00,
        /// both to DAC select 2.
        /// </summary>
        public void DAC_Out_SPI(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            byte HB;
            byte LB;

            LB = System.Convert.ToByte(vars.DSOD[UnitNum].OffsetDacVal[0] & 0xFF);
            HB = System.Convert.ToByte((vars.DSOD[UnitNum].OffsetDacVal[0] & 0xFF00) >> 8);
            HB |= 0x80;
            SPI_Out_DAC(SerialP1, timer1, 2, HB, LB, UnitNum);
            LB = System.Convert.ToByte(vars.DSOD[UnitNum].OffsetDacVal[1] & 0xFF);
            HB = System.Convert.ToByte((vars.DSOD[UnitNum].OffsetDacVal[1] & 0xFF00) >> 8);
            HB |= 0x40;
            SPI_Out_DAC(SerialP1, timer1, 2, HB, LB, UnitNum);

            int tempval;
            // Threshold levels 0–4 map to fixed words, and level 5 or any other value maps to
            // 16320. Level 2 sends 9088 = 0x2380 as HB 0x23, LB 0x80, to DAC select 1.
            switch (vars.DSOD[UnitNum].LAThreshold)
            {
                case 0:
                    tempval = (Int16)(6080);
                    break;
                case 1:
                    tempval = (Int16)(7552);
                    break;
                case 2:
                    tempval = (Int16)(9088);
                    break;
                case 3:
                    tempval = (Int16)(12608);
                    break;
                case 4:
                    tempval = (Int16)(15104);
                    break;
                case 5:
                default:
                    tempval = (Int16)(16320);
                    break;
            }



            LB = Convert.ToByte(tempval & 0xFF);
            HB = Convert.ToByte((tempval & 0xFF00) >> 8);



            SPI_Out_DAC(SerialP1, timer1, 1, HB, LB, UnitNum);
        }

        public void ConfigureHardwarePGBody(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte LoopMode, byte LoopCnt, byte StartMode, int UnitNum)
        {
        }
        /// <summary>
        /// Maps LAThreshold to a 16-bit word with top nibble 0x8 and the level in the low 12 bits;
        /// level 5 and unknown levels give 0x8FFF. The word is handed to DAC_Out together with the
        /// unit's DSOCtlBase.
        /// </summary>
        public void ConfigureThresholdLevel(ref string Buf, int UnitNum)
        {
            UInt16 DACVal = 0x87FF;

            switch (vars.DSOD[UnitNum].LAThreshold)
            {
                case 0:
                    DACVal = 0x8600;
                    break;
                case 1:
                    DACVal = 0x8770;
                    break;
                case 2:
                    DACVal = 0x88FF;
                    break;
                case 3:
                    DACVal = 0x8C70;
                    break;
                case 4:
                    DACVal = 0x8EFF;
                    break;
                case 5:
                default:
                    DACVal = 0x8FFF;
                    break;
            }

            DAC_Out(DACVal, ref Buf, vars.DSOD[UnitNum].DSOCtlBase);
        }

        public void PGSendDataToMSO(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {

        }

        public void PatternManualGO(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {

        }
        /// <summary>
        /// Clears bit 4 of DSOCtlBase, keeps the cleared value for later control writes and sends
        /// it to register 14. ResetADC is where bit 4 gets set.
        /// </summary>
        public void LEDOff(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            if (vars.DSOD[UnitNum].HardwareStatus == vars.HARDWARE_FOUND)
            {
                HexBuf8[0] = 0x40;
                HexBuf8[1] = 0x4C;
                HexBuf8[2] = 0x44;
                HexBuf8[3] = 0x53;
                HexBuf8[4] = 0x7e;
                vars.DSOD[UnitNum].DSOCtlBase = System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase & 0xEF);
                HexBuf8[5] = BufTransUpper(14, vars.DSOD[UnitNum].DSOCtlBase);
                HexBuf8[6] = BufTransLower(14, vars.DSOD[UnitNum].DSOCtlBase);
                HexBuf8[7] = 0x7e;
                Buf8 = enc.GetString(HexBuf8);
                SerialWrite(SerialP1, timer1, Buf8, vars.DSOD[UnitNum].HardwareStatus);
            }
        }
        /// <summary>
        /// Looks up the two rate bytes for a sample interval. Intervals 1 and 5 share one entry.
        /// From 100000 up, each interval reuses the pair of the interval 100 times smaller and sets
        /// SlowMode to 32, so 200000 sends 0x07, 0x8E like 2000; 10000000 sends 0x9F, 0x0F.
        /// Unlisted intervals return false and leave MSB and LSB untouched. SlowMode is reset to 0
        /// on every call.
        /// </summary>
        public bool CalcRateMSBLSB(int nsRate, ref byte MSB, ref byte LSB, int UnitNum)
        {
            bool rv = true;
            vars.DSOD[UnitNum].SlowMode = 0;

            switch (nsRate)
            {
                default:
                    rv = false;
                    break;
                case 1:
                case 5:
                    MSB = 0x02;
                    LSB = 0x05;
                    break;
                case 10:
                    MSB = 0x01;
                    LSB = 0x03;
                    break;
                case 20:
                    MSB = 0x03;
                    LSB = 0x02;
                    break;
                case 50:
                    MSB = 0x03;
                    LSB = 0x08;
                    break;
                case 100:
                    MSB = 0x03;
                    LSB = 0x12;
                    break;
                case 200:
                    MSB = 0x03;
                    LSB = 0x26;
                    break;
                case 500:
                    MSB = 0x03;
                    LSB = 0x62;
                    break;
                case 1000:
                    MSB = 0x03;
                    LSB = 0xC6;
                    break;
                case 2000:
                    MSB = 0x07;
                    LSB = 0x8E;
                    break;
                case 5000:
                    MSB = 0x0F;
                    LSB = 0xE6;
                    break;
                case 10000:
                    MSB = 0x1F;
                    LSB = 0xCE;
                    break;
                case 20000:
                    MSB = 0x3F;
                    LSB = 0x9E;
                    break;
                case 50000:
                    MSB = 0x9F;
                    LSB = 0x0E;
                    break;
                case 100000:
                    MSB = 0x03;
                    LSB = 0xC6;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 200000:
                    MSB = 0x07;
                    LSB = 0x8E;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 500000:
                    MSB = 0x0F;
                    LSB = 0xE6;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 1000000:
                    MSB = 0x1F;
                    LSB = 0xCE;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 2000000:
                    MSB = 0x3F;
                    LSB = 0x9E;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 5000000:
                    MSB = 0x9F;
                    LSB = 0x0E;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
                case 10000000:      // for 40 nsa/div mode
                    MSB = 0x9F;
                    LSB = 0x0F;
                    vars.DSOD[UnitNum].SlowMode = 32;
                    break;
            }
            return rv;
        }
        /// <summary>
        /// Builds the rate packet without sending it: MSB goes to register 9 and LSB to register
        /// 10. GetString copies the bytes into a new string, so later reuse of HexBuf10 leaves Buf
        /// as built.
        /// </summary>
        public void ClkRate_Out(byte MSB, byte LSB, ref string Buf)
        {
            HexBuf10[0] = 0x40;
            HexBuf10[1] = 0x4C;
            HexBuf10[2] = 0x44;
            HexBuf10[3] = 0x53;
            HexBuf10[4] = 0x7e;
            HexBuf10[5] = BufTransUpper(9, MSB);
            HexBuf10[6] = BufTransLower(9, MSB);
            HexBuf10[7] = BufTransUpper(10, LSB);
            HexBuf10[8] = BufTransLower(10, LSB);
            HexBuf10[9] = 0x7e;
            Buf = enc.GetString(HexBuf10);
        }
        /// <summary>
        /// Same lookup scheme as CalcRateMSBLSB with its own byte pairs, up to interval 100000 and
        /// with no SlowMode. Unlisted intervals return false and leave MSB and LSB as they were.
        /// </summary>
        public bool CalcPGRateMSBLSB(int nsRate, ref byte MSB, ref byte LSB)
        {
            bool rv = true;
            switch (nsRate)
            {
                default:
                    rv = false;
                    break;
                case 1:
                case 5:
                    MSB = 0x02;
                    LSB = 0x05;
                    break;
                case 10:
                    MSB = 0x01;
                    LSB = 0x05;
                    break;
                case 20:
                    MSB = 0x00;
                    LSB = 0x05;
                    break;
                case 50:
                    MSB = 0x03;
                    LSB = 0x03;
                    break;
                case 100:
                    MSB = 0x03;
                    LSB = 0x08;
                    break;
                case 200:
                    MSB = 0x03;
                    LSB = 0x12;
                    break;
                case 500:
                    MSB = 0x03;
                    LSB = 0x30;
                    break;
                case 1000:
                    MSB = 0x03;
                    LSB = 0x62;
                    break;
                case 2000:
                    MSB = 0x03;
                    LSB = 0xc6;
                    break;
                case 5000:
                    MSB = 0x07;
                    LSB = 0xF2;
                    break;
                case 10000:
                    MSB = 0x0F;
                    LSB = 0xE6;
                    break;
                case 20000:
                    MSB = 0x1F;
                    LSB = 0xCE;
                    break;
                case 50000:
                    MSB = 0x4F;
                    LSB = 0x86;
                    break;
                case 100000:
                    MSB = 0x9F;
                    LSB = 0x0E;
                    break;
            }
            return rv;
        }
        /// <summary>
        /// Sends a status request whose one-byte reply is read later by ReadSerial, ReadSerialRAW
        /// or ReadSerialRAWShort. ReceivedBytesThreshold is set to 1 before each request;
        /// ReadBuffer raises it to 3071 for the data block.
        /// </summary>
        public void CheckTriggerStatus(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int HardwareStatus)
        {
            if (HardwareStatus == vars.HARDWARE_FOUND)
            {
                HexBuf8[0] = 0x40;
                HexBuf8[1] = 0x4C;
                HexBuf8[2] = 0x44;
                HexBuf8[3] = 0x53;
                HexBuf8[4] = 0x7e;
                // Register 2 with value 0 is the status request. In the reply, the low nibble is
                // the trigger state and bit 6 is the bit that SPI_Read_Gut82 reads as data.
                HexBuf8[5] = BufTransUpper(2, 0x00);
                HexBuf8[6] = BufTransLower(2, 0x00);
                HexBuf8[7] = 0x7e;
                Buf8 = enc.GetString(HexBuf8);
                int intKOUT = -1;
                try
                {
                    intKOUT = SerialP1.ReceivedBytesThreshold;
                }
                catch (NotImplementedException)
                {
                    // Mono has no threshold; nothing here listens to DataReceived.
                }
                catch
                {
                    MessageBox.Show("serial ReceivedBytesThreshold error 1");
                }

                try
                {

                    SerialP1.ReceivedBytesThreshold = 1;
                }
                catch (NotImplementedException)
                {
                    // Mono has no threshold; nothing here listens to DataReceived.
                }
                catch
                {
                    MessageBox.Show("serial ReceivedBytesThreshold error 2");
                }
                SerialWrite(SerialP1, timer1, Buf8, HardwareStatus);
                vars.DSOD[0].ReadSerialTrigStatBusy = true;
            }
        }
        /// <summary>
        /// Sets bit 4 of DSOCtlBase for good, then writes register 14 twice: once with 0x40 added,
        /// then the stored value. Input that arrives around the reset is dropped. The check uses
        /// the unit's stored HardwareStatus.
        /// </summary>
        public void ResetADC(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int HardwareStatus, byte DSOCtlBase, int UnitNum)
        {
            if (vars.DSOD[UnitNum].HardwareStatus == vars.HARDWARE_FOUND)
            {
                HexBuf10[0] = 0x40;
                HexBuf10[1] = 0x4C;
                HexBuf10[2] = 0x44;
                HexBuf10[3] = 0x53;
                HexBuf10[4] = 0x7e;
                // Bit 4 stays set in DSOCtlBase after this; LEDOff is what clears it.
                vars.DSOD[UnitNum].DSOCtlBase = System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase | 0x10);
                HexBuf10[5] = BufTransUpper(14, System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase | 0x40));
                HexBuf10[6] = BufTransLower(14, System.Convert.ToByte(vars.DSOD[UnitNum].DSOCtlBase | 0x40));
                HexBuf10[7] = BufTransUpper(14, vars.DSOD[UnitNum].DSOCtlBase);
                HexBuf10[8] = BufTransLower(14, vars.DSOD[UnitNum].DSOCtlBase);
                HexBuf10[9] = 0x7e;
                Buf10 = enc.GetString(HexBuf10);
                SerialWrite(SerialP1, timer1, Buf10, vars.DSOD[UnitNum].HardwareStatus);
                try
                {
                    SerialP1.DiscardInBuffer();

                }
                catch
                {
                    MessageBox.Show("serial error(7)");
                }
            }
        }
        /// <summary>
        /// XORs every logic sample with a mask built from the eight InvertLA flags, bit n for flag
        /// n. Flags 0 and 7 give 0x81, which turns 0x0F into 0x8E. Applying it twice restores the
        /// data, so each block must pass through it exactly once.
        /// </summary>
        public void InvertLAData(int UnitNum)
        {
            byte invmask = 0;
            if (frm1.Setup.InvertLA[UnitNum][0] == true) { invmask |= 0x01; }
            if (frm1.Setup.InvertLA[UnitNum][1] == true) { invmask |= 0x02; }
            if (frm1.Setup.InvertLA[UnitNum][2] == true) { invmask |= 0x04; }
            if (frm1.Setup.InvertLA[UnitNum][3] == true) { invmask |= 0x08; }
            if (frm1.Setup.InvertLA[UnitNum][4] == true) { invmask |= 0x10; }
            if (frm1.Setup.InvertLA[UnitNum][5] == true) { invmask |= 0x20; }
            if (frm1.Setup.InvertLA[UnitNum][6] == true) { invmask |= 0x40; }
            if (frm1.Setup.InvertLA[UnitNum][7] == true) { invmask |= 0x80; }

            for (int i = 0; i < 1024; i++)
            {
                frm1.HW.vars.DSOD[UnitNum].LogicData[i] = (byte)(frm1.HW.vars.DSOD[UnitNum].LogicData[i] ^ invmask);
            }
        }

        /// <summary>
        /// Demo edge-trigger capture. A sine of ±125 raw counts around the trigger channel's offset
        /// is searched for the first crossing of the trigger level. Then 1024 samples are drawn so
        /// that crossing lands at TrigPosition. The other channel gets a half-size sine around its
        /// own offset, or a square wave in display mode 6, and the logic data get a counter.
        /// </summary>
        public bool SimulateDataDSOTrig(System.Windows.Forms.Timer timer1, ref string StatusStg, int UnitNum)
        {
            int i;
            StatusStg = "";

            bool gotStat = false;

            double Period;
            double trad, tmp;
            double scale = 125.0;
            Period = Convert.ToDouble(vars.sampleInterval);


            // trad = π·sampleInterval/50000 radians per sample, so one cycle spans
            // 100000/sampleInterval samples: 1000 at interval 100 and 100 at interval 1000. Above
            // 1 rad (intervals over about 15915) it is cut to a whole number, so 1.2566 at
            // interval 20000 becomes 1.
            trad = 3.1415926535897931159979634685442 / (50.0 * (1000.0 / Period));
            if (trad > 1.0)
            {
                trad = (int)trad;

            }
            int temp1, temp0;
            int tmpidx0 = 0;
            int VZ = 0;

            int tmpZ = 0;
            // VZ is the raw count of the channel offset, the sine's centre. tmpZ is the raw count
            // of trigger level plus offset. Both stay 0 when the trigger channel is not analog.
            if (AnalogTrigChan(UnitNum))
            {
                VZ = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[vars.DSOD[UnitNum].TrigChan], System.Convert.ToByte(vars.DSOD[UnitNum].TrigChan), UnitNum);
                tmpZ = CalcRawValueFromVoltage(timer1, (vars.DSOD[UnitNum].TrigLevel[vars.DSOD[UnitNum].TrigChan] + vars.DSOD[UnitNum].OffsetDbl[vars.DSOD[UnitNum].TrigChan]), System.Convert.ToByte(vars.DSOD[UnitNum].TrigChan), UnitNum);
            }
            // Capture mode 1 skips the search: the data start at phase 0 and count as triggered.
            if (vars.CaptureMode == 1)
            {
                gotStat = true;
            }
            else
            {
                temp1 = VZ;
                // Searches up to 20480 samples, 20 times the capture length; temp1 holds the
                // previous sample and starts at VZ.
                for (i = 0; (i < 20480) && (!gotStat); i++)
                {

                    tmp = Math.Sin(i * trad);
                    // Generated values are clipped to the raw range 0–1024.
                    temp0 = (Int32)(VZ + scale * tmp);
                    if (temp0 > 1024)
                    {
                        temp0 = 1024;
                    }
                    else if (temp0 < 0)
                    {
                        temp0 = 0;
                    }

                    // Slope 0 fires where the raw value falls from above tmpZ to tmpZ or below;
                    // slope 1 fires where it rises from below tmpZ to tmpZ or above. In
                    // CalcVoltageFromRawValue, lower raw values mean higher voltages.
                    if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 0)
                    {
                        if ((tmpZ >= temp0) && (tmpZ < temp1))
                        {
                            tmpidx0 = i;
                            gotStat = true;
                        }
                    }
                    else if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 1)
                    {
                        if ((tmpZ <= temp0) && (tmpZ > temp1))
                        {
                            tmpidx0 = i;
                            gotStat = true;
                        }
                    }

                    temp1 = temp0;
                }
                if (gotStat)
                {
                    // Output sample k uses sine phase k + tmpidx0, so tmpidx0 = crossing −
                    // TrigPosition puts the crossing at index TrigPosition. A crossing at 730 with
                    // position 500 gives tmpidx0 230.
                    tmpidx0 -= vars.TrigPosition;
                    StatusStg = "Demo data: Sine wave";

                }
                else if (AnalogTrigChan(UnitNum))
                {
                    // Without a crossing, level plus offset lies outside VZ ± 125, and TrigLevel's
                    // sign shows which side it is on.
                    if (vars.DSOD[UnitNum].TrigLevel[vars.DSOD[UnitNum].TrigChan] > 0)
                    {
                        StatusStg = "Not triggered: Trigger level higher than demo data stream";
                    }
                    else
                    {
                        StatusStg = "Not triggered: Trigger level lower than demo data stream";
                    }
                }
            }
            if (gotStat)
            {

                int toggleChan0 = 0;
                int toggleChan1 = 1;
                int offset;
                // The non-trigger channel is centred on the raw count of its own offset.
                if (vars.DSOD[UnitNum].TrigChan == 0)
                {
                    toggleChan0 = 0;
                    toggleChan1 = 1;
                    offset = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[1], 1, UnitNum);
                }
                else
                {
                    toggleChan0 = 1;
                    toggleChan1 = 0;
                    offset = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[0], 0, UnitNum);
                }
                // Trigger channel: the full sine, shifted by tmpidx0.
                for (i = 0; i < 1024; i++)
                {

                    tmp = Math.Sin((i + tmpidx0) * trad);
                    temp0 = (Int32)(VZ + scale * tmp);
                    if (temp0 > 1024)
                    {
                        temp0 = 1024;
                    }
                    else if (temp0 < 0)
                    {
                        temp0 = 0;
                    }
                    vars.DSOD[UnitNum].AnalogData[toggleChan0][i] = (System.UInt16)temp0;

                }

                if (frmDSO.Disp.DisplayMode == 6)       // data in the form of a clock signal
                {
                    for (i = 0; i < 1024; i++)
                    {
                        // Period of 50 samples: 25 at 712, then 25 at 312.
                        if ((i % 50) < 25)
                        {
                            vars.DSOD[UnitNum].AnalogData[toggleChan1][i] = 712;
                        }
                        else
                        {
                            vars.DSOD[UnitNum].AnalogData[toggleChan1][i] = 312;

                        }

                    }
                }
                else
                {
                    // Other channel: a half-amplitude sine (±62.5 counts) in phase with the first,
                    // centred on its own offset.
                    for (i = 0; i < 1024; i++)
                    {

                        tmp = Math.Sin((i + tmpidx0) * trad) / 2.0;
                        temp0 = (Int32)(offset + scale * tmp);
                        if (temp0 > 1024)
                        {
                            temp0 = 1024;
                        }
                        else if (temp0 < 0)
                        {
                            temp0 = 0;
                        }
                        vars.DSOD[UnitNum].AnalogData[toggleChan1][i] = (System.UInt16)temp0;

                    }
                }

                VoltageConvert(timer1, UnitNum);

                for (i = 0; i < 1024; i++)
                {
                    // Logic samples count up from the same phase and wrap every 256.
                    vars.DSOD[UnitNum].LogicData[i] = (byte)((i + tmpidx0) % 256);
                }
                InvertLAData(UnitNum);


                // FFT averaging: once a channel's capture count reaches its positive reset count,
                // both the count and the average buffer restart. The FFT is then computed and both
                // counts go up by one.
                if (frmDSO.Disp.DisplayMode == 2)
                {
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[0] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[0] >= vars.DSOD[UnitNum].FFTAvgResetCount[0]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[0] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[0]);
                    }
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[1] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[1] >= vars.DSOD[UnitNum].FFTAvgResetCount[1]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[1] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[1]);

                    }
                    frm1.CalcFFT(UnitNum);
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[0]++;
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[1]++;

                }
                // Marks the arrays as holding a complete capture.
                vars.DSOD[UnitNum].DataValid = true;
            }
            return gotStat;
        }
        /// <summary>
        /// Demo pulse-width capture on channel 0: a flat line at the trigger channel's offset
        /// count, with pulses 50 counts below it cycling through five width/gap pairs. The first
        /// pulse shape and its placement depend on TrigWidth / sampleInterval, the slope and the
        /// trigger mode (1 or 2). Channel 1 is left as it was, the logic data become a plain
        /// counter, and the trigger always counts as found.
        /// </summary>
        public bool SimulateDataPulseWidthTrig(System.Windows.Forms.Timer timer1, ref string StatusStg, int UnitNum)
        {
            int i;
            StatusStg = "";

            bool gotStat = false;
            double Period;

            Period = Convert.ToDouble(vars.sampleInterval);

            int tmpidx0;
            int tmpZ = 0;
            if (AnalogTrigChan(UnitNum))
            {
                tmpZ = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[vars.DSOD[UnitNum].TrigChan], System.Convert.ToByte(vars.DSOD[UnitNum].TrigChan), UnitNum);
            }
            if (vars.CaptureMode == 1)
            {
                gotStat = true;
            }
            else
            {
                gotStat = true;
                StatusStg = "Demo data: Pulse width trigger";

            }
            if (gotStat)
            {
                UInt16 baseVal = (UInt16)(tmpZ - 50);
                int vttmp = 0;
                int vthtmp = 50;


                switch (vars.DSOD[UnitNum].TrigModeDSO)
                {
                    case 0:
                    case 1:
                    case 2:
                        //Pulse Width
                        baseVal = (UInt16)(tmpZ - 50);
                        vttmp = 0;
                        vthtmp = 50;
                        for (i = 0; i < 1024; i++)
                        {
                            // Fills all 1024 samples with the baseline. The pulse loop below
                            // writes only indices 0–999, so 1000–1023 stay at the baseline.
                            vars.DSOD[UnitNum].AnalogData[0][i] = System.Convert.ToUInt16(tmpZ);
                        }
                        int wbtmp = 0;
                        int wtmp = vars.TrigPosition;
                        int wtcase;
                        const int demoMinPulse = 20;

                        // Positions under 20 are raised by 20; the result is then kept at 0 or
                        // above, and values above 1000 become 999.
                        if (wtmp < demoMinPulse)
                        {
                            wtmp += demoMinPulse;
                        }
                        if (wtmp < 0)
                        {
                            wtmp = 0;
                        }
                        if (wtmp > 1000)
                        {
                            wtmp = 999;
                        }

                        // width thresholds that pick the pulse shape
                        int useval = 20;
                        int wt0 = useval;
                        int wt1 = useval;
                        int wt2 = useval;
                        int wt3 = useval;
                        int wt4 = useval;

                        // pulse widths and gaps of the demo pulse train
                        int width0 = 1;
                        int gap0 = 34;
                        int width1 = 5;
                        int gap1 = 60;
                        int width2 = 50;
                        int gap2 = 50;
                        int width3 = 150;
                        int gap3 = 150;
                        int width4 = 300;
                        int gap4 = 200;

                        // Chooses the five thresholds that TrigWidth / sampleInterval is compared
                        // with. For slope 0 they are the pulse widths (mode 1) or the widths
                        // shifted up by one (mode 2); for slope 1 they are the gaps, chosen the
                        // same way. Any other mode or slope keeps all five at 20.
                        if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 0)
                        {
                            if (vars.DSOD[UnitNum].TrigModeDSO == 1)
                            {
                                wt0 = width0;
                                wt1 = width1;
                                wt2 = width2;
                                wt3 = width3;
                                wt4 = width4;
                            }
                            else if (vars.DSOD[UnitNum].TrigModeDSO == 2)
                            {
                                wt0 = width1;
                                wt1 = width2;
                                wt2 = width3;
                                wt3 = wt4 = width4;
                            }
                        }
                        else if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 1)
                        {
                            if (vars.DSOD[UnitNum].TrigModeDSO == 1)
                            {
                                wt0 = gap0;
                                wt1 = gap1;
                                wt2 = gap2;
                                wt3 = gap3;
                                wt4 = gap4;
                            }
                            else if (vars.DSOD[UnitNum].TrigModeDSO == 2)
                            {
                                wt0 = gap1;
                                wt1 = gap2;
                                wt2 = gap3;
                                wt3 = wt4 = gap4;
                            }
                        }

                        // The starting shape is the first threshold the ratio is below. It is 4
                        // when the ratio is above the fifth threshold, and 0 when the ratio lies
                        // between the fourth and fifth or equals the fifth. Example slope 0, mode
                        // 1, ratio 30: 30 < 50 is the first true test, giving shape 2, 50 samples
                        // wide with a 50-sample gap.
                        if ((vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval) < wt0)
                        {
                            wtcase = 0;
                        }
                        else if ((vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval) < wt1)
                        {
                            wtcase = 1;
                        }
                        else if ((vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval) < wt2)
                        {
                            wtcase = 2;
                        }
                        else if ((vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval) < wt3)
                        {
                            wtcase = 3;
                        }
                        else if ((vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval) > wt4)
                        {
                            wtcase = 4;
                        }
                        else
                        {
                            wtcase = 0;
                        }
                        switch (wtcase % 5)
                        {
                            case 0:
                                vttmp = width0;
                                vthtmp = width0 + gap0;
                                break;
                            case 1:
                                vttmp = width1;
                                vthtmp = width1 + gap1;
                                break;
                            case 2:
                                vttmp = width2;
                                vthtmp = width2 + gap2;
                                break;
                            case 3:
                                vttmp = width3;
                                vthtmp = width3 + gap3;
                                break;
                            case 4:
                                vttmp = width4;
                                vthtmp = width4 + gap4;
                                break;


                        }
                        // Shifts the train so that its trigger point meets TrigPosition. Slope 0,
                        // mode 1: the pulse starts TrigWidth/sampleInterval before TrigPosition,
                        // or its own width before if that is smaller; position 500, ratio 30,
                        // width 50 give offset 470 and a pulse over 470–519. Mode 2 starts one
                        // full pulse width earlier. Slope 1 moves back by width plus ratio (mode
                        // 1) or forward by width plus gap (mode 2).
                        if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 0)
                        {
                            if (vars.DSOD[UnitNum].TrigModeDSO == 1)
                            {
                                if (vttmp > (vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval))
                                {
                                    wtmp -= vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval;
                                }
                                else
                                {
                                    wtmp -= vttmp;
                                }

                            }
                            else if (vars.DSOD[UnitNum].TrigModeDSO == 2)
                            {
                                wtmp -= vttmp;

                            }
                        }
                        else if (vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] == 1)
                        {
                            if (vars.DSOD[UnitNum].TrigModeDSO == 1)
                            {
                                wtmp -= vttmp + vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval;
                            }
                            else if (vars.DSOD[UnitNum].TrigModeDSO == 2)
                            {
                                wtmp += vthtmp;
                            }
                        }

                        tmpidx0 = 0;

                        // Draws pulses from offset 0 onwards. Each shape writes its width at
                        // baseVal, the next one starts width + gap after this one's start, and the
                        // shape index cycles through all five. Indices wrap by ((x mod 1000) +
                        // 1000) mod 1000, which stays within 0–999 even for a negative offset.
                        while (wbtmp < 1000)
                        {
                            switch (wtcase % 5)
                            {
                                case 0:
                                    vttmp = width0;
                                    vthtmp = width0 + gap0;
                                    break;
                                case 1:
                                    vttmp = width1;
                                    vthtmp = width1 + gap1;
                                    break;
                                case 2:
                                    vttmp = width2;
                                    vthtmp = width2 + gap2;
                                    break;
                                case 3:
                                    vttmp = width3;
                                    vthtmp = width3 + gap3;
                                    break;
                                case 4:
                                    vttmp = width4;
                                    vthtmp = width4 + gap4;
                                    break;


                            }

                            tmpidx0 = wbtmp;
                            for (i = 0; (wbtmp < 1000) && (i < vttmp); i++, wbtmp++)
                            {
                                vars.DSOD[UnitNum].AnalogData[0][((wbtmp + wtmp) % 1000 + 1000) % 1000] = baseVal;

                            }
                            wbtmp = vthtmp + tmpidx0;
                            wtcase++;


                        }
                        break;

                }
                VoltageConvert(timer1, UnitNum);

                // Logic data are a plain 0–255 counter, not tied to the pulses.
                for (i = 0; i < 1024; i++)
                {
                    vars.DSOD[UnitNum].LogicData[i] = (byte)((i + 0) % 256);
                }
                InvertLAData(UnitNum);


                // The same FFT averaging step as the sine demo path.
                if (frmDSO.Disp.DisplayMode == 2)
                {
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[0] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[0] >= vars.DSOD[UnitNum].FFTAvgResetCount[0]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[0] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[0]);
                    }
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[1] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[1] >= vars.DSOD[UnitNum].FFTAvgResetCount[1]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[1] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[1]);

                    }
                    frm1.CalcFFT(UnitNum);
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[0]++;
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[1]++;

                }
                vars.DSOD[UnitNum].DataValid = true;
            }
            return gotStat;
        }
        /// <summary>
        /// Picks the demo generator by trigger channel. Channels 0 and 1 use the pulse generator in
        /// modes 1 and 2 and the sine otherwise; channel 2 uses the logic counter. For 3 and 4 the data
        /// are left as they are but reported valid, with a note.
        /// </summary>
        public bool SimulateData(System.Windows.Forms.Timer timer1, ref string StatusStg, int UnitNum)
        {
            bool DataValid = false;
            switch (vars.DSOD[UnitNum].TrigChan)
            {
                case 0:
                case 1:

                    if (vars.DSOD[UnitNum].TrigModeDSO == 1)
                    {
                        DataValid = SimulateDataPulseWidthTrig(timer1, ref StatusStg, UnitNum);
                        // The pulse generator leaves the status empty in capture mode 1, so it is
                        // set here in every case.
                        StatusStg = "Demo data: Pulse width trigger";
                    }
                    else if (vars.DSOD[UnitNum].TrigModeDSO == 2)
                    {
                        DataValid = SimulateDataPulseWidthTrig(timer1, ref StatusStg, UnitNum);
                        StatusStg = "Demo data: Pulse width trigger";
                    }
                    else
                    {
                        DataValid = SimulateDataDSOTrig(timer1, ref StatusStg, UnitNum);
                    }
                    break;
                case 2:
                    DataValid = SimulateDataLATrig(timer1, ref StatusStg, UnitNum);
                    break;
                case 3:
                    DataValid = true;
                    StatusStg = "Note: I2C data not simulated in demo.";
                    break;
                case 4:
                    DataValid = true;
                    StatusStg = "Note: SPI data not simulated in demo.";
                    break;
            }
            return DataValid;
        }
        /// <summary>
        /// Demo logic-trigger capture. It finds the smallest byte that matches the trigger word and
        /// fills the logic data with a counter that has the word's ones-and-X value at TrigPosition
        /// before inversion. Channel 0 gets a sine, and channel 1 keeps its previous samples.
        /// Inversion is applied last, after the FFT step.
        /// </summary>
        public bool SimulateDataLATrig(System.Windows.Forms.Timer timer1, ref string StatusStg, int UnitNum)
        {
            int i;
            StatusStg = "";

            bool gotStat = false;

            double Period;
            double trad, tmp;
            double scale = 125.0;

            Period = Convert.ToDouble(vars.sampleInterval);


            trad = 3.1415926535897931159979634685442 / (50.0 * (1000.0 / Period));
            if (trad > 1.0)
            {
                trad = (int)trad;

            }
            int temp0;
            int tmpidx0 = 0;
            int VZ = 0;

            if (AnalogTrigChan(UnitNum))
            {
                VZ = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].OffsetDbl[vars.DSOD[UnitNum].TrigChan], System.Convert.ToByte(vars.DSOD[UnitNum].TrigChan), UnitNum);
            }
            gotStat = true;
            StatusStg = "Demo data: Logic Analyzer trigger";

            if (gotStat)
            {
                int LATrigPos = 0;
                byte TempLAData0 = 0;
                byte TempLAData1 = 0;
                byte TempCmp = 1;
                int IdxTmp = 0;
                bool Found = false;
                String StgTmp = vars.DSOD[UnitNum].TrigLAWord;

                // The word is padded on the left with X to eight characters and then read right to
                // left. TempLAData1 gets a bit for each '1' or 'X' and TempLAData0 a bit for each
                // 'X'. "1X0" becomes "XXXXX1X0", giving 0xFE and 0xFA.
                StgTmp = StgTmp.PadLeft(8, 'X');
                StgTmp = StgTmp.ToUpper();
                IdxTmp = 7 + LATrigPos;     // LATrigPos=0
                while (IdxTmp >= 0)
                {
                    if ((StgTmp[IdxTmp] == '1') || (StgTmp[IdxTmp] == 'X') || (StgTmp[IdxTmp] == 'x'))
                    {
                        TempLAData1 += TempCmp;
                    }
                    if ((StgTmp[IdxTmp] == 'X') || (StgTmp[IdxTmp] == 'x'))
                    {
                        TempLAData0 += TempCmp;
                    }
                    IdxTmp--;
                    TempCmp *= 2;
                }

                IdxTmp = 0;
                // A byte d matches when it has no bit outside TempLAData1 and every '1' bit set:
                // (d & D1) == d and (d | D0) == D1. With 0xFE/0xFA the first match is 0x04; 0x00
                // fails the second test and 0x05 the first.
                while ((IdxTmp < 256) && (!Found))
                {
                    if (((IdxTmp & TempLAData1) == IdxTmp) && ((IdxTmp | TempLAData0) == TempLAData1))
                    {
                        // The match index minus TrigPosition sets the phase of channel 0's sine.
                        if ((IdxTmp - vars.TrigPosition) < 0)
                            tmpidx0 = (IdxTmp + (vars.TrigPosition / 256 + 256) - vars.TrigPosition);
                        else
                            tmpidx0 = IdxTmp - vars.TrigPosition;

                        Found = true;
                    }
                    IdxTmp++;
                }


                // Channel 0 sine, phased from the match index, clipped to 0–1024 as in the other
                // demo paths.
                for (i = 0; i < 1024; i++)
                {

                    tmp = Math.Sin((i + tmpidx0) * trad);
                    temp0 = (Int32)(VZ + scale * tmp);
                    if (temp0 > 1024)
                    {
                        temp0 = 1024;
                    }
                    else if (temp0 < 0)
                    {
                        temp0 = 0;
                    }
                    vars.DSOD[UnitNum].AnalogData[0][i] = (System.UInt16)temp0;
                }

                VoltageConvert(timer1, UnitNum);

                double Speed;
                int i2;

                // Speed = 1000 / sampleInterval samples per counter step. At 1 or more, each
                // counter value is held for Speed samples, 10 samples each at interval 100; below
                // 1 the counter moves 1/Speed per sample, +2 per sample at interval 2000. Both
                // cases fill forward and then backward from TrigPosition starting with
                // TempLAData1, which always matches because its X bits are a subset of its set
                // bits.
                Speed = 1000.0 / Period;
                if (Speed >= 1.0)
                {
                    i = vars.TrigPosition;
                    for (i2 = TempLAData1; i < 1024; )
                    {
                        int ii;
                        for (ii = 0; (ii < Speed) && (i + ii) < 1024; ii++)
                        {
                            vars.DSOD[UnitNum].LogicData[i + ii] = (byte)(i2 % 256);
                        }
                        i += (int)Speed;
                        i2++;
                    }

                    // The backward fill starts at TrigPosition again with the counter counting
                    // down; its first block rewrites the forward fill's first samples with the
                    // same value.
                    i = vars.TrigPosition;

                    for (i2 = TempLAData1; i >= 0; )
                    {
                        int ii;
                        for (ii = 0; (ii < Speed) && (i + ii) < 1024; ii++)
                        {
                            {
                                vars.DSOD[UnitNum].LogicData[i + ii] = (byte)(i2 % 256);
                            }
                        }
                        if (i2 == 0)
                        {
                            i2 = 256 - 1;
                        }
                        i -= (int)Speed;
                        i2--;
                    }

                }
                else
                {
                    // Whole counter steps per sample; the int cast truncates, so interval 1500
                    // (Speed 0.667) steps by 1.
                    temp0 = (int)(1.0 / Speed);
                    i = vars.TrigPosition;
                    for (i2 = TempLAData1; i < 1024; )
                    {
                        vars.DSOD[UnitNum].LogicData[i] = (byte)(i2 % 256);
                        i++;
                        i2 += temp0;
                    }
                    i = vars.TrigPosition;
                    for (i2 = TempLAData1; i >= 0; )
                    {
                        vars.DSOD[UnitNum].LogicData[i] = (byte)(i2 % 256);

                        {
                            if (i2 < temp0)
                            {
                                i2 = 255;
                            }
                            i--;
                            i2 -= temp0;
                        }
                    }
                }
                // FFT averaging as in the other demo paths, done here before the logic inversion.
                if (frmDSO.Disp.DisplayMode == 2)
                {
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[0] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[0] >= vars.DSOD[UnitNum].FFTAvgResetCount[0]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[0] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[0]);
                    }
                    if ((vars.DSOD[UnitNum].FFTAvgResetCount[1] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[1] >= vars.DSOD[UnitNum].FFTAvgResetCount[1]))
                    {
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[1] = 0;
                        vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[1]);

                    }
                    frm1.CalcFFT(UnitNum);
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[0]++;
                    vars.DSOD[UnitNum].FFTAVGCaptureCount[1]++;

                }

                InvertLAData(UnitNum);
                vars.DSOD[UnitNum].DataValid = true;
            }
            return gotStat;
        }
        /// <summary>
        /// Three-tap moving average on voltage samples 1–1022, using the unsmoothed neighbours;
        /// samples 0 and 1023 are kept unchanged. Runs only when the display filter is on and Chan
        /// is below NumDSOCh.
        /// </summary>
        public void Filter1(int Chan, int UnitNum)
        {
            if (frmDSO.Disp.AnalogDataFilter)
            {
                int i = 0;
                if (Chan < vars.DSOD[UnitNum].NumDSOCh)
                {
                    i = 0;
                    vars.TempVoltageData[i] = vars.DSOD[UnitNum].AnalogVoltageData[Chan][i];
                    double prevVal = vars.DSOD[UnitNum].AnalogVoltageData[Chan][i];
                    double thisVal, nextVal;
                    for (i = 1; i < (1024 - 1); i++)
                    {
                        thisVal = vars.DSOD[UnitNum].AnalogVoltageData[Chan][i];
                        nextVal = vars.DSOD[UnitNum].AnalogVoltageData[Chan][i + 1];
                        // Uses the previous sample's unsmoothed value, so 100, 103, 109 give 104.
                        vars.TempVoltageData[i] = ((double)(1) * thisVal + nextVal + prevVal) / 3.0;
                        prevVal = thisVal;
                        thisVal = nextVal;
                    }
                    i = 0;
                    for (i = 0; i < (1024 - 1); i++)
                    {
                        vars.DSOD[UnitNum].AnalogVoltageData[Chan][i] = vars.TempVoltageData[i];
                    }
                }
            }
        }
        /// <summary>
        /// Converts both channels to voltages through a 1-2-1 weighted average of raw samples,
        /// truncated to an integer before scaling: 100, 104, 110 give 418 / 4 = 104.5, which
        /// becomes 104. Sample 0 is converted as it is and sample 1023 is not written. No
        /// capture-to-capture averaging is applied.
        /// </summary>
        public void VoltageConvertFilter1(System.Windows.Forms.Timer timer1, int UnitNum)
        {
            int i = 0;

            vars.DSOD[UnitNum].AnalogVoltageData[0][i] = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[0][i], GetVbit(timer1, 0, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[0]));
            vars.DSOD[UnitNum].AnalogVoltageData[1][i] = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[1][i], GetVbit(timer1, 1, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[1]));

            UInt16 prevVal0 = vars.DSOD[UnitNum].AnalogData[0][i], thisVal0, nextVal0;
            UInt16 prevVal1 = vars.DSOD[UnitNum].AnalogData[1][i], thisVal1, nextVal1;
            for (i = 1; i < (1024 - 1); i++)
            {
                thisVal0 = vars.DSOD[UnitNum].AnalogData[0][i];
                nextVal0 = vars.DSOD[UnitNum].AnalogData[0][i + 1];
                UInt16 tmpData0 = (UInt16)((2.0 * (double)(thisVal0) + nextVal0 + prevVal0) / (4.0));
                vars.DSOD[UnitNum].AnalogVoltageData[0][i] = CalcVoltageFromRawValue(tmpData0, GetVbit(timer1, 0, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[0]));

                thisVal1 = vars.DSOD[UnitNum].AnalogData[1][i];
                nextVal1 = vars.DSOD[UnitNum].AnalogData[1][i + 1];
                UInt16 tmpData1 = (UInt16)((2.0 * (double)(thisVal1) + nextVal1 + prevVal1) / (4.0));
                vars.DSOD[UnitNum].AnalogVoltageData[1][i] = CalcVoltageFromRawValue(tmpData1, GetVbit(timer1, 1, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[1]));

                prevVal0 = thisVal0;
                prevVal1 = thisVal1;
            }
        }

        /// <summary>
        /// Turns raw samples into voltages for both channels, averaging with the previous capture
        /// where Average is on. With AverageResetAfterNum N &gt; 0 the weight is rem = TriggerCnt
        /// mod N, and new = (rem·old + sample) / (rem + 1). For N = 4, counts 0, 4 and 8 take the
        /// new capture alone, and count 2 gives (2·old + new)/3. With N ≤ 0, rem stays 1 and each
        /// capture is averaged half-and-half with the last.
        /// </summary>
        public void VoltageConvert(System.Windows.Forms.Timer timer1, int UnitNum)
        {
            int i;

            double TempData;
       
            int rem = 1;
            int rem1 = 1;

            // rem is the weight of the stored average and restarts at every multiple of N.
            if (vars.DSOD[UnitNum].AverageResetAfterNum[0] > 0)
            {
                if ((vars.DSOD[UnitNum].TriggerCnt % vars.DSOD[UnitNum].AverageResetAfterNum[0]) == 0)
                {
                    rem = 0;
                }
                else
                {
                    rem = (vars.DSOD[UnitNum].TriggerCnt % vars.DSOD[UnitNum].AverageResetAfterNum[0]);
                }
            }
            if (vars.DSOD[UnitNum].AverageResetAfterNum[1] > 0)
            {
                if ((vars.DSOD[UnitNum].TriggerCnt % vars.DSOD[UnitNum].AverageResetAfterNum[1]) == 0)
                {
                    rem1 = 0;
                }
                else
                {
                    rem1 = (vars.DSOD[UnitNum].TriggerCnt % vars.DSOD[UnitNum].AverageResetAfterNum[1]);
                }
            }

            for (i = 0; i < 1024; i++)
            {
                // Each channel averages only when its own Average flag is on; otherwise the stored
                // voltage is replaced outright.
                if (vars.DSOD[UnitNum].Average[0])
                {
                    TempData = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[0][i], GetVbit(timer1, 0, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[0]));
                    vars.DSOD[UnitNum].AnalogVoltageData[0][i] = (((rem) * vars.DSOD[UnitNum].AnalogVoltageData[0][i]) + TempData) / (rem + 1);
                }
                else
                {
                    vars.DSOD[UnitNum].AnalogVoltageData[0][i] = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[0][i], GetVbit(timer1, 0, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[0]));
                }
                if (vars.DSOD[UnitNum].Average[1])
                {
                    TempData = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[1][i], GetVbit(timer1, 1, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[1]));
                    vars.DSOD[UnitNum].AnalogVoltageData[1][i] = (((rem1) * vars.DSOD[UnitNum].AnalogVoltageData[1][i]) + TempData) / (rem1 + 1);
                }
                else
                {
                    vars.DSOD[UnitNum].AnalogVoltageData[1][i] = CalcVoltageFromRawValue(vars.DSOD[UnitNum].AnalogData[1][i], GetVbit(timer1, 1, UnitNum), System.Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[1]));
                }
            }


        }

        /// <summary>
        /// Voltage = (512 − raw) × vbit × ProbeAttn, since 1023 − raw − 511 = 512 − raw. Raw 412
        /// with vbit 0.482 and attenuation 1 gives 100 × 0.482 = 48.2; raw values above 512 give
        /// negative results.
        /// </summary>
        private double CalcVoltageFromRawValue(UInt16 pt, double vbit, int ProbeAttn)
        {
            double th,v1;
            v1 = System.Convert.ToDouble(pt);
            th = ((double)(1024-1) - v1 - 511.0) * vbit * ProbeAttn;

            return th;
        }

        /// <summary>
        /// Offset DAC count for a voltage: centre − volts / ProbeAttn / OffsetVBit, truncated
        /// toward zero and clamped to 0–4095. With the SearchReg defaults (centre 2092, step
        /// 0.145), 14.5 at attenuation 1 gives 2092 − 100 = 1992.
        /// </summary>
        public UInt16 CalcOffsetRawValueFromVoltage(System.Windows.Forms.Timer timer1, double volts, byte Chan, int UnitNum)
        {

            UInt16 tpVal;
            int cv = (int)(GetOffsetCenterVal(timer1, Chan, UnitNum) - volts / (double)(vars.DSOD[UnitNum].ProbeAttn[Chan]) / GetOffsetVBit(timer1, Chan, UnitNum));
            if (cv < 0)
            {
                tpVal = 0;
            }
            else if (cv > 0x0FFF)
            {
                tpVal = 4095;
            }
            else
            {
                tpVal = (UInt16)(cv);
            }
            return tpVal;
        }

        /// <summary>
        /// Inverse of CalcVoltageFromRawValue without clamping: 512 − (int)(val / ProbeAttn /
        /// vbit). 48.2 with vbit 0.482 and attenuation 1 gives 412, and the int cast truncates
        /// toward zero.
        /// </summary>
        public UInt16 CalcRawValueFromVoltage(System.Windows.Forms.Timer timer1, double val, byte Chan, int UnitNum)
        {
            return (UInt16)(1024 / 2 - (int)((val) / (double)(vars.DSOD[UnitNum].ProbeAttn[Chan]) / GetVbit(timer1, Chan, UnitNum)));
        }

        /// <summary>
        /// Above vDiv / ProbeAttn 50 the Div10 set is used, otherwise the normal set. The first call
        /// for a range reads a calibration page from the unit. ReadEpromPageStat then stops repeat
        /// reads, each of which costs 128 status round trips.
        /// </summary>
        public double GetOffsetVBit(System.Windows.Forms.Timer timer1, byte Chan, int UnitNum)
        {
            if (vars.DSOD[UnitNum].vDiv[Chan] > (50.0 * vars.DSOD[UnitNum].ProbeAttn[Chan]))
            {
                if (ReadEpromPageStat[1] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 1);
                }
                return vars.DSOD[UnitNum].OffsetVBitDiv10[(int)Chan];

            }
            else
            {
                if (ReadEpromPageStat[0] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 0);
                }
                return vars.DSOD[UnitNum].OffsetVBit[(int)Chan];
            }

        }
        /// <summary>
        /// Same range choice and one-time page read as GetOffsetVBit, returning the centre DAC
        /// count. vDiv 100 with ProbeAttn 1 is above 50, so the Div10 centre is used; with
        /// ProbeAttn 10 the limit is 500 and the normal centre is used.
        /// </summary>
        public double GetOffsetCenterVal(System.Windows.Forms.Timer timer1, byte Chan, int UnitNum)
        {
            if (vars.DSOD[UnitNum].vDiv[Chan] > (50.0 * vars.DSOD[UnitNum].ProbeAttn[Chan]))
            {
                if (ReadEpromPageStat[1] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 1);
                }
                return vars.DSOD[UnitNum].OffsetCenterValDiv10[(int)Chan];
            }
            else
            {
                if (ReadEpromPageStat[0] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 0);
                }
                return vars.DSOD[UnitNum].OffsetCenterVal[(int)Chan];
            }
        }

        /// <summary>
        /// Per-count voltage step with the same range choice. VoltageConvert calls it once per
        /// channel for every sample, but only the first call for a range can start an EEPROM read.
        /// </summary>
        public double GetVbit(System.Windows.Forms.Timer timer1, byte Chan, int UnitNum)
        {
            if (vars.DSOD[UnitNum].vDiv[Chan] > (50.0 * vars.DSOD[UnitNum].ProbeAttn[Chan]))
            {
                if (ReadEpromPageStat[1] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 1);
                }
                return vars.DSOD[UnitNum].vbitDiv10[(int)Chan];
            }
            else
            {
                if (ReadEpromPageStat[0] == false)
                {
                    ReadEpromPage(vars.serialPort1[UnitNum], timer1, UnitNum, 0);
                }
                return vars.DSOD[UnitNum].vbit[(int)Chan];
            }
        }


        /// <summary>
        /// One poll of a unit's port. One or two waiting bytes are a status reply; more than 4094
        /// after a 10 ms wait are a captured block; anything else counts as not yet triggered and
        /// returns. Status 6 requests the block through ReadBuffer. A later call decodes it, aligns
        /// the trigger, runs any repetitive-sampling step, converts to voltages, inverts logic
        /// bits, filters and updates the FFT.
        /// </summary>
        public void ReadSerial(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            vars.DSOD[UnitNum].HardwareNeedsConfiguringPG = false;
            int i = 0;
            int n = 0;

            if (SerialP1.IsOpen == true)
            {
                UInt16 value0, value1, value2, value3,value4,value5;
                int iread = 1;
                byte[] buf1 = new byte[4102];
                int rstat = -1;

                try
                {
                    if (SerialP1.IsOpen == true)
                    {
                        if ((SerialP1.BytesToRead == 1)||(SerialP1.BytesToRead == 2))
                        {
                            rstat = 1;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(10);
                            if (SerialP1.BytesToRead > 4096 - 2)
                            {
                                n = SerialP1.BytesToRead;
                                rstat = 0;
                            }
                            else
                            {
                                vars.NotTriggeredCnt++;
                            }
                        }
                    }
                    else
                    {
                        rstat = -1;
                    }
                }
                catch (System.IO.IOException)
                {
                    // The unit is gone (Mono raises no ErrorReceived for it).
                    timer1.Stop();
                    frm1.serialPort1_ErrorReceived(SerialP1, null);
                }
                catch
                {
                    rstat = -1;
                }
                if (rstat == -1)
                {
                    return;
                }
                try
                {
                    int ii = SerialP1.BytesToRead;
                }
                catch (TimeoutException)
                {
                    MessageBox.Show("serial read error");
                }
                try
                {
                    if (rstat == 0)
                    {
                        SerialP1.Read(buf1, 0, SerialP1.BytesToRead);
                    }
                    else if (rstat == 1)
                    {
                        // Bytes are read one at a time into buf1[0], so when two are waiting the
                        // last one is the status used below.
                        while (SerialP1.BytesToRead > 0)
                        {
                            SerialP1.Read(buf1, 0, 1);
                        }
                    }

                }
                catch (TimeoutException)
                {
                    MessageBox.Show("serial read error");
                }
                if (rstat == 1)
                {
                    // The low nibble is the trigger state. Bit 6 is kept in Mem_bit; it is the
                    // same bit SPI_Read_Gut82 takes as data.
                    vars.TriggerStatVal = System.Convert.ToByte(buf1[0] & 0x0F);
                    vars.DSOD[UnitNum].ReadSerialTrigStatBusy = false;
                    Mem_bit = System.Convert.ToByte(buf1[0] & 0x40);
                    if (vars.TriggerStatVal == 6)
                    {
                        ReadBuffer(SerialP1, timer1, UnitNum);
                    }
                    else
                    {
                        // In capture mode 1, state 4 forces a capture once per armed capture
                        // (DSOGoLoop clears ForceCaptureCalled) and requests status again.
                        if ((vars.TriggerStatVal == 4) && (vars.CaptureMode == 1))
                        {
                            if (vars.ForceCaptureCalled == 0)
                            {
                                vars.ForceCaptureCalled = 1;
                                ForceCaptureForAutoMode(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus, vars.DSOD[UnitNum].DSOCtlBase, UnitNum);
                                CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
                                vars.NotTriggeredCnt += 1;
                            }
                        }
                        else
                        {

                            // Any other state: request status again and count one more untriggered
                            // poll.
                            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
                            vars.NotTriggeredCnt += 1;
                        }
                    }
                }
                else if (rstat == 0)
                {
                    // Each 4-byte record holds one sample of everything, and record 0 is skipped
                    // (iread 1). Channel 0 = byte0 | (byte1 bits 0–1) << 8; channel 1 = (byte1
                    // bits 2–7) | (byte2 bits 0–3) << 6; logic = (byte2 bits 4–7) | (byte3 bits
                    // 0–3) << 4. Bytes 0x34 0x9E 0x5C 0x0A give 0x234 = 564, 768 | 39 = 807 and
                    // logic 0xA5.
                    for (i = iread; i < (n / 4); i++)
                    {
                        value0 = System.Convert.ToUInt16(buf1[i * 4 + 0]);
                        value1 = System.Convert.ToUInt16((buf1[i * 4 + 1] & 0x03) << 8);

                        value4 = System.Convert.ToUInt16((buf1[i * 4 + 1] & 0xFC) >> 2);
                        value2 = System.Convert.ToUInt16((buf1[i * 4 + 2] & 0x0f) << 6);
                        value3 = System.Convert.ToUInt16((buf1[i * 4 + 2] & 0xF0) >> 4);
                        value5 = System.Convert.ToUInt16((buf1[i * 4 + 3] & 0x0F) << 4);

                        // During repetitive sampling the trigger channel goes to RisCalData and
                        // the other channel to RisData2 for Repeat; logic data are not stored.
                        if (vars.RisFactor > 1)
                        {
                            if (vars.DSOD[UnitNum].TrigChan == 0)
                            {
                                vars.DSOD[UnitNum].RisCalData[i - iread] = System.Convert.ToUInt16(value1 | value0);
                                vars.DSOD[UnitNum].RisData2[i - iread] = System.Convert.ToUInt16(value2 | value4);
                            }
                            else if (vars.DSOD[UnitNum].TrigChan == 1)
                            {
                                vars.DSOD[UnitNum].RisCalData[i - iread] = System.Convert.ToUInt16(value2 | value4);
                                vars.DSOD[UnitNum].RisData2[i - iread] = System.Convert.ToUInt16(value1 | value0);
                            }
                        }
                        else
                        {
                            vars.DSOD[UnitNum].AnalogData[0][i - iread] = System.Convert.ToUInt16(value1 | value0);
                            vars.DSOD[UnitNum].AnalogData[1][i - iread] = System.Convert.ToUInt16(value2 | value4);
                            vars.DSOD[UnitNum].LogicData[i - iread] = System.Convert.ToByte(value3 | value5);
                        }
                    }
                    // With 4096 bytes, records 1–1023 fill samples 0–1022, and samples 1022 and
                    // 1023 are then set to sample 1021.
                    for (i = 1022; i < (n / 4); i++)
                    {
                        vars.DSOD[UnitNum].AnalogData[0][i] = vars.DSOD[UnitNum].AnalogData[0][1021];
                        vars.DSOD[UnitNum].AnalogData[1][i] = vars.DSOD[UnitNum].AnalogData[1][1021];
                    }

                    // Alignment shifts the analog and logic arrays before any conversion, so
                    // voltages, filters and the FFT see the trigger at TrigPosition.
                    FineTuneTriggerPosition(timer1, vars.TrigPosition, vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan], vars.DSOD[UnitNum].TrigChan, UnitNum);

                    vars.DSOD[UnitNum].ReadSerialBufferBusy = false;
                    vars.TriggerStatVal = 0;

                    vars.CaptureDone[UnitNum] = 1;
                    vars.NotTriggeredCnt = 0;
                    // Repetitive sampling: Repeat merges this capture into the interleaved result.
                    // When the series is complete, empty phases are patched and spikes filtered.
                    // Otherwise the search start is reset and the unit is re-armed at once for the
                    // next capture.
                    if ((vars.CaptureDone[UnitNum] == 1) && (vars.RisFactor > 1) && (vars.RIS.trigtimes > 0))
                    {
                        const int MaxBufLen = 1024;
                        int BufLen = MaxBufLen;
                        Repeat(timer1, BufLen, vars.DSOD[UnitNum].TrigChan, vars.TrigPosition, vars.RisFactor, UnitNum);
                        if (vars.RIS.trigtimes <= 0)
                        {
                            Repatch(vars.TrigPosition, BufLen, vars.RisFactor, UnitNum);
                            Filter(BufLen, UnitNum);
                        }
                        else
                        {
                            vars.RIS.Reppos = vars.TrigPosition / vars.RisFactor + vars.RisFactor;
                            vars.CaptureDone[UnitNum] = 0;
                            DSOGoLoop(SerialP1, timer1, UnitNum);
                        }
                    }
                    
                    // Conversion runs for every block, including blocks that only feed a
                    // repetitive-sampling series still in progress.
                    VoltageConvert(timer1, UnitNum);

                    InvertLAData(UnitNum);


                    // Smoothing applies at vDiv 100 or 5 with attenuation 1 and at 1000 or 50 with
                    // attenuation 10, that is, vDiv / ProbeAttn of 100 or 5. Filter1 also needs
                    // the display filter switched on.
                    if (((vars.DSOD[UnitNum].ProbeAttn[0] == 1) && ((vars.DSOD[UnitNum].vDiv[0] == 100) || (vars.DSOD[UnitNum].vDiv[0] == 5))) ||
                        ((vars.DSOD[UnitNum].ProbeAttn[0] == 10) && ((vars.DSOD[UnitNum].vDiv[0] == 1000) || (vars.DSOD[UnitNum].vDiv[0] == 50))))
                    {
                        Filter1(0, UnitNum);
                    }
                    if (((vars.DSOD[UnitNum].ProbeAttn[1] == 1) && ((vars.DSOD[UnitNum].vDiv[1] == 100) || (vars.DSOD[UnitNum].vDiv[1] == 5))) ||
    ((vars.DSOD[UnitNum].ProbeAttn[1] == 10) && ((vars.DSOD[UnitNum].vDiv[1] == 1000) || (vars.DSOD[UnitNum].vDiv[1] == 50))))
                    {
                        Filter1(1, UnitNum);
                    }


                    if (frmDSO.Disp.DisplayMode == 2)
                    {

                        if ((vars.DSOD[UnitNum].FFTAvgResetCount[0] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[0] >= vars.DSOD[UnitNum].FFTAvgResetCount[0]))
                        {
                            vars.DSOD[UnitNum].FFTAVGCaptureCount[0] = 0;
                            vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[0]);
                        }
                        if ((vars.DSOD[UnitNum].FFTAvgResetCount[1] > 0) && (vars.DSOD[UnitNum].FFTAVGCaptureCount[1] >= vars.DSOD[UnitNum].FFTAvgResetCount[1]))
                        {
                            vars.DSOD[UnitNum].FFTAVGCaptureCount[1] = 0;
                            vars.FFTResetBuffer(vars.DSOD[UnitNum].FFTAvgRe[1]);

                        }
                        frm1.CalcFFT(UnitNum);
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[0]++;
                        vars.DSOD[UnitNum].FFTAVGCaptureCount[1]++;
                    }
                    // Counted after VoltageConvert, so the first capture of a run is converted
                    // with TriggerCnt 0.
                    vars.DSOD[UnitNum].TriggerCnt++;
                }
            }
        }
        /// <summary>
        /// Waits ReadRawWait, then reads everything waiting and returns the first character's code.
        /// It returns −1 when nothing is waiting or the port is closed. OpenSerialPort masks the
        /// result to six bits, which turns −1 into 0x3F.
        /// </summary>
        public int ReadSerialRAW(SerialPort SerialP1)
        {
            int rtn = -1;

            if (SerialP1.IsOpen == true)
            {
                // The wait uses unit 0's ReadRawWait for every port.
                System.Threading.Thread.Sleep(vars.DSOD[0].ReadRawWait);

                char[] buf1 = new char[4096];
                string input = "";

                int rstat = -1;
                try
                {
                    if (SerialP1.IsOpen == true)
                    {
                        if (SerialP1.BytesToRead > 0)
                        {
                            rstat = 1;
                        }
                        else
                        {
                            rstat = -1;
                        }
                    }
                    else
                    {
                        rstat = -1;
                    }

                }
                catch
                {
                    rstat = -1;
                }
                if (rstat != -1)
                {
                    try
                    {
                        int ii = SerialP1.BytesToRead;
                    }
                    catch (TimeoutException)
                    {
                        MessageBox.Show("serial read error");
                    }
                    try
                    {

                        SerialP1.Read(buf1, 0, SerialP1.BytesToRead);
                    }
                    catch (TimeoutException)
                    {
                        MessageBox.Show("serial read error");
                    }
                    input = new string(buf1);

                    // Only the first character counts; the rest of what was read is discarded.
                    rtn = input[0];
                }
            }
            return rtn;
        }
        /// <summary>
        /// Same read as ReadSerialRAW. SPI_Read_Gut82 calls it once per bit and keeps bit 6 of the
        /// result, so −1 (no reply) reads as a 1 bit.
        /// </summary>
        public int ReadSerialRAWShort(SerialPort SerialP1)
        {
            int rtn = -1;

            if (SerialP1.IsOpen == true)
            {
                System.Threading.Thread.Sleep(vars.DSOD[0].ReadRawWait);

                char[] buf1 = new char[4096];
                string input = "";

                int rstat = -1;
                try
                {
                    if (SerialP1.IsOpen == true)
                    {
                        if (SerialP1.BytesToRead > 0)
                        {
                            rstat = 1;
                        }
                        else
                        {
                            rstat = -1;
                        }
                    }
                    else
                    {
                        rstat = -1;
                    }

                }
                catch
                {
                    rstat = -1;
                }
                if (rstat != -1)
                {
                    try
                    {
                        int ii = SerialP1.BytesToRead;
                    }
                    catch (TimeoutException)
                    {
                        MessageBox.Show("serial read error");
                    }
                    try
                    {

                        SerialP1.Read(buf1, 0, SerialP1.BytesToRead);
                    }
                    catch (TimeoutException)
                    {
                        MessageBox.Show("serial read error");
                    }
                    input = new string(buf1);

                    rtn = input[0];
                }
            }
            return rtn;
        }
        /// <summary>
        /// Requests the captured block with a register 1 write and raises ReceivedBytesThreshold to
        /// 3071. DataValid is set when the request goes out, and ReadSerial reads the block once
        /// more than 4094 bytes are waiting. A local 8-byte buffer is used in place of the shared
        /// HexBuf8.
        /// </summary>
        public void ReadBuffer(SerialPort SerialP1, System.Windows.Forms.Timer timer1, int UnitNum)
        {
            if (vars.DSOD[UnitNum].HardwareStatus == vars.HARDWARE_FOUND)
            {
                vars.DSOD[UnitNum].DataValid = true;

                byte[] HexBuf8 = new byte[8];

                HexBuf8[0] = 0x40;
                HexBuf8[1] = 0x4C;
                HexBuf8[2] = 0x44;
                HexBuf8[3] = 0x53;
                HexBuf8[4] = 0x7e;
                HexBuf8[5] = BufTransUpper(0x01, 0x00);
                HexBuf8[6] = BufTransLower(0x01, 0x00);
                HexBuf8[7] = 0x7e;
                string BufOut = enc.GetString(HexBuf8);
                try
                {
                    SerialP1.ReceivedBytesThreshold = 3071;
                }
                catch (NotImplementedException)
                {
                    // Mono has no threshold; nothing here listens to DataReceived.
                }
                catch
                {
                    MessageBox.Show("serial ReceivedBytesThreshold");
                }
                SerialWrite(SerialP1, timer1, BufOut, vars.DSOD[UnitNum].HardwareStatus);
                vars.DSOD[UnitNum].ReadSerialBufferBusy = true;
            }
        }
        /// <summary>
        /// Repetitive sampling: scans RisCalData from RIS.Reppos for trigger-level crossings. For
        /// each one it derives the phase g (0 to RisFactor − 1) from the step between samples and
        /// writes the capture into every RisFactor-th slot of the output arrays, starting at that
        /// phase. A slot is copied the first time and averaged with its old value afterwards. Each
        /// pass uses up one of RIS.trigtimes, and the remaining count is returned.
        /// </summary>
        public int Repeat(System.Windows.Forms.Timer timer1, int BufLen, int TrigChan, int TrigPos, int RisFactor, int UnitNum)
        {
            uint i0, j;
            uint g = 0;

            if (RisFactor < 1)
            {
                RisFactor = 1;
            }


            // Scan limit: BufLen 1024, TrigPos 500 and RisFactor 10 give 1024 − 52 − 10 = 962; the
            // search starts at Reppos 60, set by SetupRISParms.
            int RepEnd = BufLen - (BufLen - TrigPos) / RisFactor - RisFactor;
            UInt16 value=0;
            // The level stays at 511 when the trigger channel is not analog.
            UInt16 tmpvTrig = 511;
            int t0 = 0;
            byte bValTrig;
            if (TrigChan == 0)
            {
                bValTrig = 0;
            }
            else
            {
                bValTrig = 1;
            }

            // Each pass uses up one of trigtimes, whether or not a crossing was found.
            while ((vars.RIS.Reppos < RepEnd) && (vars.RIS.trigtimes > 0))
            {

                value = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos];
                if (AnalogTrigChan(UnitNum))
                {
                    tmpvTrig = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].TrigLevel[TrigChan], bValTrig, UnitNum);

                }

                if (vars.DSOD[UnitNum].TrigSlope[TrigChan] == 0)
                {

                    // Slope 0: wait until the raw value reaches the level, then until it drops
                    // below it. t0 is the drop over the last step; the value is scaled by
                    // RisFactor and t0 is added until it passes level × RisFactor. Example
                    // RisFactor 10, level 500, samples 506 then 494: t0 = 12, and 4940 + 12 per
                    // step passes 5000 after 6 steps, so g = 6.
                    while ((vars.RIS.Reppos < RepEnd) && (value < tmpvTrig))
                    {
                        value = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos];
                        vars.RIS.Reppos++;
                    }

                    while ((vars.RIS.Reppos < RepEnd) && (value >= tmpvTrig))
                    {
                        value = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos];
                        vars.RIS.Reppos++;
                    }

                    if (vars.RIS.Reppos < RepEnd)
                    {
                        t0 = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos - 2];
                        t0 -= value;

                        value *= (ushort)(RisFactor);

                        for (g = 0; (g < RisFactor) && (value <= (tmpvTrig * RisFactor)); g++)
                        {
                            value += (ushort)t0;
                        }
                    }
                }
                else
                {
                    // Slope 1 mirrors slope 0: wait for a value below the level, then one at or
                    // above it, and step downwards from the scaled value.
                    while ((vars.RIS.Reppos < RepEnd) && (value >= tmpvTrig))
                    {
                        value = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos];
                        vars.RIS.Reppos++;
                    }

                    while ((vars.RIS.Reppos < RepEnd) && (value < tmpvTrig))
                    {
                        value = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos];
                        vars.RIS.Reppos++;
                    }

                    if (vars.RIS.Reppos < RepEnd)
                    {
                        t0 = vars.DSOD[UnitNum].RisCalData[vars.RIS.Reppos - 2];
                        t0 = value - t0;

                        value *= (ushort)(RisFactor);

                        for (g = 0; (g < RisFactor) && (value > (tmpvTrig * RisFactor)); g++)
                        {
                            value -= (ushort)t0;
                        }
                    }
                }
                // The phase is one less than the step count, so the example's g = 6 becomes phase
                // 5. With no step taken, g is 0 and the unsigned decrement wraps it, so the g <
                // RisFactor test below skips this pass.
                g--;

                UInt16[] pt0;
                UInt16[] pt1;
                // pt0 is the trigger channel's output array and pt1 the other channel's.
                if (TrigChan == 0)
                {
                    pt0 = vars.DSOD[UnitNum].AnalogData[0];
                    pt1 = vars.DSOD[UnitNum].AnalogData[1];

                }
                else
                {
                    pt0 = vars.DSOD[UnitNum].AnalogData[1];
                    pt1 = vars.DSOD[UnitNum].AnalogData[0];

                }

                if ((vars.RIS.Reppos < RepEnd) && (g < RisFactor))
                {
                    vars.RIS.mk00[g]++;
                    int repidx;
                    int TrigPos0;
                    // repidx maps output index TrigPos0 + i0·RisFactor back to capture sample
                    // repidx + i0, so the found crossing lines up with TrigPos. TrigPos0 = g +
                    // TrigPos mod RisFactor.
                    repidx = (int)(vars.RIS.Reppos) - (TrigPos / RisFactor) - 2;

                    TrigPos0 = (int)(((int)(g) + TrigPos) - ((TrigPos / RisFactor) * RisFactor));
                    for (i0 = 0; i0 < (BufLen / RisFactor + 2); i0++)
                    {
                        j = (uint)((TrigPos0 + i0 * RisFactor));

                        // The first capture for a phase overwrites; later ones average with
                        // integer division, so 400 and 403 give 401.
                        if (vars.RIS.mk00[g] == 1)
                        {
                            if ((j >= 0) && ((repidx + i0) > 0))
                            {
                                pt0[j] = vars.DSOD[UnitNum].RisCalData[repidx + i0];
                                pt1[j] = vars.DSOD[UnitNum].RisData2[repidx + i0];
                            }
                        }
                        else
                        {
                            if ((j >= 0) && ((repidx + i0) > 0))
                            {
                                value = (UInt16)((pt0[j] + vars.DSOD[UnitNum].RisCalData[repidx + i0]) / 2);
                                pt0[j] = value;
                                value = (UInt16)((pt1[j] + vars.DSOD[UnitNum].RisData2[repidx + i0]) / 2);
                                pt1[j] = value;

                            }
                        }

                    }
                    // Skips 10 samples before looking for the next crossing in the same capture.
                    vars.RIS.Reppos += 10;
                }
                vars.RIS.trigtimes--;
            }
            return (vars.RIS.trigtimes);
        }
        /// <summary>
        /// Starts a series only when none is running (trigtimes 0). It sets RisFactor × 8 + 20
        /// captures (100 for factor 10), a search start of TrigPosition / RisFactor + RisFactor,
        /// and clears all phase counters. The noise threshold for Filter becomes 5 for factors 5
        /// and 10; other factors keep the previous value.
        /// </summary>
        public void SetupRISParms()
        {
            if (vars.RisFactor > 1)
            {
                if (vars.RisFactor == 5)
                {
                    vars.RIS.noise = 5;
                }
                else if (vars.RisFactor == 10)
                {
                    vars.RIS.noise = 5;
                }
                if ((vars.RIS.trigtimes == 0) && (vars.RisFactor != 0))
                {
                    vars.RIS.trigtimes = vars.RisFactor * 8 + 20;
                    vars.RIS.Reppos = vars.TrigPosition / vars.RisFactor + vars.RisFactor;
                    for (int m = 0; m < vars.RisFactor; m++)
                    {
                        vars.RIS.mk00[m] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// For RisFactor above 4, fills each phase slot no capture reached (mk00 0) by
        /// interpolation. Positions start RisFactor × RisFactor past the slot's first index, so j
        /// is at least 25 and the j &gt; 2 and j &gt; 1 tests always pass.
        /// </summary>
        public void Repatch(int TrigPos, int BufLen, int RisFactor, int UnitNum)
        {
            UInt16[] ta = new ushort[4];
            UInt16[] tb = new ushort[4];
            int j;
            int i;
            int RisFactorTmp = RisFactor;
            if (RisFactor > 4)
            {
                for (i = 0; (i < RisFactor); i++)
                {
                    if (vars.RIS.mk00[i] == 0)
                    {
                        int rfstart = (int)(((int)(i) + TrigPos) - ((TrigPos / RisFactor) * RisFactor));
                        RisFactorTmp = RisFactor;
                        for (; RisFactorTmp < BufLen / RisFactor + 1; RisFactorTmp++)
                        {
                            j = rfstart + RisFactorTmp * RisFactor;

                            if (j > 2)
                            {
                                ta[0] = vars.DSOD[UnitNum].AnalogData[0][j - 2];
                                tb[0] = vars.DSOD[UnitNum].AnalogData[1][j - 2];
                            }
                            if (j > 1)
                            {
                                ta[1] = vars.DSOD[UnitNum].AnalogData[0][j - 1];
                                tb[1] = vars.DSOD[UnitNum].AnalogData[1][j - 1];
                            }
                            ta[2] = vars.DSOD[UnitNum].AnalogData[0][j + 1];
                            ta[3] = vars.DSOD[UnitNum].AnalogData[0][j + 2];
                            tb[2] = vars.DSOD[UnitNum].AnalogData[1][j + 1];
                            tb[3] = vars.DSOD[UnitNum].AnalogData[1][j + 2];

                            // Midpoint of neighbours j − 1 and j + 1 when phase i + 1 has data,
                            // otherwise of j − 2 and j + 2.
                            if (vars.RIS.mk00[i + 1] != 0)
                            {
                                vars.DSOD[UnitNum].AnalogData[0][j] = (UInt16)((ta[1] + ta[2]) / 2);
                                vars.DSOD[UnitNum].AnalogData[1][j] = (UInt16)((tb[1] + tb[2]) / 2);
                            }
                            else
                            {
                                vars.DSOD[UnitNum].AnalogData[0][j] = (UInt16)((ta[0] + ta[3]) / 2);
                                vars.DSOD[UnitNum].AnalogData[1][j] = (UInt16)((tb[0] + tb[3]) / 2);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Spike filter on both channels. A sample that differs from either neighbour by more than
        /// RIS.noise is replaced by the mean of itself and its neighbours' mean, using integer
        /// division. With noise 5, neighbours 100 and 102 and sample 120, the result is (101 + 120)
        /// / 2 = 110. It runs in place, so the left neighbour is already filtered; samples 0 and
        /// BufLen − 1 are left alone.
        /// </summary>
        private void Filter(int BufLen, int UnitNum)
        {
            int i0, ch, v, f0, f, d0, d;
            int noisetemp = (int)vars.RIS.noise;
            int maxval = noisetemp;
            int minval = noisetemp * (-1);
            {
                for (ch = 0; (ch < 2); ch++)
                {
                    for (i0 = 1; (i0 < BufLen - 1); i0++)
                    {
                        v = vars.DSOD[UnitNum].AnalogData[ch][i0];
                        f0 = vars.DSOD[UnitNum].AnalogData[ch][i0 - 1];
                        f = vars.DSOD[UnitNum].AnalogData[ch][i0 + 1];
                        d0 = v - f0;
                        d = v - f;

                        if ((d0 > maxval || d0 < minval || d > maxval || d < minval))
                        {
                            v = (f0 + f) / 2;
                            v = (v + vars.DSOD[UnitNum].AnalogData[ch][i0]) / 2;

                            vars.DSOD[UnitNum].AnalogData[ch][i0] = (UInt16)(v);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads one byte from the selected SPI device, most significant bit first. For each bit it
        /// raises bit 0 of register 6 along with the device select, requests status, takes bit 6 of
        /// the reply as the data bit, and lowers bit 0 again. That is eight status round trips per
        /// byte, each including ReadSerialRAWShort's wait.
        /// </summary>
        public byte SPI_Read_Gut82(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum)
        {
            byte DataOut = 0;
            int rtn = -1;

            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x80;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x40;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x20;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x10;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x08;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x04;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x02;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            SPI_CH(SerialP1, timer1, Device, UnitNum);
            CheckTriggerStatus(SerialP1, timer1, vars.DSOD[UnitNum].HardwareStatus);
            rtn = ReadSerialRAWShort(SerialP1);
            rtn &= 0x40;
            if (rtn != 0)
            {
                DataOut |= 0x01;
            }
            SPI_CL(SerialP1, timer1, Device, UnitNum);


            return DataOut;
        }
        /// <summary>
        /// Reads all eight 16-byte pages into Buf[0..127], sending a read command, an address and
        /// 16 byte reads for each page; Buf must hold 128 bytes.
        /// </summary>
        public void SPI_Read_Buf(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum, byte[] Buf)
        {
            MemBuf = new byte[128];


            byte DataOut;
            byte Addr;

            byte i, j;

            i = j = 0;
            for (i = 0; i <= 7; i++)
            {
                SPI_Start(SerialP1, timer1, Device, UnitNum);
                SPI_Start(SerialP1, timer1, Device, UnitNum);
                DataOut = 3;        // read command
                SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
                Addr = System.Convert.ToByte(i * 16);
                SPI_Mem_Out(SerialP1, timer1, Addr, UnitNum);

                for (j = 0; j <= 15; j++)
                {
                    Buf[Addr + j] = SPI_Read_Gut82(SerialP1, timer1, Device, UnitNum);
                }
                SPI_Stop(SerialP1, timer1, Device, UnitNum);
            }
        }
        /// <summary>
        /// Reads one page into Buf at Page × 16, so Buf must be 128 bytes long for page 7. A page
        /// above 15 overflows the byte address and Convert.ToByte throws.
        /// </summary>
        public void SPI_Read_Buf_Page(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum, byte[] Buf, byte Page)
        {
            MemBuf = new byte[128];


            byte DataOut;
            byte Addr;

            byte j;

            SPI_Start(SerialP1, timer1, Device, UnitNum);
            SPI_Start(SerialP1, timer1, Device, UnitNum);
            DataOut = 3;        // read command
            SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
            Addr = System.Convert.ToByte(Page * 16);
            SPI_Mem_Out(SerialP1, timer1, Addr, UnitNum);

            for (j = 0; j <= 15; j++)
            {
                Buf[Addr + j] = SPI_Read_Gut82(SerialP1, timer1, Device, UnitNum);
            }
            SPI_Stop(SerialP1, timer1, Device, UnitNum);
        }
        /// <summary>
        /// Writes Buf[0..127] page by page: a write enable in its own select cycle, then the write
        /// command, the page address and 16 data bytes. A 10 ms pause follows each page.
        /// </summary>
        public void SPI_Write_Buf(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum, byte[] Buf)
        {
            byte DataOut;
            byte Addr;

            byte i, j;

            i = j = 0;

            for (i = 0; i <= 7; i++)
            {
                SPI_Start(SerialP1, timer1, Device, UnitNum);
                DataOut = 6;    // write enable command
                SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
                SPI_Stop(SerialP1, timer1, Device, UnitNum);
                SPI_Start(SerialP1, timer1, Device, UnitNum);
                DataOut = 2;        // write command
                SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
                // Page addresses run 0, 16, …, 112.
                Addr = System.Convert.ToByte(i * 16);
                SPI_Mem_Out(SerialP1, timer1, Addr, UnitNum);

                for (j = 0; j <= 15; j++)
                {
                    SPI_Mem_Out(SerialP1, timer1, Buf[Addr + j], UnitNum);
                }
                SPI_Stop(SerialP1, timer1, Device, UnitNum);
                System.Threading.Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Single-byte form of SPI_Write_Buf, with no pause after the write.
        /// </summary>
        public void SPI_Write(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, byte Addr, byte Data, int UnitNum)
        {
            byte DataOut;

            SPI_Start(SerialP1, timer1, Device, UnitNum);
            DataOut = 6;    // write enable command
            SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
            SPI_Stop(SerialP1, timer1, Device, UnitNum);
            SPI_Start(SerialP1, timer1, Device, UnitNum);
            DataOut = 2;        // write command
            SPI_Mem_Out(SerialP1, timer1, DataOut, UnitNum);
            SPI_Mem_Out(SerialP1, timer1, Addr, UnitNum);
            SPI_Mem_Out(SerialP1, timer1, Data, UnitNum);
            SPI_Stop(SerialP1, timer1, Device, UnitNum);

        }
        /// <summary>
        /// Shifts one byte out to the memory, most significant bit first. Device 2's select bit
        /// 0x20 stays set. For each bit, bit 1 takes the data bit and the state is written twice:
        /// with bit 0 low, then with bit 0 high. Example mode 3 (0000 0011): bit 1 is clear for six
        /// bits and set for the last two.
        /// </summary>
        public void SPI_Mem_Out(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte mode, int UnitNum)
        {
            byte ActiveState = 0x20;

            HexBuf40[0] = 0x40;
            HexBuf40[1] = 0x4C;
            HexBuf40[2] = 0x44;
            HexBuf40[3] = 0x53;
            HexBuf40[4] = 0x7e;

            byte i;
            byte n = ActiveState;

            for (i = 0; i <= 7; i++)
            {
                if ((mode & (128 >> i)) != 0)
                {
                    n |= 2;
                }
                else
                {
                    n &= 0xFD;
                }

                HexBuf40[i * 4 + 5] = BufTransUpper(0x06, n);
                HexBuf40[i * 4 + 6] = BufTransLower(0x06, n);
                n = System.Convert.ToByte(n ^ 1);
                HexBuf40[i * 4 + 7] = BufTransUpper(0x06, n);
                HexBuf40[i * 4 + 8] = BufTransLower(0x06, n);
                n = System.Convert.ToByte(n ^ 1);
            }
            // The final write has the data bit cleared and bit 0 low, with the select still set.
            n &= 0xFD;

            HexBuf40[37] = BufTransUpper(0x06, n);
            HexBuf40[38] = BufTransLower(0x06, n);
            HexBuf40[39] = 0x7E;
            Buf40 = enc.GetString(HexBuf40);
            SerialWrite(SerialP1, timer1, Buf40, vars.DSOD[UnitNum].HardwareStatus);
        }
        /// <summary>
        /// Sets register 6 to the device select with bit 0 set: 0x21 for device 2, 0x05 for device
        /// 1 and 0x01 otherwise.
        /// </summary>
        public void SPI_CH(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum)
        {
            byte n = 0; //0 A
            byte n1;
            HexBuf8[0] = 0x40;
            HexBuf8[1] = 0x4C;
            HexBuf8[2] = 0x44;
            HexBuf8[3] = 0x53;
            HexBuf8[4] = 0x7e;
            if (Device == 2)
            {
                n1 = (byte)((uint)n | (uint)0x20);
            }
            else if (Device == 1)
            {
                n1 = (byte)((uint)n | (uint)0x04);
            }
            else
            {
                n1 = n;
            }
            n1 ^= 1;
            HexBuf8[5] = BufTransUpper(0x06, n1);
            HexBuf8[6] = BufTransLower(0x06, n1);
            HexBuf8[7] = 0x7E;
            Buf8 = enc.GetString(HexBuf8);
            SerialWrite(SerialP1, timer1, Buf8, vars.DSOD[UnitNum].HardwareStatus);
        }
        /// <summary>
        /// Same select with bit 0 clear: 0x20, 0x04 or 0.
        /// </summary>
        public void SPI_CL(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum)
        {
            byte n = 0; //0 A
            byte n1;
            HexBuf8[0] = 0x40;
            HexBuf8[1] = 0x4C;
            HexBuf8[2] = 0x44;
            HexBuf8[3] = 0x53;
            HexBuf8[4] = 0x7e;
            if (Device == 2)
            {
                n1 = (byte)((uint)n | (uint)0x20);
            }
            else if (Device == 1)
            {
                n1 = (byte)((uint)n | (uint)0x04);
            }
            else
            {
                n1 = n;
            }
            HexBuf8[5] = BufTransUpper(0x06, n1);
            HexBuf8[6] = BufTransLower(0x06, n1);
            HexBuf8[7] = 0x7E;
            Buf8 = enc.GetString(HexBuf8);
            SerialWrite(SerialP1, timer1, Buf8, vars.DSOD[UnitNum].HardwareStatus);
        }
        /// <summary>
        /// Writes 0 and then the device select to register 6 in one packet; SPI_Stop does the
        /// reverse, select and then 0.
        /// </summary>
        public void SPI_Start(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum)
        {
            byte n = 0; //0 A
            byte n1;

            HexBuf10[0] = 0x40;
            HexBuf10[1] = 0x4C;
            HexBuf10[2] = 0x44;
            HexBuf10[3] = 0x53;
            HexBuf10[4] = 0x7e;
            if (Device == 2)
            {
                n1 = (byte)((uint)n | (uint)0x20);
            }
            else if (Device == 1)
            {
                n1 = (byte)((uint)n | (uint)0x04);
            }
            else
            {
                n1 = n;
            }
            HexBuf10[5] = BufTransUpper(0x06, 0x00);
            HexBuf10[6] = BufTransLower(0x06, 0x00);
            HexBuf10[7] = BufTransUpper(0x06, n1);
            HexBuf10[8] = BufTransLower(0x06, n1);
            HexBuf10[9] = 0x7E;
            Buf10 = enc.GetString(HexBuf10);
            SerialWrite(SerialP1, timer1, Buf10, vars.DSOD[UnitNum].HardwareStatus);
        }
        /// <summary>
        /// Ends a select cycle: the select value is written, then 0.
        /// </summary>
        public void SPI_Stop(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte Device, int UnitNum)
        {
            byte n = 0; //0 A
            byte n1;
            HexBuf10[0] = 0x40;
            HexBuf10[1] = 0x4C;
            HexBuf10[2] = 0x44;
            HexBuf10[3] = 0x53;
            HexBuf10[4] = 0x7e;
            if (Device == 2)
            {
                n1 = (byte)((uint)n | (uint)0x20);
            }
            else if (Device == 1)
            {
                n1 = (byte)((uint)n | (uint)0x04);
            }
            else
            {
                n1 = n;
            }
            HexBuf10[5] = BufTransUpper(0x06, n1);
            HexBuf10[6] = BufTransLower(0x06, n1);
            HexBuf10[7] = BufTransUpper(0x06, 0x00);
            HexBuf10[8] = BufTransLower(0x06, 0x00);
            HexBuf10[9] = 0x7E;
            Buf10 = enc.GetString(HexBuf10);
            SerialWrite(SerialP1, timer1, Buf10, vars.DSOD[UnitNum].HardwareStatus);

        }
        /// <summary>
        /// Shifts a 16-bit word into a DAC, MSB byte then LSB byte, each most significant bit
        /// first. The select, 0x10 for DAC 2 or 0x08 for DAC 1, is written first. Each bit is then
        /// written with bit 0 high and then low while bit 1 holds the data.
        /// </summary>
        public void SPI_Out_DAC(SerialPort SerialP1, System.Windows.Forms.Timer timer1, byte DAC, byte MSB, byte LSB, int UnitNum)
        {
            byte n = 0; //0 A
            byte n1;
            byte i;

            HexBuf74[0] = 0x40;
            HexBuf74[1] = 0x4C;
            HexBuf74[2] = 0x44;
            HexBuf74[3] = 0x53;
            HexBuf74[4] = 0x7e;

            if (DAC == 2)
            {
                n1 = (byte)((uint)n | (uint)0x10);
            }
            else if (DAC == 1)
            {
                n1 = (byte)((uint)n | (uint)0x08);
            }
            else
            {
                n1 = n;
            }

            HexBuf74[5] = BufTransUpper(0x06, n1);
            HexBuf74[6] = BufTransLower(0x06, n1);

            for (i = 0; i <= 7; i++)
            {
                if ((MSB & (128 >> i)) != 0)
                {
                    n1 |= 2;
                }
                else
                {
                    n1 &= 0xFD;
                }
                n1 = System.Convert.ToByte(n1 ^ 1);
                HexBuf74[i * 4 + 7] = BufTransUpper(0x06, n1);
                HexBuf74[i * 4 + 8] = BufTransLower(0x06, n1);
                n1 = System.Convert.ToByte(n1 ^ 1);
                HexBuf74[i * 4 + 9] = BufTransUpper(0x06, n1);
                HexBuf74[i * 4 + 10] = BufTransLower(0x06, n1);
            }
            for (i = 0; i <= 7; i++)
            {
                if ((LSB & (128 >> i)) != 0)
                {
                    n1 |= 2;
                }
                else
                {
                    n1 &= 0xFD;
                }
                n1 = System.Convert.ToByte(n1 ^ 1);
                HexBuf74[i * 4 + 39] = BufTransUpper(0x06, n1);
                HexBuf74[i * 4 + 40] = BufTransLower(0x06, n1);
                n1 = System.Convert.ToByte(n1 ^ 1);
                HexBuf74[i * 4 + 41] = BufTransUpper(0x06, n1);
                HexBuf74[i * 4 + 42] = BufTransLower(0x06, n1);
            }
            // Deselect: a 0 written after the last bit ends the word.
            n1 = n;
            HexBuf74[71] = BufTransUpper(0x06, n1);
            HexBuf74[72] = BufTransLower(0x06, n1);
            HexBuf74[73] = 0x7E;
            Buf74 = enc.GetString(HexBuf74);
            SerialWrite(SerialP1, timer1, Buf74, vars.DSOD[UnitNum].HardwareStatus);
        }

        /// <summary>
        /// Moves a captured block so its trigger edge sits exactly at TrigPosition. It searches a
        /// window of 20 + AdjAddrDefault samples starting AdjAddrDefault before TrigPosition, for a
        /// logic pattern edge or an analog level crossing. iMod becomes the edge index minus
        /// TrigPosition, and all three arrays shift by it. Capture mode 1 and channels above 2
        /// shift by AdjAddrDefault − 1 without a search; an edge that is not found leaves the data
        /// as they are.
        /// </summary>
        private void FineTuneTriggerPosition(System.Windows.Forms.Timer timer1, int TrigPosition, byte TrigSlope, int TrigChan, int UnitNum)
        {
            bool Found = false;
            int iMod = AdjAddrDefault;
            byte TempLAData0 = 0;
            byte TempLAData1 = 0;
            byte TempCmp = 128;
            int idx, i;
            bool TrigEdgeStart = false;
            bool TrigEdgeFound = false;

            int TempTrigPosition;

            // The window start never goes below 0, so TrigPosition 2 starts at 0.
            if (TrigPosition >= AdjAddrDefault)
            {
                TempTrigPosition = TrigPosition - AdjAddrDefault;
            }
            else
            {
                TempTrigPosition = 0;
            }

            if (vars.CaptureMode == 1)
            {
                Found = true;
                iMod = AdjAddrDefault - 1;
            }
            else if (TrigChan == 2)
            {
                // Pattern masks as in SimulateDataLATrig, built left to right here with TempCmp
                // halving from 128.
                String StgTmp = vars.DSOD[UnitNum].TrigLAWord;
                StgTmp = StgTmp.PadLeft(8, 'X');
                StgTmp = StgTmp.ToUpper();

                idx = 0;
                while (idx < 8)
                {
                    if ((StgTmp[idx] == '1') || (StgTmp[idx] == 'X'))
                    {
                        TempLAData1 += TempCmp;
                    }
                    if (StgTmp[idx] == 'X')
                    {
                        TempLAData0 += TempCmp;
                    }

                    idx++;
                    TempCmp /= 2;
                }
                i = idx;

                // Slope 0: within 10 + AdjAddrDefault samples find one that does not match, then
                // within the window the first one that does. The i−− offsets the loop's increment
                // so i ends on the matching sample; without it the shift would be one too large.
                if (TrigSlope == 0)
                {
                    i = TempTrigPosition;
                    TrigEdgeStart = false;

                    for (; (i < TempTrigPosition + 10 + AdjAddrDefault) && !TrigEdgeStart; i++)
                    {
                        if (((vars.DSOD[UnitNum].LogicData[i] & TempLAData1) != vars.DSOD[UnitNum].LogicData[i]) ||
                            ((vars.DSOD[UnitNum].LogicData[i] | TempLAData0) != TempLAData1))
                        {
                            TrigEdgeStart = true;
                        }
                    }
                    if (TrigEdgeStart)
                    {
                        TrigEdgeFound = false;
                        for (; (i < TempTrigPosition + 20 + AdjAddrDefault) && !TrigEdgeFound; i++)
                        {
                            if (((vars.DSOD[UnitNum].LogicData[i] & TempLAData1) == vars.DSOD[UnitNum].LogicData[i]) &&
                                ((vars.DSOD[UnitNum].LogicData[i] | TempLAData0) == TempLAData1))
                            {
                                TrigEdgeFound = true;
                                i--;
                            }
                        }
                    }
                }
                else if (TrigSlope == 1)
                {
                    // Slope 1 is the reverse: first a matching sample, then the first non-matching
                    // one.
                    i = TempTrigPosition;
                    TrigEdgeStart = false;

                    for (; (i < TempTrigPosition + 20 + AdjAddrDefault) && !TrigEdgeStart; i++)
                    {
                        if (((vars.DSOD[UnitNum].LogicData[i] & TempLAData1) == vars.DSOD[UnitNum].LogicData[i]) &&
                            ((vars.DSOD[UnitNum].LogicData[i] | TempLAData0) == TempLAData1))
                        {
                            TrigEdgeStart = true;
                        }
                    }
                    if (TrigEdgeStart)
                    {
                        TrigEdgeFound = false;
                        for (; (i < TempTrigPosition + 20 + AdjAddrDefault) && !TrigEdgeFound; i++)
                        {
                            if (((vars.DSOD[UnitNum].LogicData[i] & TempLAData1) != vars.DSOD[UnitNum].LogicData[i]) ||
                                ((vars.DSOD[UnitNum].LogicData[i] | TempLAData0) != TempLAData1))
                            {
                                TrigEdgeFound = true;
                                i--;
                            }
                        }
                    }
                }

                // Computed even when no edge was found, but applied only when Found is set.
                iMod = (i - TrigPosition);

                if (TrigEdgeFound)
                {
                    Found = true;
                }
            }
            else if ((TrigChan == 0) || (TrigChan == 1))
            {
                // Trigger level plus offset as a raw count, on the same scale as AnalogData.
                UInt16 DacVal = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].TrigLevel[TrigChan]
                    + vars.DSOD[UnitNum].OffsetDbl[TrigChan], (byte)TrigChan, UnitNum);

                if (TrigSlope == 0)
                {
                    // Slope 0: first a sample at or above the level, then the first one below it,
                    // which sets the shift; TrigPosition 500 with that sample at 503 gives iMod 3.
                    i = TempTrigPosition;
                    TrigEdgeStart = false;

                    for (; (i < TempTrigPosition + 20 + AdjAddrDefault) && !Found; i++)
                    {
                        if (!TrigEdgeStart)
                        {
                            if (vars.DSOD[UnitNum].AnalogData[TrigChan][i] >= DacVal)
                            {
                                TrigEdgeStart = true;
                            }
                        }
                        else
                        {
                            if (!Found)
                            {
                                if (vars.DSOD[UnitNum].AnalogData[TrigChan][i] < DacVal)
                                {
                                    Found = true;
                                    iMod = (i - TrigPosition);
                                    Found = true;
                                }
                            }
                        }
                    }
                }
                else if (TrigSlope == 1)
                {
                    // Slope 1: first a sample at or below the level, then the first one above it.
                    i = TempTrigPosition;
                    TrigEdgeStart = false;

                    for (; (i < TempTrigPosition + 20 + AdjAddrDefault) && !Found; i++)
                    {
                        if (!TrigEdgeStart)
                        {
                            if (vars.DSOD[UnitNum].AnalogData[TrigChan][i] <= DacVal)
                            {
                                TrigEdgeStart = true;
                            }
                        }
                        else
                        {
                            if (!Found)
                            {
                                if (vars.DSOD[UnitNum].AnalogData[TrigChan][i] > DacVal)
                                {
                                    Found = true;
                                    iMod = (i - TrigPosition);
                                    Found = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Found = true;
                iMod = AdjAddrDefault - 1;
            }

            if (Found)
            {
                // A positive iMod moves every array left: sample i + iMod goes to i, and the last
                // iMod entries keep their old values. A negative iMod moves samples 0–1000 right,
                // and sources before 0 are taken from sample 0.
                if (iMod > 0)
                {
                    i = 0;
                    for (; i < 1024 - iMod; i++)
                    {
                        vars.DSOD[UnitNum].AnalogData[0][i] = vars.DSOD[UnitNum].AnalogData[0][i + iMod];
                        vars.DSOD[UnitNum].AnalogData[1][i] = vars.DSOD[UnitNum].AnalogData[1][i + iMod];
                        vars.DSOD[UnitNum].LogicData[i] = vars.DSOD[UnitNum].LogicData[i + iMod];
                    }
                }
                else if (iMod < 0)
                {
                    for (i = 1000; i >= 0; i--)
                    {
                        int tmpi;
                        tmpi = i + iMod;
                        if (tmpi < 0)
                        {
                            tmpi = 0;
                        }
                        vars.DSOD[UnitNum].AnalogData[0][i] = vars.DSOD[UnitNum].AnalogData[0][tmpi];
                        vars.DSOD[UnitNum].AnalogData[1][i] = vars.DSOD[UnitNum].AnalogData[1][tmpi];
                        vars.DSOD[UnitNum].LogicData[i] = vars.DSOD[UnitNum].LogicData[tmpi];
                    }
                }
            }
        }
        /// <summary>
        /// Compares the mean raw value of samples 200–449 with that of samples 650–899 and returns
        /// 2000 divided by their difference; means of 300 and 700 give 2000 / 400 = 5. Equal means
        /// give a zero difference and positive infinity.
        /// </summary>
        public double CalVBit(byte Chan, int UnitNum)
        {
            double Value;
            double Val1, Val0, Val, Att, Diff;
            Val = 0.0;
            int j = 200;

            for (; j < 450; j++)
            {
                Val = Val + vars.DSOD[UnitNum].AnalogData[Chan][j];
            }
            Val0 = Val / 250;
            Val = 0.0;
            j = 650;

            for (; j < 900; j++)
            {
                Val = Val + vars.DSOD[UnitNum].AnalogData[Chan][j];
            }
            Val1 = Val / 250;
            Diff = Math.Abs(Val0 - Val1);
            Att = 2000.0;
            Value = Att / Diff;
            return Value;
        }
        /// <summary>
        /// One step of offset-DAC calibration per capture. The mean raw value of samples 8–991 is
        /// compared with a three-count window around the target for the current point ('C' centre,
        /// 'B', 'T'). Outside the window, the point's DAC value moves by 4 counts, or by 1 when
        /// within 2 of the window, and is stored for the next capture. Inside the window, or at the
        /// 0–4095 limits, the point is done and CalVdivBody takes the next stage.
        /// </summary>
        public void CalBody(System.Windows.Forms.Timer timer1, byte Chan, int UnitNum)
        {

            UInt16 ADCValueCheckTarget = 1024 / 2 - 2;
            UInt16 ADCValueCheckTarget2 = 1024 / 2;

            int acChk;
            bool CalChecked = false;
            int tempi;
            double th2;
            UInt16 tpVal;
            UInt16 tpValMax = 0;
            UInt16 tpValMin = 4095;
            UInt16 changeVal = 4;
            UInt16 changeVal2 = 0x01;
            double usevbit;
            // th2 and usevbit follow the range being calibrated: 1 and the Div10 step for the
            // Div10 range, 10 and the normal step otherwise.
            if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
            {
                th2 = 1;
                usevbit = vars.DSOD[UnitNum].vbitDiv10[Chan];
            }
            else
            {
                th2 = 10;
                usevbit = vars.DSOD[UnitNum].vbit[Chan];
            }
            // Targets lie ±1500 / th2 / usevbit counts from 511 (1023 / 2 in integers), with a
            // window from target − 1 to target + 1. In the normal range with usevbit 0.482, 'T'
            // gives −311.2 + 511 = 199.8, rounded to 200, window 199–201. 'B' gives 822.2, rounded
            // to 822, window 821–823. 'C' gives window 510–512.
            if (vars.DSOD[UnitNum].CalType == 'T')
            {
                ADCValueCheckTarget = Convert.ToUInt16((double)(-1500 / th2 / usevbit + (double)(1023 / 2)));
                ADCValueCheckTarget -= 1;
                ADCValueCheckTarget2 = (UInt16)(ADCValueCheckTarget + 2);

                tpVal = vars.DSOD[UnitNum].CalOffsetDacTop[Chan];
            }
            else if (vars.DSOD[UnitNum].CalType == 'B')
            {
                ADCValueCheckTarget = Convert.ToUInt16((double)(1500 / th2 / usevbit + (double)(1023 / 2)));
                ADCValueCheckTarget -= 1;
                ADCValueCheckTarget2 = (UInt16)(ADCValueCheckTarget + 2);

                tpVal = vars.DSOD[UnitNum].CalOffsetDacBottom[Chan];
            }
            else if (vars.DSOD[UnitNum].CalType == 'C')
            {
                ADCValueCheckTarget = Convert.ToUInt16((double)(0 / th2 / usevbit + (double)(1023 / 2)));
                ADCValueCheckTarget -= 1;
                ADCValueCheckTarget2 = (UInt16)(ADCValueCheckTarget + 2);

                tpVal = vars.DSOD[UnitNum].CalOffsetDacCenter[Chan];
            }
            else
            {
                tpVal = vars.DSOD[UnitNum].OffsetDacVal[Chan];
            }

            double bdata0;

            bdata0 = vars.DSOD[UnitNum].AnalogData[(int)Chan][8];
            acChk = 1;
            // Running mean: after k samples bdata0 holds their average, so 510 then 514 give 512.
            for (tempi = 9; tempi < 992; tempi++)
            {
                bdata0 = (bdata0 * acChk + vars.DSOD[UnitNum].AnalogData[(int)Chan][tempi]) / (acChk + 1.0);
                acChk++;
            }
            UInt16 testval = tpVal;
            // Mean below the window: raise the DAC by 4 while the result stays under 4091, else by
            // 1 while under 4094; within 2 counts of the window only the 1-count step is used.
            // Above the window the same happens downwards, bounded by 0.
            if (bdata0 < ADCValueCheckTarget)
            {
                if ((ADCValueCheckTarget - bdata0) > 2.0)
                {
                    if (tpVal < tpValMin - changeVal)
                    {
                        testval = (UInt16)(tpVal + changeVal);
                    }
                    else if (tpVal < tpValMin - changeVal2)
                    {
                        testval = (UInt16)(tpVal + changeVal2);
                    }
                    else
                    {
                        CalChecked = true;
                    }
                }
                else
                {
                    if (tpVal < tpValMin - changeVal2)
                    {
                        testval = (UInt16)(tpVal + changeVal2);
                    }
                    else
                    {
                        CalChecked = true;

                    }
                }
            }
            else if (bdata0 > ADCValueCheckTarget2)
            {
                if ((bdata0 - ADCValueCheckTarget2) > 2.0)
                {
                    if (tpVal > tpValMax + changeVal)
                    {
                        testval = (UInt16)(tpVal - changeVal);
                    }
                    else if (tpVal > tpValMax + changeVal2)
                    {
                        testval = (UInt16)(tpVal - changeVal2);
                    }
                    else
                    {
                        CalChecked = true;
                    }


                }
                else
                {
                    if (tpVal > tpValMax + changeVal2)
                    {
                        testval = (UInt16)(tpVal - changeVal2);
                    }
                    else
                    {
                        CalChecked = true;

                    }

                }
            }
            else
            {
                CalChecked = true;
            }
            // The new value becomes both the live OffsetDacVal and the stored point; for 'C' it
            // also becomes the centre value of the range being calibrated.
            // HardwareNeedsConfiguringMSO makes the next DSOGoLoop send it.
            if (!CalChecked)
            {
                if (vars.DSOD[UnitNum].CalType == 'B')
                {
                    vars.DSOD[UnitNum].OffsetDacVal[(int)Chan] = vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan] = testval;
                    vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = true;
                }
                else if (vars.DSOD[UnitNum].CalType == 'C')
                {
                    vars.DSOD[UnitNum].OffsetDacVal[(int)Chan] = vars.DSOD[UnitNum].CalOffsetDacCenter[(int)Chan] = testval;
                    if (vars.DSOD[UnitNum].CalibrateDSOOffset)
                    {
                        vars.DSOD[UnitNum].OffsetCenterVal[(int)Chan] = testval;
                    }
                    else if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
                    {
                        vars.DSOD[UnitNum].OffsetCenterValDiv10[(int)Chan] = testval;
                    }
                    vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = true;
                }
                else if (vars.DSOD[UnitNum].CalType == 'T')
                {
                    vars.DSOD[UnitNum].OffsetDacVal[(int)Chan] = vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan] = testval;
                    vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = true;
                }
            }

            frm1.RefreshScreen();
            // A finished point moves to the next stage; CalVdivBody then sets up the next point or
            // computes the results.
            if (CalChecked)
            {
                vars.DSOD[UnitNum].CalStage++;
                CalVdivBody(timer1, 2000, 10, vars.DSOD[UnitNum].ActiveCh, UnitNum);
            }

            // If the run was stopped during calibration, Go is pressed again and a capture is
            // forced.
            if (vars.GoStat == 0)
            {
                if (vars.DSOD[UnitNum].CalibrateDSOOffset || vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
                {

                    frm1.GoCap.PerformClick();
                    vars.ForceCaptureCalled = 1;
                    ForceCaptureForAutoMode(vars.serialPort1[UnitNum], timer1, vars.DSOD[UnitNum].HardwareStatus, vars.DSOD[UnitNum].DSOCtlBase, UnitNum);
                }

            }
        }
        public string CalBody200(System.Windows.Forms.Timer timer1, int UnitNum)
        {
            return "done";
        }
        /// <summary>
        /// Steps through the calibration stages. Stages 1–3 set up the centre, bottom and top
        /// points at vDiv 50 in the normal range. Stage 4 derives OffsetVBit and the centre,
        /// reports them, and sets up the centre at vDiv 500 in the Div10 range. Stages 5 and 6 set
        /// bottom and top there, and past stage 6 the Div10 step is derived, CalStatus recorded and
        /// the results shown. With MeasureOnly 1, no point is set up and the stored points are used
        /// as they are.
        /// </summary>
        public string CalVdivBody(System.Windows.Forms.Timer timer1, Int16 r1, int Rate, byte Chan, int UnitNum)
        {
            string th = "";
            byte AbortTests = 0;


            if (vars.DSOD[UnitNum].CalStage == 1)
            {
                vars.DSOD[UnitNum].vDiv[Chan] = (50.0);
                vars.DSOD[UnitNum].CalibrateDSOOffset = true;
                vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = false;
                if (vars.DSOD[UnitNum].MeasureOnly == 0)
                {
                    CalBodySetup('C', ref AbortTests, UnitNum);
                }
            }
            if (vars.DSOD[UnitNum].CalStage == 2)
            {
                vars.DSOD[UnitNum].CalibrateDSOOffset = true;
                vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = false;
                if (vars.DSOD[UnitNum].MeasureOnly == 0)
                {
                    CalBodySetup('B', ref AbortTests, UnitNum);
                }
            }
            if (vars.DSOD[UnitNum].CalStage == 3)
            {
                vars.DSOD[UnitNum].CalibrateDSOOffset = true;
                vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = false;

                {
                    if (vars.DSOD[UnitNum].MeasureOnly == 0)
                    {
                        CalBodySetup('T', ref AbortTests, UnitNum);
                    }
                }
            }

            // usemult is fixed here from the flags before stage 4 changes them, so stage 4 divides
            // by 10.
            double usemult;
            if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
            {
                usemult = 1;
            }
            else
            {
                usemult = 10;
            }
            if (vars.DSOD[UnitNum].CalStage == 4)
            {
                vars.DSOD[UnitNum].OffsetCenterVal[(int)Chan] = vars.DSOD[UnitNum].CalOffsetDacCenter[(int)Chan];
                if (vars.DSOD[UnitNum].CalibrateDSOOffset)
                {
                    // The three points span 3000 / usemult over the DAC range from top to bottom:
                    // step = 3000 / 10 / (bottom − top). Bottom 3100 and top 1100 give 0.15, kept
                    // to four decimals.
                    vars.DSOD[UnitNum].OffsetVBit[(int)Chan] = ((1000.0 * 3.0) / (usemult) / (double)((vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan])));
                    vars.DSOD[UnitNum].OffsetVBit[(int)Chan] = (double)(Math.Round(vars.DSOD[UnitNum].OffsetVBit[(int)Chan], 4));
                }
                th = "OVB=" + vars.DSOD[UnitNum].OffsetVBit[(int)Chan].ToString() + " OC=" + vars.DSOD[UnitNum].OffsetCenterVal[(int)Chan].ToString() + " C=" + vars.DSOD[UnitNum].CalOffsetDacCenter[(int)Chan].ToString() + " T=" + vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan].ToString() + " B=" + vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan].ToString() + " R=" + (vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan]).ToString();
                if (Chan == 0)
                {
                    frm1.tbCalOffset_CH1.Text = th;
                }
                else
                {
                    frm1.tbCalOffset_CH2.Text = th;
                }
                // Switches to the Div10 range at vDiv 500 for stages 5 and 6.
                vars.DSOD[UnitNum].vDiv[Chan] = (500.0);
                vars.DSOD[UnitNum].CalibrateDSOOffset = false;
                vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = true;

                if (vars.DSOD[UnitNum].MeasureOnly == 0)
                {
                    CalBodySetup('C', ref AbortTests, UnitNum);
                }
            }
            {
                if (vars.DSOD[UnitNum].CalStage == 5)
                {
                    vars.DSOD[UnitNum].CalibrateDSOOffset = false;
                    vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = true;
                    if (vars.DSOD[UnitNum].MeasureOnly == 0)
                    {
                        CalBodySetup('B', ref AbortTests, UnitNum);
                    }
                }
            }
            {
                if (vars.DSOD[UnitNum].CalStage == 6)
                {
                    vars.DSOD[UnitNum].CalibrateDSOOffset = false;
                    vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = true;
                    if (vars.DSOD[UnitNum].MeasureOnly == 0)
                    {
                        CalBodySetup('T', ref AbortTests, UnitNum);
                    }
                }
            }
            {

                if (vars.DSOD[UnitNum].CalStage > 6)
                {

                    if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
                    {
                        // Same formula with usemult 1 for the Div10 range, so a 2000-count span
                        // gives 1.5.
                        vars.DSOD[UnitNum].OffsetVBitDiv10[(int)Chan] = ((1000.0 * 3.0) / (usemult) / (double)((vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan])));
                        vars.DSOD[UnitNum].OffsetVBitDiv10[(int)Chan] = (double)(Math.Round(vars.DSOD[UnitNum].OffsetVBitDiv10[(int)Chan], 4));
                    }
                    else if (vars.DSOD[UnitNum].CalibrateDSOOffset)
                    {
                        vars.DSOD[UnitNum].OffsetVBit[(int)Chan] = ((1000.0 * 3.0) / (usemult) / (double)((vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan])));
                        vars.DSOD[UnitNum].OffsetVBit[(int)Chan] = (double)(Math.Round(vars.DSOD[UnitNum].OffsetVBit[(int)Chan], 4));
                    }
                    
                    int tempEpromIndex;
                    // CalStatus slot 0 is for attenuation 1 and slot 1 for any other; MeasureOnly
                    // records 0 instead of 1.
                    tempEpromIndex = Convert.ToInt32(vars.DSOD[UnitNum].ProbeAttn[0]);
                    if (vars.DSOD[UnitNum].ProbeAttn[0] == 1.0)
                    {
                        tempEpromIndex = 0;
                    
                    }
                    else
                    {
                        tempEpromIndex = 1;
                    }
                    if (vars.DSOD[UnitNum].MeasureOnly == 1)
                    {
                        vars.DSOD[UnitNum].CalStatus[tempEpromIndex] = 0;
                    }
                    else
                    {
                        vars.DSOD[UnitNum].CalStatus[tempEpromIndex] = 1;
                    }



                    // Raw points and span go to the calibration text box. R is top minus bottom,
                    // so it is negative when the bottom value is larger.
                    frm1.tbCalData.Text = "C=" + vars.DSOD[UnitNum].CalOffsetDacCenter[(int)Chan].ToString() + " T=" + vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan].ToString() + " B=" + vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan].ToString() + " R=" + (vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan]).ToString();

                    if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
                    {
                        th = "OVB=" + vars.DSOD[UnitNum].OffsetVBitDiv10[(int)Chan].ToString() + " OC=" + vars.DSOD[UnitNum].OffsetCenterValDiv10[(int)Chan].ToString() + " C=" + vars.DSOD[UnitNum].CalOffsetDacCenter[(int)Chan].ToString() + " T=" + vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan].ToString() + " B=" + vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan].ToString() + " R=" + (vars.DSOD[UnitNum].CalOffsetDacTop[(int)Chan] - vars.DSOD[UnitNum].CalOffsetDacBottom[(int)Chan]).ToString();

                        if (Chan == 0)
                        {
                            frm1.tbCalOffset10_CH1.Text = th;
                        }
                        else
                        {
                            frm1.tbCalOffset10_CH2.Text = th;
                        }

                    }






                    // If the normal-range flag is still on, the sequence restarts at stage 1 in
                    // the Div10 range. After a Div10 pass the flag is cleared, which ends
                    // calibration, and Go is clicked if a run is active.
                    if (vars.DSOD[UnitNum].CalibrateDSOOffset)
                    {
                        {
                            vars.DSOD[UnitNum].CalStage = 1;
                            vars.DSOD[UnitNum].CalibrateDSOOffset = false;
                            vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = true;
                        }
                    }
                    else if (vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10)
                    {
                        vars.DSOD[UnitNum].CalibrateDSOOffsetDiv10 = false;

                        if (vars.GoStat == 1)
                        {
                            {

                                frm1.GoCap.PerformClick();
                            }
                        }

                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Prepares capture settings for one calibration point: trigger on channel 0, slope 0,
        /// sample interval 10, 100 points per division, trigger position 500 and level 0. 'T' and
        /// 'B' also zero channel 0's offset. 'T' and 'C' request reconfiguration, while 'B' leaves
        /// HardwareNeedsConfiguringMSO as it is.
        /// </summary>
        private void CalBodySetup(char CalType, ref byte AbortTests, int UnitNum)
        {
            vars.DSOD[UnitNum].CalType = CalType;

            if (CalType == 'T')
            {
                vars.DSOD[UnitNum].TrigChan = 0;
                vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] = 0;
                vars.sampleInterval = 10;
                vars.NumDataPointsPerDivision = 100;
                vars.TrigPosition = 500;

                vars.DSOD[UnitNum].OffsetDbl[0] = 0.0;
                vars.DSOD[UnitNum].TrigLevel[0] = 0;
                vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = true;
                return;
            }
            else if (CalType == 'B')
            {
                vars.DSOD[UnitNum].TrigChan = 0;
                vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] = 0;
                vars.sampleInterval = 10;
                vars.NumDataPointsPerDivision = 100;
                vars.TrigPosition = 500;

                vars.DSOD[UnitNum].OffsetDbl[0] = 0.0;
                vars.DSOD[UnitNum].TrigLevel[vars.DSOD[UnitNum].TrigChan] = 0;
                return;
            }
            else if (CalType == 'C')
            {
                vars.DSOD[UnitNum].TrigChan = 0;
                vars.DSOD[UnitNum].TrigSlope[vars.DSOD[UnitNum].TrigChan] = 0;
                vars.sampleInterval = 10;
                vars.NumDataPointsPerDivision = 100;
                vars.TrigPosition = 500;

                vars.DSOD[UnitNum].TrigLevel[vars.DSOD[UnitNum].TrigChan] = 0;
                vars.DSOD[UnitNum].HardwareNeedsConfiguringMSO = true;
            }


        }
        /// <summary>
        /// True for trigger channels 0 and 1, the two analog inputs. Channel 2 is the logic word,
        /// and 3 and 4 are the trigger sources SimulateData does not simulate.
        /// </summary>
        private bool AnalogTrigChan(int UnitNum)
        {
            if ((vars.DSOD[UnitNum].TrigChan == 0) || (vars.DSOD[UnitNum].TrigChan == 1))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Standard form disposal: releases the components container when disposing, then the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container and sets the form's scaling and title; the form adds no
        /// controls of its own.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "mso19multi";
        }
    }
}
