/*
 * Converts a byte stream into HDLC frames, and data sets back into framed bytes. ParseReceived
 * runs a state machine over incoming bytes. It removes escapes, collects address, control, data
 * and the trailing CRC into a fixed buffer, and on the closing flag checks the CRC before handing
 * the frame to the protocol mapper and then the receive callback. A one-shot timer, armed at each
 * opening flag, resets the machine if no closing flag arrives, and both paths lock on that timer.
 * ParseToSend escapes the payload and its CRC, adds flags, and passes the frame to the send
 * callback.
 */
using System;

using System.Threading;

namespace BriraVo.Communication.Parse.HDLC
{
    public class HdlcParser : ADataSetParser<byte[]>
    {
        #region Variables
        /// <summary>
        /// Frame delimiter, escape marker and XOR mask: a flag or escape byte inside a frame
        /// travels as the escape byte followed by the byte XOR 0x20, so 0x7E becomes 0x7D 0x5E.
        /// </summary>
        public const byte cHDLC_Flag = 0x7E;
        public const byte cHDLC_Esc = 0x7D;
        public const byte cHDLC_Switch = 0x20;
        public const ushort cHDLC_CrcInit = 0xFFFF;
        /// <summary>
        /// Idle waits for an opening flag, address and control each take exactly one byte, and data
        /// collects everything up to the closing flag, including the two CRC bytes.
        /// </summary>
        private enum RecStates { ParseIdle, ParseAddress, ParseControl, ParseData };

        /// <summary>
        /// One-shot frame timeout, and also the lock object shared by ParseReceived, Stop and
        /// ParseTimeoutEvent, so a timeout callback cannot run in the middle of a parse.
        /// </summary>
        private Timer m_timer;
        private RecStates m_recState = RecStates.ParseIdle;
        private bool m_stopped = false;
        /// <summary>
        /// Kept between calls so that an escape byte at the end of one buffer still applies to the
        /// first byte of the next buffer.
        /// </summary>
        private bool m_escaped = false;
        /// <summary>
        /// Holds the address, control, data and CRC bytes of the frame being received; a frame that
        /// outgrows these 1024 bytes is dropped.
        /// </summary>
        private byte[] m_payload = new byte[1024];
        private ushort m_dataCounter = 0;
        private byte m_address = 0;
        #endregion

        static HdlcParser()
        {
            new Timer((t) => { ((Timer)t).Dispose(); }).Change(200, Timeout.Infinite);
        }


        #region Constructor
        public HdlcParser()
            : base()
        {
            // The timer starts disarmed; ParseReceived arms it when a frame opens.
            m_timer = new Timer(new TimerCallback(ParseTimeoutEvent));
            m_protocol = null;
        }

        public HdlcParser(AHdlcProtocol protocol)
            : base()
        {
            m_timer = new Timer(new TimerCallback(ParseTimeoutEvent));
            m_protocol = protocol;
        }
        #endregion

        #region Methods
        public override void Stop()
        {
            lock (m_timer)
            {
                // Disarms the frame timeout so that no timeout fires after stopping.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_stopped = false;
            }
            base.Stop();
        }

