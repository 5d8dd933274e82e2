/*
 * Builds the MLME-SCAN.request message. Its payload is a scan type byte, a 32-bit channels value,
 * a duration byte, a channel page byte and a security descriptor. The constructor creates the
 * container with the SCAN request opcode and a pre-allocated payload, so callers fill Data and
 * call StructToBytes. BytesToStruct replaces the container, opcode included, with one decoded from
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// The MLME-SCAN.request primitive is used to initiate a channel scan over a given list of channels.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeScanRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Fields are marshalled in declaration order with no padding, so the UInt32
                /// directly follows the scan type byte.
                /// </summary>
                private Byte m_scanType;
                private UInt32 m_scanChannels;
                private Byte m_scanDuration;
                private Byte m_channelPage;
                /// <summary>
                /// Allocated up front so that callers can set security fields without first
                /// creating a descriptor.
                /// </summary>
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();

                public Byte ScanType
                {
                    get { return m_scanType; }
                    set { m_scanType = value; }
                }
                public UInt32 ScanChannels
                {
                    get { return m_scanChannels; }
                    set { m_scanChannels = value; }
                }
                public Byte ScanDuration
                {
                    get { return m_scanDuration; }
                    set { m_scanDuration = value; }
                }
                public Byte ChannelPage
                {
                    get { return m_channelPage; }
                    set { m_channelPage = value; }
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
                /// Non-null from construction so that the request can be populated immediately.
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
            /// Setting the opcode here means a request built this way always carries the SCAN
            /// request code.
            /// </summary>
            public MlmeScanRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_SCAN_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // The decoded container replaces the one from the constructor, including its
                // payload and opcode.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                // Serialises the whole fixed-layout container, header and payload together.
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // Returns a fixed label without any scan parameters.
                return String.Format("MLME-SCAN.request");
            }
        }
	}
}
