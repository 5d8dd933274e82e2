/*
 * Reads and writes the device's user trims over the link held by usbPort, driven from form
 * buttons. Each write sets userTrimTypeSend and userTrimValueSend and then calls setUserTrimMain.
 * Each read calls getUserTrim, whose background task leaves the response text in the shared field
 * userTrimValue. Both calls give an outer task whose result is an inner task. Callers await the
 * outer task, then spin until the inner one has run to completion before they use the shared field
 * or report.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriraVo.Communication;
using BriraVo.ZIGBEE;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        /// <summary>
        /// Writes the selected trim as type 1 when oscillator is "KHz" and as type 2 when it is
        /// "MHz"; any other value does nothing. The value is characters 2 and 3 of the selected
        /// item after six zeros, so an item "0x1F" is sent as "0000001F".
        /// </summary>
        private async void setValueTM_Click(object sender, EventArgs e)
        {
            if (oscillator == "KHz")
            {
                userTrimTypeSend = "1";
                userTrimValueSend = "000000" + trimValueTM.SelectedItem.ToString().Substring(2, 2);
                // Awaiting gives the inner task. The empty loop then holds this thread until that
                // task's status is RanToCompletion, and only then is the response reported.
                Task kHzTask = await setUserTrimMain();
                while (kHzTask.Status != TaskStatus.RanToCompletion)
                {
                }
                reportResponse();
            }
            else if (oscillator == "MHz")
            {
                userTrimTypeSend = "2";
                userTrimValueSend = "000000" + trimValueTM.SelectedItem.ToString().Substring(2, 2);
                Task mHzTask = await setUserTrimMain();
                while (mHzTask.Status != TaskStatus.RanToCompletion)
                {
                }
                reportResponse();
            }
        }

        /// <summary>
        /// Reads trim types 0 to 4 one after another. Each read must finish before the next one
        /// starts, since every read writes the same userTrimValue field that the following line
        /// copies into its text box.
        /// </summary>
        private async void readTrimsUT_Click(object sender, EventArgs e)
        {
            Task macAddressTask = await getUserTrim("0");
            while (macAddressTask.Status != TaskStatus.RanToCompletion)
            {
            }
            // Takes the text after "Trim Value" and one separator character. If the marker is
            // missing, IndexOf returns -1 and the start index is 10. A read that got no answer
            // leaves the field empty.
            macAddressValueUT.Text = userTrimValue == "" ? "" : userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 1);
            Task kExtCrystalTask = await getUserTrim("1");
            while (kExtCrystalTask.Status != TaskStatus.RanToCompletion)
            {
            }
            kExtCrystalValueUT.Text = userTrimValue == "" ? "" : userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 1);
            Task mExtCrystalTask = await getUserTrim("2");
            while (mExtCrystalTask.Status != TaskStatus.RanToCompletion)
            {
            }
            mExtCrystalValueUT.Text = userTrimValue == "" ? "" : userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 1);
            Task rssiOffsetTask = await getUserTrim("3");
            while (rssiOffsetTask.Status != TaskStatus.RanToCompletion)
            {
            }
            rssiOffsetValueUT.Text = userTrimValue == "" ? "" : userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 1);
            Task txTuneTask = await getUserTrim("4");
            while (txTuneTask.Status != TaskStatus.RanToCompletion)
            {
            }
            txTuneValueUT.Text = userTrimValue == "" ? "" : userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 1);
        }

        public async Task<Task> getUserTrim(string trimTypeNumber)
        {
            // The delegate is async, so StartNew yields a Task<Task>. The outer task ends at the
            // delegate's first await, and awaiting it hands the caller the inner task, which ends
            // once the response is stored.
            Task<Task> result = Task.Factory.StartNew<Task>(async delegate
            {
                CancellationToken token = usbPort.m_cTokenSrc.Token;
                byte trimType;
                try
                {
                    // The type string is read as hexadecimal, so "4" gives 4. A string that
                    // doesn't parse is logged, and the inner task ends without touching
                    // userTrimValue.
                    trimType = (byte)uint.Parse(trimTypeNumber, NumberStyles.HexNumber);
                }
                catch
                {
                    logger.log("ERROR in Trim type: ");
                    return;
                }
                ProtocolHdlc.getUserTrim getUserTrim = new ProtocolHdlc.getUserTrim();
                getUserTrim.Data.trimType = trimType;
                usbPort.m_zbdev.zPort.NewOperation();
                try
                {
                    await usbPort.m_zbdev.zPort.SendAsync(getUserTrim, token);
                    // Accepts either the request type or the confirm type as the response, waiting
                    // up to 5000 ms. A late confirm of an earlier read, for another trim type, is
                    // skipped.
                    ADataSet response;
                    do
                        response = await usbPort.m_zbdev.zPort.ReceiveAnyAsync(5000, new Type[2] { typeof(ProtocolHdlc.getUserTrim), typeof(ProtocolHdlc.getUserTrimConfirm) }, false, token);
                    while (response is ProtocolHdlc.getUserTrimConfirm confirm && confirm.Data.trimType != trimType);
                    // Keeps the response's text form with every "0x" and every hyphen removed, so
                    // neither appears in the text boxes.
                    userTrimValue = response.ToString().Replace("0x", "");
                    userTrimValue = userTrimValue.Replace("-", "");
                }
                catch (Exception e)
                {
                    // On a timeout or a port error userTrimValue is emptied, so no field shows an
                    // earlier value, and the inner task still runs to completion.
                    userTrimValue = "";
                    logger.log(e);
                }
            });
            return await result;
        }

        /// <summary>
        /// Writes trim types 1 to 4 in order from the four arguments and advances the progress
        /// prompt between steps. Each Thread.Sleep pauses the calling thread for one second. The
        /// values are sent as given, without checkUserTrimValueSendValid.
        /// </summary>
        private async void incrementTesting(string _32K, string _32M, string rssi, string txTune)
        {
            progressBar = prompt.getProgressBar();
            incrementUserTrimPrompt();
            Thread.Sleep(1000);
            userTrimTypeSend = "1";
            userTrimValueSend = _32K;
            Task setTask = await setUserTrimMain();
            while (setTask.Status != TaskStatus.RanToCompletion)
            {
            }
            incrementUserTrimPrompt();
            Thread.Sleep(1000);
            userTrimTypeSend = "2";
            userTrimValueSend = _32M;
            setTask = await setUserTrimMain();
            while (setTask.Status != TaskStatus.RanToCompletion)
            {
            }
            incrementUserTrimPrompt();
            Thread.Sleep(1000);
            userTrimTypeSend = "3";
            userTrimValueSend = rssi;
            setTask = await setUserTrimMain();
            while (setTask.Status != TaskStatus.RanToCompletion)
            {
            }
            // No prompt step comes before this write, so the prompt advances five times in all:
            // three before the first three writes and two after the last.
            Thread.Sleep(1000);
            userTrimTypeSend = "4";
            userTrimValueSend = txTune;
            setTask = await setUserTrimMain();
            while (setTask.Status != TaskStatus.RanToCompletion)
            {
            }
            incrementUserTrimPrompt();
            Thread.Sleep(1000);
            incrementUserTrimPrompt();
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Writes the MAC address text box as trim type 0. The send and the report happen only when
        /// valid is true after checkUserTrimValueSendValid(0) has run.
        /// </summary>
        private async void setUserTrim_Click(object sender, EventArgs e)
        {
            userTrimTypeSend = "0";
            userTrimValueSend = macAddressValueUT.Text;
            checkUserTrimValueSendValid(0);
            if (valid)
            {
                Task setTask = await setUserTrimMain();
                while (setTask.Status != TaskStatus.RanToCompletion)
                {
                }
                reportResponse();
            }
        }

        /// <summary>
        /// Same flow as the type 0 write, for trim type 1 taken from kExtCrystalValueUT with check
        /// index 1.
        /// </summary>
        private async void kExtCrystalSetUT_Click(object sender, EventArgs e)
        {
            userTrimTypeSend = "1";
            userTrimValueSend = kExtCrystalValueUT.Text;
            checkUserTrimValueSendValid(1);
            if (valid)
            {
                Task setTask = await setUserTrimMain();
                while (setTask.Status != TaskStatus.RanToCompletion)
                {
                }
                reportResponse();
            }
        }
    }
}