        #region HDLC CRC
        /// <summary>
        /// This function does the CRC calculation.
        /// </summary>
        /// <param name="b">to give it the next character to factor in</param>
        /// <param name="crc">running crc value, initialized before</param>
        public void HdlcCrc(byte b, ref ushort crc)
        {
            // Table-free byte-wise update: swap the two CRC bytes, fold in the new byte, then mix
            // the low byte back in with shifts of 4, 12 and 5 bits; callers start from 0xFFFF and
            // feed the bytes in frame order.
            crc = (ushort)((((crc) >> 8) | ((crc) << 8)));
            crc = (ushort)(crc ^ b);
            crc = (ushort)(crc ^ (ushort)(((crc & 0xff) >> 4)));
            crc = (ushort)(crc ^ (((crc << 8) & 0xffff) << 4));
            crc = (ushort)(crc ^ (((crc & 0xff) << 4) << 1));
        }
        #endregion
        #region Data Parsing
        public override bool ParseReceived(byte[] buf)
        {
            lock (m_timer)
            {
                // Bytes that arrive after a stop are dropped but still reported as success.
                if (m_stopped)
                {
                    Log("Not parsing received bytes because already stopped.", BriraVo.Utility.Logging.Detail.Medium);
                    return true;
                }

                bool returnValue = true;

                foreach(byte b in buf)
                {
                    // The escape byte itself is never stored; it only marks the following byte for
                    // unmasking.
                    if (b == cHDLC_Esc)
                    {
                        m_escaped = true;
                        continue;
                    }

                    byte data = b;

                    if (m_escaped)
                    {
                        data = (byte)(data ^ cHDLC_Switch);
                        m_escaped = false;
                    }

                    switch (m_recState)
                    {
                        case RecStates.ParseIdle:
                            if (data == cHDLC_Flag)
                            {
                                Log("Starting to parse HDLC frame.", BriraVo.Utility.Logging.Detail.High);
                                m_recState = RecStates.ParseAddress;
                                // Arms a one-second timeout for the rest of the frame; if it fires
                                // first, ParseTimeoutEvent resets the machine to idle.
                                m_timer.Change(1000, Timeout.Infinite);
                                // Restarts filling the buffer at index 0; bytes left over from a
                                // longer earlier frame stay in place but are never read as part of
                                // the new one.
                                m_dataCounter = 0;
                            }
                            break;

                        case RecStates.ParseAddress:
                            // The address is kept separately for the mapper and also stays at
                            // index 0 of the buffer, so the CRC covers it.
                            m_address = data;
                            m_payload[m_dataCounter++] = data;
                            m_recState = RecStates.ParseControl;
                            break;

                        case RecStates.ParseControl:
                            m_payload[m_dataCounter++] = data;
                            m_recState = RecStates.ParseData;
                            break;

                        case RecStates.ParseData:
                            // Tests the raw byte rather than the unescaped one, so an escaped 0x7E
                            // inside the data is stored while only a literal flag ends the frame;
                            // a full buffer still accepts that closing flag.
                            if (m_dataCounter >= m_payload.Length && b != cHDLC_Flag)
                            { //End frame also contains crc; but crashes if m_payload.Length is exceeded, so fix that with this error
                                Log("Overflow error while parsing frame; over " + m_payload.Length + " bytes.", Utility.Logging.Detail.Low, Utility.Logging.Severity.Error);
                                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                                m_recState = RecStates.ParseIdle;
                                break;
                            }

                            if (b == cHDLC_Flag)
                            {
                                //Calculate crc, and compare to packet.
                                ushort crc = cHDLC_CrcInit;

                                // The CRC covers everything except the last two bytes, that is
                                // address, control and data; the address and control states
                                // guarantee at least two stored bytes, so the subtraction cannot
                                // go below zero.
                                for (uint i = 0; i < m_dataCounter - 2; i++)
                                {
                                    HdlcCrc(m_payload[i], ref crc);
                                }

                                // The CRC arrives low byte first: trailing bytes 0x34 0x12 give
                                // 0x1234, which matches the order ParseToSend writes them in.
                                ushort payloadCrc = (ushort)((m_payload[m_dataCounter - 1] << 8) + m_payload[m_dataCounter - 2]);

                                if (crc == payloadCrc)
                                {
                                    try
                                    {
                                        //Finished frame; invoke callback function.
                                        dCallOnReceive<ADataSet> callback = m_onReceiveCallback;
                                        // The payload handed to the mapper still begins with the
                                        // address and control bytes; only the two CRC bytes are
                                        // cut off.
                                        ADataSet item = ((AHdlcProtocol)this.m_protocol).AllocateAndMapToDataSet(m_address, ResizeArray(m_payload, m_dataCounter - 2) as byte[]);
                                        Log(String.Format("Converted received bytes to {0}; passing from parser to application.", item.ToString()), Utility.Logging.Detail.High);
                                        if (callback != null) 
                                                callback(item);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log("HDLC Parser detected exception during receive callback: " + ex.Message,
                                            Utility.Logging.Severity.Error, Utility.Logging.Detail.Medium);
                                        // A failing mapper or callback marks the whole call as
                                        // failed, but the remaining bytes of the buffer are still
                                        // parsed.
                                        returnValue = false;
                                    }
                                    
                                }
                                else
                                {
                                    Log(String.Format("Detected parsed frame CRC error, expected 0x{0} but received 0x{1}.",
                                        payloadCrc.ToString("X"), crc.ToString("X")),
                                        Utility.Logging.Detail.Low, Utility.Logging.Severity.Error);
                                }
                                // Whether or not the CRC matched, the timeout is disarmed and the
                                // machine returns to waiting for an opening flag.
                                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                                Log("Done parsing frame; waiting for next frame.", Utility.Logging.Detail.High);
                                m_recState = RecStates.ParseIdle;
                            }
                            else
                            {
                                // Stores the unescaped value of the byte.
                                m_payload[m_dataCounter++] = data;
                            }
                            break;
                    } //END SWITCH
                }
                return returnValue;
            }
        }

