using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

using BriraVo.ZIGBEE;
using static BriraVo.ZIGBEE.ProtocolHdlc;
using BriraVo.ZIGBEE.Terminal;
using Logging;

namespace ncs36510SerialPorts {
    public class Ncs36510SerialPort {

        public SerialPort phyPort;
        public Logger logger;
        public Port MacPort;
        public string phyPortName = "", macPortName = "";
        public Int32 baudRate = 38400;
        public Parity parityBit = Parity.None;
        public int dataBits = 8;
        public StopBits stopBits = StopBits.One;
        public int readTimeout = 100;
        public int writeTimeout = 100;
        public Device m_zbdev = null;
        /// <summary>
        /// This one source cancels every device exchange. Once cancelled, all later operations see
        /// the cancelled token.
        /// </summary>
        public CancellationTokenSource m_cTokenSrc = new CancellationTokenSource();
        public bool inBlstat = false;
        public string macPortAddress = "";
        public string errorMessage = "";

        /// <summary>
        /// These defaults are 38400 baud, 8N1, with 100 ms timeouts. This port has no name, and
        /// findPhyPort replaces it with a new named instance.
        /// </summary>
        public Ncs36510SerialPort() {
            logger = new Logger();
            phyPort = new SerialPort();
            phyPort.BaudRate = baudRate;
            // Set Default Parity bits
            phyPort.Parity = parityBit;
            // Set Default Number of Data bits
            phyPort.DataBits = dataBits;
            // Set Default Number of Stop bits
            phyPort.StopBits = stopBits;
            // Set Timeout when the port is in read mode
            phyPort.ReadTimeout = readTimeout;
            // Set Timeout when the port is in write mode
            phyPort.WriteTimeout = writeTimeout;
        }

        #region opening functions
        // This function sends a request to get the stated OID and returns a string containing the response
        public string macPortGet(string command) {
            MibMessage request = null;
            Type responseType = null;
            CancellationToken token = m_cTokenSrc.Token;
            // Hex text such as "30ff" becomes 0x30FF. Non-hex text throws here, outside the try,
            // and values above 0xFFFF are truncated by the cast.
            UInt16 oid = (UInt16)int.Parse(command, System.Globalization.NumberStyles.HexNumber);

            try {
                // A failed lookup makes the OID unknown, and the caller gets the error string
                // instead of a device reply.
                responseType = MibMessages[(MibEntry)oid];
                request = new MibMessage(oid);
            }
            catch {
                return "ERROR: Unknown OID.";
            }

            m_zbdev.zPort.NewOperation();
            try {
                m_zbdev.zPort.SendAsync(request, token);
                // .Result blocks the caller until a reply arrives or the 1000 wait expires. Either
                // the expected type or a MibErrorMessage ends the wait.
                return m_zbdev.zPort.ReceiveAnyAsync(1000, new[] { responseType, typeof(MibErrorMessage) }, false, token).Result.ToString();
            }
            catch (TimeoutException) {
                return "Error";
            }
        }

        // This function is used to send and receive messages from the blstat
        public string BootloaderStatus() {
            CancellationToken token = m_cTokenSrc.Token;
            var message = new SysStatusRequest();
            Type confirm = typeof(SysStatusConfirm);           

            m_zbdev.zPort.NewOperation();
            try {
                m_zbdev.zPort.SendAsync(message, token);
                return m_zbdev.zPort.ReceiveAsync(1000, confirm, false, token).Result.ToString();
            }
            catch (TimeoutException) {
                logger.log("Timeout on confirm reception");
            }
            catch (OperationCanceledException) {
            }
            catch (AggregateException) {
                //This exeption is thown after the operation gets cancelled with the token
            }
            catch (Exception eX) {
                logger.log("Unexpected error: " + eX.Message);
            }
            // This fixed text holds none of the markers findMacPort looks for, so a failed status
            // read never counts as found.
            return "Not Working";

        }            

        // This opens the phy port and checks if it is open
        public bool openPhyPortCheck() {
            return phyPort.IsOpen;
        }
        
        // This opens the mac port and checks if it is open
        public bool openMacPortCheck() {
            return m_zbdev.zPort.IsOpen;
        }

