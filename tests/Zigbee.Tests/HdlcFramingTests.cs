using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;
using BriraVo.Utility.Logging;
using BriraVo.ZIGBEE;
using Xunit;
using static BriraVo.ZIGBEE.ProtocolHdlc;

namespace Zigbee.Tests
{
    // HDLC framing (escape, CRC, frame timeout) through HdlcParser with the board's protocol.
    public class HdlcFramingTests
    {
        // MIB set of the MAC long address 0x1E5544337D22117E: payload 01 00 01 FF 30 7E 11 22 7D 33 44 55 1E.
        // Its CRC-16/CCITT-FALSE (init 0xFFFF; crc_hqx in Python) is 0x7B7E, sent low byte first, so
        // the payload's 0x7E and 0x7D and the CRC's 0x7E are all escaped (0x7D, byte ^ 0x20).
        private const ulong Address = 0x1E5544337D22117E;
        private static readonly byte[] Frame = Hex.Bytes(
            "7E  01 00 01 FF 30  7D 5E 11 22 7D 5D 33 44 55 1E  7D 5E 7B  7E");

        private static HdlcParser NewParser(List<ADataSet> received, List<byte[]> sent)
        {
            var parser = new HdlcParser(new ProtocolHdlc());
            parser.OnReceiveCallback = item => { lock (received) received.Add(item); return true; };
            parser.OnSendCallback = bytes => { sent.Add(bytes); return true; };
            return parser;
        }

        [Fact]
        public void CrcIsCcittFromFFFF()
        {
            var parser = new HdlcParser();
            ushort crc = HdlcParser.cHDLC_CrcInit;
            foreach (char c in "123456789")
                parser.HdlcCrc((byte)c, ref crc);
            Assert.Equal(0x29B1, crc); // the catalogue check value of CRC-16/CCITT-FALSE
        }

        [Fact]
        public void SendEscapesAndAppendsCrcThenReceiveDecodesTheSameMessage()
        {
            var received = new List<ADataSet>();
            var sent = new List<byte[]>();
            var parser = NewParser(received, sent);

            var request = new MibMessage_MAC_LONG_ADDRESS(0) { Value = Address };
            Assert.True(parser.ParseToSend(request));
            Assert.Single(sent);
            Assert.Equal(Hex.Text(Frame), Hex.Text(sent[0]));

            // Split in two reads, the cut between an escape byte and the byte it escapes.
            Assert.True(parser.ParseReceived(Frame.Take(7).ToArray()));
            Assert.True(parser.ParseReceived(Frame.Skip(7).ToArray()));
            var reply = Assert.IsType<MibMessage_MAC_LONG_ADDRESS>(Assert.Single(received));
            Assert.Equal(Address, reply.Value);
            Assert.Equal((ushort)MibEntry.MIB_MAC_LONG_ADDRESS_ID, reply.Header.ObjectId);
        }

        [Fact]
        public void FrameWithWrongCrcIsDropped()
        {
            var received = new List<ADataSet>();
            var parser = NewParser(received, new List<byte[]>());
            byte[] bad = (byte[])Frame.Clone();
            bad[bad.Length - 2] ^= 0x01; // CRC high byte
            parser.ParseReceived(bad);
            Assert.Empty(received);
            parser.ParseReceived(Frame); // the parser is idle again and takes the next frame
            Assert.IsType<MibMessage_MAC_LONG_ADDRESS>(Assert.Single(received));
        }

        [Fact]
        public void UnfinishedFrameIsAbandonedAfterTheTimeout()
        {
            // Without the timeout the leftover start "7E 01 00" swallows the next frame (its opening
            // flag ends the stale one with a CRC error) ...
            var received = new List<ADataSet>();
            var parser = NewParser(received, new List<byte[]>());
            parser.ParseReceived(Hex.Bytes("7E 01 00"));
            parser.ParseReceived(Frame);
            Assert.Empty(received);

            // ... after the parser's 1 s frame timeout (seen through its log) the stale start is
            // dropped and the frame is read.
            received.Clear();
            parser = NewParser(received, new List<byte[]>());
            var log = new TimeoutLog();
            parser.Logger = log;
            var watch = Stopwatch.StartNew();
            parser.ParseReceived(Hex.Bytes("7E 01 00"));
            Assert.True(log.TimedOut.Wait(10000), "no frame timeout");
            Assert.InRange(watch.ElapsedMilliseconds, 900, 10000);
            parser.ParseReceived(Frame);
            Assert.IsType<MibMessage_MAC_LONG_ADDRESS>(Assert.Single(received));
        }

        private class TimeoutLog : ILogger
        {
            public readonly ManualResetEventSlim TimedOut = new ManualResetEventSlim();

            public void Log(string message, Detail detail, Severity severity)
            {
                if (message.StartsWith("Timed out while waiting for end of frame"))
                    TimedOut.Set();
            }
        }
    }
}
