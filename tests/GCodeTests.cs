/*
 * Drives the main window end to end on the shared window thread. Each test writes a small picture
 * or G-code file, starts Form0 through the UI harness, sets controls by name, and lets UI.GCode
 * wait for the background worker before comparing the emitted G-code lines, status texts or
 * message boxes. Start fixes dithering index 0 and 254 dpi, so one pixel is 0.1 mm, and every
 * expected coordinate rests on that.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace image_to_gcode.Tests
{
	public class GCodeTests
	{
		// At 254 dpi a pixel is 0.1 mm: row 0 is burned at 0..0.2 and 0.8..1 mm, row 1 is mid-gray
		// at 0.3..0.6 mm.
		static string picture = UI.Picture("gcode.png", 10, 2, g => {
			g.FillRectangle(Brushes.Black, 0, 0, 2, 1);
			g.FillRectangle(Brushes.Black, 8, 0, 2, 1);
			g.FillRectangle(Brushes.Gray, 3, 1, 3, 1);
		});

		static Form0 Start(string file)
		{
			var form = UI.Start(file);
			UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = 0;
			UI.Get<ComboBox>(form, "txt_dpi_x").Text = "254";
			return form;
		}

		static void Type(Form0 form, string box, string text)
		{
			UI.Get<Control>(form, box).Text = text;
		}

		static string[] Lines(Form0 form)
		{
			// TrimEnd removes the final newline so that Split yields no trailing empty line.
			return UI.GCode(form).TrimEnd('\n').Split('\n');
		}

		[Fact]
		public void EngraveFollowsPowerSpeedRunUpOffsetAndReturn()
		{
			UI.Run(() => {
				var form = Start(picture);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				// Row 0 sits at Y-0.05, the middle of a 0.1 mm pixel row. The pass starts 0.246 mm
				// before X0 with the laser off, burns 0..0.2 and 0.8..1 at S200, runs 0.246 mm
				// past X1, then turns the laser off and returns to the origin.
				Type(form, "txt_laser_pwr", "200");
				Type(form, "txt_laser_spd", "1000");
				Type(form, "txt_laser_accel", "1000");
				Assert.Equal(new[] { "G21G90G17G40G49G94", "T1M6", "S0M3", "G0X-0.246S0", "Y-0.05", "G1F1000X0",
					"X0.2S200", "X0.8S0", "X1S200", "X1.246S0", "M5", "G0X0", "Y0", "M2" }, Lines(form));
				// An offset of 0.5 shifts every X by 0.5, so the run-up starts at -0.246 + 0.5 =
				// 0.254. Origin index 5 changes the closing return to "G0Y0X0". Skip(3) drops the
				// three header lines.
				Type(form, "txt_laser_offset", "0.5");
				UI.Get<ComboBox>(form, "comb_laser_origin").SelectedIndex = 5;
				Assert.Equal(new[] { "G0X0.254S0", "Y-0.05", "G1F1000X0.5", "X0.7S200", "X1.3S0", "X1.5S200", "X1.746S0",
					"M5", "G0Y0X0", "M2" }, Lines(form).Skip(3));

				// The tone table: mid-gray is tone 128, power 159 in the default table.
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = false;
				// Row 1 is at Y-0.15. Its gray 0.3..0.6 mm plus the 0.5 offset burns 0.8..1.1,
				// with run-ups 0.246 on each side: 0.554 and 1.346. Origin index 0 ends with M5
				// and M2 and no return moves.
				UI.Get<ComboBox>(form, "comb_laser_origin").SelectedIndex = 0;
				Assert.Equal(new[] { "G0X0.554S0", "Y-0.15", "G1F1000X0.8", "X1.1S159", "X1.346S0", "M5", "M2" }, Lines(form).Skip(10));
				form.Close();
			});
		}

		[Fact]
		public void EngraveDotsPassesBidirectionalAndSpeedUp()
		{
			UI.Run(() => {
				var form = Start(picture);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				UI.Get<CheckBox>(form, "chk_laser_bidir").Checked = true;
				// With two bidirectional passes, the second pass of row 0 runs right to left at
				// the default F1500 and S255, overshooting to X-0.184.
				Type(form, "comb_laser_passes", "2");
				var lines = Lines(form);
				Assert.Equal(new[] { "G0Y-0.05S0", "G1F1500X1", "X0.8S255", "X0.2S0", "X0S255", "X-0.184S0" }, lines.Skip(10).Take(6));

				// Each dot is its own stroke at S255, half a pixel long at full power.
				UI.Get<CheckBox>(form, "chk_laser_scan_dot").Checked = true;
				// Four black pixels times two passes give 8 dots. Each dot burns the first half of
				// its pixel: 0..0.05, then it is off to 0.1, and the next dot burns 0.1..0.15.
				lines = Lines(form);
				Assert.Equal(8, lines.Count(l => l.EndsWith("S255")));
				Assert.Equal(new[] { "G1F1500", "X0S0", "X0.05S255", "X0.1S0", "X0.15S255" }, lines.Skip(5).Take(5));

				UI.Get<CheckBox>(form, "chk_laser_scan_dot").Checked = false;
				UI.Get<CheckBox>(form, "chk_laser_bidir").Checked = false;
				Type(form, "comb_laser_passes", "1");
				UI.Get<CheckBox>(form, "chk_laser_speedup").Checked = true;
				Type(form, "txt_laser_accel", "100000");
				Type(form, "txt_laser_speedup_dist", "0.1");
				// Crossing the white gap 0.2..0.8 at F7000 leaves 0.006 mm at F1500 on each side.
				// With the distance set to 1 mm, this 0.6 mm gap gets no fast move.
				Assert.Equal(new[] { "X0.2S255", "X0.206S0", "F7000X0.794", "F1500X0.8", "X1S255" }, Lines(form).Skip(6).Take(5));
				Type(form, "txt_laser_speedup_dist", "1");
				Assert.DoesNotContain("F7000X0.794", Lines(form));
				form.Close();
			});
		}

		[Fact]
		public void EngraveContourOfPictureOrWorkArea()
		{
			// Black covers X 0.2..0.6 mm and Y 0.3..0.8 mm. The work-area contour runs through the
			// centres of its edge pixels, 0.25..0.55 and -0.35..-0.75, while the picture contour
			// runs around the whole 1 mm square. Either contour ends with M0.
			string inner = UI.Picture("inner.png", 10, 10, g => g.FillRectangle(Brushes.Black, 2, 3, 4, 5));
			UI.Run(() => {
				var form = Start(inner);
				UI.Get<RadioButton>(form, "rb_cont_img").Checked = true;
				Type(form, "txt_cont_spd", "2000");
				Type(form, "txt_cont_pwr", "10");
				Assert.Equal(new[] { "G0Y0X0", "S10M3", "G1F2000X1", "Y-1", "X0", "Y0", "M5", "M0" }, Lines(form).Skip(2).Take(8));
				UI.Get<RadioButton>(form, "rb_cont_work_area").Checked = true;
				Assert.Equal(new[] { "G0Y-0.35X0.25", "S10M3", "G1F2000X0.55", "Y-0.75", "X0.25", "Y-0.35", "M5", "M0" }, Lines(form).Skip(2).Take(8));
				UI.Get<RadioButton>(form, "rb_cont_none").Checked = true;
				Assert.DoesNotContain("M0", Lines(form));
				form.Close();
			});
		}

		[Fact]
		public void BurnFollowsTheWireSettings()
		{
			string rows = UI.Picture("rows.png", 10, 8, g => g.FillRectangle(Brushes.Black, 0, 0, 5, 8));
			UI.Run(() => {
				var form = Start(rows);
				UI.Click(form, "m_burn");
				Assert.True(UI.Get<Panel>(form, "panel1").Visible);
				Assert.False(UI.Get<Panel>(form, "panel0").Visible || UI.Get<Control>(form, "g_dithering").Visible);
				UI.Get<ComboBox>(form, "comb_wire_clean_strip").SelectedIndex = 0;
				Type(form, "txt_wire_heat_delay", "0");
				var lines = Lines(form);
				// Burning uses tool T0 and heats the wire with S255M3 before the M0 pause. The
				// feed is F350 over black and F4000 over white, and the second row reverses
				// direction at Y-0.15.
				Assert.Equal(new[] { "G21G90G17G40G49G94", "T0M6", "G0X0", "Y0", "S255M3", "M0", "G0Y-0.05", "F350G1X0.5", "F4000X1",
					"G0Y-0.15", "F4000G1X0.5", "F350X0" }, lines.Take(12));
				Assert.Equal(new[] { "G0X0", "M5", "Y0", "M2" }, lines.Skip(lines.Length - 4));

				// A strip on the right, cleaned after every row of the unidirectional burn.
				UI.Get<ComboBox>(form, "comb_wire_clean_strip").SelectedIndex = 2;
				Type(form, "txt_wire_heat_delay", "3");
				UI.Get<CheckBox>(form, "wire_unidir").Checked = true;
				UI.Get<ComboBox>(form, "comb_nichrome_origin").SelectedIndex = 0;
				Type(form, "comb_wire_clean_cycles", "3");
				lines = Lines(form);
				// G4P3 is the heat delay of 3. With eight rows there are seven cleanings, and each
				// cleaning is three out-and-back strokes between X8.5 and X13.5 at F8000.
				Assert.Equal(new[] { "G0X1", "Y0", "F1500G1X11", "S255M3", "G4P3", "X1" }, lines.Skip(2).Take(6));
				Assert.Equal(7, lines.Count(l => l.StartsWith("F8000X")));
				Assert.Equal(new[] { "F1500X8.5", "F8000X13.5", "X8.5", "X13.5", "X8.5", "X13.5", "X8.5", "F1500X1" },
					lines.SkipWhile(l => !l.StartsWith("F1500X8.5")).Take(8));
				Assert.Equal(new[] { "G0X1", "M5", "F1500G1X11", "M2" }, lines.Skip(lines.Length - 4));
				UI.Get<RadioButton>(form, "wire_clean_strategy_after_n_rows").Checked = true;
				Type(form, "comb_wire_rows_count", "3");
				// Cleaning after every 3 rows of 8 gives two cleanings, after rows 3 and 6.
				Assert.Equal(2, Lines(form).Count(l => l.StartsWith("F8000X")));
				UI.Get<RadioButton>(form, "wire_clean_strategy_dist").Checked = true;
				Type(form, "txt_wire_dist", "4");
				Assert.Equal(1, Lines(form).Count(l => l.StartsWith("F8000X")));

				UI.Click(form, "m_engrave");
				Assert.Equal("T1M6", Lines(form)[1]);
				Assert.True(UI.Get<Panel>(form, "panel0").Visible && UI.Get<Control>(form, "g_dithering").Visible);
				form.Close();
			});
		}

		[Fact]
		public void StatusBarAndSaveGCode()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nc");
			UI.Run(() => {
				var form = Start(picture);
				UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = true;
				string gcode = UI.GCode(form);
				Func<int, string> status = i => UI.Get<ToolStripItem>(form, "toolStripStatusLabel" + i).Text.Trim();
				Assert.Equal("Zoom: " + UI.Get<ImageBox>(form, "imageBox1").Zoom + "%", status(1));
				// 10 × 2 pixels at 0.1 mm give 1.0 mm × 0.2 mm.
				Assert.Equal("Image size: 1.0 mm x 0.2 mm", status(2));
				Assert.Equal("Y stepover: 0.1 mm", status(3));
				Assert.Equal("Approx run time: <1m", status(4));
				// Four black pixels of 0.1 mm by 0.1 mm.
				Assert.Equal("Burning area: 0 cm^2", status(5));
				Assert.Equal(4, UI.Get<int>(form, "im_black_pixels_count"));
				// Choose only arms a timer that fills in the dialog once it appears, so it has to
				// come before the click that opens the dialog.
				UI.Choose(UI.Get<SaveFileDialog>(form, "saveFileDialog2"), path);
				UI.Click(form, "t_gcode");
				Assert.Equal(gcode, System.IO.File.ReadAllText(path));
				Assert.Equal(new[] { "File written successfully!" }, UI.Messages);
				form.Close();
			});
		}

		static string File(string name, string text)
		{
			string path = Path.Combine(Path.GetTempPath(), name);
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void OpenChecksDrawsAndEstimatesAGCodeFile()
		{
			// Holds a parenthesized comment and a ';' comment. The feed of 990 mm at F100 alone
			// takes 9.9 minutes of the estimated run time.
			string good = File("good.nc", "G21G90 (mm)\nG0 X10 Y10\nG1F100X1000 ; feed\nM2\n");
			string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nc");
			UI.Run(() => {
				var form = UI.Start(good);
				Assert.Empty(UI.Messages);
				Assert.Equal("Approx run time: ~11m", UI.Get<ToolStripItem>(form, "toolStripStatusLabel4").Text.Trim());
				Assert.False(UI.Get<ToolStripMenuItem>(form, "m_save_bmp").Enabled || UI.Get<Control>(form, "tableLayoutPanel6").Enabled);
				var view = UI.Get<ImageBox>(form, "imageBox1");
				var drawn = (Bitmap)view.Image;
				// 1078 pixels span X 0..1000: the feed at Y10 is the top row in blue, the rapid from
				// the origin to X10 Y10 a gray diagonal.
				Assert.Equal(Color.Blue.ToArgb(), drawn.GetPixel(500, 1).ToArgb());
				Assert.Equal(Color.Gray.ToArgb(), drawn.GetPixel(6, 6).ToArgb());
				Assert.Equal(new Point(1, 11), view.Origin);
				UI.Choose(UI.Get<SaveFileDialog>(form, "saveFileDialog2"), saved);
				UI.Click(form, "m_gcode");
				// Saving writes the opened file back unchanged, comments included.
				Assert.Equal(System.IO.File.ReadAllText(good), System.IO.File.ReadAllText(saved));
				form.Close();
			});
		}

		[Fact]
		public void TheCheckerReportsEachErrorAndKeepsThePreviousFile()
		{
			// Each entry is the bad line, '=', then the status name that the checker must report
			// for it.
			var errors = new[] {
				"G2X1=STATUS_GCODE_UNSUPPORTED_COMMAND", "Q1=STATUS_GCODE_UNSUPPORTED_COMMAND", "G61.1=STATUS_GCODE_UNSUPPORTED_COMMAND",
				"1X=STATUS_EXPECTED_COMMAND_LETTER", "GX1=STATUS_BAD_NUMBER_FORMAT", "X1X2=STATUS_GCODE_WORD_REPEATED",
				"G0G1X1=STATUS_GCODE_MODAL_GROUP_VIOLATION", "F-1=STATUS_NEGATIVE_VALUE", "G1X5=STATUS_GCODE_UNDEFINED_FEED_RATE",
				"P5=STATUS_GCODE_UNUSED_WORDS", "G4=STATUS_GCODE_VALUE_WORD_MISSING" };
			UI.Run(() => {
				var form = Start(picture);
				var view = UI.Get<ImageBox>(form, "imageBox1");
				// Waits for the picture's worker first, so each rejected drop can be checked
				// against an idle, drawn picture: same Image and same file name.
				UI.Idle(form);
				foreach (var error in errors) {
					var image = view.Image;
					UI.Messages.Clear();
					UI.Drop(form, File("bad.nc", "G21\n" + error.Split('=')[0] + "\n"));
					Assert.Equal(new[] { "error: " + error.Split('=')[1] }, UI.Messages);
					Assert.Same(image, view.Image);
					Assert.Equal(picture, UI.Get<OpenFileDialog>(form, "openFileDialog1").FileName);
				}
				// A file with no motion at all is refused without a message.
				UI.Drop(form, File("still.nc", "G21\nM2\n"));
				Assert.Equal(picture, UI.Get<OpenFileDialog>(form, "openFileDialog1").FileName);
				// A good file opened over the picture is kept once the picture's worker has stopped.
				UI.Drop(form, File("after.nc", "G0X1\n"));
				Assert.Equal("G0X1\n", UI.GCode(form));
				form.Close();
			});
		}

		[Fact]
		public void BadMachineInputTurnsTheBoxSalmon()
		{
			UI.Run(() => {
				var form = Start(picture);
				string gcode = UI.GCode(form);
				// Each entry is a control name and a bad value. The old text is restored after
				// each case so that the next one starts from valid input.
				foreach (var bad in new[] { "txt_laser_spd=0", "txt_laser_pwr=-5", "comb_laser_passes=0", "txt_laser_accel=x", "comb_laser_passes=1.5" }) {
					var box = UI.Get<Control>(form, bad.Split('=')[0]);
					string old = box.Text;
					box.Text = bad.Split('=')[1];
					Assert.Equal(Color.Salmon, box.BackColor);
					Assert.Equal(gcode, UI.GCode(form));
					box.Text = old;
				}
				// Settings are reset before every test, so the default 1500 still being there
				// shows that no bad value was stored.
				Assert.Equal(1500f, UI.Settings["laser_speed"]);
				form.Close();
			});
		}
	}
}
