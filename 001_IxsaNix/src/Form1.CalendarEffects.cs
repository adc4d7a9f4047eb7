/*
 * Event handlers for one part of a settings form: they copy control values into `mConfig` and mark
 * the configuration as edited. The numbered timer rows (Tm3 to Tm10) forward every event to shared
 * `...TmX` handlers, passing a zero-based row index and the control that fired it. Calendar and
 * colour buttons open a modal dialog seeded with the current `mConfig.GetWallParams()` value,
 * store the result only on OK, and mirror it on a display control. View and effect check boxes
 * write to one of two parameter stores, chosen by `mConfig.VersionViewParams`. The About dialog is
 * filled with runtime bitness and PE data for each module, and `doAddWPFile` appends picked images
 * to the current wallpaper list and the visible list box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Reflection;
using System.Security.Cryptography;

namespace IxsaNix
{
    public partial class Form1 : System.Windows.Forms.Form
    {

		/// <summary>
		/// The index passed to the shared handler is one less than the number in the control name,
		/// so row Tm3 becomes index 2; the `TmX` handlers rely on this mapping.
		/// </summary>
		private void textBoxTm3_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 2, textBoxTm3);
		}
		private void textBoxTm3_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 2, textBoxTm3);
		}

		/// <summary>
		/// Every row from Tm4 to Tm10 repeats the same seven forwards (CheckedChanged,
		/// SelectedIndexChanged, TextChanged, KeyDown, KeyPress, KeyUp, Leave). Each passes index
		/// n−1 and its own control, so a behaviour change belongs in the shared `TmX` handler, not
		/// here.
		/// </summary>
		private void checkBoxTm4_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 3, checkBoxTm4);
		}

		private void comboBoxTm4_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 3, comboBoxTm4);
		}

		private void textBoxTm4_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 3, textBoxTm4);
		}

		private void textBoxTm4_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 3, textBoxTm4);
		}

		private void textBoxTm4_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 3, textBoxTm4);
		}

		private void textBoxTm4_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 3, textBoxTm4);
		}
		private void textBoxTm4_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 3, textBoxTm4);
		}
		/// <summary>
		/// Row 5 maps to index 4.
		/// </summary>
		private void checkBoxTm5_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 4, checkBoxTm5);
		}

		private void comboBoxTm5_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 4, comboBoxTm5);
		}

		private void textBoxTm5_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 4, textBoxTm5);
		}

		private void textBoxTm5_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 4, textBoxTm5);
		}

		private void textBoxTm5_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 4, textBoxTm5);
		}

		private void textBoxTm5_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 4, textBoxTm5);
		}
		private void textBoxTm5_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 4, textBoxTm5);
		}
		/// <summary>
		/// Row 6 maps to index 5.
		/// </summary>
		private void checkBoxTm6_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 5, checkBoxTm6);
		}

		private void comboBoxTm6_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 5, comboBoxTm6);
		}

		private void textBoxTm6_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 5, textBoxTm6);
		}

		private void textBoxTm6_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 5, textBoxTm6);
		}

		private void textBoxTm6_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 5, textBoxTm6);
		}

		private void textBoxTm6_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 5, textBoxTm6);
		}
		private void textBoxTm6_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 5, textBoxTm6);
		}
		/// <summary>
		/// Row 7 maps to index 6.
		/// </summary>
		private void checkBoxTm7_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 6, checkBoxTm7);
		}

		private void comboBoxTm7_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 6, comboBoxTm7);
		}

		private void textBoxTm7_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 6, textBoxTm7);
		}

		private void textBoxTm7_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 6, textBoxTm7);
		}

		private void textBoxTm7_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 6, textBoxTm7);
		}

		private void textBoxTm7_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 6, textBoxTm7);
		}
		private void textBoxTm7_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 6, textBoxTm7);
		}
		/// <summary>
		/// Row 8 maps to index 7.
		/// </summary>
		private void checkBoxTm8_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 7, checkBoxTm8);
		}

		private void comboBoxTm8_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 7, comboBoxTm8);
		}

		private void textBoxTm8_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 7, textBoxTm8);
		}
		/// <summary>
		/// The declaration order of the row-8 key handlers has no effect; WinForms raises KeyDown,
		/// KeyPress and KeyUp in its own fixed order.
		/// </summary>
		private void textBoxTm8_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 7, textBoxTm8);
		}

		private void textBoxTm8_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 7, textBoxTm8);
		}

		private void textBoxTm8_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 7, textBoxTm8);
		}
		private void textBoxTm8_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 7, textBoxTm8);
		}
		/// <summary>
		/// Row 9 maps to index 8.
		/// </summary>
		private void checkBoxTm9_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 8, checkBoxTm9);
		}

		private void comboBoxTm9_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 8, comboBoxTm9);
		}

		private void textBoxTm9_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 8, textBoxTm9);
		}

		private void textBoxTm9_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 8, textBoxTm9);
		}

		private void textBoxTm9_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 8, textBoxTm9);
		}

		private void textBoxTm9_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 8, textBoxTm9);
		}
		private void textBoxTm9_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 8, textBoxTm9);
		}
		/// <summary>
		/// Row 10 maps to index 9, the highest row index forwarded in this file.
		/// </summary>
		private void checkBoxTm10_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxTmX_CheckedChanged(sender, e, 9, checkBoxTm10);
		}

		private void comboBoxTm10_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			comboBoxTmX_SelectedIndexChanged(sender, e, 9, comboBoxTm10);
		}

		private void textBoxTm10_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTmX_TextChanged(sender, e, 9, textBoxTm10);
		}

		private void textBoxTm10_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyDown(sender, e, 9, textBoxTm10);
		}

		private void textBoxTm10_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			textBoxTmX_KeyPress(sender, e, 9, textBoxTm10);
		}

		private void textBoxTm10_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			textBoxTmX_KeyUp(sender, e, 9, textBoxTm10);
		}
		private void textBoxTm10_Leave(object sender, System.EventArgs e)
		{
			textBoxTmX_Leave(sender, e, 9, textBoxTm10);
		}

		/// <summary>
		/// The check state is copied straight into the flag; no edited mark is set and no redraw is
		/// triggered from here.
		/// </summary>
		private void checkBoxCal_CheckedChanged(object sender, System.EventArgs e)
		{
			mConfig.ShowCalenderFlg = checkBoxCal.Checked;
		}

		/// <summary>
		/// The position picker starts from the stored calendar rectangle and a preview image. If
		/// the dialog is cancelled, nothing in the configuration or the text box changes.
		/// </summary>
		private void buttonCalPosSel_Click(object sender, System.EventArgs e)
		{
			SelectFormPosition dlg = new SelectFormPosition();
			dlg.StartPosition = FormStartPosition.CenterParent;
			dlg.SetRectParam(mConfig.GetWallParams().CalendarRect);
			dlg.SetCalendarImage(IxsaNix.Properties.Resources.CalendarImg);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				SelRectParam prm = dlg.GetRectParam();
				mConfig.GetWallParams().CalendarRect = prm;
				// The text box shows the rectangle in the format produced by `GetShowString`, so
				// the display and the stored value stay in step.
				textBoxCalPos.Text = prm.GetShowString();
			}
			// A form shown with `ShowDialog` is not disposed when it closes, so it is released
			// here explicitly.
			dlg.Dispose();
		}
		/// <summary>
		/// Returns an empty string for a null font. Otherwise it joins name, size and style with "
		/// : ", for example a 12-point bold Arial gives "Arial : 12 : Bold".
		/// </summary>
		private string Font_ToDispString(Font font)
		{
			if (font == null) {return "";}
			return font.Name + " : " + font.Size + " : " + font.Style;
		}
		/// <summary>
		/// When no base font is configured, the dialog opens on `CalendarDrawer.defaultBaseFont`
		/// instead of its own default. Only an OK result replaces `BaseFont` and updates the text.
		/// </summary>
		private void buttonCalFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			Font font = mConfig.GetWallParams().BaseFont;
			if (font == null)
			{
				dlg.Font = CalendarDrawer.defaultBaseFont;
			}
			else
			{
				dlg.Font = font;
			}
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().BaseFont = dlg.Font;
				textBoxCalFont.Text = Font_ToDispString(dlg.Font);
			}
		}
		/// <summary>
		/// All colour buttons share `colorDialog1`, so it is re-seeded with the current value each
		/// time; otherwise it would open on whichever colour was picked last.
		/// </summary>
		private void buttonCalFontCol_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorDay;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorDay = colorDialog1.Color;
				panelCalFontCol.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same seed, confirm, store and mirror pattern, applied to `ColorShadow`.
		/// </summary>
		private void buttonCalShadow_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorShadow;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorShadow = colorDialog1.Color;
				panelCalShadow.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same pattern, applied to `ColorSat`.
		/// </summary>
		private void buttonCalSat_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorSat;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorSat = colorDialog1.Color;
				panelCalSat.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same pattern, applied to `ColorHolyday`.
		/// </summary>
		private void buttonCalHoly_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorHolyday;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorHolyday = colorDialog1.Color;
				panelCalHoly.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same pattern for `BgColorToday`; the panel shows the chosen background colour.
		/// </summary>
		private void buttonCalToday_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().BgColorToday;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().BgColorToday = colorDialog1.Color;
				panelCalToday.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same pattern, applied to `ColorTodayFrame`.
		/// </summary>
		private void buttonCalTodayFrame_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorTodayFrame;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorTodayFrame = colorDialog1.Color;
				panelCalTodayFrame.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// Same pattern, applied to `ColorOtherday`.
		/// </summary>
		private void buttonCalOther_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().ColorOtherday;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().ColorOtherday = colorDialog1.Color;
				panelCalOther.BackColor = colorDialog1.Color;
			}
		}
		/// <summary>
		/// The menu item only delegates to `CallChangeWPNow`; all the work happens there.
		/// </summary>
		private void chgNowToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            CallChangeWPNow();
		}
		/// <summary>
		/// Builds a text block for one module: a header with its name, one resource line per
		/// recognised PE flag or machine type, a blank line, then the raw enum values. A null
		/// module yields an empty string.
		/// </summary>
		private string GetModulePE(Module md)
		{
			if (md != null)
			{
				PortableExecutableKinds pek;
				ImageFileMachine ifm;
				md.GetPEKind(out pek, out ifm);
				string str = "";
				str += "--[ " + md.Name + " ]--";
				str += Environment.NewLine;
				// The PE kinds are bit flags and each is tested separately, so one module can
				// produce several lines, for example ILOnly plus Required32Bit.
				if ((pek & PortableExecutableKinds.Required32Bit) == PortableExecutableKinds.Required32Bit)
				{
					str += IxsaNix.Properties.Resources.PEmsgReq32Bit;
					str += Environment.NewLine;
				}
				if ((pek & PortableExecutableKinds.Unmanaged32Bit) == PortableExecutableKinds.Unmanaged32Bit)
				{
					str += IxsaNix.Properties.Resources.PEmsgUnman32Bit;
					str += Environment.NewLine;
				}
				if ((pek & PortableExecutableKinds.PE32Plus) == PortableExecutableKinds.PE32Plus)
				{
					str += IxsaNix.Properties.Resources.PEmsg32Plus;
					str += Environment.NewLine;
				}
				if ((pek & PortableExecutableKinds.ILOnly) == PortableExecutableKinds.ILOnly)
				{
					str += IxsaNix.Properties.Resources.PEmsgILOnly;
					str += Environment.NewLine;
				}			
				// The machine type is compared by equality, so at most one of the three machine
				// lines is added. Any other machine type adds no line and appears only in the raw
				// value below.
				if (ifm == ImageFileMachine.I386)
				{
					str += IxsaNix.Properties.Resources.PEmsgIfmI386;
					str += Environment.NewLine;
				}			
				if (ifm == ImageFileMachine.AMD64)
				{
					str += IxsaNix.Properties.Resources.PEmsgIfmAMD64;
					str += Environment.NewLine;
				}			
				if (ifm == ImageFileMachine.IA64)
				{
					str += IxsaNix.Properties.Resources.PEmsgIfmIA64;
					str += Environment.NewLine;
				}
				str += Environment.NewLine;
				str += "PortableExecutableKinds : " + pek.ToString();
				str += Environment.NewLine;
				str += "ImageFileMachine : " + ifm.ToString();
				str += Environment.NewLine;
				return str;
			}
			return "";
		}
		/// <summary>
		/// `Assembly.GetModule` returns null when no module has the given name, and `GetModulePE`
		/// then returns an empty string.
		/// </summary>
		private string GetPE(string name)
		{
			Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			Module md = asm.GetModule(name);
			return GetModulePE(md);
		}
		/// <summary>
		/// Concatenates one `GetModulePE` block per module of the executing assembly; each block
		/// ends with its own newline, so blocks do not run together.
		/// </summary>
		private string GetAllModuleInfo()
		{
			Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			Module[] mdlist = asm.GetModules();
			string str = "";
			foreach (Module md in mdlist)
			{
				str += GetModulePE(md);
			}
			return str;
		}
		/// <summary>
		/// Builds the About text from several sources and hands it to the dialog together with the
		/// config base path. Unlike the other dialogs here it is shown without an owner, and it is
		/// disposed after it closes.
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			AboutDlg dlg = new AboutDlg();
			dlg.StartPosition = FormStartPosition.CenterParent;
			// ------
			string msgtm = "";
			// `IntPtr.Size` is 4 in a 32-bit process and 8 in a 64-bit one, so the format receives
			// 32 or 64.
			msgtm += string.Format(IxsaNix.Properties.Resources.aboutBitRunFmt, IntPtr.Size * 8); 
			msgtm += Environment.NewLine;
			msgtm += IxsaNix.Properties.Resources.aboutUseMovie;
			msgtm += Environment.NewLine;
			msgtm += GetAllModuleInfo();
			// The class-name line is added only when a name is returned; a null result leaves it
			// out.
			string clname = SetForeMultiProcess.GetFormClassName(this);
			if (clname != null){
				msgtm += string.Format("ClassName : {0}", clname);
				msgtm += Environment.NewLine;
			}
			// Reports the static `WPGroups.WPList.TimeOverHour` as hours, with no newline after it
			// as the last line.
			msgtm += string.Format("Cache Clear Timing : {0} Hour", WPGroups.WPList.TimeOverHour);
			// ------
			dlg.MessageText = msgtm;
			dlg.UserConfigPath = GetConfigBasePath();
			dlg.ShowDialog();    
			dlg.Dispose();
		}
		// 背景画像配色の選択時
		private void comboBoxBG_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// `SelectedIndex` is −1 when nothing is selected; clamping it to 0 keeps the stored
			// colour type non-negative.
			int  sel =  comboBoxBG.SelectedIndex;
			if (sel < 0) { sel = 0; }
            mConfig.GetWallParams().WP_BGColorType = sel;
            mConfig.SetConfigEdited();
		}

		/// <summary>
		/// Same seed and confirm flow as the calendar colours, but this one also marks the
		/// configuration as edited.
		/// </summary>
		private void buttonBGColSel_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = mConfig.GetWallParams().WP_BGColor;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				mConfig.GetWallParams().WP_BGColor = colorDialog1.Color;
                mConfig.SetConfigEdited();
				panelBgCol.BackColor = colorDialog1.Color;
			}
		}

        /// <summary>
        /// When `VersionViewParams` is 101 the flag is a field on the `WPVwPrmsA1` object;
        /// otherwise it is set by string key on `WPViewParams`. If the chosen store is null,
        /// nothing is written, but the configuration is still marked edited.
        /// </summary>
        private void chkBoxViewCenter_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
			{
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                   vwprms.viewcenter = chkBoxViewCenter.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    // The key string has to match the flag name `WPViewParams` looks up; a
                    // misspelled key would set a different flag or none at all.
                    wpvp.setEnableFlgOfRun("viewcenter", chkBoxViewCenter.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same two-store dispatch, applied to the tile flag.
        /// </summary>
        private void chkBoxViewTile_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.viewtile = chkBoxViewTile.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("viewtile", chkBoxViewTile.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same two-store dispatch, applied to the film flag.
        /// </summary>
        private void chkBoxViewFilm_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.viewfilm = chkBoxViewFilm.Checked;
                    mConfig.SetConfigEdited();
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("viewfilm", chkBoxViewFilm.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same two-store dispatch, applied to the round-fade flag.
        /// </summary>
        private void chkBoxViewRoundFade_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.viewroundFade = chkBoxViewRoundFade.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("viewroundFade", chkBoxViewRoundFade.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same two-store dispatch, applied to the `v2photo` flag.
        /// </summary>
        private void chkBoxV2Photo_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
			{
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                   vwprms.v2photo = chkBoxV2Photo.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("v2photo", chkBoxV2Photo.Checked);
                }
            }
            mConfig.SetConfigEdited();
		}

        /// <summary>
        /// Same two-store dispatch, applied to the `v2film` flag.
        /// </summary>
        private void chkBoxV2Film_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.v2film = chkBoxV2Film.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("v2film", chkBoxV2Film.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same two-store dispatch, applied to the `v2roundFade` flag.
        /// </summary>
        private void chkBoxV2roundFade_CheckedChanged(object sender, System.EventArgs e)
		{
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.v2roundFade = chkBoxV2roundFade.Checked;
                    mConfig.SetConfigEdited();
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("v2roundFade", chkBoxV2roundFade.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// The effect check boxes that follow (smooth, sharp, emboss, gray, sepia) use the same
        /// two-store dispatch, each with its own field and key.
        /// </summary>
        private void chkBoxEffSmooth_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.veffsmooth = chkBoxEffSmooth.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("veffsmooth", chkBoxEffSmooth.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same dispatch, applied to the sharpen flag.
        /// </summary>
        private void chkBoxEffSharp_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.veffsharp = chkBoxEffSharp.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("veffsharp", chkBoxEffSharp.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same dispatch, applied to the emboss flag.
        /// </summary>
        private void chkBoxEffEmboss_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.veffemboss = chkBoxEffEmboss.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("veffemboss", chkBoxEffEmboss.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same dispatch, applied to the gray flag.
        /// </summary>
        private void checkBoxEffGray_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.veffgray = checkBoxEffGray.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("veffgray", checkBoxEffGray.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same dispatch, applied to the sepia flag.
        /// </summary>
        private void checkBoxEffSepia_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    vwprms.veffsepia = checkBoxEffSepia.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("veffsepia", checkBoxEffSepia.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        /// <summary>
        /// Same dispatch for the all-random flag. In the 101 branch the edited mark is set before
        /// the field is written.
        /// </summary>
        private void checkBoxViewRnd_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 vwprms = mConfig.RefWPVwPrmsA1();
                if (vwprms != null)
                {
                    mConfig.SetConfigEdited();
                    vwprms.vallrandom = checkBoxViewRnd.Checked;
                }
            }
            else
            {   //現状仕様
                WPViewParams wpvp = mConfig.WPViewParams;
                if (wpvp != null)
                {
                    wpvp.setEnableFlgOfRun("vallrandom", checkBoxViewRnd.Checked);
                }
            }
            mConfig.SetConfigEdited();
        }

        // アルファブレンド描画
        private void checkBoxEffFill_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turns the alpha fill on or off; its colour and alpha are kept separately in
			// `LastAlphaColorWP`.
			mConfig.GetWallParams().LastAlphaColorFlg = checkBoxEffFill.Checked;
			mConfig.SetConfigEdited();
		}
		/// <summary>
		/// Only the RGB part of the picked colour is stored, and the alpha already configured is
		/// kept. For example, an original alpha of 128 with a pick of (10,20,30) stores ARGB
		/// (128,10,20,30).
		/// </summary>
		private void buttonEffFillCol_Click(object sender, System.EventArgs e)
		{
			Color org = mConfig.GetWallParams().LastAlphaColorWP;
			colorDialog1.Color = org;
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
                Color sel = colorDialog1.Color;
				mConfig.GetWallParams().LastAlphaColorWP = Color.FromArgb(org.A, sel.R, sel.G, sel.B);
				// The preview panel gets the colour exactly as the dialog returned it, so it shows
				// the hue without the configured transparency.
				panelEffFillCol.BackColor = sel;
				mConfig.SetConfigEdited();
			}
		}
        /// <summary>
        /// Turns the text into an alpha value: it keeps digits via `onlyDigit`, parses them, clamps
        /// the result to 0–230 and writes it back to the box. It then stores the alpha with the
        /// existing RGB and restores the caret, which assigning `Text` would otherwise move.
        /// </summary>
        private void textBoxEffFillAlpha_TextChanged(object sender, System.EventArgs e)
		{
			int selpos = textBoxEffFillAlpha.SelectionStart;
			string ss = onlyDigit(textBoxEffFillAlpha.Text, 0);
			// A cleared box is treated as "0", so deleting all digits sets the fill fully
			// transparent rather than leaving the old alpha.
			if ((ss == null)||(ss == "")) { ss = "0"; }
			textBoxEffFillAlpha.Text = ss;
			int dd = 0;
			if (ss.Length > 0) {dd = int.Parse(ss);}
            // Entering 500 rewrites the box to "230". That assignment raises `TextChanged` again,
            // and the nested pass finds an in-range value and only stores it.
            if (dd < 0)     {dd = 0;   textBoxEffFillAlpha.Text = dd.ToString();  } // 最低値限定
            else if (dd > 230)  {dd = 230; textBoxEffFillAlpha.Text = dd.ToString();  } // 最大値限定

            Color org = mConfig.GetWallParams().LastAlphaColorWP;
			mConfig.GetWallParams().LastAlphaColorWP = Color.FromArgb(dd, org.R, org.G, org.B);
			mConfig.SetConfigEdited();
			textBoxEffFillAlpha.SelectionStart = selpos;
		}
		private void textBoxEffFillAlpha_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// Lets through digits and control characters with codes up to 8, which include Backspace;
		/// all other typed characters are suppressed. Pasted text does not pass through KeyPress,
		/// which is why `TextChanged` filters again.
		/// </summary>
		private void textBoxEffFillAlpha_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar >= '0' && e.KeyChar <= '9') { return; } // $ 数字入力
			if (e.KeyChar <= 8) { return; } // 0x08=BS
			e.Handled = true; // <<<<禁止文字は入力させない
		}

		private void textBoxEffFillAlpha_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		private void textBoxEffFillAlpha_Leave(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Empty handler; clicking the tab changes nothing here.
        /// </summary>
        private void tabEffect_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Delegates to `doAddWPFile` so the dialog logic can be reached from elsewhere.
        /// </summary>
        private void btnWpListAdd_Click(object sender, EventArgs e)
        {
            doAddWPFile();
        }

        /// <summary>
        /// 壁紙ファイルを追加処理
        /// </summary>
        private void doAddWPFile()
        {
            // A null filter falls back to a built-in list of image patterns. An empty filter
            // becomes "none", a pattern that matches nothing, leaving only the All Files entry
            // useful.
            string initdir = null;
            string filter = mWPFileExt.GetPictOpenFileExtFilter(); // 画像設定対象のファイル拡張子
            if (filter == null)
            {
                filter = "*.bmp;*.jpg;*jpeg;*.gif;*.png";
            }
            else if (filter == "")
            { // この画像を設定しない
                filter = "none";
            }
            // The result has two entries in the "label(pattern)|pattern" form: the image patterns
            // first, then *.*. `FilterIndex` 1 selects the first one.
            string myFilter = IxsaNix.Properties.Resources.extFiltWPStr
                + "(" + filter + ")|" + filter
                + "|" + IxsaNix.Properties.Resources.extFiltAllStr
                + "(*.*)|*.*";
            // ------
            string defaultext = ".jpg";
            // The folder used last is reused; if it is unset or empty, the user's Pictures folder
            // is used instead.
            if (mConfig.InitDirectory != null) {
                initdir = mConfig.InitDirectory;
            }
            if ((initdir == null) || (initdir == ""))
            {
                initdir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }
            string wpgrpname = mConfig.getCurrentWpGrpName();
            //---- show OpenFileDialog
            OpenFileDialog dlg = new OpenFileDialog();
            // The dialog title names the current wallpaper group, so the user can see which list
            // the files will join.
            dlg.Title = string.Format(IxsaNix.Properties.Resources.addWPFileMsgFmt, wpgrpname);
            dlg.InitialDirectory = initdir;
            dlg.Filter = myFilter;
            dlg.FilterIndex = 1;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = defaultext;
            // Several files can be chosen at once, and each is checked on its own below.
            dlg.Multiselect = true;
            //---
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // If there is no current list, the user's selection is dropped silently and
                // nothing is added.
                WPGroups.WPList curwplst = mConfig.getCurrentWpList();
                if (curwplst != null)
                {
                    // The item count before adding is kept so that `listBoxWp_DisplayHScroll` can
                    // compare old and new counts after the batch.
                    int oldcnt = listBoxWp.Items.Count;
                    // `BeginUpdate`/`EndUpdate` stop the list box from repainting for each added
                    // item.
                    listBoxWp.BeginUpdate();
                    int adcount = 0;
                    string[] sfiles = dlg.FileNames;
                    foreach (string path in sfiles)
                    {
                        // Each extension is checked again because the All Files filter can return
                        // any file; paths that fail `checkFileExt` are skipped without a message.
                        string ext = System.IO.Path.GetExtension(path); // 拡張子を得る
                        if (mWPFileExt.checkFileExt(ext)) // ext: .xxxx
                        {
                            // The path goes into both the stored list and the visible list box,
                            // keeping the two in the same order.
                            curwplst.Add(path);
                            listBoxWp_Add(path);
                            // 最初の1枚のディレクトリを記憶する(再利用のため)
                            if (adcount == 0)
                            {
                                // `adcount` counts only accepted files, so the folder of the first
                                // accepted file is stored, not the first selected one.
                                // `GetDirectoryName` returns null for a root path, and then the
                                // previous folder is kept.
                                string dir = System.IO.Path.GetDirectoryName(path);
                                if (dir != null)
                                {
                                    mConfig.InitDirectory = dir; 
                                }
                            }
                            adcount++;
                        }
                    }
                    listBoxWp_DisplayHScroll(oldcnt, listBoxWp.Items.Count);
                    listBoxWp.EndUpdate();
                    // The list cache is cleared only when at least one file was accepted; a
                    // selection of only rejected files leaves it untouched.
                    if (adcount > 0)
                    { // 指定の壁紙が追加された場合
                        curwplst.Cache_Clear();
                    }

                }
            }
            // ------
        }

        /// <summary>
        /// Delegates to `doAddWPFolder`, which does the folder-based variant of adding wallpapers.
        /// </summary>
        private void btnWpListFolderAdd_Click(object sender, EventArgs e)
        {
            doAddWPFolder();
        }
    }
}
