using System;
using System.Collections.Generic;
using BriraVo.Utility.Logging;
using BriraVo.Communication;

namespace BriraVo.Equipment
{
    /// <summary>
    /// Available trigger options.
    /// </summary>
    public enum Trigger
    {
        Edge,
        Video,
        Pulse
    }

    /// <summary>
    /// Available function generator trigger options.
    /// </summary>
    public enum FGTrigger
    {
        Immediate,
        External,
        Bus
    }

    /// <summary>
    /// Available Function Generator Waveforms.
    /// </summary>
    public enum Waveform
    {
        Sine,
        Square,
        Ramp,
        Pulse,
        Noise,
        DC,
        PRBS,
        UserDefined
    }

    /// <summary>
    /// Structure to represent a voltage range for oscilloscopes.
    /// </summary>
    public struct RangeStruct
    {
        public string name;

        public double minvoltage;

        public double maxvoltage;

        public double mincurrent;

        public double maxcurrent;

        

        /// <summary>
        /// Both ranges must be strictly increasing; equal or reversed bounds throw instead of
        /// building the struct, so a fixed single value such as 5 V to 5 V is rejected.
        /// </summary>
        public RangeStruct(string n, double miv, double mav, double mic, double mac)
        {
            if (miv < mav && mic < mac)
            {
                name = n;
                minvoltage = miv;
                maxvoltage = mav;
                mincurrent = mic;
                maxcurrent = mac;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Location", "location invalid");
            }
        }
    }

    /// <summary>
    /// Structure to represent an oscilloscope probe.
    /// </summary>
    public struct Probe
    {
        /// <summary>
        /// Probe attenuation factor.
        /// </summary>
        public string attenuation;

        /// <summary>
        /// Probe type.
        /// </summary>
        public string type;

        /// <summary>
        /// Probe serial number.
        /// </summary>
        public string serial;

        /// <summary>
        /// Probe terminating resistamce (Ohms).
        /// </summary>
        public double resistance;

        /// <summary>
        /// Probe bandwidth (Hz).
        /// </summary>
        public double bandwidth;

        /// <summary>
        /// Probe units.
        /// </summary>
        public string units;

        /// <summary>
        /// Probe delay (s).
        /// </summary>
        public double delay;

        /// <summary>
        /// Creates a new Probe.
        /// </summary>
        public Probe(string a, string t, double r, double b, string u, double d, string s)
        {
            attenuation = a;
            type = t;
            resistance = r;
            bandwidth = b;
            units = u;
            delay = d;
            serial = s;
        }
        /// <summary>
        /// Returns a string representation of the probe.
        /// </summary>
        public override string ToString()
        {
            // Placeholders are emitted out of field order: attenuation, serial, resistance, units,
            // bandwidth, type, delay, then a constant zero. Text fields are quoted and numbers are
            // not, so changing the order changes the line any reader of it expects.
            return string.Format("\"{0}\";\"{6}\";{1};\"{2}\";{3};\"{4}\";{5};0.0E+0", 
                attenuation, resistance, units, bandwidth, type, delay, serial);
        }
    }

    /// <summary>
    /// A generic device driver.
    /// </summary>
    public interface IDevice<TMsg> : ILogging
    {
        /// <summary>
        /// Port for the device.
        /// </summary>
        DevicePort<TMsg> Port { get; }

        DeviceInfo Info { get; }

        /// <summary>
        /// Resets a device. Maintains connections.
        /// </summary>
        void Reset();
    }
    /// <summary>
    /// DeviceInfo object.
    /// </summary>
    public class DeviceInfo
    {
        #region Fields
        protected string m_vendor;
        protected string m_model;
        protected string m_serialNumber;
        protected string m_firmwareVersion;
        protected string m_type;
        //adding the following fields for use in PXIeChassis
        protected string m_name;
        protected string m_release;
        protected string m_version;
        protected string m_productNumber;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Vendor information.
        /// </summary>
        public string Vendor
        {
            // Each getter throws until a non-null value has been set, and each setter ignores
            // null, so a field once set can never be cleared back to undefined.
            get { if (m_vendor == null) throw new MemberAccessException("Vendor information is not defined."); return m_vendor; }
            set { if (value != null) m_vendor = value; }
        }

        /// <summary>
        /// Gets or sets the model number.
        /// </summary>
        public string Model
        {
            get { if (m_model == null) throw new MemberAccessException("Model information is not defined."); return m_model; }
            set { if (value != null) m_model = value; }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get { if (m_serialNumber == null) throw new MemberAccessException("Serial number information is not defined."); return m_serialNumber; }
            set { if (value != null) m_serialNumber = value; }
        }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get { if (m_firmwareVersion == null) throw new MemberAccessException("Firmware version information is not defined."); return m_firmwareVersion; }
            set { if (value != null) m_firmwareVersion = value; }
        }

        /// <summary>
        ///  Gets or sets the device type.
        /// </summary>
        public string Type
        {
            get { if (m_type == null) throw new MemberAccessException("Type information is not defined."); return m_type; }
            set { if (value != null) m_type = value; }
        }

        /// <summary>
        ///  Gets or sets PXIeChassis name.
        /// </summary>
        public string Name
        {
            get { if (m_name == null) throw new MemberAccessException("Name information is not defined."); return m_name; }
            set { if (value != null) m_name = value; }
        }

