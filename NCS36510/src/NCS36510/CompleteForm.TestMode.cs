using System;
using System.Windows.Forms;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        private string oscillator = "";

        private void oscillatorTM_CheckedChanged(object sender, EventArgs e)
        {
            oscillator = kHzRadioTM.Checked ? "KHz" : "MHz";
        }

        /// <summary>
        /// Takes the chosen oscillator out of test mode, locks the trim controls again and unlocks
        /// the tabs that enableTestModeAsync locked.
        /// </summary>
        private void disableTrimTM_Click(object sender, EventArgs e)
        {
            if (oscillator == "KHz")
                usbPort.fdisable32KHzTestMode();
            else if (oscillator == "MHz")
                usbPort.fdisable32MHzTestMode();
            this.trimValueTM.Enabled = false;
            this.setValueTM.Enabled = false;
            this.disableTrimTM.Enabled = false;
            this.Main.Enabled = true;
            this.Transmit.Enabled = true;
            this.receive.Enabled = true;
            this.adc.Enabled = true;
            this.flashProgram.Enabled = true;
            this.userTrimTab.Enabled = true;
        }
    }
}
