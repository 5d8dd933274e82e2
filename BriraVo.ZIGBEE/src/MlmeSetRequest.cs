/*
 * Builds the MLME-SET.request message, which writes a variable-length value to an attribute chosen
 * by id and index. The constructor creates the container with the SET request opcode and an empty
 * payload. The caller then sets the id, index and value bytes through Data. StructToBytes emits
 * the fixed part of the marshalled container and appends the value bytes after it. BytesToStruct
 * decodes through the base class's generic conversion of Container.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// MLME-SET.request primitive attempts to write the given value to the indicated MAC PIB attribute.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeSetRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            /*  Resizeable struct */
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                private Byte m_pibAttribute;
                private Byte m_pibAttributeIndex;
                /// <summary>
                /// Not marshalled as part of the fixed layout on output; StructToBytes copies it in
                /// separately after the fixed part.
                /// </summary>
                private Byte[] m_pibAttributeValue;

                public Byte PibAttribute
                {
                    get { return m_pibAttribute; }
                    set { m_pibAttribute = value; }
                }
                public Byte PibAttributeIndex
                {
                    get { return m_pibAttributeIndex; }
                    set { m_pibAttributeIndex = value; }
                }
                public Byte[] PibAttributeValue
                {
                    get { return m_pibAttributeValue; }
                    set { m_pibAttributeValue = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Pre-created, but PibAttributeValue inside it starts null and must be set before
                /// StructToBytes.
                /// </summary>
                internal CData Data = new CData();
            }

            private Container m_container;
            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            /// <summary>
            /// Stamps the SET request opcode so that a caller supplies only the attribute and its
            /// value.
            /// </summary>
            public MlmeSetRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_SET_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Replaces the container, opcode included, with the decoded one.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                // The fixed part is the marshalled container size minus SduLength, the same rule
                // MlmeGetConfirm uses.
                Int32 headerSz = Marshal.SizeOf(typeof(Container)) - ProtocolHdlc.SduLength;
                // For example, with a fixed part of 5 bytes and a 2-byte value, the output is 7
                // bytes: the first 5 from the marshalled container, then the 2 value bytes. A null
                // value makes this line throw a NullReferenceException.
                Byte[] rawData = new Byte[headerSz + Data.PibAttributeValue.Length];

                // Keeps only the first headerSz bytes of the full marshalled container, which
                // drops the trailing SduLength bytes.
                Array.Copy(StructToBytes<Container>(m_container), rawData, headerSz);
                Array.Copy(Data.PibAttributeValue, 0, rawData, headerSz, Data.PibAttributeValue.Length);

                return rawData;
            }

            public override string ToString()
            {
                // Returns a fixed label without the attribute or value.
                return String.Format("MLME-SET.request");
            }
        }
	}
}
