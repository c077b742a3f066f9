/*
 * Menu and toolbar handlers for the main form, together with im_open, which loads either a raster
 * image or a G-code file. A raster image from a file or the clipboard is flattened onto white,
 * converted to an 8-bit grayscale bitmap and handed to backgroundWorker1; any other file extension
 * is parsed as G-code and shown as a preview instead. Handlers that replace or drop the current
 * image first set bit 0x80 in bWorker_flags and pump messages until the worker is idle, while
 * handlers that need fresh output OR low bits into bWorker_flags. The export, send and crop
 * handlers return early while bWorker_isBusy is true, and they share the _gcode stream, the bitmap
 * and grayscale fields and the canvas fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace image_to_gcode
{
	public partial class Form0 : Form
	{
		void m_open_click(object sender, EventArgs e)
		{
			// The previous name is kept because m_reload_click reopens whatever
			// openFileDialog1.FileName holds, so a failed load must not leave the rejected name
			// behind.
			string prev = openFileDialog1.FileName;
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK) {
				if (im_open(false)) {
					// Both save dialogs default to the loaded file's base name. For example,
					// "logo.png" suggests "logo.nc" and "logo.bmp".
					string n1 = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
					saveFileDialog2.FileName = n1 + ".nc";
					saveFileDialog3.FileName = n1 + ".bmp";
				} else {
					openFileDialog1.FileName = prev;
				}
			}
		}
		void m_reload_click(object sender, EventArgs e)
		{
			// This reads openFileDialog1.FileName again, so it reloads the last file that opened
			// successfully.
			im_open(false);
		}
		void m_gcode_click(object sender, EventArgs a)
		{
			if (bWorker_isBusy) return;
			if (saveFileDialog2.ShowDialog(this) == DialogResult.OK) {
				// The stream is rewound before copying because its position may be at the end
				// after it was written or sent. Without this, CopyTo would write an empty file.
				_gcode.Seek(0, SeekOrigin.Begin);
				try {
					using (var file = new FileStream(saveFileDialog2.FileName, FileMode.Create, FileAccess.Write)) {
						_gcode.CopyTo(file);
						// Flush(true) asks the OS to write its buffers through to disk before the
						// message box reports the result.
						file.Flush(true);
					}
					MessageBox.Show(this, text[109], "image2gcode", MessageBoxButtons.OK, MessageBoxIcon.Information);
				} catch (Exception e) {
					MessageBox.Show(this, e.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		}
		void m_close_click(object sender, EventArgs e)
		{
			// Sets bit 0x80 in bWorker_flags, then spins with DoEvents until the worker reports it
			// is not busy, so the UI stays responsive while it stops.
			bWorker_flags |= 0x80;
			while (backgroundWorker1.IsBusy) Application.DoEvents();
			m_reload.Enabled = false;
			m_gcode.Enabled = false;
			m_close.Enabled = false;
			m_save_bmp.Enabled = false;
			m_crop_white.Enabled = false;
			m_send.Enabled = false;
			t_gcode.Enabled = false;
			t_send.Enabled = false;
			tableLayoutPanel1.Enabled = false;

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

			// Clearing the file name makes a later reload impossible until a new file is opened.
			imageBox1.Image = null;
			openFileDialog1.FileName = null;
			GC.Collect();
		}
		void m_language_drop_down_opening(object sender, EventArgs e) {
			// The built-in entry is always listed first, under the name "null", which is also the
			// value that m_about_click and m_language_item_clicked work with.
			var item = new ToolStripMenuItem();
			item.DisplayStyle = ToolStripItemDisplayStyle.Text;
			item.Checked = settings.app_language == "null";
			item.Text = "English (Built-in)";
			item.Name = "null";
			m_language.DropDownItems.Clear();
			m_language.DropDownItems.Add(item);

			try {
				// Any failure to list the lang folder, such as a missing directory, is swallowed,
				// so the menu then shows only the built-in entry.
				var files = Directory.GetFiles(Application.StartupPath + @"\lang\", "*.txt", SearchOption.TopDirectoryOnly);
				for(int j = files.Length, i=0; i < j; i++) {
					try {
						var name = Path.GetFileName(files[i]);
						// Files are read as UTF-16 (Encoding.Unicode). A file whose first line is
						// not exactly the marker is skipped silently.
						using(var reader = new StreamReader(files[i], System.Text.Encoding.Unicode)) {
							if (reader.ReadLine() != ";!@Lang@!Unicode!") continue;
							// Twelve header lines are skipped; the fourteenth and fifteenth lines
							// give the text shown as "lang (autr)".
							reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine();
							reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine(); reader.ReadLine();
							var lang = reader.ReadLine();
							var autr = reader.ReadLine();
							// A file that ends before those two lines throws here, and the inner
							// catch drops just that file.
							if (lang == null || autr == null) throw new ArgumentNullException();
							item = new ToolStripMenuItem();
							item.DisplayStyle = ToolStripItemDisplayStyle.Text;
							item.Checked = name == settings.app_language;
							item.Text = lang + " (" + autr + ")";
							item.Name = name;
							m_language.DropDownItems.Add(item);
						}
					} catch (Exception) {
					}
				}
			} catch (Exception) {
			}
		}
		void m_language_item_clicked(object sender, ToolStripItemClickedEventArgs e) {
			// ClickedItem.Name is either "null" for the built-in strings or a file name from the
			// lang folder, so both go to settings and to ui_apply_localization unchanged.
			settings.app_language = e.ClickedItem.Name;
			ui_apply_localization(e.ClickedItem.Name);
		}
		void m_exit_click(object sender, EventArgs e)
		{
			Close();
		}
		void m_image_drop_down_opening(object sender, EventArgs e)
		{
			// The clipboard item is enabled only while the clipboard holds an image at the moment
			// the menu opens.
			m_clipboard.Enabled = Clipboard.ContainsImage();
		}
		void m_image_drop_down_closed(object sender, EventArgs e)
		{
			// Re-enabled on close so the item is not left disabled between openings;
			// m_clipboard_click checks the clipboard again itself.
			m_clipboard.Enabled = true;
		}
		void m_clipboard_click(object sender, EventArgs e)
		{
			if (!Clipboard.ContainsImage()) return;
			if (im_open(true)) {
				// With no source file there is no base name, so the save dialogs default to "*.nc"
				// and "*.bmp".
				const string n1 = "*";
				openFileDialog1.FileName = null;
				saveFileDialog2.FileName = n1 + ".nc";
				saveFileDialog3.FileName = n1 + ".bmp";
			}
		}
		void m_save_bmp_click(object sender, EventArgs e)
		{
			if (bWorker_isBusy) return;
			if (saveFileDialog3.ShowDialog(this) == DialogResult.OK) {
				// Stamps the image's DPI onto the bitmap before saving, so the BMP carries the
				// same resolution that the millimetre sizes are computed from.
				bitmap.SetResolution(im_dpi_x, im_dpi_y);
				bitmap.Save(saveFileDialog3.FileName, ImageFormat.Bmp);
			}
		}
		unsafe void m_crop_white_click(object sender, EventArgs e)
		{
			if (bWorker_isBusy) return;
			// The visible canvas may extend past the grayscale image, so it is clamped to the
			// image bounds. Rows and columns run from top/left inclusive to
			// canvas_max_y/canvas_max_x exclusive.
			int top = canvas_top, left = canvas_left;
			int canvas_max_y = top + canvas_height;
			int canvas_max_x = left + canvas_width;
			if (top  < 0) top  = 0;
			if (left < 0) left = 0;
			if (canvas_max_y > grayscale.Height) canvas_max_y = grayscale.Height;
			if (canvas_max_x > grayscale.Width ) canvas_max_x = grayscale.Width;
			int? crop_top = null;
			int    crop_left = left,
			       crop_bottom = 0,
			       crop_right = 0;
			bool bg_found = true;
			BitmapData bmd = grayscale.LockBits(new Rectangle(0,0, grayscale.Width, grayscale.Height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
			byte *buff_a = (byte*)bmd.Scan0 + ( top   *bmd.Stride);
			byte *buff_b = (byte*)bmd.Scan0 + ((canvas_max_y-1)*bmd.Stride);
			// Background detection: the integer mean of three canvas corners is accepted when it
			// equals the reference corner. Four corner triples are tried in turn. For example,
			// corners 255, 255 and 255 give 255, which is accepted; if no triple matches, bg_found
			// is false and nothing is cropped.
			byte bg_check = (byte)((
			  buff_a[left ] + buff_a[canvas_max_x-1] + buff_b[left])/3);
			if (bg_check != buff_a[left]) {
				bg_check = (byte)((
				  buff_a[left ] + buff_a[canvas_max_x-1] + buff_b[canvas_max_x-1])/3);
				if (bg_check != buff_a[left]) {
					bg_check = (byte)((
					  buff_a[left ] + buff_b[left ] + buff_b[canvas_max_x-1])/3);
					if (bg_check != buff_a[left]) {
						bg_check = (byte)((
						  buff_a[canvas_max_x-1] + buff_b[left ] + buff_b[canvas_max_x-1])/3);
						if (bg_check != buff_a[canvas_max_x-1]) bg_found = false;
					}
				}
			}
			if (bg_found)
{
// find top
for (
  int da_y = top; 
  da_y < canvas_max_y; 
  da_y++
) {
  // Rows are scanned top-down. The first row with any non-background pixel sets crop_top and the
  // initial crop_left, and every such row can move crop_left further left.
  byte *buff_y = (byte*)bmd.Scan0 + (da_y*bmd.Stride);
  for (
    int da_x = left; 
    da_x < canvas_max_x; 
    da_x++
  ) {
    if (buff_y[da_x] != bg_check) {
      if (crop_top == null) {
        crop_top = da_y;
        crop_left = da_x;
      }
      if (da_x < crop_left)
        crop_left = da_x;
      // From the same row, a right-to-left scan finds the rightmost non-background pixel.
      // crop_right stores its index plus one as an exclusive bound; for example, a last ink pixel
      // at x=99 gives 100.
      for (
        da_x = canvas_max_x; 
        da_x > left; 
        da_x--
      ) {
        if (buff_y[da_x-1] != bg_check) {
          if (da_x > crop_right)
            crop_right = da_x;
          break;
        }
      }
      // This leaves the left-to-right scan, because da_x was reused by the right-hand scan.
      break;
    }
  }
}
// find bottom
for (
  int da_y = canvas_max_y; 
  da_y > top; 
  da_y--
) {
  // Rows are scanned bottom-up. crop_bottom becomes the row index plus one of the lowest row
  // holding ink, again an exclusive bound.
  byte *buff_y = (byte*)bmd.Scan0 + ((da_y-1)*bmd.Stride);
  for (
    int da_x = left; 
    da_x < canvas_max_x; 
    da_x++
  ) {
    if (buff_y[da_x] != bg_check) {
      crop_bottom = da_y;
      break;
    }
  }
  if (crop_bottom != 0) break;
}
}
			grayscale.UnlockBits(bmd);
			if (crop_top != null) {
				imageBox1.Focus();
				// The exclusive bounds become a size in canvas pixels: bottom minus top gives the
				// height, and right minus left gives the width.
				crop_bottom -= (int)(crop_top);
				crop_right -= crop_left;
				// The output size shrinks in proportion to the canvas pixels removed. For example,
				// with im_height=500, canvas_height=1000 and a crop height of 800, 200 rows are
				// removed at a ratio of 0.5, so im_height becomes 400.
				im_height = im_height - (int)(((float)(canvas_height - crop_bottom)) * (((float)im_height) / ((float)canvas_height)));
				im_width  = im_width  - (int)(((float) (canvas_width - crop_right) ) * (((float) im_width) / ((float) canvas_width )));
				canvas_top  = (int)crop_top;
				canvas_left = crop_left;
				canvas_height = crop_bottom;
				canvas_width  = crop_right;
				// The width and height boxes, and the aspect ratio used when aspect is locked, are
				// recomputed from the new size so that they match the crop.
				txt_width.Text  = ((im_width  / im_dpi_x) * MM_PER_INCH).ToString("0.0##");
				txt_height.Text = ((im_height / im_dpi_y) * MM_PER_INCH).ToString("0.0##");
				im_aspect_ratio = (float)im_width / im_dpi_x / ((float)im_height / im_dpi_y);
				bWorker_flags |= 0x07;
			}
		}

		void m_machine_drop_down_opening(object sender, EventArgs e)
		{
			// Port items are rebuilt on every opening so they reflect the ports present now. When
			// there are none, a single "COM1" placeholder is shown and the submenu is disabled.
			var ports = System.IO.Ports.SerialPort.GetPortNames();
			var current_port = settings.serial_portName;
			int j;
			ToolStripMenuItem[] l1;
			if ((j = ports.Length) > 0) {
				l1 = new ToolStripMenuItem[j];
				for (int i=0; i < j; i++) {
					l1[i] = new ToolStripMenuItem();
					l1[i].DisplayStyle = ToolStripItemDisplayStyle.Text;
					l1[i].Text = ports[i];
					l1[i].Checked = current_port == ports[i];
				}
			} else {
				l1 = new ToolStripMenuItem[1];
				l1[0] = new ToolStripMenuItem();
				l1[0].DisplayStyle = ToolStripItemDisplayStyle.Text;
				l1[0].Text = "COM1";
				l1[0].Checked = current_port == "COM1";
			}
			m_ports.Enabled = j > 0;
			m_ports.DropDownItems.Clear();
			m_ports.DropDownItems.AddRange(l1);

			m_ports.Text = text[68] + " (" + current_port + ")";

			// Only these three baud rates are offered. A saved rate outside the list still appears
			// in the title, but no item is checked.
			var baud_rates = new int[] { 57600, 115200, 230400 };
			int baudrate_current = settings.serial_baudRate;
			j = baud_rates.Length;
			l1 = new ToolStripMenuItem[j];
			for (int i=0; i < j; i++) {
				l1[i] = new ToolStripMenuItem();
				l1[i].DisplayStyle = ToolStripItemDisplayStyle.Text;
				l1[i].Text = baud_rates[i].ToString();
				l1[i].Checked = baudrate_current == baud_rates[i];
			}
			m_baud.DropDownItems.Clear();
			m_baud.DropDownItems.AddRange(l1);
			m_baud.Text = text[140] + " (" + baudrate_current.ToString() + ")";

			m_engrave.Checked = app_mode == 0;
			m_burn.Checked = app_mode == 1;
		}
		void m_ports_item_clicked(object sender, ToolStripItemClickedEventArgs e)
		{
			settings.serial_portName = e.ClickedItem.Text;
		}
		void m_baud_item_clicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Item text is always one of the listed rates, so base-10 parsing gets a plain
			// integer.
			settings.serial_baudRate = Convert.ToInt32(e.ClickedItem.Text, 10);
		}
		void m_send_click(object sender, EventArgs e)
		{
			if (bWorker_isBusy) return;
			// The send dialog receives _gcode and the string table by reference, together with the
			// saved port and baud rate.
			var f1 = new Form1(settings.serial_portName, settings.serial_baudRate, ref _gcode, ref text);
			f1.ShowDialog(this);
		}
		void m_configuration_click(object sender, EventArgs e)
		{
			var f2 = new Form2(settings.serial_portName, settings.serial_baudRate, ref text);
			f2.ShowDialog(this);
		}
		void m_machine_click(object sender, EventArgs e)
		{
			// Any item not named "m_engrave" selects mode 1. Picking the mode already active
			// returns before any layout work.
			var item = (ToolStripMenuItem)sender;
			if (item.Name == "m_engrave") {
				if (app_mode == 0) {
					return;
				} else {
					app_mode = 0;
				}
			} else {
				if (app_mode == 1) {
					return;
				} else {
					app_mode = 1;
				}
			}
			settings.app_mode = app_mode;

			// Layout is suspended so that the row swap and visibility changes are applied in one
			// pass. The 100% row goes to the panel for the active mode.
			tableLayoutPanel1.SuspendLayout();
			if (app_mode == 0) {
				tableLayoutPanel4.RowStyles[0] = new RowStyle(SizeType.Percent, 100F);
				tableLayoutPanel4.RowStyles[1] = new RowStyle();
			} else {
				tableLayoutPanel4.RowStyles[0] = new RowStyle();
				tableLayoutPanel4.RowStyles[1] = new RowStyle(SizeType.Percent, 100F);
			}
			g_dithering.Visible = !(app_mode == 1);
			g_threshold.Visible = !(app_mode == 1);
			// The check box appears only in mode 0, and only when a presets2 folder sits next to
			// the executable.
			chk_bw_pallete.Visible = (app_mode != 1) && Directory.Exists(Application.StartupPath + @"\presets2");

			panel0.Visible = app_mode == 0;
			panel1.Visible = app_mode == 1;
			tableLayoutPanel1.ResumeLayout(true);
			bWorker_flags |= 0x07;
		}
		void m_link_click(object sender, EventArgs e)
		{
			var item = (ToolStripMenuItem)sender;
			switch(item.Name) {
			case "b_donate": Process.Start("https://money.yandex.ru/to/000000000000000/300"); break;
			case "l_github": Process.Start("https://github.com/telnera/image2gcode"); break;
			case "l_vk": Process.Start("https://vk.com/club000000000"); break;
			case "l_forum": Process.Start("http://www.cnc-club.ru/forum/viewtopic.php?f=41&t=20190"); break;
			}
		}
		void m_about_click(object sender, EventArgs e)
		{
			string translatedBy;
			// No translator line is added for the built-in strings or for ru.txt; any other
			// language appends text[71].
			if (settings.app_language == "null" || settings.app_language == "ru.txt") {
				translatedBy = "";
			} else {
				translatedBy = "\n\n" + text[71]; 
			}
			MessageBox.Show(this, "image-to-gcode, v2.5 (2020-05-26)" + "\n\nCopyright © 2017-2019 by Telnoza Teldavel" + translatedBy, String.Format(text[69], "image2gcode"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		void ToolStripSeparator1LocationChanged(object sender, EventArgs e)
		{
			// Keeps the progress bar ending 5 pixels before the first status separator whenever
			// that separator moves.
			toolStripProgressBar0.Width = toolStripSeparator1.Bounds.Left - 5;
		}





		unsafe bool im_open(bool fromClipboard)
		{
			string ext = Path.GetExtension(openFileDialog1.FileName).ToLower();
			// && binds tighter than ||, so a file must have a non-empty extension found in the
			// list, unless fromClipboard is set. Any other file, including one without an
			// extension, goes to the G-code branch.
			if (
			  ext != "" && ".bmp.jpg.jpeg.jpe.png".Contains(ext) ||
			  fromClipboard
			) {
				Image original;
				try {
					if (fromClipboard) {
						original = Clipboard.GetImage();
					} else {
						original = Image.FromFile(openFileDialog1.FileName);
					}
				} catch (Exception e1) {
					MessageBox.Show(this, e1.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				bWorker_flags |= 0x80;
				while (backgroundWorker1.IsBusy) Application.DoEvents();

				// Adjustments are reset to neutral for each new image: threshold 127, brightness
				// and contrast 0, and gamma 100 on the slider, shown as 1.0.
				chk_invert_colors.Checked = false;
				chk_sharpen_filter.Checked = false;
				tbar_threshold.Value = 127; tbar_brightness.Value = 0;
				tbar_contrast.Value = 0; tbar_gamma.Value = 100;
				v_threshold.Text = "127"; v_brightness.Text = "0"; v_contrast.Text = "0";
				v_gamma.Text = 1.0d.ToString("0.0");

				im_height = original.Height;
				im_width  = original.Width;
				canvas_top = 0;  canvas_left = 0;
				canvas_height = im_height; canvas_width = im_width;

				// Drawing onto a white 24bpp bitmap flattens transparency to white and gives every
				// input format the same 3-byte pixel layout.
				var dst = new Bitmap(im_width, im_height, PixelFormat.Format24bppRgb);
				using(var src = new Bitmap(original))
				using(var g = Graphics.FromImage(dst)) {
					g.Clear(Color.White);
					g.DrawImage(src, Point.Empty);
				}
				imageBox1.Image = (Image)original.Clone();
				imageBox1.ZoomToFit(); imageBox1.Focus();
				original.Dispose();

				grayscale = new Bitmap(im_width, im_height, PixelFormat.Format8bppIndexed);
				ColorPalette Pal = grayscale.Palette;
				// Palette entry i is gray level i, so each byte of the 8-bit bitmap holds its own
				// brightness.
				for (int i=0; i < 256; i++) Pal.Entries[i] = Color.FromArgb(i, i, i);
				grayscale.Palette = Pal;
				BitmapData dst_bmd = grayscale.LockBits(new Rectangle(0,0, im_width, im_height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
				BitmapData src_bmd = dst.     LockBits(new Rectangle(0,0, im_width, im_height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				for (int i=0; i < im_height; ++i) {
					unsafe
					{
						byte *dstRow = (byte*) dst_bmd.Scan0 + (i * dst_bmd.Stride);
						byte *srcRow = (byte*) src_bmd.Scan0 + (i * src_bmd.Stride);
						// 24bpp rows are stored blue, green, red, so bytes 0, 1 and 2 get the Rec.
						// 709 luma weights 0.0722, 0.7152 and 0.2126. White (255,255,255) maps to
						// 255.
						for (int k=0; k < im_width; ++k)
							dstRow[k] = (byte)(srcRow[k * 3 + 0] * 0.0722d + srcRow[k * 3 + 1] * 0.7152d + srcRow[k * 3 + 2] * 0.2126d);
					}
				}
				grayscale.UnlockBits(dst_bmd);
				dst.UnlockBits(src_bmd);
				dst.Dispose();

				// Reload is offered only for file images, since a clipboard image has no file name
				// to reopen.
				m_reload.Enabled = !(fromClipboard);
				m_gcode.Enabled = true;
				m_close.Enabled = true;
				m_save_bmp.Enabled = true;
				m_crop_white.Enabled = true;
				m_send.Enabled = true;
				t_gcode.Enabled = true;
				t_send.Enabled = true;
				tableLayoutPanel1.Enabled = true;
				tableLayoutPanel6.Enabled = true;
				tableLayoutPanel4.Enabled = true;
				tableLayoutPanel2.ColumnStyles[0].Width = float.Parse(text[  0], culture);
				tableLayoutPanel2.ColumnStyles[2].Width = float.Parse(text[  1], culture);
				tableLayoutPanel3.Visible = true;
				txt_offset_y.Text = txt_offset_x.Text = "0";
				chk_aspect_ratio.Checked = true;
				im_aspect_ratio = (float)im_width / im_dpi_x / ((float)im_height / im_dpi_y);
				txt_height.BackColor = txt_width.BackColor = Color.Empty;
				txt_width .Text = ((im_width  / im_dpi_x) * MM_PER_INCH).ToString("0.0##");
				txt_height.Text = ((im_height / im_dpi_y) * MM_PER_INCH).ToString("0.0##");

				toolStripStatusLabel1.Text = String.Format(text[73] + "          ",      imageBox1.Zoom);
				toolStripStatusLabel2.Text = String.Format(text[74] + "          ",     (im_width / im_dpi_x) * MM_PER_INCH,
				                                                                       (im_height/ im_dpi_y) * MM_PER_INCH);
				if (app_mode == 0 ){
					// 645.16 is 25.4 squared, so pixels / (dpi_x·dpi_y) square inches become
					// square millimetres, and dividing by 100 gives square centimetres. Mode 0
					// counts im_black_pixels_count, while mode 1 counts every pixel.
					toolStripStatusLabel5.Text = String.Format(text[141]+ "          ", (float) im_black_pixels_count / im_dpi_x * (1/im_dpi_y) * 645.16f / 100d);
				} else {
					toolStripStatusLabel5.Text = String.Format(text[141]+ "          ", (float) im_width * im_height / im_dpi_x * (1/im_dpi_y) * 645.16f / 100d);
				}
				toolStripStatusLabel3.Text = String.Format(text[75] + "          ",     MM_PER_INCH / im_dpi_y);
				toolStripStatusLabel4.Text = text[76] + "          ";
				toolStripSeparator1.Visible = true;
				toolStripStatusLabel1.Visible = true;
				toolStripSeparator2.Visible = true;
				toolStripStatusLabel2.Visible = true;
				toolStripSeparator3.Visible = true;
				toolStripStatusLabel3.Visible = true;
				toolStripSeparator4.Visible = true;
				toolStripStatusLabel4.Visible = true;
				toolStripSeparator5.Visible = true;
				toolStripStatusLabel5.Visible = true;

				GC.Collect();
				// Assigning rather than OR-ing replaces every flag, including the 0x80 set above,
				// before the worker is started for the new image.
				bWorker_flags = 0x0f;
				backgroundWorker1.RunWorkerAsync();
			} else
			{
				// The G-code is drawn into a 1080×1080 preview, and gc_parse_file returns the
				// origin to use for it through the ref coordinates.
				var gcode_img = new Bitmap(1080, 1080, PixelFormat.Format32bppArgb);
				int gcode_img_x=0, gcode_img_y=0;

				// Parsed into a stream of its own: the worker drops _gcode when it stops.
				MemoryStream gcode_file = null;
				var gcode_lines = gc_parse_file(openFileDialog1.FileName, ref gcode_img, 1080, ref gcode_img_x, ref gcode_img_y, ref gcode_file);
				// NaN is the parser's failure result. Returning here leaves the worker and _gcode
				// as they were.
				if(double.IsNaN(gcode_lines)) return false;
				bWorker_flags |= 0x80;
				while (backgroundWorker1.IsBusy) Application.DoEvents();
				_gcode = gcode_file;

				m_reload.Enabled = true;
				m_gcode.Enabled = true;
				m_close.Enabled = true;
				// A G-code preview cannot be cropped, saved as BMP or adjusted, so those controls
				// are disabled and the settings columns are collapsed to zero width.
				m_save_bmp.Enabled = false;
				m_crop_white.Enabled = false;
				m_send.Enabled = true;
				t_gcode.Enabled = true;
				t_send.Enabled = true;
				tableLayoutPanel1.Enabled = true;
				tableLayoutPanel6.Enabled = false;
				tableLayoutPanel4.Enabled = false;
				tableLayoutPanel2.ColumnStyles[0].Width = 0;
				tableLayoutPanel2.ColumnStyles[2].Width = 0;
				tableLayoutPanel3.Visible = false;
				imageBox1.Image = (Image)gcode_img.Clone();
				imageBox1.Origin = new Point(gcode_img_x, gcode_img_y);
				imageBox1.ZoomToFit(); imageBox1.Focus();
				gcode_img.Dispose();

				toolStripStatusLabel1.Text = String.Format(   text[73] + "          ", imageBox1.Zoom);
				// The parser's result times 1.12 is treated as minutes. Under one minute shows
				// text[77], under one hour shows whole minutes, and otherwise hours plus the
				// remaining minutes.
				var totalTime = TimeSpan.FromMinutes(gcode_lines*1.12);
				if (totalTime.TotalMinutes < 1) {
					toolStripStatusLabel4.Text = text[77] + "          ";
				} else if (totalTime.TotalHours < 1) {
					toolStripStatusLabel4.Text = String.Format(text[78] + "          ", (int)totalTime.TotalMinutes);
				} else {
					toolStripStatusLabel4.Text = String.Format(text[79] + "          ", (int)totalTime.TotalHours, totalTime.Minutes);
				}
				toolStripSeparator1.Visible = true;
				toolStripStatusLabel1.Visible = true;
				// Only the zoom and time labels apply to a G-code preview; the size, resolution
				// and area labels are hidden.
				toolStripSeparator2.Visible = false;
				toolStripStatusLabel2.Visible = false;
				toolStripSeparator3.Visible = false;
				toolStripStatusLabel3.Visible = false;
				toolStripSeparator4.Visible = true;
				toolStripStatusLabel4.Visible = true;
				toolStripSeparator5.Visible = false;
				toolStripStatusLabel5.Visible = false;

				GC.Collect();
			}
			return true;
		}
	}
}
