using System;
using System.Text;
using BriraVo.Communication;
using BriraVo.Utility.Logging;

namespace BriraVo.Equipment
{
    /// <summary>
    /// Represents messages that follow the Standard Commands for Programmable Instruments.
    /// </summary>
    public class ScpiMessage
    {

        private string m_message;
        /// <summary>
        /// Gets or sets the message string.
        /// </summary>
        public string Message { get { return m_message; } set { m_message = value; } }

        /// <summary>
        /// Creates a new ScpiMessage.
        /// </summary>
        public ScpiMessage(string message) { m_message = message; }

        /// <summary>
        /// Converts ScpiMessage to a string.
        /// </summary>
        public static implicit operator string(ScpiMessage m) { return m.Message; }

        /// <summary>
        /// Converts a string to a ScpiMessage.
        /// </summary>
        public static implicit operator ScpiMessage(string s) { return new ScpiMessage(s); }
    }

    /// <summary>
    /// Class used to decode SCPI messages.
    /// </summary>
    public class ScpiParser : AParser<ScpiMessage, byte[]>
    {
        private readonly char[] m_delimiters = {'\r', '\n', '\0'};
        private string m_parsedMessage = "";

        /// <summary>
        /// Parses a received item.
        /// </summary>
        public override bool ParseReceived(byte[] item)
        {
            // Bytes are decoded with the system default code page, and the encoding on send does
            // the same, so both sides stay symmetric.
            string str = Encoding.Default.GetString(item);
            // A chunk without any terminator is buffered as a partial message and reported as
            // handled.
            if (str.IndexOfAny(m_delimiters) == -1) 
            {
                // dealing with a part of SCPI command
                m_parsedMessage += str;
                return true;
            }

            // Splitting on terminators leaves the text after the last one as the final item. That
            // item is kept buffered because more of it may arrive. A CR LF pair yields an empty
            // item between them, which is skipped by the empty check.
            string[] items = str.Split(m_delimiters);
            bool ret = true;
            for (int i = 0; i < items.Length; i++)
            {
                m_parsedMessage += items[i];

                // dont send last item, don't know if its done or not
                if (i == items.Length - 1)
                    break;

                if (m_parsedMessage != "")
                {
                    Log(String.Format("Parsed received message: {0}", m_parsedMessage), Detail.Medium);

                    // send one big parsed item
                    ret &= m_onReceiveCallback(new ScpiMessage(m_parsedMessage));

                    // start gathering new parsed item
                    m_parsedMessage = "";
                }
            }

            // The result is true only if every callback for this chunk returned true.
            return ret;
        }

        /// <summary>
        /// Parses a message to be parsed
        /// </summary>
        public override bool ParseToSend(ScpiMessage item)
        {
            string s = item.Message.Trim();
            Log(String.Format("Parsing message to send: {0}", s), Detail.Medium);

            // Appends CR LF after the trimmed text. The copy length uses the character count, so
            // the byte count must equal the character count. A multi-byte character under the
            // default code page would make this fail.
            byte[] b = new byte[s.Length + 2];
            Array.Copy(Encoding.Default.GetBytes(s), b, s.Length);
            b[b.Length - 2] = 13;
            b[b.Length - 1] = 10;

            if (m_onSendCallback == null)
                throw new Exception("Failed to send because no send callback is attached to parser");

            return m_onSendCallback(b);
        }

        /// <summary>
        /// Parses an operation to be performed.
        /// </summary>
        public override bool ParseOperation(Operation operation)
        {
            Log(String.Format("Performing operation {0}", operation.Name));

            if (m_onOperationCallback == null)
                throw new Exception("Failed to perform operation because no operation callback is attached to parser");

            return m_onOperationCallback(operation);
        }
    }
}
