/*
 * Drives Form0's picture pipeline through thresholding, tones, adjustments, dithering, resizing,
 * rotation, cropping and saving, and checks the processed bitmap pixel by pixel. Each test draws a
 * small picture whose gray level per column is known, so an expected value can be traced from the
 * drawing to the output. Results are read through Processed, and trackbars are moved through
 * Scroll.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace image_to_gcode.Tests
{
	public class PictureTests
	{
		static string circle = UI.Picture("circle.png", 80, 40, g => g.FillEllipse(Brushes.Black, 20, 0, 40, 40));

		/// <summary>The gray level of every pixel of the processed picture, row by row.</summary>
		static byte[,] Processed(Form0 form)
		{
			UI.Idle(form);
			var b = UI.Get<Bitmap>(form, "bitmap");
			var pixels = new byte[b.Height, b.Width];
			for (int y = 0; y < b.Height; y++)
				for (int x = 0; x < b.Width; x++) pixels[y, x] = b.GetPixel(x, y).R;
			return pixels;
		}

		static void Scroll(Form0 form, string bar, int value)
		{
			UI.Get<TrackBar>(form, bar).Value = value;
			// TrackBar.Scroll is raised only by user input, so after setting Value the handler is
			// called by hand with the bar as sender.
			UI.Call(form, "TrackBar1Scroll", UI.Get<TrackBar>(form, bar), EventArgs.Empty);
		}

		[Fact]
		public void AdjustmentsRebuildThePreview()
		{
			string gradient = UI.Picture("gradient.png", 256, 4, g => {
				// Column x is filled with gray x, so a column index is its input level.
				for (int x = 0; x < 256; x++) g.FillRectangle(new SolidBrush(Color.FromArgb(x, x, x)), x, 0, 1, 4);
			});
			UI.Run(() => {
				var form = UI.Start(gradient);
				UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = 0;
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				var p = Processed(form);
				// With no dithering and the black-and-white palette, levels 20 and 120 go black
				// and 135 and 250 go white, so the default cut lies between 120 and 135.
				Assert.Equal(new byte[] { 0, 0, 255, 255 }, new[] { p[0, 20], p[0, 120], p[0, 135], p[0, 250] });
				Scroll(form, "tbar_threshold", 200);
				p = Processed(form);
				// At threshold 200 the cut moves to between 195 and 210.
				Assert.Equal(new byte[] { 0, 0, 255 }, new[] { p[0, 135], p[0, 195], p[0, 210] });
				UI.Get<CheckBox>(form, "chk_invert_colors").Checked = true;
				p = Processed(form);
				Assert.Equal(new byte[] { 255, 0 }, new[] { p[0, 20], p[0, 250] });
				UI.Get<CheckBox>(form, "chk_invert_colors").Checked = false;

				// The laser tones: 240, 224 ... 16, 0 and white.
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = false;
				// Level 100 lies between tones 96 and 112 and is nearer 96.
				Assert.Equal(96, Processed(form)[0, 100]);
				Scroll(form, "tbar_brightness", 50);
				// The expected 144 matches a level of 150, which is 6 from 144 and 10 from 160.
				Assert.Equal(144, Processed(form)[0, 100]);
				Scroll(form, "tbar_brightness", 0);
				Scroll(form, "tbar_contrast", 100);
				Assert.Equal(16, Processed(form)[0, 100]);
				Scroll(form, "tbar_contrast", 0);
				Scroll(form, "tbar_gamma", 200);
				Assert.Equal("2.0", UI.Get<Label>(form, "v_gamma").Text);
				Assert.Equal(128, Processed(form)[0, 64]);
				Scroll(form, "tbar_gamma", 100);
				var flat = Processed(form);
				UI.Get<CheckBox>(form, "chk_sharpen_filter").Checked = true;
				p = Processed(form);
				// Each column of the gradient is uniform from top to bottom, so sharpening leaves
				// inner row 1 as it was while edge row 0 changes.
				Assert.Equal(flat[1, 100], p[1, 100]);
				Assert.NotEqual(flat[0, 100], p[0, 100]);
				// A gray line across white rows turns black, and the rows beside it stay white.
				UI.Drop(form, UI.Picture("line.png", 20, 20, g => g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 0, 10, 20, 1)));
				UI.Get<CheckBox>(form, "chk_sharpen_filter").Checked = true;
				p = Processed(form);
				// Columns 0 and 19 are left out, so only pixels away from the left and right edges
				// are checked.
				for (int x = 1; x < 19; x++) Assert.Equal(new byte[] { 255, 0, 255 }, new[] { p[9, x], p[10, x], p[11, x] });
				form.Close();
			});
		}

		[Fact]
		public void EachDitheringSpreadsTheError()
		{
			string gray = UI.Picture("ramp.png", 64, 64, g => {
				// Column x has gray 4x, from 0 to 252, so about half of the 64 by 64 pixels should
				// end up black whatever the method.
				for (int x = 0; x < 64; x++) g.FillRectangle(new SolidBrush(Color.FromArgb(x * 4, x * 4, x * 4)), x, 0, 1, 64);
			});
			UI.Run(() => {
				var form = UI.Start(gray);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				var patterns = new System.Collections.Generic.List<string>();
				for (int i = 0; i < 7; i++) {
					UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = i;
					var p = Processed(form);
					int black = p.Cast<byte>().Count(v => v == 0);
					// The bounds work out to 1638 and 2457 of 4096 pixels, 40 to 60 percent.
					Assert.InRange(black, 64 * 64 * 4 / 10, 64 * 64 * 6 / 10);
					// Each pattern becomes one Base64 string so Distinct can compare whole
					// pictures; seven distinct strings mean each index from 0 to 6 gives its own
					// result.
					patterns.Add(Convert.ToBase64String(p.Cast<byte>().ToArray()));
				}
				Assert.Equal(7, patterns.Distinct().Count());
				form.Close();
			});
		}

		[Fact]
		public void ResizeUsesTheInterpolation()
		{
			string pair = UI.Picture("pair.png", 2, 1, g => g.FillRectangle(Brushes.Black, 0, 0, 1, 1));
			UI.Run(() => {
				var form = UI.Start(pair);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = false;
				UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = 0;
				UI.Get<ComboBox>(form, "img_interpolation").SelectedIndex = 2;
				var width = UI.Get<TextBox>(form, "txt_width");
				width.Focus();
				// The width is entered in millimetres: 16 px at 200 dpi is 16 / 200 × 25.4 = 2.032
				// mm.
				width.Text = (16 / 200f * 25.4f).ToString("0.###");
				var p = Processed(form);
				Assert.Equal(16, p.GetLength(1));
				// The height follows the aspect ratio. libgdiplus enlarges alike in all three modes, so
				// only the choice is seen.
				Assert.Equal(8, p.GetLength(0));
				// 8 px at 200 dpi is 1.016 mm, written in the height box's own format.
				Assert.Equal((8 / 200f * 25.4f).ToString("0.0##"), UI.Get<TextBox>(form, "txt_height").Text);
				Assert.Equal(2, UI.Settings["img_interpolation"]);
				form.Close();
			});
		}

		[Fact]
		public void ResolutionRotationFlipsAndOrigin()
		{
			string half = UI.Picture("half.png", 80, 40, g => g.FillRectangle(Brushes.Black, 0, 0, 40, 40));
			UI.Run(() => {
				var form = UI.Start(half);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = 0;
				UI.Get<CheckBox>(form, "checkBox2").Checked = false;
				// With checkBox2 off the two resolutions differ: 80 px at 254 dpi and 40 px at 127
				// dpi both come to 8.0 mm.
				UI.Get<ComboBox>(form, "txt_dpi_y").Text = "127";
				UI.Get<ComboBox>(form, "txt_dpi_x").Text = "254";
				Assert.Equal("8.0", UI.Get<TextBox>(form, "txt_width").Text);
				Assert.Equal("8.0", UI.Get<TextBox>(form, "txt_height").Text);
				// Turning checkBox2 on copies the x resolution to y, so 40 px at 254 dpi gives 4.0
				// mm.
				UI.Get<CheckBox>(form, "checkBox2").Checked = true;
				Assert.Equal("254", UI.Get<ComboBox>(form, "txt_dpi_y").Text);
				Assert.Equal("4.0", UI.Get<TextBox>(form, "txt_height").Text);

				UI.Click(form, "flip_1");
				var p = Processed(form);
				// The black half now sits at column 70, so flip_1 mirrors left to right.
				Assert.Equal(new byte[] { 255, 0 }, new[] { p[20, 10], p[20, 70] });
				((Button)UI.Get<Control>(form, "tableLayoutPanel6").Controls.Find("rotate_90", true)[0]).PerformClick();
				p = Processed(form);
				// A quarter turn swaps the sides to 80 rows by 40 columns, with the black half in
				// the lower rows.
				Assert.Equal(new[] { 80, 40 }, new[] { p.GetLength(0), p.GetLength(1) });
				Assert.Equal(new byte[] { 0, 255 }, new[] { p[70, 20], p[10, 20] });

				// The centre anchor puts the machine origin in the middle of the picture.
				((Button)UI.Get<Control>(form, "tableLayoutPanel6").Controls.Find("anchor5", true)[0]).PerformClick();
				// After the turn the picture is 40 px at 254 dpi wide, 4 mm, and 80 px high, 8 mm,
				// so its centre lies at -2 and -4 mm.
				Assert.Equal("-2", UI.Get<TextBox>(form, "txt_offset_x").Text);
				Assert.Equal("-4", UI.Get<TextBox>(form, "txt_offset_y").Text);
				UI.Idle(form);
				// In picture pixels the origin is half of 40 by 80.
				Assert.Equal(new Point(20, 40), UI.Get<ImageBox>(form, "imageBox1").Origin);
				// Two quarter turns at once, before the preview is rebuilt, keep the size.
				var rotate = (Button)UI.Get<Control>(form, "tableLayoutPanel6").Controls.Find("rotate_90", true)[0];
				rotate.PerformClick();
				rotate.PerformClick();
				p = Processed(form);
				// Two more quarter turns make half a turn, so the sides stay at 80 by 40.
				Assert.Equal(new[] { 80, 40 }, new[] { p.GetLength(0), p.GetLength(1) });
				form.Close();
			});
		}

		[Fact]
		public void CropWhiteAndSaveBmp()
		{
			string frame = UI.Picture("frame.png", 100, 60, g => g.FillRectangle(Brushes.Black, 30, 10, 20, 30));
			string bmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
			UI.Run(() => {
				var form = UI.Start(frame);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				UI.Idle(form);
				UI.Click(form, "m_crop_white");
				var p = Processed(form);
				// Cropping white keeps only the 20 by 30 black box at (30, 10): 30 rows by 20
				// columns, all black.
				Assert.Equal(new[] { 30, 20 }, new[] { p.GetLength(0), p.GetLength(1) });
				Assert.True(p.Cast<byte>().All(v => v == 0));

				UI.Choose(UI.Get<SaveFileDialog>(form, "saveFileDialog3"), bmp);
				UI.Click(form, "m_save_bmp");
				using (var saved = new Bitmap(bmp)) {
					Assert.Equal(PixelFormat.Format8bppIndexed, saved.PixelFormat);
					// Size is width first, so the 30-row, 20-column crop is saved as 20 by 30.
					Assert.Equal(new Size(20, 30), saved.Size);
					Assert.Equal(Color.FromArgb(0, 0, 0), saved.GetPixel(5, 5));
				}
				form.Close();
			});
		}

		[Fact]
		public void BadGeometryTurnsTheBoxSalmon()
		{
			UI.Run(() => {
				var form = UI.Start(circle);
				var dpi = UI.Get<ComboBox>(form, "txt_dpi_x");
				var width = UI.Get<TextBox>(form, "txt_width");
				var offset = UI.Get<TextBox>(form, "txt_offset_x");
				width.Focus();
				foreach (var bad in new[] { "20", "x" }) {
					dpi.Text = bad;
					Assert.Equal(Color.Salmon, dpi.BackColor);
				}
				foreach (var bad in new[] { "0", "100000", "x" }) {
					width.Text = bad;
					Assert.Equal(Color.Salmon, width.BackColor);
				}
				offset.Text = "x";
				Assert.Equal(Color.Salmon, offset.BackColor);
				UI.Idle(form);
				// The refused entries leave the stored resolution at 200, the offset at 0 and the
				// width at 80 px.
				Assert.Equal(new[] { 200f, 0f }, new[] { UI.Get<float>(form, "im_dpi_x"), UI.Get<float>(form, "im_offset_x") });
				Assert.Equal(80, UI.Get<int>(form, "im_width"));
				form.Close();
			});
		}

		[Fact]
		public void OpenReloadDropAndClose()
		{
			string square = UI.Picture("square.bmp", 30, 30, g => g.FillRectangle(Brushes.Black, 10, 10, 10, 10));
			string broken = Path.Combine(Path.GetTempPath(), "broken.png");
			File.WriteAllText(broken, "not a picture");
			UI.Run(() => {
				var form = UI.Start();
				UI.Choose(UI.Get<OpenFileDialog>(form, "openFileDialog1"), circle);
				UI.Click(form, "t_open");
				Assert.Equal(80, UI.Get<Bitmap>(form, "grayscale").Width);
				// The suggested G-code name is the picture's name with the .nc extension.
				Assert.Equal("circle.nc", UI.Get<SaveFileDialog>(form, "saveFileDialog2").FileName);
				Assert.True(UI.Get<ToolStripMenuItem>(form, "m_gcode").Enabled);

				UI.Drop(form, broken);
				Assert.Single(UI.Messages);
				// A picture that fails to load leaves one message and keeps the previous file
				// name.
				Assert.Equal(circle, UI.Get<OpenFileDialog>(form, "openFileDialog1").FileName);

				UI.Drop(form, square);
				Assert.Equal(30, UI.Get<int>(form, "im_width"));
				// Set without calling the handler; reloading is expected to put the bar back to
				// 100 and load the 30 px square again.
				UI.Get<TrackBar>(form, "tbar_gamma").Value = 200;
				UI.Click(form, "m_reload");
				Assert.Equal(100, UI.Get<TrackBar>(form, "tbar_gamma").Value);
				Assert.Equal(30, UI.Get<Bitmap>(form, "grayscale").Height);

				UI.Click(form, "m_close");
				Assert.Null(UI.Get<ImageBox>(form, "imageBox1").Image);
				Assert.False(UI.Get<ToolStripMenuItem>(form, "m_gcode").Enabled);
				form.Close();
			});
		}
	}
}
