/*
 * Parsers whose messages are ADataSet over physical buffers of type TPhy, sharing a protocol that
 * maps messages to data sets.
 */
namespace BriraVo.Communication
{
    public abstract class ADataSetParser<TPhy> : AParser<ADataSet, TPhy>
    {
        #region Protocol
        /// <summary>
        /// Null until Protocol is set.
        /// </summary>
        protected IDataSetProtocol<TPhy> m_protocol = null;
        public IDataSetProtocol<TPhy> Protocol
        {
            get
            {
                return m_protocol;
            }

            set
            {
                m_protocol = value;
            }
        }
        #endregion
    }
}
