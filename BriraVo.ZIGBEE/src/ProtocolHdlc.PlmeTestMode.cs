/*
 * Defines message classes for PLME get, set and transceiver-state primitives, PHY and test-module
 * error reports, low-level register read and write requests and confirms, and commands that switch
 * the 32 MHz and 32 kHz clock test modes on and off. Each class wraps a private Container, a
 * sequential class packed to single bytes that inherits PhyHeader or TestHeader, so the header
 * fields come first and the message fields follow. BytesToStruct replaces the container with one
 * decoded from the raw frame, and StructToBytes marshals it back, both through ADataSet helpers.
 * Request classes build their container and set the opcode in the constructor, while several
 * confirms and error messages get a container only from BytesToStruct. PlmeGetConfirm and
 * PlmeSetRequest copy the PIB attribute value by hand as a byte array after the marshalled fixed
 * part.
 */
namespace BriraVo.ZIGBEE
{
    using System;
    using System.Runtime.InteropServices;
    using BriraVo.Communication;
    using BriraVo.Communication.Parse.HDLC;

    public partial class ProtocolHdlc : AHdlcProtocol
    {
        public partial class PlmeGetRequest : ADataSet, IPhyMessage
        {
            /// <summary>
            /// Container for the get request: the PhyHeader fields come first, then Data. Packing
            /// to one byte keeps the field offsets free of padding.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                /// <summary>
                /// Created together with the container, so Data is not null on a newly built
                /// request container and its fields can be set right away.
                /// </summary>
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Decoded PLME get confirmation whose trailing attribute value has a variable length. No
        /// constructor assigns m_dataContainer, so Header returns null and Data throws until
        /// BytesToStruct has run.
        /// </summary>
        [Serializable]
        public class PlmeGetConfirm : ADataSet, IPhyMessage
        {
            /// <summary>
            /// Holds the header, status and attribute decoded from the fixed part of the frame; the
            /// value array is attached to its Data afterwards.
            /// </summary>
            private DataContainer m_dataContainer;

            public PhyHeader Header
            {
                get
                {
                    return this.m_dataContainer;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_dataContainer.Data;
                }
            }

            /// <summary>
            /// Splits the frame in two: the leading fixed part goes through the marshaller, and
            /// every byte after it becomes PibAttributeValue, however many there are.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The marshalled size of DataContainer less ProtocolHdlc.SduLength is taken as the
                // length of the fixed part. The same expression appears in StructToBytes, so both
                // directions agree on where the value bytes start.
                int len = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;
                byte[] buffer = new byte[len];
                // Only the first len bytes reach the marshaller. If rawData is shorter than len,
                // Array.Copy throws ArgumentException.
                Array.Copy(rawData, buffer, buffer.Length);
                this.m_dataContainer = FixedPartToStruct<DataContainer>(buffer);
                // This must come after the assignment above, because Data reads through
                // m_dataContainer. Example: with a 12-byte frame and len of 5, a 7-byte array is
                // made and filled from offset 5. A frame exactly len bytes long gives an empty
                // array, not null.
                this.Data.PibAttributeValue = new byte[rawData.Length - buffer.Length];
                Array.Copy(rawData, buffer.Length, this.Data.PibAttributeValue, 0, rawData.Length - buffer.Length);
            }

            /// <summary>
            /// Reverses BytesToStruct by writing the marshalled fixed part and then the value
            /// bytes. PibAttributeValue must be set, because its Length is read here.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int len = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;
                byte[] bytes = new byte[len + this.Data.PibAttributeValue.Length];
                // Only the first len bytes of the marshalled container are kept. The value is then
                // written from offset len, so the output length is len plus the value length.
                Array.Copy(StructToBytes<DataContainer>(this.m_dataContainer), bytes, len);
                Array.Copy(this.Data.PibAttributeValue, 0, bytes, len, bytes.Length - len);
                return bytes;
            }

