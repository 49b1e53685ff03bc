/*
 * State shared by every part of the program that talks to the scopes: one serial port and one
 * DSODataType record per unit slot, plus capture settings common to all units. The constructor
 * fixes the capacity at eight slots, builds every per-unit object and sizes the shared buffers, so
 * nothing here is null after construction. The RIS record gets its mark array here as well, so one
 * built elsewhere has mk00 null. The trigger frame builder reads TrigChan, TrigLevel, TrigSlope,
 * TrigWidth and TrigLAWord from a record and sampleInterval from here.
 */
using System;
using System.IO.Ports;

namespace MSO1800
{
    /// <summary>
    /// Shared hardware state: the serial ports, one record per unit and the capture settings
    /// that all units follow.
    /// </summary>
    public class hwvarType
    {
        public readonly int HARDWARE_FOUND = 1;
        public readonly int HARDWARE_DEMO_MODE = 2;

        /// <summary>
        /// Indexed by unit number, the same index as DSOD and CaptureDone.
        /// </summary>
        public SerialPort[] serialPort1;
        public DSODataType[] DSOD;
        public RISType RIS;

        public bool ShowDebugMessages;
        public bool ShowDetectionMessages;
        public int TotalMSO;
        public int NumSampleRates;
        public string FileSettingsLoad;
        public int GoStat;
        public int TrigPosition;
        /// <summary>
        /// The trigger frame divides TrigWidth by this, so it must be nonzero first. For example, a
        /// TrigWidth of 5000 at 50 ns gives 100 samples, which is 100 in the width LSB and 0 in the
        /// MSB; results above 0xFFFF are clamped.
        /// </summary>
        public int sampleInterval;          //ns
        public int RisFactor;               //1 = off
        public byte TriggerStatVal;
        public int[] CaptureDone;
        public int ForceCaptureCalled;
        public int NotTriggeredCnt;
        public int CaptureMode;             //1 = auto
        public int NumDataPointsPerDivision;
        /// <summary>
        /// 1024 entries, the same length as one capture record.
        /// </summary>
        public double[] TempVoltageData;

        public hwvarType()
        {
            // Fills all eight slots regardless of how many units are later found.
            serialPort1 = new SerialPort[8];
            DSOD = new DSODataType[8];
            for (int i = 0; i < 8; i++)
            {
                serialPort1[i] = new SerialPort();
                DSOD[i] = new DSODataType();
            }
            CaptureDone = new int[8];
            TempVoltageData = new double[1024];
            // RisFactor reaches 10 at the fastest rate; Repatch reads one mark past it.
            RIS = new RISType();
            RIS.mk00 = new int[10 + 1];
        }

        /// <summary>
        /// Zeroes every element of the given array in place and keeps its length; a null array
        /// makes Array.Clear throw.
        /// </summary>
        public void FFTResetBuffer(double[] Buf)
        {
            Array.Clear(Buf, 0, Buf.Length);
        }
    }

    /// <summary>
    /// Repetitive-sampling state: crossings still wanted, scan position, spike limit and one
    /// mark per phase.
    /// </summary>
    public class RISType
    {
        public int trigtimes;
        public int Reppos;
        public double noise;
        /// <summary>
        /// Only the array built by the hwvarType constructor has a size, 11 marks.
        /// </summary>
        public int[] mk00;
    }

    /// <summary>
    /// One unit: its settings, calibration values and the last capture.
    /// </summary>
    public class DSODataType
    {
        public int HardwareStatus;
        public string HWDetectStatus;
        public string CommPortStg;
        public int USBPID;
        public byte Model;
        public int SerialNumber;
        public string SerialNumberStg;
        public string FullSerialNumberString;
        public int NumDSOCh;
        public int NumLACh;
        public int NumPGCh;
        public byte DSOCtlBase;
        public int SlowMode;
        public int ReadRawWait;
        public bool ReadSerialBufferBusy;
        public bool ReadSerialTrigStatBusy;
        public bool HardwareNeedsConfiguringMSO;
        public bool HardwareNeedsConfiguringPG;
        public bool HardwareNeedsConfiguringDAC;
        public bool DataValid;
        public int TriggerCnt;

