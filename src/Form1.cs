/*
 * Sends a line-based text stream to a controller on a serial port from a borderless progress
 * dialog, with the work done on a background worker. When the form is shown, the worker opens the
 * port and repeatedly sends "$I" until an "[OPT:" reply gives the controller's receive-buffer
 * size. It then writes the stream line by line. Flow control keeps a queue of the byte counts of
 * lines not yet acknowledged, plus their total, so the bytes in flight never exceed that buffer,
 * and each "ok" reply releases the oldest count. Closing the dialog, an alarm or error reply, or a
 * failure cancels the worker, and its completion handler closes the port and then the form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Collections.Generic;

namespace image_to_gcode
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Language table shared by every instance because it is static; the indices used below
        /// pick status messages, error texts and button captions.
        /// </summary>
        static string[] text;
        /// <summary>
        /// Receive-buffer size in bytes, parsed from the "[OPT:" reply; it stays 0 until such a
        /// reply arrives, which the startup wait relies on.
        /// </summary>
        private int rxBufferSize;
        /// <summary>
        /// Digit taken from the last "ALARM:" reply; 0 means no alarm was seen, and only then does
        /// cancelling write the reset byte.
        /// </summary>
        private int alarm=0;
        /// <summary>
        /// Caller's stream, rewound by the worker before reading, so its current position does not
        /// matter.
        /// </summary>
        private MemoryStream _gcode;
        /// <summary>
        /// Sum of the counts in c_line, i.e. bytes written and not yet acknowledged by "ok".
        /// </summary>
        private int sum_c_line = 0;
        /// <summary>
        /// FIFO of per-line byte counts in send order; it is created in wait_build_info, so it is
        /// null until "$I" has been sent once.
        /// </summary>
        private List<byte> c_line;

        /// <summary>
        /// Builds all controls in code and only wires events here; nothing touches the port until
        /// the Shown handler starts the worker.
        /// </summary>
        public Form1(string portName, int baudRate, ref MemoryStream gcode, ref string[] lang)
        {
            text = lang;
            _gcode = gcode;

            //Initialize SerialPort
            serialPort1 = new System.IO.Ports.SerialPort(components);
            serialPort1.BaudRate = baudRate;
            serialPort1.PortName = portName;
            // Replies are split at "\r\n" by ReadLine, while outgoing lines end in '\n' written
            // explicitly rather than through WriteLine.
            serialPort1.NewLine = "\r\n";

            // Initialize Background Worker
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            // Needed because Form1Closing and the reply handler call CancelAsync; DoWork polls
            // CancellationPending to stop.
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1DoWork);
            backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker1RunWorkerCompleted);

            // Set up the form
            var TableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            var TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            var TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox1 = new WorkerTextBox();
            this.progressBar1 = new WorkerProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            var button3 = new System.Windows.Forms.Button();

            //
            // TableLayoutPanel3
            //
            TableLayoutPanel3.AutoSize = true;
            // The single bordered cell filling the window draws the dialog's only frame, since the
            // form's own border is removed below.
            TableLayoutPanel3.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            TableLayoutPanel3.ColumnCount = 1;
            TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            TableLayoutPanel3.Controls.Add(TableLayoutPanel1, 0, 0);
            TableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            TableLayoutPanel3.RowCount = 1;
            TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            //
            // TableLayoutPanel1
            //
            TableLayoutPanel1.AutoSize = true;
            TableLayoutPanel1.ColumnCount = 1;
            TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TableLayoutPanel1.Controls.Add(this.textBox1, 0, 0);
            TableLayoutPanel1.Controls.Add(this.progressBar1, 0, 1);
            TableLayoutPanel1.Controls.Add(TableLayoutPanel2, 0, 2);
            TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            // Rows from top to bottom: status text, the progress bar taking the remaining height,
            // then the button row.
            TableLayoutPanel1.RowCount = 3;
            TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            //
            // TableLayoutPanel2
            //
            TableLayoutPanel2.AutoSize = true;
            TableLayoutPanel2.ColumnCount = 4;
            // The first column takes all spare width and stays empty, pushing the three buttons in
            // columns 1 to 3 to the right.
            TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TableLayoutPanel2.Controls.Add(this.button1, 1, 0);
            TableLayoutPanel2.Controls.Add(this.button2, 2, 0);
            TableLayoutPanel2.Controls.Add(button3, 3, 0);
            TableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            TableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            TableLayoutPanel2.RowCount = 1;
            TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            //
            // TextBox1
            //
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox1.ReadOnly = true;
            this.textBox1.TabStop = false;
            //
            // ProgressBar1
            //
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // button3
            //
            button3.AutoSize = true;
            // Together with CancelButton below, Escape presses this button; when the dialog is
            // shown modally this closes it, which goes through Form1Closing and cancels the
            // worker.
            button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button3.Dock = System.Windows.Forms.DockStyle.Top;
            button3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            button3.Size = new System.Drawing.Size(0, 23);
            button3.TabIndex = 2;
            button3.Text = lang[85];
            button3.UseVisualStyleBackColor = true;
            //
            // button1
            //
            this.button1.AutoSize = true;
            this.button1.Dock = System.Windows.Forms.DockStyle.Top;
            // Starts disabled; the worker enables both buttons only once streaming begins, so
            // their single-character writes cannot reach a closed port.
            this.button1.Enabled = false;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Size = new System.Drawing.Size(0, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = lang[86];
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1Click);
            //
            // button2
            //
            this.button2.AutoSize = true;
            this.button2.Dock = System.Windows.Forms.DockStyle.Top;
            this.button2.Enabled = false;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button2.Size = new System.Drawing.Size(0, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = lang[87];
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Button2Click);
            //
            // Form1
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = button3;
            this.ClientSize = new System.Drawing.Size(400, 77);
            this.Controls.Add(TableLayoutPanel3);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.Shown += new System.EventHandler(this.Form1Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1Closing);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // serialPort1 was constructed with this container, so disposing it here also disposes
            // the port.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Serial Communication

        /// <summary>
        /// Runs on a worker thread: open the port, learn the buffer size, then stream. Every return
        /// ends the worker, after which BackgroundWorker1RunWorkerCompleted closes the port and the
        /// form.
        /// </summary>
        void BackgroundWorker1DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            textBox1.Text = text[81];

            try
            {
                serialPort1.Open();
            }
            catch (Exception Exc)
            {
                ShowError(Exc.Message);
                return;
            }

            // check optimum buffer size
            // waiting for 5 sec
            int retry;
            // Up to 50 attempts of 100 ms, about 5 s in total; each attempt sends "$I" again and
            // resets the byte queue.
            for (retry = 49; retry >= 0; retry--)
            {
                wait_build_info(100);
                if (backgroundWorker1.CancellationPending)
                    return;
                if (rxBufferSize > 0)
                    break;
            }
            // Without a buffer size there is no limit for flow control, so streaming does not
            // start.
            if (rxBufferSize == 0)
            {
                ShowError(text[83]);
                return;
            }

            // start streaming.
            textBox1.Text = text[82];
            _gcode.Seek(0, SeekOrigin.Begin);
            // The bar counts bytes: each sent line adds its length plus one, so a whole stream of
            // '\n'-terminated lines ends exactly at Maximum.
            progressBar1.Maximum = (int)_gcode.Length;
            WindowThread.Run(this, () => button2.Enabled = button1.Enabled = true);

            string line;
            StreamReader sr = new StreamReader(_gcode);
            var sw = new SpinWait();
            try
            {
                while ((line = sr.ReadLine()) != null)
                {
                    // Matches what is written below, the line plus '\n'; for example "G1 X10"
                    // counts 7.
                    byte len = (byte)(line.Length + 1);// add 1 for \n
                    // Queued before waiting, so the wait below already counts the line about to be
                    // sent.
                    c_line.Add(len);
                    sum_c_line += len;
                    // Each pass handles at most one reply. Waiting continues while sending would
                    // overflow the buffer or replies are still unread; e.g. with a 128-byte
                    // buffer, 120 bytes in flight and a 10-byte line, the sum is 130, so it waits
                    // for an "ok" to free the oldest count.
                    do
                    {
                        SerialPort1DataReceived();
                        // Cancellation can come from closing the dialog, an "ALARM:" or "error:"
                        // reply, or a failed "$I" write; lines already sent are not waited for.
                        if (backgroundWorker1.CancellationPending)
                        {
                            // Cancel with reset
                            if (alarm == 0)
                                serialPort1.Write(new byte[] { 24 }, 0, 1);
                            return;
                        }
                        // Spins briefly between polls and, after repeated calls, yields the thread
                        // instead of busy-looping.
                        sw.SpinOnce();
                    }
                    while (sum_c_line > rxBufferSize || serialPort1.BytesToRead > 0);
                    serialPort1.Write(line + '\n');
                    // The last line may have no line end, so the bar stops at its maximum.
                    progressBar1.Value = Math.Min(progressBar1.Value + len, progressBar1.Maximum);
                }
            }
            catch (Exception)
            {
                // Any exception while reading, polling or writing ends streaming with the same
                // message.
                ShowError(text[84]);
                return;
            }
        }

        /// <summary>
        /// Runs on the window's thread after DoWork returns for any reason; a failure to close the
        /// port is ignored so the form still closes.
        /// </summary>
        void BackgroundWorker1RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                serialPort1.Close();
            }
            catch
            {
            }
            // Closing raises FormClosing again, where CancelAsync only sets the flag of the
            // already finished worker.
            Close();
        }

        // The worker's error boxes open on the window's thread.
        void ShowError(string message)
        {
            WindowThread.Run(this, () => MessageBox.Show(this, message, text[72], MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        /// <summary>
        /// Sends "$I" once and polls replies until a buffer size is known, cancellation is
        /// requested or timeout milliseconds pass. The queue is reset to the 3 bytes of "$I\n" so
        /// the "ok" for it releases exactly that count.
        /// </summary>
        private void wait_build_info(double timeout)
        {
            var t = new System.Timers.Timer();
            // Fires once; Enabled then turns false, which ends the polling loop below.
            t.AutoReset = false;
            t.Interval = timeout;

            t.Start();
            try
            {
                c_line = new List<byte> {3};
                sum_c_line = 3;
                serialPort1.Write("$I\n");
            }
            catch (Exception)
            {
                // A failed write cancels the worker, so DoWork returns after this call instead of
                // trying again.
                backgroundWorker1.CancelAsync();
                ShowError(text[84]);
                t.Stop();
                return;
            }
            var sw = new SpinWait();
            do
            {
                SerialPort1DataReceived();
                if (rxBufferSize > 0 || backgroundWorker1.CancellationPending)
                    break;
                sw.SpinOnce();
            }
            while (t.Enabled);
            t.Stop();
        }

        /// <summary>
        /// Writes a single character straight to the port from the window's thread, outside the
        /// byte queue; button2 does the same with "!".
        /// </summary>
        void Button1Click(object sender, EventArgs e)
        {
            serialPort1.Write("~");
        }
        
        void Button2Click(object sender, EventArgs e)
        {
            serialPort1.Write("!");
        }

        /// <summary>
        /// Polled by the worker rather than raised by the port. It returns at once when nothing is
        /// waiting, otherwise reads one "\r\n"-terminated reply and updates the queue, the alarm,
        /// the buffer size or the cancellation flag.
        /// </summary>
        void SerialPort1DataReceived()
        {
            if (serialPort1.BytesToRead == 0) return;
            var buf = serialPort1.ReadLine();
            if (buf != null && buf != "") {
                if (buf == "ok") {
                    // Each "ok" is matched to the oldest line still queued, so replies are taken
                    // to arrive in send order.
                    sum_c_line -= c_line[0];
                    c_line.RemoveAt(0);
                }
                else if (buf.StartsWith("ALARM:")) {
                    // Keeps the single character after "ALARM:" as a digit; for example "ALARM:2"
                    // gives 2.
                    alarm = buf[6] - '0';
                    backgroundWorker1.CancelAsync();
                }
                else if (buf.StartsWith("error:")) {
                    // An error reply stops streaming and shows the reply text itself.
                    backgroundWorker1.CancelAsync();
                    ShowError(buf);
                }
                else if (buf.StartsWith("[OPT:")) {
	                // For example "[OPT:V,15,128]" trims to "OPT:V,15,128" and its last field
	                // "128" gives 128; if that field is not a number, TryParse stores 0 and the
	                // wait goes on.
	                var res = buf.Trim(new[] { '[', ']' }).Split(",".ToCharArray());
	                int.TryParse(res[res.Length - 1], out rxBufferSize);
				}
            }
        }
        #endregion

        private void Form1Shown(object sender, System.EventArgs e)
        {
            // The connection starts only once the dialog is visible, so status text and error
            // boxes have a window to appear in.
            backgroundWorker1.RunWorkerAsync();
        }

        private void Form1Closing(object sender, FormClosingEventArgs e)
        {
            // Only requests cancellation; the worker notices it at its next check, and its
            // completion handler closes the port.
            backgroundWorker1.CancelAsync();
        }

    }
}