            public override string ToString()
            {
                // The attribute prints as two hex digits. BitConverter.ToString renders the value
                // as hyphen-separated hex pairs, so { 0x01, 0xAB } gives 01-AB, and an empty value
                // gives an empty string.
                return string.Format("PHY Get Confirmation: status {0}, PIB Attribute 0x{1:X2}, PibAttributeValue {2}", ProtocolHdlc.PhyEnumeration[this.Data.Status], this.Data.PibAttribute, BitConverter.ToString(this.Data.PibAttributeValue));
            }

            /// <summary>
            /// Status and PibAttribute have getters only, so their values come only from decoding.
            /// PibAttributeValue has a setter because BytesToStruct fills it from the frame tail
            /// after marshalling.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
                private byte m_status;
                private byte m_pibAttribute;
                private byte[] m_pibAttributeValue;

                public byte Status
                {
                    get
                    {
                        return this.m_status;
                    }
                }

                public byte PibAttribute
                {
                    get
                    {
                        return this.m_pibAttribute;
                    }
                }

                public byte[] PibAttributeValue
                {
                    get
                    {
                        return this.m_pibAttributeValue;
                    }
                    set
                    {
                        this.m_pibAttributeValue = value;
                    }
                }
            }

            /// <summary>
            /// Data has no initializer here, so its instance comes from FixedPartToStruct.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class DataContainer : PhyHeader
            {
                internal CData Data;
            }
        }

        /// <summary>
        /// Outgoing PLME set request. The constructor creates the container and marks it with
        /// PLME_SET_OPCODE, so a new instance already carries the right opcode.
        /// </summary>
        [Serializable]
        public class PlmeSetRequest : ADataSet, IPhyMessage
        {
            private Container m_container;

            /// <summary>
            /// Data is created with the container, but PibAttributeValue stays null until a caller
            /// assigns it.
            /// </summary>
            public PlmeSetRequest()
            {
                this.m_container = new Container();
                this.m_container.Opcode=(byte)PhyOpcode.PLME_SET_OPCODE;
            }

            public PhyHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            /// <summary>
            /// Unlike StructToBytes, this decodes the whole frame in a single marshalled step, with
            /// no separate handling of trailing value bytes.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Writes the fixed part and then the value bytes. Example: if len is 4 and a 2-byte
            /// value is set, the result is a 6-byte frame with the value at offsets 4 and 5. A null
            /// value throws here, so set PibAttributeValue before serializing.
            /// </summary>
            public override byte[] StructToBytes()
            {
                // Uses the same fixed-part length rule as PlmeGetConfirm: the marshalled container
                // size less ProtocolHdlc.SduLength.
                int len = Marshal.SizeOf(typeof(Container)) - ProtocolHdlc.SduLength;
                byte[] bytes = new byte[len + this.Data.PibAttributeValue.Length];
                Array.Copy(StructToBytes<Container>(this.m_container), bytes, len);
                Array.Copy(this.Data.PibAttributeValue, 0, bytes, len, this.Data.PibAttributeValue.Length);
                return bytes;
            }

            public override string ToString()
            {
                return string.Format("PHY Set Request");
            }

            /// <summary>
            /// Both members have setters, so callers fill the attribute identifier and its value
            /// before the request is serialized.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
                private byte m_pibAttribute;
                private byte[] m_pibAttributeValue;

                public byte PibAttribute
                {
                    get
                    {
                        return this.m_pibAttribute;
                    }
                    set
                    {
                        this.m_pibAttribute = value;
                    }
                }

                public byte[] PibAttributeValue
                {
                    get
                    {
                        return this.m_pibAttributeValue;
                    }
                    set
                    {
                        this.m_pibAttributeValue = value;
                    }
                }
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                /// <summary>
                /// Created eagerly, so Data can be written right after the request is constructed.
                /// </summary>
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Fixed-size confirmation that is decoded whole. No constructor creates m_container, so
        /// Header is null and Data throws until BytesToStruct has been called.
        /// </summary>
        [Serializable]
        public class PlmeSetConfirm : ADataSet, IPhyMessage
        {
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // The attribute uses X with no width, so 5 prints as 0x5. The get confirmation
                // pads the same value to two digits.
                return string.Format("PHY Set Confirmation: status {0}, PIB Attribute 0x{1}", ProtocolHdlc.PhyEnumeration[this.Data.Status], this.Data.PibAttribute.ToString("X"));
            }

            /// <summary>
            /// Declaration order fixes the bytes that follow the header: status first, then
            /// attribute.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
                private byte m_status;
                private byte m_pibAttribute;

                public byte Status
                {
                    get
                    {
                        return this.m_status;
                    }
                }

                public byte PibAttribute
                {
                    get
                    {
                        return this.m_pibAttribute;
                    }
                }
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                internal CData Data;
            }
        }

        /// <summary>
        /// Request carrying one state byte after the PHY header. The constructor sets
        /// PLME_SET_TRX_STATE_OPCODE and creates Data, so State can be assigned at once.
        /// </summary>
        [Serializable]
        public class PlmeSetTrxStateRequest : ADataSet, IPhyMessage
        {
            private Container m_container;

            public PlmeSetTrxStateRequest()
            {
                this.m_container = new Container();
                this.m_container.Opcode=(byte)PhyOpcode.PLME_SET_TRX_STATE_OPCODE;
            }

            public PhyHeader Header
            {
                get {return this.m_container; }
            }

            public CData Data
            {
                get { return this.m_container.Data; }
                // Assigning Data swaps the CData instance held by the container. Any reference to
                // the old instance no longer changes what StructToBytes writes.
                set { this.m_container.Data = value; }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("PLME-SET-TRX-STATE Request");
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
                /// <summary>
                /// The state is passed as a raw byte, and nothing here checks its range.
                /// </summary>
                private byte m_state;

                public byte State
                {
                    get
                    {
                        return this.m_state;
                    }
                    set
                    {
                        this.m_state = value;
                    }
                }
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Confirmation carrying a single status byte after the header. Its container exists only
        /// after BytesToStruct.
        /// </summary>
        [Serializable]
        public class PlmeSetTrxStateConfirm : ADataSet, IPhyMessage
        {
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // The status is shown by its PhyEnumeration name. An unknown status fails in the
                // lookup before formatting happens.
                return string.Format("PLME-SET-TRX-STATE.confirm, status {0}", ProtocolHdlc.PhyEnumeration[this.Data.Status]);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
                private byte m_status;

                public byte Status
                {
                    get
                    {
                        return this.m_status;
                    }
                }
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                internal CData Data;
            }
        }


        /// <summary>
        /// PHY-level error report: the PhyHeader followed by one error byte, filled only by
        /// BytesToStruct.
        /// </summary>
        [Serializable]
        public class PhyErrorMessage : ADataSet, IPhyMessage
        {
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public byte Error
            {
                get
                {
                    return this.m_container.Error;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // Error prints as a plain decimal number. Unlike the confirmations, it is not
                // looked up in PhyEnumeration.
                return string.Format("PHY Error Message: {0}", this.Error);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                internal byte Error;
            }
        }

        /// <summary>
        /// Common three-byte prefix for test-module messages: address, control and opcode, in that
        /// order and with no gaps. Address starts as ADDR_TEST and control as 0, and neither has a
        /// public accessor, so only the opcode is set per message. Containers derived from it place
        /// their own fields after these three bytes.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public class TestHeader
        {
            private byte m_address = (byte)Address.ADDR_TEST;
            private byte m_control = 0;
            private byte m_opcode;

            public byte Opcode
            {
                get
                {
                    return this.m_opcode;
                }
                set
                {
                    this.m_opcode = value;
                }
            }
        }

        /// <summary>
        /// Test-module counterpart of PhyErrorMessage: a TestHeader followed by one error byte. It
        /// gets a container only through BytesToStruct.
        /// </summary>
        [Serializable]
        public class TestErrorMessage : ADataSet, ITestMessage
        {
            private Container m_container;

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public byte Error
            {
                get
                {
                    return this.m_container.Error;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // The error code prints in decimal, with no lookup table.
                return string.Format("Test Module Error Message: {0}", this.Error);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal byte Error;
            }
        }

        /// <summary>
        /// Register read request. The constructor sets LL_REGISTER_RD_CODE. The frame carries both
        /// an address word and a data word, though ToString shows only the address.
        /// </summary>
        [Serializable]
        public class TestLLRegReadRequest : ADataSet, ITestMessage
        {
            private Container m_container;

            public TestLLRegReadRequest()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.LL_REGISTER_RD_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            /// <summary>
            /// Address and Data read and write the container fields directly, so the values set
            /// here are exactly what StructToBytes marshals.
            /// </summary>
            public uint Address
            {
                get
                {
                    return this.m_container.m_address;
                }
                set
                {
                    this.m_container.m_address = value;
                }
            }

            public uint Data
            {
                get
                {
                    return this.m_container.m_data;
                }
                set
                {
                    this.m_container.m_data = value;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // X8 pads to eight hex digits, so address 0x1234 prints as 0x00001234.
                return string.Format("Low Level Register Read Request, read from 0x{0:X8}", this.Address);
            }

            /// <summary>
            /// Header followed by two 32-bit words, address then data. The write request and both
            /// register confirms declare the same layout.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal uint m_address;
                internal uint m_data;
            }
        }

        /// <summary>
        /// Register write request. The constructor sets LL_REGISTER_WR_CODE, and callers fill
        /// Address and Data before serializing.
        /// </summary>
        [Serializable]
        public class TestLLRegWriteRequest : ADataSet, ITestMessage
        {
            private Container m_container;

            public TestLLRegWriteRequest()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.LL_REGISTER_WR_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public uint Address
            {
                get
                {
                    return this.m_container.m_address;
                }
                set
                {
                    this.m_container.m_address = value;
                }
            }

            public uint Data
            {
                get
                {
                    return this.m_container.m_data;
                }
                set
                {
                    this.m_container.m_data = value;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // Both words print padded to eight hex digits, so the log shows the full 32-bit
                // address and value.
                return string.Format("Low Level Write Request, write at 0x{0:X8} data 0x{1:X8}", this.Address, this.Data);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal uint m_address;
                internal uint m_data;
            }
        }

        /// <summary>
        /// Decoded reply to a register read. With no constructor, its container is null until
        /// BytesToStruct, and reading Address or Data before then throws.
        /// </summary>
        [Serializable]
        public class TestLLRegReadConfirm : ADataSet, ITestMessage
        {
            private Container m_container;

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public uint Address
            {
                get
                {
                    return this.m_container.m_address;
                }
                set
                {
                    this.m_container.m_address = value;
                }
            }

            public uint Data
            {
                get
                {
                    return this.m_container.m_data;
                }
                set
                {
                    this.m_container.m_data = value;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // Data here is the value reported for the address, taken from the decoded frame.
                return string.Format("Low Level Register Read Confirm, address 0x{0:X8} reads 0x{1:X8}", this.Address, this.Data);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal uint m_address;
                internal uint m_data;
            }
        }

        /// <summary>
        /// Decoded reply to a register write, with the same header-plus-two-words layout. Its
        /// ToString calls Data the value read back.
        /// </summary>
        [Serializable]
        public class TestLLRegWriteConfirm : ADataSet, ITestMessage
        {
            private Container m_container;

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public uint Address
            {
                get
                {
                    return this.m_container.m_address;
                }
                set
                {
                    this.m_container.m_address = value;
                }
            }

            public uint Data
            {
                get
                {
                    return this.m_container.m_data;
                }
                set
                {
                    this.m_container.m_data = value;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("Low Level Register Write Confirm, write at 0x{0:X8} reads back 0x{1:X8}", this.Address, this.Data);
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal uint m_address;
                internal uint m_data;
            }
        }

        /// <summary>
        /// Command with no payload fields. The constructor sets ENABLE_32MHZ_TEST_MODE_CODE, so a
        /// new instance can be serialized straight away.
        /// </summary>
        [Serializable]
        public class enable32MHzTestMode : ADataSet, ITestMessage
        {
            private Container m_container;

            public enable32MHzTestMode()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.ENABLE_32MHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("Enable 32MHz Clock Test Mode");
            }

            /// <summary>
            /// Declares no fields; it exists only so the container has a Data member like the other
            /// messages.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// The constructor gives it the same opcode as the request. BytesToStruct replaces the
        /// whole container with the decoded one, opcode included.
        /// </summary>
        [Serializable]
        public class enable32MHzTestModeConfirm : ADataSet, ITestMessage
        {
            private Container m_container;

            public enable32MHzTestModeConfirm()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.ENABLE_32MHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

             public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // The text ends with a newline and a space, which carry into any log line built
                // from it.
                return string.Format("----------- Enable 32MHz Clock Out to DIO in Test Mode successful----------- \n ");
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Command with no payload fields. The constructor sets DISABLE_32MHZ_TEST_MODE_CODE.
        /// </summary>
        [Serializable]
        public class disable32MHzTestMode : ADataSet, ITestMessage
        {
            private Container m_container;

             public disable32MHzTestMode()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.DISABLE_32MHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("Disable 32MHz Clock Out to DIO in Test Mode");
            }

            /// <summary>
            /// Declares no fields.
            /// </summary>
            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Confirmation sharing the disable request's opcode until BytesToStruct replaces its
        /// container with the decoded one.
        /// </summary>
        [Serializable]
        public class disable32MHzTestModeConfirm : ADataSet, ITestMessage
        {
            private Container m_container;

              public disable32MHzTestModeConfirm()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.DISABLE_32MHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                // Ends with a newline and a space, like the other test-mode confirmations.
                return string.Format("----------- Disable 32MHz Clock Out to DIO in Test Mode successful----------- \n ");
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Command with no payload fields. The constructor sets ENABLE_32KHZ_TEST_MODE_CODE.
        /// </summary>
        [Serializable]
        public class enable32KHzTestMode : ADataSet, ITestMessage
        {
            private Container m_container;

            public enable32KHzTestMode()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.ENABLE_32KHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("Enable 32KHz Clock Test Mode");
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        /// <summary>
        /// Confirmation built with the enable-32 kHz opcode, replaced by the decoded container when
        /// BytesToStruct runs.
        /// </summary>
        [Serializable]
        public class enable32KHzTestModeConfirm : ADataSet, ITestMessage
        {
            private Container m_container;

            public enable32KHzTestModeConfirm()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.ENABLE_32KHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            public override string ToString()
            {
                return string.Format("----------- Enable 32KHz Clock Out to DIO in Test Mode Successful----------- \n ");
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            public class CData
            {
            }

            [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }
        }

        [Serializable]
        public partial class disable32KHzTestMode : ADataSet, ITestMessage
        {
            /// <summary>
            /// Holds the header and the empty payload. The constructor sets
            /// DISABLE_32KHZ_TEST_MODE_CODE, so StructToBytes can run without any further setup.
            /// </summary>
            private Container m_container;

            public disable32KHzTestMode()
            {
                this.m_container = new Container();
                this.m_container.Opcode = (byte)TestOpcode.DISABLE_32KHZ_TEST_MODE_CODE;
            }

            public TestHeader Header
            {
                get
                {
                    return this.m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return this.m_container.Data;
                }
            }

            /// <summary>
            /// Replaces the container built by the constructor with the one decoded from rawData.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }
        }
    }
}
