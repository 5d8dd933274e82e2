/*
 * Programs and configures a connected device through the shared usbPort, which holds a serial link
 * and a cancellation token source. Hex strings from form fields are parsed into numbers, packed
 * into request objects and sent, and each send waits for a typed confirmation. flashFile writes a
 * binary file in pages: for each full page it sends a header holding the address and length, waits
 * for its confirm, then sends 64-byte packets through FlashWritePacket. A final header and packets
 * cover the remainder. setFibCommand sends one FIB write request, and enableTestModeAsync loads
 * the user trim, enables an oscillator test mode and locks the other tabs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using BriraVo.Communication;
using static BriraVo.ZIGBEE.ProtocolHdlc;
using System.Globalization;

namespace NCS36510
{
    public partial class CompleteForm : Form
    {
        /// <summary>
        /// setFibCommandAsync gets refernced by a new task and is an invokation of 
        /// setFib command tha runs in its own thread set any new data instances if nessesary
        /// </summary>
        public async Task<Task> setFibCommandAsync()
        {
            // StartNew over an async lambda yields a Task<Task>; awaiting it only returns the
            // inner task, so a caller must await the result again to wait for the FIB write
            // itself.
            return await Task.Factory.StartNew(() => setFibCommand());
        }

        /// <summary>
        /// setFibCommand sets the changing fib data so that the controler
        /// will write the information as prgramed. The next time the device
        /// reboots it is the catches up with the changes and operates accordingly.
        /// </summary>
        private async Task setFibCommand()
        {
            // Cancelling this token ends the send or receive with OperationCanceledException,
            // which is swallowed below.
            var token = usbPort.m_cTokenSrc.Token;
            // These defaults are never sent: if any parse below throws, the method returns before
            // the request is built.
            uint baseAddress_value = 0xFFFFFFFF;
            uint length_value = 0xFFFFFFFF;
            uint crcRead_value = 0xFFFFFFFF;
            uint version_value = 0xFFFFFFFF;
            uint checkSum_value = 0xFFFFFFFF;

            try
            {
                // HexNumber accepts bare hex digits only, so "3000" gives 0x3000 (12288), while a
                // "0x" prefix, an empty string or a value above FFFFFFFF throws.
                baseAddress_value = uint.Parse(baseAddress, NumberStyles.HexNumber);
                length_value = uint.Parse(length, NumberStyles.HexNumber);
                crcRead_value = uint.Parse(crcRead, NumberStyles.HexNumber);
                version_value = uint.Parse(version, NumberStyles.HexNumber);
                checkSum_value = uint.Parse(checkSum, NumberStyles.HexNumber);
            }
            catch (Exception e)
            {
                // On a parse failure the error is only logged and nothing is sent to the device.
                logger.log(e.ToString());
                return;
            }
            FlashFibWriteRequest fibWriteRequest = new FlashFibWriteRequest();
            fibWriteRequest.Data.address_base = baseAddress_value;
            fibWriteRequest.Data.checksum = checkSum_value;
            fibWriteRequest.Data.crc = crcRead_value;
            fibWriteRequest.Data.revision = version_value;
            fibWriteRequest.Data.size = length_value;
            // NewOperation is called on the port before each exchange, as every request in this
            // file does.
            usbPort.m_zbdev.zPort.NewOperation();
            try
            {
                await usbPort.m_zbdev.zPort.SendAsync(fibWriteRequest, token);
                // Only the confirm type is awaited, within 1000 ms. A timeout is logged;
                // cancellation is swallowed silently.
                await usbPort.m_zbdev.zPort.ReceiveAsync(1000, typeof(FlashFibWriteConfirm), false, token);
            }
            catch (TimeoutException e)
            {
                logger.log("Timeout on setFibCommand");
            }
            catch (OperationCanceledException e)
            {

            }
            catch (AggregateException e)
            {

            }
            catch (Exception e)
            {
                // Any other failure is logged and not rethrown, so a caller awaiting the task
                // never sees it.
                logger.log(e);
            }
        }

        /// <summary>
        /// begin the process of writing flash to the NCS36510 this involes setting the Operation
        /// parsing the file if it exitst, and setting the Flash Base Address Variable.
        /// if sucsessfull it will intiate the writeing process and
        /// do the operations as prgramed
        /// </summary>
        /// <returns></returns>
        public async Task flashFile()
        {

            var token = usbPort.m_cTokenSrc.Token;
            // Packet size in bytes; with a page size of 2048, each page is sent as 2048 / 64 = 32
            // packets.
            int bufferSize = 64;
            int read = 0;
            int max = 0;
            int ceiling = 0;
            // This default is replaced by the parsed baseAddress; if that parse fails the method
            // returns before any flashing.
            uint address = 0x00003000;
            string path = "";
            try
            {
                // A bad path shows an error, drops RTS and closes the program; nothing has been
                // sent yet.
                path = Path.GetFullPath(binFileValue);
            }
            catch (Exception e)
            {
                MessageBox.Show("The bin file provided can not be accesed, your program will now close.", "FileAcessError", MessageBoxButtons.OK, MessageBoxIcon.Error);

                logger.log(e);
                usbPort.m_zbdev.zPort.Rts = 0;
                this.closeProgram();
                return;
            }

            usbPort.m_zbdev.zPort.NewOperation();
            FileStream theFileStream;
            try
            {
                theFileStream = File.OpenRead(path);
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to read from the bin file provided, your program will now close.", "FileReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                usbPort.m_zbdev.zPort.Rts = 0;
                logger.log(e.ToString());
                this.closeProgram();
                return;
            }

            try
            {
                // The flash start address comes from the same hex field that the FIB request uses
                // as address_base.
                address = UInt32.Parse(this.baseAddress, NumberStyles.HexNumber);
            }
            catch (Exception e)
            {
                MessageBox.Show("Flash Address was not read properly, your program will now close.", "FlashAddressReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                usbPort.m_zbdev.zPort.Rts = 0;
                logger.log(e.ToString());
                theFileStream.Close();
                return;
            }

            try
            {
                try
                {
                    // Integer division counts only full pages; for a 5000-byte file and 2048-byte
                    // pages this gives 2, and the remaining 904 bytes are handled after the loop.
                    ceiling = (int)(theFileStream.Length / m_FlashPageSize);
                    while (ceiling-- > 0)
                    {

                        // The progress is advanced by 3 once per full page.
                        await this.setValueIncrement(3);
                        FlashHeaderSetRequest headerPacket = new FlashHeaderSetRequest();
                        headerPacket.Data.address_base = address;
                        headerPacket.Data.image_len = m_FlashPageSize;

                        usbPort.m_zbdev.zPort.NewOperation();

                        try
                        {
                            // A failed header send closes the stream, drops RTS and closes the
                            // program.
                            await usbPort.m_zbdev.zPort.SendAsync(headerPacket, token);
                        }
                        catch (Exception e)
                        {
                            theFileStream.Close();
                            MessageBox.Show("An Error occured during flashing your board, the program will now close.", "FlashAddressReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            usbPort.m_zbdev.zPort.Rts = 0;
                            logger.log(e.ToString());
                            this.closeProgram();
                            return;
                        }
                        try
                        {
                            // The header must be confirmed within 10000 ms before any data packet
                            // of the page is sent.
                            await usbPort.m_zbdev.zPort.ReceiveAsync(10000, typeof(FlashHeaderSetConfirm), false, token);
                            max = (int)(m_FlashPageSize / bufferSize);
                            while (max-- > 0)
                            {

                                // The reply type of each packet decides the outcome; a
                                // FlashErrorMessage throws, and the catch below closes the stream,
                                // drops RTS and closes the program.
                                ADataSet confirmWrite = await this.FlashWritePacket(theFileStream, bufferSize, token);
                                if (confirmWrite.GetType() == typeof(FlashErrorMessage))
                                {
                                    usbPort.m_zbdev.zPort.Rts = 0;
                                    throw new Exception();
                                }

                                // read counts bytes sent so far and later sizes the last short
                                // packet.
                                read = read + bufferSize;

                            }

                            // The next page starts right after this one, so 0x3000 with 2048-byte
                            // pages becomes 0x3800.
                            address = address + m_FlashPageSize;
                        }
                        catch (Exception e)
                        {
                            theFileStream.Close();
                            MessageBox.Show("An Error occured during flashing your board, the program will now close.", "FlashAddressReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            usbPort.m_zbdev.zPort.Rts = 0;
                            logger.log(e.ToString());
                            this.closeProgram();
                            return;
                        }
                    }

                    FlashHeaderSetRequest headerPacket2 = new FlashHeaderSetRequest();
                    headerPacket2.Data.address_base = address;
                    // The remainder header carries Length % page size; in the 5000-byte example
                    // that is 904.
                    headerPacket2.Data.image_len = (uint)(theFileStream.Length % m_FlashPageSize);

                    usbPort.m_zbdev.zPort.NewOperation();
                    // This send has no catch of its own; a failure reaches the outer catch, which
                    // handles it the same way.
                    await usbPort.m_zbdev.zPort.SendAsync(headerPacket2, token);

                    try
                    {
                        await usbPort.m_zbdev.zPort.ReceiveAsync(10000, typeof(FlashHeaderSetConfirm), false, token);
                        // Whole packets of the remainder: 904 / 64 = 14 packets, or 896 bytes.
                        max = (int)((theFileStream.Length % m_FlashPageSize) / bufferSize);
                        while (max-- > 0)
                        {

                            await this.setValueIncrement(3);
                            ADataSet confirmWrite = await this.FlashWritePacket(theFileStream, bufferSize, token);
                            // As in the full page loop, an error reply drops RTS and ends the
                            // flashing.
                            if (confirmWrite.GetType() == typeof(FlashErrorMessage))
                            {
                                usbPort.m_zbdev.zPort.Rts = 0;
                                throw new Exception();
                            }

                            read = read + bufferSize;

                        }
                        // Bytes left after all 64-byte packets; in the example read is 2*2048 +
                        // 896 = 4992, so one last 8-byte packet is sent.
                        if (theFileStream.Length - read > 0)
                        {
                            ADataSet confirmWrite = await this.FlashWritePacket(theFileStream, (int)(theFileStream.Length - read), token);
                            if (confirmWrite.GetType() == typeof(FlashErrorMessage))
                            {
                                usbPort.m_zbdev.zPort.Rts = 0;
                                throw new Exception();
                            }
                            // A success reply on the last packet drops RTS at once.
                            if (confirmWrite.GetType() == typeof(FlashWriteConfirmSuccess))
                                usbPort.m_zbdev.zPort.Rts = 0;
                        }
                    }
                    catch (Exception e)
                    {
                        theFileStream.Close();
                        MessageBox.Show("An Error occured during flashing your board, the porgram will now close.", "FlashAddressReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        usbPort.m_zbdev.zPort.Rts = 0;
                        logger.log(e.ToString());
                        this.closeProgram();
                        return;
                    }
                }
                catch (Exception e)
                {
                    theFileStream.Close();
                    MessageBox.Show("An Error occured during flashing your board, the porgram will now close.", "FlashAddressReadError", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    usbPort.m_zbdev.zPort.Rts = 0;
                    logger.log(e.ToString());
                    this.closeProgram();
                    return;
                }
            }
            finally
            {
                // The finally block runs on every path, including the returns inside the catches,
                // so RTS ends at 0 and the stream is closed even when a catch has already closed
                // it.
                usbPort.m_zbdev.zPort.Rts = 0;
                theFileStream.Close();
            }
        }

        /// <summary>
        /// FlashFileAsync is the task wrapper for the method FlashFile
        /// </summary>
        public async Task<Task> flashFileAsync()
        {
            // As with setFibCommandAsync, the returned inner task must be awaited again to wait
            // for the flashing.
            return await Task.Factory.StartNew(() => flashFile());
        }

        /// <summary>
        /// This method enables the 32 KHz or 32 MHz oscillator and forces the clock to be set on 
        /// that oscillator depending on the radio button toggling in the UI
        /// </summary>
        private async void enableTestModeAsync(object sender, EventArgs e)
        {
            string value;
            if (oscillator == "KHz")
            {
                // Trim "1" is requested for the 32 KHz case; the awaited result is itself a task,
                // and the loop below spins until it has run to completion before userTrimValue is
                // read.
                Task trimTask = await getUserTrim("1");
                while (trimTask.Status != TaskStatus.RanToCompletion) ;
                if (userTrimValue != "")
                {
                    // The hex digits start 7 characters after the end of "Trim Value"; a trailing
                    // "1A" selects index 26 in trimValueTM.
                    value = userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 7);
                    this.trimValueTM.SelectedIndex = (int.Parse(value, NumberStyles.HexNumber));
                }
                // Test mode is enabled only after the trim selection has been updated.
                usbPort.fenable32KHzTestMode();

            }
            else if (oscillator == "MHz")
            {
                // Same sequence as the KHz branch, with trim "2" and the 32 MHz test mode.
                Task trimTask = await getUserTrim("2");
                while (trimTask.Status != TaskStatus.RanToCompletion) ;
                if (userTrimValue != "")
                {
                    value = userTrimValue.Substring(userTrimValue.IndexOf("Trim Value") + "Trim Value".Length + 7);
                    this.trimValueTM.SelectedIndex = (int.Parse(value, NumberStyles.HexNumber));
                }
                usbPort.fenable32MHzTestMode();
            }
            // The trim controls are enabled and every other tab is locked no matter which
            // oscillator was chosen, including when oscillator matches neither value.
            this.trimValueTM.Enabled = true;
            this.setValueTM.Enabled = true;
            this.disableTrimTM.Enabled = true;
            this.Main.Enabled = false;
            this.Transmit.Enabled = false;
            this.receive.Enabled = false;
            this.adc.Enabled = false;
            this.flashProgram.Enabled = false;
            this.userTrimTab.Enabled = false;
        }
    }
}
