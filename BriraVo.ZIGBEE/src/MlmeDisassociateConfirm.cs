/*
 * Describes the MLME-DISASSOCIATE.confirm payload and renders it as readable text. The payload is
 * a status byte followed by the address descriptor of the device concerned, nested after the MAC
 * header in a private container. The Data property reads through that container, so it yields
 * values only once a container holding decoded data is in place.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// This implements data definition and conversion for MLME-DISASSOCIATE.confirm.
    /// </summary>
    public partial class ProtocolHdlc
    {
        public partial class MlmeDisassociateConfirm : BriraVo.Communication.ADataSet, IMacMessage
        {
            /// <summary>
            /// Payload fields in marshalled order: the status byte first, then the device address
            /// descriptor, with Pack = 1 leaving no padding between them.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                private Byte m_status;
                /// <summary>
                /// Starts as an empty descriptor so that a newly built payload never exposes a null
                /// address.
                /// </summary>
                private MacAddrDescriptor m_deviceAddrDesc = new MacAddrDescriptor();

                public Byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }
                public MacAddrDescriptor DeviceAddrDesc
                {
                    get { return m_deviceAddrDesc; }
                    set { m_deviceAddrDesc = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Stays null until a decoded container takes this one's place, so Data is null on
                /// a freshly constructed container.
                /// </summary>
                internal CData Data = null;
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            /// <summary>
            /// Needs decoded Data, because with Data null the first member access throws a
            /// NullReferenceException. The status goes through the MacEnumeration lookup instead of
            /// being printed as a raw byte. The X2 address fields pad to at least two hex digits
            /// and still show every digit of a wider value.
            /// </summary>
            public override string ToString()
            {
                return String.Format(
                        "----------- MLME-DISASSOCIATE.confirm ----------- \n Status {0:X2}, DeviceAddrMode 0x{1:X2}, DevicePanIdD 0x{2:X2},DeviceAddr 0x{3:X2}",
                        MacEnumeration[Data.Status], Data.DeviceAddrDesc.AddrMode, Data.DeviceAddrDesc.PanId, Data.DeviceAddrDesc.Addr);
            }
        }
	}
}
