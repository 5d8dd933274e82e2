using System;

namespace BriraVo.Communication.Phy.Uart
{
    /// <summary>
    /// Parser class so that Operations can be sent through a communication stack
    /// Only allow operations to pass through
    /// </summary>
    public class OpsParser : AParser<Object, byte[]>
    {
        /// <summary>
        /// This parser carries operations only. Sending data through it always throws.
        /// </summary>
        public override bool ParseToSend(Object item)
        {
            throw new NotImplementedException("Uart Operations parser does not support sending.");
        }

        /// <summary>
        /// Receiving data through this parser always throws.
        /// </summary>
        public override bool ParseReceived(byte[] item)
        {
            throw new NotImplementedException("Uart Operations parser does not support receiving.");
        }

        public override bool ParseOperation(Operation operation)
        {
            // Boolean operands are passed to m_onOperationCallback and its result is returned;
            // false when no callback is set. Any other operand throws.
            if (operation.Operand is Boolean)
            {
                dCallOnOperation callback = m_onOperationCallback;
                return callback != null && callback(operation);
            }
            else
                throw new NotImplementedException("Uart Operations parser only supports boolean operands.");
        }
    }
}
