using System;
using System.Windows.Forms;

namespace image_to_gcode
{
	static class Program
	{
		/// <summary>
		/// The first command-line argument, if any, is a picture or G-code file to open.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form0(args));
		}
	}
}
