/*
 * Holds the MLME-RESET.confirm reply, a single status byte after the MAC header. The container is
 * created only by BytesToStruct, which decodes raw bytes into it. StructToBytes serialises the
 * current container back. Header and Data read that one container, so both depend on BytesToStruct
 * having run.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// This implements data definition and conversion for MLME-RESET.confirm.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeResetConfirm : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Sole payload field, placed immediately after the header fields with no padding.
                /// </summary>
                private Byte m_status;

                public Byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                /// <summary>
                /// Null until the container is produced by decoding.
                /// </summary>
                internal CData Data = null;
            }

            /// <summary>
            /// Unassigned by the constructor, so Header is null and Data throws until BytesToStruct
            /// runs.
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

            public MlmeResetConfirm()
            {
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Any previously held container is replaced, not merged.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // The status is mapped through MacEnumeration for display. Requires decoded Data.
                return String.Format(
                        "----------- MLME-RESET.confirm ----------- \n Status {0:X2}",
                        MacEnumeration[Data.Status]);
            }
        }
	}
}
