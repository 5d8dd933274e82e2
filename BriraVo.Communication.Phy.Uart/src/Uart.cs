/*
 * Drives a serial port as a byte-array physical layer: Init maps configuration keys onto the
 * SerialPort settings and must run before Open, because Open takes the port name from it. Open
 * opens the port, clears both buffers and starts a dedicated receive thread. That thread reads
 * whatever bytes are available and passes them to a thread-pool worker, which invokes the receive
 * callback. While a callback is running, new bytes are appended to a shared buffer under m_lock.
 * Close closes the port, which ends the receive loop, and then joins the thread. Perform drives
 * the RTS and DTR lines, and Send writes synchronously.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Collections.Generic;
using BriraVo.Utility.Logging;

namespace BriraVo.Communication.Phy.Uart
{
    public class Uart : APhyDriver<byte[]>, IDisposable
    {
        /// <summary>
        /// This SerialPort instance is shared by every member, and the Port property exposes the
        /// same object.
        /// </summary>
        public SerialPort m_port = new SerialPort();
        /// <summary>
        /// Holds received bytes that no callback has taken yet; it is null when nothing is pending
        /// and is read or written only while m_lock is held.
        /// </summary>
        private byte[] m_receiveBuf = null;
        private object m_lock = new object();
        /// <summary>
        /// This is true while a thread-pool worker is delivering bytes, and it is guarded by
        /// m_lock; it ensures that at most one worker delivers, in arrival order.
        /// </summary>
        bool m_bCallbackIsRunning = false;

        private Thread m_receiveThread = null;

        /// <summary>
        /// Closes without logging, joining the receive thread, before the port objects are
        /// released.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            CloseImpl(false);
            Dispose(true);
        }

        /// <summary>
        /// Each cleanup step has its own try so that a failure in one step does not skip the
        /// others.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            //Cleanup
            try
            {
                if (disposing && (null != m_port.Container && null != m_port.Container.Components))
                {
                    m_port.Container.Dispose();
                }
            }
            catch { }

            try
            {
                if (null != m_port.BaseStream)
                {
                    // Undoes the GC.SuppressFinalize applied to the stream in Open. Reading
                    // BaseStream on a closed port throws, and the empty catch swallows that.
                    GC.ReRegisterForFinalize(m_port.BaseStream);
                }
            }
            catch { }

            try
            {
                if (null != m_port.Container)
                {
                    m_port.Container.Dispose();
                }
            }
            catch { }
        }

        ~Uart()
        {
            Dispose(false);
        }

        private string m_portName;

        internal SerialPort Port
        {
            get { return m_port; }
        }

        public override bool IsOpen
        {
            get
            {
                return m_port.IsOpen;
            }
        }

        private bool Rts
        {
            get
            {
                return m_port.RtsEnable;
            }
            set
            {
                m_port.RtsEnable = value;
            }
        }

        private bool Dtr
        {
            get
            {
                return m_port.DtrEnable;
            }
            set
            {
                m_port.DtrEnable = value;
            }
        }

        /// <summary>
        /// Keys are matched case-insensitively. A non-numeric value for baud, databits or the
        /// timeouts makes Convert.ToInt32 throw, and an unknown stopbits, parity or flow value
        /// throws ArgumentException; either exception leaves Init before base.Init runs. Unknown
        /// keys are only logged.
        /// </summary>
        public override bool Init(Dictionary<string, string> configDict)
        {
            //read config dictionary, log parameters and set port params
            foreach (KeyValuePair<string, string> kvp in configDict)
            {
                Log(String.Format("Configuration parameter {0}: {1}", kvp.Key, kvp.Value), Detail.Module);
                switch (kvp.Key.ToLower())
                {
                    case "name":
                        m_portName = kvp.Value;
                        break;
                    case "baud":
                        m_port.BaudRate = Convert.ToInt32(kvp.Value);
                        break;
                    case "databits":
                        m_port.DataBits = Convert.ToInt32(kvp.Value);
                        break;
                    case "stopbits":
                        m_port.StopBits = StopBitsFromString(kvp.Value);
                        break;
                    case "parity":
                        m_port.Parity = ParityFromString(kvp.Value);
                        break;
                    case "flow":
                        try
                        {
                            m_port.Handshake = HandshakeFromString(kvp.Value);
                        }
                        catch (NotImplementedException)
                        {
                            // Values meaning DTR handshaking reach this fallback: no handshake,
                            // with DTR asserted and RTS off.
                            m_port.Handshake = Handshake.None;
                            m_port.DtrEnable = true;
                            m_port.RtsEnable = false;
                        }

                        break;
                    case "readtimeout":
                        m_port.ReadTimeout = Convert.ToInt32(kvp.Value);
                        break;
                    case "writetimeout":
                        m_port.WriteTimeout = Convert.ToInt32(kvp.Value);
                        break;
                    default:
                        Log("Unrecognized configuration parameter: " + kvp.Key, Detail.Module, Severity.Warning);
                        break;
                }
            }
            return base.Init(configDict);
        }

        public override bool Open()
        {
            Log("Opening serial port");

            // RTS is cleared before any open or reopen.
            Rts = false;

            try
            {
                if (IsOpen)
                {
                    // The comparison ignores case. If the port is already open under the
                    // configured name, the method returns true without starting a second receive
                    // thread; if the name differs, the old port is closed and its thread joined
                    // first.
                    if (String.Compare(m_port.PortName, m_portName, true) != 0)
                    {
                        CloseImpl(true);
                    }
                    else
                    {
                        return true;
                    }
                }

                m_port.PortName = m_portName;

                // Off Windows, this 5 ms read timeout replaces any configured readtimeout, so
                // ReadByte returns often enough for the receive loop to recheck IsOpen.
                if (EnvInfo.Platform != EnvInfo.PlatformOS.Windows)
                    m_port.ReadTimeout = 5;

                m_port.Open();
                // Paired with GC.ReRegisterForFinalize in Dispose(bool).
                GC.SuppressFinalize(m_port.BaseStream);

                //discard anything in the buffers
                m_port.DiscardInBuffer();
                m_port.DiscardOutBuffer();
            }
            catch (Exception e)
            {
                Log("Error opening port: " + e.Message, Detail.Channel, Severity.Error);
                return false;
            }

            //open successful: launch receive thread, return
            m_receiveThread = new Thread(new ThreadStart(() => ReceiveThreadFunc()));
            // The receive loop runs until m_port.IsOpen turns false.
            m_receiveThread.Start();
            return true;
        }

        public override bool Close()
        {
            Log("Closing serial port");

            return CloseImpl(true);
        }

        /// <summary>
        /// Logging is suppressed when this is called from Dispose. The finally block joins the
        /// receive thread even if Close throws, and closing the port is what lets the thread's loop
        /// end.
        /// </summary>
        private bool CloseImpl(bool bLogAllowed)
        {
            try
            {
                m_port.Close();
            }
            catch (Exception e)
            {
                if (bLogAllowed)
                    Log("Error closing port: " + e.Message, Detail.Channel, Severity.Error);
                return false;
            }
            finally
            {
                //wait for receive thread to close
                if (m_receiveThread != null)
                {
                    m_receiveThread.Join();
                    m_receiveThread = null;
                }
            }
            return true;
        }

        public override bool Send(byte[] buf)
        {
            Log("Sending bytes: " + BitConverter.ToString(buf), Detail.Module);
            // Runs synchronously on the caller's thread, subject to WriteTimeout. Write exceptions
            // propagate; otherwise the method always returns true.
            m_port.Write(buf, 0, buf.Length);
            return true;
        }

        public override bool Perform(Operation operation)
        {
            if (operation.Operand is Boolean)
            {
                Log(operation.Name + ": " + operation.Operand.ToString(), Detail.Module);

                if (operation.Name == "CtrlRts")
                {
                    // The operand is inverted: a true operand deasserts RTS, and a false one
                    // asserts it.
                    Rts = !(Boolean)operation.Operand;
                    return true;
                }

                if (operation.Name == "CtrlDtr")
                {
                    // DTR uses the same inversion as RTS.
                    Dtr = !(Boolean)operation.Operand;
                    return true;
                }

                Log("Non-supported operation: " + operation.Name, Detail.Stack, Severity.Warning);
                return false;
            }

            Log("Non-boolean operations are not supported.", Detail.Stack, Severity.Warning);
            return false;
        }

        private void ReceiveThreadFunc()
        {
            //This loop reads bytes from the serial port into a buffer.
            while (m_port.IsOpen)
            {
                // A read timeout or a port closed mid-read throws into the catch below. That catch
                // sleeps 5 ms only if the port is still open, then the loop condition is checked
                // again.
                try
                {
                    // Read first byte with timeout to guarantee serial port is open
                    int firstByte = m_port.ReadByte();

                    // Check buffer size, considering timeout from ReadByte
                    int bytesToRead = (firstByte < 0 ? 0 : 1) + m_port.BytesToRead;

                    if (bytesToRead > 0)
                    {
                        //Get the bytes
                        byte[] receivedBytes = new byte[bytesToRead];

                        if (firstByte >= 0)
                        {
                            // Insert first byte
                            receivedBytes[0] = (byte)firstByte;
                            --bytesToRead;
                        }

                        if (bytesToRead > 0)
                        {
                            m_port.Read(receivedBytes, firstByte < 0 ? 0 : 1,
                                bytesToRead);
                        }

                        //try to get the lock
                        //enqueue the full receive array, read and callback can occur asynchronously
                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(m_lock, ref lockTaken);
                            if (m_bCallbackIsRunning)
                            {
                                //if there's a callback, bytes should be queued up
                                if (m_receiveBuf != null)
                                {
                                    int bufLen = m_receiveBuf.Length;
                                    // If appending would reach 16 MiB, for example 16,000,000
                                    // queued plus 800,000 new bytes, the new chunk is dropped and
                                    // the queue is left unchanged.
                                    if (bufLen + receivedBytes.Length < 16 * 1024 * 1024) //keep the queue less than 16MB
                                    {
                                        Array.Resize<byte>(ref m_receiveBuf, bufLen + receivedBytes.Length);
                                        receivedBytes.CopyTo(m_receiveBuf, bufLen);
                                    }
                                }
                                else
                                {
                                    //nothing in the queue, store receive bytes into receive queue
                                    m_receiveBuf = receivedBytes;
                                }
                            }
                            else
                            {
                                //otherwise, if there's a callback give it the whole buffer
                                if (m_onReceiveCallback != null)
                                {
                                    //store receive bytes into receive queue
                                    m_receiveBuf = receivedBytes;
                                    // The flag is set under the same lock before the worker is
                                    // queued, so any bytes arriving before the worker finishes are
                                    // appended to m_receiveBuf instead of starting a second
                                    // worker.
                                    m_bCallbackIsRunning = true;
                                    ThreadPool.QueueUserWorkItem(_ => CallbackInvokeRoutine());
                                    //and queue a callback invoke function, which will clear and release the lock
                                }
                                else
                                {
                                    // With no receive callback, the bytes are logged and
                                    // discarded.
                                    Log("Received bytes: " + BitConverter.ToString(receivedBytes), Detail.Module);
                                }
                            }
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(m_lock);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //exception means the serial port was closed, or target closed the port
                    if (m_port.IsOpen)
                        Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// Each pass takes the whole pending buffer under the lock and invokes the callback outside
        /// it, so the receive thread can keep appending meanwhile. The flag is cleared under the
        /// same lock that finds the buffer empty. Because of this, the receive thread either
        /// appends in time for the next pass or sees the flag false and starts a new worker, so no
        /// bytes are left stranded.
        /// </summary>
        void CallbackInvokeRoutine()
        {
            while (true)
            {
                //pull all things from the receive queue
                //clear the receive queue, release the lock
                byte[] bytesToFire = null;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(m_lock, ref lockTaken);

                    bytesToFire = m_receiveBuf;
                    if (bytesToFire == null)
                    {
                        m_bCallbackIsRunning = false;
                        return;
                    }

                    m_receiveBuf = null;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(m_lock);
                    }
                }

                //Callback with the whole buffer
                //goes out of scope, becomes garbage
                //GC will deal with it eventually
                Log("Received bytes: " + BitConverter.ToString(bytesToFire), Detail.Module);
                // The callback is read into a local once per pass. If it is null, the drained
                // bytes are logged and dropped.
                dCallOnReceive<byte[]> cb = m_onReceiveCallback;
                if (cb != null)
                {
                    // Exceptions thrown by the callback are swallowed, so delivery continues with
                    // the next pass.
                    try
                    {
                        cb(bytesToFire);
                    }
                    catch { }
                }
            }

        }

        /// <summary>
        /// Accepts the enum name or its digit, case-insensitively. For example, "1.5" and
        /// "OnePointFive" both give OnePointFive.
        /// </summary>
        private static StopBits StopBitsFromString(string bits)
        {
            switch (bits.ToLower())
            {
                case "none":
                case "0":
                    return StopBits.None;
                case "one":
                case "1":
                    return StopBits.One;
                case "two":
                case "2":
                    return StopBits.Two;
                case "onepointfive":
                case "1.5":
                    return StopBits.OnePointFive;
                default:
                    throw new ArgumentException("Invalid value for stopbits: " + bits);
            }
        }

        /// <summary>
        /// Digits 0 to 4 map to None, Odd, Even, Mark and Space in that order.
        /// </summary>
        private static Parity ParityFromString(string parity)
        {
            switch (parity.ToLower())
            {
                case "none":
                case "0":
                    return Parity.None;
                case "odd":
                case "1":
                    return Parity.Odd;
                case "even":
                case "2":
                    return Parity.Even;
                case "mark":
                case "3":
                    return Parity.Mark;
                case "space":
                case "4":
                    return Parity.Space;
                default:
                    throw new ArgumentException("Invalid value for parity: " + parity);
            }
        }

        /// <summary>
        /// The DTR spellings throw NotImplementedException, which Init catches to apply its DTR
        /// fallback. Any other unknown value throws ArgumentException, which propagates out of
        /// Init.
        /// </summary>
        private static Handshake HandshakeFromString(string flow)
        {
            switch (flow.ToLower())
            {
                case "none":
                case "0":
                    return Handshake.None;
                case "xonxoff":
                case "1":
                    return Handshake.XOnXOff;
                case "requesttosend":
                case "rts":
                case "2":
                    return Handshake.RequestToSend;
                case "requesttosendxonxoff":
                case "rtsxonxoff":
                case "3":
                    return Handshake.RequestToSendXOnXOff;
                case "dataterminalready":
                case "dtr":
                case "4":
                    throw new NotImplementedException("DTR Handshaking not supported by Handshake enum");
                default:
                    throw new ArgumentException("Invalid value for flow control: " + flow);
            }
        }

        /// <summary>
        /// Returns the port name only while the port is open, and "UART" otherwise.
        /// </summary>
        public override string ToString()
        {
            if (IsOpen)
            {
                return m_port.PortName;
            }
            else
            {
                return "UART";
            }
        }


    }
}
