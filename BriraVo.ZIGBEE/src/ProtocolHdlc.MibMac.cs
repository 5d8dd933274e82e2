/*
 * Wraps MAC attributes of the MIB as typed messages for the HDLC protocol layer. Each nested
 * message class holds a packed Container, derived from MibHeader, that adds one Value field sized
 * to the attribute (byte, ushort, uint or ulong). The parameterless constructor leaves that
 * container empty, so BytesToStruct must fill it from received bytes. The byte-taking constructor
 * instead allocates the container and stamps it as a set request for its attribute id.
 * StructToBytes hands the same container to the inherited ADataSet serializer, and the message
 * classes share no state with each other.
 */
namespace BriraVo.ZIGBEE
{
    using BriraVo.Communication;
    using BriraVo.Communication.Parse.HDLC;
    using System;
    using System.Runtime.InteropServices;

    public partial class ProtocolHdlc : AHdlcProtocol
    {
        public partial class MibMessage_MAC_BEACON_PAYLOAD_LENGTH : ADataSet, IMibMessage
        {
            /// <summary>
            /// Sequential layout with Pack = 1 keeps fields in declaration order with no padding,
            /// so this container adds exactly one byte to what it inherits from MibHeader.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                /// <summary>
                /// Its type fixes the width this attribute adds to the serialized message; widening
                /// it changes the byte count produced and consumed.
                /// </summary>
                internal byte Value;           
            }
        }

