/*
 * Holds the MLME-GET.confirm reply, whose attribute value has variable length. The fixed part
 * (status, attribute id, attribute index) is read and written through the container's marshalled
 * layout. The value bytes are split off from, or appended after, that fixed part. Both directions
 * compute the fixed size the same way: the marshalled container size minus ProtocolHdlc.SduLength.
 * This keeps decoding and encoding symmetric. The container exists only after BytesToStruct, so
 * Header is null and Data throws until then.
 */
using System;
using System.Runtime.InteropServices;
using BriraVo.Communication;

namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// MLME-GET.confirm primitive reports the results of an information request operation about a given attribute in the PIB attribute.
    /// </summary>
    public partial class ProtocolHdlc
    {
        [Serializable]
        public class MlmeGetConfirm : ADataSet, IMacMessage
        {
            /*  Resizeable struct */
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Status, attribute id and index have getters only, so they are set solely by
                /// decoding raw bytes.
                /// </summary>
                private Byte m_status;
                private Byte m_pibAttribute;
                private Byte m_pibAttributeIndex;
                private Byte[] m_pibAttributeValue;

                public Byte Status
                {
                    get { return m_status; }
                }
                public Byte PibAttribute
                {
                    get { return m_pibAttribute; }
                }
                public Byte PibAttributeIndex 
                { 
                    get { return m_pibAttributeIndex; }
                }
                /// <summary>
                /// Has a setter because BytesToStruct fills the value after the fixed part has been
                /// decoded. StructToBytes needs it non-null.
                /// </summary>
                public Byte[] PibAttributeValue
                {
                    get { return m_pibAttributeValue; }
                    set { m_pibAttributeValue = value; }
                }
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class DataContainer : MacHeader
            {
                internal CData Data = null;
            }

            public MacHeader Header
            {
                get { return m_dataContainer; }
            }

            private DataContainer m_dataContainer = null;

            public CData Data
            {
                get { return m_dataContainer.Data; }
            }

            public MlmeGetConfirm() { }

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // The fixed part of the message is the marshalled container size with SduLength
                // subtracted, so the value bytes are not counted. For example, if that gives 6 and
                // rawData holds 9 bytes, bytes 0–5 are decoded as header and the last 3 become the
                // value. rawData must hold at least headerSz bytes, or Array.Copy throws an
                // ArgumentException.
                Int32 headerSz = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;
                Byte[] headerBytes = new Byte[headerSz];

                Array.Copy(rawData, headerBytes, headerBytes.Length);

                // Only the fixed part is handed to the struct conversion, so the variable tail
                // cannot shift the marshalled fields.
                m_dataContainer = FixedPartToStruct<DataContainer>(headerBytes);
                // Everything after the fixed part becomes the value. It is empty when rawData is
                // exactly headerSz long.
                Data.PibAttributeValue = new Byte[rawData.Length - headerBytes.Length];
                Array.Copy(rawData, headerBytes.Length, Data.PibAttributeValue, 0, (rawData.Length - headerBytes.Length));
            }

            public override Byte[] StructToBytes()
            {
                Int32 headerSz = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;

                // The output length is the fixed part plus the value length. Only the first
                // headerSz bytes of the full marshalled container are kept, and the value is
                // appended directly after them.
                Byte[] rawData = new Byte[headerSz + Data.PibAttributeValue.Length];
                Array.Copy(StructToBytes<DataContainer>(m_dataContainer), rawData, headerSz);
                Array.Copy(Data.PibAttributeValue, 0, rawData, headerSz, rawData.Length - headerSz);

                return rawData;
            }

            public override string ToString()
            {
                // The index is pre-converted to a hex string, so the X2 specifier has no effect on
                // it and it appears unpadded. The value prints as dash-separated hex pairs such as
                // 01-0A-FF. The length is shown in hex, so 16 bytes appear as 10.
                return String.Format(
                    "----------- MLME-GET.confirm ----------- \n Status {0:X2}, PibAttribute 0x{1:X2}, PibAttributeIndex 0x{2:X2}, PibAttributeValue 0x{3:X2}, PibAttributeValue length 0x{4:X2}",
                    MacEnumeration[Data.Status], Data.PibAttribute, Data.PibAttributeIndex.ToString("X"), BitConverter.ToString(Data.PibAttributeValue), Data.PibAttributeValue.Length);
            }
        }
	}
}
