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
		/// The index of each entry is its fixed line in the translation file. text has the same
		/// length and is read by index, e.g. text[72] is the error caption.
		/// </summary>
		private static string[] localization = new string[142];
		private string[] text = new string[image_to_gcode.Form0.localization.Length];
		/// <summary>
		/// Gathers the default English texts from the controls in a fixed order. With
		/// createTemplate set, it also writes them as a translation template.
		/// </summary>
		private void ui_create_default_localization(bool createTemplate)
		{
			// The first two entries are column widths written with this.culture, not display text.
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
			// Left empty to keep every later index in place.
			localization[31] = this.checkBox2.Text;
			localization[32] = this.l_rotate.Text;
			localization[33] = this.l_flip.Text;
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
			localization[51] = "";
			localization[52] = this.wire_unidir.Text;
			localization[53] = this.l_wire_clean_strip.Text;
			localization[54] = this.comb_wire_clean_strip.Items[0].ToString();
			localization[55] = this.comb_wire_clean_strip.Items[1].ToString();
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
			// The dialogs are created only to read their designer texts.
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
			if (createTemplate)
			{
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
					streamWriter.WriteLine("image2gcode");
					streamWriter.WriteLine("English");
					streamWriter.WriteLine("English");
					// The 142 entries follow the header in index order, so their position in the
					// file is what maps each one back to its slot.
					string[] array = localization;
					for (int i = 0; i < array.Length; i++)
					{
						string value = array[i];
						streamWriter.WriteLine(value);
					}
				}
			}
		}
		/// <summary>
		/// Estimates run time in minutes for G-code already held in memory, reading from the start
		/// of the stream. Returns NaN as soon as bWorker_flags becomes nonzero, so a running
		/// estimate can be aborted.
		/// </summary>
		private double gc_calc_time(ref MemoryStream gcode)
		{
			double num = 0.0;
			gcode.Seek(0L, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(gcode);
			float[] array = new float[2];
			byte b = 0;
			float num2 = 0f;
			string text;
			while ((text = streamReader.ReadLine()) != null)
			{
				// The appended '\0' is the end marker for the character scan below, so a line
				// needs no separate length check.
				text += '\0';
				byte b2 = b;
				float num3 = -1f;
				float num4 = -1f;
				byte b3 = 0;
				float[] array2 = new float[2];
				byte b4 = 0;
				byte b5 = 0;
				byte b6 = 0;
				// b6 is a checked byte, so a line longer than 255 characters throws
				// OverflowException rather than wrapping back to index 0.
				while (text[(int)b6] != '\0')
				{
					char c = text[(int)b6];
					b6 = checked((byte)(b6 + 1));
					float num5 = -1f;
					this.read_float(ref text, ref b6, ref num5);
					if (c == 'G')
					{
						// A checked cast: a G value below 0 or above 255 throws instead of being
						// truncated.
						byte b7 = checked((byte)num5);
						if (b7 == 0 || b7 == 1)
						{
							b2 = b7;
						}
						else
						{
							// G4 (dwell) and G53 are non-modal, so they are kept per line in b3
							// and never carried to the next line.
							if (b7 == 4 || b7 == 53)
							{
								b3 = b7;
							}
						}
					}
					else
					{
						if (c == 'X' || c == 'Y')
						{
							// 'X' - 'X' = 0 and 'Y' - 'X' = 1, so the letter gives both the array
							// slot and the bit in b5 (X = 1, Y = 2).
							array2[(int)(c - 'X')] = num5;
							b5 |= (byte)(1 << (int)(c - 'X'));
						}
						else
						{
							if (c == 'F')
							{
								num3 = num5;
							}
							else
							{
								if (c == 'P')
								{
									num4 = num5;
								}
							}
						}
					}
				}
				if (b5 != 0)
				{
					b4 = 2;
				}
				// No F word on this line, so the feed from the previous line stays in force.
				if (num3 == -1f)
				{
					num3 = num2;
				}
				if (b4 == 2)
				{
					// An axis left out of the command keeps its last position, so a move like
					// "X10" leaves Y where it was.
					if ((b5 & 1) == 0)
					{
						array2[0] = array[0];
					}
					if ((b5 & 2) == 0)
					{
						array2[1] = array[1];
					}
				}
				num2 = num3;
				if (b3 == 4)
				{
					// The dwell P value is taken as seconds; dividing by 60 gives minutes, e.g.
					// P30 adds 0.5.
					num += num4 / 60f;
				}
				b = b2;
				if (b4 == 2)
				{
					double num6;
					// When only one axis changes, the absolute difference is used instead of Sqrt;
					// the result is the same length.
					if (array2[0] != (float)array[0] && array2[1] != (float)array[1])
					{
						float num7 = array2[0] - (float)array[0];
						float num8 = array2[1] - (float)array[1];
						num6 = Math.Sqrt((double)(num7 * num7 + num8 * num8));
					}
					else
					{
						if (array2[0] != (float)array[0])
						{
							num6 = (double)(array2[0] - (float)array[0]);
							if (num6 < 0.0)
							{
								num6 = -num6;
							}
						}
						else
						{
							if (array2[1] != (float)array[1])
							{
								num6 = (double)(array2[1] - (float)array[1]);
								if (num6 < 0.0)
								{
									num6 = -num6;
								}
							}
							else
							{
								num6 = 0.0;
							}
						}
					}
					if (b2 == 0)
					{
						// G0 rapid moves ignore F and are timed at a fixed 12000 units per minute,
						// e.g. a 600 mm rapid counts as 0.05 min.
						num += num6 / 12000.0;
					}
					else
					{
						// A feed move takes distance / F minutes, e.g. 100 mm at F500 is 0.2 min.
						// An F of 0 gives infinity here.
						num += num6 / (double)num3;
					}
					array2.CopyTo(array, 0);
				}
				if (this.bWorker_flags > 0)
				{
					return double.NaN;
				}
			}
			return num;
		}
		/// <summary>
		/// Checks every line against the supported command set, draws the toolpath into preview and
		/// returns the estimated minutes. On success it copies the whole file into gcode. On the
		/// first error it shows a message and returns NaN, and it also returns NaN when there is no
		/// motion at all.
		/// </summary>
		private double gc_parse_file(string file, ref Bitmap preview, int size, ref int left, ref int top, ref MemoryStream gcode)
		{
			// Everything runs in checked context: byte counters and casts that overflow throw, and
			// the catch below reports them like any other error.
			checked
			{
				double num = 0.0;
				try
				{
					using (StreamReader streamReader = new StreamReader(this.openFileDialog1.FileName))
					{
						float num2 = 0f;
						float num3 = 0f;
						float num4 = 0f;
						float num5 = 0f;
						// Index 0 holds the origin with a dummy style of -1. Drawing starts at
						// index 1, so that -1 is never used as a pen index.
						List<PointF> list = new List<PointF>
						{
							default(PointF)
						};
						List<int> list2 = new List<int>
						{
							-1
						};
						string line;
						byte b = 0;
						byte b2 = 0;
						byte b3 = 0;
						byte b4 = 0;
						float[] array = new float[2];
						float num6 = 0f;
						while ((line = streamReader.ReadLine()) != null)
						{
							// Text from '(' or ';' to the end of the line is a comment and is
							// dropped. Spaces are removed so that words are read back to back.
							int num7 = line.IndexOf('(');
							if (num7 != -1)
							{
								line = line.Remove(num7);
							}
							num7 = line.IndexOf(';');
							if (num7 != -1)
							{
								line = line.Remove(num7);
							}
							line = line.Replace(" ", "") + '\0';
							// Modal state is copied into working variables and written back only
							// once the whole line has passed validation.
							byte b5 = b;
							byte b6 = b2;
							byte b7 = b3;
							byte b8 = b4;
							float num8 = 0f;
							byte b9 = 0;
							float[] array2 = new float[2];
							byte b10 = 0;
							byte b11 = 0;
							ushort num9 = 0;
							ushort num10 = 0;
							byte b12 = 0;
							while (line[(int)b12] != '\0')
							{
								char c = line[(int)b12];
								b12 += 1;
								if (c < 'A' || c > 'Z')
								{
									MessageBox.Show(this, "error: STATUS_EXPECTED_COMMAND_LETTER", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								float num11 = -1f;
								if (!this.read_float(ref line, ref b12, ref num11))
								{
									MessageBox.Show(this, "error: STATUS_BAD_NUMBER_FORMAT", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								byte b13;
								if (c == 'G' || c == 'M')
								{
									byte b14 = (byte)num11;
									// The fractional part times 100, e.g. G61.1 gives 10. Any
									// nonzero fraction is rejected below.
									ushort num12 = (ushort)(100f * (num11 - (float)b14));
									if (c == 'G')
									{
										switch (b14)
										{
										case 4:
										case 53:
											b13 = 0;
											b9 = b14;
											break;
										case 0:
										case 1:
											b13 = 1;
											b5 = b14;
											break;
										case 17:
											b13 = 2;
											break;
										case 20:
										case 21:
											b13 = 6;
											// G20 (inches) sets b7 = 1 and G21 sets b7 = 0.
											b7 = (byte)(21 - b14);
											break;
										case 40:
											b13 = 7;
											break;
										case 49:
											b13 = 8;
											break;
										case 54:
											b13 = 9;
											break;
										case 61:
											if (num12 > 0)
											{
												MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
												return double.NaN;
											}
											b13 = 10;
											break;
										case 90:
										case 91:
											if (num12 > 0)
											{
												MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
												return double.NaN;
											}
											b13 = 3;
											// G90 gives 0 (absolute) and G91 gives 1
											// (incremental).
											b8 = (byte)(b14 - 90);
											break;
										case 93:
										case 94:
											b13 = 5;
											// G93 gives 1 (inverse time) and G94 gives 0.
											b6 = (byte)(94 - b14);
											break;
										default:
											MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
											return double.NaN;
										}
									}
									else
									{
										switch (b14)
										{
										case 0:
										case 1:
										case 2:
										case 30:
											b13 = 11;
											break;
										case 3:
										case 4:
										case 5:
											b13 = 12;
											break;
										case 8:
										case 9:
											b13 = 13;
											break;
										case 6:
											b13 = 15;
											break;
										default:
											MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
											return double.NaN;
										}
									}
									if (num12 > 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_COMMAND_VALUE_NOT_INTEGER", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// num9 has one bit per modal group, so two commands from the
									// same group on one line, such as G0 G1, are rejected.
									if ((num9 & 1 << (int)b13) != 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_MODAL_GROUP_VIOLATION", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									num9 = (ushort)(num9 | (ushort)(1 << (int)b13));
								}
								else
								{
									switch (c)
									{
									case 'F':
										b13 = 0;
										num8 = num11;
										break;
									case 'N':
										b13 = 1;
										break;
									case 'P':
										b13 = 2;
										break;
									case 'S':
										b13 = 3;
										break;
									case 'T':
										b13 = 4;
										break;
									case 'X':
										b13 = 5;
										array2[0] = num11;
										b11 |= 1;
										break;
									case 'Y':
										b13 = 6;
										array2[1] = num11;
										b11 |= 2;
										break;
									case 'Z':
										b13 = 7;
										b11 |= 4;
										break;
									default:
										MessageBox.Show(this, "error: STATUS_GCODE_UNSUPPORTED_COMMAND", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// num10 has one bit per value word, so a letter repeated on
									// one line is rejected.
									if ((num10 & 1 << (int)b13) != 0)
									{
										MessageBox.Show(this, "error: STATUS_GCODE_WORD_REPEATED", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									// Mask 31 covers F, N, P, S and T (bits 0 to 4). These must
									// not be negative, while X, Y and Z may be.
									if ((1 << (int)b13 & 31) != 0 && num11 < 0f)
									{
										MessageBox.Show(this, "error: STATUS_NEGATIVE_VALUE", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return double.NaN;
									}
									num10 = (ushort)(num10 | (ushort)(1 << (int)b13));
								}
							}
							if (b11 != 0)
							{
								b10 = 2;
							}
							// Outside inverse time mode, an F word is converted from inches if
							// needed. Without an F word the previous feed carries over, unless the
							// previous mode was inverse time.
							if (b6 != 1)
							{
								if ((num10 & 1) != 0)
								{
									if (b7 == 1)
									{
										num8 *= MM_PER_INCH;
									}
								}
								else
								{
									if (b2 != 1)
									{
										num8 = num6;
									}
								}
							}
							if (b9 == 4)
							{
								if ((num10 & 4) == 0)
								{
									MessageBox.Show(this, "error: STATUS_GCODE_VALUE_WORD_MISSING", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
								// 65531 clears bit 2, marking P as consumed by G4. Any P left set
								// on a line without G4 fails the unused-words check.
								num10 = (ushort)((int)num10 & 65531);
							}
							if (b10 == 2)
							{
								byte b15 = (byte)0;
								while ((int)b15 < 2)
								{
									if ((b11 & 1 << (int)b15) != 0)
									{
										if (b7 == 1)
										{
											array2[(int)b15] *= MM_PER_INCH;
										}
										// Incremental mode adds the last position. G53 always
										// takes its coordinates as given.
										if (b9 != 53 && b8 == 1)
										{
											array2[(int)b15] += array[(int)b15];
										}
									}
									else
									{
										array2[(int)b15] = array[(int)b15];
									}
									b15 += 1;
								}
								// A G1 motion needs a nonzero feed, whether given on this line or
								// carried over.
								if (b5 != 0 && num8 == 0f)
								{
									MessageBox.Show(this, "error: STATUS_GCODE_UNDEFINED_FEED_RATE", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return double.NaN;
								}
							}
							if ((num10 & 4) != 0)
							{
								MessageBox.Show(this, "error: STATUS_GCODE_UNUSED_WORDS", text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return double.NaN;
							}
							num6 = num8;
							b2 = b6;
							b3 = b7;
							b4 = b8;
							b = b5;
							if (b10 == 2)
							{
								// Zero-length moves are not recorded, so they add nothing to the
								// preview or the time.
								if (array2[0] != (float)array[0] || array2[1] != (float)array[1])
								{
									list.Add(new PointF(array2[0], array2[1]));
									list2.Add((int)b5);
									float num13 = array2[0] - (float)array[0];
									float num14 = array2[1] - (float)array[1];
									double num15 = Math.Sqrt((double)(num13 * num13 + num14 * num14));
									if (b5 == 0)
									{
										num += num15 / 12000.0;
									}
									else
									{
										num += num15 / (double)num8;
									}
									// The bounds start at 0, so the box always contains the origin
									// as well as every point reached.
									num2 = Math.Min(num2, array2[0]);
									num3 = Math.Max(num3, array2[0]);
									num4 = Math.Min(num4, array2[1]);
									num5 = Math.Max(num5, array2[1]);
								}
								array2.CopyTo(array, 0);
							}
						}
						if (list.Count == 1)
						{
							double result = double.NaN;
							return result;
						}
						float num16 = num3 - num2;
						float num17 = num5 - num4;
						// Fits the box into size - 2 pixels, leaving a 1 px margin. For example,
						// size 200 with an X span of 50 gives a scale of 3.96; if the Y span times
						// that scale is too tall, Y sets the scale instead.
						float num18 = (float)(size - 2) / num16;
						if (num17 * num18 > (float)size - 1.5f)
						{
							num18 = (float)(size - 2) / num17;
						}
						left = (int)(-num2 * num18) + 1;
						// Y is flipped because bitmap rows grow downward. top is the pixel row of
						// Y = 0 and left its column for X = 0.
						top = (int)(num5 * num18) + 1;
						Pen[] array3 = new Pen[]
						{
							new Pen(Color.Gray, 1f),
							new Pen(Color.Blue, 1f)
						};
						Graphics graphics = Graphics.FromImage(preview);
						try
						{
							for (int i = 1; i < list.Count; i++)
							{
								int num19 = (int)((list[i - 1].X - num2) * num18 + 1f);
								int num20 = (int)((num5 - list[i - 1].Y) * num18 + 1f);
								int num21 = (int)((list[i].X - num2) * num18 + 1f);
								int num22 = (int)((num5 - list[i].Y) * num18 + 1f);
								// list2 holds the G mode: 0 (rapid) draws in gray, 1 (feed) in
								// blue.
								graphics.DrawLine(array3[list2[i]], num19, num20, num21, num22);
							}
						}
						finally
						{
							if (graphics != null)
							{
								((IDisposable)graphics).Dispose();
							}
							array3[0].Dispose();
							array3[1].Dispose();
						}
						// The buffered data is discarded before the base stream is rewound;
						// otherwise leftover buffered state from the reader could interfere with
						// copying the file from its first byte.
						streamReader.DiscardBufferedData();
						gcode = new MemoryStream();
						streamReader.BaseStream.Seek(0L, SeekOrigin.Begin);
						streamReader.BaseStream.CopyTo(gcode);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
					double result = double.NaN;
					return result;
				}
				return num;
			}
		}
		/// <summary>
		/// Reads an optional '-', digits and at most one '.' starting at char_counter. It leaves
		/// char_counter on the first character that does not belong to the number. It returns false
		/// when there are no digits or more than MAX_INT_DIGITS of them.
		/// </summary>
		private bool read_float(ref string line, ref byte char_counter, ref float float_ptr)
		{
			byte b = (byte)line[char_counter++];
			bool flag;
			if (b == 45)
			{
				flag = true;
				b = (byte)line[char_counter++];
			}
			else
			{
				flag = false;
			}
			uint num = 0u;
			byte b2 = 0;
			byte b3 = 0;
			bool flag2 = false;
			while (true)
			{
				// A byte subtraction that wraps: characters below '0' become large values, and '.'
				// (46) becomes 254. That makes this one test pick out the digits.
				b -= 48;
				if (b <= 9)
				{
					b3 += 1;
					if (b3 > MAX_INT_DIGITS)
					{
						return false;
					}
					// Because + binds tighter than <<, this is ((num << 2) + num) << 1, that is
					// num * 10.
					num = (num << 2) + num << 1;
					num += (uint)b;
					if (flag2)
					{
						b2 += 1;
					}
				}
				else
				{
					if (b != 254 || flag2)
					{
						break;
					}
					flag2 = true;
				}
				b = (byte)line[char_counter++];
			}
			if (b3 == 0)
			{
				return false;
			}
			float num2 = num;
			// Decimal places are scaled two at a time and then by one, e.g. "1.25" reads 125 with
			// two places and gives 1.25.
			while (b2 >= 2)
			{
				num2 *= 0.01f;
				b2 -= 2;
			}
			if (b2 > 0)
			{
				num2 *= 0.1f;
			}
			if (flag)
			{
				float_ptr = -num2;
			}
			else
			{
				float_ptr = num2;
			}
			// Steps back over the terminating character so the caller reads it as the next letter.
			char_counter -= 1;
			return true;
		}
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
		[StructLayout(LayoutKind.Sequential)]
		private struct laserPreset_t
		{
			public string f_path;
			public string text;
			public float[] power;
			public byte[] color;
			public byte n_color;
		}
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
