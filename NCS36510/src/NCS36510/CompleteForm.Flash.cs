/*
 * Implements the flash tab's button handlers and two helpers. Both action buttons first copy the
 * text boxes into string fields through readFlashFields; Flash then sizes the progress bar from
 * the .bin file's length and starts flashFileAsync, and Write FIB starts setFibCommandAsync.
 * Neither handler awaits its task, so each returns at once. FlashWritePacket takes the next chunk
 * of an already open stream, sends it as one write request and waits for one of three reply types.
 * setValueIncrement moves the bar from any thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriraVo.Communication;
using static BriraVo.ZIGBEE.ProtocolHdlc;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        /// <summary>
        /// Page size in bytes; flashButton_Click uses it to size the progress bar.
        /// </summary>
        private uint m_FlashPageSize = 2048;
        private string binFileValue = "";
        private string baseAddress = "";
        private string length = "";
        private string crcRead = "";
        private string version = "";
        private string checkSum = "";

        /// <summary>
        /// Advances the flash tab's progress bar by step, on the UI thread.
        /// </summary>
        public Task setValueIncrement(int step)
        {
            // Math.Min keeps Value at or below Maximum, because a WinForms ProgressBar throws
            // ArgumentOutOfRangeException for a Value above Maximum.
            Action advance = () => flashProgressBar.Value = Math.Min(flashProgressBar.Maximum, flashProgressBar.Value + step);
            // BeginInvoke queues the step on the UI thread without waiting, so the bar can move
            // after the returned task has already completed.
            if (flashProgressBar.InvokeRequired)
                flashProgressBar.BeginInvoke(advance);
            else
                advance();
            // Nothing is awaited here, so a finished task is returned either way.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the next size bytes of the file as one flash write packet and returns the board's
        /// reply: FlashWriteConfirm, FlashWriteConfirmSuccess or FlashErrorMessage.
        /// </summary>
        public async Task<ADataSet> FlashWritePacket(FileStream theFileStream, int size, CancellationToken token)
        {
            FlashWriteRequest request = new FlashWriteRequest();
            request.Data.Packet = new byte[size];
            // Packet_len takes the count Read actually returned, which is below size near the end
            // of the file; the Packet array keeps all size bytes either way.
            request.Data.Packet_len = (byte)theFileStream.Read(request.Data.Packet, 0, size);
            await usbPort.m_zbdev.zPort.SendAsync(request, token);
            // Each of the three reply types is accepted, so callers must check which one arrived.
            return await usbPort.m_zbdev.zPort.ReceiveAnyAsync(10000, new[] { typeof(FlashWriteConfirm), typeof(FlashWriteConfirmSuccess), typeof(FlashErrorMessage) }, false, token);
        }

        private void browseBinButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Bin files (*.bin)|*.bin" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    binFileBox.Text = dialog.FileName;
            }
        }

        private void readFlashFields()
        {
            binFileValue = binFileBox.Text;
            baseAddress = baseAddressBox.Text;
            length = lengthBox.Text;
            crcRead = crcReadBox.Text;
            version = versionBox.Text;
            checkSum = checkSumBox.Text;
        }

        private void flashButton_Click(object sender, EventArgs e)
        {
            readFlashFields();
            // flashFile steps the bar by 3 for each whole page and each 64-byte packet of the tail.
            long size = File.Exists(binFileValue) ? new FileInfo(binFileValue).Length : 0;
            flashProgressBar.Value = 0;
            // Worked example: a 5000-byte file gives 5000 / 2048 = 2 whole pages and 5000 % 2048 =
            // 904 tail bytes, 904 / 64 = 14 packets, so Maximum = 3 * 16 = 48; Math.Max keeps it
            // at 1 when the file is missing or empty.
            flashProgressBar.Maximum = (int)Math.Max(1, 3 * (size / m_FlashPageSize + size % m_FlashPageSize / 64));
            // Not awaited: the click handler returns while flashing goes on.
            flashFileAsync();
        }

        private void writeFibButton_Click(object sender, EventArgs e)
        {
            readFlashFields();
            setFibCommandAsync();
        }
    }
}
