using System;

namespace MSO1800
{
    public partial class mso19multi
    {
        /// <summary>
        /// Builds (does not send) the trigger frame in the framing of ClkRate_Out, on registers no
        /// other frame uses: 3 = trigger channel (bits 0-2, 2 = logic pattern), slope (bit 3),
        /// SlowMode (0x20) and mode (bits 6-7: 0 edge, 1 pulse wider, 2 pulse narrower than the
        /// width); 4 and 5 = level as a raw count, bits 0-7 and 8-9; 11 and 12 = the logic word's
        /// '1' and 'X' bits, character 0 being bit 7; 13 and 15 = pulse width in samples, LSB
        /// and MSB.
        /// </summary>
        public void ConfigureTriggerHardware(System.Windows.Forms.Timer timer1, ref string Buf, int UnitNum)
        {
            int chan = vars.DSOD[UnitNum].TrigChan;
            byte levelChan = 0;
            if (AnalogTrigChan(UnitNum))
            {
                levelChan = (byte)chan;
            }
            UInt16 level = CalcRawValueFromVoltage(timer1, vars.DSOD[UnitNum].TrigLevel[chan] + vars.DSOD[UnitNum].OffsetDbl[levelChan], levelChan, UnitNum);
            byte ctl = (byte)((chan & 0x07) | ((vars.DSOD[UnitNum].TrigSlope[chan] & 0x01) << 3) | (vars.DSOD[UnitNum].SlowMode & 0x20) | ((vars.DSOD[UnitNum].TrigModeDSO & 0x03) << 6));

            byte wd01 = 0;
            byte wdX = 0;
            string word = vars.DSOD[UnitNum].TrigLAWord.PadLeft(8, 'X');
            for (int i = 0; i < 8; i++)
            {
                TrigWordCharToByte(word[i], (byte)(7 - i), ref wd01, ref wdX);
            }
            int width = vars.DSOD[UnitNum].TrigWidth / vars.sampleInterval;
            if (width > 0xFFFF)
            {
                width = 0xFFFF;
            }

            byte[] regs = { 3, 4, 5, 11, 12, 13, 15 };
            byte[] vals = { ctl, (byte)(level & 0xFF), (byte)((level >> 8) & 0x03), wd01, wdX, (byte)(width & 0xFF), (byte)(width >> 8) };
            HexBuf46[0] = 0x40;
            HexBuf46[1] = 0x4C;
            HexBuf46[2] = 0x44;
            HexBuf46[3] = 0x53;
            HexBuf46[4] = 0x7e;
            for (int i = 0; i < regs.Length; i++)
            {
                HexBuf46[5 + i * 2] = BufTransUpper(regs[i], vals[i]);
                HexBuf46[6 + i * 2] = BufTransLower(regs[i], vals[i]);
            }
            HexBuf46[5 + regs.Length * 2] = 0x7e;
            Buf = enc.GetString(HexBuf46, 0, 6 + regs.Length * 2);
        }
    }
}
