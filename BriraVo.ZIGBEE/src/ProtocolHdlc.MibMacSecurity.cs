/*
 * Holds one nested message class per MAC attribute for the ProtocolHdlc management information
 * base. Each class wraps a private packed Container that inherits MibHeader (Opcode, ObjectId) and
 * adds one payload, either a single integer or a descriptor object. The constructor that takes a
 * byte builds a set request with the matching object id. The parameterless constructor leaves the
 * container null, so BytesToStruct must fill it from received bytes before Value or Header is
 * read. StructToBytes turns the container back into raw bytes through the ADataSet helpers, and
 * ToString gives a hex summary for logs.
 */
namespace BriraVo.ZIGBEE
{
    using BriraVo.Communication;
    using System;
    using BriraVo.Communication.Parse.HDLC;
    using System.Runtime.InteropServices;


public partial class ProtocolHdlc : AHdlcProtocol
{
  #region MIB messages

        // MAC_MAX_FRAME_RETRIES
        public partial class MibMessage_MAC_MAX_FRAME_RETRIES : ADataSet, IMibMessage
        {
            /// <summary>
            /// Sequential layout with Pack = 1 keeps the one-byte payload next to the inherited
            /// header fields with no alignment padding, so the marshalled size matches the packed
            /// message.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Retry count payload; one byte, so it ranges from 0 to 255.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Prints the payload as two hex digits, e.g. a Value of 3 gives
            /// "MAC_MAX_FRAME_RETRIES: 0x03".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MAX_FRAME_RETRIES: 0x{0:X2}", Value);
            }
        }

        // MAC_RESPONSE_WAIT_TIME
        [Serializable]
        public class MibMessage_MAC_RESPONSE_WAIT_TIME : ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed wire image of the message: the MibHeader fields, then one byte; marshalling
            /// reads and writes the fields in declaration order.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Wait time payload as a single unsigned byte.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Stays null after the parameterless constructor until BytesToStruct assigns it; every
            /// property below goes through it.
            /// </summary>
            private Container m_container;

            /// <summary>
            /// Returns the same Container object typed as MibHeader, not a copy, so opcode or
            /// object id changes made through Header are carried into StructToBytes.
            /// </summary>
            public MibHeader Header
            {
                get { return m_container; }
            }

            /// <summary>
            /// Reads and writes the payload field directly; throws NullReferenceException if
            /// neither the byte constructor nor BytesToStruct has created the container yet.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Leaves m_container null; use this form when a received buffer will be decoded with
            /// BytesToStruct.
            /// </summary>
            public MibMessage_MAC_RESPONSE_WAIT_TIME()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_RESPONSE_WAIT_TIME(byte DoAllocate)
            {
                // The argument's value is never read; passing any byte only picks this overload,
                // which creates an empty container.
                m_container = new Container();
                // Marks the message as a set request; Value stays 0 until the caller assigns it
                // before serializing.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id that tells the receiver which MIB attribute the payload belongs to.
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_RESPONSE_WAIT_TIME_ID;
            }