        // This function opens both mac and phy ports and returns a boolean stating whether or not it is open
        public bool open() {
            // The MAC link must be opened first. openMac can change macPortName, and openPhy
            // derives the PHY port name from it.
            bool macOpenState = openMac(true);
            bool phyOpenState = openPhy();
            
            // catch the exception thrown if the board is in an invalid state
            try {
                // It is impossible to check the mac port while in blstat. since the board needs to be reset after entering blstat state
                // that means it is impossible to catch the board in blstat without knowing that it is there after a factory reset.
                if (inBlstat)
                    return true;
                // if both ports were found
                else if (phyOpenState && macOpenState) {
                    // This stores the 0x30FF reply that findMacPort later compares against to
                    // recognise the same board.
                    macPortAddress = macPortGet("30ff");
                    logger.log(macPortAddress);
                    return true;
                }
                else if (phyOpenState && !macOpenState) {
                    phyPort.Close();
                    m_zbdev.zPort.Close();
                    return false;
                }
                m_zbdev.zPort.Close();
                return false;
            }
            catch (Exception ex) {
                // The exception thrown below carries no message, so callers read the bootloader
                // status from errorMessage.
                errorMessage = "Your board is in an invalid state please try to disconnect and re-connect your board and then try agian. If the problem persists contact the factory. \n Blstat: " + BootloaderStatus();
                logger.log(errorMessage);
                throw new InvalidOperationException();
            }

        }

        /// <summary>
        /// Same results as getCurrentStateBoard but probes only the remembered port.
        /// </summary>
        public string getCurrentErrorStateBoard() {
            try {

                if (m_zbdev == null)
                    return "not found";

                if (openMacError()) {
                    //Board is found with the mac port
                    if(inBlstat)
                        return "blstat";
                    else
                        return "found";
                        
                    } else {
                        //Board is not found with the mac port
                        return "not found";
                        
                    }
            } catch (Exception ex) {
                logger.log(ex.ToString());
                return "not found";
            }
            
        }

        /// <summary>
        /// Returns "found", "blstat" or "not found". m_zbdev is null until a port has been probed
        /// once. Calling this rescans the ports and rebuilds m_zbdev.
        /// </summary>
        public string getCurrentStateBoard()
        {
            try {

                if (m_zbdev == null)
                    return "not found";

                if (openMac(false)) {
                    //Board is found with the mac port
                    if(inBlstat)
                        return "blstat";
                    else
                        return "found";
                        
                    } else {
                        //Board is not found with the mac port
                        return "not found";
                        
                    }
            } catch (Exception ex) {
                logger.log(ex.ToString());
                return "not found";
            }
            
        }

