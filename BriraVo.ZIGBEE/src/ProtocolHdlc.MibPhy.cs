/*
 * Defines, inside ProtocolHdlc, fixed-layout records for reading and writing MIB attributes: two
 * MAC descriptor records and one message type per PHY or MAC attribute. Each message keeps a
 * private Container that extends MibHeader with a single Value, and exposes it through a Header
 * property and a typed Value property. To build a message for sending, use the byte constructor,
 * which fills in the set opcode and the attribute's object id. To receive, use the parameterless
 * constructor and then BytesToStruct, which swaps in a container decoded by the ADataSet helper.
 * StructToBytes turns the current container back into bytes, and ToString gives a hex view of
 * Value.
 */
using System;
using System.Runtime.InteropServices;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
    public partial class ProtocolHdlc : AHdlcProtocol
    {
        #region MacKeyDescriptor
        public partial class MacKeyDescriptor : ADataSet
        {
            #region Container
            /// <summary>
            /// Wraps one CData record; sequential layout with Pack = 1 keeps members in declaration
            /// order with no padding bytes.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container
            {
                #region members

                /// <summary>
                /// Created together with the container, so a freshly built container never has a
                /// null Data.
                /// </summary>
                internal CData Data = new CData();

                #endregion
            }
            #endregion

            #region CData
            public partial class CData
            {
                #region LookupDataDevice
                /// <summary>
                /// First of two lookup-data slots; SizeConst of 9 matches the initializer, so the
                /// array and its marshaled size agree at nine bytes.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
                private byte[] m_lookupData_0 = new byte[9];
                /// <summary>
                /// Size byte paired with m_lookupData_0 and declared right after it, so the two
                /// stay together in field order.
                /// </summary>
                private byte m_lookupDataSize_0;
                #endregion

                #region LookupDataDevice
                /// <summary>
                /// Second lookup-data slot, with the same 9-byte shape as the first; the _1 fields
                /// mirror the _0 fields one for one.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
                private byte[] m_lookupData_1 = new byte[9];
                private byte m_lookupDataSize_1;
                #endregion

                /// <summary>
                /// Entries count for the lookup list, kept as its own byte apart from the two slots
                /// (_0 and _1) that give the list its storage.
                /// </summary>
                private byte m_keyIdLookupListEntries;
                /// <summary>
                /// Device-list fields come as two triples of handle, unique-device byte and
                /// blacklisted byte, suffixed _0 and _1, followed by their own entries count.
                /// </summary>
                private byte m_deviceDescriptorHandle_0;
                private byte m_uniqueDevice_0;
                private byte m_blacklisted_0;
                private byte m_deviceDescriptorHandle_1;
                private byte m_uniqueDevice_1;
                private byte m_blacklisted_1;
                private byte m_keyDeviceListEntries;
                #region KeyUsageDescriptor
                /// <summary>
                /// Usage-list fields come as two pairs of frame type and command frame identifier,
                /// followed by the usage-list entries count.
                /// </summary>
                private byte m_frameType_0;
                private byte m_commandFrameIdentifier_0;
                private byte m_frameType_1;
                private byte m_commandFrameIdentifier_1;
                private byte m_keyUsageListEntries;
                #endregion
                /// <summary>
                /// Has no initializer, so Key is null until a caller assigns an array; SizeConst
                /// declares 16 bytes for the marshaled form, so assigned arrays should be 16 long.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                private byte[] m_key;

                /// <summary>
                /// The byte accessors that follow store and return values as given; none checks or
                /// converts, so any byte 0–255 is accepted.
                /// </summary>
                public byte Blacklisted_0
                {
                    get { return m_blacklisted_0; }
                    set { m_blacklisted_0 = value; }
                }

                public byte DeviceDescriptorHandle_1
                {
                    get { return m_deviceDescriptorHandle_1; }
                    set { m_deviceDescriptorHandle_1 = value; }
                }

                public byte UniqueDevice_1
                {
                    get { return m_uniqueDevice_1; }
                    set { m_uniqueDevice_1 = value; }
                }

                public byte Blacklisted_1
                {
                    get { return m_blacklisted_1; }
                    set { m_blacklisted_1 = value; }
                }

                /// <summary>
                /// The count is not tied in code to the two device triples; keeping it consistent
                /// with the filled slots is up to the caller.
                /// </summary>
                public byte KeyDeviceListEntries
                {
                    get { return m_keyDeviceListEntries; }
                    set { m_keyDeviceListEntries = value; }
                }

                public byte FrameType_0
                {
                    get { return m_frameType_0; }
                    set { m_frameType_0 = value; }
                }

                public byte CommandFrameIdentifier_0
                {
                    get { return m_commandFrameIdentifier_0; }
                    set { m_commandFrameIdentifier_0 = value; }
                }

                public byte FrameType_1
                {
                    get { return m_frameType_1; }
                    set { m_frameType_1 = value; }
                }

                public byte CommandFrameIdentifier_1
                {
                    get { return m_commandFrameIdentifier_1; }
                    set { m_commandFrameIdentifier_1 = value; }
                }

                /// <summary>
                /// Like the other counts, this is a plain byte with no check against the two usage
                /// pairs above.
                /// </summary>
                public byte KeyUsageListEntries
                {
                    get { return m_keyUsageListEntries; }
                    set { m_keyUsageListEntries = value; }
                }

                /// <summary>
                /// The getter returns the stored array itself rather than a copy, so changing its
                /// bytes changes the record; the setter keeps whatever array is passed, null
                /// included.
                /// </summary>
                public byte[] Key
                {
                    get { return m_key; }
                    set { m_key = value; }
                }
            }
            #endregion
        }
        #endregion

        #region MacSecurityLevelDescriptor
        /// <summary>
        /// Four byte fields in one packed record, so the data part is four bytes long; unlike the
        /// MIB messages, it carries no MibHeader.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MacSecurityLevelDescriptor : ADataSet
        {
            #region Container
            /// <summary>
            /// Set in the constructor and replaced on every BytesToStruct call, so Data always
            /// reads from the latest container.
            /// </summary>
            private Container m_container;
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container
            {
                #region members

                /// <summary>
                /// Allocated with the container, so FrameType and the other fields can be used
                /// right after construction.
                /// </summary>
                internal CData Data = new CData();

                #endregion
            }
            #endregion

            #region CData
            /// <summary>
            /// Sequential with Pack = 1, so its four bytes go in the order FrameType,
            /// CommandFrameIdentifier, SecurityMinimum, DeviceOverrideSecurityMinimum.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region private members
                private byte m_frameType;
                private byte m_commandFrameIdentifier;
                private byte m_securityMinimum;
                /// <summary>
                /// Last of the four bytes; with all-zero defaults, a new record serializes as four
                /// zero bytes.
                /// </summary>
                private byte m_deviceOverrideSecurityMinimum;
                #endregion

                #region Properties
                public byte FrameType
                {
                    get { return m_frameType; }
                    set { m_frameType = value; }
                }

                public byte CommandFrameIdentifier
                {
                    get { return m_commandFrameIdentifier; }
                    set { m_commandFrameIdentifier = value; }
                }

                public byte SecurityMinimum
                {
                    get { return m_securityMinimum; }
                    set { m_securityMinimum = value; }
                }

                public byte DeviceOverrideSecurityMinimum
                {
                    get { return m_deviceOverrideSecurityMinimum; }
                    set { m_deviceOverrideSecurityMinimum = value; }
                }
                #endregion
            }
            #endregion

            #region Properties
            /// <summary>
            /// Returns the live CData of the current container. Edits through it show up in
            /// StructToBytes, but a reference taken before BytesToStruct still points at the
            /// replaced container.
            /// </summary>
            public CData Data
            {
                get { return m_container.Data; }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// Allocates the container up front, so this type needs no special constructor before
            /// Data or StructToBytes can be used, unlike the MIB messages.
            /// </summary>
            public MacSecurityLevelDescriptor()
                : base()
            {
                m_container = new Container();
            }
            #endregion

            public override void BytesToStruct(ref byte[] rawData)
            {
                // The decoded container replaces the old one wholesale; rawData is passed by
                // reference, so any change the helper makes to that reference reaches the caller.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                // Serializes the whole container, which here holds only the CData record.
                return StructToBytes(m_container);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_CURRENT_CHANNEL
        /// <summary>
        /// One-byte attribute message; its packed image is the inherited MibHeader fields followed
        /// by Value.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_CURRENT_CHANNEL : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Single payload byte placed after the inherited header fields, with no alignment
                /// gap because of Pack = 1.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null after the parameterless constructor; only the byte constructor and
            /// BytesToStruct assign it, so Header, Value and StructToBytes need one of those first.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            /// <summary>
            /// Exposes the container as its MibHeader base, so Opcode and ObjectId are read and
            /// written on the same object that holds Value.
            /// </summary>
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            /// <summary>
            /// Leaves m_container null; use this constructor for objects that BytesToStruct is
            /// about to fill.
            /// </summary>
            public MibMessage_PHY_IEEE_CURRENT_CHANNEL()
                : base()
            { }

            /// <summary>
            /// The DoAllocate argument's value is never read; passing any byte selects this
            /// overload, which builds a ready-to-send set message.
            /// </summary>
            public MibMessage_PHY_IEEE_CURRENT_CHANNEL(byte DoAllocate)
            {
                m_container = new Container();
                // Marks the message as a set request; the enum value is narrowed to a byte to fit
                // the header's opcode field.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Ties the payload to the current-channel attribute; the id is narrowed to ushort
                // for the header's object id field.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_CURRENT_CHANNEL_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decodes a fresh container from rawData, so the opcode and object id now come
                // from the bytes, not from the byte constructor.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                // Serializes header and Value together as one packed block.
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // X2 prints the byte as exactly two hex digits, for example 11 as 0x0B.
                return string.Format("PHY_IEEE_CURRENT_CHANNEL: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_CHANNELS_SUPPORTED
        /// <summary>
        /// Same container pattern as the other MIB messages, but Value is a 32-bit unsigned word,
        /// so the payload after the header is four bytes.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_CHANNELS_SUPPORTED : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Four-byte payload; with Pack = 1 it starts directly after the last header byte,
                /// with no alignment gap.
                /// </summary>
                internal uint Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct; reading Value before either
            /// throws NullReferenceException.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public uint Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_CHANNELS_SUPPORTED()
                : base()
            { }

            /// <summary>
            /// Value starts at zero because a new Container's fields default to zero, so set Value
            /// before calling StructToBytes.
            /// </summary>
            public MibMessage_PHY_IEEE_CHANNELS_SUPPORTED(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id chosen so the receiver reads the four-byte Value as the
                // channels-supported attribute.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_CHANNELS_SUPPORTED_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // The received bytes must cover the header plus the four-byte Value for the
                // decoded container to be complete.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // X2 is only a minimum width, so a 32-bit Value prints all its significant digits:
                // 0x07FFF800 shows as 0x7FFF800 and 5 shows as 0x05.
                return string.Format("PHY_IEEE_CHANNELS_SUPPORTED: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_TRANSMIT_POWER
        /// <summary>
        /// One-byte attribute message whose ToString also decodes the low six bits as a signed dBm
        /// figure.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_TRANSMIT_POWER : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Raw byte as sent; only bits 0–5 feed the dBm reading in ToString, while bits 6
                /// and 7 are kept but not interpreted.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null until the byte constructor or BytesToStruct runs, so ToString on a bare
            /// default-constructed object throws when it reads Value.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_TRANSMIT_POWER()
                : base()
            { }

            /// <summary>
            /// Builds a set message for transmit power with Value 0, which ToString shows as 0 dBm.
            /// </summary>
            public MibMessage_PHY_IEEE_TRANSMIT_POWER(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the transmit-power attribute, narrowed to ushort for the header.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_TRANSMIT_POWER_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Replaces the container from rawData; the raw byte is kept as it arrives, and the
                // dBm conversion happens only in ToString.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Masking to six bits gives a value from 0 to 63, which fits in sbyte without
                // wrapping.
                sbyte Value_3Dot6 = (sbyte)(Value & 0x3F);
                // Reads the six bits as two's complement, so 32–63 become −32 to −1. For Value
                // 0xFE, 0xFE & 0x3F = 62 and 62 − 64 = −2 dBm; for 0x05 the result stays 5 dBm.
                if ( Value_3Dot6 > 31 ) Value_3Dot6 -= 64;
                // Shows both the raw byte and the decoded level, for example
                // "PHY_IEEE_TRANSMIT_POWER: 0xFE (-2 dBm)".
                return string.Format("PHY_IEEE_TRANSMIT_POWER: 0x{0:X2} ({1} dBm)", Value, Value_3Dot6);
            }

        }
        #endregion

        #region MibMessage_PHY_IEEE_CCA_MODE
        /// <summary>
        /// Single-byte attribute message following the shared container pattern.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_CCA_MODE : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Carried as a raw byte; nothing here limits it to particular modes.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Replaced whole by BytesToStruct, so a Header reference taken earlier keeps showing
            /// the old container.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_CCA_MODE()
                : base()
            { }

            /// <summary>
            /// Builds a set request; the caller fills Value afterwards through the property.
            /// </summary>
            public MibMessage_PHY_IEEE_CCA_MODE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the CCA mode attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_CCA_MODE_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decodes the header and the mode byte from rawData in one step.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Prints the raw byte as two hex digits, for example 2 as 0x02.
                return string.Format("PHY_IEEE_CCA_MODE: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_CURRENT_PAGE
        /// <summary>
        /// Single-byte attribute message for the current page, using the shared container pattern.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_CURRENT_PAGE : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Page number byte placed right after the header.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Stays null with the parameterless constructor until BytesToStruct assigns it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_CURRENT_PAGE()
                : base()
            { }

            /// <summary>
            /// Sets the opcode and object id; Value stays 0 until assigned.
            /// </summary>
            public MibMessage_PHY_IEEE_CURRENT_PAGE(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the current-page attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_CURRENT_PAGE_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // After this call, Header reflects the opcode and id found in rawData.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Two-digit hex view of the page byte, for example 0 as 0x00.
                return string.Format("PHY_IEEE_CURRENT_PAGE: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_MAX_FRAME_DURATION
        /// <summary>
        /// Two-byte attribute message; the UInt16 Value follows the header directly.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_MAX_FRAME_DURATION : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Two-byte payload, so the container is two bytes longer than MibHeader alone.
                /// </summary>
                internal UInt16 Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null until the byte constructor or BytesToStruct assigns it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public UInt16 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_MAX_FRAME_DURATION()
                : base()
            { }

            /// <summary>
            /// Creates a set message for the maximum-frame-duration attribute with a zero duration.
            /// </summary>
            public MibMessage_PHY_IEEE_MAX_FRAME_DURATION(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the maximum-frame-duration attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_MAX_FRAME_DURATION_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // The two Value bytes are taken from rawData after the header.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // X2 pads only to two digits, so 16-bit values keep all their digits: 0x0100
                // prints as 0x100 and 266 as 0x10A.
                return string.Format("PHY_IEEE_MAX_FRAME_DURATION: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_SHR_DURATION
        /// <summary>
        /// One-byte attribute message for the SHR duration, using the shared container pattern.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_SHR_DURATION : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Duration held in one byte, so values range from 0 to 255.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_SHR_DURATION()
                : base()
            { }

            /// <summary>
            /// Builds a set message whose Value defaults to 0 until assigned.
            /// </summary>
            public MibMessage_PHY_IEEE_SHR_DURATION(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the SHR-duration attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_SHR_DURATION_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Replaces the whole container, header included, with the one decoded from
                // rawData.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Two-digit hex form of the byte, for example 12 as 0x0C.
                return string.Format("PHY_IEEE_SHR_DURATION: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_PHY_IEEE_SYMBOLS_PER_OCTET
        /// <summary>
        /// Four-byte attribute message; Value is a UInt32 stored right after the header.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_IEEE_SYMBOLS_PER_OCTET : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Four-byte payload with no alignment gap before it, because of Pack = 1.
                /// </summary>
                internal UInt32 Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null with the parameterless constructor until BytesToStruct fills it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public UInt32 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_PHY_IEEE_SYMBOLS_PER_OCTET()
                : base()
            { }

            /// <summary>
            /// Prepares a set message with the symbols-per-octet id and a zero Value.
            /// </summary>
            public MibMessage_PHY_IEEE_SYMBOLS_PER_OCTET(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the symbols-per-octet attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_PHY_IEEE_SYMBOLS_PER_OCTET_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // The four Value bytes are decoded along with the header.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // X2 is a minimum width, so the whole 32-bit value still prints, for example
                // 0x1000 as 0x1000.
                return string.Format("PHY_IEEE_SYMBOLS_PER_OCTET: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_ACK_WAIT_DURATION
        /// <summary>
        /// Four-byte attribute message for the acknowledgement wait duration.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_ACK_WAIT_DURATION : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// 32-bit payload following the header without padding.
                /// </summary>
                internal UInt32 Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null until the byte constructor or BytesToStruct runs.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public UInt32 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_ACK_WAIT_DURATION()
                : base()
            { }

            /// <summary>
            /// Builds a set request; assign Value before StructToBytes to send a non-zero duration.
            /// </summary>
            public MibMessage_MAC_ACK_WAIT_DURATION(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the ack-wait-duration attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_ACK_WAIT_DURATION_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Reads header and the 32-bit duration from rawData together.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // X8 pads to eight hex digits, the full width of a UInt32, so 54 prints as
                // 0x00000036.
                return string.Format("MAC_ACK_WAIT_DURATION: 0x{0:X8}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_ASSOCIATION_PERMIT
        /// <summary>
        /// One-byte attribute message for association permit, using the shared container pattern.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_ASSOCIATION_PERMIT : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Raw byte; any value 0–255 is stored and sent unchanged.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_ASSOCIATION_PERMIT()
                : base()
            { }

            /// <summary>
            /// Creates the set message; Value starts at 0.
            /// </summary>
            public MibMessage_MAC_ASSOCIATION_PERMIT(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the association-permit attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_ASSOCIATION_PERMIT_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decoded container replaces the current one, including its opcode.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Prints the byte as two hex digits, for example 1 as 0x01.
                return string.Format("MAC_ASSOCIATION_PERMIT: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_AUTO_REQUEST
        /// <summary>
        /// One-byte attribute message for auto request.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_AUTO_REQUEST : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Single byte after the header; no range check is applied.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null with the parameterless constructor until BytesToStruct assigns it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_AUTO_REQUEST()
                : base()
            { }

            /// <summary>
            /// Builds a ready-to-send set message; the argument's value is unused.
            /// </summary>
            public MibMessage_MAC_AUTO_REQUEST(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the auto-request attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_AUTO_REQUEST_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Takes header and value byte from rawData.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Two-digit hex view of the byte.
                return string.Format("MAC_AUTO_REQUEST: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_BATT_LIFE_EXT
        /// <summary>
        /// One-byte attribute message for battery life extension.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_BATT_LIFE_EXT : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Raw byte, stored and serialized as given.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_BATT_LIFE_EXT()
                : base()
            { }

            /// <summary>
            /// Sets the opcode and object id; Value stays 0 until assigned.
            /// </summary>
            public MibMessage_MAC_BATT_LIFE_EXT(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the battery-life-extension attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BATT_LIFE_EXT_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // After decoding, Value reads the byte that followed the header in rawData.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                return string.Format("MAC_BATT_LIFE_EXT: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_BATT_LIFE_EXT_PERIOD
        /// <summary>
        /// One-byte attribute message for the battery life extension period.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_BATT_LIFE_EXT_PERIOD : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// Period held in a single byte, from 0 to 255.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Null until the byte constructor or BytesToStruct assigns it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_BATT_LIFE_EXT_PERIOD()
                : base()
            { }

            /// <summary>
            /// Builds a set message for this attribute with a zero period.
            /// </summary>
            public MibMessage_MAC_BATT_LIFE_EXT_PERIOD(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the battery-life-extension-period attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BATT_LIFE_EXT_PERIOD_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Replaces the container from rawData, header included.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Prints the period byte as two hex digits, for example 10 as 0x0A.
                return string.Format("MAC_BATT_LIFE_EXT_PERIOD: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_BEACON_PAYLOAD
        /// <summary>
        /// Value is a single byte, so this message carries one payload byte after the header.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_BEACON_PAYLOAD : ADataSet, IMibMessage
        {
            #region Container
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                #region members
                /// <summary>
                /// One payload byte; a longer payload cannot be expressed through this field.
                /// </summary>
                internal byte Value;
                #endregion
            }
            #endregion

            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_BEACON_PAYLOAD()
                : base()
            { }

            /// <summary>
            /// Creates a set message with the beacon-payload id and Value 0.
            /// </summary>
            public MibMessage_MAC_BEACON_PAYLOAD(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the beacon-payload attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BEACON_PAYLOAD_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decodes header and the one payload byte from rawData.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Two-digit hex form of the payload byte.
                return string.Format("MAC_BEACON_PAYLOAD: 0x{0:X2}", Value);
            }
        }
        #endregion

        #region MibMessage_MAC_BEACON_PAYLOAD_LENGTH
        [Serializable]
        public partial class MibMessage_MAC_BEACON_PAYLOAD_LENGTH : ADataSet, IMibMessage
        {
            #region Container
            /// <summary>
            /// Assigned only by the byte constructor or BytesToStruct; Header and Value read
            /// through it.
            /// </summary>
            private Container m_container;
            #endregion

            #region Properties
            public MibHeader Header
            {
                get { return m_container; }
            }

            public byte Value
            {
                // Reads the length byte straight from the current container.
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            #endregion

            #region Constructor
            public MibMessage_MAC_BEACON_PAYLOAD_LENGTH()
                : base()
            { }

            /// <summary>
            /// Builds a set message for the payload length; the argument only selects this
            /// overload.
            /// </summary>
            public MibMessage_MAC_BEACON_PAYLOAD_LENGTH(byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the beacon-payload-length attribute, narrowed to ushort.
                m_container.ObjectId = (ushort)MibEntry.MIB_MAC_BEACON_PAYLOAD_LENGTH_ID;
            }
            #endregion

            #region BytesToStruct, StructToBytes

            public override void BytesToStruct(ref byte[] rawData)
            {
                // Decoded container replaces the current one, so Value then holds the received
                // length.
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            #endregion

            public override string ToString()
            {
                // Prints the length byte as two hex digits, for example 16 as 0x10.
                return string.Format("MAC_BEACON_PAYLOAD_LENGTH: 0x{0:X2}", Value);
            }
        }
        #endregion
    }
}
