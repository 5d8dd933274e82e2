/*
 * Carries the MLME-DISASSOCIATE.indication payload: a 64-bit device address, a reason byte and a
 * security descriptor, placed after the MAC header in a private container. BytesToStruct replaces
 * the whole container with one decoded from raw bytes, and StructToBytes serialises it back
 * through the base class's generic conversion. Header and Data are read-only views of that one
 * container, so they have values only after BytesToStruct has run.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
	/// <summary>
	/// The MLME-DISASSOCIATE.indication primitive is used to send disassociation information to the applications.
	/// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeDisassociateIndication : BriraVo.Communication.ADataSet, IMacMessage
        {
            /// <summary>
            /// Payload fields in wire order, address first, then the reason byte, then the security
            /// descriptor, packed with no padding.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                private UInt64 m_deviceAddr;
                private Byte m_disassociateReason;
                /// <summary>
                /// Pre-created so that a new payload has a usable security descriptor instead of
                /// null.
                /// </summary>
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();

                public UInt64 DeviceAddr
                {
                    get { return m_deviceAddr; }
                    set { m_deviceAddr = value; }
                }
                public Byte DisassociateReason
                {
                    get { return m_disassociateReason; }
                    set { m_disassociateReason = value; }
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
                /// Null until decoding fills it in, so Data has no payload on a container that was
                /// never decoded.
                /// </summary>
                internal CData Data = null;
            }

            /// <summary>
            /// Null after construction, because the constructor creates nothing; BytesToStruct is
            /// the only method here that assigns it.
            /// </summary>
            private Container m_container;
            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            public MlmeDisassociateIndication()
            {
            }

            /// <summary>
            /// Replaces the entire container, header included, with the decoded one, so any earlier
            /// Header or Data references go stale.
            /// </summary>
            public override void BytesToStruct(ref Byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            /// <summary>
            /// With X2 on a UInt64 address, the value is padded to two digits but otherwise printed
            /// in full. For example, an address of 0x1122334455667788 prints as all 16 hex digits.
            /// Throws while Data is still null.
            /// </summary>
            public override string ToString()
            {
                return String.Format(
                        "----------- MLME-DIASSOCIATE.indication ----------- \n DeviceAddr 0x{0:X2}, DisassociateReason 0x{1:X2}, SecurityLevel 0x{2:X2}, KeyIdMode 0x{3:X2}, KeySource 0x{4:X2}, KeyIndex 0x{5:X2}",
                        Data.DeviceAddr, Data.DisassociateReason, Data.SecDesc.SecurityLevel, Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
            }
        }
	}
}
