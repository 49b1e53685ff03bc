/*
 * Turns keyboard and mouse input on the scope form into changes of sample rate, channel knobs,
 * cursors and trigger, and builds the value lists and labels behind the offset, volts-per-division
 * and trigger-level knobs. A mouse press asks IsMouseOnCursor which marker lies within 4 units of
 * the pointer and stores the answer in Disp.SelectedItem; MouseMove then drags that marker and
 * MouseUp clears it, turning timer1 back on after a trigger drag while capture runs. The setup
 * methods fill OffsetList, VDivList and TrigLevelList on HW.vars.DSOD[ActiveMSO], and
 * FindNearestOffset, FindNearestVDiv and SetKnobTriggerLevelPosition map a value back to an index
 * into those lists. Trigger changes set HardwareNeedsConfiguringMSO and clear DataValid, and
 * ConfigHardware resets the flagged units while capture runs.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;


namespace MSO1800
{
	public partial class frmDSO : System.Windows.Forms.Form
	{
		/// <summary>
		/// Maps single keys to knob steps. Digits and letters form two sets for the same actions,
		/// uppercase raising and lowercase lowering a value. Each step is checked against the
		/// knob's limits first, so a key at either end does nothing.
		/// </summary>
		private void frmDSO_KeyPress(object sender, KeyPressEventArgs e) {
			// A text box that has the keyboard keeps its keys.
			if (this.ActiveControl is TextBox)
				return;

			switch (e.KeyChar) {
				case '.':  // select next channel tab
					// Wraps to the first tab after the last one: with ActiveCh 1 and NumDSOCh 2,
					// (1 + 1) % 2 selects tab 0.
					tabVertical.SelectedIndex = (HW.vars.DSOD[ActiveMSO].ActiveCh + 1) % HW.vars.DSOD[ActiveMSO].NumDSOCh;
					break;
				case '0':
				case 'G':
				case 'g': // Capture
					GoCap.PerformClick();
					break;
				case '+': // increment sample rate
					// knobRate indexes the sample-rate table, so its largest valid value is
					// NumSampleRates - 1.
					if (knobRate.Value < HW.vars.NumSampleRates - 1)
						knobRate.Value++;
					break;
				case '-': // decrement sample rate
					if (knobRate.Value > 0)
						knobRate.Value--;
					break;
				case '7':
				case 'V':  // increment Vertical scale
					// Only tabs 0 and 1 have a knob pair; on any other tab the vertical and offset
					// keys do nothing.
					if (tabVertical.SelectedIndex == 0) {
						if (knobVDiv.Value < knobVDiv.Maximum)
							knobVDiv.Value++;
					} else {
						if (tabVertical.SelectedIndex == 1) {
							if (knobVDiv2.Value < knobVDiv2.Maximum)
								knobVDiv2.Value++;
						}
					}
					break;
				case '4':
				case 'v':  // decrement Vertical scale
					if (tabVertical.SelectedIndex == 0) {
						if (knobVDiv.Value > knobVDiv.Minimum)
							knobVDiv.Value--;
					} else {
						if (tabVertical.SelectedIndex == 1) {
							if (knobVDiv2.Value > knobVDiv2.Minimum)
								knobVDiv2.Value--;
						}
					}
					break;
				case '9':
				case 'O':  // increment offset
					if (tabVertical.SelectedIndex == 0) {
						if (knobOffset.Value < knobOffset.Maximum)
							knobOffset.Value++;
					} else {
						if (tabVertical.SelectedIndex == 1) {
							if (knobOffset2.Value < knobOffset2.Maximum)
								knobOffset2.Value++;
						}
					}
					break;
				case '6':
				case 'o':  // decrement offset
					if (tabVertical.SelectedIndex == 0) {
						if (knobOffset.Value > knobOffset.Minimum)
							knobOffset.Value--;
					} else {
						if (tabVertical.SelectedIndex == 1) {
							if (knobOffset2.Value > knobOffset2.Minimum)
								knobOffset2.Value--;
						}
					}
					break;
				case '8': // increment trigger level
				case 'T':
					if (knobTriggerLevel.Value < knobTriggerLevel.Maximum)
						knobTriggerLevel.Value++;
					break;
				case '5': // decrement trigger level
				case 't':
					if (knobTriggerLevel.Value > knobTriggerLevel.Minimum)
						knobTriggerLevel.Value--;
					break;
			}

			// Clears focus after every key, whether or not it was handled, so later keys reach the
			// form handler instead of a knob.
			this.ActiveControl = null;
		}

		private void frmDSO_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {

		}

		/// <summary>
		/// F5 is only seen as a key code, so it is handled here rather than in KeyPress, which
		/// receives characters.
		/// </summary>
		private void frmDSO_KeyDown(object sender, KeyEventArgs e) {


			switch(e.KeyCode) {
				case Keys.F5:
					GoCap.PerformClick();
					break;
			}		
			
			this.ActiveControl = null;
		}































		/// <summary>
		/// Returns which marker is under the point: 0 none, 1 cursor A time, 2 cursor B time, 3
		/// trigger time, 4 cursor A volts, 5 cursor B volts, 6 trigger level. Checks run in that
		/// order of priority (time markers before level lines), and the first match within rang
		/// wins.
		/// </summary>
		private byte IsMouseOnCursor(int xx, int yy) {
			byte retval = 0;
			int cury;
			int CurAYPos;
			int CurBYPos;
			// Hit tolerance on either side of a marker, in screen units.
			int rang = 4;
			int trigpos;
			if ((xx >= Disp.DataDSOArea.X) && (xx <= Disp.DataDSOArea.Right) && (yy >= Disp.DataDSOArea.Y) && (yy <= Disp.DataDSOArea.Bottom)) {
				// In display mode 2 the plot starts MarginLeftFFT further right, so x is shifted
				// back before it is compared.
				if (Disp.DisplayMode == 2) {
					xx -= Disp.MarginLeftFFT;
				}
				CurAYPos = CalcScreenPosFromRawCursorValue(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, Disp.CurAVoltsPosDbl);
				CurBYPos = CalcScreenPosFromRawCursorValue(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, Disp.CurBVoltsPosDbl);

				// A trigger-level line exists only for an analog trigger channel; otherwise cury
				// stays 0, and the check below also tests the channel, so a non-analog trigger
				// never matches.
				if (HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH1 || HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2) {
					cury = CalcScreenPosFromVoltage(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, (HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan] + HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].TrigChan]), HW.vars.DSOD[ActiveMSO].vDiv[HW.vars.DSOD[ActiveMSO].TrigChan],ActiveMSO);
				} else {
					cury = 0;
				}
				// Converts the pointer to zoomed sample units, like the marker positions below.
				// With ScrollPos 100, zoom 2 and x 30 past the left edge, trigpos is 230; CurAPos
				// 114 gives 228, within 4, so cursor A time matches.
				trigpos = (int)(Disp.ScrollPos * Disp.HorzZoomFactor) + (xx - Disp.DataDSOArea.X);


				// Display mode 4 offers only the two time cursors, with no trigger marker and no
				// level lines.
				if (Disp.DisplayMode != 4) {
					if (trigpos >= (HW.vars.TrigPosition * Disp.HorzZoomFactor) - rang && trigpos <= (HW.vars.TrigPosition * Disp.HorzZoomFactor) + rang) {
						retval = 3;
					} else {
						if (trigpos >= (Disp.CurAPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurAPos * Disp.HorzZoomFactor) + rang) {
							retval = 1;
						} else {
							if (trigpos >= (Disp.CurBPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurBPos * Disp.HorzZoomFactor) + rang) {
								retval = 2;
							} else {
								if (yy >= cury - rang && yy <= cury + rang && (HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH1 || HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2)) {
									retval = 6;
								} else {
									if (yy >= CurAYPos - rang && yy <= CurAYPos + rang) {
										retval = 4;
									} else {
										if (yy >= CurBYPos - rang && yy <= CurBYPos + rang) {
											retval = 5;
										}
									}
								}
							}
						}
					}
				} else {
					if (trigpos >= (Disp.CurAPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurAPos * Disp.HorzZoomFactor) + rang) {
						retval = 1;
					} else {
						if (trigpos >= (Disp.CurBPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurBPos * Disp.HorzZoomFactor) + rang) {
							retval = 2;
						}
					}
				}
			} else {
				// Over the logic-analyser area only vertical (time) markers can be picked, and x
				// is measured from the DSO area's left edge with no FFT shift.
				if ((xx >= Disp.DataLAArea.Left) && (xx <= Disp.DataLAArea.Right) && (yy >= Disp.DataLAArea.Top) && (yy <= Disp.DataLAArea.Bottom)) {
					trigpos = (int)(Disp.ScrollPos * Disp.HorzZoomFactor) + (xx - Disp.DataDSOArea.X);
					if (trigpos >= (HW.vars.TrigPosition * Disp.HorzZoomFactor) - rang && trigpos <= (HW.vars.TrigPosition * Disp.HorzZoomFactor) + rang) {
						retval = 3;
					} else {
						if (trigpos >= (Disp.CurAPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurAPos * Disp.HorzZoomFactor) + rang) {
							retval = 1;
						} else {
							if (trigpos >= (Disp.CurBPos * Disp.HorzZoomFactor) - rang && trigpos <= (Disp.CurBPos * Disp.HorzZoomFactor) + rang) {
								retval = 2;
							}
						}
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// True when the high-order bit of the key state is set. The short is sign-extended to int
		/// before the shift, so shifting by 16 leaves all ones when bit 15 is set and zero
		/// otherwise.
		/// </summary>
		public bool GetKeyStateTds(Keys key) {
			short iKeyState;
			short BitVal = 2; //need high order bit

			iKeyState = (short)(GetKeyState(key)); //Get the state of the key passed in

			if (((iKeyState >> (BitVal * 8)) & 1) == 1) //Shift the bits by 16 and And it with 1
				return true;
			else
				return false;
		}
		/// <summary>
		/// Left-clicking in the data area with A, B or T held places that marker directly; with
		/// none held it starts a drag of whatever marker IsMouseOnCursor finds, and MouseMove and
		/// MouseUp finish it.
		/// </summary>
		private void frmDSO_MouseDown(object sender, MouseEventArgs e) {
			int i;
			bool InsideMainGrid = false;


			this.ActiveControl = null;

			int MarginLeft = Disp.DataDSOArea.X;
			// MarginLeft is the x origin of sample positions; only display mode 2 moves it right
			// by MarginLeftFFT.
			if (Disp.DisplayMode == 1 || Disp.DisplayMode == 3 || Disp.DisplayMode == 0 || Disp.DisplayMode == 4 || Disp.DisplayMode == 5) {
				MarginLeft = Disp.DataDSOArea.X;
			} else {
				if (Disp.DisplayMode == 2) {
					MarginLeft = Disp.DataDSOArea.X + Disp.MarginLeftFFT;
				}
			}

			// Voltage positions are only taken in modes 1, 3, 4 and 5, so in modes 0 and 2 a click
			// moves only the time part of a marker.
			if (Disp.DataDSOArea.Contains(e.Location)) {
				if (Disp.DisplayMode == 1 || Disp.DisplayMode == 3 || Disp.DisplayMode == 4 || Disp.DisplayMode == 5) {
					InsideMainGrid = true;
				}
			}

			if (Disp.DataArea.Contains(e.Location)) {
				bool keyaval = GetKeyStateTds(Keys.A);
				bool keybval = GetKeyStateTds(Keys.B);
				bool keytval = GetKeyStateTds(Keys.T);

				if (e.Button == MouseButtons.Left) {
					// A key down: set cursor A
					if (keyaval) {
						// Sample index = ScrollPos + pixel offset / zoom. For example, ScrollPos
						// 100, 50 pixels in and zoom 2 give index 125. The scrollbar takes the
						// position as CurAPos pins it to 0..1000.
						Disp.CurAPos = Disp.ScrollPos + (int)((e.X - MarginLeft) / Disp.HorzZoomFactor);
						sbTimeCurA.Value = Disp.CurAPos;
						if (InsideMainGrid) {
							Disp.CurAVoltsPosDbl = CalcRawCursorValueFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, e.Y,ActiveMSO);
							sbVoltCurA.Value = (int)Disp.CurAVoltsPosDbl;
						}
						RefreshScreen();
					} else {
						// B key down: set cursor B
						if (keybval) {
							Disp.CurBPos = Disp.ScrollPos + (int)((e.X - MarginLeft) / Disp.HorzZoomFactor);
							sbTimeCurB.Value = Disp.CurBPos;
							if (InsideMainGrid) {
								Disp.CurBVoltsPosDbl = CalcRawCursorValueFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, e.Y,ActiveMSO);
								sbVoltCurB.Value = (int)Disp.CurBVoltsPosDbl;
							}
							RefreshScreen();
						} else {
							if (keytval) {
								// Moving the trigger time changes every unit's hardware setup, so
								// the loop below flags all TotalMSO units and drops their captured
								// data.
								HW.vars.TrigPosition = Disp.ScrollPos + (int)((e.X - MarginLeft) / Disp.HorzZoomFactor);
								if (InsideMainGrid) {
									if (HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH1 || HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2) {
										// The level is stored without the channel offset, so the
										// offset added for display is subtracted again.
										HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan] = CalcVoltageFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, (int)e.Y, (byte)HW.vars.DSOD[ActiveMSO].TrigChan,ActiveMSO) - HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].TrigChan];
									}
								}

								for (i = 0; i < HW.vars.TotalMSO; i++) {
									HW.vars.DSOD[i].HardwareNeedsConfiguringMSO = true;
									HW.vars.DSOD[i].DataValid = false;
								}
								RefreshScreen();
							} else {
								// The stored press point is relative to the plot origin; MouseMove
								// compares against its X when dragging over the logic-analyser
								// area.
								Disp.SelectedItem = IsMouseOnCursor(e.X, e.Y);
								switch (Disp.SelectedItem) {
									case DSO.CURA:
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
										Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeWE;
										break;
									case DSO.CURB:
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
										Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeWE;
										break;
									case DSO.TRIGGER:
										// While capture runs, timer1 is paused for the length of a
										// trigger drag and turned back on in MouseUp.
										if (HW.vars.GoStat == 1) {
											timer1.Enabled = false;
										}
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
                                        Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeWE;
										break;
									case DSO.CURAV:
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
										Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeNS;
										break;
									case DSO.CURBV:
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
										Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeNS;
										break;
									case DSO.CHTRIGGER:
										if (HW.vars.GoStat == 1) {
											timer1.Enabled = false;
										}
										Disp.SelectedItemPostion.X = (int)e.X - MarginLeft;
										Disp.SelectedItemPostion.Y = (int)e.Y - Disp.DataDSOArea.Y;
										this.Cursor = Cursors.SizeNS;
										break;
									// A press that hits nothing leaves SelectedItem at 0, so
									// MouseMove only changes the pointer shape.
									default:
										this.Cursor = Cursors.Arrow;
										break;
								}
							}
						}
					}
				}
			
			}
		}


		/// <summary>
		/// Resets each found unit that has a pending MSO, PG or DAC change. This happens only
		/// while capture is running.
		/// </summary>
		private void ConfigHardware() {
			int i;

			// Nothing is reset while capture is stopped; the flags stay set until a later call
			// while GoStat is 1.
			if (HW.vars.GoStat == 1) {
				for (i = 0; i < HW.vars.TotalMSO; i++) {
					if ((HW.vars.DSOD[i].HardwareNeedsConfiguringMSO || HW.vars.DSOD[i].HardwareNeedsConfiguringPG || HW.vars.DSOD[i].HardwareNeedsConfiguringDAC) && HW.vars.DSOD[i].HardwareStatus == HW.vars.HARDWARE_FOUND) {
						HW.ResetFSM(HW.vars.serialPort1[i], timer1, HW.vars.DSOD[i].HardwareStatus, HW.vars.DSOD[i].DSOCtlBase, i);
						try {
							HW.vars.serialPort1[i].DiscardInBuffer();
						} catch {
							MessageBox.Show("serial error (1)");
						}
						HW.vars.DSOD[i].ReadSerialTrigStatBusy = false;
						HW.vars.DSOD[i].ReadSerialBufferBusy = false;
						// Pauses 500 ms after each unit reset, so resetting three units takes at
						// least 1.5 seconds.
						Thread.Sleep(500);
					}
				}
			}
		}

		/// <summary>
		/// Ends any drag begun in MouseDown; timer1 is only turned back on for the two trigger
		/// items, the ones that paused it.
		/// </summary>
		private void frmDSO_MouseUp(object sender, MouseEventArgs e) {

			if (Disp.SelectedItem == DSO.TRIGGER || Disp.SelectedItem == DSO.CHTRIGGER) {
				if (HW.vars.GoStat == 1) {
					timer1.Enabled = true;
				}
			}
			Disp.SelectedItem = 0;
			this.Cursor = Cursors.Arrow;

		}


		/// <summary>
		/// While an item is selected, each move sets that item from the pointer and redraws; with
		/// none selected, it only sets the pointer shape for the marker underneath.
		/// </summary>
		private void frmDSO_MouseMove(object sender, MouseEventArgs e) {
			int xDelta, i;
			int rang = 4;
			double volts;
			byte mstat;
			int margleft;


			if (Disp.SelectedItem != 0) {
				margleft = Disp.DataDSOArea.X;
				if (Disp.DisplayMode == 1 || Disp.DisplayMode == 3 || Disp.DisplayMode == 0 || Disp.DisplayMode == 4 || Disp.DisplayMode == 5) {
					margleft = Disp.DataDSOArea.X;
				} else {
					if (Disp.DisplayMode == 2) {
						margleft = Disp.DataDSOArea.X + Disp.MarginLeftFFT;
					}
				}
				// The area test is widened by rang on each side so a marker can be dragged right
				// up to the plot edges.
				if ((e.X + rang >= margleft) && (e.X - rang <= Disp.DataDSOArea.Right) && (e.Y + rang >= Disp.DataDSOArea.Y) && (e.Y - rang <= Disp.DataDSOArea.Bottom)) {
					xDelta = (int)e.X - margleft;
					switch (Disp.SelectedItem) {
						case DSO.CURA:
							Disp.CurAPos = Disp.ScrollPos + (int)(xDelta / Disp.HorzZoomFactor);
							sbTimeCurA.Value = Disp.CurAPos;
							break;
						case DSO.CURB:
							Disp.CurBPos = Disp.ScrollPos + (int)(xDelta / Disp.HorzZoomFactor);
							sbTimeCurB.Value = Disp.CurBPos;
							break;
						case DSO.TRIGGER:
							//time position of cursor
							HW.vars.TrigPosition = (int)(Disp.ScrollPos + (xDelta / Disp.HorzZoomFactor));
							for (i = 0; i < HW.vars.TotalMSO; i++) {
								HW.vars.DSOD[i].HardwareNeedsConfiguringMSO = true;
								HW.vars.DSOD[i].DataValid = false;
							}
							break;
						// Goes through SetKnobTriggerLevelPosition, so the level snaps to a knob
						// step, and only the active unit is flagged for reconfiguring.
						case DSO.CHTRIGGER:
							volts = CalcVoltageFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, (int)e.Y, (byte)(HW.vars.DSOD[ActiveMSO].TrigChan), ActiveMSO);
							volts = volts - HW.vars.DSOD[ActiveMSO].OffsetDbl[HW.vars.DSOD[ActiveMSO].TrigChan];
							SetKnobTriggerLevelPosition(volts);
							HW.vars.DSOD[ActiveMSO].HardwareNeedsConfiguringMSO = true;
							HW.vars.DSOD[ActiveMSO].DataValid = false;
							break;
						case DSO.CURAV:
							Disp.CurAVoltsPosDbl = CalcRawCursorValueFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, e.Y,ActiveMSO);
							sbVoltCurA.Value = (int)Disp.CurAVoltsPosDbl;
							break;
						case DSO.CURBV:
							Disp.CurBVoltsPosDbl = CalcRawCursorValueFromScreenPos(Disp.DataDSOArea.Top, Disp.DataDSOArea.Height, e.Y,ActiveMSO);
							sbVoltCurB.Value = (int)Disp.CurBVoltsPosDbl;
							break;
					}

					RefreshScreen();
				} else {
					// outside main draw grid test for outside data grid and only change X cursor position
					if ((e.X >= Disp.DataLAArea.Left) && (e.X <= Disp.DataLAArea.Right) && (e.Y >= Disp.DataLAArea.Top) && (e.Y <= Disp.DataLAArea.Bottom)) {

						xDelta = (int)e.X - margleft;
						// Outside the DSO area only time markers move, and only once x differs
						// from the press point, so a drag that has not moved yet causes no update.
						if (xDelta != Disp.SelectedItemPostion.X) {
							switch (Disp.SelectedItem) {
								case DSO.CURA:
									Disp.CurAPos = Disp.ScrollPos + (int)(xDelta / Disp.HorzZoomFactor);
									sbTimeCurA.Value = Disp.CurAPos;
									break;
								case DSO.CURB:
									Disp.CurBPos = Disp.ScrollPos + (int)(xDelta / Disp.HorzZoomFactor);
									sbTimeCurB.Value = Disp.CurBPos;
									break;
								case DSO.TRIGGER:
									HW.vars.TrigPosition = (int)(Disp.ScrollPos + (xDelta / Disp.HorzZoomFactor));
									for (i = 0; i < HW.vars.TotalMSO; i++) {
										HW.vars.DSOD[i].HardwareNeedsConfiguringMSO = true;
										HW.vars.DSOD[i].DataValid = false;
									}
									break;
							}
							RefreshScreen();
						}

					}
				}
			} else {
				//test if we are dragging cursors or setting them
				mstat = IsMouseOnCursor(e.X, e.Y);
				// Shape shows drag direction: left-right for time markers, up-down for level
				// lines.
				switch (mstat) {
					case DSO.CURA:
						this.Cursor = Cursors.SizeWE;
						break;
					case DSO.CURB:
						this.Cursor = Cursors.SizeWE;
						break;
					case DSO.TRIGGER:
						this.Cursor = Cursors.SizeWE;
						break;
					case DSO.CURAV:
						this.Cursor = Cursors.SizeNS;
						break;
					case DSO.CURBV:
						this.Cursor = Cursors.SizeNS;
						break;
					case DSO.CHTRIGGER:
						this.Cursor = Cursors.SizeNS;
						break;
					default:
						this.Cursor = Cursors.Arrow;
						break;
				}
			}
		}

		/// <summary>
		/// Snaps val down to the OffsetList entry at or below it and moves the channel's offset
		/// knob to that index. With vDiv 100 the list runs -400 to 400 in steps of 25, so 130 finds
		/// index 21 and returns 125. Below the first entry it clamps to index 0; anything else not
		/// found, including exactly the last entry, clamps to 32.
		/// </summary>
		private double FindNearestOffset(double val, byte Chan) {
			double newVal = val;
			int InnerIndex;
			bool found = false;
			// The loop stops at 31 because each step also reads entry InnerIndex + 1, and the list
			// has 33 entries.
			for (InnerIndex = 0; InnerIndex < 32; InnerIndex++) {
				if (val >= HW.vars.DSOD[ActiveMSO].OffsetList[Chan][InnerIndex]) {
					if (val < HW.vars.DSOD[ActiveMSO].OffsetList[Chan][InnerIndex + 1]) {
						newVal = HW.vars.DSOD[ActiveMSO].OffsetList[Chan][InnerIndex];
						if (Chan == 0) {
							knobOffset.Value = InnerIndex;
						} else {
							knobOffset2.Value = InnerIndex;
						}
						found = true;
					}
				}
			}
			if (!found) {
				if (val < HW.vars.DSOD[ActiveMSO].OffsetList[Chan][0]) {
					if (Chan == 0) {
						knobOffset.Value = 0;
					} else {
						knobOffset2.Value = 0;
					}
					newVal = HW.vars.DSOD[ActiveMSO].OffsetList[Chan][0];
				} else {
					if (Chan == 0) {
						knobOffset.Value = 32;
					} else {
						knobOffset2.Value = 32;
					}
					newVal = HW.vars.DSOD[ActiveMSO].OffsetList[Chan][32];
				}
			}
			return newVal;
		}

		/// <summary>
		/// CH2 selects the second offset knob; any other channel value gets the first one.
		/// </summary>
		public KnobControl.KnobControl GetOffsetKnob(byte Chan) {
			KnobControl.KnobControl selKnob;
			
			if (Chan == DLPlatform.CH2) {
				selKnob = knobOffset2;
			} else {
				selKnob = knobOffset;
			}
			return selKnob;
		}
		/// <summary>
		/// Same choice as GetOffsetKnob, for the volts-per-division knobs.
		/// </summary>
		public KnobControl.KnobControl GetVDivKnob(byte Chan) {
			KnobControl.KnobControl selKnob;

			if (Chan == DLPlatform.CH2) {
				selKnob = knobVDiv2;
			} else {
				selKnob = knobVDiv;
			}
			return selKnob;
		}

		/// <summary>
		/// Builds 33 offset steps spanning -4 to +4 divisions, each a quarter division apart, and
		/// labels them. With vDiv 500 the list runs -2000 to 2000 in steps of 125, and entry 0 is
		/// labelled -2V.
		/// </summary>
		public void SetupKnobOffset(byte Chan) {

			int i;
			double vrange;
			double incVal;
			KnobControl.KnobControl selKnob=GetOffsetKnob(Chan);

			// Chan 0 takes its scale from CH1, any other value from CH2.
			if (Chan == 0) {
				vrange = 4 * HW.vars.DSOD[ActiveMSO].vDiv[DLPlatform.CH1];
			} else {
				vrange = 4 * HW.vars.DSOD[ActiveMSO].vDiv[DLPlatform.CH2];
			}

			selKnob.ShowLargeScale = false;
			selKnob.ShowSmallScale = true;
			incVal = vrange / 16;
			vrange *= -1;
			selKnob.Maximum = 32;
			for (i = 0; i <= 32; i++) {
				HW.vars.DSOD[ActiveMSO].OffsetList[Chan][i] = vrange + (i * incVal);
				// Values above 1000 in magnitude are shown in volts, the rest in millivolts.
				if (System.Math.Abs(HW.vars.DSOD[ActiveMSO].OffsetList[Chan][i]) > 1000) {
					selKnob.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].OffsetList[Chan][i]) / 1000).ToString() + "V";
				} else {
					selKnob.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].OffsetList[Chan][i])).ToString() + "mV";
				}

			}
		}

		/// <summary>
		/// Fills both channels' nine volts-per-division steps (5 to 500) scaled by each channel's
		/// probe attenuation and labels them, switching to volts above 1000; with attenuation 10
		/// the last step reads 5V.
		/// </summary>
		public void SetupKnobVDiv() {

			int i;

			knobVDiv.ShowLargeScale = false;
			knobVDiv.ShowSmallScale = true;
			knobVDiv.Maximum = 8;
			knobVDiv2.ShowLargeScale = false;
			knobVDiv2.ShowSmallScale = true;
			knobVDiv2.Maximum = 8;


			HW.vars.DSOD[ActiveMSO].VDivList[0][0] = 5 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][1] = 10 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][2] = 20 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][3] = 35 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][4] = 50 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][5] = 100 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][6] = 200 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][7] = 350 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];
			HW.vars.DSOD[ActiveMSO].VDivList[0][8] = 500 * HW.vars.DSOD[ActiveMSO].ProbeAttn[0];

			HW.vars.DSOD[ActiveMSO].VDivList[1][0] = 5 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][1] = 10 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][2] = 20 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][3] = 35 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][4] = 50 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][5] = 100 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][6] = 200 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][7] = 350 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];
			HW.vars.DSOD[ActiveMSO].VDivList[1][8] = 500 * HW.vars.DSOD[ActiveMSO].ProbeAttn[1];

			for (i = 0; i <= knobVDiv.Maximum; i++) {
				if (System.Math.Abs(HW.vars.DSOD[ActiveMSO].VDivList[0][i]) > 1000) {
					knobVDiv.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].VDivList[0][i]) / 1000).ToString() + "V";
				} else {
					knobVDiv.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].VDivList[0][i])).ToString() + "mV";
				}
			}
			// Uses knobVDiv.Maximum for the second channel too, which works because both knobs
			// were set to 8 above.
			for (i = 0; i <= knobVDiv.Maximum; i++) {
				if (System.Math.Abs(HW.vars.DSOD[ActiveMSO].VDivList[1][i]) > 1000) {
					knobVDiv2.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].VDivList[1][i]) / 1000).ToString() + "V";
				} else {
					knobVDiv2.ItemStgList[i] = ((double)(HW.vars.DSOD[ActiveMSO].VDivList[1][i])).ToString() + "mV";
				}
			}
		}

		/// <summary>
		/// Same snapping as FindNearestOffset over the 9-entry VDivList: a value in [list[i],
		/// list[i+1]) selects step i, below the first entry clamps to 0, and anything else clamps
		/// to 8.
		/// </summary>
		private double FindNearestVDiv(double val, byte Chan) {
			double newVal = val;
			int InnerIndex;
			bool found = false;
			for (InnerIndex = 0; InnerIndex < 8; InnerIndex++) {
				if (val >= HW.vars.DSOD[ActiveMSO].VDivList[Chan][InnerIndex]) {
					if (val < HW.vars.DSOD[ActiveMSO].VDivList[Chan][InnerIndex + 1]) {
						newVal = HW.vars.DSOD[ActiveMSO].VDivList[Chan][InnerIndex];
						if (Chan == 0) {
							knobVDiv.Value = InnerIndex;
						} else {
							knobVDiv2.Value = InnerIndex;
						}
						found = true;
					}
				}
			}
			if (!found) {
				if (val < HW.vars.DSOD[ActiveMSO].VDivList[Chan][0]) {
					if (Chan == 0) {
						knobVDiv.Value = 0;
					} else {
						knobVDiv2.Value = 0;
					}
					newVal = HW.vars.DSOD[ActiveMSO].VDivList[Chan][0];
				} else {
					if (Chan == 0) {
						knobVDiv.Value = 8;
					} else {
						knobVDiv2.Value = 8;
					}
					newVal = HW.vars.DSOD[ActiveMSO].VDivList[Chan][8];
				}
			}
			return newVal;
		}

		/// <summary>
		/// Converts a level to a knob index in 1/16-of-4-division steps, measured from the bottom
		/// of the offset-shifted range of the trigger channel (CH1 when the trigger source is not
		/// an analog channel), as SetupknobTriggerLevel builds the list. An index outside the knob
		/// range leaves the knob unchanged.
		/// </summary>
		public void SetKnobTriggerLevelPosition(double val) {
			double InVRange;
			double incVal;
			byte chan;
			int indx = 0;

			if (HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2)  {
				chan = DLPlatform.CH2;
			} else {
				chan = DLPlatform.CH1;
			}
			// Step size is a quarter division. The range bottom is four divisions down, shifted by
			// the negative channel offset.
			InVRange = 4 * HW.vars.DSOD[ActiveMSO].vDiv[chan];
			incVal = InVRange / 16;
			InVRange = (-4 * HW.vars.DSOD[ActiveMSO].vDiv[chan]) - HW.vars.DSOD[ActiveMSO].OffsetDbl[chan];
			// With vDiv 100, offset 0 and val 130, the bottom is -400 and (130 + 400) / 25 = 21.2,
			// which the cast truncates to step 21.
			indx = (int)((val - InVRange) / incVal);
			if ((indx >= knobTriggerLevel.Minimum) && (indx <= knobTriggerLevel.Maximum)) {
				knobTriggerLevel.Value = indx;
			}
			HW.vars.DSOD[ActiveMSO].DataValid = false;
		}

		/// <summary>
		/// Builds the 33 trigger-level steps for the trigger channel (CH1 when it is not analog),
		/// sizes the voltage-cursor scrollbars to that span, rebuilds the lists of the other units,
		/// and finally moves the knob to the current level.
		/// </summary>
		public void SetupknobTriggerLevel() {
			int i;
			int Chan = 0;
			double InVRange;
			double incVal;

			
			if (HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH1 || HW.vars.DSOD[ActiveMSO].TrigChan == DLPlatform.CH2) {
				Chan = HW.vars.DSOD[ActiveMSO].TrigChan;
			} else {
				Chan = DLPlatform.CH1;
			}
			InVRange = 4 * HW.vars.DSOD[ActiveMSO].vDiv[Chan];
			incVal = InVRange / 16;
			InVRange = (-4 * HW.vars.DSOD[ActiveMSO].vDiv[Chan]) - HW.vars.DSOD[ActiveMSO].OffsetDbl[Chan];

			knobTriggerLevel.ShowLargeScale = false;
			knobTriggerLevel.ShowSmallScale = true;
			knobTriggerLevel.Maximum = 32;
			for (i = 0; i <= 32; i++) {
				HW.vars.DSOD[ActiveMSO].TrigLevelList[i] = InVRange + (i * incVal);

				// Unlike the offset and V/div labels, exactly 1000 falls on the volts side here,
				// labelled 1V.
				if (System.Math.Abs(HW.vars.DSOD[ActiveMSO].TrigLevelList[i]) < 1000) {
					knobTriggerLevel.ItemStgList[i] = HW.vars.DSOD[ActiveMSO].TrigLevelList[i].ToString() + "mV";
				} else {
					knobTriggerLevel.ItemStgList[i] = ((double)HW.vars.DSOD[ActiveMSO].TrigLevelList[i] / 1000).ToString() + "V";
				}
			}

			//set volt cursors to correct range
			i = (int)((int)HW.vars.DSOD[ActiveMSO].TrigLevelList[32] - (int)HW.vars.DSOD[ActiveMSO].TrigLevelList[0]);
			// One scrollbar step per 1/1024 of the span. With vDiv 1000 and offset 0 the span is
			// 8000, i becomes 7, SmallChange is 7 and Maximum 1030; spans under 1024 give i 0 and
			// SmallChange 1.
			i = i / 1024;
			if (i < 1) {
				sbVoltCurA.SmallChange = 1;
				sbVoltCurB.SmallChange = 1;
			} else {
				sbVoltCurA.SmallChange = i;
				sbVoltCurB.SmallChange = i;
			}

			sbVoltCurA.Minimum = 0;
			sbVoltCurA.Maximum = 1023 + i;
			sbVoltCurB.Minimum = 0;
			sbVoltCurB.Maximum = 1023 + i;


			// ***adjust ranges and original TrigLevel for other active scopes (+ bias for Ch1 vs Ch2)
			int j;
			// Walks indices 0 to 7 whatever TotalMSO is, using the channel chosen from the active
			// unit's trigger for every unit.
			for (j = 0; j < 8; j++) {
				if (j != ActiveMSO) {
					InVRange = (-4 * HW.vars.DSOD[j].vDiv[Chan]) - HW.vars.DSOD[j].OffsetDbl[Chan];
					incVal = (4 * HW.vars.DSOD[j].vDiv[Chan]) / 16;

					for (i = 0; i <= 32; i++) {
						HW.vars.DSOD[j].TrigLevelList[i] = InVRange + (i * incVal);
					}
				}
			}

			// Runs last so the knob index is computed against the list just built for the active
			// unit.
			SetKnobTriggerLevelPosition(HW.vars.DSOD[ActiveMSO].TrigLevel[HW.vars.DSOD[ActiveMSO].TrigChan]);
		}
	}
}
