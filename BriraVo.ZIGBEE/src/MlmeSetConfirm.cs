/*
 * Holds the MLME-SET.confirm reply: a status byte plus the attribute id and index it refers to,
 * after the MAC header. BytesToStruct creates the container from raw bytes and StructToBytes
 * converts it back. Header and Data are views of that container, so they have values only after
 * decoding.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// This implements data definition and conversion for MLME-SET.confirm.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeSetConfirm : BriraVo.Communication.ADataSet, IMacMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Three single-byte fields (status, attribute id, index) packed consecutively
                /// after the header.
                /// </summary>
                private Byte m_status;
                private Byte m_pibAttribute;
                private Byte m_pibAttributeIndex;

                public Byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }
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
                /// Null until a decoded container is installed.
                /// </summary>
                internal CData Data = null;
            }

            /// <summary>
            /// Not set by the constructor, so Header is null and Data throws before BytesToStruct.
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

            public MlmeSetConfirm()
            {
            }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Replaces any earlier container with the decoded one.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            public override string ToString()
            {
                // The status is shown through MacEnumeration and the attribute id and index as
                // two-digit hex, so an index of 5 prints as 05. Requires decoded Data.
                return String.Format(
                        "----------- MLME-SET.confirm ----------- \n Status {0:X2}, PIB Attribute 0x{1:X2}, PIB Attribute Index 0x{2:X2}",
                        MacEnumeration[Data.Status], Data.PibAttribute, Data.PibAttributeIndex);
            }
        }
	}
}
