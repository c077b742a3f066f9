/*
 * Event handlers of the main form check what the user types or clicks and copy valid values into
 * the settings, image geometry and preset arrays. Each accepted change ORs bits into bWorker_flags
 * to mark which processing steps must run again. Rejected text turns the control Salmon and leaves
 * the stored value as it was. Rotate and flip buttons change the grayscale bitmap and the canvas
 * rectangle together. Preset handlers save the outgoing laser or wire preset to its file before
 * loading the chosen one into the shared tone arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace image_to_gcode {
	public partial class Form0 : Form {
		/// <summary>
		/// The Tag string steers the checks. Character 0 '1' means integer, anything else float.
		/// Character 1 '1' requires a value above zero, '0' requires zero or more, and any other
		/// character skips the sign check. Character 2 '1' sets flags 1|2|4, '0' sets 2|4, and any
		/// other sets none. For example, Tag "110" with text "0" fails the positive check and turns
		/// Salmon. A Tag shorter than three characters throws.
		/// </summary>
		void TextBox1TextChanged(System.Object sender, System.EventArgs e) {
			TextBox		tb = (TextBox)sender;
			float		f;
			int			i;

			// Integer fields must pass the float parse first, so text such as "abc" is rejected
			// before the int parse runs.
			if(float.TryParse(tb.Text, out f)) {

				String	 type = (String)tb.Tag;
				// i keeps -1 unless the Tag marks an integer field; only txt_laser_burn_time reads
				// i.
				i = -1;
				if(type[0] == '1') {	//integer check
					if(!int.TryParse(tb.Text, out i)) {
						tb.BackColor = System.Drawing.Color.Salmon;
						return;
					}
					if(type[1] == '1') {	//positive
						if(i <= 0) {
							tb.BackColor = System.Drawing.Color.Salmon;
							return;
						}
					} else if(type[1] == '0') {	//non-negative
						if(i < 0) {
							tb.BackColor = System.Drawing.Color.Salmon;
							return;
						}
					}
				} else {	//floating-point
					if(type[1] == '1') {	//positive
						if(f <= 0.0) {
							tb.BackColor = System.Drawing.Color.Salmon;
							return;
						}
					} else if(type[1] == '0') {	//non-negative
						if(f < 0.0) {
							tb.BackColor = System.Drawing.Color.Salmon;
							return;
						}
					}
				}

				tb.BackColor = System.Drawing.Color.Empty;

				// A name not listed here still gets its colour cleared and its flags set, but
				// nothing is stored.
				switch(tb.Name) {
				case "txt_laser_spd":
					settings.laser_speed = f;
					break;
				case "txt_laser_pwr":
					settings.laser_power = f;
					break;
				case "txt_laser_accel":
					settings.laser_accel = f;
					break;
				case "txt_laser_offset":
					settings.laser_offset = f;
					break;
				case "txt_laser_burn_time":
					settings.laser_burn_time = i;
					break;
				case "txt_laser_speedup_spd":
					settings.laser_speedup_speed = f;
					break;
				case "txt_laser_speedup_dist":
					settings.laser_speedup_distance = f;
					break;
				case "txt_wire_heat_delay":
					settings.wire_heat_delay = f;
					break;
				case "txt_wire_clean_strip_width":
					settings.wire_clean_strip_width = f;
					break;
				case "txt_wire_clean_strip_spd":
					settings.wire_clean_strip_speed = f;
					break;
				case "txt_wire_clean_width":
					settings.wire_clean_width = f;
					break;
				case "txt_wire_clean_spd":
					settings.wire_clean_spd = f;
					break;
				case "txt_wire_dist":
					settings.wire_clean_strategy_distance_val = f;
					break;
				case "txt_cont_spd":
					settings.contour_speed = f;
					break;
				case "txt_cont_pwr":
					settings.contour_power = f;
					break;
				}
				if(type[2] == '1') {
					bWorker_flags |= (byte)(1 | 2 | 4);
				} else if(type[2] == '0') {
					bWorker_flags |= (byte)(2 | 4);
				}
				return;
			}
			tb.BackColor = System.Drawing.Color.Salmon;
		}

		/// <summary>
		/// DPI values below MM_PER_INCH are rejected. The size box shows millimetres as pixels /
		/// dpi * MM_PER_INCH. For example, 600 px at 300 dpi is 2 inches, shown as 2 * MM_PER_INCH.
		/// </summary>
		void TextBox2TextChanged(System.Object sender, System.EventArgs e) {
			ComboBox	tb = (ComboBox)sender;
			float		f;

			if(float.TryParse(tb.Text, out f)) {
				if(f < MM_PER_INCH) {
					tb.BackColor = System.Drawing.Color.Salmon;
					return;
				}
				tb.BackColor = System.Drawing.Color.Empty;
				if(tb.Name == "txt_dpi_x") {	//DPI_X
					im_dpi_x = f;
					if(checkBox2.Checked) txt_dpi_y.Text = txt_dpi_x.Text;
					// Writing txt_width.Text raises SizeTextChanged. That handler returns early
					// unless a size box has focus, so the pixel size stays as it is.
					txt_width.ResetBackColor();
					txt_width.Text = (im_width / im_dpi_x * Form0.MM_PER_INCH).ToString("0.0##");
				} else {	//DPI_Y
					im_dpi_y = f;
					txt_height.ResetBackColor();
					txt_height.Text = (im_height / im_dpi_y * Form0.MM_PER_INCH).ToString("0.0##");
				}
				// The ratio compares physical width to height in inches, so it changes when only
				// one DPI changes.
				im_aspect_ratio = (im_width / im_dpi_x) / (im_height / im_dpi_y);
				bWorker_flags |= (byte)(2 | 4 | 8);
				return;
			}
			tb.BackColor = System.Drawing.Color.Salmon;
		}

		void CheckBox2CheckedChanged(System.Object sender, System.EventArgs e) {
			CheckBox	ch = (CheckBox)sender;

			txt_dpi_y.Enabled = !ch.Checked;
			if(ch.Checked) {
				// Both boxes are rewritten in the same "0.###" form, and X's value is copied to Y.
				txt_dpi_y.Text = txt_dpi_x.Text = im_dpi_x.ToString("0.###");
			}
		}

		/// <summary>
		/// The button name is split at '_'. Part 0 picks rotate or flip, and part 1 is the angle,
		/// or 1 for a left-right flip. The canvas crop rectangle is remapped so it covers the same
		/// pixels after the bitmap turns.
		/// </summary>
		void Button1Click(System.Object sender, System.EventArgs e) {
			Button		t = (Button)sender;
			String[]	buf = t.Name.Split("_".ToCharArray());
			String		kind = buf[0];
			int			angle = int.Parse(buf[1], culture);
			int			imgHeight;
			int			imgWidth;
			int			_cTop;
			int			_cLeft;
			int			_cHeight;
			int			_cWidth;
			int			c_bottom;
			int			c_right;

			// Sizes and edges are taken before RotateFlip, because a quarter turn swaps the
			// bitmap's width and height.
			imgHeight = grayscale.Height;
			imgWidth = grayscale.Width;
			_cTop = canvas_top;
			_cLeft = canvas_left;
			_cHeight = canvas_height;
			_cWidth = canvas_width;
			c_bottom = _cTop + _cHeight;
			c_right = _cLeft + _cWidth;

			if(kind == "rotate") {	//回転操作
				if(angle == 180) {	//180度回転
					grayscale.RotateFlip(RotateFlipType.Rotate180FlipNone);
					// Example: height 100, top 10, canvas height 20, so the bottom edge is 30 and
					// the new top is 100 - 30 = 70.
					canvas_top = imgHeight - c_bottom;
					canvas_left = imgWidth - c_right;
				} else {	//90,270度回転
					if(angle == 90) {	//90度回転
						// Rotate90FlipNone turns clockwise. The old left edge becomes the top, and
						// the distance from the old bottom to the image bottom becomes the new
						// left.
						grayscale.RotateFlip(RotateFlipType.Rotate90FlipNone);
						canvas_top = _cLeft;
						canvas_left = imgHeight - c_bottom;
					} else {	//270度回転
						grayscale.RotateFlip(RotateFlipType.Rotate270FlipNone);
						canvas_top = imgWidth - c_right;
						canvas_left = _cTop;
					}
					canvas_height = _cWidth;
					canvas_width = _cHeight;
					// Width and height trade places after a quarter turn, whatever size was set.
					int height = im_height;
					im_height = im_width;
					im_width = height;
					im_aspect_ratio = (im_width / im_dpi_x) / (im_height / im_dpi_y);
				}
			} else {	//反転操作
				if(angle == 1) {	//左右反転
					grayscale.RotateFlip(RotateFlipType.RotateNoneFlipX);
					canvas_left = imgWidth - c_right;
				} else {	//上下反転
					// Rotating 180 and flipping on X gives a top-bottom mirror.
					grayscale.RotateFlip(RotateFlipType.Rotate180FlipX);
					canvas_top = imgHeight - c_bottom;
				}
			}
			// The button holds focus, so these writes do not make SizeTextChanged resize the image
			// again.
			txt_width.ResetBackColor();
			txt_width.Text = (im_width / im_dpi_x * Form0.MM_PER_INCH).ToString("0.0##");
			txt_height.ResetBackColor();
			txt_height.Text = (im_height / im_dpi_y * Form0.MM_PER_INCH).ToString("0.0##");
			bWorker_flags |= (byte)(1 | 2 | 4);
		}

		void ImageBox1ZoomChanged(System.Object sender, System.EventArgs e) {
			toolStripStatusLabel1.Text = String.Format(text[73] + "          ", imageBox1.Zoom);
		}

		void Button2Click(System.Object sender, System.EventArgs e) {
			// The digit at index 6 of the button name picks one of nine anchors, laid out in rows
			// 1-3, 4-6 and 7-9. The middle column or row shifts by half the size, and the last one
			// by the full size.
			int		pos = ((Button)sender).Name[6] - '0';
			float	x;
			float	y;
			float	dpix;
			float	dpiy;

			// These are pixels per millimetre. For example, 500 px at 10 px/mm is 50 mm wide, so
			// anchor 5 gives x = -25.
			dpix = im_dpi_x / Form0.MM_PER_INCH;
			dpiy = im_dpi_y / Form0.MM_PER_INCH;
			switch(pos) {
			case 2:
				x = -im_width / dpix / 2;
				y = 0;
				break;
			case 3:
				x = -im_width / dpix;
				y = 0;
				break;
			case 4:
				x = 0;
				y = -im_height / dpiy / 2;
				break;
			case 5:
				x = -im_width / dpix / 2;
				y = -im_height / dpiy / 2;
				break;
			case 6:
				x = -im_width / dpix;
				y = -im_height / dpiy / 2;
				break;
			case 7:
				x = 0;
				y = -im_height / dpiy;
				break;
			case 8:
				x = -im_width / dpix / 2;
				y = -im_height / dpiy;
				break;
			case 9:
				x = -im_width / dpix;
				y = -im_height / dpiy;
				break;
			default:
				x = 0;
				y = 0;
				break;
			}
			txt_offset_y.Text = y.ToString("0.###");
			txt_offset_x.Text = x.ToString("0.###");
		}

		/// <summary>
		/// Offsets may be any float, negative included.
		/// </summary>
		void OffsetTextChanged(System.Object sender, System.EventArgs e) {
			TextBox		tb = (TextBox)sender;
			float		f;

			if(float.TryParse(tb.Text, out f)) {
				tb.ResetBackColor();
				if(tb.Name == "txt_offset_x") {	//オフセットoffset　Ｘ
					im_offset_x = f;
				} else {	//オフセットoffset　Ｙ
					im_offset_y = f;
				}
				bWorker_flags |= (byte)(2 | 4 | 8);
				return;
			}
			tb.BackColor = System.Drawing.Color.Salmon;
		}

		void SizeTextChanged(System.Object sender, System.EventArgs e) {
			TextBox		tb = (TextBox)sender;
			float		f;
			int			i;

			// Only typing in a size box counts. Text set by other handlers is ignored.
			if(!txt_width.Focused && !txt_height.Focused) return;
			if(float.TryParse(tb.Text, out f)) {
				if(tb.Name == "txt_width") {	//img_width
					// Millimetres are converted to pixels and rounded to nearest by adding 0.5 and
					// truncating. The result must lie within 1..8192 pixels.
					i = (int)(f * im_dpi_x / Form0.MM_PER_INCH + 0.5);
					if(i < 1 || i > 8192) {
						tb.BackColor = System.Drawing.Color.Salmon;
						return;
					}
					tb.ResetBackColor();
					im_width = i;
					if(chk_aspect_ratio.Checked && !txt_height.Focused) {
						// The other box is only written while it lacks focus. So when that write
						// comes back into this handler, the reverse update is skipped and the two
						// boxes do not feed each other. The ratio itself is not recomputed here.
						txt_height.Text = (f / im_aspect_ratio).ToString("0.0##");
					}
				} else {	//img_height
					i = (int)(f * im_dpi_y / Form0.MM_PER_INCH + 0.5);
					if(i < 1 || i > 8192) {
						tb.BackColor = System.Drawing.Color.Salmon;
						return;
					}
					tb.ResetBackColor();
					im_height = i;
					if(chk_aspect_ratio.Checked && !txt_width.Focused) {
						txt_width.Text = (f * im_aspect_ratio).ToString("0.0##");
					}
				}
				bWorker_flags |= (byte)(1 | 2 | 4);
				return;
			}
			tb.BackColor = System.Drawing.Color.Salmon;
		}

		void CheckBox3CheckedChanged(System.Object sender, System.EventArgs e) {
			if(((CheckBox)sender).Checked) {
				// The ratio is fixed at the moment of checking and used by later size edits.
				im_aspect_ratio = (im_width / im_dpi_x) / (im_height / im_dpi_y);
			}
		}

		/// <summary>
		/// The name after its first 7 characters is a 1-based index, and 101 or higher selects a
		/// laser tone. For example, suffix 105 becomes i = 104, which is laser index 4.
		/// </summary>
		void TextBox3TextChanged(System.Object sender, System.EventArgs e) {
			TextBox		tb = (TextBox)sender;
			float		f;

			// If the parse fails, f is 0 and the else branch marks the box Salmon.
			float.TryParse(tb.Text, out f);
			if(f > 0) {
				//繰り返しのインデックス
				int		i = int.Parse(tb.Name.Remove(0, 7), culture) - 1;
				byte	bt;
				if(i >= 100) {	//このTextBoxはレーザーモード用
					i -= 100;
					bt = laser_color[i];
					laser_power[i] = f;
				} else {
					bt = wire_color[i];
					wire_speed[i] = f;
				}

				// The box is painted in its own gray tone, with white text on dark tones below 128
				// so it stays readable.
				if(bt < 128) {
					tb.ForeColor = System.Drawing.Color.White;
				} else {
					tb.ForeColor = System.Drawing.Color.Black;
				}
				tb.BackColor = System.Drawing.Color.FromArgb(bt, bt, bt);
				// Flags are set only while this form is active. Edits made while another form is
				// in front are flagged by that path, as EditWirePreset does on Yes.
				if(Form.ActiveForm == (Form)this) {
					bWorker_flags |= (byte)(2 | 4);
				}
			} else {
				tb.ForeColor = System.Drawing.Color.Black;
				tb.BackColor = System.Drawing.Color.Salmon;
			}
		}

		void LaserPresetTextChanged(System.Object sender, System.EventArgs e) {
			//プリセットテキスト内容が変更された
			// A text that comes with choosing another entry is no rename; Mono raises it before
			// SelectionChangeCommitted.
			if(laserPresetIdx != -1 && (laser_preset.SelectedIndex == -1 || laser_preset.SelectedIndex == laserPresetIdx)) {
				laserPreset[laserPresetIdx].text = laser_preset.Text;
				laser_preset.Items[laserPresetIdx] = laser_preset.Text;
			}
		}

		/// <summary>
		/// The file holds the name line, then "color,power" for each used tone. The power is
		/// written with one decimal, while memory keeps the full value.
		/// </summary>
		void LaserPresetChanged(System.Object sender, System.EventArgs e) {
			int		i;

			//書き込み
			if(laserPresetPath != null) {
				using(StreamWriter sw = new StreamWriter(
					laserPresetPath, false, System.Text.Encoding.Unicode)) {
					sw.WriteLine(laserPreset[laserPresetIdx].text);
					for(i = 0; i < laser_n_color; i++) {
						sw.WriteLine(String.Format(culture, "{0},{1:0.#}", (UInt32)laser_color[i], laser_power[i]));
						laserPreset[laserPresetIdx].power[i] = laser_power[i];
					}
				}
			}

			i = ((ComboBox)sender).SelectedIndex;
			// An index of -1 keeps the current arrays and only refreshes the boxes.
			if(i != -1) {
				laserPresetPath = laserPreset[i].f_path;
				laserPresetIdx = i;

				laser_n_color = laserPreset[i].n_color;
				laserPreset[i].color.CopyTo(laser_color, 0);
				laserPreset[i].power.CopyTo(laser_power, 0);
			}

			tableLayoutPanel23.SuspendLayout();
			// Writing each Text raises the tone box handler, which repaints it. Boxes past the
			// preset's tone count are hidden.
			for(i = 0; i < 32; i++) {
				laserTextBox[i].Text = laser_power[i].ToString();
				laserTextBox[i].Visible = (laser_n_color > i);
			}
			tableLayoutPanel23.ResumeLayout(true);
			bWorker_flags |= (byte)(1 | 2 | 4);
		}

		void WirePresetTextChanged(System.Object sender, System.EventArgs e) {
			//プリセットテキスト内容が変更された
			if(wirePresetIdx != -1 && (wire_preset.SelectedIndex == -1 || wire_preset.SelectedIndex == wirePresetIdx)) {
				wirePreset[wirePresetIdx].text[0] = wire_preset.Text;
				wire_preset.Items[wirePresetIdx] = wire_preset.Text;
			}
		}

		void WirePresetChanged(System.Object sender, System.EventArgs e) {
			int		i;

			//書き込み
			if(wirePresetPath != null) {
				// Saves the outgoing wire preset first; once the arrays are overwritten below, the
				// edited tones and speeds would be lost.
				using(StreamWriter sw = new StreamWriter(
					wirePresetPath, false, System.Text.Encoding.Unicode)) {
					sw.WriteLine(wirePreset[wirePresetIdx].text[0]);
					for(i = 0; i < wire_n_color; i++) {
						sw.WriteLine(String.Format(culture, "{0},{1:0.#}", (UInt32)wire_color[i], wire_speed[i]));
						wirePreset[wirePresetIdx].speed[i] = wire_speed[i];
						wirePreset[wirePresetIdx].color[i] = wire_color[i];
					}
				}
			}

			i = ((ComboBox)sender).SelectedIndex;
			if(i != -1) {
				wirePresetPath = wirePreset[i].f_path;
				wirePresetIdx = i;

				wire_n_color = wirePreset[i].n_color;
				wirePreset[i].color.CopyTo(wire_color, 0);
				wirePreset[i].speed.CopyTo(wire_speed, 0);
			}

			tableLayoutPanel30.SuspendLayout();
			// Deleting needs a selected preset.
			deletePreset1.Enabled = !(i == -1);
			for(i = 0; i < 32; i++) {
				wireTextBox[i].Text = wire_speed[i].ToString();
				wireTextBox[i].Visible = (wire_n_color > i);
			}
			tableLayoutPanel30.ResumeLayout(true);
			bWorker_flags |= (byte)(1 | 2 | 4);
		}

		void EditWirePreset(System.Object sender, System.EventArgs e) {
			Form3		dialog;

			// The dialog is placed over the lower panel. The arrays and boxes are passed by ref,
			// so it may replace them.
			dialog = new Form3(String.Format(text[116], wire_preset.Text),
					new Rectangle(
						this.Left + 15,
						this.Top + this.Height - tableLayoutPanel2.Height - statusStrip1.Height + 15,
						this.Width - (int)float.Parse(text[1], culture) - 30,
						tableLayoutPanel2.Height - 30),
					wire_n_color,
					ref wire_color,
					ref wire_speed,
					ref wireTextBox,
					ref text);
			if(dialog.ShowDialog(this) == DialogResult.Yes) {
				bWorker_flags |= (byte)(2 | 4);
			}
		}

		void CopyWirePreset(System.Object sender, System.EventArgs e) {
			String	file_name;
			String	str;

			// text[114] builds the suggested name from the current preset. An empty answer, as on
			// cancel, aborts.
			file_name = String.Format(text[114], wire_preset.Text);
			str = Microsoft.VisualBasic.Interaction.InputBox(text[112], text[111], file_name, -1, -1);
			if(str != "") {
				try {
					wirePreset_t	pr = new wirePreset_t {
						f_path = Application.StartupPath + "\\presets\\" + str + ".txt",
						text = new String[] { str },
						n_color = wire_n_color,
						color = new byte[32],
						speed = new float[32],
					};
					wire_color.CopyTo(pr.color, 0);
					wire_speed.CopyTo(pr.speed, 0);
					// A name already listed, or a file already present, blocks the copy so nothing
					// is overwritten.
					if(wire_preset.Items.Contains(pr.text[0]) || File.Exists(pr.f_path)) {
						MessageBox.Show(this, text[113], text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					using(StreamWriter sw = new StreamWriter(
									pr.f_path, false, System.Text.Encoding.Unicode)) {
						sw.WriteLine(pr.text[0]);
						for(int i = 0; i < pr.n_color; i++) {
							sw.WriteLine(String.Format(culture, "{0},{1:0.#}", (UInt32)pr.color[i], pr.speed[i]));
						}
					}
					wirePreset.Add(pr);
					wire_preset.Items.Add(str);
				} catch(System.Exception ex) {
					MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		void DeleteWirePreset(System.Object sender, System.EventArgs e) {
			if(MessageBox.Show(this, text[115], "image2gcode",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				try {
					// The file is deleted first. If that throws, the list and index stay as they
					// were.
					File.Delete(wirePreset[wirePresetIdx].f_path);
					wirePreset.RemoveAt(wirePresetIdx);
					String str = (String)wire_preset.Items[wirePresetIdx];
					int removed = wirePresetIdx;
					wirePresetPath = null;
					// With the index at -1 and no path, the next selection change skips the save
					// step. It is set before the entry goes, since Mono changes the text then.
					wirePresetIdx = -1;
					wire_preset.Items.RemoveAt(removed);
					// The removed name stays visible as plain text. With the index at -1, the text
					// handler ignores it.
					wire_preset.Text = str;
				} catch(System.Exception ex) {
					MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			// This runs after a failed or declined delete too, so the button always matches the
			// current index.
			deletePreset1.Enabled = !(wirePresetIdx == -1);
		}

		/// <summary>
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
