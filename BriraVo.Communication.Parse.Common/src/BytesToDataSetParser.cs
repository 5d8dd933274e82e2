using System;

using BriraVo.Utility.Logging;

namespace BriraVo.Communication.Parse.Common
{
    /// <summary>
    /// Converts byte arrays into generic datasets, where metadata is empty.
    /// </summary>
    public class BytesToDataSetParser : AParser<ADataSet, byte[]>
    {
        bool m_bSplitBytes;
        
        public BytesToDataSetParser(bool bSplitBytes)
        {
            m_bSplitBytes = bSplitBytes;
        }

        
        /// <summary>
        /// Parses the received buffer and sends the chained callback as a dataset assuming received is byte[].
        /// </summary>
        /// <returns><c>true</c>, if received was parsed, <c>false</c> otherwise.</returns>
        /// <param name="buf">Buffer.</param>
        public override bool ParseReceived(byte[] buf)
        {
            Log("Parsing received bytes", Detail.Debug);
            
            Boolean bRet = true;
            
            // With splitting off, the whole buffer becomes one dataset. With it on, each byte
            // becomes its own one-byte dataset, so three bytes give three callbacks.
            if (!m_bSplitBytes) {
                try
                {
                    dCallOnReceive<ADataSet> callback = m_onReceiveCallback;
                    // In whole mode the callback result replaces bRet, so the return value is this
                    // single call's result, or false on exception.
                    if (callback != null) bRet = callback(ADataSet.FromArray(buf));
                }
                catch (Exception e)
                {
                    Log($"BytesToDataSetParser detected exception: {e.Message}", Severity.Error, Detail.Debug);
                    bRet = false;
                }
            } else
            foreach (var b in buf) try
                {
                    // The field is read into a local so the null check and the call see the same
                    // delegate.
                    dCallOnReceive<ADataSet> callback = m_onReceiveCallback;
                    // After the first false result, && stops calling the callback for the
                    // remaining bytes, so those datasets are never delivered.
                    if (callback != null) bRet = bRet && callback(ADataSet.FromArray(new byte[] { b }));
                }
                catch (Exception e)
                {
                    Log($"BytesToDataSetParser detected exception: {e.Message}", Severity.Error, Detail.Debug);
                    bRet = false;
                }

            // Returns true for an empty buffer, or when no callback is set.
            return bRet;
        }

        /// <summary>
        /// Parses a dataset and sends the chained callback as a byte[], converting the input dataset to a byte[].
        /// </summary>
        /// <returns><c>true</c>, if send was parsed, <c>false</c> otherwise.</returns>
        /// <param name="d">D.</param>
        public override bool ParseToSend(ADataSet d)
        {
            dCallOnSend<byte[]> callback = m_onSendCallback;
            if (callback != null)
            {
                // Exceptions from StructToBytes or the callback are not caught here and reach the
                // caller.
                return callback(d.StructToBytes());
            }

            return false;
        }

        /// <summary>
        /// The operation is currently unimplemented.
        /// </summary>
        /// <returns><c>true</c>, if operation was parsed, <c>false</c> otherwise.</returns>
        /// <param name="operation">Operation.</param>
        public override bool ParseOperation(Operation operation)
        {
            // Received operation from parent!
            throw new NotImplementedException("Message parser receiving operations!");
        }

		public override string ToString()
		{
			return "BytesToDataSetParser";
		}
    }
}
