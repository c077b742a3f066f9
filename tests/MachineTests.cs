/*
 * Runs the machine menus and the G-code sender against a python3 process that links itself at a
 * device path and logs each line it receives. Each test wraps its work in a Controller, so the
 * process runs before the form opens, and the using block kills it and removes the path
 * afterwards. Tests then compare the lines the form produced with the lines the log recorded,
 * leaving out "$I" lines.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace image_to_gcode.Tests
{
	/// <summary>The GRBL stand-in of stubs/grbl, linked at a port path of its own.</summary>
	sealed class Controller : IDisposable
	{
		readonly Process process;
		public readonly string Port, Log;

		/// <summary>
		/// With a script, python3 runs that inline code with the port as its only argument, and
		/// nothing writes to the log; without one, grbl.py is linked at the port and logs to the
		/// temp file.
		/// </summary>
		public Controller(string port, string script = null)
		{
			Port = port;
			Log = Path.GetTempFileName();
			string grbl = Path.Combine(UI.Dir, "..", "..", "..", "..", "stubs", "grbl", "grbl.py");
			process = Process.Start(new ProcessStartInfo("python3") {
				Arguments = script != null ? "-c \"" + script + "\" " + port : grbl + " --link " + port + " --log " + Log,
				UseShellExecute = false,
			});
			// Polls every 50 ms for the device path and gives up silently after 100 tries, about 5
			// s, so a slow start shows up later as a port error rather than here.
			for (int i = 0; i < 100 && !File.Exists(port); i++) System.Threading.Thread.Sleep(50);
		}

		public string[] Lines { get { return File.ReadAllLines(Log); } }

		public void Dispose()
		{
			process.Kill();
			// Waiting after the kill lets the process end before its link path is removed.
			process.WaitForExit();
			if (File.Exists(Port)) File.Delete(Port);
		}
	}

	public class MachineTests
	{
		static string picture = UI.Picture("machine.png", 40, 20, g => g.FillEllipse(Brushes.Black, 5, 2, 30, 16));

		[Fact]
		public void PortAndBaudRateMenus()
		{
			using (var grbl = new Controller("/dev/ttyUSB7")) UI.Run(() => {
				var form = UI.Start();
				var menu = UI.Get<ToolStripMenuItem>(form, "m_machine");
				menu.ShowDropDown();
				var ports = UI.Get<ToolStripMenuItem>(form, "m_ports");
				// Single fails the test if the port is missing from the list or listed twice.
				ports.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == grbl.Port).PerformClick();
				UI.Get<ToolStripMenuItem>(form, "m_baud").DropDownItems[2].PerformClick();
				Assert.Equal(grbl.Port, UI.Settings["serial_portName"]);
				// The third baud entry is expected to be 230400.
				Assert.Equal(230400, UI.Settings["serial_baudRate"]);
				menu.HideDropDown();
				form.Close();
			});
		}

		[Fact]
		public void SendStreamsEveryLineInOrder()
		{
			using (var grbl = new Controller("/dev/ttyUSB8")) UI.Run(() => {
				UI.Settings["serial_portName"] = grbl.Port;
				var form = UI.Start(picture);
				string[] gcode = UI.GCode(form).TrimEnd('\n').Split('\n');
				UI.Click(form, "t_send");
				Assert.Empty(UI.Messages);
				Assert.Equal(gcode, grbl.Lines.Where(l => l != "$I"));
				// A file whose last line has no line end goes out whole, with no error.
				string file = Path.Combine(Path.GetTempPath(), "open.nc");
				File.WriteAllText(file, "G0X1\nG0X2");
				UI.Drop(form, file);
				UI.Click(form, "t_send");
				Assert.Empty(UI.Messages);
				// The log is not cleared between sends, so the second comparison expects the first
				// program followed by the file's two lines.
				Assert.Equal(gcode.Concat(new[] { "G0X1", "G0X2" }), grbl.Lines.Where(l => l != "$I"));
				form.Close();
			});
		}

		[Fact]
		public void SendReportsPortErrorsSilenceAndErrorReplies()
		{
			UI.Run(() => {
				UI.Settings["serial_portName"] = "/dev/ttyUSB5";
				var form = UI.Start(picture);
				UI.GCode(form);
				UI.Click(form, "m_send");
				Assert.Contains("No such file", UI.Messages.Single());
				form.Close();
			});
			// A port that never answers the buffer-size question.
			using (new Controller("/dev/ttyUSB6", "import os,sys,time,tty; m,s=os.openpty(); tty.setraw(s); os.symlink(os.ttyname(s),sys.argv[1]); time.sleep(60)")) UI.Run(() => {
				// The inline script opens a raw pseudo terminal, links its slave end at the port
				// and sleeps for a minute without ever reading or writing.
				UI.Settings["serial_portName"] = "/dev/ttyUSB6";
				var form = UI.Start(picture);
				UI.GCode(form);
				UI.Click(form, "m_send");
				Assert.Equal(new[] { "The operation timed out!" }, UI.Messages);
				form.Close();
			});
			using (var grbl = new Controller("/dev/ttyUSB8")) UI.Run(() => {
				// The lone "X" on the second line is the one expected to draw "error:2". Each
				// "G0X2\n" is five bytes, so the 500 lines after it are far more than a 128-byte
				// buffer holds.
				var lines = new[] { "G0X1", "X" }.Concat(Enumerable.Repeat("G0X2", 500));
				var gcode = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(string.Join("\n", lines) + "\n"));
				var text = UI.Get<string[]>(UI.Start(), "text");
				new Form1(grbl.Port, 115200, ref gcode, ref text).ShowDialog();
				Assert.Equal(new[] { "error:2" }, UI.Messages);
				// Only what the 128-byte buffer held before the reply was read went out.
				Assert.InRange(grbl.Lines.Length, 3, 40);
			});
		}

		[Fact]
		public void ConfigurationReadsAndWritesSettings()
		{
			using (var grbl = new Controller("/dev/ttyUSB9")) UI.Run(() => {
				UI.Settings["serial_portName"] = grbl.Port;
				var form = UI.Start();
				string steps = null;
				bool invertedY = false;
				UI.WhenShown<Form2>(dialog => {
					var box = UI.Get<TextBox[]>(dialog, "inputs")[0];
					Assert.Equal("250.000", box.Text);
					box.Text = "80";
					UI.Get<CheckBox>(dialog, "checkBox3").Checked = true;
					UI.Click(dialog, "button1");
					box.Text = "";
					UI.Get<CheckBox>(dialog, "checkBox3").Checked = false;
					// Per the expected log, button1 wrote only $100=80 and $3=2, and button3 reads
					// "$$" again, so the blanked box and cleared check come back as 80.000 and
					// checked.
					UI.Click(dialog, "button3");
					steps = box.Text;
					invertedY = UI.Get<CheckBox>(dialog, "checkBox3").Checked;
				});
				UI.Click(form, "m_configuration");
				Assert.Equal("80.000", steps);
				Assert.True(invertedY);
				Assert.Equal(new[] { "$$", "$100=80", "$3=2", "$$" }, grbl.Lines);
				Assert.Empty(UI.Messages);
				form.Close();
			});
		}
	}
}
