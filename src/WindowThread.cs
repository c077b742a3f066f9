using System.Windows.Forms;

namespace image_to_gcode
{
	/// <summary>
	/// The background workers of Form0 and Form1 change the controls below from their own
	/// threads. Windows hands such a change to the window's thread; Mono's X11 driver makes it on
	/// the worker's thread, where it alters the lists of invalid areas and the layout that the
	/// window's thread is using, and they break. These controls hand each change made on another
	/// thread to the window's thread and wait for it.
	/// </summary>
	static class WindowThread
	{
		public static void Run(Control window, MethodInvoker change)
		{
			if (window != null && window.InvokeRequired) window.Invoke(change); else change();
		}
	}

	class StatusLabel : ToolStripStatusLabel
	{
		public new string Text { get { return base.Text; } set { WindowThread.Run(Owner, () => base.Text = value); } }
		public new bool Visible { get { return base.Visible; } set { WindowThread.Run(Owner, () => base.Visible = value); } }
	}

	class StatusProgressBar : ToolStripProgressBar
	{
		public new int Value { get { return base.Value; } set { WindowThread.Run(Owner, () => base.Value = value); } }
		public new int Maximum { get { return base.Maximum; } set { WindowThread.Run(Owner, () => base.Maximum = value); } }
		public new int Width { get { return base.Width; } set { WindowThread.Run(Owner, () => base.Width = value); } }
		public new bool Visible { get { return base.Visible; } set { WindowThread.Run(Owner, () => base.Visible = value); } }
		public new void PerformStep() { WindowThread.Run(Owner, base.PerformStep); }
	}

	class WorkerProgressBar : ProgressBar
	{
		public new int Value { get { return base.Value; } set { WindowThread.Run(this, () => base.Value = value); } }
		public new int Maximum { get { return base.Maximum; } set { WindowThread.Run(this, () => base.Maximum = value); } }
	}

	class WorkerTextBox : TextBox
	{
		public new string Text { get { return base.Text; } set { WindowThread.Run(this, () => base.Text = value); } }
	}
}
