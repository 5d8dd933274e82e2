/*
 * Splits each received byte array into single bytes that go one at a time to the receive callback,
 * and wraps each outgoing byte in a one-element array for the send callback. A false callback
 * result or a caught exception makes the whole parse report false.
 */
using System;

using BriraVo.Utility.Logging;

namespace BriraVo.Communication.Parse.Common
{
    /// <summary>
    /// Dispatches bytes individually as a parser.
    /// </summary>
    public class ByteParser : AParser<byte, byte[]>
    {
        /// <summary>
        /// Parses the received.
        /// </summary>
        /// <returns>The received.</returns>
        /// <param name="buf">Buffer.</param>
        public override bool ParseReceived(byte[] buf)
        {
            Log("Parsing received bytes", Detail.Debug);

            Boolean bRet = true;
            foreach (var b in buf) try
                {
                    dCallOnReceive<byte> callback = m_onReceiveCallback;
                    // Because of short-circuiting, once any byte yields false or throws, the
                    // callback is no longer invoked for the remaining bytes, though the loop still
                    // runs.
                    if (callback != null) bRet = bRet && callback(b);
                }
                catch (Exception e)
                {
                    Log($"Byte Parser detected exception: {e.Message}", Severity.Error, Detail.Debug);
                    bRet = false;
                }

            return bRet;
        }

        public override bool ParseToSend(byte b)
        {
            dCallOnSend<byte[]> callback = m_onSendCallback;
            if (callback != null)
            {
                return callback(new byte[] {b});
            }

            // With no send callback attached, the byte is dropped and false is returned.
            return false;
        }

        public override bool ParseOperation(Operation operation)
        {
            // Received operation from parent!
            throw new NotImplementedException("Message parser receiving operations!");
        }

		public override string ToString()
		{
			return "ByteParser";
		}
    }
}
