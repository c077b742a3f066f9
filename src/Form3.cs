/*
 * Lets the user edit n_color tone and speed pairs, one table row each, and copies them into the
 * color, speed and boxes arrays the caller passed in, which it keeps and writes into directly.
 * Every edit sets changed and rechecks all rows, shading valid rows in their tone's gray and
 * marking bad boxes salmon. OK writes only when every row passes. Cancel drops the edits. Closing
 * any other way with unsaved edits asks whether to write them first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace image_to_gcode
{
	/// <summary>
	/// The wire preset editor: one row a tone, each a tone and a speed painted in the tone's
	/// gray. The first tone stays 255 and each tone is below the one above it, as the wire
	/// preset loader requires.
	/// </summary>
	public class Form3 : Form
	{
		string[] text;
		byte n_color;
		byte[] color;
		float[] speed;
		TextBox[] boxes;
		TextBox[] tones, speeds;
		TableLayoutPanel table;
		// Set by an edit, cleared when the rows are written or dropped.
		bool changed;

		internal Button button1, button3;

		public Form3()
		{
			table = new TableLayoutPanel { AutoScroll = true, ColumnCount = 2, Dock = DockStyle.Fill };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			button1 = new Button { AutoSize = true, Name = "button1", Text = "OK" };
			button3 = new Button { AutoSize = true, Name = "button3", Text = "Cancel" };
			button1.Click += Button1Click;
			button3.Click += Button3Click;
			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { button3, button1 });

			AcceptButton = button1;
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(300, 400);
			Controls.Add(table);
			Controls.Add(buttons);
			MinimizeBox = false;
			ShowInTaskbar = false;
			Text = "Form3";
			FormClosing += Form3Closing;
		}

		public Form3(string title, Rectangle bounds, byte n_color, ref byte[] color, ref float[] speed, ref TextBox[] boxes, ref string[] text) : this()
		{
			this.text = text;
			this.n_color = n_color;
			this.color = color;
			this.speed = speed;
			this.boxes = boxes;
			Text = title;
			StartPosition = FormStartPosition.Manual;
			Bounds = bounds;
			button1.Text = text[117];
			button3.Text = text[118];

			tones = new TextBox[n_color];
			speeds = new TextBox[n_color];
			table.RowCount = n_color;
			for (int i = 0; i < n_color; i++) {
				// The first tone must stay 255, so its box is read-only.
				tones[i] = new TextBox { Dock = DockStyle.Fill, Text = color[i].ToString(), ReadOnly = i == 0 };
				speeds[i] = new TextBox { Dock = DockStyle.Fill, Text = speed[i].ToString() };
				tones[i].TextChanged += RowChanged;
				speeds[i].TextChanged += RowChanged;
				table.Controls.Add(tones[i], 0, i);
				table.Controls.Add(speeds[i], 1, i);
				paint(tones[i], color[i]);
				paint(speeds[i], color[i]);
			}
			changed = false;
		}

		static void paint(TextBox box, byte tone)
		{
			box.BackColor = Color.FromArgb(tone, tone, tone);
			// Light text on tones below 128 keeps the digits readable on dark gray.
			box.ForeColor = tone < 128 ? Color.White : Color.Black;
		}

		/// <summary>
		/// Checks every row; a box whose value does not parse, or a tone that is not below the one
		/// above it, turns salmon.
		/// </summary>
		bool check()
		{
			bool ok = true;
			// Starting at 256 lets the first row pass the strictly-below test with 255. Tones 255,
			// 200, 200 fail at the third row because 200 is not below 200.
			int above = 256;
			for (int i = 0; i < n_color; i++) {
				byte tone;
				float f;
				if (byte.TryParse(tones[i].Text, out tone) && tone < above && (i > 0 || tone == 255)) {
					above = tone;
					paint(tones[i], tone);
					paint(speeds[i], tone);
				} else {
					tones[i].BackColor = Color.Salmon;
					ok = false;
				}
				// A speed must parse and be above zero. A zero or negative speed is marked even
				// when its tone is fine.
				if (!float.TryParse(speeds[i].Text, out f) || f <= 0) {
					speeds[i].BackColor = Color.Salmon;
					ok = false;
				}
			}
			return ok;
		}

		void RowChanged(object sender, EventArgs e)
		{
			changed = true;
			check();
		}

		bool write()
		{
			if (!check()) return false;
			for (int i = 0; i < n_color; i++) {
				color[i] = byte.Parse(tones[i].Text);
				speed[i] = float.Parse(speeds[i].Text);
				// The caller's boxes show the new speed in the tone's gray, so boxes needs at
				// least n_color entries.
				boxes[i].Text = speed[i].ToString();
				paint(boxes[i], color[i]);
			}
			changed = false;
			return true;
		}

		void Button1Click(object sender, EventArgs e)
		{
			// On a failed check the dialog stays open with the bad boxes marked.
			if (write()) DialogResult = DialogResult.Yes;
		}

		void Button3Click(object sender, EventArgs e)
		{
			// Clearing changed first keeps Form3Closing from asking about edits the user has just
			// dropped.
			changed = false;
			DialogResult = DialogResult.Cancel;
		}

		void Form3Closing(object sender, FormClosingEventArgs e)
		{
			if (!changed) return;
			switch (MessageBox.Show(this, text[110], Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
			case DialogResult.Yes:
				// A Yes that fails the check keeps the form open for correction. No falls through
				// and closes without writing.
				if (write()) DialogResult = DialogResult.Yes; else e.Cancel = true;
				break;
			case DialogResult.Cancel:
				e.Cancel = true;
				break;
			}
		}
	}
}