        public byte ActiveCh;
        /// <summary>
        /// The two-slot arrays are indexed by analog channel 0 or 1, the range SetDefaults loops
        /// over.
        /// </summary>
        public bool[] Display = new bool[2];
        public double[] ProbeAttn = new double[2];
        public byte[] ACDCMode = new byte[2];
        public double[] vDiv = new double[2];
        public double[] OffsetDbl = new double[2];
        public UInt16[] OffsetDacVal = new UInt16[2];
        /// <summary>
        /// Nine vertical-scale steps per channel; the offset and trigger-level lists hold 33 steps
        /// each.
        /// </summary>
        public double[][] VDivList = { new double[9], new double[9] };
        public double[][] OffsetList = { new double[33], new double[33] };
        public double[] TrigLevelList = new double[33];
        public byte LAThreshold;

        public int TrigChan;
        /// <summary>
        /// Five slots indexed by TrigChan rather than by analog channel, because the trigger
        /// channel can also be a logic-pattern value. Only an analog trigger channel selects its
        /// own offset when the level is converted to a raw count.
        /// </summary>
        public double[] TrigLevel = new double[5];
        public byte[] TrigSlope = new byte[5];
        public int TrigModeDSO;
        /// <summary>
        /// Nanoseconds, since the trigger frame divides it by sampleInterval to get samples.
        /// </summary>
        public int TrigWidth;
        /// <summary>
        /// Left-padded with 'X' to eight characters before use; character 0 maps to the highest
        /// bit.
        /// </summary>
        public string TrigLAWord;

        // RIS interleaving writes a little past the 1024-sample record.
        public UInt16[][] AnalogData = { new UInt16[1024 + 64], new UInt16[1024 + 64] };
        /// <summary>
        /// One byte per sample, so one bit per logic channel, over the 1024-sample record.
        /// </summary>
        public byte[] LogicData = new byte[1024];
        /// <summary>
        /// Exactly 1024 entries, without the 64 spare samples the raw buffers carry.
        /// </summary>
        public double[][] AnalogVoltageData = { new double[1024], new double[1024] };
        /// <summary>
        /// Same 1088 length as AnalogData so RIS data can be handled alongside it.
        /// </summary>
        public UInt16[] RisCalData = new UInt16[1024 + 64];
        public UInt16[] RisData2 = new UInt16[1024 + 64];
        public bool[] Average = new bool[2];
        public int[] AverageResetAfterNum = new int[2];

        public bool[] FFTAvgStat = new bool[2];
        public int[] FFTAVGCaptureCount = new int[2];
        public int[] FFTAvgResetCount = new int[2];
        /// <summary>
        /// 1026 entries, the length of the spectrum arrays the FFT fills, where bin k sits at index
        /// k+1.
        /// </summary>
        public double[][] FFTAvgRe = { new double[1026], new double[1026] };

        public double[] vbit = new double[2];
        public double[] vbitDiv10 = new double[2];
        public double[] vbit200 = new double[2];
        public double[] vbit200Div10 = new double[2];
        public double[] OffsetVBit = new double[2];
        public double[] OffsetVBitDiv10 = new double[2];
        public double[] OffsetVBit200 = new double[2];
        public double[] OffsetVBit200Div10 = new double[2];
        public ushort[] OffsetCenterVal = new ushort[2];
        public ushort[] OffsetCenterValDiv10 = new ushort[2];
        public ushort[] OffsetCenterVal200 = new ushort[2];
        public ushort[] OffsetCenterVal200Div10 = new ushort[2];

        public bool CalibrateDSOOffset;
        public bool CalibrateDSOOffsetDiv10;
        public int CalStage;
        public char CalType;
        public int MeasureOnly;
        public int[] CalStatus = new int[2];
        public UInt16[] CalOffsetDacTop = new UInt16[2];
        public UInt16[] CalOffsetDacCenter = new UInt16[2];
        public UInt16[] CalOffsetDacBottom = new UInt16[2];
    }
}
