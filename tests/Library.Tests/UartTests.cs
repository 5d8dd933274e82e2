/*
 * Tests the Uart serial driver over a pseudo-terminal pair. A Uart is configured through Init with
 * a key/value dictionary, then opened, used and closed. Every Uart created goes into the uarts
 * list, so Dispose releases them before the pty pair stops socat. Several tests read the driver's
 * m_port SerialPort directly to see how Init and Perform set its properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using BriraVo.Communication;
using BriraVo.Communication.Phy.Uart;
using Xunit;

namespace Library.Tests
{
    // The serial driver Uart over a socat pty pair (run with the ptyshim preloaded).
    public class UartTests : IDisposable
    {
        private readonly PtyPair pty = new PtyPair();
        private readonly List<Uart> uarts = new List<Uart>();

        /// <summary>
        /// Adds the Uart to the owner list as soon as it is created, so it is disposed even when an
        /// assertion fails partway through a test.
        /// </summary>
        internal static Uart NewUart(string name, List<Uart> owner)
        {
            var uart = new Uart();
            uart.Init(new Dictionary<string, string> { { "name", name }, { "baud", "115200" } });
            owner.Add(uart);
            return uart;
        }

        public void Dispose()
        {
            // The Uarts are disposed first, while their pty ends still exist; only then is socat
            // stopped.
            uarts.ForEach(u => u.Dispose());
            pty.Dispose();
        }

        [Fact]
        public void OpensSendsReceivesAndCloses()
        {
            Uart a = NewUart(pty.A, uarts), b = NewUart(pty.B, uarts);
            var received = new BlockingCollection<byte>();
            // Bytes are queued one at a time, so the loop below can collect them however the
            // callback's buffers split them.
            b.OnReceiveCallback = buf => { foreach (var x in buf) received.Add(x); return true; };
            Assert.True(a.Open());
            Assert.True(b.Open());

            var message = new byte[] { 0x7E, 0x00, 0x41, 0xFF };
            Assert.True(a.Send(message));
            var got = new List<byte>();
            byte next;
            // Reads until all four bytes have arrived, giving up after 2 s with no new byte. A
            // short result then fails the Equal below.
            while (got.Count < message.Length && received.TryTake(out next, 2000))
                got.Add(next);
            Assert.Equal(message, got);

            Assert.True(a.Close());
            Assert.True(b.Close());
            Assert.False(a.IsOpen || b.IsOpen);
        }

        [Theory]
        [InlineData("stopbits", "Two", "Two")]
        [InlineData("stopbits", "1.5", "OnePointFive")]
        [InlineData("parity", "MARK", "Mark")]
        [InlineData("parity", "2", "Even")]
        [InlineData("flow", "rtsxonxoff", "RequestToSendXOnXOff")]
        [InlineData("flow", "1", "XOnXOff")]
        public void InitTakesNamesAndNumbers(string key, string value, string expected)
        {
            var uart = new Uart();
            uarts.Add(uart);
            uart.Init(new Dictionary<string, string> { { key, value } });
            SerialPort port = uart.m_port;
            // Only the property named by key is compared, by its enum name. For example, parity
            // "2" must give Even, flow "1" XOnXOff and "MARK" Mark. So Init accepts enum names in
            // any letter case, numeric enum values, and "1.5" for stop bits.
            object actual = key == "stopbits" ? (object)port.StopBits : key == "parity" ? (object)port.Parity : port.Handshake;
            Assert.Equal(expected, actual.ToString());
        }

        [Fact]
        public void InitFlowDtrFallsBackToNoHandshakeWithDtrSet()
        {
            var uart = new Uart();
            uarts.Add(uart);
            // Handshake and RTS are preset to other values, so the test shows that flow "dtr"
            // actively resets them: no handshake, DTR raised, RTS lowered.
            uart.m_port.Handshake = Handshake.XOnXOff;
            uart.m_port.RtsEnable = true;
            uart.Init(new Dictionary<string, string> { { "flow", "dtr" } });
            Assert.Equal(Handshake.None, uart.m_port.Handshake);
            Assert.True(uart.m_port.DtrEnable);
            Assert.False(uart.m_port.RtsEnable);
        }

        [Theory]
        [InlineData("stopbits", "3")]
        [InlineData("parity", "high")]
        [InlineData("flow", "cts")]
        public void InitRefusesAnUnknownValue(string key, string value)
        {
            var uart = new Uart();
            uarts.Add(uart);
            // Values outside the accepted names and numbers, such as stopbits 3, parity high or
            // flow cts, make Init throw ArgumentException.
            Assert.Throws<ArgumentException>(() => uart.Init(new Dictionary<string, string> { { key, value } }));
        }

        [Theory]
        [InlineData("CtrlRts", true, true)]
        [InlineData("CtrlDtr", false, true)]
        [InlineData("CtrlCts", true, false)]
        [InlineData("CtrlRts", 1, false)]
        public void PerformSetsTheLineToTheInvertedOperand(string name, object operand, bool handled)
        {
            Uart uart = NewUart(pty.A, uarts);
            Assert.True(uart.Open());
            // Perform handles CtrlRts and CtrlDtr with a bool operand, and returns false for
            // CtrlCts or for a non-bool operand such as the int 1. When the call is handled, the
            // line ends at the opposite of the operand: CtrlRts true leaves RtsEnable false.
            Assert.Equal(handled, uart.Perform(new Operation(name, operand)));
            if (handled)
                Assert.Equal(!(bool)operand, name == "CtrlRts" ? uart.m_port.RtsEnable : uart.m_port.DtrEnable);
            Assert.True(uart.Close());
        }

        // Mono reports Unix on Linux and on macOS alike; this Linux host is Unix, not OSX (whose
        // DTR step ZIGBEEPort.Rts takes).
        [Fact]
        public void PlatformOfThisLinuxHostIsUnix()
        {
            // The /proc/version check confirms the host is Linux before the platform reported by
            // EnvInfo is compared.
            Assert.True(System.IO.File.Exists("/proc/version"), "a Linux host");
            Assert.Equal(EnvInfo.PlatformOS.Unix, EnvInfo.Platform);
        }
    }
}
