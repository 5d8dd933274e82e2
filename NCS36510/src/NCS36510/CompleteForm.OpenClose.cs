using System;
using System.Configuration;
using System.Windows.Forms;
using Logging;
using ncs36510SerialPorts;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        private Ncs36510SerialPort usbPort;
        private Logger logger = new Logger();

        public CompleteForm()
        {
            InitializeComponent();
            for (int trim = 0; trim <= 0xFF; trim++)
                trimValueTM.Items.Add(string.Format("0x{0:X2}", trim));
        }

        /// <summary>
        /// Connects to the board on start. The MAC port tried first is the last port used, from
        /// the setting macPortName; when it is empty, the ports on the machine are scanned.
        /// </summary>
        private void CompleteForm_Load(object sender, EventArgs e)
        {
            usbPort = new Ncs36510SerialPort();
            usbPort.macPortName = ConfigurationManager.AppSettings["macPortName"] ?? "";
            try
            {
                if (usbPort.open())
                    mainStatusLabel.Text = "Board found on " + usbPort.macPortName + " (MAC) and " + usbPort.phyPortName + " (PHY).\n" + usbPort.macPortAddress;
                else
                {
                    mainStatusLabel.Text = "No board found.";
                    MessageBox.Show("No board was found. Connect your board and start the program again.", "NoBoardFound", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (InvalidOperationException)
            {
                mainStatusLabel.Text = "The board is in an invalid state.";
                MessageBox.Show(usbPort.errorMessage, "InvalidBoardState", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes the ports and ends the program; worker threads may call it.
        /// </summary>
        private void closeProgram()
        {
            try
            {
                usbPort.closePorts();
            }
            catch (Exception e)
            {
                logger.log(e);
            }
            Application.Exit();
        }

        /// <summary>
        /// Closing the window closes the ports and ends the program. A close that closeProgram's
        /// Application.Exit makes has closed them already.
        /// </summary>
        private void CompleteForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (e.CloseReason != CloseReason.ApplicationExitCall)
                closeProgram();
        }
    }
}