        /// <summary>
        ///  Gets or sets PXIeChassis Release.
        /// </summary>
        public string Release
        {
            get { if (m_release == null) throw new MemberAccessException("Release information is not defined."); return m_release; }
            set { if (value != null) m_release = value; }
        }

        /// <summary>
        ///  Gets or sets PXIeChassis Version.
        /// </summary>
        public string Version
        {
            get { if (m_version == null) throw new MemberAccessException("Version information is not defined."); return m_version; }
            set { if (value != null) m_version = value; }
        }

        /// <summary>
        ///  Gets or sets PXIeChassis ProductNumber.
        /// </summary>
        public string ProductNumber
        {
            get { if (m_productNumber == null) throw new MemberAccessException("Product number information is not defined."); return m_productNumber; }
            set { if (value != null) m_productNumber = value; }
        }
        #endregion

    }
    /// <summary>
    /// An abstract device driver.
    /// </summary>
    public abstract class ADevice<TMsg> : Logging, IDevice<TMsg>
    {
        #region Abstract Methods
        /// <summary>
        /// Resets a device. Maintains connections.
        /// </summary>
        public abstract void Reset();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the logger for this device.
        /// </summary>
        public override ILogger Logger { get{ return m_logger;} set{ m_logger = value; if(Port != null) Port.Logger = m_logger; } }

        /// <summary>
        /// Port for the device.
        /// </summary>
        public abstract DevicePort<TMsg> Port { get; }

        /// <summary>
        /// Gets the information regarding the device.
        /// </summary>
        public virtual DeviceInfo Info { get{ throw new NotImplementedException();} }
        #endregion
    }

    /// <summary>
    /// Abstract physical driver used to communicate with an attached object.
    /// </summary>
    public abstract class DevicePort<TMsg>: SymmetricParsedPort<TMsg, byte[]>
    {
        #region Properties
        /// <summary>
        /// Gets the supported physical driver types with dictionary of default configuration for each physical driver type.
        /// </summary>
        public virtual Dictionary<Type, Dictionary<string, string>> SupportedPhyDrivers
        {
            get { return m_supportedPhyDrivers; }
        }

        /// <summary>
        /// Hold the supported physical driver types with dictionary of default configuration for each physical driver type.
        /// This dictionary object will be updated by concrete classes to hold a supported physical driver types with dictionary of default configuration for each physical driver type.
        /// This object will be returned when a consumer reads the SupportedPhyDrivers property.
        /// </summary>
        protected Dictionary<Type, Dictionary<string, string>> m_supportedPhyDrivers = new Dictionary<Type, Dictionary<string, string>>();
        #endregion

        #region Constructors
        /// <summary>
        /// Used as implicit constructor called by derived classes.
        /// </summary>
        protected DevicePort(IParser<TMsg, byte[]> parser): base(parser) {}

        /// <summary>
        /// Parameterized Constructor used when physical driver is explicitly given.
        /// </summary>
        public DevicePort(IPhyDriver<byte[]> phyDriver, IParser<TMsg, byte[]> parser) : base(phyDriver, parser) {}
        #endregion

        #region Operations
        /// <summary>
        /// Sets the m_phyDriver when a physical driver is explicitly given through constructor.
        /// </summary>
        /// <param name="phyDriver">A physical driver object</param>
        protected override void SetPhyDriver(IPhyDriver<byte[]> phyDriver)
        {
            // An empty table means no driver can ever be accepted, so this fails before any type
            // comparison.
            if (SupportedPhyDrivers.Count == 0)
                throw new ApplicationException("This port does not have any supported PHY driver types.");

            // Matching uses exact runtime type equality, so a subclass of a supported driver type
            // is rejected.
            foreach (Type type in SupportedPhyDrivers.Keys)
                if (phyDriver.GetType() == type)
                {
                    base.SetPhyDriver(phyDriver);
                    return;
                }

            throw new ArgumentException(String.Format("Physical driver is of non-supported type {0}.", phyDriver.GetType()));
        }

        /// <summary>
        /// Initializes/configures the physical driver.
        /// </summary>
        /// <param name="configDict">Configuration settings; missing entries are filled with the defaults of the driver type.</param>
        public virtual void InitPhyDriver(Dictionary<string, string> configDict)
        {
            // Defaults are merged into the caller's dictionary itself, so the caller sees the
            // added keys afterwards. Keys the caller already supplied are never overwritten.
            if (SupportedPhyDrivers != null)
            {
                bool found = false;
                foreach (KeyValuePair<Type, Dictionary<string, string>> kvp in SupportedPhyDrivers)
                {
                    if (m_phyDriver.GetType() == kvp.Key)
                    {
                        foreach (KeyValuePair<string, string> kvp2 in kvp.Value)
                            if (!configDict.ContainsKey(kvp2.Key))
                                configDict[kvp2.Key] = kvp2.Value;
                        found = true;
                        break;
                    }
                }

                // The type check runs only when the table is non-null; with a null table the
                // config is passed through unchanged.
                if (!found)
                    throw new ApplicationException("Initializing a physical driver of a non-supported type.");
            }

            // Assumes a driver has already been set; with none this dereferences null.
            m_phyDriver.Init(configDict);            
        }
        #endregion
    }
}
