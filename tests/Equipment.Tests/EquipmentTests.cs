/*
 * Three nested helpers support the tests. UartPort lets each test choose the dictionary of
 * supported drivers, OtherDriver is a driver type that no test dictionary lists and whose members
 * all return false, and TestChannel fixes the channel index at 2 and exposes ParseCSString. No
 * test here opens a serial line: the Uart in the InitPhyDriver test is only configured, and the
 * channel sends through a delegate that records the message.
 */
using System;
using System.Collections.Generic;
using BriraVo.Communication;
using BriraVo.Communication.Phy.Uart;
using BriraVo.Equipment;
using Xunit;

namespace Equipment.Tests
{
    // DevicePort's driver checks, the range and probe structs; the oscilloscope channel.
    public class EquipmentTests
    {
        private class UartPort : ScpiDevice.ScpiPort
        {
            /// <summary>
            /// Replaces the port's supported-driver dictionary with the one the test gives.
            /// </summary>
            public UartPort(Dictionary<Type, Dictionary<string, string>> supported) { m_supportedPhyDrivers = supported; }
        }

        private class OtherDriver : APhyDriver<byte[]>
        {
            public override bool IsOpen { get { return false; } }
            public override bool Open() { return false; }
            public override bool Close() { return false; }
            public override bool Send(byte[] item) { return false; }
            public override bool Perform(Operation operation) { return false; }
        }

        private class TestChannel : Oscilloscope.Channel
        {
            public TestChannel(SendCommandDelegate scdel) : base(scdel, 2) { }
            public double[] Parse(string data) { return ParseCSString(data); }
        }

        [Fact]
        public void PortRefusesUnsupportedDrivers()
        {
            var uartOnly = new UartPort(new Dictionary<Type, Dictionary<string, string>> { { typeof(Uart), new Dictionary<string, string>() } });
            // A driver whose type is not among the keys is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => uartOnly.PhyDriver = new OtherDriver());
            var none = new UartPort(new Dictionary<Type, Dictionary<string, string>>());
            // An empty dictionary gives ApplicationException instead, even for Uart.
            Assert.Throws<ApplicationException>(() => none.PhyDriver = new Uart());
        }

        [Fact]
        public void InitPhyDriverFillsDefaultsWithoutOverwriting()
        {
            var port = new UartPort(new Dictionary<Type, Dictionary<string, string>> {
                { typeof(Uart), new Dictionary<string, string> { { "baud", "9600" }, { "databits", "7" } } } });
            var uart = new Uart();
            port.PhyDriver = uart;
            var config = new Dictionary<string, string> { { "baud", "115200" } };
            // InitPhyDriver writes the missing default back into the caller's dictionary, as the
            // next assert shows, while the caller's baud stays 115200; both values reach the
            // Uart's serial port.
            port.InitPhyDriver(config);
            Assert.Equal("7", config["databits"]);
            Assert.Equal(115200, uart.m_port.BaudRate);
            Assert.Equal(7, uart.m_port.DataBits);
        }

        /// <summary>
        /// Each row breaks one pair: the first has its first argument above its second, the second
        /// row its third above its fourth.
        /// </summary>
        [Theory]
        [InlineData(5, 1, 0, 1)]
        [InlineData(0, 5, 1, 0)]
        public void RangeRefusesReversedBounds(double miv, double mav, double mic, double mac)
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new RangeStruct("r", miv, mav, mic, mac));
        }

        [Fact]
        public void ProbeTextFollowsItsFieldOrder()
        {
            var probe = new Probe("10X", "passive", 1000000, 500000000, "V", 0, "SN1");
            // ToString does not follow constructor order: name, serial, 1000000, unit, 500000000,
            // type, then the 0, and an eighth field that the constructor does not set prints as
            // 0.0E+0.
            Assert.Equal("\"10X\";\"SN1\";1000000;\"V\";500000000;\"passive\";0;0.0E+0", probe.ToString());
        }

        [Fact]
        public void ProbeAttenuationSendsTheChannelCommand()
        {
            string sent = null;
            // Records the message the channel sends and answers with an empty reply.
            var channel = new TestChannel(m => { sent = m.Message; return ""; });
            channel.ProbeAttenuation = 10;
            Assert.Equal(":CHANnel2:PROBe 10", sent);
        }

        [Theory]
        [InlineData("1,-2,30", new double[] { 1, -2, 30 })]
        [InlineData("1,2,,3", new double[] { 1, 2 })]
        public void DataParsingStopsAtTheFirstBlank(string data, double[] expected)
        {
            // A null delegate is enough because parsing sends nothing.
            Assert.Equal(expected, new TestChannel(null).Parse(data));
        }
    }
}
