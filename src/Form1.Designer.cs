using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

namespace image_to_gcode
{
    partial class Form1
    {
        /// <summary>
        /// Designer変数
        /// </summary>
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private BackgroundWorker backgroundWorker1;
        private SerialPort serialPort1;
        private WorkerTextBox textBox1;
        private WorkerProgressBar progressBar1;
        private Button button1;
        private Button button2;
    }
}
