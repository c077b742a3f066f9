using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace image_to_gcode
{
	public partial class Form0 : Form
	{
		public const float MM_PER_INCH = 25.4f;
		const int MAX_INT_DIGITS = 10;

		Properties.Settings settings = Properties.Settings.Default;
		// Preset files and G-code always use '.' as the decimal separator.
		CultureInfo culture = CultureInfo.InvariantCulture;
		string[] args;

		// Work requests for BackgroundWorker1DoWork: 1 picture, 2 G-code, 4 status, 8 origin,
		// 0x80 stop.
		volatile int bWorker_flags;
		volatile bool bWorker_isBusy;
		// 0 engrave (laser), 1 burn (hot wire).
		byte app_mode;

		int im_width, im_height;
		int canvas_left, canvas_top, canvas_width, canvas_height;
		int im_black_pixels_count;
		float im_dpi_x, im_dpi_y, im_offset_x, im_offset_y, im_aspect_ratio;
		Bitmap grayscale, bitmap;
		MemoryStream _gcode;

		byte laser_n_color, wire_n_color;
		byte[] laser_color = new byte[32], wire_color = new byte[32];
		float[] laser_power = new float[32], wire_speed = new float[32];
		TextBox[] laserTextBox = new TextBox[32], wireTextBox = new TextBox[32];

		laserPreset_t[] laserPreset;
		List<wirePreset_t> wirePreset = new List<wirePreset_t>();
		string laserPresetPath, wirePresetPath;
		int laserPresetIdx = -1, wirePresetIdx = -1;

		public Form0(string[] args)
		{
			this.args = args;
			InitializeComponent();

			// Tone boxes: TextBox3TextChanged reads the number after the 7-character prefix,
			// 1..32 for the wire and 101..132 for the laser.
			for (int i = 0; i < 32; ++i) {
				laserTextBox[i] = new TextBox { Name = "textBox" + (101 + i), Dock = DockStyle.Fill };
				tableLayoutPanel23.Controls.Add(laserTextBox[i], i % 4, i / 4);
				wireTextBox[i] = new TextBox { Name = "textBox" + (1 + i), Dock = DockStyle.Fill };
				tableLayoutPanel30.Controls.Add(wireTextBox[i], i % 4, i / 4);
			}

			// Window placement as Form0Closing saved it; a fresh profile holds zeros.
			if (settings.app_width > 0 && settings.app_height > 0) {
				StartPosition = FormStartPosition.Manual;
				Bounds = new Rectangle(settings.app_left, settings.app_top, settings.app_width, settings.app_height);
			}
			if (settings.app_maximized) WindowState = FormWindowState.Maximized;
			// m_machine_click lays the panels out for the saved mode once app_mode differs from it.
			app_mode = (byte)(settings.app_mode == 0 ? 1 : 0);
			m_machine_click(settings.app_mode == 0 ? m_engrave : m_burn, EventArgs.Empty);

			ui_create_default_localization(false);
			ui_apply_localization(settings.app_language);
		}
	}
}
