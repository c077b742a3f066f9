using System;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace image_to_gcode
{
	// Token: 0x02000005 RID: 5
	public partial class Form0 : Form
	{
		// Token: 0x0600002F RID: 47 RVA: 0x00004C84 File Offset: 0x00002E84
		private unsafe bool gc_create_code(ref BitmapData bData, ref Form0.engrave_params param, ref MemoryStream gcode)
		{
			// Engraving mode: emits G-code for one pixel row at a time, reading the 8-bit indexed
			// bitmap through bData; a pixel value of 255 is blank and is never burned. Returns
			// false as soon as bWorker_flags becomes positive, leaving the stream half written.
			StreamWriter streamWriter = new StreamWriter(gcode);
			int num = this.im_height;
			int num2 = this.im_width;
			float num3 = this.im_offset_x;
			float num4 = -this.im_offset_y;
			float num5 = this.im_dpi_x / MM_PER_INCH;
			float num6 = this.im_dpi_y / MM_PER_INCH;
			// Time in seconds to reach param.speed at param.accel; speed is per minute and accel
			// per second squared, hence the 3600. Example: speed 3000, accel 500 gives
			// 3000/(500*3600) = 0.00167 s.
			float num7 = param.speed / (param.accel * 3600f);
			// Run-up distance added before and after each burned stretch so the head is at full
			// speed while burning; it is half of v*t scaled by 1.77. Example with the values
			// above: 0.00167*0.5*3000*1.77 = 4.4 mm.
			float num8 = num7 * 0.5f * param.speed * 1.77f;
			// Power by palette index, zero for any shade not listed in param.color; powers above
			// 255 are capped at 255, because S is written on a 0..255 scale.
			float[] array = new float[256];
			checked
			{
				float num9;
				for (int i = 0; i < (int)param.n_color; i++)
				{
					num9 = param.power[i];
					if (num9 > 255f)
					{
						array[(int)param.color[i]] = 255f;
					}
					else
					{
						array[(int)param.color[i]] = num9;
					}
				}
				byte b;
				byte b2;
				bool flag = true;
				// Last emitted X position. It starts far away, so the first row never matches it
				// and always gets an explicit X move.
				float num10 = 1E+38f;
				// Remaining repeats of the current row; each row is traced param.passes times
				// before moving on.
				int num11 = param.passes;
				this.im_black_pixels_count = 0;
				streamWriter.Write("G21G90G17G40G49G94\n");
				streamWriter.Write("T1M6\n");
				// Mode 1 outlines the whole image rectangle at contour power and then stops with
				// M0, so the operator can check the placement before engraving begins.
				if (this.settings.contour_mode == 1)
				{
					streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}X{1:0.###}\n", new object[]
					{
						-this.im_offset_y,
						this.im_offset_x
					}));
					streamWriter.Write(string.Format(this.culture, "S{0:0.#}M3\n", new object[]
					{
						this.settings.contour_power
					}));
					streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}X{1:0.###}\n", new object[]
					{
						this.settings.contour_speed,
						this.im_offset_x + (float)this.im_width / (this.im_dpi_x / MM_PER_INCH)
					}));
					streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
					{
						-this.im_offset_y - (float)this.im_height / (this.im_dpi_y / MM_PER_INCH)
					}));
					streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
					{
						this.im_offset_x
					}));
					streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
					{
						-this.im_offset_y
					}));
					streamWriter.Write("M5\nM0\n");
				}
				else if (this.settings.contour_mode == 2)
				{
					// Mode 2 outlines only the bounding box of the non-blank pixels. The sentinels
					// stay at int.MaxValue/MinValue when every pixel is blank, and then no outline
					// is written.
					int num12 = int.MaxValue;
					int num13 = int.MinValue;
					int num14 = int.MaxValue;
					int num15 = int.MinValue;
					for (int j = 0; j < this.im_height; j++)
					{
						byte* ptr = (byte*)(void*)(bData.Scan0 + j * bData.Stride);
						for (int k = 0; k < this.im_width; k++)
						{
							if (ptr[k] != 255)
							{
								num12 = Math.Min(num12, k);
								// Once the first inked pixel is found, the row is scanned from its
								// right end for the last one; the break after this ends the row,
								// so each row is visited at most twice.
								k = this.im_width - 1;
								while (k >= 0)
								{
									if (ptr[k] != 255)
									{
										num13 = Math.Max(num13, k);
										break;
									}
									k--;
								}
								num14 = Math.Min(num14, j);
								num15 = Math.Max(num15, j);
								break;
							}
						}
					}
					if (num12 != int.MaxValue && num13 != int.MinValue && num14 != int.MaxValue && num15 != int.MinValue)
					{
						// The +0.5 places the outline on pixel centres. Example at 254 dpi (10
						// px/mm): column 3 maps to 0.35 mm.
						float num16 = ((float)num12 + 0.5f) / (this.im_dpi_x / MM_PER_INCH);
						float num17 = ((float)num13 + 0.5f) / (this.im_dpi_x / MM_PER_INCH);
						float num18 = ((float)num14 + 0.5f) / (this.im_dpi_y / MM_PER_INCH);
						float num19 = ((float)num15 + 0.5f) / (this.im_dpi_y / MM_PER_INCH);
						streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}X{1:0.###}\n", new object[]
						{
							-this.im_offset_y - num18,
							this.im_offset_x + num16
						}));
						streamWriter.Write(string.Format(this.culture, "S{0:0.#}M3\n", new object[]
						{
							this.settings.contour_power
						}));
						streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}X{1:0.###}\n", new object[]
						{
							this.settings.contour_speed,
							this.im_offset_x + num17
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							-this.im_offset_y - num19
						}));
						streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
						{
							this.im_offset_x + num16
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							-this.im_offset_y - num18
						}));
						streamWriter.Write("M5\nM0\n");
					}
				}
				// Dot mode: every inked pixel is burned as a separate short stroke at full S255,
				// and its length stands for the shade instead of the laser power.
				if (param.scan_dot)
				{
					streamWriter.Write("S0M3\n");
					for (int l = 0; l < num; l++)
					{
						byte* ptr2 = (byte*)(void*)(bData.Scan0 + l * bData.Stride);
						// Row Y goes downward from the offset, through pixel centres. The nullable
						// is cleared after the first inked pixel, and null later means "this row
						// emitted motion".
						float? num20 = new float?(num4 - ((float)l + 0.5f) / num6);
						for (int m = 0; m < num2; m++)
						{
							// flag is true for left-to-right rows. Right-to-left rows read pixels
							// mirrored and measure positions from the right edge, which is why
							// they use num2 - m.
							if (flag)
							{
								b = ptr2[m];
							}
							else
							{
								b = ptr2[num2 - m - 1];
							}
							if (b != 255)
							{
								if (num20 != null)
								{
									if (flag)
									{
										// The approach point sits one run-up distance before the
										// first pixel, so the head can reach speed before the
										// laser fires. The offset shifts it in the direction of
										// travel.
										num9 = num3 + (float)m / num5 - num8 + param.offset;
									}
									else
									{
										num9 = num3 + (float)(num2 - m) / num5 + num8 - param.offset;
									}
									// When the previous row already ended at this X, only Y moves;
									// this saves a redundant X rapid between bidirectional rows.
									if (num9 != num10)
									{
										streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
										{
											num9
										}));
										streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
										{
											num20
										}));
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\n", new object[]
										{
											num20
										}));
									}
									streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}\n", new object[]
									{
										param.speed
									}));
									num10 = num9;
									num20 = null;
								}
								if (flag)
								{
									num9 = num3 + (float)m / num5 + param.offset;
								}
								else
								{
									num9 = num3 + (float)(num2 - m) / num5 - param.offset;
								}
								if (param.speedup)
								{
									// A blank gap at least speedup_distance plus two run-ups long
									// is crossed at speedup_speed. The head slows down over a
									// run-up length after the last dot and regains speed over a
									// run-up length before the next one.
									float num21 = num10 - num9;
									if (num21 < 0f)
									{
										num21 = -num21;
									}
									if (num21 >= param.speedup_distance + 2f * num8)
									{
										if (flag)
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
											{
												num10 + num8
											}));
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speedup_speed,
												num9 - num8
											}));
										}
										else
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
											{
												num10 - num8
											}));
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speedup_speed,
												num9 + num8
											}));
										}
										streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
										{
											param.speed,
											num9
										}));
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
										{
											num9
										}));
									}
								}
								else
								{
									streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
									{
										num9
									}));
								}
								if (flag)
								{
									// Dot length is power/255 of half a pixel. Example: power 255
									// at 10 px/mm gives 0.05 mm, and power 0 gives a zero-length
									// dot.
									num10 = num3 + ((float)m + (float)array[(int)b] * 0.5f / 255f) / num5 + param.offset;
								}
								else
								{
									num10 = num3 + ((float)(num2 - m) - (float)array[(int)b] * 0.5f / 255f) / num5 - param.offset;
								}
								streamWriter.Write(string.Format(this.culture, "X{0:0.###}S255\n", new object[]
								{
									num10
								}));
								this.im_black_pixels_count++;
							}
						}
						// Rows with no inked pixels are skipped entirely: they emit nothing, do
						// not flip direction and do not count toward passes.
						if (num20 == null)
						{
							if (flag)
							{
								// Overrun past the last dot mirrors the run-up, so the head slows
								// down with the laser off.
								num10 += num8;
							}
							else
							{
								num10 -= num8;
							}
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
							{
								num10
							}));
							if (param.bidirectional)
							{
								flag = !flag;
							}
							int num22 = num11 - 1;
							num11 = num22;
							// Decrementing the loop index repeats the same row; the counter resets
							// once all passes have been done. With bidirectional set, the passes
							// alternate direction.
							if (num22 > 0)
							{
								l--;
							}
							else
							{
								num11 = param.passes;
							}
						}
						// The progress bar steps once per loop iteration, so repeated passes step
						// it again.
						this.toolStripProgressBar1.PerformStep();
						if (this.bWorker_flags > 0)
						{
							return false;
						}
					}
					streamWriter.Write("M5\n");
				}
				else
				{
					// Power mode: one G1 segment per run of equal shade, with S set to that
					// shade's power from array. A segment is written only when the shade changes,
					// so b always holds the shade of the run that is still open.
					streamWriter.Write("S0M3\n");
					for (int n = 0; n < num; n++)
					{
						byte* ptr3 = (byte*)(void*)(bData.Scan0 + n * bData.Stride);
						float? num23 = new float?(num4 - ((float)n + 0.5f) / num6);
						if (flag)
						{
							// Seeds the run shade with the first pixel in travel direction, so no
							// false change is reported at column 0.
							b = *ptr3;
						}
						else
						{
							b = ptr3[num2 - 1];
						}
						for (int num24 = 0; num24 < num2; num24++)
						{
							if (flag)
							{
								b2 = ptr3[num24];
							}
							else
							{
								b2 = ptr3[num2 - num24 - 1];
							}
							if (b2 != 255)
							{
								if (num23 != null)
								{
									if (flag)
									{
										num9 = num3 + (float)num24 / num5 - num8 + param.offset;
									}
									else
									{
										num9 = num3 + (float)(num2 - num24) / num5 + num8 - param.offset;
									}
									if (num9 != num10)
									{
										streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}S0\n", new object[]
										{
											num9
										}));
										streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
										{
											num23
										}));
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}S0\n", new object[]
										{
											num23
										}));
									}
									if (flag)
									{
										num10 = num3 + (float)num24 / num5 + param.offset;
									}
									else
									{
										num10 = num3 + (float)(num2 - num24) / num5 - param.offset;
									}
									streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}X{1:0.###}\n", new object[]
									{
										param.speed,
										num10
									}));
									num23 = null;
								}
								else if (b2 != b)
								{
									if (flag)
									{
										num9 = num3 + (float)num24 / num5 + param.offset;
									}
									else
									{
										num9 = num3 + (float)(num2 - num24) / num5 - param.offset;
									}
									if (param.speedup)
									{
										float num25 = num10 - num9;
										if (num25 < 0f)
										{
											num25 = -num25;
										}
										// Speed-up applies only when the run being closed is blank
										// (b == 255) and is long enough, so burned runs always
										// keep the engraving feed.
										if (b == byte.MaxValue && num25 >= param.speedup_distance + 2f * num8)
										{
											if (flag)
											{
												streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
												{
													num10 + num8
												}));
												streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
												{
													param.speedup_speed,
													num9 - num8
												}));
											}
											else
											{
												streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
												{
													num10 - num8
												}));
												streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
												{
													param.speedup_speed,
													num9 + num8
												}));
											}
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speed,
												num9
											}));
										}
										else
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
											{
												num9,
												array[(int)b]
											}));
										}
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
										{
											num9,
											array[(int)b]
										}));
									}
									num10 = num9;
								}
								// The last column closes the open run at the far image edge. In
								// reverse rows the offset is subtracted at the left edge.
								if (num24 == num2 - 1)
								{
									if (flag)
									{
										num10 = num3 + (float)num2 / num5 + param.offset;
									}
									else
									{
										num10 = num3 - param.offset;
									}
									streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
									{
										num10,
										array[(int)b2]
									}));
								}
								this.im_black_pixels_count++;
							}
							else if (b2 != b)
							{
								if (flag)
								{
									num10 = num3 + (float)num24 / num5 + param.offset;
								}
								else
								{
									num10 = num3 + (float)(num2 - num24) / num5 - param.offset;
								}
								streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
								{
									num10,
									array[(int)b]
								}));
							}
							b = b2;
						}
						if (num23 == null)
						{
							if (flag)
							{
								num10 += num8;
							}
							else
							{
								num10 -= num8;
							}
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
							{
								num10
							}));
							if (param.bidirectional)
							{
								flag = !flag;
							}
							int num22 = num11 - 1;
							num11 = num22;
							if (num22 > 0)
							{
								n--;
							}
							else
							{
								num11 = param.passes;
							}
						}
						this.toolStripProgressBar1.PerformStep();
						if (this.bWorker_flags > 0)
						{
							return false;
						}
					}
					streamWriter.Write("M5\n");
				}
				
				// The end-of-job return differs by setting: 1 X only, 2 Y only, 3 X then Y, 4 Y
				// then X, 5 both together. Any other value leaves the head where it is.
				if (this.settings.laser_origin == 1)
				{
					streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
					{
						this.im_offset_x
					}));
				}
				else if (this.settings.laser_origin == 2)
				{
					streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\n", new object[]
					{
						-this.im_offset_y
					}));
				}
				else if (this.settings.laser_origin == 3)
				{
					streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\nY{1:0.###}\n", new object[]
					{
						this.im_offset_x,
						-this.im_offset_y
					}));
				}
				else if (this.settings.laser_origin == 4)
				{
					streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\nX{1:0.###}\n", new object[]
					{
						-this.im_offset_y,
						this.im_offset_x
					}));
				}
				else if (this.settings.laser_origin == 5)
				{
					streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}X{1:0.###}\n", new object[]
					{
						-this.im_offset_y,
						this.im_offset_x
					}));
				}
				streamWriter.Write("M2\n");
				streamWriter.Flush();
				streamWriter = null;
				return true;
			}
		}

		// Token: 0x06000030 RID: 48 RVA: 0x00006448 File Offset: 0x00004648
		private unsafe bool gc_create_code(ref BitmapData bData, ref Form0.burn_params param, ref MemoryStream gcode)
		{
			// Wire mode: heated-wire burning where the shade sets the feed speed, and the laser's
			// S255 stays on for the whole job. The wire is wiped on a cleaning strip that lies
			// left (1) or right (2) of the image, or there is no strip (0).
			StreamWriter streamWriter = new StreamWriter(gcode);
			int num = this.im_height;
			int num2 = this.im_width;
			float num3 = this.im_offset_x;
			float num4 = -this.im_offset_y;
			float num5 = this.im_dpi_x / MM_PER_INCH;
			float num6 = this.im_dpi_y / MM_PER_INCH;
			// A wipe stroke must fit inside the strip; if it is too wide, it is clamped to half
			// the strip width.
			if (param.cleaning_width >= param.strip_width)
			{
				param.cleaning_width = param.strip_width / 2f;
			}
			float[] array = new float[256];
			checked
			{
				for (int i = 0; i < (int)param.n_color; i++)
				{
					array[(int)param.color[i]] = param.speed[i];
				}
				byte b;
				byte b2;
				bool flag;
				// In unidirectional mode every row starts on the side away from the cleaning
				// strip, so each row ends beside the strip.
				if (param.unidirectional)
				{
					if (param.cleaning_strip == 2)
					{
						flag = param.right_to_left;
					}
					else
					{
						flag = !param.right_to_left;
					}
				}
				else
				{
					flag = true;
				}
				float num7;
				if (param.cleaning_strip == 2)
				{
					// Home X is the image edge next to the cleaning strip; with no strip it is the
					// left edge.
					num7 = num3 + (float)num2 / num5;
				}
				else
				{
					num7 = num3;
				}
				int num8;
				// Rows between cleanings. With no strip this is the row count, so cleaning never
				// fires. Strategy 2 converts distance into whole rows of image width, rounding up
				// from .8. Example: distance 500 mm with a 100 mm wide image gives (int)5.2 = 5.
				// The result is at least 1. Strategy 1 uses skip_rows as given. The default cleans
				// after every row, or after every second row in bidirectional mode so the head is
				// back at the strip side.
				if (param.cleaning_strip == 0)
				{
					num8 = num;
				}
				else if (param.strategy == 2)
				{
					num8 = (int)((double)(param.distance / ((float)num2 / num5)) + 0.2);
					if (num8 < 1)
					{
						num8 = 1;
					}
				}
				else if (param.strategy == 1)
				{
					num8 = param.skip_rows;
				}
				else if (param.unidirectional)
				{
					num8 = 1;
				}
				else
				{
					num8 = 2;
				}
				float num9;
				float num11;
				float num10 = num7;
				streamWriter.Write("G21G90G17G40G49G94\n");
				streamWriter.Write("T0M6\n");
				streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
				{
					num7
				}));
				streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
				{
					num4
				}));
				if (param.cleaning_strip == 2)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						num7 + param.strip_width / 2f
					}));
				}
				else if (param.cleaning_strip == 1)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						num7 - param.strip_width / 2f
					}));
				}
				// The wire is heated while resting on the strip; it waits for heat_delay, or
				// pauses with M0 for the operator when no delay is set.
				streamWriter.Write("S255M3\n");
				if ((double)param.heat_delay > 0.0)
				{
					streamWriter.Write(string.Format(this.culture, "G4P{0:0.###}\n", new object[]
					{
						param.heat_delay
					}));
				}
				else
				{
					streamWriter.Write("M0\n");
				}
				if (param.cleaning_strip != 0)
				{
					streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
					{
						num7
					}));
				}
				for (int j = 0; j < num; j++)
				{
					// Cleaning cycle: return to the strip edge, move to the middle of the strip
					// less half the wipe width, wipe out and back cleaning_cycles times, then go
					// back to the image edge at strip speed. G1 is added to the first feed only
					// when a rapid came before it, which restores linear motion.
					if (j > 0 && j % num8 == 0)
					{
						if (param.unidirectional)
						{
							if (param.cleaning_strip == 2)
							{
								flag = param.right_to_left;
							}
							else
							{
								flag = !param.right_to_left;
							}
						}
						else
						{
							// In bidirectional mode the row after a cleaning starts from the strip
							// side.
							flag = !(param.cleaning_strip == 2);
						}
						if (param.cleaning_strip == 2)
						{
							num11 = num3 + (float)num2 / num5;
						}
						else
						{
							num11 = num3;
						}
						string arg;
						if (num11 != num10)
						{
							streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
							{
								num11
							}));
							arg = "G1";
						}
						else
						{
							arg = "";
						}
						num10 = num11;
						if (param.cleaning_strip == 2)
						{
							num11 += (param.strip_width - param.cleaning_width) / 2f;
							num9 = param.cleaning_width;
						}
						else
						{
							num11 -= (param.strip_width - param.cleaning_width) / 2f;
							num9 = -param.cleaning_width;
						}
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
						{
							param.strip_speed,
							arg,
							num11
						}));
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
						{
							param.cleaning_speed,
							num11 + num9
						}));
						streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
						{
							num11
						}));
						int k = 1;
						while (k < param.cleaning_cycles)
						{
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
							{
								num11 + num9
							}));
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
							{
								num11
							}));
							k++;
						}
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
						{
							param.strip_speed,
							num10
						}));
					}
					byte* ptr = (byte*)(void*)(bData.Scan0 + j * bData.Stride);
					float num12 = num4 - ((float)j + 0.5f) / num6;
					if (flag)
					{
						num11 = num3;
						b = *ptr;
					}
					else
					{
						num11 = num3 + (float)num2 / num5;
						b = ptr[num2 - 1];
					}
					if (num11 != num10)
					{
						streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
						{
							num11
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							num12
						}));
					}
					else
					{
						streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\n", new object[]
						{
							num12
						}));
					}
					num10 = num11;
					string arg2 = "G1";
					for (int l = 0; l < num2; l++)
					{
						if (flag)
						{
							b2 = ptr[l];
						}
						else
						{
							b2 = ptr[num2 - l - 1];
						}
						if (b2 != b)
						{
							if (flag)
							{
								num10 = num3 + (float)l / num5;
							}
							else
							{
								num10 = num3 + (float)(num2 - l) / num5;
							}
							// The feed is written when a shade run ends; G1 goes only on the first
							// segment of the row, since later lines inherit it modally.
							streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
							{
								array[(int)b],
								arg2,
								num10
							}));
							arg2 = "";
						}
						if (l == num2 - 1)
						{
							if (flag)
							{
								num10 = num3 + (float)num2 / num5;
							}
							else
							{
								num10 = num3;
							}
							streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
							{
								array[(int)b2],
								arg2,
								num10
							}));
						}
						b = b2;
					}
					if (!param.unidirectional)
					{
						flag = !flag;
					}
					this.toolStripProgressBar1.PerformStep();
					if (this.bWorker_flags > 0)
					{
						return false;
					}
				}
				// After the last row, the head returns to the strip-side edge with heat off. If
				// wire_origin is set, it also returns to the start Y, and then it parks on the
				// strip.
				streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
				{
					num7
				}));
				streamWriter.Write("M5\n");
				if (this.settings.wire_origin > 0)
				{
					streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
					{
						num4
					}));
				}
				if (param.cleaning_strip == 2)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						num7 + param.strip_width / 2f
					}));
				}
				else if (param.cleaning_strip == 1)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						num7 - param.strip_width / 2f
					}));
				}
				streamWriter.Write("M2\n");
				streamWriter.Flush();
				streamWriter = null;
				return true;
			}
		}

		// Token: 0x0600006F RID: 111 RVA: 0x000088D4 File Offset: 0x00006AD4
		private void ui_apply_localization(string name)
		{
			checked
			{
				try
				{
					// Resets every text to the built-in strings first, so lines missing from a
					// language file, empty lines, or a failed load keep their default text.
					Array.Copy(localization, this.text, localization.Length);
					if (name != "null")
					{
						// The language file is read as UTF-16 from the lang folder beside the
						// executable. The name "null" means built-in texts only.
						using (StreamReader streamReader = new StreamReader(Application.StartupPath + "\\lang\\" + name, Encoding.Unicode))
						{
							// Only files with this exact first line are used. The next 14 lines
							// are a header and are skipped; after that, line i holds text i.
							if (streamReader.ReadLine() == ";!@Lang@!Unicode!")
							{
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								streamReader.ReadLine();
								for (int i = 0; i < this.text.Length; i++)
								{
									string text = streamReader.ReadLine();
									if (text == null)
									{
										break;
									}
									if (text != "")
									{
										this.text[i] = text;
									}
								}
							}
						}
					}
					this.tableLayoutPanel1.SuspendLayout();
					// The first two entries are column widths parsed with this.culture, not label
					// text. A non-numeric value throws, and the catch below then leaves every
					// later label unchanged.
					this.tableLayoutPanel2.ColumnStyles[0].Width = float.Parse(this.text[0], this.culture);
					this.tableLayoutPanel2.ColumnStyles[2].Width = float.Parse(this.text[1], this.culture);
					this.m_file.Text = this.text[2];
					this.m_open.Text = this.text[3];
					this.m_reload.Text = this.text[5];
					this.m_gcode.Text = this.text[7];
					this.m_close.Text = this.text[8];
					this.m_language.Text = this.text[9];
					this.m_exit.Text = this.text[MAX_INT_DIGITS];
					this.m_image.Text = this.text[49];
					this.m_clipboard.Text = this.text[4];
					this.m_save_bmp.Text = this.text[6];
					this.m_crop_white.Text = this.text[50];
					this.m_machine.Text = this.text[11];
					this.m_send.Text = this.text[12];
					this.m_burn.Text = this.text[13];
					this.m_engrave.Text = this.text[14];
					this.m_configuration.Text = this.text[88];
					this.m_help.Text = this.text[15];
					this.l_forum.Text = this.text[16];
					this.l_vk.Text = this.text[17];
					this.m_about.Text = this.text[18];
					this.b_donate.Text = this.text[19];
					this.t_open.Text = this.text[20];
					this.t_gcode.Text = this.text[21];
					this.t_send.Text = this.text[22];
					this.l_dithering.Text = this.text[23];
					this.l_threshold.Text = this.text[24];
					this.chk_bw_pallete.Text = this.text[25];
					this.chk_invert_colors.Text = this.text[26];
					this.chk_sharpen_filter.Text = this.text[27];
					this.l_brightness.Text = this.text[28];
					this.l_contrast.Text = this.text[29];
					this.l_gamma.Text = this.text[80];
					this.l_resolution.Text = this.text[30];
					this.checkBox2.Text = this.text[31];
					this.l_rotate.Text = this.text[32];
					this.l_flip.Text = this.text[33];
					this.flip_1.Text = this.text[34];
					this.flip_2.Text = this.text[35];
					this.toolStripStatusLabel0.Text = this.text[36];
					this.l_width.Text = this.text[37];
					this.l_height.Text = this.text[38];
					this.l_interpolation.Text = this.text[39];
					this.chk_aspect_ratio.Text = this.text[40];
					this.l_laser_spd.Text = this.text[41];
					this.l_laser_pwr.Text = this.text[42];
					this.l_laser_accel.Text = this.text[43];
					this.l_laser_offset.Text = this.text[44];
					this.chk_laser_scan_dot.Text = this.text[121];
					this.label5.Text = this.text[122];
					this.chk_laser_bidir.Text = this.text[45];
					this.chk_laser_speedup.Text = this.text[46];
					this.label1.Text = this.text[47];
					this.label2.Text = this.text[48];
					this.l_laser_passes.Text = this.text[123];
					this.l_laser_origin.Text = this.text[124];
					this.comb_laser_origin.Items[0] = this.text[125];
					this.comb_laser_origin.Items[1] = this.text[126];
					this.comb_laser_origin.Items[2] = this.text[127];
					this.comb_laser_origin.Items[3] = this.text[128];
					this.comb_laser_origin.Items[4] = this.text[129];
					this.comb_laser_origin.Items[5] = this.text[130];
					this.l_contour.Text = this.text[134];
					this.rb_cont_img.Text = this.text[135];
					this.rb_cont_work_area.Text = this.text[136];
					this.rb_cont_none.Text = this.text[137];
					this.l_cont_spd.Text = this.text[138];
					this.l_cont_pwr.Text = this.text[139];
					this.wire_unidir.Text = this.text[52];
					this.wire_right_to_left.Text = this.text[119];
					this.l_wire_heat_delay.Text = this.text[120];
					this.l_nichrome_origin.Text = this.text[131];
					this.comb_nichrome_origin.Items[0] = this.text[132];
					this.comb_nichrome_origin.Items[1] = this.text[133];
					this.l_wire_clean_strip.Text = this.text[53];
					this.comb_wire_clean_strip.Items[0] = this.text[54];
					this.comb_wire_clean_strip.Items[1] = this.text[55];
					this.comb_wire_clean_strip.Items[2] = this.text[56];
					this.l_wire_clean_strip_width.Text = this.text[57];
					this.l_wire_clean_strip_spd.Text = this.text[58];
					this.l_wire_clean_width.Text = this.text[59];
					this.l_wire_clean_spd.Text = this.text[60];
					this.l_wire_clean_cycles.Text = this.text[61];
					this.l_wire_clean_strategy.Text = this.text[62];
					this.wire_clean_strategy_always.Text = this.text[63];
					this.wire_clean_strategy_after_n_rows.Text = this.text[64];
					this.wire_clean_strategy_dist.Text = this.text[65];
					this.l_wire_rows_count.Text = this.text[66];
					this.l_wire_dist.Text = this.text[67];
				}
				catch (Exception)
				{
				}
				finally
				{
					// The window's layout resumes even when a width entry fails.
					this.tableLayoutPanel1.ResumeLayout(true);
				}
			}
		}
	}
}