        /// <summary>macBeaconOrder </summary>
        [Serializable]
        public class MibMessage_MAC_BEACON_ORDER : ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed so the marshalled form is the inherited header fields plus this single byte,
            /// with no alignment gaps.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            /// <summary>
            /// Null after the parameterless constructor until BytesToStruct assigns it; Header,
            /// Value and StructToBytes all read through this field, so they need one of those two
            /// paths first.
            /// </summary>
            Container m_container;
            /// <summary>
            /// Returns the container itself typed as MibHeader, so setting Opcode or ObjectId
            /// through it changes what StructToBytes writes.
            /// </summary>
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Reads and writes straight through to the container, so the change is serialized with
            /// no extra step.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Used when decoding: create the instance, then call BytesToStruct before touching
            /// Value or Header.
            /// </summary>
            public MibMessage_MAC_BEACON_ORDER()
            {

            }
            /// <summary>
            /// The argument's value is never read; passing any byte only selects this overload. For
            /// example, new MibMessage_MAC_BEACON_ORDER(0) yields a set request with ObjectId
            /// MIB_MAC_BEACON_ORDER_ID and Value 0, since a new field starts at zero.
            /// </summary>
            public MibMessage_MAC_BEACON_ORDER(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BEACON_ORDER_ID;
            }
            /// <summary>
            /// Replaces the container with one built by the base class's generic helper, so a
            /// Header reference taken earlier keeps pointing at the previous container.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Serializes whatever the container currently holds, including any header edits made
            /// through Header.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// X2 pads to two hex digits: Value 3 prints "MAC_BEACON_ORDER: 0x03".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_BEACON_ORDER: 0x{0:X2}", Value);
            }
        }

        /// <summary>macBeaconTxTime </summary>
        [Serializable]
        public class MibMessage_MAC_BEACON_TX_TIME : ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed so the four-byte uint sits directly after the inherited header fields with no
            /// padding before it.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal uint Value;           
            }

            /// <summary>
            /// Same lifecycle as every container here: null until either the allocating constructor
            /// or BytesToStruct sets it.
            /// </summary>
            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// A full 32-bit field; no range is checked here, so any uint written goes out
            /// unchanged.
            /// </summary>
            public uint Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_BEACON_TX_TIME()
            {

            }
            /// <summary>
            /// Marks the new message as a set request for MIB_MAC_BEACON_TX_TIME_ID; DoAllocate
            /// itself is ignored.
            /// </summary>
            public MibMessage_MAC_BEACON_TX_TIME(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BEACON_TX_TIME_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decodes with Container as the target type, which determines how many bytes the
                // helper maps for this attribute.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// X8 always prints eight digits: Value 0x1F4 becomes "MAC_BEACON_TX_TIME: 0x000001F4".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_BEACON_TX_TIME: 0x{0:X8}", Value);
            }
        }

        /// <summary>macBsn </summary>
        [Serializable]
        public class MibMessage_MAC_BSN : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte value after the inherited header, packed with no padding.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            /// <summary>
            /// Must be set by the allocating constructor or BytesToStruct before Value, Header or
            /// StructToBytes are used.
            /// </summary>
            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_BSN()
            {

            }
            /// <summary>
            /// Stamps Opcode as a set request and ObjectId as MIB_MAC_BSN_ID; Value stays 0 until
            /// assigned.
            /// </summary>
            public MibMessage_MAC_BSN(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BSN_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Two-digit hex, so 255 prints "MAC_BSN: 0xFF".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_BSN: 0x{0:X2}", Value);
            }
        }

        /// <summary>macCoordExtendedAddress </summary>
        [Serializable]
        public class MibMessage_MAC_COORD_EXTENDED_ADDRESS : ADataSet, IMibMessage
        {
            /// <summary>
            /// The ulong makes this the widest container in the file: eight bytes of value after
            /// the inherited header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal ulong Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Carries the whole 64-bit value as one number rather than a byte array, so its byte
            /// order on the wire is whatever the base serializer produces for a ulong.
            /// </summary>
            public ulong Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_COORD_EXTENDED_ADDRESS()
            {

            }
            /// <summary>
            /// Fills in the set opcode and MIB_MAC_COORD_EXTENDED_ADDRESS_ID; the value stays zero
            /// until assigned.
            /// </summary>
            public MibMessage_MAC_COORD_EXTENDED_ADDRESS(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_COORD_EXTENDED_ADDRESS_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// X16 pads to sixteen digits: Value 0xABC prints "MAC_COORD_EXTENDED_ADDRESS:
            /// 0x0000000000000ABC".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_COORD_EXTENDED_ADDRESS: 0x{0:X16}", Value);
            }
        }

        /// <summary>macCoordShortAddress </summary>
        [Serializable]
        public class MibMessage_MAC_COORD_SHORT_ADDRESS : ADataSet, IMibMessage
        {
            /// <summary>
            /// Two-byte ushort value after the inherited header, packed with no padding.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal ushort Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Any 16-bit value is accepted; nothing here reserves or checks special addresses.
            /// </summary>
            public ushort Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_COORD_SHORT_ADDRESS()
            {

            }
            /// <summary>
            /// Creates the container as a set request for MIB_MAC_COORD_SHORT_ADDRESS_ID.
            /// </summary>
            public MibMessage_MAC_COORD_SHORT_ADDRESS(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_COORD_SHORT_ADDRESS_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// X4 gives four digits: Value 0x12 prints "MAC_COORD_SHORT_ADDRESS: 0x0012".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_COORD_SHORT_ADDRESS: 0x{0:X4}", Value);
            }
        }

        /// <summary>macDsn </summary>
        [Serializable]
        public class MibMessage_MAC_DSN : ADataSet, IMibMessage
        {
            /// <summary>
            /// Single byte after the inherited header; the layout attributes keep the size exact.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            /// <summary>
            /// Null until the allocating constructor or BytesToStruct runs.
            /// </summary>
            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_DSN()
            {

            }
            /// <summary>
            /// Set opcode plus MIB_MAC_DSN_ID; Value starts at 0.
            /// </summary>
            public MibMessage_MAC_DSN(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_DSN_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Swaps in a freshly decoded container, discarding any Value set before this call.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            public override string ToString()
            {
                return string.Format("MAC_DSN: 0x{0:X2}", Value);
            }
        }

        /// <summary>macGtsPermit </summary>
        [Serializable]
        public class MibMessage_MAC_GTS_PERMIT : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte container; the value is kept as a raw byte, not a bool.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Any byte is stored as is; no mapping to true or false happens here.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_GTS_PERMIT()
            {

            }
            /// <summary>
            /// Builds a set request for MIB_MAC_GTS_PERMIT_ID with Value 0.
            /// </summary>
            public MibMessage_MAC_GTS_PERMIT(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_GTS_PERMIT_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Shows the raw byte, so a stored 1 prints "MAC_GTS_PERMIT: 0x01".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_GTS_PERMIT: 0x{0:X2}", Value);
            }
        }

        /// <summary>macMaxCsmaBackoffs </summary>
        [Serializable]
        public class MibMessage_MAC_MAX_CSMA_BACKOFFS : ADataSet, IMibMessage
        {
            /// <summary>
            /// Single-byte value after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// No bounds are applied; the byte is written as given.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_MAX_CSMA_BACKOFFS()
            {

            }
            /// <summary>
            /// Set opcode and MIB_MAC_MAX_CSMA_BACKOFFS_ID are fixed here.
            /// </summary>
            public MibMessage_MAC_MAX_CSMA_BACKOFFS(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_MAX_CSMA_BACKOFFS_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 4 prints "MAC_MAX_CSMA_BACKOFFS: 0x04".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MAX_CSMA_BACKOFFS: 0x{0:X2}", Value);
            }
        }

        /// <summary>macMinBe </summary>
        [Serializable]
        public class MibMessage_MAC_MIN_BE : ADataSet, IMibMessage
        {
            /// <summary>
            /// One byte after the inherited header fields.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Stored and serialized unchecked, so its relation to the value in
            /// MibMessage_MAC_MAX_BE is not enforced here.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_MIN_BE()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_MIN_BE_ID; Value begins at 0.
            /// </summary>
            public MibMessage_MAC_MIN_BE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_MIN_BE_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 3 prints "MAC_MIN_BE: 0x03".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MIN_BE: 0x{0:X2}", Value);
            }
        }

        /// <summary>macPanId </summary>
        [Serializable]
        public class MibMessage_MAC_PAN_ID : ADataSet, IMibMessage
        {
            /// <summary>
            /// Two-byte ushort after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal ushort Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// The full ushort range is accepted without checks.
            /// </summary>
            public ushort Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_PAN_ID()
            {

            }
            /// <summary>
            /// Set opcode and MIB_MAC_PAN_ID_ID; the doubled suffix is the enum member's name as it
            /// stands.
            /// </summary>
            public MibMessage_MAC_PAN_ID(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_PAN_ID_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// X4 pads: Value 0x1A2B prints "MAC_PAN_ID: 0x1A2B", and 0x5 prints "MAC_PAN_ID:
            /// 0x0005".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_PAN_ID: 0x{0:X4}", Value);
            }
        }

        /// <summary>macPromiscuousMode </summary>
        [Serializable]
        public class MibMessage_MAC_PROMISCUOUS_MODE : ADataSet, IMibMessage
        {
            /// <summary>
            /// Raw byte after the header; the layout keeps it one byte wide.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// A byte rather than a bool, so values other than 0 and 1 pass through unchanged.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_PROMISCUOUS_MODE()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_PROMISCUOUS_MODE_ID, Value 0 until assigned.
            /// </summary>
            public MibMessage_MAC_PROMISCUOUS_MODE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_PROMISCUOUS_MODE_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            public override string ToString()
            {
                return string.Format("MAC_PROMISCUOUS_MODE: 0x{0:X2}", Value);
            }
        }

        /// <summary>macRxOnWhileIdle </summary>
        [Serializable]
        public class MibMessage_MAC_RX_ON_WHILE_IDLE : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte flag value after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Stored as a raw byte, so any value from 0 to 255 is serialized as is.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_RX_ON_WHILE_IDLE()
            {

            }
            /// <summary>
            /// Stamps the set opcode and MIB_MAC_RX_ON_WHILE_IDLE_ID.
            /// </summary>
            public MibMessage_MAC_RX_ON_WHILE_IDLE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_RX_ON_WHILE_IDLE_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 1 prints "MAC_RX_ON_WHILE_IDLE: 0x01".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_RX_ON_WHILE_IDLE: 0x{0:X2}", Value);
            }
        }

        /// <summary>macShortAddress </summary>
        [Serializable]
        public class MibMessage_MAC_SHORT_ADDRESS : ADataSet, IMibMessage
        {
            /// <summary>
            /// Two-byte ushort value after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal ushort Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// No value is reserved or checked here.
            /// </summary>
            public ushort Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_SHORT_ADDRESS()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_SHORT_ADDRESS_ID with a zero value.
            /// </summary>
            public MibMessage_MAC_SHORT_ADDRESS(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_SHORT_ADDRESS_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 0xFFFE prints "MAC_SHORT_ADDRESS: 0xFFFE".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_SHORT_ADDRESS: 0x{0:X4}", Value);
            }
        }

        /// <summary>macSuperframeOrder </summary>
        [Serializable]
        public class MibMessage_MAC_SUPERFRAME_ORDER : ADataSet, IMibMessage
        {
            /// <summary>
            /// Single byte after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Unchecked, including against the beacon order value.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_SUPERFRAME_ORDER()
            {

            }
            /// <summary>
            /// Set opcode and MIB_MAC_SUPERFRAME_ORDER_ID.
            /// </summary>
            public MibMessage_MAC_SUPERFRAME_ORDER(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_SUPERFRAME_ORDER_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 15 prints "MAC_SUPERFRAME_ORDER: 0x0F".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_SUPERFRAME_ORDER: 0x{0:X2}", Value);
            }
        }

        /// <summary>macTransactionPersistenceTime </summary>
        [Serializable]
        public class MibMessage_MAC_TRANSACTION_PERSISTENCE_TIME : ADataSet, IMibMessage
        {
            /// <summary>
            /// Two-byte ushort after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal ushort Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// The full 16-bit range is accepted.
            /// </summary>
            public ushort Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_TRANSACTION_PERSISTENCE_TIME()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_TRANSACTION_PERSISTENCE_TIME_ID.
            /// </summary>
            public MibMessage_MAC_TRANSACTION_PERSISTENCE_TIME(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_TRANSACTION_PERSISTENCE_TIME_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 500 prints "MAC_TRANSACTION_PERSISTENCE_TIME: 0x01F4".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_TRANSACTION_PERSISTENCE_TIME: 0x{0:X4}", Value);
            }
        }

        /// <summary>macAssociatedPanCoord </summary>
        [Serializable]
        public class MibMessage_MAC_ASSOCIATED_PAN_COORD : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte value after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// A raw byte; nothing here limits it to 0 or 1.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_ASSOCIATED_PAN_COORD()
            {

            }
            /// <summary>
            /// Set opcode and MIB_MAC_ASSOCIATED_PAN_COORD_ID.
            /// </summary>
            public MibMessage_MAC_ASSOCIATED_PAN_COORD(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_ASSOCIATED_PAN_COORD_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            public override string ToString()
            {
                return string.Format("MAC_ASSOCIATED_PAN_COORD: 0x{0:X2}", Value);
            }
        }

        /// <summary>macMaxBe </summary>
        [Serializable]
        public class MibMessage_MAC_MAX_BE : ADataSet, IMibMessage
        {
            /// <summary>
            /// Single byte after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal byte Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Stored unchecked and independent of the minimum value held by MibMessage_MAC_MIN_BE.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_MAX_BE()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_MAX_BE_ID.
            /// </summary>
            public MibMessage_MAC_MAX_BE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_MAX_BE_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 5 prints "MAC_MAX_BE: 0x05".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MAX_BE: 0x{0:X2}", Value);
            }
        }

        /// <summary>macMaxFrameTotalWaitTime </summary>
        [Serializable]
        public class MibMessage_MAC_MAX_FRAME_TOTAL_WAIT_TIME : ADataSet, IMibMessage
        {
            /// <summary>
            /// Four-byte uint after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            class Container : MibHeader
            {
                internal uint Value;           
            }

            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// The full 32-bit range, written unchanged.
            /// </summary>
            public uint Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_MAX_FRAME_TOTAL_WAIT_TIME()
            {

            }
            /// <summary>
            /// Set opcode and MIB_MAC_MAX_FRAME_TOTAL_WAIT_TIME_ID.
            /// </summary>
            public MibMessage_MAC_MAX_FRAME_TOTAL_WAIT_TIME(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_MAX_FRAME_TOTAL_WAIT_TIME_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }
            /// <summary>
            /// Value 1220 prints "MAC_MAX_FRAME_TOTAL_WAIT_TIME: 0x000004C4".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MAX_FRAME_TOTAL_WAIT_TIME: 0x{0:X8}", Value);
            }
        }

        /// <summary>macMaxFrameRetries </summary>
        [Serializable]
        public partial class MibMessage_MAC_MAX_FRAME_RETRIES : ADataSet, IMibMessage
        {
            /// <summary>
            /// Typed as this class's nested Container, whose Value is read as a byte below; null
            /// until the allocating constructor or BytesToStruct sets it.
            /// </summary>
            Container m_container;
            public MibHeader Header
            {
                get { return m_container; }
            }
            /// <summary>
            /// Exposed as a byte, so the container's Value field must stay byte-compatible for this
            /// accessor to compile.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            public MibMessage_MAC_MAX_FRAME_RETRIES()
            {

            }
            /// <summary>
            /// Set request for MIB_MAC_MAX_FRAME_RETRIES_ID; the argument is ignored.
            /// </summary>
            public MibMessage_MAC_MAX_FRAME_RETRIES(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_MAX_FRAME_RETRIES_ID;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Reassigns the container from the decoded bytes, replacing any earlier one.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override byte[] StructToBytes()
            {
                // Serializes the current container; on an instance built with the parameterless
                // constructor, BytesToStruct must run first.
                return StructToBytes(m_container);
            }
        }
    }
}
