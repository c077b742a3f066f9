// Stand-in for the image view control that the main window was designed with; no package that
// this machine's registries serve has one. It draws Image at Zoom percent, zooms with the mouse
// wheel, pans by dragging, and draws the machine origin (Origin, in picture pixels) as two thin
// axis lines.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace image_to_gcode
{
	public class ImageBox : Control
	{
		Image image;
		int zoom = 100;
		Point origin, scroll, drag_start;

		public event EventHandler ZoomChanged;

		public ImageBox()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
		}

		/// <summary>
		/// The background worker sets this and Origin from its own thread, so they only store the
		/// value and invalidate, on the window's thread.
		/// </summary>
		public Image Image {
			get { return image; }
			set { image = value; WindowThread.Run(this, Invalidate); }
		}

		public Point Origin {
			get { return origin; }
			set { origin = value; WindowThread.Run(this, Invalidate); }
		}

		public int Zoom {
			get { return zoom; }
			set {
				value = Math.Max(1, Math.Min(3200, value));
				if (value == zoom) return;
				zoom = value;
				Invalidate();
				if (ZoomChanged != null) ZoomChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Picks the largest zoom that shows the whole picture, and centres it.
		/// </summary>
		public void ZoomToFit()
		{
			scroll = Point.Empty;
			if (image == null || ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
			Zoom = (int)Math.Min(100.0 * ClientSize.Width / image.Width, 100.0 * ClientSize.Height / image.Height);
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Zoom = e.Delta > 0 ? zoom * 5 / 4 + 1 : zoom * 4 / 5;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			drag_start = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button != MouseButtons.Left) return;
			scroll.Offset(e.X - drag_start.X, e.Y - drag_start.Y);
			drag_start = e.Location;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Image shown = image;
			if (shown == null) return;
			float scale = zoom / 100f;
			float left = (ClientSize.Width - shown.Width * scale) / 2 + scroll.X;
			float top = (ClientSize.Height - shown.Height * scale) / 2 + scroll.Y;
			// Smooth below 100 %, so that one-pixel lines of a tool path do not drop out.
			e.Graphics.InterpolationMode = zoom < 100 ? System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic : System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
			e.Graphics.DrawImage(shown, left, top, shown.Width * scale, shown.Height * scale);
			float x = left + origin.X * scale, y = top + origin.Y * scale;
			e.Graphics.DrawLine(Pens.Red, x, 0, x, ClientSize.Height);
			e.Graphics.DrawLine(Pens.Red, 0, y, ClientSize.Width, y);
		}
	}
}
