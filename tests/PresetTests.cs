/*
 * Checks the laser and wire tint tables kept as text files under presets2 and presets: which files
 * are listed, how a chosen table fills the tone boxes and the G-code, and how renaming, copying,
 * editing and deleting reach the files. Each test writes its own files with Preset. In finally it
 * deletes them and writes default.txt back, since the form saves the active table over it. Choose
 * sets the item and calls the named change handler.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace image_to_gcode.Tests
{
	public class PresetTests
	{
		static string picture = UI.Picture("presets.png", 10, 2, g => g.FillRectangle(Brushes.Gray, 0, 0, 10, 2));

		static string Preset(string folder, string file, string text)
		{
			string path = Path.Combine(UI.Dir, folder, file);
			File.WriteAllText(path, text);
			return path;
		}

		static void Choose(ComboBox box, string name, string handler, Form0 form)
		{
			box.SelectedItem = name;
			UI.Call(form, handler, box, EventArgs.Empty);
		}

		[Fact]
		public void LaserPresetsLoadRenameAndEdit()
		{
			// Each file is a name line followed by tone,value lines.
			var files = new[] {
				Preset("presets2", "fine.txt", "fine\n200,50\n100,150\n0,250\n"),
				Preset("presets2", "white.txt", "white\n255,10\n0,20\n"),
				Preset("presets2", "rising.txt", "rising\n100,10\n200,20\n"),
				Preset("presets2", "comma.txt", "comma\n100\n") };
			string defaults = File.ReadAllText(Path.Combine(UI.Dir, "presets2", "default.txt"), Encoding.UTF8);
			try {
				UI.Run(() => {
					var form = UI.Start(picture);
					UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = false;
					UI.Get<ComboBox>(form, "comb_dithering").SelectedIndex = 0;
					var box = UI.Get<ComboBox>(form, "laser_preset");
					// Only fine is listed: white starts at tone 255, rising climbs, and comma has
					// a line without a comma, and each of these keeps a file out.
					Assert.Equal(new[] { "<default>", "fine" }, box.Items.Cast<string>().OrderBy(n => n));
					// Box 7 belongs to tone 128 of the default table (240 − 7 × 16), which is why
					// the edit reaches the file as 128,160.
					UI.Get<TextBox[]>(form, "laserTextBox")[7].Text = "160";
					Choose(box, "fine", "LaserPresetChanged", form);
					var boxes = UI.Get<TextBox[]>(form, "laserTextBox");
					Assert.Equal(new[] { "50", "150", "250" }, boxes.Where(b => b.Visible).Select(b => b.Text));
					// The second box is tinted with its own tone, gray 100.
					Assert.Equal(Color.FromArgb(100, 100, 100), boxes[1].BackColor);
					// Gray 128 is nearest to tone 100.
					Assert.Contains("S150\n", UI.GCode(form));
					// The table that was active went back to its file first.
					Assert.Contains("128,160", File.ReadAllText(Path.Combine(UI.Dir, "presets2", "default.txt")));

					// Typing a new name renames the chosen table: the file keeps its path and gets
					// the new first line.
					box.Text = "finer";
					Assert.Contains("finer", box.Items.Cast<string>());
					boxes[1].Text = "140";
					Assert.Contains("S140\n", UI.GCode(form));
					Choose(box, "<default>", "LaserPresetChanged", form);
					Assert.Equal(new[] { "finer", "200,50", "100,140", "0,250" }, File.ReadAllLines(files[0]));
					form.Close();
				});
			} finally {
				foreach (var f in files) File.Delete(f);
				File.WriteAllText(Path.Combine(UI.Dir, "presets2", "default.txt"), defaults);
			}
		}

		[Fact]
		public void WirePresetsCopyEditAndDelete()
		{
			// low starts below 255 and single has only one row; neither is expected in the list.
			var bad = new[] { Preset("presets", "low.txt", "low\n200,10\n0,20\n"), Preset("presets", "single.txt", "single\n255,10\n") };
			string copy = Path.Combine(UI.Dir, "presets", "mine.txt");
			string defaults = File.ReadAllText(Path.Combine(UI.Dir, "presets", "default.txt"), Encoding.UTF8);
			try {
				UI.Run(() => {
					var form = UI.Start(picture);
					UI.Click(form, "m_burn");
					var box = UI.Get<ComboBox>(form, "wire_preset");
					Assert.Equal(new[] { "<default>" }, box.Items.Cast<string>());
					UI.WhenShown<Form>(input => {
						input.Controls.OfType<TextBox>().Single().Text = "mine";
						input.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
					}, "Duplicate Preset");
					var buttons = UI.Get<Control>(form, "deletePreset1").Parent.Controls;
					((Button)buttons["copyPreset1"]).PerformClick();
					// The copy starts with the default table under the name mine.
					Assert.Equal(new[] { "mine", "255,4000", "238,2820" }, File.ReadAllLines(copy).Take(3));
					Choose(box, "mine", "WirePresetChanged", form);

					// The editor: a tone that is not below the one above turns salmon, and nothing
					// is written until it is mended.
					UI.WhenShown<Form3>(editor => {
						var rows = editor.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().ToList();
						Assert.True(rows[0].ReadOnly);
						// The rows hold tone and speed pairs, so rows[2] is the second tone, and
						// 255 is not below the first tone, 255.
						rows[2].Text = "255";
						Assert.Equal(Color.Salmon, rows[2].BackColor);
						UI.Click(editor, "button1");
						Assert.True(editor.Visible);
						rows[2].Text = "240";
						rows[3].Text = "3000";
						UI.Click(editor, "button1");
					});
					((Button)buttons["editPreset1"]).PerformClick();
					var speeds = UI.Get<TextBox[]>(form, "wireTextBox");
					Assert.Equal("3000", speeds[1].Text);
					// The speed box takes the new tone as its tint, and the form's tone and speed
					// arrays follow the edit.
					Assert.Equal(Color.FromArgb(240, 240, 240), speeds[1].BackColor);
					Assert.Equal((byte)240, UI.Get<byte[]>(form, "wire_color")[1]);
					Assert.Equal(3000f, UI.Get<float[]>(form, "wire_speed")[1]);

					// Closing with edits asks; No drops them.
					UI.Answer = DialogResult.No;
					UI.WhenShown<Form3>(editor => editor.Controls.OfType<TableLayoutPanel>().Single().Controls[3].Text = "5");
					((Button)buttons["editPreset1"]).PerformClick();
					Assert.Equal(new[] { "Do you want to save changes?" }, UI.Messages);
					Assert.Equal("3000", speeds[1].Text);
					// The edited tone comes back when the preset is chosen again.
					Choose(box, "<default>", "WirePresetChanged", form);
					Choose(box, "mine", "WirePresetChanged", form);
					// The tone saved earlier, 240, is read back from mine.txt.
					Assert.Equal((byte)240, UI.Get<byte[]>(form, "wire_color")[1]);

					UI.Answer = DialogResult.Yes;
					UI.Click(form, "deletePreset1");
					// With Yes as the answer, deleting removes the file and leaves only <default>
					// in the list.
					Assert.False(File.Exists(copy));
					Assert.Equal(new[] { "<default>" }, box.Items.Cast<string>());
					form.Close();
				});
			} finally {
				foreach (var f in bad.Concat(new[] { copy })) File.Delete(f);
				File.WriteAllText(Path.Combine(UI.Dir, "presets", "default.txt"), defaults);
			}
		}
	}
}
