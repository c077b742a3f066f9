/*
 * Reads G-code twice: gc_parse_file checks a file against a small set of G, M and value words,
 * draws its XY path on a preview bitmap, estimates run minutes and copies the file into a
 * MemoryStream, and gc_calc_time rescans such a stream with a lighter parser for a new estimate.
 * Both parsers step through each line with a byte char_counter and call read_float to pull the
 * number after each letter. Error messages use text[72] as the caption, and text is sized from the
 * localization table. ui_create_default_localization fills that table from the current control
 * captions plus fixed message strings, and can write them out as a template file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
namespace image_to_gcode
{
	public partial class Form0
	{
		/// <summary>
		/// One slot per translatable string; the instance array text is sized from its length, so
		/// both stay 142 long.
		/// </summary>
		private static string[] localization = new string[142];
		private string[] text = new string[image_to_gcode.Form0.localization.Length];
		/// <summary>
		/// Gathers the default English strings by index: most come from the current captions of
		/// this form's controls and of fresh Form2 and Form3 instances, and the rest are literal
		/// message and format strings.
		/// </summary>
		private void ui_create_default_localization(bool createTemplate)
		{
			// Entries 0 and 1 hold table column widths rather than captions, formatted with
			// this.culture so the number uses that culture's decimal separator.
			localization[0] = this.tableLayoutPanel2.ColumnStyles[0].Width.ToString(this.culture);
			localization[1] = this.tableLayoutPanel2.ColumnStyles[2].Width.ToString(this.culture);
			localization[2] = this.m_file.Text;
			localization[3] = this.m_open.Text;
			localization[4] = this.m_clipboard.Text;
			localization[5] = this.m_reload.Text;
			localization[6] = this.m_save_bmp.Text;
			localization[7] = this.m_gcode.Text;
			localization[8] = this.m_close.Text;
			localization[9] = this.m_language.Text;
			localization[10] = this.m_exit.Text;
			localization[11] = this.m_machine.Text;
			localization[12] = this.m_send.Text;
			localization[13] = this.m_burn.Text;
			localization[14] = this.m_engrave.Text;
			localization[15] = this.m_help.Text;
			localization[16] = this.l_forum.Text;
			localization[17] = this.l_vk.Text;
			localization[18] = this.m_about.Text;
			localization[19] = this.b_donate.Text;
			localization[20] = this.t_open.Text;
			localization[21] = this.t_gcode.Text;
			localization[22] = this.t_send.Text;
			localization[23] = this.l_dithering.Text;
			localization[24] = this.l_threshold.Text;
			localization[25] = this.chk_bw_pallete.Text;
			localization[26] = this.chk_invert_colors.Text;
			localization[27] = this.chk_sharpen_filter.Text;
			localization[28] = this.l_brightness.Text;
			localization[29] = this.l_contrast.Text;
			localization[30] = this.l_resolution.Text;
			localization[31] = this.checkBox2.Text;
			localization[32] = this.l_rotate.Text;
			localization[33] = this.l_flip.Text;
			// Entry 51 is deliberately left empty but still takes up its slot, so every later
			// index keeps its position.
			localization[34] = this.flip_1.Text;
			localization[35] = this.flip_2.Text;
			localization[36] = this.toolStripStatusLabel0.Text;
			localization[37] = this.l_width.Text;
			localization[38] = this.l_height.Text;
			localization[39] = this.l_interpolation.Text;
			localization[40] = this.chk_aspect_ratio.Text;
			localization[41] = this.l_laser_spd.Text;
			localization[42] = this.l_laser_pwr.Text;
			localization[43] = this.l_laser_accel.Text;
			localization[44] = this.l_laser_offset.Text;
			localization[45] = this.chk_laser_bidir.Text;
			localization[46] = this.chk_laser_speedup.Text;
			localization[47] = this.label1.Text;
			localization[48] = this.label2.Text;
			localization[49] = this.m_image.Text;
			localization[50] = this.m_crop_white.Text;
			// From here on, some entries are literals instead of captions, because they are used
			// only in message boxes, status text or format strings built at run time.
			localization[51] = "";
			localization[52] = this.wire_unidir.Text;
			localization[53] = this.l_wire_clean_strip.Text;
			localization[54] = this.comb_wire_clean_strip.Items[0].ToString();
			localization[55] = this.comb_wire_clean_strip.Items[1].ToString();
			// Entries 73 to 79 are composite format strings, for example "Image size: {0:0.0##}
			// mm" with 12.3456 gives "Image size: 12.346 mm".
			localization[56] = this.comb_wire_clean_strip.Items[2].ToString();
			localization[57] = this.l_wire_clean_strip_width.Text;
			localization[58] = this.l_wire_clean_strip_spd.Text;
			localization[59] = this.l_wire_clean_width.Text;
			localization[60] = this.l_wire_clean_spd.Text;
			localization[61] = this.l_wire_clean_cycles.Text;
			localization[62] = this.l_wire_clean_strategy.Text;
			localization[63] = this.wire_clean_strategy_always.Text;
			localization[64] = this.wire_clean_strategy_after_n_rows.Text;
			localization[65] = this.wire_clean_strategy_dist.Text;
			localization[66] = this.l_wire_rows_count.Text;
			localization[67] = this.l_wire_dist.Text;
			localization[68] = "Serial &Port";
			localization[69] = "About {0}";
			localization[70] = "If you found this software useful, make a small donation.";
			localization[71] = "English translation: Jane Doe";
			localization[72] = "Error";
			localization[73] = "Zoom: {0}%";
			localization[74] = "Image size: {0:0.0##} mm x {1:0.0##} mm";
			localization[75] = "Y stepover: {0:0.0##} mm";
			localization[76] = "Approx run time: unknown";
			localization[77] = "Approx run time: <1m";
			localization[78] = "Approx run time: ~{0}m";
			localization[79] = "Approx run time: ~{0}h {1}m";
			localization[80] = this.l_gamma.Text;
			localization[81] = "Initializing...";
			localization[82] = "Sending data...";
			localization[83] = "The operation timed out!";
			localization[84] = "I/O error occurred!";
			localization[85] = "&ABORT";
			localization[86] = "&RUN";
			localization[87] = "&PAUSE";
			localization[88] = this.m_configuration.Text;
			// A Form2 is built here only to read its labels, check boxes and buttons into entries
			// 89 to 108, and text is passed by ref to its constructor.
			Form2 form = new Form2("COM1", 9600, ref text);
			localization[89] = form.Text;
			localization[90] = form.label1.Text;
			localization[91] = form.label2.Text;
			localization[92] = form.label3.Text;
			localization[93] = form.label4.Text;
			localization[94] = form.label5.Text;
			localization[95] = form.label6.Text;
			localization[96] = form.label7.Text;
			localization[97] = form.checkBox1.Text;
			localization[98] = form.checkBox3.Text;
			localization[99] = form.checkBox5.Text;
			localization[100] = form.label8.Text;
			localization[101] = form.checkBox6.Text;
			localization[102] = form.label9.Text;
			localization[103] = form.label10.Text;
			localization[104] = form.label11.Text;
			localization[105] = form.checkBox7.Text;
			localization[106] = form.button3.Text;
			localization[107] = form.button1.Text;
			localization[108] = form.button2.Text;
			localization[109] = "File written successfully!";
			localization[110] = "Do you want to save changes?";
			localization[111] = "Duplicate Preset";
			localization[112] = "Preset Name:";
			localization[113] = "Preset already exists!";
			localization[114] = "Copy of {0}";
			localization[115] = "Are you sure you want to delete this preset?";
			localization[116] = "{0} - Edit";
			// Likewise, a Form3 supplies the two button captions for entries 117 and 118.
			Form3 form2 = new Form3();
			localization[117] = form2.button1.Text;
			localization[118] = form2.button3.Text;
			localization[119] = this.wire_right_to_left.Text;
			localization[120] = this.l_wire_heat_delay.Text;
			localization[121] = this.chk_laser_scan_dot.Text;
			localization[122] = this.label5.Text;
			localization[123] = this.l_laser_passes.Text;
			localization[124] = this.l_laser_origin.Text;
			localization[125] = this.comb_laser_origin.Items[0].ToString();
			localization[126] = this.comb_laser_origin.Items[1].ToString();
			localization[127] = this.comb_laser_origin.Items[2].ToString();
			localization[128] = this.comb_laser_origin.Items[3].ToString();
			localization[129] = this.comb_laser_origin.Items[4].ToString();
			localization[130] = this.comb_laser_origin.Items[5].ToString();
			localization[131] = this.l_nichrome_origin.Text;
			localization[132] = this.comb_nichrome_origin.Items[0].ToString();
			localization[133] = this.comb_nichrome_origin.Items[1].ToString();
			localization[134] = this.l_contour.Text;
			localization[135] = this.rb_cont_img.Text;
			localization[136] = this.rb_cont_work_area.Text;
			localization[137] = this.rb_cont_none.Text;
			localization[138] = this.l_cont_spd.Text;
			localization[139] = this.l_cont_pwr.Text;
			localization[140] = "Baud Rate";
			localization[141] = "Burning area: {0:0.#} cm^2";
			// When createTemplate is false, the table is only filled and nothing is written.
			if (createTemplate)
			{
				// append is false, so an existing template is overwritten, and Encoding.Unicode
				// writes UTF-16.
				using (StreamWriter streamWriter = new StreamWriter("E:\\I2G_LANG\\en.ttt", false, Encoding.Unicode))
				{
					streamWriter.WriteLine(";!@Lang@!Unicode!");
					streamWriter.WriteLine("; v2.5 : 2020-05-26 : Jane Doe");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine("; Send your translations, corrections and additions");
					streamWriter.WriteLine("; to this e-mail address: translations@mail.example");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					streamWriter.WriteLine(";");
					// After the semicolon comment lines come three header lines, then every entry
					// on its own line in index order, so each entry's line offset after the header
					// equals its index.
					streamWriter.WriteLine("image2gcode");
					streamWriter.WriteLine("English");
					streamWriter.WriteLine("English");
					foreach (string value in localization)
					{
						streamWriter.WriteLine(value);
					}
				}
			}
		}
		/// <summary>
		/// Estimates run minutes for an in-memory G-code stream by following only G0, G1, G4, X, Y,
		/// F and P words. It sums distance over feed for each move plus G4 dwell time. It seeks the
		/// stream to 0 first, so a stream left at its end by gc_parse_file can be passed in
		/// directly.
		/// </summary>
		private double gc_calc_time(ref MemoryStream gcode)
		{
			double minutes = 0.0;
			gcode.Seek(0L, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(gcode);
			float[] pos = new float[2];
			byte motion = 0;
			// feed carries the last F value from line to line; it starts at 0 until an F word is
			// seen.
			float feed = 0f;
			string line;
			while ((line = streamReader.ReadLine()) != null)
			{
				// The appended '\0' is the sentinel that ends the letter loop; read_float also
				// stops on it because it is not a digit.
				line += '\0';
				byte new_motion = motion;
				float new_feed = -1f;
				float dwell = -1f;
				byte non_modal = 0;
				float[] target = new float[2];
				byte axis_command = 0;
				byte axis_words = 0;
				byte char_counter = 0;
				// char_counter is a checked byte, so a line longer than 255 characters throws
				// OverflowException rather than wrapping back to index 0.
				while (line[char_counter] != '\0')
				{
					char c = line[char_counter];
					char_counter = checked((byte)(char_counter + 1));
					float value = -1f;
					// Every character is taken as a letter followed by a number, so words are
					// expected to be packed with no spaces; letters other than G, X, Y, F and P
					// have their values read and ignored.
					this.read_float(ref line, ref char_counter, ref value);
					if (c == 'G')
					{
						// The cast is checked, so a G value below 0 or above 255 throws
						// OverflowException; nothing in this method catches it.
						byte code = checked((byte)value);
						if (code == 0 || code == 1)
						{
							new_motion = code;
						}
						else
						{
							// G4 (dwell) and G53 are non-modal, so they are kept per line in non_modal
							// and never carried to the next line.
							if (code == 4 || code == 53)
							{
								non_modal = code;
							}
						}
					}
					else
					{
						if (c == 'X' || c == 'Y')
						{
							// 'X' - 'X' = 0 and 'Y' - 'X' = 1, so the letter gives both the pos
							// slot and the bit in axis_words (X = 1, Y = 2).
							target[(int)(c - 'X')] = value;
							axis_words |= (byte)(1 << (int)(c - 'X'));
						}
						else
						{
							if (c == 'F')
							{
								new_feed = value;
							}
							else
							{
								if (c == 'P')
								{
									dwell = value;
								}
							}
						}
					}
				}
				if (axis_words != 0)
				{
					axis_command = 2;
				}
				if (new_feed == -1f)
				{
					new_feed = feed;
				}
				// An axis missing from the line keeps its current position, so "G1 X5" from (2, 7)
				// targets (5, 7).
				if (axis_command == 2)
				{
					if ((axis_words & 1) == 0)
					{
						target[0] = pos[0];
					}
					if ((axis_words & 2) == 0)
					{
						target[1] = pos[1];
					}
				}
				feed = new_feed;
				if (non_modal == 4)
				{
					// The P value is divided by 60 before it is added, so "G4 P3" adds 0.05
					// minutes.
					minutes += dwell / 60f;
				}
				motion = new_motion;
				if (axis_command == 2)
				{
					double distance;
					// When both axes change, the Euclidean length is used, for example (0,0) to
					// (3,4) gives 5. When one axis changes, the result is its absolute difference,
					// which is the same length.
					if (target[0] != pos[0] && target[1] != pos[1])
					{
						float dx = target[0] - pos[0];
						float dy = target[1] - pos[1];
						distance = Math.Sqrt(dx * dx + dy * dy);
					}
					else
					{
						if (target[0] != pos[0])
						{
							distance = target[0] - pos[0];
							if (distance < 0.0)
							{
								distance = -distance;
							}
						}
						else
						{
							if (target[1] != pos[1])
							{
								distance = target[1] - pos[1];
								if (distance < 0.0)
								{
									distance = -distance;
								}
							}
							else
							{
								distance = 0.0;
							}
						}
					}
					if (new_motion == 0)
					{
						// Rapid G0 moves ignore F and divide by the fixed constant 12000, so a
						// 6000-unit rapid adds 0.5.
						minutes += distance / 12000.0;
					}
					else
					{
						// Feed moves divide by the current feed, so length 5 at F500 adds 0.01.
						minutes += distance / new_feed;
					}
					// The target becomes the new position only after a move, which is what makes
					// missing axes on later lines inherit it.
					target.CopyTo(pos, 0);
				}
				// Checked once per line, so a bWorker_flags value above zero stops the scan after
				// the current line and returns NaN in place of a partial total.
				if (this.bWorker_flags > 0)
				{
					return double.NaN;
				}
			}
			return minutes;
		}
		/// <summary>
		/// Validates and measures a G-code file, then renders its path into preview. It shows a
		/// message box and returns NaN on the first bad word or on any exception. left and top
		/// receive the pixel position of the origin, and gcode is replaced with a new stream
		/// holding the file's bytes. The return value is the estimated minutes, or NaN when there
		/// is no move.
		/// </summary>
		private double gc_parse_file(string file, ref Bitmap preview, int size, ref int left, ref int top, ref MemoryStream gcode)
		{
			// The checked block makes byte casts and char_counter overflow throw; the catch at the
			// end turns those throws into an error box and NaN.
			checked
			{
				double minutes = 0.0;
				try
				{
					using (StreamReader streamReader = new StreamReader(this.openFileDialog1.FileName))
					{
						float min_x = 0f;
						float max_x = 0f;
						float min_y = 0f;
						float max_y = 0f;
						// points and modes start with an origin entry (0,0) and mode -1, so the
						// first drawn segment begins at the origin. The -1 is never used as a pen
						// index because drawing reads modes from index 1.
						List<PointF> points = new List<PointF>
						{
							default(PointF)
						};
						List<int> modes = new List<int>
						{
							-1
						};
						string line;
						byte motion = 0;
						byte feed_mode = 0;
						byte units = 0;
						byte distance_mode = 0;
						float[] pos = new float[2];
						float feed = 0f;
						while ((line = streamReader.ReadLine()) != null)
						{
							// Text from '(' or ';' to the end of the line is dropped, and spaces
							// are removed, so read_float sees packed words like "G1X10.5F600".
							int comment = line.IndexOf('(');
							if (comment != -1)
							{
								line = line.Remove(comment);
							}
							comment = line.IndexOf(';');
							if (comment != -1)
							{
								line = line.Remove(comment);
							}
							line = line.Replace(" ", "") + '\0';
							byte new_motion = motion;
							byte new_feed_mode = feed_mode;
							byte new_units = units;
							byte new_distance_mode = distance_mode;
							float new_feed = 0f;
							byte non_modal = 0;
							float[] target = new float[2];
							byte axis_command = 0;
							byte axis_words = 0;
							ushort modal_groups = 0;
							ushort value_words = 0;
							byte char_counter = 0;
							while (line[char_counter] != '\0')
							{
								char c = line[char_counter];
								char_counter += 1;
								// Only an upper-case letter may start a word; lower-case letters
								// and digits in that position are rejected.
								if (c < 'A' || c > 'Z')
								{
									MessageBox.Show(this, "error: STATUS_EXPECTED_COMMAND_LETTER", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								float value = -1f;
								if (!this.read_float(ref line, ref char_counter, ref value))
								{
									MessageBox.Show(this, "error: STATUS_BAD_NUMBER_FORMAT", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								byte bit;
								if (c == 'G' || c == 'M')
								{
									// The cast is checked, so a negative code throws and ends up
									// in the catch. fraction is a nonzero value such as G90.1's,
									// which is rejected below.
									byte code = (byte)value;
									ushort fraction = (ushort)(100f * (value - (float)code));
									if (c == 'G')
									{
										switch (code)
										{
										case 4:
										case 53:
											// bit is the modal group slot. G4 and G53 share slot
											// 0, so both cannot appear on one line, and M codes
											// use slots 11 to 15 of the same mask.
											bit = 0;
											non_modal = code;
											break;
										case 0:
										case 1:
											bit = 1;
											new_motion = code;
											break;
										case 17:
											bit = 2;
											break;
										case 20:
										case 21:
											bit = 6;
											// G20 (inches) sets new_units = 1 and G21 sets new_units = 0.
											new_units = (byte)(21 - code);
											break;
										case 40:
											bit = 7;
											break;
										case 49:
											bit = 8;
											break;
										case 54:
											bit = 9;
											break;
										case 61:
											if (fraction > 0)
											{
												MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
												return double.NaN;
											}
											bit = 10;
											break;
										case 90:
										case 91:
											if (fraction > 0)
											{
												MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
												return double.NaN;
											}
											bit = 3;
											// G90 sets distance mode 0 (absolute) and G91 sets 1
											// (relative); G93 below gives feed_mode 1 and G94
											// gives 0.
											new_distance_mode = (byte)(code - 90);
											break;
										case 93:
										case 94:
											bit = 5;
											new_feed_mode = (byte)(94 - code);
											break;
										default:
											MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
											return double.NaN;
										}
									}
									else
									{
										switch (code)
										{
										case 0:
										case 1:
										case 2:
										case 30:
											bit = 11;
											break;
										case 3:
										case 4:
										case 5:
											bit = 12;
											break;
										case 8:
										case 9:
											bit = 13;
											break;
										case 6:
											bit = 15;
											break;
										default:
											MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
											return double.NaN;
										}
									}
									if (fraction > 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_COMMAND_VALUE_NOT_INTEGER", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// modal_groups has one bit per modal group, so two commands from the
									// same group on one line, such as G0 G1, are rejected.
									if ((modal_groups & 1 << (int)bit) != 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_MODAL_GROUP_VIOLATION", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									modal_groups = (ushort)(modal_groups | (ushort)(1 << (int)bit));
								}
								else
								{
									switch (c)
									{
									case 'F':
										bit = 0;
										new_feed = value;
										break;
									case 'N':
										bit = 1;
										break;
									case 'P':
										bit = 2;
										break;
									case 'S':
										bit = 3;
										break;
									case 'T':
										bit = 4;
										break;
									case 'X':
										bit = 5;
										target[0] = value;
										axis_words |= 1;
										break;
									case 'Y':
										bit = 6;
										target[1] = value;
										axis_words |= 2;
										break;
									case 'Z':
										bit = 7;
										axis_words |= 4;
										break;
									default:
										MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// value_words has one bit per value word, so a letter repeated on
									// one line is rejected.
									if ((value_words & 1 << (int)bit) != 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_WORD_REPEATED", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// Mask 31 covers slots 0 to 4 (F, N, P, S, T), so those must
									// not be negative while X, Y and Z may be.
									if ((1 << (int)bit & 31) != 0 && value < 0f)
									{
										MessageBox.Show(this, "error: STATUS_NEGATIVE_VALUE", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									value_words = (ushort)(value_words | (ushort)(1 << (int)bit));
								}
							}
							if (axis_words != 0)
							{
								axis_command = 2;
							}
							// In feed mode 0, an F on the line is scaled by MM_PER_INCH under G20,
							// and a missing F reuses the previous feed. In mode 1, nothing carries
							// over unless the previous mode was already 0.
							if (new_feed_mode != 1)
							{
								if ((value_words & 1) != 0)
								{
									if (new_units == 1)
									{
										// This scaling uses the units set on this same line, so
										// "G20 F10" is treated as inches.
										new_feed *= MM_PER_INCH;
									}
								}
								else
								{
									if (feed_mode != 1)
									{
										new_feed = feed;
									}
								}
							}
							if (non_modal == 4)
							{
								if ((value_words & 4) == 0)
								{
									MessageBox.Show(this, "error: STATUS_GCODE_VALUE_WORD_MISSING", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								value_words = (ushort)((int)value_words & 65531);
							}
							if (axis_command == 2)
							{
								byte axis = 0;
								while (axis < 2)
								{
									if ((axis_words & 1 << axis) != 0)
									{
										if (new_units == 1)
										{
											target[axis] *= MM_PER_INCH;
										}
										// In relative mode, the axis value is added to the current
										// position, so from X10 "G91 X5" targets X15. G53 on the
										// line keeps the value as given.
										if (non_modal != 53 && new_distance_mode == 1)
										{
											target[axis] += pos[axis];
										}
									}
									else
									{
										target[axis] = pos[axis];
									}
									axis += 1;
								}
								// A G1 with no feed set on this line or carried from earlier is
								// rejected before any state is committed.
								if (new_motion != 0 && new_feed == 0f)
								{
									MessageBox.Show(this, "error: STATUS_GCODE_UNDEFINED_FEED_RATE", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
							}
							if ((value_words & 4) != 0)
							{
								MessageBox.Show(this, "error: STATUS_GCODE_UNUSED_WORDS", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return double.NaN;
							}
							// Modal state is committed only after every check on the line has
							// passed, so a rejected line changes nothing.
							feed = new_feed;
							feed_mode = new_feed_mode;
							units = new_units;
							distance_mode = new_distance_mode;
							motion = new_motion;
							if (axis_command == 2)
							{
								// Only moves that change X or Y are stored, drawn and timed;
								// Z-only moves and repeats of the current point are skipped, and
								// the same rapid and feed timing rule as in gc_calc_time applies.
								if (target[0] != pos[0] || target[1] != pos[1])
								{
									points.Add(new PointF(target[0], target[1]));
									modes.Add(new_motion);
									float dx = target[0] - pos[0];
									float dy = target[1] - pos[1];
									double distance = Math.Sqrt(dx * dx + dy * dy);
									if (new_motion == 0)
									{
										minutes += distance / 12000.0;
									}
									else
									{
										minutes += distance / new_feed;
									}
									// Bounds start at 0 and grow from each target, so the origin
									// always lies inside the box.
									min_x = Math.Min(min_x, target[0]);
									max_x = Math.Max(max_x, target[0]);
									min_y = Math.Min(min_y, target[1]);
									max_y = Math.Max(max_y, target[1]);
								}
								target.CopyTo(pos, 0);
							}
						}
						// A file with no XY movement returns NaN without a message box.
						if (points.Count == 1)
						{
							return double.NaN;
						}
						float span_x = max_x - min_x;
						float span_y = max_y - min_y;
						// Scale fits the wider span into size - 2 pixels, with 1 pixel of margin.
						// Example: size 202, span_x 100, span_y 50 gives scale 2. If span_x is 0,
						// the float division gives infinity, the test below is true, and the Y
						// span is used.
						float scale = (float)(size - 2) / span_x;
						if (span_y * scale > (float)size - 1.5f)
						{
							scale = (float)(size - 2) / span_y;
						}
						// left and top are the origin's pixel position: X shifts by -min_x and Y
						// is flipped with max_y because bitmap rows grow downward. min_x -10 at
						// scale 2 gives left 21.
						left = (int)(-min_x * scale) + 1;
						top = (int)(max_y * scale) + 1;
						Pen[] pens = new Pen[]
						{
							new Pen(Color.Gray, 1f),
							new Pen(Color.Blue, 1f)
						};
						Graphics graphics = Graphics.FromImage(preview);
						try
						{
							for (int i = 1; i < points.Count; i++)
							{
								int x1 = (int)((points[i - 1].X - min_x) * scale + 1f);
								int y1 = (int)((max_y - points[i - 1].Y) * scale + 1f);
								int x2 = (int)((points[i].X - min_x) * scale + 1f);
								int y2 = (int)((max_y - points[i].Y) * scale + 1f);
								// modes holds the G mode: 0 (rapid) draws in gray, 1 (feed) in
								// blue.
								graphics.DrawLine(pens[modes[i]], x1, y1, x2, y2);
							}
						}
						finally
						{
							if (graphics != null)
							{
								graphics.Dispose();
							}
							pens[0].Dispose();
							pens[1].Dispose();
						}
						// The reader has already consumed the stream, so its buffer is discarded
						// and the base stream rewound so that CopyTo copies the whole file. The
						// new stream is left positioned at its end.
						streamReader.DiscardBufferedData();
						gcode = new MemoryStream();
						streamReader.BaseStream.Seek(0L, SeekOrigin.Begin);
						streamReader.BaseStream.CopyTo(gcode);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return double.NaN;
				}
				return minutes;
			}
		}
		/// <summary>
		/// Parses an optional '-' then digits with at most one '.', starting at char_counter, into
		/// result. It returns false when there are no digits or more than MAX_INT_DIGITS digits. On
		/// success, char_counter points at the first character after the number.
		/// </summary>
		private bool read_float(ref string line, ref byte char_counter, ref float result)
		{
			byte c = (byte)line[char_counter++];
			bool negative;
			// 45 is '-'. Only a sign in the first position is accepted.
			if (c == 45)
			{
				negative = true;
				c = (byte)line[char_counter++];
			}
			else
			{
				negative = false;
			}
			// Digits, including those after the point, accumulate into one integer, and n_decimal
			// counts the fractional digits so the point can be applied once at the end.
			uint int_value = 0u;
			byte n_decimal = 0;
			byte n_digit = 0;
			bool is_decimal = false;
			while (true)
			{
				// Subtracting 48 from the byte maps '0' to '9' onto 0 to 9. Every other character
				// wraps or lands above 9, and '.' (46) becomes 254.
				c -= 48;
				if (c <= 9)
				{
					n_digit += 1;
					if (n_digit > MAX_INT_DIGITS)
					{
						return false;
					}
					// Because + binds tighter than <<, this is ((int_value << 2) + int_value) << 1, that is
					// int_value * 10.
					int_value = (int_value << 2) + int_value << 1;
					int_value += (uint)c;
					if (is_decimal)
					{
						n_decimal += 1;
					}
				}
				else
				{
					// A second '.' or any other non-digit ends the number. The first '.' only sets
					// is_decimal.
					if (c != 254 || is_decimal)
					{
						break;
					}
					is_decimal = true;
				}
				c = (byte)line[char_counter++];
			}
			if (n_digit == 0)
			{
				return false;
			}
			float value = int_value;
			// Scales down by 0.01 per pair of decimals and by 0.1 for a leftover one. Example:
			// "12.5X" gives int_value 125 and n_decimal 1, so the result is 12.5.
			while (n_decimal >= 2)
			{
				value *= 0.01f;
				n_decimal -= 2;
			}
			if (n_decimal > 0)
			{
				value *= 0.1f;
			}
			if (negative)
			{
				result = -value;
			}
			else
			{
				result = value;
			}
			// The loop has already read one character past the number, so stepping back leaves
			// that character, usually the next letter or '\0', for the caller.
			char_counter -= 1;
			return true;
		}
		/// <summary>
		/// Burn settings held as plain fields. The array fields are references, so copying the
		/// struct shares the same color and speed arrays.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct burn_params
		{
			public byte n_color;
			public byte[] color;
			public float[] speed;
			public bool unidirectional;
			public bool right_to_left;
			public float heat_delay;
			public byte cleaning_strip;
			public float strip_width;
			public float strip_speed;
			public float cleaning_width;
			public float cleaning_speed;
			public int cleaning_cycles;
			public byte strategy;
			public int skip_rows;
			public float distance;
		}
		/// <summary>
		/// Engrave settings held as plain fields; as with burn_params, a copy shares the color and
		/// power arrays.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct engrave_params
		{
			public byte n_color;
			public byte[] color;
			public float[] power;
			public float speed;
			public float accel;
			public float offset;
			public int passes;
			public int burn_time;
			public bool scan_dot;
			public bool bidirectional;
			public bool speedup;
			public float speedup_speed;
			public float speedup_distance;
		}
		/// <summary>
		/// Laser preset entry pairing a file path and name text with color and power arrays and a
		/// count n_color.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct laserPreset_t
		{
			public string f_path;
			public string text;
			public float[] power;
			public byte[] color;
			public byte n_color;
		}
		/// <summary>
		/// Wire preset entry with a file path, an array of text strings, and speed and color arrays
		/// with their count n_color.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct wirePreset_t
		{
			public string f_path;
			public string[] text;
			public float[] speed;
			public byte[] color;
			public byte n_color;
		}
	}
}