            /// <summary>
            /// Replaces the whole container with one decoded from rawData, so Opcode and ObjectId
            /// come from the buffer and overwrite any values set by the constructor.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header and payload together; the container must exist, so call the byte
            /// constructor or BytesToStruct first.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Two hex digits for a byte, e.g. Value 200 gives "MAC_RESPONSE_WAIT_TIME: 0xC8".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_RESPONSE_WAIT_TIME: 0x{0:X2}", Value);
            }
        }

        // MAC_SYNC_SYMBOL_OFFSET
        [Serializable]
        public class MibMessage_MAC_SYNC_SYMBOL_OFFSET : ADataSet, IMibMessage
        {
            /// <summary>
            /// Payload is a UInt16, so with Pack = 1 the container is the header plus exactly two
            /// payload bytes.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Sixteen-bit offset value; its byte order on the wire is whatever the ADataSet
                /// marshalling helpers produce.
                /// </summary>
                internal UInt16 Value;
            }

            /// <summary>
            /// Null until the byte constructor or BytesToStruct runs.
            /// </summary>
            private Container m_container;

            /// <summary>
            /// Exposes the header part of the same container object for callers that only check
            /// opcode or object id.
            /// </summary>
            public MibHeader Header
            {
                get { return m_container; }
            }

            /// <summary>
            /// Full UInt16 range, 0 to 65535, with no check on the value.
            /// </summary>
            public UInt16 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path: construct empty, then call BytesToStruct with the received bytes.
            /// </summary>
            public MibMessage_MAC_SYNC_SYMBOL_OFFSET()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_SYNC_SYMBOL_OFFSET(byte DoAllocate)
            {
                // Only the presence of the argument matters; a fresh container with a zero payload
                // is built.
                m_container = new Container();
                // Set request opcode, shared by every class in this file.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Ties this container to the sync symbol offset attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_SYNC_SYMBOL_OFFSET_ID;
            }

            /// <summary>
            /// rawData is passed by ref to the generic helper, and m_container is rebuilt from its
            /// contents.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Returns header and the two-byte payload as one array.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Pads to four hex digits, e.g. Value 26 gives "MAC_SYNC_SYMBOL_OFFSET: 0x001A".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_SYNC_SYMBOL_OFFSET: 0x{0:X4}", Value);
            }
        }

        // MAC_TIME_STAMP_SUPPORTED
        [Serializable]
        public class MibMessage_MAC_TIME_STAMP_SUPPORTED : ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed container holding one byte after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Flag-like byte; the code accepts any value from 0 to 255 and gives no meaning to
                /// any of them.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Created by the byte constructor or by BytesToStruct; null otherwise.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Same object as m_container, seen as its base type.
                get { return m_container; }
            }

            /// <summary>
            /// Direct pass-through to the container field; needs a non-null container.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Leaves the container unset for later decoding.
            /// </summary>
            public MibMessage_MAC_TIME_STAMP_SUPPORTED()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_TIME_STAMP_SUPPORTED(byte DoAllocate)
            {
                // New container for an outgoing set request; payload starts at 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the time stamp support attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_TIME_STAMP_SUPPORTED_ID;
            }

            /// <summary>
            /// Rebuilds the container from the buffer, header included.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes the current container.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 1 gives "MAC_TIME_STAMP_SUPPORTED: 0x01".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_TIME_STAMP_SUPPORTED: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_SECURITY_ENABLED
        [Serializable]
        public class MibMessage_MAC_SECURITY_ENABLED : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte payload after the header, packed with no padding.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Single byte; the code does not limit it to 0 or 1.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Backing container, null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Returns the container as a MibHeader reference.
                get { return m_container; }
            }

            /// <summary>
            /// Writes go straight into the container that StructToBytes will serialize.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// For decoding; call BytesToStruct before touching Value.
            /// </summary>
            public MibMessage_MAC_SECURITY_ENABLED()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_SECURITY_ENABLED(byte DoAllocate)
            {
                // Any byte argument selects this allocation path.
                m_container = new Container();
                // Opcode for a set request.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the security enabled attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_SECURITY_ENABLED_ID;
            }

            /// <summary>
            /// Header fields and payload are all taken from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Produces the bytes for the header and the one-byte payload.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 0 gives "MAC_SECURITY_ENABLED: 0x00".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_SECURITY_ENABLED: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_KEY_TABLE
        [Serializable]
        public class MibMessage_MAC_KEY_TABLE : ADataSet, IMibMessage
        {
            /// <summary>
            /// Unlike the scalar messages, the payload here is a MacKeyDescriptor, so the
            /// container's marshalled size depends on that type's layout.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                // MAC key descriptor
                internal MacKeyDescriptor m_keyDescriptor =
                    new MacKeyDescriptor();
            }

            /// <summary>
            /// Holds the header and the key descriptor; null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the same container.
                get { return m_container; }
            }

            /// <summary>
            /// The getter returns the descriptor held by the container, and the setter swaps in the
            /// caller's descriptor as the payload for the next StructToBytes.
            /// </summary>
            public MacKeyDescriptor KeyDescriptor
            {
                get { return m_container.m_keyDescriptor; }
                set { m_container.m_keyDescriptor = value; }
            }

            /// <summary>
            /// Decode path; the descriptor field initializer only runs once a Container is created
            /// by either BytesToStruct or the byte constructor.
            /// </summary>
            public MibMessage_MAC_KEY_TABLE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_KEY_TABLE(byte DoAllocate)
            {
                // Creating the container also runs the field initializer, so KeyDescriptor starts
                // as a new MacKeyDescriptor.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the key table attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_KEY_TABLE_ID;
            }

            /// <summary>
            /// The decoded container brings its own descriptor, replacing the one from the
            /// initializer or setter.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Serializes the header followed by the descriptor.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Passes the descriptor object to a hex format specifier with a trailing ellipsis.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MIB_MAC_KEY_TABLE: 0x{0:X32} ...", KeyDescriptor);
            }
        }

        // MAC_KEY_TABLE_ENTRIES
        [Serializable]
        public class MibMessage_MAC_KEY_TABLE_ENTRIES : ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed container with a one-byte entry count after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Entry count byte, so at most 255 entries can be stated.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the container.
                get { return m_container; }
            }

            /// <summary>
            /// Direct access to the count byte.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Empty shell for BytesToStruct.
            /// </summary>
            public MibMessage_MAC_KEY_TABLE_ENTRIES()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_KEY_TABLE_ENTRIES(byte DoAllocate)
            {
                // The argument value is not used; a fresh container is made.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the key table entry count.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_KEY_TABLE_ENTRIES_ID;
            }

            /// <summary>
            /// Replaces header and count from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus count.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 4 gives "MAC_KEY_TABLE_ENTERIES: 0x04", with the label spelled as in the
            /// string.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_KEY_TABLE_ENTERIES: 0x{0:X2}",
                Value);
            }
        }

        // MAC_DEVICE_TABLE
        [Serializable]
        public class MibMessage_MAC_DEVICE_TABLE : ADataSet, IMibMessage
        {
            /// <summary>
            /// Payload is a MacDeviceDescriptor, so the container size depends on that type's
            /// packed layout.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Field initializer gives every newly created container its own descriptor
                /// instance.
                /// </summary>
                internal MacDeviceDescriptor m_deviceDescriptor =
                    new MacDeviceDescriptor();
            }

            /// <summary>
            /// Null until the byte constructor or BytesToStruct creates it.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the same container.
                get { return m_container; }
            }

            /// <summary>
            /// Gets or replaces the descriptor inside the container; the replacement is what
            /// StructToBytes then emits.
            /// </summary>
            public MacDeviceDescriptor DeviceDescriptor
            {
                get { return m_container.m_deviceDescriptor; }
                set { m_container.m_deviceDescriptor = value; }
            }

            /// <summary>
            /// Decode path; no descriptor exists until BytesToStruct runs.
            /// </summary>
            public MibMessage_MAC_DEVICE_TABLE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_DEVICE_TABLE(byte DoAllocate)
            {
                // Allocating the container also creates a default MacDeviceDescriptor through the
                // field initializer.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the device table attribute.
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_DEVICE_TABLE_ID;
            }

            /// <summary>
            /// The descriptor comes from the buffer along with the header.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Header followed by the device descriptor bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Formats the descriptor object with a 16-digit hex specifier and appends an ellipsis.
            /// </summary>
            public override string ToString()
            {
                return string.Format("MibMessage_MAC_DEVICE_TABLE: 0x{0:X16} ...",
                    DeviceDescriptor);
            }
        }

        // MAC_DEVICE_TABLE_ENTRIES
        [Serializable]
        public class MibMessage_MAC_DEVICE_TABLE_ENTRIES : ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte entry count after the header, packed.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Count byte, 0 to 255.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Backing container; null before allocation or decoding.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Pass-through to the count field.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }
            /// <summary>
            /// Leaves the container null for a later BytesToStruct call.
            /// </summary>
            public MibMessage_MAC_DEVICE_TABLE_ENTRIES()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_DEVICE_TABLE_ENTRIES(byte DoAllocate)
            {
                // New container with a zero count.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the device table entry count.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_DEVICE_TABLE_ENTRIES_ID;
            }

            /// <summary>
            /// Header and count are both read from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus count.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 10 gives "MAC_DEVICE_TABLE_ENTERIES: 0x0A".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_DEVICE_TABLE_ENTERIES: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_SECURITY_LEVEL_TABLE
        [Serializable]
        public class MibMessage_MAC_SECURITY_LEVEL_TABLE : ADataSet, IMibMessage
        {
            /// <summary>
            /// Container whose payload is a MacSecurityLevelDescriptor instead of a scalar value.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                // MAC SecurityLevelDescriptor
                internal MacSecurityLevelDescriptor m_securityLevelDescriptor =
                    new MacSecurityLevelDescriptor();
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the container.
                get { return m_container; }
            }

            /// <summary>
            /// Reads or replaces the descriptor held in the container.
            /// </summary>
            public MacSecurityLevelDescriptor SecurityLevelDescriptor
            {
                get { return m_container.m_securityLevelDescriptor; }
                set { m_container.m_securityLevelDescriptor = value; }
            }

            /// <summary>
            /// Decode path; call BytesToStruct before reading the descriptor.
            /// </summary>
            public MibMessage_MAC_SECURITY_LEVEL_TABLE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_SECURITY_LEVEL_TABLE(byte DoAllocate)
            {
                // Creating the container also creates a default security level descriptor through
                // the field initializer.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the security level table attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_SECURITY_LEVEL_TABLE_ID;
            }

            /// <summary>
            /// Rebuilds header and descriptor from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Header followed by the descriptor bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Passes the descriptor to a 32-digit hex specifier with an ellipsis.
            /// </summary>
            public override string ToString()
            {
                return string.Format(
                    "SecurityLevelTable 0x{0:X32} ...", SecurityLevelDescriptor);}
        }

        // MAC_SECURITY_LEVEL_TABLE_ENTRIES
        [Serializable]
        public class MibMessage_MAC_SECURITY_LEVEL_TABLE_ENTRIES : 
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed header plus one count byte.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Entry count for the security level table, 0 to 255.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Null until the byte constructor or BytesToStruct runs.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the container.
                get { return m_container; }
            }

            /// <summary>
            /// Direct access to the count byte.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Empty form for decoding.
            /// </summary>
            public MibMessage_MAC_SECURITY_LEVEL_TABLE_ENTRIES()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_SECURITY_LEVEL_TABLE_ENTRIES(byte DoAllocate)
            {
                // Any byte argument allocates a fresh container.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the security level table entry count.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_SECURITY_LEVEL_TABLE_ENTRIES_ID;
            }

            /// <summary>
            /// Header and count come from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus count.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 2 gives "SecurityLevelTableEnteries: 0x02".
            /// </summary>
            public override string ToString()
            {
                return string.Format("SecurityLevelTableEnteries: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_FRAME_COUNTER
        [Serializable]
        public class MibMessage_MAC_FRAME_COUNTER : ADataSet, IMibMessage
        {
            /// <summary>
            /// Payload is a UInt32, giving four bytes after the header with Pack = 1.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Thirty-two-bit counter value, 0 to 4294967295.
                /// </summary>
                internal UInt32 Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Reads or writes the counter directly, with no range or wrap handling.
            /// </summary>
            public UInt32 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_FRAME_COUNTER()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_FRAME_COUNTER(byte DoAllocate)
            {
                // Fresh container with the counter at 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the frame counter attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_FRAME_COUNTER_ID;
            }

            /// <summary>
            /// Counter and header are read from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus the four counter bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Eight hex digits, e.g. Value 258 gives "MAC_MAC_FRAME_COUNTER: 0x00000102".
            /// </summary>
            public override string ToString()
            {
                return string.Format("MAC_MAC_FRAME_COUNTER: 0x{0:X8}",
                    Value);
            }
        }

        // MAC_AUTO_REQUEST_SECURITY_LEVEL
        [Serializable]
        public class MibMessage_MAC_AUTO_REQUEST_SECURITY_LEVEL :
            ADataSet, IMibMessage
        {
            /// <summary>
            /// One-byte security level payload after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Level byte; the code places no limit on it.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Pass-through to the level byte.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_AUTO_REQUEST_SECURITY_LEVEL()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_AUTO_REQUEST_SECURITY_LEVEL(byte DoAllocate)
            {
                // The argument is ignored; a new container is created.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the auto request security level attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_AUTO_REQUEST_SECURITY_LEVEL_ID;
            }

            /// <summary>
            /// Rebuilds the container from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus level byte.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 5 gives "AutoRequestSecurityLevel: 0x05".
            /// </summary>
            public override string ToString()
            {
                return string.Format("AutoRequestSecurityLevel: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_AUTO_REQUEST_KEYID_MODE
        [Serializable]
        public class MibMessage_MAC_AUTO_REQUEST_KEYID_MODE :
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed header plus one mode byte.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Key id mode as a raw byte.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Direct access to the mode byte.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }           
            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_AUTO_REQUEST_KEYID_MODE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_AUTO_REQUEST_KEYID_MODE(byte DoAllocate)
            {
                // Fresh container with mode 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the auto request key id mode attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_AUTO_REQUEST_KEYID_MODE_ID;
            }

            /// <summary>
            /// Header and mode come from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus mode byte.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 1 gives "AutoRequestKeyIdMode: 0x01".
            /// </summary>
            public override string ToString()
            {
                return string.Format("AutoRequestKeyIdMode: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_AUTO_REQUEST_KEY_SOURCE
        [Serializable]
        public class MibMessage_MAC_AUTO_REQUEST_KEY_SOURCE :
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Payload is a UInt64, giving eight bytes after the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Sixty-four-bit key source value.
                /// </summary>
                internal UInt64 Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Full 64-bit read and write with no checks.
            /// </summary>
            public UInt64 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_AUTO_REQUEST_KEY_SOURCE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_AUTO_REQUEST_KEY_SOURCE(byte DoAllocate)
            {
                // New container with key source 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the auto request key source attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_AUTO_REQUEST_KEY_SOURCE_ID;
            }

            /// <summary>
            /// Reads all eight payload bytes and the header from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus eight payload bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Sixteen hex digits, e.g. Value 1 gives "AutoRequestKeySource: 0x0000000000000001".
            /// </summary>
            public override string ToString()
            {
                return string.Format("AutoRequestKeySource: 0x{0:X16}",
                    Value);
            }
        }

        // MAC_AUTO_REQUEST_KEY_INDEX
        [Serializable]
        public class MibMessage_MAC_AUTO_REQUEST_KEY_INDEX : 
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Packed header plus one index byte.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Key index byte, 0 to 255.
                /// </summary>
                internal byte Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Pass-through to the index byte.
            /// </summary>
            public byte Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_AUTO_REQUEST_KEY_INDEX()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_AUTO_REQUEST_KEY_INDEX(byte DoAllocate)
            {
                // Fresh container with index 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the auto request key index attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_AUTO_REQUEST_KEY_INDEX_ID;
            }

            /// <summary>
            /// Header and index come from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus index byte.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 255 gives "AutoRequestKeyIndex: 0xFF".
            /// </summary>
            public override string ToString()
            {
                return string.Format("AutoRequestKeyIndex: 0x{0:X2}",
                    Value);
            }
        }

        // MAC_DEFAULT_KEY_SOURCE
        [Serializable]
        public class MibMessage_MAC_DEFAULT_KEY_SOURCE :
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Header plus a 64-bit default key source.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Eight-byte payload.
                /// </summary>
                internal UInt64 Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Direct 64-bit access.
            /// </summary>
            public UInt64 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_DEFAULT_KEY_SOURCE()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_DEFAULT_KEY_SOURCE(byte DoAllocate)
            {
                // New container with the value at 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the default key source attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_DEFAULT_KEY_SOURCE_ID;
            }

            /// <summary>
            /// Rebuilds the container from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus eight payload bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Sixteen hex digits, zero-padded.
            /// </summary>
            public override string ToString()
            {
                return string.Format("DefaultKeySource: 0x{0:X16}",
                    Value);
            }
        }

        // MAC_PAN_COORD_EXTENDED_ADDRESS
        [Serializable]
        public class MibMessage_MAC_PAN_COORD_EXTENDED_ADDRESS :
            ADataSet, IMibMessage
        {
            /// <summary>
            /// Header plus a 64-bit extended address.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MibHeader
            {
                /// <summary>
                /// Coordinator extended address as an unsigned 64-bit integer.
                /// </summary>
                internal UInt64 Value;
            }

            /// <summary>
            /// Null until allocated or decoded.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view.
                get { return m_container; }
            }

            /// <summary>
            /// Reads or writes the whole 64-bit address.
            /// </summary>
            public UInt64 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Decode path.
            /// </summary>
            public MibMessage_MAC_PAN_COORD_EXTENDED_ADDRESS()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_PAN_COORD_EXTENDED_ADDRESS(byte DoAllocate)
            {
                // Fresh container with address 0.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the coordinator extended address attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_PAN_COORD_EXTENDED_ADDRESS_ID;
            }

            /// <summary>
            /// Address and header come from the buffer.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Serializes header plus the eight address bytes.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// E.g. Value 0x12 gives "CoorExtendedAddress: 0x0000000000000012".
            /// </summary>
            public override string ToString()
            {
                return string.Format("CoorExtendedAddress: 0x{0:X16}",
                    Value);
            }
        }

        // MAC_PAN_COORD_SHORT_ADDRESS
        [Serializable]
        public partial class MibMessage_MAC_PAN_COORD_SHORT_ADDRESS : ADataSet, IMibMessage
        {
            /// <summary>
            /// Null until the byte constructor runs; the Container type for this class is declared
            /// in another part of the partial class.
            /// </summary>
            private Container m_container;

            public MibHeader Header
            {
                // Header view of the container.
                get { return m_container; }
            }

            /// <summary>
            /// Sixteen-bit short address, read and written directly in the container.
            /// </summary>
            public UInt16 Value
            {
                get { return m_container.Value; }
                set { m_container.Value = value; }
            }

            /// <summary>
            /// Leaves the container null.
            /// </summary>
            public MibMessage_MAC_PAN_COORD_SHORT_ADDRESS()
            {
            }

            // Allocate fixed buffer
            public MibMessage_MAC_PAN_COORD_SHORT_ADDRESS(byte DoAllocate)
            {
                // The argument is ignored; a new container is created with a zero address.
                m_container = new Container();
                // Set request opcode.
                m_container.Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
                // Object id for the coordinator short address attribute.
                m_container.ObjectId =
                    (UInt16)MibEntry.MIB_MAC_PAN_COORD_SHORT_ADDRESS_ID;
            }
        }

#endregion

}
}
