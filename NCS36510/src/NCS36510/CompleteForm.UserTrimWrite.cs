using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriraVo.Communication;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        private string userTrimValue = "";
        private string userTrimTypeSend = "";
        private string userTrimValueSend = "";
        private string userTrimResponse = "";
        private bool valid = false;
        private ProgressBar progressBar;
        private autoUserTrimPrompt prompt;

        /// <summary>
        /// Sends userTrimValueSend's hex digit pairs, left to right, as the trim of type
        /// userTrimTypeSend, and keeps the board's answer for reportResponse. Like getUserTrim it
        /// yields the inner task, which always runs to completion.
        /// </summary>
        public async Task<Task> setUserTrimMain()
        {
            Task<Task> result = Task.Factory.StartNew<Task>(async delegate
            {
                CancellationToken token = usbPort.m_cTokenSrc.Token;
                try
                {
                    BriraVo.ZIGBEE.ProtocolHdlc.setUserTrim setUserTrim = new BriraVo.ZIGBEE.ProtocolHdlc.setUserTrim();
                    setUserTrim.Data.trimType = (byte)uint.Parse(userTrimTypeSend, NumberStyles.HexNumber);
                    setUserTrim.Data.trimValue = Enumerable.Range(0, userTrimValueSend.Length / 2).Select(i => byte.Parse(userTrimValueSend.Substring(2 * i, 2), NumberStyles.HexNumber)).ToArray();
                    setUserTrim.Data.lengthOfTrim = (byte)setUserTrim.Data.trimValue.Length;
                    usbPort.m_zbdev.zPort.NewOperation();
                    await usbPort.m_zbdev.zPort.SendAsync(setUserTrim, token);
                    ADataSet response = await usbPort.m_zbdev.zPort.ReceiveAsync(5000, typeof(BriraVo.ZIGBEE.ProtocolHdlc.setUserTrimConfirm), false, token);
                    userTrimResponse = response.ToString();
                }
                catch (Exception e)
                {
                    userTrimResponse = "The board did not confirm the user trim.";
                    logger.log(e);
                }
            });
            return await result;
        }

        private void reportResponse()
        {
            MessageBox.Show(userTrimResponse, "UserTrim", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Sets valid when userTrimValueSend holds only hex digits, 16 of them for the MAC address
        /// (type 0) and 8 for the 32 kHz crystal (type 1); tells the user otherwise.
        /// </summary>
        private void checkUserTrimValueSendValid(int type)
        {
            int digits = type == 0 ? 16 : 8;
            valid = userTrimValueSend.Length == digits && userTrimValueSend.All(Uri.IsHexDigit);
            if (!valid)
                MessageBox.Show("The value must be " + digits + " hex digits.", "InvalidUserTrim", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Moves the automatic trim dialog's bar one step of five; the dialog closes itself near
        /// the end.
        /// </summary>
        private void incrementUserTrimPrompt()
        {
            progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + 100);
            prompt.checkToContinue();
        }

        private void autoTrimUT_Click(object sender, EventArgs e)
        {
            prompt = new autoUserTrimPrompt();
            prompt.Show();
            incrementTesting(kExtCrystalValueUT.Text, mExtCrystalValueUT.Text, rssiOffsetValueUT.Text, txTuneValueUT.Text);
        }
    }
}
