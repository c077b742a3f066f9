/*
 * Runs a polling loop on a background worker that rebuilds the processed image, generates G-code
 * and refreshes the status bar whenever the UI handlers ask for it. Handlers set bits in the
 * shared byte bWorker_flags: 1 rebuilds the bitmap through scaling, grayscale conversion and
 * ApplyFilters, 8 moves the image origin, 2 writes code into _gcode from the bitmap, 4 recomputes
 * the status texts and run time, and 128 ends the loop. Each stage checks bWorker_flags between
 * rows or steps and restarts the loop when a new request arrives, keeping its own bit set so it
 * runs again with fresh values. The stages run in that fixed order, so code generation reads the
 * bitmap after any rebuild in the same pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace image_to_gcode
{
	public partial class Form0 : Form
	{
		/// <summary>
		/// Loops until bit 128 is requested or an exception is caught; both paths end by releasing
		/// _gcode, grayscale and bitmap.
		/// </summary>
		private unsafe void BackgroundWorker1DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// SpinWait backs off between polls, yielding more as calls add up, so an idle loop
				// does not keep a core busy.
				SpinWait spinWait = default(SpinWait);
				// flags holds the requests still pending for this thread; bits stay set across
				// restarts until their stage completes.
				byte flags = 0;
				for (;;)
				{
					// Take and clear the shared field in one step and merge it, so a request
					// arriving meanwhile or while a stage runs is not lost; a stage clears its own
					// bit only after it finishes without a new request.
					flags = (byte)(flags | Interlocked.Exchange(ref bWorker_flags, 0));
					// Bit 128 ends the loop ahead of any other pending work.
					if ((flags & 128) > 0)
					{
						break;
					}
					if (flags > 0)
					{
						bWorker_isBusy = true;
						// These values are copied once per pass so every stage in the pass works
						// from the same numbers; Y offset is negated and dpi is turned into dots
						// per millimetre.
						int img_height = im_height;
						int img_width = im_width;
						float offset_x = im_offset_x;
						float offset_y = -im_offset_y;
						float dots_per_mm_x = im_dpi_x / MM_PER_INCH;
						float dots_per_mm_y = im_dpi_y / MM_PER_INCH;
						toolStripProgressBar0.Value = 0;
						// Five times the height: one step per row for the grayscale conversion
						// plus four per-row passes in ApplyFilters (contrast, sharpen or its skip,
						// gamma, palette); e.g. 400 rows give 2000.
						toolStripProgressBar0.Maximum = img_height + (img_height << 2);
						toolStripProgressBar1.Value = 0;
						toolStripProgressBar1.Maximum = img_height + 100;
						toolStripProgressBar1.Width = toolStripStatusLabel4.Width;
						if ((flags & 1) > 0)
						{
							// Drops the old bitmap before allocating the new one so both are not
							// held during the rebuild.
							bitmap = null;
							GC.Collect();
							toolStripStatusLabel0.Visible = false;
							toolStripProgressBar0.Visible = true;
							// Scaling is needed only when the canvas rectangle differs from the
							// output size at origin; otherwise the grayscale image is cloned as
							// is.
							if (canvas_left != 0 || canvas_top != 0 || canvas_width != img_width || canvas_height != img_height)
							{
								// Draws into a 24-bit bitmap first because GDI+ cannot create a
								// Graphics on an indexed 8bpp bitmap; the per-pixel loop below
								// converts it.
								Bitmap rgb_bitmap = new Bitmap(img_width, img_height, PixelFormat.Format24bppRgb);
								using (Graphics graphics = Graphics.FromImage(rgb_bitmap))
								{
									graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
									graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
									graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
									graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
									// img_interpolation 0 picks bicubic, 1 bilinear and anything
									// above 1 nearest neighbour; negative values also fall to
									// bicubic.
									int interpolation = settings.img_interpolation;
									if (interpolation > 1)
									{
										graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
									}
									else if (interpolation > 0)
									{
										graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
									}
									else
									{
										graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
									}
									// White fills any part of the output the source rectangle does
									// not cover.
									graphics.Clear(Color.White);
									graphics.DrawImage(grayscale, new Rectangle(0, 0, img_width, img_height), new Rectangle(canvas_left, canvas_top, canvas_width, canvas_height), GraphicsUnit.Pixel);
								}
								// A request that arrived during drawing discards the intermediate
								// bitmap and restarts; bit 1 is still set in flags, so the rebuild
								// runs again.
								if (bWorker_flags > 0)
								{
									rgb_bitmap.Dispose();
									continue;
								}
								bitmap = new Bitmap(img_width, img_height, PixelFormat.Format8bppIndexed);
								BitmapData dst_data = bitmap.LockBits(new Rectangle(0, 0, img_width, img_height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
								BitmapData src_data = rgb_bitmap.LockBits(new Rectangle(0, 0, img_width, img_height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
								for (int row = 0; row < img_height; row++)
								{
									// Rows are addressed through Stride because rows are padded,
									// and the 8bpp and 24bpp strides differ for the same width.
									byte* dst_line = (byte*)(void*)(dst_data.Scan0 + row * dst_data.Stride);
									byte* src_line = (byte*)(void*)(src_data.Scan0 + row * src_data.Stride);
									for (int col = 0; col < img_width; col++)
									{
										// Format24bppRgb stores each pixel as blue, green, red, so
										// the weights apply to B, G and R in that order; e.g. pure
										// red (0, 0, 255) gives 54.
										dst_line[col] = (byte)(src_line[col * 3] * 0.0722 + src_line[col * 3 + 1] * 0.7152 + src_line[col * 3 + 2] * 0.2126);
									}
									toolStripProgressBar0.PerformStep();
									if (bWorker_flags > 0)
									{
										// Leaves the remaining rows unconverted; the check after
										// unlocking restarts the loop.
										break;
									}
								}
								// Both locks are released before the restart check so neither
								// bitmap stays locked.
								bitmap.UnlockBits(dst_data);
								rgb_bitmap.UnlockBits(src_data);
								rgb_bitmap.Dispose();
								if (bWorker_flags > 0)
								{
									continue;
								}
							}
							else
							{
								bitmap = (Bitmap)grayscale.Clone(new Rectangle(0, 0, grayscale.Width, grayscale.Height), PixelFormat.Format8bppIndexed);
							}
							// Gives the new 8bpp bitmap the grayscale's palette so its index bytes
							// display with the same colours as the source.
							bitmap.Palette = grayscale.Palette;
							BitmapData image_data = bitmap.LockBits(new Rectangle(0, 0, img_width, img_height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
							ApplyFilters(image_data, img_width, img_height);
							bitmap.UnlockBits(image_data);
							// ApplyFilters returns early on a new request, so the partly filtered
							// bitmap is not shown and bit 1 stays set.
							if (bWorker_flags > 0)
							{
								continue;
							}
							// Shows a separate copy, leaving bitmap for the code stage to lock.
							imageBox1.Image = new Bitmap(bitmap);
							toolStripProgressBar0.Visible = false;
							toolStripStatusLabel0.Visible = true;
							// Bit 1 is cleared only now that the rebuild finished without
							// interruption.
							flags = (byte)(flags & 0xFE);
							GC.Collect();
						}
						if ((flags & 8) > 0)
						{
							// Offsets become pixels rounded by adding 0.5 and truncating toward
							// zero; e.g. offset_x 10 mm at 10 dots/mm gives (int)(-99.5) = -99.
							imageBox1.Origin = new Point((int)(0 - offset_x * dots_per_mm_x + 0.5), (int)(offset_y * dots_per_mm_y + 0.5));
							if (bWorker_flags > 0)
							{
								continue;
							}
							flags = (byte)(flags & 0xF7);
						}
						if ((flags & 2) > 0)
						{
							// Releases the previous code stream before the next one is created.
							_gcode = null;
							GC.Collect();
							toolStripStatusLabel4.Visible = false;
							toolStripProgressBar1.Visible = true;
							_gcode = new MemoryStream();
							BitmapData gc_data = bitmap.LockBits(new Rectangle(0, 0, img_width, img_height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
							// app_mode 0 builds laser engraving parameters and any other value the
							// wire parameters; each copies its colour tables into fresh 32-slot
							// arrays, so those tables must fit in 32 entries.
							if (app_mode == 0)
							{
								engrave_params engrave_par = new engrave_params
								{
									n_color = laser_n_color,
									color = new byte[32],
									power = new float[32],
									speed = settings.laser_speed,
									accel = settings.laser_accel,
									offset = settings.laser_offset,
									passes = settings.laser_passes,
									burn_time = settings.laser_burn_time,
									scan_dot = settings.laser_scan_dot,
									bidirectional = settings.laser_bidir,
									speedup = settings.laser_speedup,
									speedup_speed = settings.laser_speedup_speed,
									speedup_distance = settings.laser_speedup_distance
								};
								laser_color.CopyTo(engrave_par.color, 0);
								laser_power.CopyTo(engrave_par.power, 0);
								if (settings.img_bw_pallete)
								{
									// In the black-and-white mode the last colour slot becomes
									// black with the single power setting, matching the 0/255
									// output of the threshold path in ApplyFilters.
									engrave_par.color[laser_n_color - 1] = 0;
									engrave_par.power[laser_n_color - 1] = settings.laser_power;
								}
								gc_create_code(ref gc_data, ref engrave_par, ref _gcode);
							}
							else
							{
								burn_params burn_par = new burn_params
								{
									n_color = wire_n_color,
									color = new byte[32],
									speed = new float[32],
									unidirectional = settings.wire_unidir,
									right_to_left = settings.wire_right_to_left,
									heat_delay = settings.wire_heat_delay,
									cleaning_strip = settings.wire_clean_strip_pos,
									strip_width = settings.wire_clean_strip_width,
									strip_speed = settings.wire_clean_strip_speed,
									cleaning_width = settings.wire_clean_width,
									cleaning_speed = settings.wire_clean_spd,
									cleaning_cycles = settings.wire_clean_cycles,
									strategy = settings.wire_clean_strategy,
									skip_rows = settings.wire_clean_strategy_skip_rows_val,
									distance = settings.wire_clean_strategy_distance_val
								};
								wire_color.CopyTo(burn_par.color, 0);
								wire_speed.CopyTo(burn_par.speed, 0);
								gc_create_code(ref gc_data, ref burn_par, ref _gcode);
							}
							bitmap.UnlockBits(gc_data);
							// If a request came in while generating, bit 2 stays set and the code
							// is rebuilt on the next pass.
							if (bWorker_flags > 0)
							{
								continue;
							}
							toolStripProgressBar1.Visible = false;
							toolStripStatusLabel4.Visible = true;
							flags = (byte)(flags & 0xFD);
							GC.Collect();
						}
						if ((flags & 4) > 0)
						{
							toolStripStatusLabel1.Text = string.Format(text[73] + "          ", imageBox1.Zoom);
							// Pixels divided by dots per mm give millimetres; e.g. 400 pixels at
							// 10 dots/mm show 40.
							toolStripStatusLabel2.Text = string.Format(text[74] + "          ", img_width / dots_per_mm_x, img_height / dots_per_mm_y);
							if (app_mode == 0)
							{
								// Laser mode bases the area on the count of black pixels, wire
								// mode on the whole image rectangle.
								toolStripStatusLabel5.Text = string.Format(text[141] + "          ", im_black_pixels_count / im_dpi_x * (1f / im_dpi_y) * 645.16f / 100.0);
							}
							else
							{
								toolStripStatusLabel5.Text = string.Format(text[141] + "          ", (float)img_width / im_dpi_x * (img_height / im_dpi_y) * 645.16f / 100.0);
							}
							// Row spacing in millimetres, the inverse of dots per mm in Y.
							toolStripStatusLabel3.Text = string.Format(text[75] + "          ", 1f / dots_per_mm_y);
							// gc_calc_time reads the generated stream; a NaN or infinite result is
							// shown as text[76] instead of a time.
							double minutes = gc_calc_time(ref _gcode);
							if (bWorker_flags > 0)
							{
								continue;
							}
							if (double.IsNaN(minutes) || double.IsInfinity(minutes))
							{
								toolStripStatusLabel4.Text = text[76] + "          ";
							}
							else
							{
								TimeSpan timeSpan;
								if (app_mode == 0)
								{
									// Laser estimates are scaled by 1.12; wire estimates are used
									// as computed.
									timeSpan = TimeSpan.FromMinutes(minutes * 1.12);
								}
								else
								{
									timeSpan = TimeSpan.FromMinutes(minutes * 1.0);
								}
								// Under a minute shows text[77], under an hour whole minutes,
								// otherwise whole hours plus the minute part; e.g. 90.5 minutes
								// shows 1 and 30.
								if (timeSpan.TotalMinutes < 1.0)
								{
									toolStripStatusLabel4.Text = text[77] + "          ";
								}
								else if (timeSpan.TotalHours < 1.0)
								{
									toolStripStatusLabel4.Text = string.Format(text[78] + "          ", (int)timeSpan.TotalMinutes);
								}
								else
								{
									toolStripStatusLabel4.Text = string.Format(text[79] + "          ", (int)timeSpan.TotalHours, timeSpan.Minutes);
								}
							}
							flags = (byte)(flags & 0xFB);
						}
						// Reset only when a pass runs to the end; a restart through continue
						// leaves it true.
						bWorker_isBusy = false;
					}
					spinWait.SpinOnce();
				}
				// Reached only through bit 128: labels take the place of the progress bars again.
				toolStripProgressBar0.Visible = false;
				toolStripStatusLabel0.Visible = true;
				toolStripProgressBar1.Visible = false;
				toolStripStatusLabel4.Visible = true;
			}
			catch (Exception ex)
			{
				// The error text is shown with text[72] as title; the file, code and send commands
				// and the settings panel are then disabled, the status fields hidden and the
				// displayed image and chosen file name cleared.
				MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Hand);
				m_reload.Enabled = false;
				m_gcode.Enabled = false;
				m_close.Enabled = false;
				m_save_bmp.Enabled = false;
				m_crop_white.Enabled = false;
				m_send.Enabled = false;
				t_gcode.Enabled = false;
				t_send.Enabled = false;
				tableLayoutPanel1.Enabled = false;
				toolStripStatusLabel0.Visible = true;
				toolStripProgressBar0.Visible = false;
				toolStripSeparator1.Visible = false;
				toolStripStatusLabel1.Visible = false;
				toolStripSeparator2.Visible = false;
				toolStripStatusLabel2.Visible = false;
				toolStripSeparator3.Visible = false;
				toolStripStatusLabel3.Visible = false;
				toolStripSeparator4.Visible = false;
				toolStripStatusLabel4.Visible = false;
				toolStripSeparator5.Visible = false;
				toolStripStatusLabel5.Visible = false;
				toolStripProgressBar1.Visible = false;
				imageBox1.Image = null;
				openFileDialog1.FileName = null;
			}
			// Both exit paths drop the image and code buffers and force a collection.
			_gcode = null;
			grayscale = null;
			bitmap = null;
			GC.Collect();
		}

		/// <summary>
		/// Processes the locked 8bpp buffer in place in four passes: contrast, brightness and
		/// inversion; optional 3x3 sharpening; gamma; then mapping each level to an allowed output
		/// level, with optional error diffusion. Each pass steps toolStripProgressBar0 once per row
		/// and stops as soon as bWorker_flags is non-zero, leaving the buffer partly processed; the
		/// caller checks the flag again before using it.
		/// </summary>
		private unsafe void ApplyFilters(BitmapData data, int img_width, int img_height)
		{
			byte invert_mask = (byte)((chk_invert_colors.Checked) ? 255 : 0);
			int brightness = tbar_brightness.Value;
			// The contrast factor is squared; e.g. slider 20 gives 1.2 squared = 1.44, and slider
			// -100 gives 0, flattening every pixel to 127 before brightness.
			float contrast = (100 + tbar_contrast.Value) / 100f;
			contrast *= contrast;
			for (int row = 0; row < img_height; row++)
			{
				byte* line = (byte*)(void*)(data.Scan0 + row * data.Stride);
				for (int col = 0; col < img_width; col++)
				{
					// Scales about mid-grey, adds brightness, clamps to 0..255 and XORs with 255
					// when inverting; e.g. 200 with factor 1.44 and brightness 0 gives 231,
					// inverted 24.
					int v = (int)(((line[col] / 255f - 0.5f) * contrast + 0.5f) * 255f) + brightness;
					if (v > 255)
					{
						v = 255;
					}
					else if (v < 0)
					{
						v = 0;
					}
					line[col] = (byte)(v ^ invert_mask);
				}
				toolStripProgressBar0.PerformStep();
				if (bWorker_flags > 0)
				{
					return;
				}
			}
			if (chk_sharpen_filter.Checked)
			{
				// prev_row keeps the unsharpened values of the row above and this_row those of the
				// current row, because both are overwritten in place.
				byte[] prev_row = new byte[img_width];
				byte[] this_row = new byte[img_width];
				for (int row = 0; row < img_height; row++)
				{
					byte* line = (byte*)(void*)(data.Scan0 + row * data.Stride);
					byte* next_line = (byte*)(void*)(data.Scan0 + (row + 1) * data.Stride);
					for (int col = 0; col < img_width; col++) this_row[col] = line[col];
					for (int col = 0; col < img_width; col++)
					{
						// Nine times the centre minus up to eight neighbours; a flat interior area
						// of value v stays v (9v - 8v), while a corner has only three neighbours
						// and becomes 6v, clamped to 255.
						int sum = this_row[col] * 9;
						if (row > 0)
						{
							if (col > 0)
							{
								sum -= prev_row[col - 1];
							}
							sum -= prev_row[col];
							if (col < img_width - 1)
							{
								sum -= prev_row[col + 1];
							}
						}
						if (col > 0)
						{
							// The left neighbour comes from this_row because line[col - 1] already
							// holds its sharpened value; the right neighbour and next_line are
							// still unmodified and read directly.
							sum -= this_row[col - 1];
						}
						if (col < img_width - 1)
						{
							sum -= line[col + 1];
						}
						if (row < img_height - 1)
						{
							if (col > 0)
							{
								sum -= next_line[col - 1];
							}
							sum -= next_line[col];
							if (col < img_width - 1)
							{
								sum -= next_line[col + 1];
							}
						}
						if (sum > 255)
						{
							sum = 255;
						}
						else if (sum < 0)
						{
							sum = 0;
						}
						line[col] = (byte)sum;
					}
					// The saved copy of this row becomes the upper neighbours for the next row.
					this_row.CopyTo(prev_row, 0);
					toolStripProgressBar0.PerformStep();
					if (bWorker_flags > 0)
					{
						return;
					}
				}
			}
			else
			{
				// Adds the rows the sharpen pass would have stepped, so the bar total stays
				// consistent.
				toolStripProgressBar0.Value += img_height;
			}
			float gamma = tbar_gamma.Value / 100f;
			byte[] gamma_table = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				// output = 255 * (i/255)^(1/gamma), rounded and capped at 255; e.g. slider 200
				// gives gamma 2.0, and level 64 maps to 128.
				int v = (int)((255.0 * Math.Pow(i / 255f, 1f / gamma)) + 0.5);
				if (v > 255)
				{
					gamma_table[i] = 255;
				}
				else
				{
					gamma_table[i] = (byte)v;
				}
			}
			for (int row = 0; row < img_height; row++)
			{
				byte* line = (byte*)(void*)(data.Scan0 + row * data.Stride);
				for (int col = 0; col < img_width; col++)
				{
					line[col] = gamma_table[line[col]];
				}
				toolStripProgressBar0.PerformStep();
				if (bWorker_flags > 0)
				{
					return;
				}
			}
			// palette_map sends each grey level to the allowed output level used in the final
			// pass.
			byte[] palette_map = new byte[256];
			if (app_mode == 1)
			{
				// Nearest allowed level by squared difference, starting from white (255) so white
				// wins unless a colour is strictly closer; ties keep the earlier candidate. The
				// wire table is searched from index 1, the laser table below from index 0.
				for (int i = 0; i < 256; i++)
				{
					byte best = byte.MaxValue;
					int diff = i - best;
					diff *= diff;
					int best_diff = diff;
					for (int c = 1; c < wire_n_color; c++)
					{
						diff = i - wire_color[c];
						diff *= diff;
						if (diff < best_diff)
						{
							best = wire_color[c];
							best_diff = diff;
						}
					}
					palette_map[i] = best;
				}
			}
			else
			{
				bool bw = chk_bw_pallete.Checked;
				if (bw)
				{
					// Levels up to and including the threshold become black, the rest white; e.g.
					// threshold 128 sends 128 to 0 and 129 to 255.
					int threshold = tbar_threshold.Value;
					for (int i = 0; i < 256; i++)
					{
						if (i <= threshold)
						{
							palette_map[i] = 0;
						}
						else
						{
							palette_map[i] = byte.MaxValue;
						}
					}
				}
				else
				{
					for (int i = 0; i < 256; i++)
					{
						byte best = byte.MaxValue;
						int diff = i - best;
						diff *= diff;
						int best_diff = diff;
						for (int c = 0; c < laser_n_color; c++)
						{
							diff = i - laser_color[c];
							diff *= diff;
							if (diff < best_diff)
							{
								best = laser_color[c];
								best_diff = diff;
							}
						}
						palette_map[i] = best;
					}
				}
			}
			// Dithering is used only outside wire mode; index 0 means a plain palette lookup.
			int dithering = (app_mode != 1) ? comb_dithering.SelectedIndex : 0;
			if (dithering > 0)
			{
				// As read below, entries 3 and 4 weight the pixels one and two to the right, 5 to
				// 9 the next row from two left to two right, 10 to 14 the row after that, and 15
				// is the divisor; entries 0 to 2 are not read. Index 1 and any index above 6 take
				// the default table.
				int[] kernel;
				switch (dithering)
				{
					case 2:
						kernel = new int[16]
						{
							-1, -1, 0, 7, 5, 3, 5, 7, 5, 3,
							1, 3, 5, 3, 1, 48
						};
						break;
					case 3:
						kernel = new int[16]
						{
							-1, -1, 0, 8, 4, 2, 4, 8, 4, 2,
							1, 2, 4, 2, 1, 42
						};
						break;
					case 4:
						kernel = new int[16]
						{
							-1, -1, 0, 1, 1, 0, 1, 1, 1, 0,
							0, 0, 1, 0, 0, 8
						};
						break;
					case 5:
						kernel = new int[16]
						{
							-1, -1, 0, 8, 4, 2, 4, 8, 4, 2,
							0, 0, 0, 0, 0, 32
						};
						break;
					case 6:
						kernel = new int[16]
						{
							-1, -1, 0, 5, 3, 2, 4, 5, 4, 2,
							0, 2, 3, 2, 0, 32
						};
						break;
					default:
						kernel = new int[16]
						{
							-1, -1, 0, 7, 0, 0, 3, 5, 1, 0,
							0, 0, 0, 0, 0, 16
						};
						break;
				}
				for (int row = 0; row < img_height; row++)
				{
					byte* line0 = (byte*)(void*)(data.Scan0 + row * data.Stride);
					// line1 and line2 may point past the last row, but they are read only when the
					// row checks below allow it.
					byte* line1 = (byte*)(void*)(data.Scan0 + (row + 1) * data.Stride);
					byte* line2 = (byte*)(void*)(data.Scan0 + (row + 2) * data.Stride);
					for (int col = 0; col < img_width; col++)
					{
						int v;
						// err is the original minus the mapped level, negative when the pixel was
						// rounded up; e.g. 100 mapped to 0 gives err 100, and with the default
						// table the right neighbour gains 100*7/16 = 43, integer division
						// truncating toward zero.
						int err = line0[col];
						line0[col] = palette_map[err];
						err -= line0[col];
						if (col < img_width - 1)
						{
							// Each share is clamped to 0..255 before it is stored, so error pushed
							// beyond the byte range is lost.
							v = line0[col + 1] + err * kernel[3] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line0[col + 1] = (byte)v;
						}
						if (col < img_width - 2)
						{
							v = line0[col + 2] + err * kernel[4] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line0[col + 2] = (byte)v;
						}
						if (row < img_height - 1)
						{
							if (col > 1)
							{
								v = line1[col - 2] + err * kernel[5] / kernel[15];
								if (v > 255)
								{
									v = 255;
								}
								else if (v < 0)
								{
									v = 0;
								}
								line1[col - 2] = (byte)v;
							}
							if (col > 0)
							{
								v = line1[col - 1] + err * kernel[6] / kernel[15];
								if (v > 255)
								{
									v = 255;
								}
								else if (v < 0)
								{
									v = 0;
								}
								line1[col - 1] = (byte)v;
							}
							v = line1[col] + err * kernel[7] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line1[col] = (byte)v;
							if (col < img_width - 1)
							{
								v = line1[col + 1] + err * kernel[8] / kernel[15];
								if (v > 255)
								{
									v = 255;
								}
								else if (v < 0)
								{
									v = 0;
								}
								line1[col + 1] = (byte)v;
							}
							if (col < img_width - 2)
							{
								v = line1[col + 2] + err * kernel[9] / kernel[15];
								if (v > 255)
								{
									v = 255;
								}
								else if (v < 0)
								{
									v = 0;
								}
								line1[col + 2] = (byte)v;
							}
						}
						// In the last two rows there is no second row below to receive error.
						if (row >= img_height - 2)
						{
							continue;
						}
						if (col > 1)
						{
							v = line2[col - 2] + err * kernel[10] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line2[col - 2] = (byte)v;
						}
						if (col > 0)
						{
							v = line2[col - 1] + err * kernel[11] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line2[col - 1] = (byte)v;
						}
						v = line2[col] + err * kernel[12] / kernel[15];
						if (v > 255)
						{
							v = 255;
						}
						else if (v < 0)
						{
							v = 0;
						}
						line2[col] = (byte)v;
						if (col < img_width - 1)
						{
							v = line2[col + 1] + err * kernel[13] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line2[col + 1] = (byte)v;
						}
						if (col < img_width - 2)
						{
							v = line2[col + 2] + err * kernel[14] / kernel[15];
							if (v > 255)
							{
								v = 255;
							}
							else if (v < 0)
							{
								v = 0;
							}
							line2[col + 2] = (byte)v;
						}
					}
					toolStripProgressBar0.PerformStep();
					if (bWorker_flags > 0)
					{
						break;
					}
				}
			}
			else
			{
				// Without dithering each pixel is simply replaced by its mapped level.
				for (int row = 0; row < img_height; row++)
				{
					byte* line = (byte*)(void*)(data.Scan0 + row * data.Stride);
					for (int col = 0; col < img_width; col++)
					{
						line[col] = palette_map[line[col]];
					}
					toolStripProgressBar0.PerformStep();
					if (bWorker_flags > 0)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Stores the chosen index into the setting matching the box name, then requests work by
		/// the first character of its Tag: '1' asks for bits 1, 2 and 4 (full rebuild), '0' for
		/// bits 2 and 4 only; other tags request nothing.
		/// </summary>
		private void ComboBox1SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			int selectedIndex = comboBox.SelectedIndex;
			switch (comboBox.Name)
			{
				case "comb_dithering": settings.img_dithering = selectedIndex; break;
				case "img_interpolation": settings.img_interpolation = selectedIndex; break;
				case "comb_wire_clean_strip":
					settings.wire_clean_strip_pos = (byte)selectedIndex;
					// The strip and cleaning inputs are enabled only when a strip position other
					// than index 0 is chosen.
					txt_wire_clean_strip_width.Enabled = selectedIndex > 0;
					l_wire_clean_strip_width.Enabled = selectedIndex > 0;
					txt_wire_clean_strip_spd.Enabled = selectedIndex > 0;
					l_wire_clean_strip_spd.Enabled = selectedIndex > 0;
					txt_wire_clean_width.Enabled = selectedIndex > 0;
					l_wire_clean_width.Enabled = selectedIndex > 0;
					txt_wire_clean_spd.Enabled = selectedIndex > 0;
					l_wire_clean_spd.Enabled = selectedIndex > 0;
					comb_wire_clean_cycles.Enabled = selectedIndex > 0;
					l_wire_clean_cycles.Enabled = selectedIndex > 0;
					tableLayoutPanel21.Enabled = selectedIndex > 0;
					break;
				case "comb_laser_origin": settings.laser_origin = selectedIndex; break;
				case "comb_nichrome_origin": settings.wire_origin = selectedIndex; break;
			}
			string tag = (string)comboBox.Tag;
			switch (tag[0])
			{
				case '1': bWorker_flags = (byte)(bWorker_flags | 7); break;
				case '0': bWorker_flags = (byte)(bWorker_flags | 6); break;
			}
		}

		/// <summary>
		/// Stores the checked state into the setting matching the box name and uses the same Tag
		/// convention as the combo handler to request work.
		/// </summary>
		private void CheckBox1CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;
			bool is_checked = checkBox.Checked;
			switch (checkBox.Name)
			{
				case "chk_laser_bidir": settings.laser_bidir = is_checked; break;
				case "wire_right_to_left": settings.wire_right_to_left = is_checked; break;
				// The black-and-white palette swaps the per-colour panel for a single power field
				// and enables the threshold group; layout is suspended so the swap is laid out
				// once.
				case "chk_bw_pallete":
					settings.img_bw_pallete = is_checked;
					g_threshold.Enabled = is_checked;
					tableLayoutPanel24.SuspendLayout();
					txt_laser_pwr.Visible = is_checked;
					l_laser_pwr.Visible = is_checked;
					tableLayoutPanel23.Visible = !is_checked;
					tableLayoutPanel24.ResumeLayout(true);
					break;
				case "chk_laser_scan_dot":
					settings.laser_scan_dot = is_checked;
					tableLayoutPanel32.Enabled = is_checked;
					break;
				case "chk_laser_speedup":
					settings.laser_speedup = is_checked;
					tableLayoutPanel29.Enabled = is_checked;
					break;
				case "wire_unidir":
					settings.wire_unidir = is_checked;
					// Right-to-left can be chosen only in unidirectional mode.
					wire_right_to_left.Enabled = is_checked;
					break;
			}
			string tag = (string)checkBox.Tag;
			switch (tag[0])
			{
				case '1': bWorker_flags = (byte)(bWorker_flags | 7); break;
				case '0': bWorker_flags = (byte)(bWorker_flags | 6); break;
			}
		}

		private void RadioButton1CheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = (RadioButton)sender;
			// CheckedChanged fires for the button being unchecked as well, so only the newly
			// checked one stores settings and requests work.
			if (!radioButton.Checked)
			{
				return;
			}
			switch (radioButton.Name)
			{
				// Strategy 0 hides both extra panels, 1 shows the row-count panel and 2 the
				// distance panel.
				case "wire_clean_strategy_always":
					settings.wire_clean_strategy = 0;
					tableLayoutPanel21.SuspendLayout();
					tableLayoutPanel22.Visible = false;
					tableLayoutPanel26.Visible = false;
					tableLayoutPanel21.ResumeLayout(true);
					break;
				case "wire_clean_strategy_after_n_rows":
					settings.wire_clean_strategy = 1;
					tableLayoutPanel21.SuspendLayout();
					tableLayoutPanel22.Visible = true;
					tableLayoutPanel26.Visible = false;
					tableLayoutPanel21.ResumeLayout(true);
					break;
				case "wire_clean_strategy_dist":
					settings.wire_clean_strategy = 2;
					tableLayoutPanel21.SuspendLayout();
					tableLayoutPanel22.Visible = false;
					tableLayoutPanel26.Visible = true;
					tableLayoutPanel21.ResumeLayout(true);
					break;
				case "rb_cont_none":
					// Contour mode 0 hides the contour options panel; modes 1 and 2 show it.
					settings.contour_mode = 0;
					tableLayoutPanel18.SuspendLayout();
					tableLayoutPanel19.Visible = false;
					tableLayoutPanel18.ResumeLayout(true);
					break;
				case "rb_cont_img":
					settings.contour_mode = 1;
					tableLayoutPanel18.SuspendLayout();
					tableLayoutPanel19.Visible = true;
					tableLayoutPanel18.ResumeLayout(true);
					break;
				case "rb_cont_work_area":
					settings.contour_mode = 2;
					tableLayoutPanel18.SuspendLayout();
					tableLayoutPanel19.Visible = true;
					tableLayoutPanel18.ResumeLayout(true);
					break;
			}
			string tag = (string)radioButton.Tag;
			switch (tag[0])
			{
				case '1': bWorker_flags = (byte)(bWorker_flags | 7); break;
				case '0': bWorker_flags = (byte)(bWorker_flags | 6); break;
			}
		}

		/// <summary>
		/// Refreshes every value label from its slider, whichever one moved, and requests a full
		/// rebuild; gamma shows the slider value divided by 100 with one decimal.
		/// </summary>
		private void TrackBar1Scroll(object sender, EventArgs e)
		{
			v_threshold.Text = tbar_threshold.Value.ToString();
			v_brightness.Text = tbar_brightness.Value.ToString();
			v_contrast.Text = tbar_contrast.Value.ToString();
			v_gamma.Text = (tbar_gamma.Value / 100.0).ToString("0.0");
			bWorker_flags = (byte)(bWorker_flags | 7);
		}

		/// <summary>
		/// Validates typed numbers by the Tag: character 0 '1' requires an integer, character 1 '1'
		/// a value above zero and '0' one of at least zero, and character 2 picks the requested
		/// bits as in the other handlers. Invalid text turns the box salmon and stores nothing.
		/// </summary>
		private void ComboBox1TextChanged(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			float number;
			// count stays -1 unless the Tag asks for an integer.
			int count = -1;
			if (float.TryParse(comboBox.Text, out number))
			{
				string tag = (string)comboBox.Tag;
				// E.g. Tag "110" rejects "0" and "2.5" but accepts "3", storing it and requesting
				// bits 1, 2 and 4.
				if (tag[0] == '1')
				{
					if (!int.TryParse(comboBox.Text, out count))
					{
						comboBox.BackColor = Color.Salmon;
						return;
					}
					if (tag[1] == '1')
					{
						if (count <= 0)
						{
							comboBox.BackColor = Color.Salmon;
							return;
						}
					}
					else if (tag[1] == '0' && count < 0)
					{
						comboBox.BackColor = Color.Salmon;
						return;
					}
				}
				else if (tag[1] == '1')
				{
					if (number <= 0f)
					{
						comboBox.BackColor = Color.Salmon;
						return;
					}
				}
				else if (tag[1] == '0' && number < 0f)
				{
					comboBox.BackColor = Color.Salmon;
					return;
				}
				// Color.Empty returns the box to its default background once the text is valid.
				comboBox.BackColor = Color.Empty;
				switch (comboBox.Name)
				{
					case "comb_laser_passes": settings.laser_passes = count; break;
					case "comb_wire_clean_cycles": settings.wire_clean_cycles = count; break;
					case "comb_wire_rows_count": settings.wire_clean_strategy_skip_rows_val = count; break;
				}
				if (tag[2] == '1')
				{
					bWorker_flags = (byte)(bWorker_flags | 7);
				}
				else if (tag[2] == '0')
				{
					bWorker_flags = (byte)(bWorker_flags | 6);
				}
			}
			else
			{
				comboBox.BackColor = Color.Salmon;
			}
		}
	}
}
