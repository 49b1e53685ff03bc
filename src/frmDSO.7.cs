using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MSO1800
{
    public partial class frmDSO : Form
    {
        /// <summary>
        /// The default settings file: FileSettingsLoad + ".msd" beside the executable.
        /// </summary>
        private string SettingsFilePath()
        {
            return new FileInfo(FilePath).DirectoryName + "\\" + HW.vars.FileSettingsLoad + ".msd";
        }

        /// <summary>
        /// Reads a .msd file into Name/Value pairs; an absent file gives none.
        /// </summary>
        private Dictionary<string, string> FileReadValues(string path)
        {
            Dictionary<string, string> vals = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        vals[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
            return vals;
        }

        private double FileValue(Dictionary<string, string> vals, string name, double def)
        {
            double v;
            if (vals.ContainsKey(name) && double.TryParse(vals[name], NumberStyles.Float, cultureUSFmt, out v))
            {
                return v;
            }
            return def;
        }

        /// <summary>
        /// Cursor positions and channel display flags of the default settings file, read before
        /// Load fills the cursor scrollbars.
        /// </summary>
        private void FileLoadBasicSettings()
        {
            Dictionary<string, string> vals = FileReadValues(SettingsFilePath());
            DSODataType d = HW.vars.DSOD[ActiveMSO];
            Disp.CurAPos = (int)FileValue(vals, "CurAPos", Disp.CurAPos);
            Disp.CurBPos = (int)FileValue(vals, "CurBPos", Disp.CurBPos);
            Disp.CurAVoltsPosDbl = FileValue(vals, "CurAVolts", Disp.CurAVoltsPosDbl);
            Disp.CurBVoltsPosDbl = FileValue(vals, "CurBVolts", Disp.CurBVoltsPosDbl);
            d.Display[0] = FileValue(vals, "Display0", d.Display[0] ? 1 : 0) != 0;
            d.Display[1] = FileValue(vals, "Display1", d.Display[1] ? 1 : 0) != 0;
        }

        /// <summary>
        /// Loads a .msd file into the active unit, moves the knobs and menus to match and shows
        /// the capture it holds. A missing file is skipped.
        /// </summary>
        private void FileOpenBody(string path)
        {
            Dictionary<string, string> vals = FileReadValues(path);
            DSODataType d = HW.vars.DSOD[ActiveMSO];
            int ch, i;
            if (vals.Count == 0)
            {
                return;
            }
            knobRate.Value = (int)FileValue(vals, "Rate", knobRate.Value);
            HW.vars.TrigPosition = (int)FileValue(vals, "TrigPosition", HW.vars.TrigPosition);
            for (ch = 0; ch < 2; ch++)
            {
                tabVertical.SelectTab(ch);
                SetProbe(FileValue(vals, "Probe" + ch, d.ProbeAttn[ch]));
                d.vDiv[ch] = FindNearestVDiv(FileValue(vals, "VDiv" + ch, d.vDiv[ch]), (byte)ch);
                SetupKnobOffset((byte)ch);
                d.OffsetDbl[ch] = FindNearestOffset(FileValue(vals, "Offset" + ch, d.OffsetDbl[ch]), (byte)ch);
                SetCoupling((byte)ch, (byte)FileValue(vals, "Coupling" + ch, d.ACDCMode[ch]));
                d.Display[ch] = FileValue(vals, "Display" + ch, d.Display[ch] ? 1 : 0) != 0;
            }
            tabVertical.SelectTab(0);
            (d.Display[0] ? CH1DispOn : CH1DispOff).PerformClick();
            (d.Display[1] ? CH2DispOn : CH2DispOff).PerformClick();
            if (vals.ContainsKey("TrigWord"))
            {
                tbTrigWord.Text = vals["TrigWord"];
                tbTrigWord_Leave(this, EventArgs.Empty);
            }
            tbTrigWidth.Text = FileValue(vals, "TrigWidth", d.TrigWidth).ToString();
            SetTrigMode((int)FileValue(vals, "TrigMode", d.TrigModeDSO));
            SetTrigChan((int)FileValue(vals, "TrigChan", d.TrigChan));
            SetTrigSlope((byte)FileValue(vals, "TrigSlope", d.TrigSlope[d.TrigChan]));
            SetKnobTriggerLevelPosition(FileValue(vals, "TrigLevel", d.TrigLevel[d.TrigChan]));
            SetCaptureMode((int)FileValue(vals, "CaptureMode", HW.vars.CaptureMode));
            Disp.CurAPos = sbTimeCurA.Value = (int)FileValue(vals, "CurAPos", Disp.CurAPos);
            Disp.CurBPos = sbTimeCurB.Value = (int)FileValue(vals, "CurBPos", Disp.CurBPos);
            Disp.CurAVoltsPosDbl = FileValue(vals, "CurAVolts", Disp.CurAVoltsPosDbl);
            Disp.CurBVoltsPosDbl = FileValue(vals, "CurBVolts", Disp.CurBVoltsPosDbl);

            if (vals.ContainsKey("AnalogData0") && vals.ContainsKey("AnalogData1") && vals.ContainsKey("LogicData"))
            {
                string[][] data = { vals["AnalogData0"].Split(','), vals["AnalogData1"].Split(','), vals["LogicData"].Split(',') };
                for (i = 0; i < 1024 && i < data[0].Length && i < data[1].Length && i < data[2].Length; i++)
                {
                    d.AnalogData[0][i] = UInt16.Parse(data[0][i]);
                    d.AnalogData[1][i] = UInt16.Parse(data[1][i]);
                    d.LogicData[i] = byte.Parse(data[2][i]);
                }
                HW.VoltageConvert(timer1, ActiveMSO);
                d.DataValid = true;
            }
            RefreshScreen();
        }

        /// <summary>
        /// Writes the active unit's settings and capture as Name=Value lines, FileVersion first.
        /// </summary>
        private void FileSaveBody(string path)
        {
            DSODataType d = HW.vars.DSOD[ActiveMSO];
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("FileVersion=" + FileVersion);
            sb.AppendLine("Rate=" + knobRate.Value);
            for (int ch = 0; ch < 2; ch++)
            {
                sb.AppendLine("VDiv" + ch + "=" + d.vDiv[ch].ToString(cultureUSFmt));
                sb.AppendLine("Offset" + ch + "=" + d.OffsetDbl[ch].ToString(cultureUSFmt));
                sb.AppendLine("Probe" + ch + "=" + d.ProbeAttn[ch].ToString(cultureUSFmt));
                sb.AppendLine("Coupling" + ch + "=" + d.ACDCMode[ch]);
                sb.AppendLine("Display" + ch + "=" + (d.Display[ch] ? 1 : 0));
            }
            sb.AppendLine("TrigChan=" + d.TrigChan);
            sb.AppendLine("TrigSlope=" + d.TrigSlope[d.TrigChan]);
            sb.AppendLine("TrigLevel=" + d.TrigLevel[d.TrigChan].ToString(cultureUSFmt));
            sb.AppendLine("TrigMode=" + d.TrigModeDSO);
            sb.AppendLine("TrigWidth=" + d.TrigWidth);
            sb.AppendLine("TrigWord=" + d.TrigLAWord);
            sb.AppendLine("TrigPosition=" + HW.vars.TrigPosition);
            sb.AppendLine("CaptureMode=" + HW.vars.CaptureMode);
            sb.AppendLine("CurAPos=" + Disp.CurAPos);
            sb.AppendLine("CurBPos=" + Disp.CurBPos);
            sb.AppendLine("CurAVolts=" + Disp.CurAVoltsPosDbl.ToString(cultureUSFmt));
            sb.AppendLine("CurBVolts=" + Disp.CurBVoltsPosDbl.ToString(cultureUSFmt));
            if (d.DataValid)
            {
                sb.AppendLine("AnalogData0=" + string.Join(",", Array.ConvertAll(d.AnalogData[0], v => v.ToString()), 0, 1024));
                sb.AppendLine("AnalogData1=" + string.Join(",", Array.ConvertAll(d.AnalogData[1], v => v.ToString()), 0, 1024));
                sb.AppendLine("LogicData=" + string.Join(",", d.LogicData));
            }
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>
        /// Last serial number handed out, from an ini file line such as "LastSN=123"; an absent
        /// file leaves the serial number as it is.
        /// </summary>
        public void FileLoadLastSNFile(string path)
        {
            int sn;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    if (int.TryParse(line.Substring(line.IndexOf('=') + 1).Trim(), out sn))
                    {
                        HW.vars.DSOD[ActiveMSO].SerialNumber = sn;
                        return;
                    }
                }
            }
        }

        private void frmDSO_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            if (Disp.SaveFileBeforeExit)
            {
                FileSaveBody(Disp.SaveFileUser);
            }
            if (Disp.AutoSaveSettingsData)
            {
                FileSaveBody(SettingsFilePath());
            }
            // A lost unit takes no LED write: its failure would close the form again.
            for (int i = 0; i < HW.vars.TotalMSO && !mso19multi.USBError; i++)
            {
                HW.LEDOff(HW.vars.serialPort1[i], timer1, i);
            }
        }

        private void frmDSO_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void frmDSO_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (files != null && files.Length > 0 && files[0].ToUpper().EndsWith(".MSD"))
            {
                FileOpenBody(files[0]);
            }
        }
    }
}
