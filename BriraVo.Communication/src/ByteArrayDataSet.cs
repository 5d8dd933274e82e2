/*
 * Data set whose structure is the raw byte array itself: both conversions hand the same array
 * reference through without copying.
 */
using System;

namespace BriraVo.Communication
{
    [Serializable]
    internal class ByteArrayDataSet : ADataSet
    {
        private byte[] m_Data;

        internal ByteArrayDataSet(byte[] data)
        {
            m_Data = data;
        }

        public override void BytesToStruct(ref byte[] rawData)
        {
            // The caller's array is kept, so later edits to it show up in StructToBytes.
            m_Data = rawData;
        }

        public override byte[] StructToBytes()
        {
            return m_Data;
        }
    }
}
