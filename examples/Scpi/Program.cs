/*
 * Scope derives from Oscilloscope. Its nested SerialPort lists the Uart settings and the vendor it
 * accepts, and its constructor adds the model and hands the port a Uart named by the argument.
 * Main opens the instrument and prints its Info, then works on channel 2 through a ScopeChannel
 * that sends over scope.SendCommand. The finally block closes the scope on every path after
 * construction, including when Open fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BriraVo.Communication.Phy.Uart;
using BriraVo.Equipment;

// Opens the SCPI oscilloscope on the serial port named by the first argument (identify, check,
// reset), sets a channel's probe attenuation, reads it back and parses the channel's data.
class Program
{
    class Scope : Oscilloscope
    {
        public class SerialPort : ScpiPort
        {
            public SerialPort()
            {
                // Defaults that InitPhyDriver adds for any key the caller leaves out; a driver
                // type missing from this dictionary is refused when PhyDriver is set.
                m_supportedPhyDrivers[typeof(Uart)] = new Dictionary<string, string> {
                    { "baud", "9600" }, { "databits", "8" }, { "stopbits", "1" }, { "parity", "none" }, { "flow", "none" } };
                m_drivervendors = new List<string> { "EXAMPLE CO" };
            }
        }

        public class ScopeChannel : Channel
        {
            public ScopeChannel(SendCommandDelegate scdel, int index) : base(scdel, index) { }

            /// <summary>
            /// Only the getter is overridden; the assignment in Main goes to the base Channel's
            /// setter, which sends a command such as :CHANnel2:PROBe 10.
            /// </summary>
            public override double ProbeAttenuation
            {
                // InvariantCulture makes the reply parse with a dot as decimal separator whatever
                // the machine's locale is.
                get { return double.Parse(SendCommand(":CHANnel" + m_index + ":PROBe?"), CultureInfo.InvariantCulture); }
            }

            public double[] Data
            {
                get
                {
                    // The source has to be selected first so that the DATA? query returns this
                    // channel's samples.
                    SendCommand(":WAVeform:SOURce CHANnel" + m_index);
                    // ParseCSString stops at the first empty field, so "1,2,,3" gives only 1 and
                    // 2.
                    return ParseCSString(SendCommand(":WAVeform:DATA?"));
                }
            }
        }

        public Scope(string portName)
        {
            // Open accepts only instruments whose model is in this list.
            m_drivermodels.Add("SCOPE-4");
            m_port = new SerialPort();
            m_port.PhyDriver = new Uart();
            // Only the name is passed; baud, data bits and the rest come from SerialPort's
            // defaults.
            m_port.InitPhyDriver(new Dictionary<string, string> { { "name", portName } });
        }
    }

    static int Main(string[] args)
    {
        // Exit codes: 2 for wrong usage, 1 when Open fails, 0 on success.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Scpi.exe PORT");
            return 2;
        }
        Scope scope = new Scope(args[0]);
        try
        {
            if (!scope.Open())
            {
                Console.Error.WriteLine("no supported instrument on " + args[0]);
                return 1;
            }
            Console.WriteLine("instrument: {0} {1}, serial {2}, firmware {3}",
                scope.Info.Vendor, scope.Info.Model, scope.Info.SerialNumber, scope.Info.FirmwareVersion);
            // Channel index 2 goes into every command the channel builds, as in :CHANnel2.
            Scope.ScopeChannel channel = new Scope.ScopeChannel(scope.SendCommand, 2);
            channel.ProbeAttenuation = 10;
            Console.WriteLine("channel 2 probe attenuation: {0}", channel.ProbeAttenuation);
            Console.WriteLine("channel 2 data: {0}", string.Join(" ", channel.Data));
            return 0;
        }
        finally
        {
            scope.Close();
        }
    }
}
