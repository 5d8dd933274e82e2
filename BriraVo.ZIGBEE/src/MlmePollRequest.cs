/*
 * Builds the MLME-POLL.request message, which names a coordinator by address descriptor and
 * carries a security descriptor. The constructor creates the container, stamps it with the POLL
 * request opcode and provides an empty payload whose two descriptors are already allocated.
 * Callers set fields through Data and call StructToBytes, while BytesToStruct swaps in a container
 * decoded from bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// The MLME-POLL.request primitive prompts the device to request data from the coordinator.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmePollRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Both descriptors are created up front so that callers can set their members
                /// directly, without assigning new descriptor objects first.
                /// </summary>
                private MacAddrDescriptor m_coordAddrDesc = new MacAddrDescriptor();
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();

                public MacAddrDescriptor CoordAddrDesc
                {
                    get { return m_coordAddrDesc; }
                    set { m_coordAddrDesc = value; }
                }
                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Non-null from the start so that an outgoing request can be filled in
                /// immediately.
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
            /// The opcode is set once here, and StructToBytes serialises whatever the container
            /// holds at that point.
            /// </summary>
            public MlmePollRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_POLL_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Replaces the container created by the constructor, so the opcode and descriptors
                // now come from the decoded bytes.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // Returns only a label, not the coordinator address or security values.
                return String.Format("MLME-POLL.request");
            }
        }
	}
}
