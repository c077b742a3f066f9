/*
 * Loads the form's saved settings into its controls when it is first shown, reads the laser and
 * wire tint presets from text files in the program's folder, and writes the settings and the
 * active presets back when it closes. Form0Shown fills the 32-slot laser_power/laser_color and
 * wire_speed/wire_color tables and the preset lists, and Form0Closing later saves them, so both
 * methods must keep the same slot order and the same preset file layout. When a handler is
 * attached relative to when its control's value is set decides which restores run that handler. A
 * single dropped file, or the first entry of args at startup, is opened through im_open; on
 * success, the default output names follow the image's name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace image_to_gcode
{
	public partial class Form0
	{
		/// <summary>
		/// Runs when the form is first shown. If a handler is attached before a value is assigned,
		/// the assignment runs that handler whenever it changes the control. If the handler is
		/// attached afterwards, restoring the saved value runs nothing. Keep this order in mind
		/// when adding a setting.
		/// </summary>
		void Form0Shown(object sender, EventArgs e) {
			// The menu and toolbar commands and the settings panel start disabled, and the
			// progress bars and status items start hidden. Nothing in this method turns them back
			// on.
			this.m_reload.Enabled = false;
			this.m_gcode.Enabled = false;
			this.m_close.Enabled = false;
			this.m_save_bmp.Enabled = false;
			this.m_crop_white.Enabled = false;
			this.m_send.Enabled = false;
			this.t_gcode.Enabled = false;
			this.t_send.Enabled = false;
			this.tableLayoutPanel1.Enabled = false;
			this.toolStripProgressBar0.Visible = false;
			this.toolStripSeparator1.Visible = false;
			this.toolStripStatusLabel1.Visible = false;
			this.toolStripSeparator2.Visible = false;
			this.toolStripStatusLabel2.Visible = false;
			this.toolStripSeparator3.Visible = false;
			this.toolStripStatusLabel3.Visible = false;
			this.toolStripSeparator4.Visible = false;
			this.toolStripStatusLabel4.Visible = false;
			this.toolStripSeparator5.Visible = false;
			this.toolStripStatusLabel5.Visible = false;
			this.toolStripProgressBar1.Visible = false;
			
			// The dithering index is restored before any SelectedIndexChanged handler is attached,
			// so this assignment runs no handler.
			comb_dithering.SelectedIndex = Properties.Settings.Default.img_dithering;
			chk_bw_pallete.CheckedChanged += CheckBox1CheckedChanged;
			// The handler is attached first, so setting Checked runs it when the value differs
			// from the designer state. The box is forced on when the presets2 folder, which holds
			// the laser presets read below, does not exist, whatever the saved setting says.
			chk_bw_pallete.Checked = Properties.Settings.Default.img_bw_pallete || !Directory.Exists(Application.StartupPath+"\\presets2");
			im_dpi_y = Properties.Settings.Default.img_dpi_y;
			im_dpi_x = Properties.Settings.Default.img_dpi_x;
			// Shows the gamma bar's value divided by 100 with one decimal. For example, a bar
			// value of 150 is shown as "1.5".
			v_gamma.Text = ((double)tbar_gamma.Value/100).ToString("0.0");
			// As with the palette box, the handler is attached before the restore, so it sees the
			// restored value.
			checkBox2.CheckedChanged += CheckBox2CheckedChanged;
			checkBox2.Checked = Properties.Settings.Default.checkbox2_checked;
			// The "0.###" format keeps at most three decimals and drops trailing zeros, so 300
			// shows as "300" and 254.5 as "254.5".
			txt_dpi_y.Text = im_dpi_y.ToString("0.###");
			txt_dpi_x.Text = im_dpi_x.ToString("0.###");
			img_interpolation.SelectedIndex =  Properties.Settings.Default.img_interpolation;
			// These handlers are attached after both indexes above are set, so restoring those
			// indexes does not run them.
			comb_dithering.SelectedIndexChanged += ComboBox1SelectedIndexChanged;
			img_interpolation.SelectedIndexChanged += ComboBox1SelectedIndexChanged;
			chk_invert_colors.CheckedChanged += CheckBox1CheckedChanged;
			chk_sharpen_filter.CheckedChanged += CheckBox1CheckedChanged;
			chk_aspect_ratio.CheckedChanged += CheckBox3CheckedChanged;
			
			// Scroll is raised when the user moves a bar, not when Value is set in code.
			tbar_threshold.Scroll += TrackBar1Scroll;
			tbar_brightness.Scroll += TrackBar1Scroll;
			tbar_contrast.Scroll += TrackBar1Scroll;
			tbar_gamma.Scroll += TrackBar1Scroll;
			// These handlers are attached after the DPI text is filled in, so the restored DPI
			// values do not trigger them. This method never fills the offset and size boxes.
			txt_dpi_x.TextChanged += TextBox2TextChanged;
			txt_dpi_y.TextChanged += TextBox2TextChanged;
			txt_offset_x.TextChanged += OffsetTextChanged;
			txt_offset_y.TextChanged += OffsetTextChanged;
			txt_width.TextChanged += SizeTextChanged;
			txt_height.TextChanged += SizeTextChanged;
			
			// The laser job fields are filled while their TextChanged handlers are still detached.
			// The handlers are attached further down, so these loads stay silent.
			txt_laser_spd.Text        = Properties.Settings.Default.laser_speed.ToString();
			txt_laser_pwr.Text        = Properties.Settings.Default.laser_power.ToString();
			txt_laser_accel.Text      = Properties.Settings.Default.laser_accel.ToString();
			txt_laser_offset.Text     = Properties.Settings.Default.laser_offset.ToString();
			// The handler is attached before Checked is restored, so the restore runs it. The
			// speed-up box below follows the same order.
			chk_laser_scan_dot.CheckedChanged += CheckBox1CheckedChanged;
			chk_laser_scan_dot.Checked= Properties.Settings.Default.laser_scan_dot;
			txt_laser_burn_time.Text  = Properties.Settings.Default.laser_burn_time.ToString();
			// chk_laser_bidir gets its handler only later, so this restore runs nothing.
			chk_laser_bidir.Checked   = Properties.Settings.Default.laser_bidir;
			chk_laser_speedup.CheckedChanged += CheckBox1CheckedChanged;
			chk_laser_speedup.Checked = Properties.Settings.Default.laser_speedup;
			txt_laser_speedup_spd.Text = Properties.Settings.Default.laser_speedup_speed.ToString();
			txt_laser_speedup_dist.Text= Properties.Settings.Default.laser_speedup_distance.ToString();
			comb_laser_passes.Text = Properties.Settings.Default.laser_passes.ToString();
			// The origin index is set before its handler is attached.
			comb_laser_origin.SelectedIndex = Properties.Settings.Default.laser_origin;
			comb_laser_origin.SelectedIndexChanged += ComboBox1SelectedIndexChanged;
			
			// The preset name is set before the preset list is filled. It is matched against the
			// list again once the preset files are loaded.
			laser_preset.Text = Properties.Settings.Default.laser_tint_preset;
			// Holds the number of table slots in use, cast to byte. The tables themselves always
			// have 32 slots.
			laser_n_color = (byte)Properties.Settings.Default.laser_tint_count;
			// All 32 laser table boxes share one handler. The values below go into arrays, not
			// into these boxes, so they raise nothing.
			for (int i = 0; i < 32; ++i) {
				laserTextBox[i].TextChanged += TextBox3TextChanged;
			}
			
			// All 32 slots are restored even when fewer are in use, matching the 32 slots written
			// back on closing.
			laser_power[ 0]=Properties.Settings.Default.laser_pwr_1 ; laser_color[ 0]=Properties.Settings.Default.laser_tint_1 ;
			laser_power[ 1]=Properties.Settings.Default.laser_pwr_2 ; laser_color[ 1]=Properties.Settings.Default.laser_tint_2 ;
			laser_power[ 2]=Properties.Settings.Default.laser_pwr_3 ; laser_color[ 2]=Properties.Settings.Default.laser_tint_3 ;
			laser_power[ 3]=Properties.Settings.Default.laser_pwr_4 ; laser_color[ 3]=Properties.Settings.Default.laser_tint_4 ;
			laser_power[ 4]=Properties.Settings.Default.laser_pwr_5 ; laser_color[ 4]=Properties.Settings.Default.laser_tint_5 ;
			laser_power[ 5]=Properties.Settings.Default.laser_pwr_6 ; laser_color[ 5]=Properties.Settings.Default.laser_tint_6 ;
			laser_power[ 6]=Properties.Settings.Default.laser_pwr_7 ; laser_color[ 6]=Properties.Settings.Default.laser_tint_7 ;
			laser_power[ 7]=Properties.Settings.Default.laser_pwr_8 ; laser_color[ 7]=Properties.Settings.Default.laser_tint_8 ;
			laser_power[ 8]=Properties.Settings.Default.laser_pwr_9 ; laser_color[ 8]=Properties.Settings.Default.laser_tint_9 ;
			laser_power[ 9]=Properties.Settings.Default.laser_pwr_10; laser_color[ 9]=Properties.Settings.Default.laser_tint_10;
			laser_power[10]=Properties.Settings.Default.laser_pwr_11; laser_color[10]=Properties.Settings.Default.laser_tint_11;
			laser_power[11]=Properties.Settings.Default.laser_pwr_12; laser_color[11]=Properties.Settings.Default.laser_tint_12;
			laser_power[12]=Properties.Settings.Default.laser_pwr_13; laser_color[12]=Properties.Settings.Default.laser_tint_13;
			laser_power[13]=Properties.Settings.Default.laser_pwr_14; laser_color[13]=Properties.Settings.Default.laser_tint_14;
			laser_power[14]=Properties.Settings.Default.laser_pwr_15; laser_color[14]=Properties.Settings.Default.laser_tint_15;
			laser_power[15]=Properties.Settings.Default.laser_pwr_16; laser_color[15]=Properties.Settings.Default.laser_tint_16;
			laser_power[16]=Properties.Settings.Default.laser_pwr_17; laser_color[16]=Properties.Settings.Default.laser_tint_17;
			laser_power[17]=Properties.Settings.Default.laser_pwr_18; laser_color[17]=Properties.Settings.Default.laser_tint_18;
			laser_power[18]=Properties.Settings.Default.laser_pwr_19; laser_color[18]=Properties.Settings.Default.laser_tint_19;
			laser_power[19]=Properties.Settings.Default.laser_pwr_20; laser_color[19]=Properties.Settings.Default.laser_tint_20;
			laser_power[20]=Properties.Settings.Default.laser_pwr_21; laser_color[20]=Properties.Settings.Default.laser_tint_21;
			laser_power[21]=Properties.Settings.Default.laser_pwr_22; laser_color[21]=Properties.Settings.Default.laser_tint_22;
			laser_power[22]=Properties.Settings.Default.laser_pwr_23; laser_color[22]=Properties.Settings.Default.laser_tint_23;
			laser_power[23]=Properties.Settings.Default.laser_pwr_24; laser_color[23]=Properties.Settings.Default.laser_tint_24;
			laser_power[24]=Properties.Settings.Default.laser_pwr_25; laser_color[24]=Properties.Settings.Default.laser_tint_25;
			laser_power[25]=Properties.Settings.Default.laser_pwr_26; laser_color[25]=Properties.Settings.Default.laser_tint_26;
			laser_power[26]=Properties.Settings.Default.laser_pwr_27; laser_color[26]=Properties.Settings.Default.laser_tint_27;
			laser_power[27]=Properties.Settings.Default.laser_pwr_28; laser_color[27]=Properties.Settings.Default.laser_tint_28;
			laser_power[28]=Properties.Settings.Default.laser_pwr_29; laser_color[28]=Properties.Settings.Default.laser_tint_29;
			laser_power[29]=Properties.Settings.Default.laser_pwr_30; laser_color[29]=Properties.Settings.Default.laser_tint_30;
			laser_power[30]=Properties.Settings.Default.laser_pwr_31; laser_color[30]=Properties.Settings.Default.laser_tint_31;
			laser_power[31]=Properties.Settings.Default.laser_pwr_32; laser_color[31]=Properties.Settings.Default.laser_tint_32;
			
			// The wire speed table follows the same scheme as the laser table: a name, a count, 32
			// boxes with one handler, and 32 restored slots.
			wire_preset.Text = Properties.Settings.Default.wire_tint_preset;
			wire_n_color = (byte)Properties.Settings.Default.wire_tint_count;
			for (int i = 0; i < 32; ++i) {
				wireTextBox[i].TextChanged += TextBox3TextChanged;
			}
			
			wire_speed[ 0]=Properties.Settings.Default.wire_spd_1 ; wire_color[ 0]=Properties.Settings.Default.wire_tint_1 ;
			wire_speed[ 1]=Properties.Settings.Default.wire_spd_2 ; wire_color[ 1]=Properties.Settings.Default.wire_tint_2 ;
			wire_speed[ 2]=Properties.Settings.Default.wire_spd_3 ; wire_color[ 2]=Properties.Settings.Default.wire_tint_3 ;
			wire_speed[ 3]=Properties.Settings.Default.wire_spd_4 ; wire_color[ 3]=Properties.Settings.Default.wire_tint_4 ;
			wire_speed[ 4]=Properties.Settings.Default.wire_spd_5 ; wire_color[ 4]=Properties.Settings.Default.wire_tint_5 ;
			wire_speed[ 5]=Properties.Settings.Default.wire_spd_6 ; wire_color[ 5]=Properties.Settings.Default.wire_tint_6 ;
			wire_speed[ 6]=Properties.Settings.Default.wire_spd_7 ; wire_color[ 6]=Properties.Settings.Default.wire_tint_7 ;
			wire_speed[ 7]=Properties.Settings.Default.wire_spd_8 ; wire_color[ 7]=Properties.Settings.Default.wire_tint_8 ;
			wire_speed[ 8]=Properties.Settings.Default.wire_spd_9 ; wire_color[ 8]=Properties.Settings.Default.wire_tint_9 ;
			wire_speed[ 9]=Properties.Settings.Default.wire_spd_10; wire_color[ 9]=Properties.Settings.Default.wire_tint_10;
			wire_speed[10]=Properties.Settings.Default.wire_spd_11; wire_color[10]=Properties.Settings.Default.wire_tint_11;
			wire_speed[11]=Properties.Settings.Default.wire_spd_12; wire_color[11]=Properties.Settings.Default.wire_tint_12;
			wire_speed[12]=Properties.Settings.Default.wire_spd_13; wire_color[12]=Properties.Settings.Default.wire_tint_13;
			wire_speed[13]=Properties.Settings.Default.wire_spd_14; wire_color[13]=Properties.Settings.Default.wire_tint_14;
			wire_speed[14]=Properties.Settings.Default.wire_spd_15; wire_color[14]=Properties.Settings.Default.wire_tint_15;
			wire_speed[15]=Properties.Settings.Default.wire_spd_16; wire_color[15]=Properties.Settings.Default.wire_tint_16;
			wire_speed[16]=Properties.Settings.Default.wire_spd_17; wire_color[16]=Properties.Settings.Default.wire_tint_17;
			wire_speed[17]=Properties.Settings.Default.wire_spd_18; wire_color[17]=Properties.Settings.Default.wire_tint_18;
			wire_speed[18]=Properties.Settings.Default.wire_spd_19; wire_color[18]=Properties.Settings.Default.wire_tint_19;
			wire_speed[19]=Properties.Settings.Default.wire_spd_20; wire_color[19]=Properties.Settings.Default.wire_tint_20;
			wire_speed[20]=Properties.Settings.Default.wire_spd_21; wire_color[20]=Properties.Settings.Default.wire_tint_21;
			wire_speed[21]=Properties.Settings.Default.wire_spd_22; wire_color[21]=Properties.Settings.Default.wire_tint_22;
			wire_speed[22]=Properties.Settings.Default.wire_spd_23; wire_color[22]=Properties.Settings.Default.wire_tint_23;
			wire_speed[23]=Properties.Settings.Default.wire_spd_24; wire_color[23]=Properties.Settings.Default.wire_tint_24;
			wire_speed[24]=Properties.Settings.Default.wire_spd_25; wire_color[24]=Properties.Settings.Default.wire_tint_25;
			wire_speed[25]=Properties.Settings.Default.wire_spd_26; wire_color[25]=Properties.Settings.Default.wire_tint_26;
			wire_speed[26]=Properties.Settings.Default.wire_spd_27; wire_color[26]=Properties.Settings.Default.wire_tint_27;
			wire_speed[27]=Properties.Settings.Default.wire_spd_28; wire_color[27]=Properties.Settings.Default.wire_tint_28;
			wire_speed[28]=Properties.Settings.Default.wire_spd_29; wire_color[28]=Properties.Settings.Default.wire_tint_29;
			wire_speed[29]=Properties.Settings.Default.wire_spd_30; wire_color[29]=Properties.Settings.Default.wire_tint_30;
			wire_speed[30]=Properties.Settings.Default.wire_spd_31; wire_color[30]=Properties.Settings.Default.wire_tint_31;
			wire_speed[31]=Properties.Settings.Default.wire_spd_32; wire_color[31]=Properties.Settings.Default.wire_tint_32;
			
			// wire_unidir's handler is attached before its restore, so the restore runs it.
			// wire_right_to_left gets its handler only later, so its restore stays silent.
			wire_unidir.CheckedChanged += CheckBox1CheckedChanged;
			wire_unidir.Checked = Properties.Settings.Default.wire_unidir;
			wire_right_to_left.Checked = Properties.Settings.Default.wire_right_to_left;
			txt_wire_heat_delay.Text = Properties.Settings.Default.wire_heat_delay.ToString();
			// comb_nichrome_origin's handler is attached after this restore.
			comb_nichrome_origin.SelectedIndex = Properties.Settings.Default.wire_origin;
			// The handler is attached before the index is set, so restoring the clean-strip
			// position runs it. The stored value is cast to int for SelectedIndex.
			comb_wire_clean_strip.SelectedIndexChanged += ComboBox1SelectedIndexChanged;
			comb_wire_clean_strip.SelectedIndex = (int)Properties.Settings.Default.wire_clean_strip_pos;
			txt_wire_clean_strip_width.Text   = Properties.Settings.Default.wire_clean_strip_width.ToString();
			txt_wire_clean_strip_spd.Text     = Properties.Settings.Default.wire_clean_strip_speed.ToString();
			txt_wire_clean_width.Text         = Properties.Settings.Default.wire_clean_width.ToString();
			txt_wire_clean_spd.Text           = Properties.Settings.Default.wire_clean_spd.ToString();
			comb_wire_clean_cycles.Text       = Properties.Settings.Default.wire_clean_cycles.ToString();
			// Each radio button gets its handler before its Checked value is set, so the handler
			// runs during the restore. A stored strategy of 0, 1 or 2 checks exactly one button;
			// any other value leaves the designer's choice in place.
			wire_clean_strategy_always.CheckedChanged += RadioButton1CheckedChanged;
			wire_clean_strategy_always.Checked       = (Properties.Settings.Default.wire_clean_strategy == 0);
			wire_clean_strategy_after_n_rows.CheckedChanged += RadioButton1CheckedChanged;
			wire_clean_strategy_after_n_rows.Checked = (Properties.Settings.Default.wire_clean_strategy == 1);
			wire_clean_strategy_dist.CheckedChanged += RadioButton1CheckedChanged;
			wire_clean_strategy_dist.Checked         = (Properties.Settings.Default.wire_clean_strategy == 2);
			comb_wire_rows_count.Text = Properties.Settings.Default.wire_clean_strategy_skip_rows_val.ToString();
			txt_wire_dist.Text = Properties.Settings.Default.wire_clean_strategy_distance_val.ToString();
			
			// From here, the job fields restored above get their handlers, so those earlier
			// restores did not run them.
			txt_laser_spd.TextChanged += TextBox1TextChanged;
			txt_laser_pwr.TextChanged += TextBox1TextChanged;
			txt_laser_accel.TextChanged += TextBox1TextChanged;
			txt_laser_offset.TextChanged += TextBox1TextChanged;
			txt_laser_burn_time.TextChanged += TextBox1TextChanged;
			chk_laser_bidir.CheckedChanged += CheckBox1CheckedChanged;
			txt_laser_speedup_spd.TextChanged += TextBox1TextChanged;
			txt_laser_speedup_dist.TextChanged += TextBox1TextChanged;
			comb_laser_passes.TextChanged += ComboBox1TextChanged;
			
			wire_right_to_left.CheckedChanged += CheckBox1CheckedChanged;
			txt_wire_heat_delay.TextChanged += TextBox1TextChanged;
			comb_nichrome_origin.SelectedIndexChanged += ComboBox1SelectedIndexChanged;
			txt_wire_clean_strip_width.TextChanged += TextBox1TextChanged;
			txt_wire_clean_strip_spd.TextChanged += TextBox1TextChanged;
			txt_wire_clean_width.TextChanged += TextBox1TextChanged;
			txt_wire_clean_spd.TextChanged += TextBox1TextChanged;
			comb_wire_clean_cycles.TextChanged += ComboBox1TextChanged;
			comb_wire_rows_count.TextChanged += ComboBox1TextChanged;
			txt_wire_dist.TextChanged += TextBox1TextChanged;
			
			// The contour radio buttons and the contour speed and power boxes get their handlers
			// before their values are restored, so restoring these values runs the handlers.
			rb_cont_img.CheckedChanged += RadioButton1CheckedChanged;
			rb_cont_work_area.CheckedChanged += RadioButton1CheckedChanged;
			rb_cont_none.CheckedChanged += RadioButton1CheckedChanged;
			
			txt_cont_spd.TextChanged += TextBox1TextChanged;
			txt_cont_pwr.TextChanged += TextBox1TextChanged;
			
			// A stored mode of 0, 1 or 2 checks "none", "image" or "work area" respectively. Any
			// other value leaves the designer's choice in place.
			rb_cont_none.Checked = (Properties.Settings.Default.contour_mode == 0);
			rb_cont_img.Checked = (Properties.Settings.Default.contour_mode == 1);
			rb_cont_work_area.Checked = (Properties.Settings.Default.contour_mode == 2);
			txt_cont_spd.Text = Properties.Settings.Default.contour_speed.ToString();
			txt_cont_pwr.Text = Properties.Settings.Default.contour_power.ToString();
			
			
			// The capacity of 20 is only the initial size; the list grows as needed.
			List<laserPreset_t> tempPreset = new List<laserPreset_t>(20);
			try {
				// Presets are listed in order of file creation time. If the folder is missing,
				// GetFiles throws, and the outer catch then skips the whole laser list.
				var files = Directory.GetFiles(Application.StartupPath+"\\presets2\\", "*.txt", SearchOption.TopDirectoryOnly).OrderBy(d => new FileInfo(d).CreationTime);
				foreach (string fname in files) {
					// Any failure inside this try drops only the current file. Causes include a
					// bad number, a line without a comma, a file shorter than two lines, or a
					// color that breaks the ordering rules below.
					try {
						laserPreset_t lp;
						using (StreamReader str = new StreamReader(fname)) {
							// A preset file's first line is the name shown in the list. Each
							// following line is "color,power" for one tint, parsed with the form's
							// culture.
							lp.f_path = fname;
							lp.text = str.ReadLine();
							lp.color = new byte[32];
							lp.power = new float[32];
							string buf;
							string[] splitted;
							buf = str.ReadLine();
							splitted = buf.Split(",".ToCharArray());
							lp.color[0] = byte.Parse(splitted[0], culture);
							// The first color must be below 255.
							if (lp.color[0] == 255) throw new Exception();
							lp.power[0] = float.Parse(splitted[1], culture);
							int i;
							// Up to 31 more lines are read, for at most 32 entries in total; lines
							// after that are ignored. Colors must strictly decrease, so 200, 120,
							// 0 is accepted but 200, 200 is rejected.
							for (i = 1; i < 32; ++i) {
								buf = str.ReadLine();
								if (buf == null) break;
								splitted = buf.Split(",".ToCharArray());
								lp.color[i] = byte.Parse(splitted[0], culture);
								if (lp.color[i] >= lp.color[i-1]) throw new Exception();
								lp.power[i] = float.Parse(splitted[1], culture);
							}
							// i holds the number of entries read. With three data lines, the loop
							// stops at the null on i = 3, so n_color is 3; a full table gives 32.
							lp.n_color = (byte)i;
						}
						tempPreset.Add(lp);
					} catch (Exception) {}
				}
				// Only files that parsed reach the array, and their names are added to the combo
				// box in the same order.
				laserPreset = new laserPreset_t[tempPreset.Count];
				tempPreset.CopyTo(laserPreset);
				tempPreset = null;
				for (int i = 0; i < laserPreset.Length; ++i) {
					laser_preset.Items.Add(laserPreset[i].text);
				}
			} catch (Exception) {}
			// Selects the saved preset by name. LaserPresetChanged is then called once by hand,
			// because its handlers are attached only afterwards and this assignment raises neither
			// of them.
			laser_preset.SelectedItem = Properties.Settings.Default.laser_tint_preset;
			LaserPresetChanged(laser_preset, EventArgs.Empty);
			laser_preset.TextChanged += LaserPresetTextChanged;
			laser_preset.SelectionChangeCommitted += LaserPresetChanged;
			
			try {
				// Wire presets come from the presets folder and are also sorted by creation time.
				// They use the same layout: a name line, then one "color,speed" line per entry.
				var files = Directory.GetFiles(Application.StartupPath+"\\presets\\", "*.txt", SearchOption.TopDirectoryOnly).OrderBy(d => new FileInfo(d).CreationTime);
				foreach (string fname in files) {
					try {
						wirePreset_t lp;
						using (StreamReader str = new StreamReader(fname)) {
							lp.f_path = fname;
							string buf;
							// The name is stored as a one-element array. Only its first entry is
							// read, both here and when closing.
							lp.text = new string[1] { str.ReadLine() };
							lp.color = new byte[32];
							lp.speed = new float[32];
							buf = str.ReadLine();
							string[] splitted = buf.Split(",".ToCharArray());
							lp.color[0] = byte.Parse(splitted[0], culture);
							// Unlike a laser preset, a wire preset's first color must be exactly
							// 255.
							if (lp.color[0] != 255) throw new Exception();
							lp.speed[0] = float.Parse(splitted[1], culture);
							int i;
							for (i = 1; i < 32; ++i) {
								buf = str.ReadLine();
								if (buf == null) break;
								splitted = buf.Split(",".ToCharArray());
								lp.color[i] = byte.Parse(splitted[0], culture);
								// Colors must fall strictly, for example 255, 128, 0.
								if (lp.color[i] >= lp.color[i-1]) throw new Exception();
								lp.speed[i] = float.Parse(splitted[1], culture);
							}
							lp.n_color = (byte)i;
							// A file holding only the 255 line is dropped, because at least two
							// entries are needed. For example, the lines "255,100" and "0,500"
							// give n_color 2.
							if (i == 1) throw new Exception();
						}
						// Parsed presets are added straight to the existing wirePreset list.
						wirePreset.Add(lp);
					} catch (Exception) {}
				}
				for (int i = 0; i < wirePreset.Count; ++i) {
					wire_preset.Items.Add(wirePreset[i].text[0]);
				}
			} catch (Exception) {}
			// The saved wire preset is selected and applied the same way as the laser preset, with
			// its handlers attached afterwards.
			wire_preset.SelectedItem = Properties.Settings.Default.wire_tint_preset;
			WirePresetChanged(wire_preset, EventArgs.Empty);
			wire_preset.TextChanged += WirePresetTextChanged;
			wire_preset.SelectionChangeCommitted += WirePresetChanged;
			
			// High priority speeds up image processing and streaming, at the cost of other
			// processes on the machine. Where raising it needs a privilege the user lacks (any
			// user but root on Linux), the program keeps its normal priority.
			try { Process.GetCurrentProcess().PriorityClass=ProcessPriorityClass.High; } catch (System.ComponentModel.Win32Exception) {}
			// When args holds at least one entry, the first entry is opened as if it had been
			// dropped on the form.
			if (args.Length > 0) {
				// The previous dialog file name is kept so it can be put back if opening fails.
				string old = openFileDialog1.FileName;
				openFileDialog1.FileName = args[0];
				// im_open(false) reports whether opening succeeded. On success, the save dialogs
				// default to the image's base name, so "photo.jpg" gives "photo.nc" and
				// "photo.bmp".
				if (im_open(false)) {
					string filename = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
					saveFileDialog2.FileName = filename+".nc";
					saveFileDialog3.FileName = filename+".bmp";
				} else {
					openFileDialog1.FileName = old;
				}
			}
		}
		
		/// <summary>
		/// When the form closes, saves the window state, the restored values and both tint tables,
		/// then rewrites the active preset files.
		/// </summary>
		void Form0Closing(object sender, FormClosingEventArgs e) {
			Properties.Settings.Default.app_maximized = (this.WindowState == FormWindowState.Maximized);
			// Position and size are stored only in the normal state, so a maximized or minimized
			// window does not overwrite the last normal bounds. The maximized flag is stored
			// separately above.
			if (this.WindowState == FormWindowState.Normal) {
				Properties.Settings.Default.app_left   = this.Left;
				Properties.Settings.Default.app_top    = this.Top;
				Properties.Settings.Default.app_height = this.Height;
				Properties.Settings.Default.app_width  = this.Width;
			}
			Properties.Settings.Default.checkbox2_checked	= checkBox2.Checked;
			Properties.Settings.Default.img_dpi_y				= im_dpi_y;
			Properties.Settings.Default.img_dpi_x				= im_dpi_x;
			
			// All 32 slots are written whatever laser_n_color is, mirroring the load in
			// Form0Shown.
			Properties.Settings.Default.laser_tint_preset = laser_preset.Text;
			Properties.Settings.Default.laser_tint_count = laser_n_color;
			Properties.Settings.Default.laser_pwr_1  = laser_power[ 0]; Properties.Settings.Default.laser_tint_1  = laser_color[ 0];
			Properties.Settings.Default.laser_pwr_2  = laser_power[ 1]; Properties.Settings.Default.laser_tint_2  = laser_color[ 1];
			Properties.Settings.Default.laser_pwr_3  = laser_power[ 2]; Properties.Settings.Default.laser_tint_3  = laser_color[ 2];
			Properties.Settings.Default.laser_pwr_4  = laser_power[ 3]; Properties.Settings.Default.laser_tint_4  = laser_color[ 3];
			Properties.Settings.Default.laser_pwr_5  = laser_power[ 4]; Properties.Settings.Default.laser_tint_5  = laser_color[ 4];
			Properties.Settings.Default.laser_pwr_6  = laser_power[ 5]; Properties.Settings.Default.laser_tint_6  = laser_color[ 5];
			Properties.Settings.Default.laser_pwr_7  = laser_power[ 6]; Properties.Settings.Default.laser_tint_7  = laser_color[ 6];
			Properties.Settings.Default.laser_pwr_8  = laser_power[ 7]; Properties.Settings.Default.laser_tint_8  = laser_color[ 7];
			Properties.Settings.Default.laser_pwr_9  = laser_power[ 8]; Properties.Settings.Default.laser_tint_9  = laser_color[ 8];
			Properties.Settings.Default.laser_pwr_10 = laser_power[ 9]; Properties.Settings.Default.laser_tint_10 = laser_color[ 9];
			Properties.Settings.Default.laser_pwr_11 = laser_power[10]; Properties.Settings.Default.laser_tint_11 = laser_color[10];
			Properties.Settings.Default.laser_pwr_12 = laser_power[11]; Properties.Settings.Default.laser_tint_12 = laser_color[11];
			Properties.Settings.Default.laser_pwr_13 = laser_power[12]; Properties.Settings.Default.laser_tint_13 = laser_color[12];
			Properties.Settings.Default.laser_pwr_14 = laser_power[13]; Properties.Settings.Default.laser_tint_14 = laser_color[13];
			Properties.Settings.Default.laser_pwr_15 = laser_power[14]; Properties.Settings.Default.laser_tint_15 = laser_color[14];
			Properties.Settings.Default.laser_pwr_16 = laser_power[15]; Properties.Settings.Default.laser_tint_16 = laser_color[15];
			Properties.Settings.Default.laser_pwr_17 = laser_power[16]; Properties.Settings.Default.laser_tint_17 = laser_color[16];
			Properties.Settings.Default.laser_pwr_18 = laser_power[17]; Properties.Settings.Default.laser_tint_18 = laser_color[17];
			Properties.Settings.Default.laser_pwr_19 = laser_power[18]; Properties.Settings.Default.laser_tint_19 = laser_color[18];
			Properties.Settings.Default.laser_pwr_20 = laser_power[19]; Properties.Settings.Default.laser_tint_20 = laser_color[19];
			Properties.Settings.Default.laser_pwr_21 = laser_power[20]; Properties.Settings.Default.laser_tint_21 = laser_color[20];
			Properties.Settings.Default.laser_pwr_22 = laser_power[21]; Properties.Settings.Default.laser_tint_22 = laser_color[21];
			Properties.Settings.Default.laser_pwr_23 = laser_power[22]; Properties.Settings.Default.laser_tint_23 = laser_color[22];
			Properties.Settings.Default.laser_pwr_24 = laser_power[23]; Properties.Settings.Default.laser_tint_24 = laser_color[23];
			Properties.Settings.Default.laser_pwr_25 = laser_power[24]; Properties.Settings.Default.laser_tint_25 = laser_color[24];
			Properties.Settings.Default.laser_pwr_26 = laser_power[25]; Properties.Settings.Default.laser_tint_26 = laser_color[25];
			Properties.Settings.Default.laser_pwr_27 = laser_power[26]; Properties.Settings.Default.laser_tint_27 = laser_color[26];
			Properties.Settings.Default.laser_pwr_28 = laser_power[27]; Properties.Settings.Default.laser_tint_28 = laser_color[27];
			Properties.Settings.Default.laser_pwr_29 = laser_power[28]; Properties.Settings.Default.laser_tint_29 = laser_color[28];
			Properties.Settings.Default.laser_pwr_30 = laser_power[29]; Properties.Settings.Default.laser_tint_30 = laser_color[29];
			Properties.Settings.Default.laser_pwr_31 = laser_power[30]; Properties.Settings.Default.laser_tint_31 = laser_color[30];
			Properties.Settings.Default.laser_pwr_32 = laser_power[31]; Properties.Settings.Default.laser_tint_32 = laser_color[31];
			
			// The wire table is saved the same way, with all 32 slots whatever wire_n_color is.
			Properties.Settings.Default.wire_tint_preset = wire_preset.Text;
			Properties.Settings.Default.wire_tint_count = wire_n_color;
			Properties.Settings.Default.wire_spd_1   = wire_speed[ 0]; Properties.Settings.Default.wire_tint_1   = wire_color[ 0];
			Properties.Settings.Default.wire_spd_2   = wire_speed[ 1]; Properties.Settings.Default.wire_tint_2   = wire_color[ 1];
			Properties.Settings.Default.wire_spd_3   = wire_speed[ 2]; Properties.Settings.Default.wire_tint_3   = wire_color[ 2];
			Properties.Settings.Default.wire_spd_4   = wire_speed[ 3]; Properties.Settings.Default.wire_tint_4   = wire_color[ 3];
			Properties.Settings.Default.wire_spd_5   = wire_speed[ 4]; Properties.Settings.Default.wire_tint_5   = wire_color[ 4];
			Properties.Settings.Default.wire_spd_6   = wire_speed[ 5]; Properties.Settings.Default.wire_tint_6   = wire_color[ 5];
			Properties.Settings.Default.wire_spd_7   = wire_speed[ 6]; Properties.Settings.Default.wire_tint_7   = wire_color[ 6];
			Properties.Settings.Default.wire_spd_8   = wire_speed[ 7]; Properties.Settings.Default.wire_tint_8   = wire_color[ 7];
			Properties.Settings.Default.wire_spd_9   = wire_speed[ 8]; Properties.Settings.Default.wire_tint_9   = wire_color[ 8];
			Properties.Settings.Default.wire_spd_10  = wire_speed[ 9]; Properties.Settings.Default.wire_tint_10  = wire_color[ 9];
			Properties.Settings.Default.wire_spd_11  = wire_speed[10]; Properties.Settings.Default.wire_tint_11  = wire_color[10];
			Properties.Settings.Default.wire_spd_12  = wire_speed[11]; Properties.Settings.Default.wire_tint_12  = wire_color[11];
			Properties.Settings.Default.wire_spd_13  = wire_speed[12]; Properties.Settings.Default.wire_tint_13  = wire_color[12];
			Properties.Settings.Default.wire_spd_14  = wire_speed[13]; Properties.Settings.Default.wire_tint_14  = wire_color[13];
			Properties.Settings.Default.wire_spd_15  = wire_speed[14]; Properties.Settings.Default.wire_tint_15  = wire_color[14];
			Properties.Settings.Default.wire_spd_16  = wire_speed[15]; Properties.Settings.Default.wire_tint_16  = wire_color[15];
			Properties.Settings.Default.wire_spd_17  = wire_speed[16]; Properties.Settings.Default.wire_tint_17  = wire_color[16];
			Properties.Settings.Default.wire_spd_18  = wire_speed[17]; Properties.Settings.Default.wire_tint_18  = wire_color[17];
			Properties.Settings.Default.wire_spd_19  = wire_speed[18]; Properties.Settings.Default.wire_tint_19  = wire_color[18];
			Properties.Settings.Default.wire_spd_20  = wire_speed[19]; Properties.Settings.Default.wire_tint_20  = wire_color[19];
			Properties.Settings.Default.wire_spd_21  = wire_speed[20]; Properties.Settings.Default.wire_tint_21  = wire_color[20];
			Properties.Settings.Default.wire_spd_22  = wire_speed[21]; Properties.Settings.Default.wire_tint_22  = wire_color[21];
			Properties.Settings.Default.wire_spd_23  = wire_speed[22]; Properties.Settings.Default.wire_tint_23  = wire_color[22];
			Properties.Settings.Default.wire_spd_24  = wire_speed[23]; Properties.Settings.Default.wire_tint_24  = wire_color[23];
			Properties.Settings.Default.wire_spd_25  = wire_speed[24]; Properties.Settings.Default.wire_tint_25  = wire_color[24];
			Properties.Settings.Default.wire_spd_26  = wire_speed[25]; Properties.Settings.Default.wire_tint_26  = wire_color[25];
			Properties.Settings.Default.wire_spd_27  = wire_speed[26]; Properties.Settings.Default.wire_tint_27  = wire_color[26];
			Properties.Settings.Default.wire_spd_28  = wire_speed[27]; Properties.Settings.Default.wire_tint_28  = wire_color[27];
			Properties.Settings.Default.wire_spd_29  = wire_speed[28]; Properties.Settings.Default.wire_tint_29  = wire_color[28];
			Properties.Settings.Default.wire_spd_30  = wire_speed[29]; Properties.Settings.Default.wire_tint_30  = wire_color[29];
			Properties.Settings.Default.wire_spd_31  = wire_speed[30]; Properties.Settings.Default.wire_tint_31  = wire_color[30];
			Properties.Settings.Default.wire_spd_32  = wire_speed[31]; Properties.Settings.Default.wire_tint_32  = wire_color[31];
			
			// Mono writes a string setting that was never set and still holds its default as an
			// empty value, so these two are set to themselves to be written as they are.
			Properties.Settings.Default.app_language = Properties.Settings.Default.app_language;
			Properties.Settings.Default.serial_portName = Properties.Settings.Default.serial_portName;
			// Settings are saved before the preset files are written, so an exception during a
			// preset write happens after the settings are already stored.
			Properties.Settings.Default.Save();
			
			// A null path skips the write. Otherwise laserPresetIdx selects the in-memory preset
			// whose name heads the file.
			if (laserPresetPath != null) {
				// Rewrites the file in the layout the loader reads: the name line, then
				// laser_n_color "color,power" lines. Encoding.Unicode writes UTF-16 with a
				// byte-order mark, which StreamReader detects on the next load.
				using (StreamWriter str = new StreamWriter(laserPresetPath, false, Encoding.Unicode)) {
					str.WriteLine(laserPreset[laserPresetIdx].text);
					for (int i = 0; i < laser_n_color; ++i) {
						// The "0.#" format keeps one decimal, so a power of 42.37 is written as
						// "42.4" and 50 as "50". The in-memory preset receives the same power,
						// unrounded.
						str.WriteLine(String.Format(culture, "{0},{1:0.#}", laser_color[i], laser_power[i]));
						laserPreset[laserPresetIdx].power[i] = laser_power[i];
					}
				}
			}
			// The wire preset is rewritten in the same layout, with the speed in place of the
			// power.
			if (wirePresetPath != null) {
				using (StreamWriter str = new StreamWriter(wirePresetPath, false, Encoding.Unicode)) {
					str.WriteLine(wirePreset[wirePresetIdx].text[0]);
					for (int i = 0; i < wire_n_color; ++i) {
						str.WriteLine(String.Format(culture, "{0},{1:0.#}", wire_color[i], wire_speed[i]));
						// Both the speed and the color are copied back into the in-memory preset.
						// The speed is cast to float to fit the preset's array.
						wirePreset[wirePresetIdx].speed[i] = (float)wire_speed[i];
						wirePreset[wirePresetIdx].color[i] = wire_color[i];
					}
				}
			}
		}
		
		/// <summary>
		/// Accepts a drag only when it carries exactly one file path. Anything else shows the
		/// no-drop cursor, including non-file data, where the cast gives null.
		/// </summary>
		void Form0DragEnter(object sender, DragEventArgs e) {
			string[] dropped = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (dropped != null && dropped.Length == 1) {
				e.Effect = DragDropEffects.Copy;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}
		
		/// <summary>
		/// Opens a dropped file the same way as a path given in args at startup.
		/// </summary>
		void Form0DragDrop(object sender, DragEventArgs e) {
			//file dropped
			string[] stringArray = (string[])e.Data.GetData(DataFormats.FileDrop);
			// A drop of more than one file is ignored.
			if (stringArray.Length > 1) return;
			string old = openFileDialog1.FileName;
			openFileDialog1.FileName = stringArray[0];
			// If im_open fails, the previous name is put back so the open dialog keeps it.
			if (im_open(false)) {
				string filename = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
				saveFileDialog2.FileName = filename+".nc";
				saveFileDialog3.FileName = filename+".bmp";
			} else {
				openFileDialog1.FileName = old;
			}
		}
	}
}
