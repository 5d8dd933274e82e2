/*
 * Builds the MLME-RX-ENABLE.request message, whose payload is a defer flag byte followed by two
 * 32-bit values for the receive-on time and duration. The constructor creates the container with
 * the RX-ENABLE request opcode and an empty payload for the caller to fill through Data before
 * calling StructToBytes. BytesToStruct replaces the container with a decoded one.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// The MLME-RX-ENABLE.request primitive allows the next higher layer to request that the receiver is enabled for a fixed duration.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeRxEnableRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// A byte followed by two UInt32 values, with Pack = 1 so that the 32-bit fields
                /// directly follow the single byte without padding.
                /// </summary>
                private Byte m_deferPermit;
                private UInt32 m_rxOnTime;
                private UInt32 m_rxOnDuration;

                public Byte DeferPermit
                {
                    get { return m_deferPermit; }
                    set { m_deferPermit = value; }
                }
                public UInt32 RxOnTime
                {
                    get { return m_rxOnTime; }
                    set { m_rxOnTime = value; }
                }
                public UInt32 RxOnDuration
                {
                    get { return m_rxOnDuration; }
                    set { m_rxOnDuration = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Created together with the container so that all three fields can be set right
                /// away.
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
            /// The opcode is fixed here, so a caller only supplies the payload values.
            /// </summary>
            public MlmeRxEnableRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_RXENABLE_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Replaces the container and its opcode with what the bytes contain.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // Returns only the label; time and duration values are not shown.
                return String.Format("MLME-RX-ENABLE.request");
            }
        }
	}
}