        // This function tries to open a port with its given name, and if it succedes checks the mac address which gives the 
        private bool findMacPort(string portName, bool checkForForcedDll) {
            MacPort = new Port();
            m_zbdev = new Device(MacPort);
            Dictionary<string, string> parameters = new Dictionary<string, string> { { "name", portName }, { "baud", "38400" } };
            m_zbdev.zPort.InitPhyDriver(parameters);

            if (m_zbdev.zPort.Open()) {
                m_zbdev.zPort.NewOperation();
                // Send a get message to check the board is responding - 

                try {
                    // This will normally throw an exception if in blstat - it fails to identify the board as a an appopriate board to converse with

                    string data = macPortGet("3000");

                    if(data.Contains("PHY")) {
                        if(!data.Contains("0x00")) { // This tells that the phy port was initialized in forced dll mode

                            string portMACaddress = macPortAddress;
                            string sMacPortAddress = macPortGet("30ff");

                            // An empty or all-zero stored address accepts any board. Otherwise the
                            // board must return the same 0x30FF reply read in open().
                            if (portMACaddress == "")
                                // The app has just started, is connecting and the portMACaddress was not read yet
                                return true;
                            else if (portMACaddress == "MAC_LONG_ADDRESS: 0x0000000000000000")
                                // The app has just started, is connecting and the board is freshly factory reset. NO MAC ADDRESS
                                return true;
                            else if (sMacPortAddress != portMACaddress)
                                // The board being connected is NOT the board used to initialize the app
                                return false;
                            else
                                // The board being connected is the board used to initialize the app
                                return true;
                        }
                    }

                } catch (Exception ex) {
                    // Getting here means the OID query threw, so the bootloader is asked directly.
                    string blstatStatus = BootloaderStatus();

                    if (blstatStatus.Contains("Received Status:") && (blstatStatus.Contains("CRC NOK") || blstatStatus.Contains("NO FIB") || blstatStatus.Contains("Illegal FIB base"))) {
                        inBlstat = true;
                        return true;
                    }
                    // This means we are connected to a board that was set to forced_dll, and the boot time was shorter to avoid
                    // detection errors by the bootloader
                    else if (blstatStatus.Contains("FORCED DL")) {
                        // A forced-download board is accepted only when the caller asks for it.
                        return checkForForcedDll;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike openMac, this checks only the remembered port, never scans the others, and
        /// rejects forced-download boards.
        /// </summary>
        public bool openMacError() {
            try {
                inBlstat = false;
                if (macPortName.Contains("COM")) {
                    if (findMacPort(macPortName, false))
                        return true;
                    else
                        m_zbdev.zPort.Close();
                }
                return false;

            }
            catch (Exception ex) {
                logger.log(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The remembered port is tried first, then every port on the machine. A match is stored in
        /// macPortName so openPhy can derive the PHY port from it.
        /// </summary>
        public bool openMac(bool checkForForcedDll) {
            //try open for the last port used
            try {
                inBlstat = false;
                if (macPortName.Contains("COM")) {
                    if (findMacPort(macPortName, checkForForcedDll))
                        return true;
                    else
                        m_zbdev.zPort.Close();
                }
                //if the port selected wasn't coorect try to find the correct port from the available ports on the computer
                foreach (string portName in listAvailablePorts()) {
                    if (findMacPort(portName, checkForForcedDll)) {
                        macPortName = portName;
                        return true;
                    }
                    else {
                        m_zbdev.zPort.Close();
                    }
                }
                return false;

            }
            catch (Exception ex) {
                logger.log(ex.ToString());
                return false;
            }
        }

        // This function finds the phy port for the given device - by using the mac port name and adding 1 to the COM number 
        public bool findPhyPort(string portName) 
        {
            string dataReceived = "";
            phyPortName = portName;

            // Instatiate the Serial Port
            phyPort = new SerialPort();
            phyPort.PortName = portName;
            phyPort.BaudRate = baudRate;
            phyPort.Parity = parityBit;
            phyPort.DataBits = dataBits;
            phyPort.StopBits = stopBits;
            phyPort.ReadTimeout = readTimeout;
            phyPort.WriteTimeout = writeTimeout;

            try {
                phyPort.Open();
            }
            catch (Exception ex) {
                phyPort.Close();
            }

            // The probe is two newlines. The text link answers them with a line containing
            // "ERROR", and the framed link does not.
            write("\n\n");

            try {
                // write a new line and read the response
                Thread.Sleep(100);
                dataReceived = phyPort.ReadLine();

            }
            catch (Exception ex) {
                phyPort.Close();
            }
            
            // If the response contains ERROR than it is the correct port
            if (dataReceived.Contains("ERROR")) {
                // Discards the rest of the probe reply so later reads start clean.
                resetBuffers();
                return true;
            }

            // else close it and return false
            phyPort.Close();
            return false;
            
        }
        
        public bool openPhy() {

            // if the mac port was opened add 1 to the COM number to get the corresponding phy port
            if (macPortName.Contains("COM")) {
                // For example, "COM7" gives 7, and the PHY probe then uses "COM8". The name must
                // be "COM" followed only by digits.
                Int32 macPortNumber = Int32.Parse(macPortName.Substring(3,macPortName.Length-3));
                macPortNumber++;

                return findPhyPort("COM" + macPortNumber);
            }

            return false;
        }

        #endregion

        //this function sets the RTS state for the attan fixture
        public string SetRts(uint value) {

            try {
                if (!m_zbdev.zPort.IsOpen) {
                    return "ERROR";
                }
                else
                    m_zbdev.zPort.Rts = value;
            }
            catch (Exception ex) {
                logger.log(ex.ToString());
                return "ERROR";
            }

            return "success";
        }

        // this function resets the board 
        public async Task<Task> Reset() {
            return await Task.Factory.StartNew(() => resetBoard());
        }

        async Task resetBoard() {
            CancellationToken token = m_cTokenSrc.Token;

            m_zbdev.zPort.NewOperation();

            // send a reset command 

            try {
                await m_zbdev.ResetAsync(token);
                await m_zbdev.zPort.ReceiveAsync(1000, token);

            }
            catch (TimeoutException) {
                // Maybe the reset was successfull
            }

        }

        // configure the 32MHz Xtal to test mode 
        public async void fenable32MHzTestMode() {

            CancellationToken token = m_cTokenSrc.Token;
            var request = new enable32MHzTestMode();

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                await m_zbdev.zPort.ReceiveAsync(1000, typeof(enable32MHzTestModeConfirm), false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on confirm reception");
            }
            catch (OperationCanceledException) {
            }
            catch (AggregateException) {
                //This exeption is thown after the operation gets cancelled with the token
            }
            catch (Exception eX) {
                logger.log("Unexpected error: " + eX.Message);
            }

        }

        // configure the 32KHz Xtal to test mode 
        public async void fenable32KHzTestMode() {

            CancellationToken token = m_cTokenSrc.Token;
            var request = new enable32KHzTestMode();

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                await m_zbdev.zPort.ReceiveAsync(1000, typeof(enable32KHzTestModeConfirm), false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on confirm reception");
            }
            catch (OperationCanceledException) {
            }
            catch (AggregateException) {
                //This exeption is thown after the operation gets cancelled with the token
            }
            catch (Exception eX) {
                logger.log("Unexpected error: " + eX.Message);
            }

        }

        // disable sthe 32MHz Xtal's test mode
        public async void fdisable32MHzTestMode() {

            CancellationToken token = m_cTokenSrc.Token;
            var request = new disable32MHzTestMode();

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                await m_zbdev.zPort.ReceiveAsync(1000, typeof(disable32MHzTestModeConfirm), false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on confirm reception");
            }
            catch (OperationCanceledException) {
            }
            catch (AggregateException) {
                //This exeption is thown after the operation gets cancelled with the token
            }
            catch (Exception eX) {
                logger.log("Unexpected error: " + eX.Message);
            }

        }

        // disable the 32KHz Xtal's test mode
        public async void fdisable32KHzTestMode() {

            CancellationToken token = m_cTokenSrc.Token;
            var request = new disable32KHzTestMode();

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                await m_zbdev.zPort.ReceiveAsync(1000, typeof(disable32KHzTestModeConfirm), false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on confirm reception");
            }
            catch (OperationCanceledException) {
            }
            catch (AggregateException) {
                //This exeption is thown after the operation gets cancelled with the token
            }
            catch (Exception eX) {
                logger.log("Unexpected error: " + eX.Message);
            }

        }

        // set the trim for the 32MHz Xtal
        public async void fset32MHzTrimTestMode(string parameter) {

            CancellationToken token = m_cTokenSrc.Token;
            char[] parameterCh = parameter.ToCharArray();
            set32MHzTrimTestMode request = new set32MHzTrimTestMode();
            // The string is read as hex digit pairs from the left and stored from the last byte
            // back. For example, "1A3" gives 2 bytes: the pair "1A" goes to byte 1 as 0x1A and the
            // lone "3" goes to byte 0 as 0x03, giving { 0x03, 0x1A }. An empty string sends a
            // zero-length trim.
            request.Data.trimValue = new byte[(parameterCh.Length + 1) >> 1];

            for (int i = 0; i < request.Data.trimValue.Length; ++i) {
                try {
                    request.Data.trimValue[request.Data.trimValue.Length - 1 - i] = (Byte)(0xF & uint.Parse(parameterCh[2 * i].ToString(), System.Globalization.NumberStyles.HexNumber));
                    if (i != request.Data.trimValue.Length - 1 || parameterCh.Length % 2 == 0) {
                        // Shift binds tighter than the mask, so the first digit moves to the high
                        // nibble before the second digit is added to the low nibble.
                        request.Data.trimValue[request.Data.trimValue.Length - 1 - i] = (Byte)(0xF0 & request.Data.trimValue[request.Data.trimValue.Length - 1 - i] << 4);
                        request.Data.trimValue[request.Data.trimValue.Length - 1 - i] += (Byte)(0xF & uint.Parse(parameterCh[2 * i + 1].ToString(), System.Globalization.NumberStyles.HexNumber));
                    }
                }
                catch {
                    logger.log("ERROR: illegal value entered.");
                    return;
                }
            }

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                // Either message type ends the wait. This wait is five times longer than the other
                // exchanges here.
                await m_zbdev.zPort.ReceiveAnyAsync(5000, new[] { typeof(set32MHzTrimTestMode), typeof(set32MHzTrimTestModeConfirm) }, false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on set32MHzTrimTestmode");
            }

        }

        // set the trim for the 32KHz Xtal
        public async void fset32KHzTrimTestMode(string parameter) {

            CancellationToken token = m_cTokenSrc.Token;
            char[] parameterCh = parameter.ToCharArray();
            set32KHzTrimTestMode request = new set32KHzTrimTestMode();
            // The digits are packed exactly as in fset32MHzTrimTestMode. For example, "1A3" gives
            // { 0x03, 0x1A }.
            request.Data.trimValue = new byte[(parameterCh.Length + 1) >> 1];

            for (int i = 0; i < request.Data.trimValue.Length; ++i) {
                try {
                    request.Data.trimValue[request.Data.trimValue.Length - 1 - i] = (Byte)(0xF & uint.Parse(parameterCh[2 * i].ToString(), System.Globalization.NumberStyles.HexNumber));
                    if (i != request.Data.trimValue.Length - 1 || parameterCh.Length % 2 == 0) {
                        request.Data.trimValue[request.Data.trimValue.Length - 1 - i] = (Byte)(0xF0 & request.Data.trimValue[request.Data.trimValue.Length - 1 - i] << 4);
                        request.Data.trimValue[request.Data.trimValue.Length - 1 - i] += (Byte)(0xF & uint.Parse(parameterCh[2 * i + 1].ToString(), System.Globalization.NumberStyles.HexNumber));
                    }
                }
                catch {
                    logger.log("ERROR: illegal value entered.");
                    return;
                }
            }

            m_zbdev.zPort.NewOperation();

            try {
                await m_zbdev.zPort.SendAsync(request, token);
                await m_zbdev.zPort.ReceiveAnyAsync(5000, new[] { typeof(set32KHzTrimTestMode), typeof(set32KHzTrimTestModeConfirm) }, false, token);
            }
            catch (TimeoutException) {
                logger.log("Timeout on set32KHzTrimTestmode");
            }

        }

        /// <summary>
        /// Needs m_zbdev to be set, which happens only after a port has been probed.
        /// </summary>
        public void closePorts() { 
                phyPort.Close();
                m_zbdev.zPort.Close();
        }

        public void write(String s) {

            try {

                // The newline probe is sent but kept out of the log. A null string is not logged,
                // and the write failure it causes is logged instead.
                if(s != null && s != "\n\n")
                    logger.log(s);
                    
                phyPort.Write(s);

            }
            catch (Exception ex) {
                logger.log(ex.ToString());
            }

        }
        
        public void resetBuffers() {
            try {
                phyPort.DiscardInBuffer();
                phyPort.DiscardOutBuffer();
            }
            catch (Exception ex) {
                logger.log(ex.ToString());
            }
        }

        /// <summary>
        /// Returns "" both for a closed port and for a read timeout, so callers cannot tell an
        /// empty line from no reply.
        /// </summary>
        public string singleRead() {

            // try to read a line from the phy port and return the read value
            if (phyPort.IsOpen) {
                try {
                    Thread.Sleep(30);
                    return phyPort.ReadLine();
                }
                catch (Exception ex) {
                    return "";
                }
            }
            
            return "";
        }

        // this function returns all the available ports on the computer
        public string[] listAvailablePorts() {
            return SerialPort.GetPortNames();
        }

    }
}
