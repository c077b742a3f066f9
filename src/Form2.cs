/*
 * Reads the controller's settings over a serial port and writes back only the ones the user
 * changed. The constructor builds the controls and the port, and Form2Shown applies the localized
 * texts, opens the port and reads at once. command sends a line and stores every "$n=value" reply
 * line in values. Button3Click fills the boxes and check boxes from values. Button1Click compares
 * them with values and sends only the differences. values is the one baseline that both buttons
 * share, and the port stays open until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace image_to_gcode
{
	/// <summary>
	/// Machine > Configuration: reads the controller's settings with "$$" and writes back the
	/// ones that were changed, one "$n=value" line at a time.
	/// </summary>
	public class Form2 : Form
	{
		// The setting number behind each input box, in the order of label1..label11.
		static readonly int[] numbers = { 100, 101, 110, 111, 120, 121, 30, 130, 131, 24, 25 };
		/// <summary>
		/// Holds the caller's array reference, so entries filled in after construction are seen
		/// when the dialog is shown; Form2Shown and command read entries 72, 83 and 89..108.
		/// </summary>
		string[] text;
		SerialPort serialPort1;
		/// <summary>
		/// The raw reply text per setting number, such as 100 -&gt; "250.000". It is cleared on
		/// each read and updated after each acknowledged write, and it is what Write compares the
		/// boxes against.
		/// </summary>
		Dictionary<int, string> values = new Dictionary<int, string>();
		/// <summary>
		/// Indexed like numbers: inputs[i] edits setting numbers[i].
		/// </summary>
		TextBox[] inputs = new TextBox[11];

		internal Label label1, label2, label3, label4, label5, label6, label7, label8, label9, label10, label11;
		internal CheckBox checkBox1, checkBox3, checkBox5, checkBox6, checkBox7;
		internal Button button1, button2, button3;

		/// <summary>
		/// Builds the controls only; the texts and the port are taken when the dialog is shown,
		/// since the default texts are read from a dialog built before text is filled.
		/// </summary>
		public Form2(string portName, int baudRate, ref string[] text)
		{
			this.text = text;
			serialPort1 = new SerialPort(portName, baudRate);
			// ReadLine splits replies at CRLF, and the 5 s timeout bounds each ReadLine in
			// command, so a silent controller ends a command instead of hanging the dialog.
			serialPort1.NewLine = "\r\n";
			serialPort1.ReadTimeout = 5000;

			var table = new TableLayoutPanel();
			table.AutoSize = true;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle());
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			table.Dock = DockStyle.Fill;
			var labels = new Label[11];
			string[] defaults = {
				"X steps/mm ($100):", "Y steps/mm ($101):", "X max rate, mm/min ($110):", "Y max rate, mm/min ($111):",
				"X acceleration, mm/s² ($120):", "Y acceleration, mm/s² ($121):", "Max spindle speed, S of full power ($30):",
				"X max travel, mm ($130):", "Y max travel, mm ($131):", "Homing feed, mm/min ($24):", "Homing seek, mm/min ($25):" };
			for (int i = 0; i < 11; i++) {
				labels[i] = new Label { Anchor = AnchorStyles.Left, AutoSize = true, Name = "label" + (i + 1), Text = defaults[i] };
				inputs[i] = new TextBox { Dock = DockStyle.Fill, Name = "textBox" + (i + 1) };
			}
			label1 = labels[0]; label2 = labels[1]; label3 = labels[2]; label4 = labels[3]; label5 = labels[4];
			label6 = labels[5]; label7 = labels[6]; label8 = labels[7]; label9 = labels[8]; label10 = labels[9];
			label11 = labels[10];
			checkBox1 = new CheckBox { AutoSize = true, Name = "checkBox1", Text = "Invert X direction ($3)" };
			checkBox3 = new CheckBox { AutoSize = true, Name = "checkBox3", Text = "Invert Y direction ($3)" };
			checkBox5 = new CheckBox { AutoSize = true, Name = "checkBox5", Text = "Laser mode ($32)" };
			checkBox6 = new CheckBox { AutoSize = true, Name = "checkBox6", Text = "Homing cycle ($22)" };
			checkBox7 = new CheckBox { AutoSize = true, Name = "checkBox7", Text = "Soft limits ($20)" };
			// Rows in the order of the texts 90..105.
			var rows = new Control[] { label1, label2, label3, label4, label5, label6, label7, checkBox1, checkBox3,
				checkBox5, label8, checkBox6, label9, label10, label11, checkBox7 };
			// Only label rows take an input box. The 11 labels appear in rows in the order
			// label1..label11, so the boxes are placed in the same order as numbers. Check boxes
			// span both columns instead.
			int input = 0;
			for (int r = 0; r < rows.Length; r++) {
				table.Controls.Add(rows[r], 0, r);
				if (rows[r] is Label) {
					table.Controls.Add(inputs[input++], 1, r);
				} else {
					table.SetColumnSpan(rows[r], 2);
				}
			}
			table.RowCount = rows.Length;

			button3 = new Button { AutoSize = true, Name = "button3", Text = "&Read" };
			button1 = new Button { AutoSize = true, Name = "button1", Text = "&Write" };
			// Closes the dialog through its DialogResult and needs no handler; FormClosed then
			// closes the port.
			button2 = new Button { AutoSize = true, DialogResult = DialogResult.Cancel, Name = "button2", Text = "&Close" };
			button3.Click += Button3Click;
			button1.Click += Button1Click;
			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
			// Right-to-left flow puts Close at the far right, with Write and then Read to its
			// left.
			buttons.Controls.AddRange(new Control[] { button2, button1, button3 });

			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = button2;
			ClientSize = new Size(420, 470);
			Controls.Add(table);
			Controls.Add(buttons);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "GRBL Configuration";
			Shown += Form2Shown;
			FormClosed += delegate { serialPort1.Close(); };
		}

		void Form2Shown(object sender, EventArgs e)
		{
			Text = text[89];
			label1.Text = text[90]; label2.Text = text[91]; label3.Text = text[92]; label4.Text = text[93];
			label5.Text = text[94]; label6.Text = text[95]; label7.Text = text[96];
			checkBox1.Text = text[97]; checkBox3.Text = text[98]; checkBox5.Text = text[99];
			label8.Text = text[100]; checkBox6.Text = text[101]; label9.Text = text[102];
			label10.Text = text[103]; label11.Text = text[104]; checkBox7.Text = text[105];
			button3.Text = text[106]; button1.Text = text[107]; button2.Text = text[108];
			// If the port cannot be opened, the dialog closes before any read, so no command runs
			// on a closed port.
			try {
				serialPort1.Open();
			} catch (Exception ex) {
				MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}
			Button3Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sends one line and reads the reply up to "ok"; "$n=value" lines on the way are kept.
		/// Shows the error and returns false on "error:" or on no reply within the timeout.
		/// </summary>
		bool command(string line)
		{
			// Dropping unread input first keeps leftover output from an earlier command from being
			// taken as this command's reply.
			try {
				serialPort1.DiscardInBuffer();
				serialPort1.Write(line + "\n");
				for (;;) {
					string reply = serialPort1.ReadLine().Trim();
					if (reply == "ok") return true;
					if (reply.StartsWith("error:") || reply.StartsWith("ALARM:")) {
						MessageBox.Show(this, line + ": " + reply, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// Example: "$100=250.000" gives eq = 4, so Substring(1, 3) = "100" and
					// values[100] = "250.000". eq > 1 requires at least one character between '$'
					// and '='; lines such as "[MSG:...]" match nothing and are skipped.
					int eq = reply.IndexOf('=');
					int n;
					if (reply.StartsWith("$") && eq > 1 && int.TryParse(reply.Substring(1, eq - 1), out n)) {
						values[n] = reply.Substring(eq + 1);
					}
				}
			} catch (TimeoutException) {
				// Raised by ReadLine when no full line arrives within the 5 s ReadTimeout.
				MessageBox.Show(this, text[83], text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
			} catch (Exception ex) {
				MessageBox.Show(this, ex.Message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}

		/// <summary>
		/// A setting the controller did not report reads as "", so its box shows empty, and an
		/// empty box equals it and is not written.
		/// </summary>
		string value(int n)
		{
			string v;
			return values.TryGetValue(n, out v) ? v : "";
		}

		/// <summary>
		/// TryParse leaves v at 0 on failure, so a missing or non-integer value counts as 0 and as
		/// an unset bit.
		/// </summary>
		int flag(int n)
		{
			int v;
			int.TryParse(value(n), out v);
			return v;
		}

		void Button3Click(object sender, EventArgs e)
		{
			// Clearing first keeps settings missing from the new reply from keeping old values. On
			// failure the method returns before touching the controls, so they keep their previous
			// contents.
			values.Clear();
			if (!command("$$")) return;
			for (int i = 0; i < 11; i++) inputs[i].Text = value(numbers[i]);
			// Bit 0 of $3 is X and bit 1 is Y, matching how Write rebuilds the mask.
			checkBox1.Checked = (flag(3) & 1) != 0;
			checkBox3.Checked = (flag(3) & 2) != 0;
			checkBox5.Checked = flag(32) != 0;
			checkBox6.Checked = flag(22) != 0;
			checkBox7.Checked = flag(20) != 0;
		}

		void Button1Click(object sender, EventArgs e)
		{
			// Changes are gathered first and then sent in this order: the boxes in numbers order,
			// then $3, $32, $22 and $20.
			var changed = new List<KeyValuePair<int, string>>();
			for (int i = 0; i < 11; i++) {
				if (inputs[i].Text.Trim() != value(numbers[i])) changed.Add(new KeyValuePair<int, string>(numbers[i], inputs[i].Text.Trim()));
			}
			// $3 is a mask: only its two direction bits belong to this dialog.
			int mask = (flag(3) & ~3) | (checkBox1.Checked ? 1 : 0) | (checkBox3.Checked ? 2 : 0);
			if (mask != flag(3)) changed.Add(new KeyValuePair<int, string>(3, mask.ToString()));
			if (checkBox5.Checked != (flag(32) != 0)) changed.Add(new KeyValuePair<int, string>(32, checkBox5.Checked ? "1" : "0"));
			if (checkBox6.Checked != (flag(22) != 0)) changed.Add(new KeyValuePair<int, string>(22, checkBox6.Checked ? "1" : "0"));
			if (checkBox7.Checked != (flag(20) != 0)) changed.Add(new KeyValuePair<int, string>(20, checkBox7.Checked ? "1" : "0"));
			foreach (var setting in changed) {
				// Stops at the first refused line. Settings already sent stay written and are
				// recorded, so pressing Write again resends only what is left.
				if (!command("$" + setting.Key + "=" + setting.Value)) return;
				values[setting.Key] = setting.Value;
			}
		}
	}
}
