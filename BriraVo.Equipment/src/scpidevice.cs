/*
 * Base for SCPI instruments that owns the port, the accepted model list and identity info read
 * from *IDN?. Open connects, reads the identity and accepts the device only if its model and
 * vendor are listed, then resets it. All traffic goes through SendCommand, which waits for a reply
 * only on queries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;

namespace BriraVo.Equipment
{
    public abstract class ScpiDevice : ADevice<ScpiMessage>
    {
        protected ScpiPort m_port;
        protected List<string> m_drivermodels;
        protected DeviceInfo m_info = new DeviceInfo();
        public ScpiDevice()
        {
            // This sets the culture of the constructing thread for all later work on it, not only
            // for this object.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            m_drivermodels = new List<string>();
        }

        public override DevicePort<ScpiMessage> Port { get { return m_port; } }
        public override DeviceInfo Info { get { return m_info; } }

        /// <summary>
        /// Every ScpiPort uses ScpiParser. Derived classes must fill m_drivervendors before Open,
        /// which reads it through Vendors.
        /// </summary>
        public abstract class ScpiPort : DevicePort<ScpiMessage>
        {
            protected List<string> m_drivervendors;

            public ScpiPort() : base(new ScpiParser()) { }

            public List<string> Vendors { get { return m_drivervendors; } }
        }

        /// <summary>
        /// The reply must split into exactly four comma fields, otherwise this throws; "V,M,S,F"
        /// fills vendor, model, serial and firmware in that order.
        /// </summary>
        public virtual void GetId()
        {
            ScpiMessage reply = SendCommand(new ScpiMessage("*IDN?"));
            Log("ID: " + reply.Message);
            // should return <manufacturer>,<model>,<serial>,<firmware>
            string[] str = reply.Message.Split(new char[] { ',' });
            if (str.Length == 4)
            {
                m_info.Vendor = str[0];
                m_info.Model = str[1];
                m_info.SerialNumber = str[2];
                m_info.FirmwareVersion = str[3];
            }
            else { throw new Exception("*IDN query should return 4 things"); }
        }

        /// <summary>
        /// Waits 1 s after *RST, and each non-query send adds 500 ms, so a reset takes about 2 s.
        /// </summary>
        public override void Reset()
        {
            SendCommand(new ScpiMessage("*RST"));
            Thread.Sleep(1000);
            SendCommand(new ScpiMessage("*WAI;*CLS"));
        }

        /// <summary>
        /// Any '?' in the text counts as a query. Non-queries return an empty message rather than
        /// null, so callers can read Message.
        /// </summary>
        public virtual ScpiMessage SendCommand(ScpiMessage command)
        {
            m_port.Send(command);
            if (command.Message.IndexOf('?') > -1)
                return m_port.Receive(50000);
            Thread.Sleep(500);
            return new ScpiMessage("");
        }

        /// <summary>
        /// Returns false if m_port is null or fails to open. Once the port is open, a malformed
        /// *IDN? reply throws from GetId instead of returning false.
        /// </summary>
        public virtual bool Open()
        {
            if (m_port != null && m_port.Open())
                m_port.NewOperation();
            else
                return false;

            Thread.Sleep(500);

            GetId();

            // Both lists are compared against upper-cased identity strings, so entries in the
            // model and vendor lists must be stored in upper case. On a mismatch the port is
            // closed and false is returned.
            if (m_drivermodels.Contains(m_info.Model.ToUpper()) &&
                m_port.Vendors.Contains(m_info.Vendor.ToUpper()))
            {
                Reset();
                return true;
            }
            Close();
            return false;
        }

        /// <summary>
        /// Does nothing when no port has been assigned.
        /// </summary>
        public virtual void Close()
        {
            if (m_port != null)
                m_port.Close();
        }
    }

}
