/*
 * Builds the MLME-RESET.request message, whose payload is the single SetDefaultPib byte. The
 * constructor creates the container with the RESET request opcode and an empty payload, so a
 * caller sets SetDefaultPib through Data and then calls StructToBytes. BytesToStruct replaces the
 * container, opcode included, with a decoded one.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// MLME-RESET.request primitive allows the next higher layer to request that the MLME performs a reset operation.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeResetRequest : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// The only payload byte, and it defaults to zero until set.
                /// </summary>
                private Byte m_setDefaultPib;

                public Byte SetDefaultPib
                {
                    get { return m_setDefaultPib; }
                    set { m_setDefaultPib = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Allocated with the container so that Data is usable right after construction.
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
            /// Stamping the opcode here means every request built through this constructor carries
            /// the RESET request code.
            /// </summary>
            public MlmeResetRequest()
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MacOpcode.MLME_RESET_REQ_OPCODE;
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Overwrites the constructor's container, including its opcode, with the decoded
                // bytes.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // Returns a fixed label and does not include the SetDefaultPib value.
                return String.Format("MLME-RESET.request");
            }
        } 
    }
}
