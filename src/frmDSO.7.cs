/*
 * Reads and writes the .msd settings format: Name=Value lines, numbers written and parsed with
 * cultureUSFmt, and each sample array as 1024 comma-separated values on one line. Loading goes
 * through the same setters the knobs and menus use, in an order where each list is rebuilt before
 * a value is snapped onto it, and a missing name keeps its current value. On closing, the form
 * stops the timer, saves the user file and the default settings file when those flags are set, and
 * turns the unit LEDs off. A dropped .msd file is opened, and FileLoadLastSNFile sets the active
 * unit's serial number from an ini file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
            // The folder of FilePath, then FileSettingsLoad plus ".msd", joined with a backslash.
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
                    // The line is split at its first '=', so a value may contain '=' itself. Lines
                    // with no '=' or starting with one are skipped, and a repeated name keeps its
                    // last value.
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
            // A missing or unparsable value falls back to def, so a partial file keeps the current
            // settings for whatever it lacks.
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
            Disp.CurAPos = (int)FileValue(vals, "CurAPos", Disp.CurAPos);
            Disp.CurBPos = (int)FileValue(vals, "CurBPos", Disp.CurBPos);
            Disp.CurAVoltsPosDbl = FileValue(vals, "CurAVolts", Disp.CurAVoltsPosDbl);
            Disp.CurBVoltsPosDbl = FileValue(vals, "CurBVolts", Disp.CurBVoltsPosDbl);
            // Flags are stored as 0 or 1, and any nonzero value reads as shown.
            HW.vars.DSOD[ActiveMSO].Display[0] = FileValue(vals, "Display0", System.Convert.ToDouble(HW.vars.DSOD[ActiveMSO].Display[0])) != 0;
            HW.vars.DSOD[ActiveMSO].Display[1] = FileValue(vals, "Display1", System.Convert.ToDouble(HW.vars.DSOD[ActiveMSO].Display[1])) != 0;
        }

        /// <summary>
        /// Loads a .msd file into the active unit, moves the knobs and menus to match and shows
        /// the capture it holds. A missing file is skipped.
        /// </summary>
        private void FileOpenBody(string path)
        {
            Dictionary<string, string> vals = FileReadValues(path);
            int ch, i;
            // An empty or absent file changes nothing, not even the screen.
            if (vals.Count == 0)
            {
                return;
            }
            // Rate is a knob index, not a rate, so it selects from the current RateList.
            knobRate.Value = (int)FileValue(vals, "Rate", knobRate.Value);
            HW.vars.TrigPosition = (int)FileValue(vals, "TrigPosition", HW.vars.TrigPosition);
            for (ch = 0; ch < 2; ch++)
            {
                // SetProbe works on ActiveCh, not on ch, so the tab for ch is selected before it.
                tabVertical.SelectTab(ch);
                SetProbe(FileValue(vals, "Probe" + ch, HW.vars.DSOD[ActiveMSO].ProbeAttn[ch]));
                // The probe factor shapes the V/div list before the saved V/div is snapped onto
                // it; the offset list and then the offset follow in the same order.
                HW.vars.DSOD[ActiveMSO].vDiv[ch] = FindNearestVDiv(FileValue(vals, "VDiv" + ch, HW.vars.DSOD[ActiveMSO].vDiv[ch]), (byte)ch);
                SetupKnobOffset((byte)ch);
                HW.vars.DSOD[ActiveMSO].OffsetDbl[ch] = FindNearestOffset(FileValue(vals, "Offset" + ch, HW.vars.DSOD[ActiveMSO].OffsetDbl[ch]), (byte)ch);
                SetCoupling((byte)ch, (byte)FileValue(vals, "Coupling" + ch, HW.vars.DSOD[ActiveMSO].ACDCMode[ch]));
                HW.vars.DSOD[ActiveMSO].Display[ch] = FileValue(vals, "Display" + ch, System.Convert.ToDouble(HW.vars.DSOD[ActiveMSO].Display[ch])) != 0;
            }
            // Channel 1's tab is selected again, then the display buttons are clicked so their
            // handlers and check marks match the loaded flags.
            tabVertical.SelectTab(0);
            if (HW.vars.DSOD[ActiveMSO].Display[0])
            {
                CH1DispOn.PerformClick();
            }
            else
            {
                CH1DispOff.PerformClick();
            }
            if (HW.vars.DSOD[ActiveMSO].Display[1])
            {
                CH2DispOn.PerformClick();
            }
            else
            {
                CH2DispOff.PerformClick();
            }
            // The trigger word goes through the box's Leave handler, the same path as typing it.
            if (vals.ContainsKey("TrigWord"))
            {
                tbTrigWord.Text = vals["TrigWord"];
                tbTrigWord_Leave(this, EventArgs.Empty);
            }
            // The width is only put in the box here; SetTrigMode's call to tbTrigWidth_Leave then
            // parses it and stores it.
            tbTrigWidth.Text = FileValue(vals, "TrigWidth", HW.vars.DSOD[ActiveMSO].TrigWidth).ToString();
            SetTrigMode((int)FileValue(vals, "TrigMode", HW.vars.DSOD[ActiveMSO].TrigModeDSO));
            // The channel is set before the slope and level, because both are stored per trigger
            // channel and must land on the loaded one.
            SetTrigChan((int)FileValue(vals, "TrigChan", HW.vars.DSOD[ActiveMSO].TrigChan));
            SetTrigSlope((byte)FileValue(vals, "TrigSlope", HW.vars.DSOD[ActiveMSO].TrigSlope[HW.vars.DSOD[ActiveMSO].TrigChan]));
            SetKnobTriggerLevelPosition(FileValue(vals, "TrigLevel", HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan]));
            SetCaptureMode((int)FileValue(vals, "CaptureMode", HW.vars.CaptureMode));
            // The time cursors go to both Disp and their scrollbars; the volt cursors go to Disp
            // only.
            Disp.CurAPos = sbTimeCurA.Value = (int)FileValue(vals, "CurAPos", Disp.CurAPos);
            Disp.CurBPos = sbTimeCurB.Value = (int)FileValue(vals, "CurBPos", Disp.CurBPos);
            Disp.CurAVoltsPosDbl = FileValue(vals, "CurAVolts", Disp.CurAVoltsPosDbl);
            Disp.CurBVoltsPosDbl = FileValue(vals, "CurBVolts", Disp.CurBVoltsPosDbl);

            // The setters above cleared DataValid, so a file without all three arrays shows no
            // traces.
            if (vals.ContainsKey("AnalogData0") && vals.ContainsKey("AnalogData1") && vals.ContainsKey("LogicData"))
            {
                string[][] data = { vals["AnalogData0"].Split(','), vals["AnalogData1"].Split(','), vals["LogicData"].Split(',') };
                // At most 1024 samples, and never more than the shortest of the three lists.
                for (i = 0; i < 1024 && i < data[0].Length && i < data[1].Length && i < data[2].Length; i++)
                {
                    HW.vars.DSOD[ActiveMSO].AnalogData[0][i] = UInt16.Parse(data[0][i]);
                    HW.vars.DSOD[ActiveMSO].AnalogData[1][i] = UInt16.Parse(data[1][i]);
                    HW.vars.DSOD[ActiveMSO].LogicData[i] = byte.Parse(data[2][i]);
                }
                // Raw samples are converted with the loaded V/div and offset before DataValid lets
                // the paint use them.
                HW.VoltageConvert(timer1, ActiveMSO);
                HW.vars.DSOD[ActiveMSO].DataValid = true;
            }
            RefreshScreen();
        }

        /// <summary>
        /// Writes the active unit's settings and capture as Name=Value lines, FileVersion first.
        /// </summary>
        private void FileSaveBody(string path)
        {
            // Any existing file is overwritten. The reader puts every line into a dictionary, so
            // the line order does not matter to it.
            StreamWriter sw = new StreamWriter(path);
            int ch, i;
            sw.WriteLine("FileVersion=" + FileVersion);
            sw.WriteLine("Rate=" + knobRate.Value);
            for (ch = 0; ch < 2; ch++)
            {
                sw.WriteLine("VDiv" + ch + "=" + HW.vars.DSOD[ActiveMSO].vDiv[ch].ToString(cultureUSFmt));
                sw.WriteLine("Offset" + ch + "=" + HW.vars.DSOD[ActiveMSO].OffsetDbl[ch].ToString(cultureUSFmt));
                sw.WriteLine("Probe" + ch + "=" + HW.vars.DSOD[ActiveMSO].ProbeAttn[ch].ToString(cultureUSFmt));
                // The raw ACDCMode byte is written, which is 0 or 0x80 when set from the menus.
                sw.WriteLine("Coupling" + ch + "=" + HW.vars.DSOD[ActiveMSO].ACDCMode[ch]);
                sw.WriteLine("Display" + ch + "=" + System.Convert.ToInt32(HW.vars.DSOD[ActiveMSO].Display[ch]));
            }
            sw.WriteLine("TrigChan=" + HW.vars.DSOD[ActiveMSO].TrigChan);
            // Only the current trigger channel's slope and level are saved.
            sw.WriteLine("TrigSlope=" + HW.vars.DSOD[ActiveMSO].TrigSlope[HW.vars.DSOD[ActiveMSO].TrigChan]);
            sw.WriteLine("TrigLevel=" + HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan].ToString(cultureUSFmt));
            sw.WriteLine("TrigMode=" + HW.vars.DSOD[ActiveMSO].TrigModeDSO);
            sw.WriteLine("TrigWidth=" + HW.vars.DSOD[ActiveMSO].TrigWidth);
            sw.WriteLine("TrigWord=" + HW.vars.DSOD[ActiveMSO].TrigLAWord);
            sw.WriteLine("TrigPosition=" + HW.vars.TrigPosition);
            sw.WriteLine("CaptureMode=" + HW.vars.CaptureMode);
            sw.WriteLine("CurAPos=" + Disp.CurAPos);
            sw.WriteLine("CurBPos=" + Disp.CurBPos);
            sw.WriteLine("CurAVolts=" + Disp.CurAVoltsPosDbl.ToString(cultureUSFmt));
            sw.WriteLine("CurBVolts=" + Disp.CurBVoltsPosDbl.ToString(cultureUSFmt));
            // Sample data is written only for a valid capture; a file without it loads settings
            // only.
            if (HW.vars.DSOD[ActiveMSO].DataValid)
            {
                for (ch = 0; ch < 2; ch++)
                {
                    // The first value is written without a leading comma, then 1023 more follow,
                    // for exactly 1024 values per line.
                    sw.Write("AnalogData" + ch + "=" + HW.vars.DSOD[ActiveMSO].AnalogData[ch][0]);
                    for (i = 1; i < 1024; i++)
                    {
                        sw.Write("," + HW.vars.DSOD[ActiveMSO].AnalogData[ch][i]);
                    }
                    sw.WriteLine();
                }
                sw.Write("LogicData=" + HW.vars.DSOD[ActiveMSO].LogicData[0]);
                for (i = 1; i < 1024; i++)
                {
                    sw.Write("," + HW.vars.DSOD[ActiveMSO].LogicData[i]);
                }
                sw.WriteLine();
            }
            sw.Close();
        }

        /// <summary>
        /// Last serial number handed out, from an ini file line such as "LastSN=123"; an absent
        /// file leaves the serial number as it is.
        /// </summary>
        public void FileLoadLastSNFile(string path)
        {
            // The text after each line's first '=' is tried as an integer; with no '=', IndexOf
            // gives -1, so the whole line is tried. The first line that parses wins, so "LastSN=
            // 123" gives 123 after Trim.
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
            // The timer stops first, so no tick reads or re-arms units while the files are
            // written.
            timer1.Stop();
            // The user file and the default settings file are saved separately, each when its own
            // flag is set, and both hold only the active unit.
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
                // Each remaining unit's LED is turned off through that unit's own serial port.
                HW.LEDOff(HW.vars.serialPort1[i], timer1, i);
            }
        }

        private void frmDSO_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, shown as a copy; other data leaves the effect at None.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void frmDSO_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first dropped file is opened, and only when it ends in .msd in any letter
            // case.
            if (files != null && files.Length > 0 && files[0].ToUpper().EndsWith(".MSD"))
            {
                FileOpenBody(files[0]);
            }
        }
    }
}