        private void ParseTimeoutEvent(object source)
        {
            lock (m_timer)
            {
                if (!m_stopped)
                {
                    Log("Timed out while waiting for end of frame.", Utility.Logging.Detail.Low, Utility.Logging.Severity.Warning);
                    // Dumps the whole 1024-byte buffer, not only the bytes of the aborted frame.
                    Log("Frame before timeout: " + BitConverter.ToString(m_payload), Utility.Logging.Detail.High, Utility.Logging.Severity.Error);
                    m_recState = RecStates.ParseIdle;
                    // Clears any pending escape so it cannot alter the first byte of the next
                    // frame.
                    m_escaped = false;
                }
            }
        }

        /// <summary>
        /// Copies an array of any element type into a new array of the given length, truncating or
        /// padding with default values; for example, 12 bytes resized to 7 keeps the first 7.
        /// </summary>
        public System.Array ResizeArray(System.Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
                Array.Copy(oldArray, newArray, preserveLength);
            return newArray;
        }

        /// <summary>
        /// Prepares a frame for sending by order of the HdlcProtocol; sends parsed frame through appropriate callback function.
        /// </summary>
        /// <param name="item">Message to be parsed to string representation</param>
        /// <returns>Return value of the callback function; true if the callback function was not found.</returns>
        public override bool ParseToSend(ADataSet item)
        {
            // A send after stop is dropped but still reported as success.
            if (this.m_stopped)
            {
                Log("Trying to send a frame while the parser is already stopped.", Utility.Logging.Detail.Low, Utility.Logging.Severity.Warning);
                return true;
            }
            if (item != null)
            {
                ushort crc = cHDLC_CrcInit;
                byte[] payload = item.StructToBytes();
                // Room for every payload and CRC byte escaped, and both flags.
                byte[] frame = new byte[2 * payload.Length + 6];
                // With a 3-byte payload and no bytes needing escapes, the buffer is 12 bytes and
                // the finished frame is 7: flag, 3 data bytes, 2 CRC bytes, flag.
                frame[0] = cHDLC_Flag;
                uint curLength = 1;
                foreach (byte b in payload)
                {
                    // The CRC is computed over the unescaped payload bytes, which is what the
                    // receiver sees after removing escapes.
                    HdlcCrc(b, ref crc);
                    if (b == cHDLC_Flag || b == cHDLC_Esc)
                    {
                        frame[curLength++] = cHDLC_Esc;
                        frame[curLength++] = (byte)(b ^ cHDLC_Switch);
                    }
                    else
                        frame[curLength++] = b;
                }

                // Each CRC byte, low byte first, is escaped the same way as payload bytes so it
                // can never be read as a flag.
                if ((byte)(crc) == cHDLC_Flag || (byte)(crc) == cHDLC_Esc)
                {
                    frame[curLength++] = cHDLC_Esc;
                    frame[curLength++] = (byte)((byte)(crc) ^ cHDLC_Switch);
                }
                else
                    frame[curLength++] = (byte)(crc);

                if ((byte)(crc >> 8) == cHDLC_Flag || (byte)(crc >> 8) == cHDLC_Esc)
                {
                    frame[curLength++] = cHDLC_Esc;
                    frame[curLength++] = (byte)((byte)(crc >> 8) ^ cHDLC_Switch);
                }
                else
                    frame[curLength++] = (byte)(crc >> 8);


                frame[curLength] = cHDLC_Flag;
                // Trims the worst-case buffer to the bytes actually written, including the closing
                // flag.
                frame = ResizeArray(frame, (int)curLength + 1) as byte[];
                Log(String.Format("Parsed frame for sending: {0}", item.ToString()), BriraVo.Utility.Logging.Detail.High);
                //Send frame through callback.
                dCallOnSend<byte[]> callback = m_onSendCallback;
                if (callback != null)
                    return callback(frame);
                else
                    return true;
                
            }
            // A null item sends nothing and returns false.
            return false;
        }

        public override bool ParseOperation(Operation operation)
        {
            // Only boolean operands are forwarded to the operation callback; with no callback the
            // result is false, and any other operand type throws.
            if (operation.Operand is bool)
            {
                Log(String.Format("Parsed operation {0}.", operation.ToString()), Utility.Logging.Detail.High);
                dCallOnOperation callback = m_onOperationCallback;
                if (callback != null)
                    return callback(operation);
                else
                    return false;
            }
            else
                throw new NotImplementedException("The operand of the parse operation is not a boolean: " + operation.Operand.GetType());
        }
        #endregion
        public override string ToString()
        {
            return String.Format("HDLC ({0})", m_protocol.ToString());
        }
        #endregion
    }
}
