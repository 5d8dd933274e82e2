namespace BriraVo.Communication
{
    /// <summary>
    /// Represents an operation to be performed on the communication port.
    /// </summary>
    public class Operation
    {
        /// <summary>
        /// Indicator for the operation.
        /// </summary>
        public string Name
        {
            get { return m_name; }                     
        }

        /// <summary>
        /// Operand for the operation.
        /// </summary>
        public object Operand
        {
            get { return m_operand; }
        }

        /// <summary>
        /// The name starts empty but the constructor always overwrites it, so it holds whatever the
        /// caller passed, null included.
        /// </summary>
        private string m_name = "";
        private object m_operand = null;

        /// <summary>
        /// Instantiates an operation.
        /// </summary>
        /// <param name="name">Name of the operation</param>
        /// <param name="operand">Operand of the operation</param>
        public Operation(string name, object operand)
        {
            m_name = name;
            m_operand = operand;
        }
    }
}
