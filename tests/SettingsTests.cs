/*
 * Checks that exiting saves the window, the panels, the burn options and the tone tables, and that
 * the next start restores them. It then checks that language files in a lang folder are listed,
 * applied and remembered. Settings.Reload sits between two starts so the second form reads what
 * the first one saved.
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
	public class SettingsTests
	{
		[Fact]
		public void ExitSavesAndTheNextStartRestores()
		{
			string presets = Path.Combine(UI.Dir, "presets2", "default.txt");
			string defaults = File.ReadAllText(presets);
			try {
				UI.Run(() => {
					var form = UI.Start();
					form.Bounds = new Rectangle(40, 30, 1000, 700);
					UI.Click(form, "m_burn");
					UI.Get<CheckBox>(form, "chk_laser_bidir").Checked = true;
					UI.Get<TextBox>(form, "txt_laser_spd").Text = "1234";
					UI.Get<ComboBox>(form, "comb_wire_clean_strip").SelectedIndex = 2;
					UI.Get<RadioButton>(form, "wire_clean_strategy_dist").Checked = true;
					UI.Get<CheckBox>(form, "checkBox2").Checked = false;
					UI.Get<CheckBox>(form, "chk_bw_pallete").Checked = false;
					UI.Get<TextBox[]>(form, "laserTextBox")[0].Text = "77";
					UI.Click(form, "m_exit");
					// Box 0 is tone 240, so the edited value reaches default.txt as 240,77 on
					// exit.
					Assert.Contains("240,77", File.ReadAllLines(presets));

					UI.Settings.Reload();
					form = UI.Start();
					Assert.Equal(new Rectangle(40, 30, 1000, 700), form.Bounds);
					Assert.True(UI.Get<Panel>(form, "panel1").Visible && !UI.Get<Panel>(form, "panel0").Visible);
					Assert.True(UI.Get<CheckBox>(form, "chk_laser_bidir").Checked);
					Assert.Equal("1234", UI.Get<TextBox>(form, "txt_laser_spd").Text);
					Assert.Equal(2, UI.Get<ComboBox>(form, "comb_wire_clean_strip").SelectedIndex);
					Assert.True(UI.Get<RadioButton>(form, "wire_clean_strategy_dist").Checked);
					Assert.False(UI.Get<CheckBox>(form, "checkBox2").Checked);
					Assert.Equal("77", UI.Get<TextBox[]>(form, "laserTextBox")[0].Text);
					UI.Click(form, "m_engrave");
					// In engrave mode with the black-and-white palette off, the threshold group is
					// expected to be disabled and the power box hidden.
					Assert.False(UI.Get<Control>(form, "g_threshold").Enabled || UI.Get<Control>(form, "txt_laser_pwr").Visible);
					Assert.True(UI.Get<Control>(form, "tableLayoutPanel23").Visible);
					// String settings still at their defaults are kept across a second exit too.
					UI.Click(form, "m_exit");
					UI.Settings.Reload();
					// A string setting never changed from its default still reads back as that
					// default, here the literal text null for the language.
					Assert.Equal(new object[] { "null", "COM1", "<default>", "<default>" },
						new[] { "app_language", "serial_portName", "laser_tint_preset", "wire_tint_preset" }.Select(n => UI.Settings[n]));
				});
			} finally {
				File.WriteAllText(presets, defaults);
			}
		}

		[Fact]
		public void LanguageFilesTranslateAndAboutCreditsThem()
		{
			string lang = Path.Combine(UI.Dir, "lang");
			Directory.CreateDirectory(lang);
			// The 90 entries after the header are counted from 0. Entries 2, 23 and 71 are filled
			// in and the rest are left empty.
			var lines = new string[90];
			lines[2] = "&Datei";
			lines[23] = "Rasterung:";
			lines[71] = "Übersetzung: Tester";
			// The header is a marker line, twelve ";" lines, then the language name and the
			// author, which the menu shows as Deutsch (Tester).
			var header = new[] { ";!@Lang@!Unicode!" }.Concat(Enumerable.Repeat(";", 12)).Concat(new[] { "Deutsch", "Tester" });
			File.WriteAllLines(Path.Combine(lang, "de.txt"), header.Concat(lines.Select(l => l ?? "")), Encoding.Unicode);
			// A file without the marker is expected to stay out of the menu.
			File.WriteAllLines(Path.Combine(lang, "plain.txt"), new[] { "not a language file" }, Encoding.Unicode);
			try {
				UI.Run(() => {
					var form = UI.Start();
					var menu = UI.Get<ToolStripMenuItem>(form, "m_language");
					UI.Get<ToolStripMenuItem>(form, "m_file").ShowDropDown();
					menu.ShowDropDown();
					Assert.Equal(new[] { "English (Built-in)", "Deutsch (Tester)" }, menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
					menu.DropDownItems[1].PerformClick();
					Assert.Equal("&Datei", UI.Get<ToolStripMenuItem>(form, "m_file").Text);
					Assert.Equal("Rasterung:", UI.Get<Label>(form, "l_dithering").Text);
					// An empty entry keeps the English text.
					Assert.Equal("&Open...", UI.Get<ToolStripMenuItem>(form, "m_open").Text);
					UI.Click(form, "m_about");
					Assert.Contains("v2.5", UI.Messages.Single());
					Assert.EndsWith("Übersetzung: Tester", UI.Messages.Single());
					form.Close();

					form = UI.Start();
					// A new form starts in German, so the choice was saved.
					Assert.Equal("&Datei", UI.Get<ToolStripMenuItem>(form, "m_file").Text);
					form.Close();
				});
			} finally {
				Directory.Delete(lang, true);
			}
		}
	}
}
