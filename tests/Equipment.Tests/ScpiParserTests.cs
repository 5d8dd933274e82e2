/*
 * ParseReceived buffers the bytes and hands each message ending in CRLF to OnReceiveCallback
 * without the CRLF, keeping any unfinished tail for the next chunk. ParseToSend trims the text,
 * appends CRLF and passes the bytes to OnSendCallback.
 */
using System.Collections.Generic;
using System.Text;
using BriraVo.Equipment;
using Xunit;

namespace Equipment.Tests
{
    // SCPI framing of received chunks and of messages to send.
    public class ScpiParserTests
    {
        [Theory]
        [InlineData(new[] { "1.0E+0", "1\r\n" }, new[] { "1.0E+01" })]
        [InlineData(new[] { "CHAN1\r\nCHAN2\r\n" }, new[] { "CHAN1", "CHAN2" })]
        [InlineData(new[] { "1\r\n2", "3\r\n" }, new[] { "1", "23" })]
        public void ReceivedChunksGiveWholeMessages(string[] chunks, string[] expected)
        {
            var parser = new ScpiParser();
            var messages = new List<string>();
            parser.OnReceiveCallback = m => { messages.Add(m.Message); return true; };
            foreach (string chunk in chunks)
                Assert.True(parser.ParseReceived(Encoding.ASCII.GetBytes(chunk)));
            Assert.Equal(expected, messages);
        }

        [Fact]
        public void SendingTrimsAndAppendsCrLf()
        {
            var parser = new ScpiParser();
            byte[] sent = null;
            parser.OnSendCallback = b => { sent = b; return true; };
            // Spaces on both sides are dropped before CRLF is added.
            Assert.True(parser.ParseToSend(" *IDN? "));
            Assert.Equal("*IDN?\r\n", Encoding.ASCII.GetString(sent));
        }
    }
}
