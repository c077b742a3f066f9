/*
 * Turns a prepared 8-bit grayscale bitmap into G-code text in a MemoryStream in one of two ways,
 * and also loads the form's captions from a language file. The engrave overload keeps the feed
 * fixed and maps each gray level to a laser power, or in dot mode to a burn length. The burn
 * overload keeps the tool at S255 and maps each gray level to a feed rate, pausing between rows to
 * wipe on a cleaning strip. Both overloads read size, dpi and offsets from the form's im_ fields
 * and walk bData row by row through Scan0 and Stride. Each steps toolStripProgressBar1 once per
 * row and returns false as soon as bWorker_flags becomes positive. Coordinates are in millimetres
 * (G21), with Y going negative downward from -im_offset_y.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace image_to_gcode
{
	public partial class Form0 : Form
	{
		/// <summary>
		/// Writes laser G-code for one gray byte per pixel, where 255 means blank and is never
		/// burned. It returns true after writing M2 and flushing. On cancel it returns false
		/// without flushing, so gcode may hold only part of the program, or none of it.
		/// </summary>
		private unsafe bool gc_create_code(ref BitmapData bData, ref Form0.engrave_params param, ref MemoryStream gcode)
		{
			StreamWriter streamWriter = new StreamWriter(gcode);
			int height = this.im_height;
			int width = this.im_width;
			float origin_x = this.im_offset_x;
			float origin_y = -this.im_offset_y;
			// Pixel-to-millimetre scale: a column index divided by dots_per_mm_x gives that
			// pixel's left edge, in mm from the image's left side.
			float dots_per_mm_x = this.im_dpi_x / MM_PER_INCH;
			float dots_per_mm_y = this.im_dpi_y / MM_PER_INCH;
			// run_up is the extra travel added before the first and after the last burn of a row,
			// and around speed-up jumps, so the head is already at param.speed while it burns. It
			// grows with the square of speed and shrinks as accel rises.
			float accel_time = param.speed / (param.accel * 3600f);
			float run_up = accel_time * 0.5f * param.speed * 1.77f;
			// tone_power maps a gray byte to an S value. Shades not listed in param.color stay 0,
			// configured powers above 255 are capped at 255, and lower values are used as given. A
			// later duplicate color entry overwrites an earlier one.
			float[] tone_power = new float[256];
			checked
			{
				float x;
				for (int i = 0; i < param.n_color; i++)
				{
					x = param.power[i];
					if (x > 255f)
					{
						tone_power[param.color[i]] = 255f;
					}
					else
					{
						tone_power[param.color[i]] = x;
					}
				}
				byte shade;
				byte pixel;
				bool forward = true;
				// last_x starts far outside any real position, so the first approach move of the
				// job always writes an X coordinate.
				float last_x = 1E+38f;
				// passes_left counts how many more times the current row will be burned. Only rows
				// that burn something consume it.
				int passes_left = param.passes;
				this.im_black_pixels_count = 0;
				streamWriter.Write("G21G90G17G40G49G94\n");
				streamWriter.Write("T1M6\n");
				// Contour mode 1 traces the full image rectangle at contour_power and
				// contour_speed, then turns the laser off and stops with M0 until the operator
				// resumes. Example: 300 px wide at 300 dpi traces an edge exactly MM_PER_INCH mm
				// long.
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
						this.im_offset_x + this.im_width / (this.im_dpi_x / MM_PER_INCH)
					}));
					streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
					{
						-this.im_offset_y - this.im_height / (this.im_dpi_y / MM_PER_INCH)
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
					// Mode 2 finds the bounding box of all non-blank pixels. In each row, the
					// first non-blank pixel from the left is a min_col candidate. The row is then
					// scanned back from the right for its last non-blank pixel, and the break ends
					// that row after one hit.
					int min_col = int.MaxValue;
					int max_col = int.MinValue;
					int min_row = int.MaxValue;
					int max_row = int.MinValue;
					for (int j = 0; j < this.im_height; j++)
					{
						byte* ptr = (byte*)(bData.Scan0 + j * bData.Stride);
						for (int k = 0; k < this.im_width; k++)
						{
							if (ptr[k] != 255)
							{
								min_col = Math.Min(min_col, k);
								k = this.im_width - 1;
								while (k >= 0)
								{
									if (ptr[k] != 255)
									{
										max_col = Math.Max(max_col, k);
										break;
									}
									k--;
								}
								min_row = Math.Min(min_row, j);
								max_row = Math.Max(max_row, j);
								break;
							}
						}
					}
					// An all-blank image leaves the sentinels untouched, and no contour is
					// written.
					if (min_col != int.MaxValue && max_col != int.MinValue && min_row != int.MaxValue && max_row != int.MinValue)
					{
						// Edges are taken at pixel centres (+0.5). A single non-blank pixel at
						// column 10 therefore gives left and right both at 10.5 pixel widths,
						// which makes a zero-width outline.
						float left_mm = (min_col + 0.5f) / (this.im_dpi_x / MM_PER_INCH);
						float right_mm = (max_col + 0.5f) / (this.im_dpi_x / MM_PER_INCH);
						float top_mm = (min_row + 0.5f) / (this.im_dpi_y / MM_PER_INCH);
						float bottom_mm = (max_row + 0.5f) / (this.im_dpi_y / MM_PER_INCH);
						streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}X{1:0.###}\n", new object[]
						{
							-this.im_offset_y - top_mm,
							this.im_offset_x + left_mm
						}));
						streamWriter.Write(string.Format(this.culture, "S{0:0.#}M3\n", new object[]
						{
							this.settings.contour_power
						}));
						streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}X{1:0.###}\n", new object[]
						{
							this.settings.contour_speed,
							this.im_offset_x + right_mm
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							-this.im_offset_y - bottom_mm
						}));
						streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
						{
							this.im_offset_x + left_mm
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							-this.im_offset_y - top_mm
						}));
						streamWriter.Write("M5\nM0\n");
					}
				}
				// Dot mode burns each non-blank pixel as its own segment at full S255, starting at
				// the pixel's leading edge. The segment length, not the power, carries the tone.
				if (param.scan_dot)
				{
					streamWriter.Write("S0M3\n");
					for (int row = 0; row < height; row++)
					{
						byte* ptr = (byte*)(bData.Scan0 + row * bData.Stride);
						// row_y is the pixel-centre line below origin_y, and it doubles as a flag.
						// It holds the row's Y until the first non-blank pixel writes the approach
						// moves, then becomes null, which also marks the row as burned for the
						// end-of-row step. Rows with no non-blank pixel emit nothing.
						float? row_y = origin_y - (row + 0.5f) / dots_per_mm_y;
						for (int col = 0; col < width; col++)
						{
							// forward is true for left-to-right rows. Right-to-left rows read pixels
							// mirrored and measure positions from the right edge, which is why
							// they use width - col.
							if (forward)
							{
								shade = ptr[col];
							}
							else
							{
								shade = ptr[width - col - 1];
							}
							if (shade != 255)
							{
								if (row_y != null)
								{
									if (forward)
									{
										// Approach point: run_up before the pixel's leading edge
										// in the travel direction. param.offset shifts forward
										// rows right and reverse rows left by the same amount.
										x = origin_x + col / dots_per_mm_x - run_up + param.offset;
									}
									else
									{
										x = origin_x + (width - col) / dots_per_mm_x + run_up - param.offset;
									}
									// If the approach X equals where the previous row ended, only
									// a Y move is written.
									if (x != last_x)
									{
										streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
										{
											x
										}));
										streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
										{
											row_y
										}));
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\n", new object[]
										{
											row_y
										}));
									}
									// The feed is set once per row here. Later X lines inherit G1
									// and this F, except inside speed-up jumps, which restore it
									// afterwards.
									streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}\n", new object[]
									{
										param.speed
									}));
									last_x = x;
									row_y = null;
								}
								if (forward)
								{
									x = origin_x + col / dots_per_mm_x + param.offset;
								}
								else
								{
									x = origin_x + (width - col) / dots_per_mm_x - param.offset;
								}
								if (param.speedup)
								{
									// gap is the blank distance from the end of the previous dot
									// to this one. Speed-up is used only when the gap covers
									// speedup_distance plus one run_up at each end. The head
									// coasts run_up past the last dot, crosses at speedup_speed,
									// and returns to param.speed run_up before this dot. Example:
									// with run_up 2 and speedup_distance 10, a gap of 14 qualifies
									// and 13.9 does not.
									float gap = last_x - x;
									if (gap < 0f)
									{
										gap = -gap;
									}
									if (gap >= param.speedup_distance + 2f * run_up)
									{
										if (forward)
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
											{
												last_x + run_up
											}));
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speedup_speed,
												x - run_up
											}));
										}
										else
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
											{
												last_x - run_up
											}));
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speedup_speed,
												x + run_up
											}));
										}
										streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
										{
											param.speed,
											x
										}));
									}
									else
									{
										// Short gaps are crossed at param.speed with the laser
										// off.
										streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
										{
											x
										}));
									}
								}
								else
								{
									streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
									{
										x
									}));
								}
								if (forward)
								{
									// Dot end: the dot covers tone_power[shade]/255 of half a
									// pixel. Power 255 burns half a pixel width, and power 0 gives
									// a zero-length segment. Example at 10 dots/mm: power 128
									// gives 0.251 px, about 0.025 mm.
									last_x = origin_x + (col + tone_power[shade] * 0.5f / 255f) / dots_per_mm_x + param.offset;
								}
								else
								{
									last_x = origin_x + ((width - col) - tone_power[shade] * 0.5f / 255f) / dots_per_mm_x - param.offset;
								}
								streamWriter.Write(string.Format(this.culture, "X{0:0.###}S255\n", new object[]
								{
									last_x
								}));
								this.im_black_pixels_count++;
							}
						}
						// After a burned row, the head coasts run_up past the last dot with the
						// laser off, so slowing down happens outside the burned area.
						if (row_y == null)
						{
							if (forward)
							{
								last_x += run_up;
							}
							else
							{
								last_x -= run_up;
							}
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
							{
								last_x
							}));
							// With bidirectional set, the direction flips after every burned row,
							// before the repeat check, so multiple passes of one row alternate
							// direction.
							if (param.bidirectional)
							{
								forward = !forward;
							}
							// Decrementing row makes the for loop revisit the same row, and
							// passes_left resets once that row has had param.passes burns.
							// Example: passes 3 burns each non-blank row three times in a row. A
							// passes value of 1 or less never repeats.
							if (--passes_left > 0)
							{
								row--;
							}
							else
							{
								passes_left = param.passes;
							}
						}
						// The bar steps once per loop iteration, so repeated passes step it more
						// than height times.
						this.toolStripProgressBar1.PerformStep();
						// Returning here leaves the program without its closing M5 and M2.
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
					// shade's power from tone_power. A segment is written only when the shade changes,
					// so shade always holds the shade of the run that is still open.
					streamWriter.Write("S0M3\n");
					for (int row = 0; row < height; row++)
					{
						byte* ptr = (byte*)(bData.Scan0 + row * bData.Stride);
						float? row_y = origin_y - (row + 0.5f) / dots_per_mm_y;
						// shade starts as the first pixel read in this row's direction, so the
						// leading run needs no special case.
						if (forward)
						{
							shade = *ptr;
						}
						else
						{
							shade = ptr[width - 1];
						}
						for (int col = 0; col < width; col++)
						{
							if (forward)
							{
								pixel = ptr[col];
							}
							else
							{
								pixel = ptr[width - col - 1];
							}
							if (pixel != 255)
							{
								if (row_y != null)
								{
									if (forward)
									{
										// For the row's first non-blank pixel, the head rapids
										// with the laser off to run_up before the pixel's leading
										// edge. The following G1 to that edge still runs at S0, so
										// burning starts at full speed.
										x = origin_x + col / dots_per_mm_x - run_up + param.offset;
									}
									else
									{
										x = origin_x + (width - col) / dots_per_mm_x + run_up - param.offset;
									}
									if (x != last_x)
									{
										streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}S0\n", new object[]
										{
											x
										}));
										streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
										{
											row_y
										}));
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}S0\n", new object[]
										{
											row_y
										}));
									}
									if (forward)
									{
										last_x = origin_x + col / dots_per_mm_x + param.offset;
									}
									else
									{
										last_x = origin_x + (width - col) / dots_per_mm_x - param.offset;
									}
									streamWriter.Write(string.Format(this.culture, "G1F{0:0.#}X{1:0.###}\n", new object[]
									{
										param.speed,
										last_x
									}));
									row_y = null;
								}
								else if (pixel != shade)
								{
									if (forward)
									{
										x = origin_x + col / dots_per_mm_x + param.offset;
									}
									else
									{
										x = origin_x + (width - col) / dots_per_mm_x - param.offset;
									}
									if (param.speedup)
									{
										// gap is the length of the run being closed, measured from
										// where the previous segment ended.
										float gap = last_x - x;
										if (gap < 0f)
										{
											gap = -gap;
										}
										// Speed-up applies only when the run being closed is blank
										// (shade == 255) and is long enough, so burned runs always
										// keep the engraving feed.
										if (shade == byte.MaxValue && gap >= param.speedup_distance + 2f * run_up)
										{
											if (forward)
											{
												streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
												{
													last_x + run_up
												}));
												streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
												{
													param.speedup_speed,
													x - run_up
												}));
											}
											else
											{
												streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
												{
													last_x - run_up
												}));
												streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
												{
													param.speedup_speed,
													x + run_up
												}));
											}
											streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
											{
												param.speed,
												x
											}));
										}
										else
										{
											streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
											{
												x,
												tone_power[shade]
											}));
										}
									}
									else
									{
										streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
										{
											x,
											tone_power[shade]
										}));
									}
									// last_x now marks where the next run begins.
									last_x = x;
								}
								// The last column closes whatever run is open at the image edge
								// with this pixel's power. Reverse rows end at origin_x - offset,
								// which is the (width - col) formula with col = width.
								if (col == width - 1)
								{
									if (forward)
									{
										last_x = origin_x + width / dots_per_mm_x + param.offset;
									}
									else
									{
										last_x = origin_x - param.offset;
									}
									streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
									{
										last_x,
										tone_power[pixel]
									}));
								}
								// Counts every non-blank pixel visited, repeated passes included.
								this.im_black_pixels_count++;
							}
							else if (pixel != shade)
							{
								// A blank pixel after a non-blank run closes that run at this
								// pixel's leading edge with the run's power. Later blank pixels
								// write nothing until the next change, and a trailing blank run is
								// never written.
								if (forward)
								{
									last_x = origin_x + col / dots_per_mm_x + param.offset;
								}
								else
								{
									last_x = origin_x + (width - col) / dots_per_mm_x - param.offset;
								}
								streamWriter.Write(string.Format(this.culture, "X{0:0.###}S{1:0.#}\n", new object[]
								{
									last_x,
									tone_power[shade]
								}));
							}
							// shade tracks the previous pixel in reading order for the next
							// comparison.
							shade = pixel;
						}
						// The overshoot starts from last_x, which is the end of the last written
						// segment rather than the image edge when the row ends in blank pixels.
						if (row_y == null)
						{
							if (forward)
							{
								last_x += run_up;
							}
							else
							{
								last_x -= run_up;
							}
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}S0\n", new object[]
							{
								last_x
							}));
							if (param.bidirectional)
							{
								forward = !forward;
							}
							if (--passes_left > 0)
							{
								row--;
							}
							else
							{
								passes_left = param.passes;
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
				
				// laser_origin picks how the head returns to the image origin after M5: 1 moves X
				// only, 2 moves Y only, 3 moves X then Y, 4 moves Y then X, and 5 moves both in
				// one line. Any other value leaves the head where the job ended.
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
				// M2 is written only on this successful path.
				streamWriter.Write("M2\n");
				// Flushing pushes the buffered text into gcode. The writer is not disposed, so the
				// MemoryStream is left open for the caller.
				streamWriter.Flush();
				return true;
			}
		}

		/// <summary>
		/// Writes G-code for a tool held at S255 for the whole job, where each gray level is
		/// traversed at its own feed from param.speed. Slower feeds leave the tool longer over a
		/// pixel. Every row is traversed edge to edge, blank pixels included, and groups of rows
		/// are separated by visits to an optional cleaning strip beside the image. Return values
		/// and cancelling work as in the engrave overload.
		/// </summary>
		private unsafe bool gc_create_code(ref BitmapData bData, ref Form0.burn_params param, ref MemoryStream gcode)
		{
			StreamWriter streamWriter = new StreamWriter(gcode);
			int height = this.im_height;
			int width = this.im_width;
			float origin_x = this.im_offset_x;
			float origin_y = -this.im_offset_y;
			float dots_per_mm_x = this.im_dpi_x / MM_PER_INCH;
			float dots_per_mm_y = this.im_dpi_y / MM_PER_INCH;
			// The wipe stroke must fit inside the strip, so a cleaning_width at or above
			// strip_width is cut to half of it. param is passed by ref, so the caller sees the
			// changed value.
			if (param.cleaning_width >= param.strip_width)
			{
				param.cleaning_width = param.strip_width / 2f;
			}
			// Shades not listed in param.color get feed 0, and later duplicate color entries
			// overwrite earlier ones.
			float[] tone_speed = new float[256];
			checked
			{
				for (int i = 0; i < param.n_color; i++)
				{
					tone_speed[param.color[i]] = param.speed[i];
				}
				byte shade;
				byte pixel;
				bool forward;
				// Starting direction: unidirectional jobs take it from right_to_left, with the
				// opposite sense when the strip is on the right (cleaning_strip 2). Bidirectional
				// jobs start left to right.
				if (param.unidirectional)
				{
					if (param.cleaning_strip == 2)
					{
						forward = param.right_to_left;
					}
					else
					{
						forward = !param.right_to_left;
					}
				}
				else
				{
					forward = true;
				}
				float home_x;
				// home_x is the image edge next to the cleaning strip: the right edge for strip 2,
				// otherwise the left edge.
				if (param.cleaning_strip == 2)
				{
					home_x = origin_x + width / dots_per_mm_x;
				}
				else
				{
					home_x = origin_x;
				}
				// rows_per_cleaning sets how many rows run between cleanings. With no strip it
				// equals height, which row > 0 && row % height never matches. Strategy 2 fits
				// whole row lengths into param.distance, counting .8 of a row as a full one. For
				// example, 100 mm over 40 mm rows gives 2.5 + 0.2 = 2.7, which is cut to 2, and
				// the result is at least 1. Otherwise a cleaning comes after one row when
				// unidirectional, or after two when bidirectional, so each pair of rows ends back
				// at the start edge.
				int rows_per_cleaning;
				if (param.cleaning_strip == 0)
				{
					rows_per_cleaning = height;
				}
				else if (param.strategy == 2)
				{
					rows_per_cleaning = (int)(param.distance / (width / dots_per_mm_x) + 0.2);
					if (rows_per_cleaning < 1)
					{
						rows_per_cleaning = 1;
					}
				}
				else if (param.strategy == 1)
				{
					rows_per_cleaning = param.skip_rows;
				}
				else if (param.unidirectional)
				{
					rows_per_cleaning = 1;
				}
				else
				{
					rows_per_cleaning = 2;
				}
				float wipe;
				float x;
				// last_x tracks the head's X, so moves to the X it already holds can be skipped.
				float last_x = home_x;
				streamWriter.Write("G21G90G17G40G49G94\n");
				streamWriter.Write("T0M6\n");
				streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
				{
					home_x
				}));
				streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
				{
					origin_y
				}));
				// Before heating, the head goes to the middle of the cleaning strip, half a strip
				// width beyond home_x, and S255M3 switches the tool on there.
				if (param.cleaning_strip == 2)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						home_x + param.strip_width / 2f
					}));
				}
				else if (param.cleaning_strip == 1)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						home_x - param.strip_width / 2f
					}));
				}
				streamWriter.Write("S255M3\n");
				// A positive heat_delay dwells that long with G4. Otherwise M0 stops until the
				// operator resumes.
				if (param.heat_delay > 0f)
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
				// With the tool now on, the head moves back from the strip to the image edge.
				if (param.cleaning_strip != 0)
				{
					streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
					{
						home_x
					}));
				}
				for (int row = 0; row < height; row++)
				{
					// A cleaning runs before every rows_per_cleaning-th row, never before row 0.
					if (row > 0 && row % rows_per_cleaning == 0)
					{
						// After each cleaning the direction is set again. Unidirectional jobs use
						// the starting rule, and bidirectional jobs start from the strip side,
						// where the head already is.
						if (param.unidirectional)
						{
							if (param.cleaning_strip == 2)
							{
								forward = param.right_to_left;
							}
							else
							{
								forward = !param.right_to_left;
							}
						}
						else
						{
							forward = !(param.cleaning_strip == 2);
						}
						if (param.cleaning_strip == 2)
						{
							x = origin_x + width / dots_per_mm_x;
						}
						else
						{
							x = origin_x;
						}
						// If the head had to rapid to the edge, the next line must switch back to
						// G1. If it is already there, the last row's modal G1 still holds, and the
						// prefix is left out.
						string strip_motion;
						if (x != last_x)
						{
							streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
							{
								x
							}));
							strip_motion = "G1";
						}
						else
						{
							strip_motion = "";
						}
						last_x = x;
						// Wipe strokes stay inside the strip and are centred on it. Example with
						// the strip on the left, strip_width 10 and cleaning_width 4: x is edge -
						// 3 and the wipe end is edge - 7, around the strip centre at edge - 5.
						if (param.cleaning_strip == 2)
						{
							x += (param.strip_width - param.cleaning_width) / 2f;
							wipe = param.cleaning_width;
						}
						else
						{
							x -= (param.strip_width - param.cleaning_width) / 2f;
							wipe = -param.cleaning_width;
						}
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
						{
							param.strip_speed,
							strip_motion,
							x
						}));
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
						{
							param.cleaning_speed,
							x + wipe
						}));
						// One back-and-forth stroke is always made, and the loop adds
						// cleaning_cycles - 1 more, so a cleaning_cycles of 0 or 1 still gives one
						// stroke.
						streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
						{
							x
						}));
						int k = 1;
						while (k < param.cleaning_cycles)
						{
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
							{
								x + wipe
							}));
							streamWriter.Write(string.Format(this.culture, "X{0:0.###}\n", new object[]
							{
								x
							}));
							k++;
						}
						// The head returns to the image edge at strip_speed. last_x still holds
						// that edge from the move above.
						streamWriter.Write(string.Format(this.culture, "F{0:0.#}X{1:0.###}\n", new object[]
						{
							param.strip_speed,
							last_x
						}));
					}
					byte* ptr = (byte*)(bData.Scan0 + row * bData.Stride);
					float row_y = origin_y - (row + 0.5f) / dots_per_mm_y;
					// Each row starts at the edge where travel begins and takes the pixel there as
					// the first shade.
					if (forward)
					{
						x = origin_x;
						shade = *ptr;
					}
					else
					{
						x = origin_x + width / dots_per_mm_x;
						shade = ptr[width - 1];
					}
					// When the head is already at the start edge, as after a bidirectional row or
					// a cleaning, only Y moves.
					if (x != last_x)
					{
						streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
						{
							x
						}));
						streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
						{
							row_y
						}));
					}
					else
					{
						streamWriter.Write(string.Format(this.culture, "G0Y{0:0.###}\n", new object[]
						{
							row_y
						}));
					}
					last_x = x;
					// row_motion puts G1 on the first feed line after the G0 moves above and is
					// cleared once it has been used.
					string row_motion = "G1";
					for (int col = 0; col < width; col++)
					{
						if (forward)
						{
							pixel = ptr[col];
						}
						else
						{
							pixel = ptr[width - col - 1];
						}
						// A shade change ends the previous run at this pixel's leading edge, fed
						// at that run's speed.
						if (pixel != shade)
						{
							if (forward)
							{
								last_x = origin_x + col / dots_per_mm_x;
							}
							else
							{
								last_x = origin_x + (width - col) / dots_per_mm_x;
							}
							streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
							{
								tone_speed[shade],
								row_motion,
								last_x
							}));
							row_motion = "";
						}
						// The last column finishes the row at the far edge with the current
						// pixel's speed, so a row of one shade writes exactly one feed line.
						if (col == width - 1)
						{
							if (forward)
							{
								last_x = origin_x + width / dots_per_mm_x;
							}
							else
							{
								last_x = origin_x;
							}
							streamWriter.Write(string.Format(this.culture, "F{0:0.#}{1}X{2:0.###}\n", new object[]
							{
								tone_speed[pixel],
								row_motion,
								last_x
							}));
						}
						shade = pixel;
					}
					// Bidirectional rows alternate direction in between the resets done at each
					// cleaning.
					if (!param.unidirectional)
					{
						forward = !forward;
					}
					this.toolStripProgressBar1.PerformStep();
					if (this.bWorker_flags > 0)
					{
						return false;
					}
				}
				// After the last row the head rapids to home_x and the tool turns off. It returns
				// to origin_y when wire_origin is positive, then parks in the strip centre as at
				// the start.
				streamWriter.Write(string.Format(this.culture, "G0X{0:0.###}\n", new object[]
				{
					home_x
				}));
				streamWriter.Write("M5\n");
				if (this.settings.wire_origin > 0)
				{
					streamWriter.Write(string.Format(this.culture, "Y{0:0.###}\n", new object[]
					{
						origin_y
					}));
				}
				if (param.cleaning_strip == 2)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						home_x + param.strip_width / 2f
					}));
				}
				else if (param.cleaning_strip == 1)
				{
					streamWriter.Write(string.Format(this.culture, "F{0:0.#}G1X{1:0.###}\n", new object[]
					{
						param.strip_speed,
						home_x - param.strip_width / 2f
					}));
				}
				streamWriter.Write("M2\n");
				streamWriter.Flush();
				return true;
			}
		}

		/// <summary>
		/// Fills text with the built-in strings, optionally overlays a language file, then applies
		/// entries of text to the form's menus, labels, combo items and two column widths. A name
		/// of "null" keeps the built-in strings only.
		/// </summary>
		private void ui_apply_localization(string name)
		{
			checked
			{
				try
				{
					// Defaults are copied first, so any entry the file omits or leaves empty keeps
					// its built-in text.
					Array.Copy(localization, this.text, localization.Length);
					if (name != "null")
					{
						// The file is read as UTF-16 from the lang folder under the executable's
						// directory. If its first line is not the expected marker, the file is
						// ignored and the defaults stay.
						using (StreamReader streamReader = new StreamReader(Application.StartupPath + "\\lang\\" + name, Encoding.Unicode))
						{
							if (streamReader.ReadLine() == ";!@Lang@!Unicode!")
							{
								// Fourteen header lines after the marker are skipped. The lines
								// after them fill text in order, starting at index 0.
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
								// Reading stops at end of file or once every entry of text has
								// been visited.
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
					// Entries 0 and 1 are column widths parsed with this.culture, so their number
					// format must match it.
					this.tableLayoutPanel2.ColumnStyles[0].Width = float.Parse(this.text[0], this.culture);
					this.tableLayoutPanel2.ColumnStyles[2].Width = float.Parse(this.text[1], this.culture);
					// Exceptions are caught below without any message, so a failure at any step
					// leaves the captions after it as they were.
					this.m_file.Text = this.text[2];
					this.m_open.Text = this.text[3];
					this.m_reload.Text = this.text[5];
					this.m_gcode.Text = this.text[7];
					this.m_close.Text = this.text[8];
					this.m_language.Text = this.text[9];
					this.m_exit.Text = this.text[10];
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
					// Combo item texts are replaced in place, so each combo must already hold at
					// least that many items.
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
