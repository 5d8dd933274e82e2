/*
 * Each test builds Uarts through UartTests.NewUart on the two ends of a PtyPair; NewUart records
 * them in uarts so that Dispose frees all of them before the pty pair. DirectPort passes raw byte
 * arrays both ways. ParsedPort sends one byte per Send through ByteParser and receives data sets
 * through BytesToDataSetParser, either one set per buffer or one set per byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriraVo.Communication;
using BriraVo.Communication.Parse.Common;
using BriraVo.Communication.Phy.Uart;
using Xunit;

namespace Library.Tests
{
    // DirectPort, ParsedPort and the byte parsers over two Uarts on a socat pty pair
    // (run with the ptyshim preloaded).
    public class ParserPortTests : IDisposable
    {
        private readonly PtyPair pty = new PtyPair();
        private readonly List<Uart> uarts = new List<Uart>();

        public void Dispose()
        {
            // The Uarts are released before the pty ends they use.
            uarts.ForEach(u => u.Dispose());
            pty.Dispose();
        }

        // Joins received chunks until count bytes are in.
        private static byte[] ReceiveBytes(DirectPort<byte[]> port, int count)
        {
            var got = new List<byte>();
            while (got.Count < count)
                got.AddRange(port.Receive(2000));
            return got.ToArray();
        }

        [Fact]
        public void DirectPortSendsAndReceives()
        {
            var a = new DirectPort<byte[]>(UartTests.NewUart(pty.A, uarts));
            var b = new DirectPort<byte[]>(UartTests.NewUart(pty.B, uarts));
            Assert.True(a.Open());
            Assert.True(b.Open());

            // Each direction is checked, with 0x00 included in the second message.
            a.Send(new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, ReceiveBytes(b, 3));
            b.Send(new byte[] { 0xFE, 0x00 });
            Assert.Equal(new byte[] { 0xFE, 0x00 }, ReceiveBytes(a, 2));
            Assert.True(a.Close());
            Assert.True(b.Close());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ParsedPortSendsBytesAndReceivesDataSets(bool bSplitBytes)
        {
            var parsed = new ParsedPort<byte, ADataSet, byte[]>(UartTests.NewUart(pty.A, uarts), new ByteParser(), new BytesToDataSetParser(bSplitBytes));
            var direct = new DirectPort<byte[]>(UartTests.NewUart(pty.B, uarts));
            Assert.True(parsed.Open());
            Assert.True(direct.Open());

            var message = new byte[] { 0x10, 0x20, 0x30 };
            foreach (var b in message)
                parsed.Send(b);
            Assert.Equal(message, ReceiveBytes(direct, message.Length));

            // One write arrives as one buffer: one data set, or one per byte when split.
            direct.Send(message);
            // Split mode needs three Receive calls of one byte each; otherwise a single call
            // returns all three bytes.
            var sets = bSplitBytes
                ? message.Select(_ => parsed.Receive(2000).StructToBytes()).ToList()
                : new List<byte[]> { parsed.Receive(2000).StructToBytes() };
            Assert.Equal(message, sets.SelectMany(s => s));
            // Every set holds 1 byte when split and 3 otherwise.
            Assert.All(sets, s => Assert.Equal(bSplitBytes ? 1 : message.Length, s.Length));
        }

        [Fact]
        public void OpsParserPassesABooleanOperationToTheDriver()
        {
            var uart = UartTests.NewUart(pty.A, uarts);
            // OpsParser's send type is object, so operations rather than byte arrays go through
            // it.
            var port = new ParsedPort<object, ADataSet, byte[]>(uart, new OpsParser(), new BytesToDataSetParser(false));
            Assert.True(port.Open());
            port.Perform(new Operation("CtrlDtr", false));
            // Reads the setting straight from the Uart's serial port, not through the parsed port.
            Assert.True(uart.m_port.DtrEnable);
        }

        [Fact]
        public void OpsParserRefusesEverythingElse()
        {
            var parser = new OpsParser();
            // This Uart is never opened; the test relies only on the parser's refusals.
            var port = new ParsedPort<object, ADataSet, byte[]>(new Uart(), parser, new BytesToDataSetParser(false));
            // A non-boolean value is refused, as are sending bytes and parsing received bytes in
            // the next two lines.
            Assert.Throws<NotImplementedException>(() => port.TryPerform(new Operation("CtrlRts", 1)));
            Assert.Throws<NotImplementedException>(() => port.TrySend(new byte[] { 1 }));
            Assert.Throws<NotImplementedException>(() => parser.ParseReceived(new byte[] { 1 }));
        }
    }
}
