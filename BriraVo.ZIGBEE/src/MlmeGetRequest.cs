/*
 * Builds the MLME-GET.request message, which asks for one attribute by id and index. The
 * constructor creates the container with the GET request opcode and an empty payload, ready for
 * the caller to fill Data before calling StructToBytes. BytesToStruct instead replaces the whole
 * container, including the opcode, with one decoded from raw bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// The MLME-GET.request primitive requests information about a given PIB attribute.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeGetRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Two single-byte fields, attribute id then index, marshalled back to back after
                /// the header.
                /// </summary>
                private Byte m_pibAttribute;
                private Byte m_pibAttributeIndex;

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
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Pre-created so that Data can be written right after construction without a null
                /// check.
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
            /// Setting the opcode here means an outgoing request is always tagged correctly without
            /// any action by the caller.
            /// </summary>
            public MlmeGetRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_GET_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Replaces the whole container, so values set earlier through Data are discarded
                // and the opcode comes from the bytes.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            /// <summary>
            /// Returns a fixed label only, with no payload values.
            /// </summary>
            public override string ToString()
            {
                return String.Format("MLME-GET.request");
            }
        }
	}
}
