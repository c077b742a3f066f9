using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace image_to_gcode.Tests
{
	/// <summary>
	/// Runs the program's own windows on one thread with a message loop, reaches their private
	/// members by reflection, and answers every message box they open so that no run hangs.
	/// </summary>
	static class UI
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		static Thread thread;
		static readonly AutoResetEvent ready = new AutoResetEvent(false);
		static Action work;
		static Exception failure;

		/// <summary>The texts of the message boxes shown so far.</summary>
		public static readonly List<string> Messages = new List<string>();
		/// <summary>The button that the next message boxes get.</summary>
		public static DialogResult Answer = DialogResult.OK;

		/// <summary>The program's settings, Properties.Settings.Default.</summary>
		public static System.Configuration.ApplicationSettingsBase Settings {
			get { return (System.Configuration.ApplicationSettingsBase)typeof(Form0).Assembly.GetType("image_to_gcode.Properties.Settings").GetProperty("Default").GetValue(null, null); }
		}

		public static string Dir { get { return Path.GetDirectoryName(new Uri(typeof(Form0).Assembly.CodeBase).LocalPath); } }

		/// <summary>Runs a test body on the window thread, which every test shares.</summary>
		public static void Run(Action body)
		{
			lock (ready) {
				if (thread == null) {
					thread = new Thread(Loop) { IsBackground = true };
					thread.SetApartmentState(ApartmentState.STA);
					thread.Start();
				}
				var done = new ManualResetEvent(false);
				failure = null;
				work = () => { try { body(); } catch (Exception e) { if (failure == null) failure = e; } finally { done.Set(); } };
				ready.Set();
				done.WaitOne();
				if (failure != null) throw new Exception(failure.Message, failure);
			}
		}

		// The program finds its presets and languages beside its own executable. The tests run
		// inside the test host, so Mono is told that this one was started as the program.
		[DllImport("__Internal")]
		static extern int mono_runtime_set_main_args(int argc, string[] argv);

		static void Loop()
		{
			mono_runtime_set_main_args(1, new[] { Path.Combine(Dir, "image_to_gcode.exe") });
			// The settings are kept in a folder of this run, not the user's.
			string home = Path.Combine(Path.GetTempPath(), "image_to_gcode.tests." + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate { CloseMessageBoxes(); };
			timer.Start();
			for (;;) {
				ready.WaitOne();
				Messages.Clear();
				Answer = DialogResult.OK;
				Settings.Reset();
				work();
				foreach (Form f in ToList(Application.OpenForms)) f.Dispose();
			}
		}

		static List<Form> ToList(FormCollection forms)
		{
			var list = new List<Form>();
			foreach (Form f in forms) list.Add(f);
			return list;
		}

		static void CloseMessageBoxes()
		{
			foreach (Form f in ToList(Application.OpenForms)) {
				if (f.GetType().Name != "MessageBoxForm") continue;
				// A box that a worker opens on its own thread is marked, so that the test sees it.
				lock (Messages) Messages.Add((f.InvokeRequired ? "off the window thread: " : "") + (string)f.GetType().GetField("msgbox_text", All).GetValue(f));
				f.DialogResult = Answer;
			}
		}

		/// <summary>
		/// Once a window of type T is shown, runs the action on it and closes it; the caller then
		/// opens the window the way a user does.
		/// </summary>
		public static void WhenShown<T>(Action<T> action, string title = null) where T : Form
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate {
				var form = ToList(Application.OpenForms).OfType<T>().FirstOrDefault(f => f.Visible && (title == null || f.Text == title));
				if (form == null) return;
				timer.Dispose();
				try { action(form); } catch (Exception e) { failure = e; }
				form.Close();
			};
			timer.Start();
		}

		/// <summary>Once the file dialog is shown, types the path into it and presses its button.</summary>
		public static void Choose(FileDialog dialog, string path)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate {
				var form = Get<Form>(dialog, "form");
				if (form == null || !form.Visible) return;
				timer.Dispose();
				Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Get<Button>(dialog, "openSaveButton").PerformClick();
			};
			timer.Start();
		}

		/// <summary>Pumps messages until the condition holds; fails after the timeout.</summary>
		public static void Until(Func<bool> condition, int seconds = 20)
		{
			var end = DateTime.Now.AddSeconds(seconds);
			while (!condition()) {
				if (DateTime.Now > end) throw new TimeoutException("condition not met; messages: " + string.Join(" | ", Messages));
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static void Pump(int milliseconds)
		{
			var end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(5); }
		}

		public static T Get<T>(object o, string name)
		{
			for (var t = o.GetType(); t != null; t = t.BaseType) {
				var f = t.GetField(name, All);
				if (f != null) return (T)f.GetValue(o);
			}
			return (T)o.GetType().GetProperty(name, All).GetValue(o, null);
		}

		public static object Call(object o, string name, params object[] args)
		{
			try {
				return o.GetType().GetMethod(name, All).Invoke(o, args);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		/// <summary>Clicks a control or menu item the way a user does.</summary>
		public static void Click(object o, string name)
		{
			var item = Get<object>(o, name);
			if (item is ToolStripItem) ((ToolStripItem)item).PerformClick(); else ((Button)item).PerformClick();
		}

		// Under Xvfb no window manager marks a window active; this does it as one would.
		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool only_if_exists);
		[DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11.so.6")] static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int elements);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
		static IntPtr display;

		public static void Activate(Form form)
		{
			if (display == IntPtr.Zero) display = XOpenDisplay(IntPtr.Zero);
			XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, new[] { form.Handle }, 1);
			XFlush(display);
			Until(() => Form.ActiveForm == form, 5);
		}

		/// <summary>Builds the main window as Program does and shows it.</summary>
		public static Form0 Start(params string[] args)
		{
			var form = new Form0(args);
			form.Show();
			Activate(form);
			Until(() => !Get<ToolStripMenuItem>(form, "m_reload").Enabled || Get<ToolStripMenuItem>(form, "m_gcode").Enabled);
			Pump(100);
			return form;
		}

		/// <summary>Drops one file on the window.</summary>
		public static void Drop(Form0 form, string path)
		{
			var data = new DataObject(DataFormats.FileDrop, new[] { path });
			Call(form, "Form0DragDrop", form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		}

		/// <summary>Waits until the background worker has no work left.</summary>
		public static void Idle(Form0 form)
		{
			int quiet = 0;
			Until(() => {
				bool idle = Get<int>(form, "bWorker_flags") == 0 && !Get<bool>(form, "bWorker_isBusy");
				quiet = idle ? quiet + 1 : 0;
				return quiet > 5;
			}, 60);
		}

		/// <summary>The G-code that the worker last wrote.</summary>
		public static string GCode(Form0 form)
		{
			Idle(form);
			var stream = Get<MemoryStream>(form, "_gcode");
			return System.Text.Encoding.ASCII.GetString(stream.ToArray());
		}

		/// <summary>Writes a picture: black shapes on white, or what draw paints.</summary>
		public static string Picture(string name, int width, int height, Action<Graphics> draw)
		{
			string path = Path.Combine(Path.GetTempPath(), name);
			using (var b = new Bitmap(width, height))
			using (var g = Graphics.FromImage(b)) {
				g.Clear(Color.White);
				draw(g);
				b.Save(path, System.Drawing.Imaging.ImageFormat.Png);
			}
			return path;
		}
	}
}
