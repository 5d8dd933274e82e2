/*
 * Defines request and confirm messages for clock-trim test-mode commands and for flash header,
 * erase, cancel, boot and write commands, each as a nested class of ProtocolHdlc deriving from
 * ADataSet. Each message keeps its wire image in a private Container that inherits a header
 * (TestHeader or FlashHeader) and adds a CData payload object. The public Header and Data
 * properties are two views onto that one container. Most constructors build the container and
 * stamp the command opcode, but the flash confirm constructors leave it null, so it exists only
 * after BytesToStruct has parsed received bytes. StructToBytes marshals the container through the
 * ADataSet helpers, and the trim and write requests then cut the marshalled image short and append
 * a variable byte array after it.
 */
using System;
using System.Runtime.InteropServices;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
    public partial class ProtocolHdlc : AHdlcProtocol
    {
        public partial class disable32KHzTestMode : ADataSet, ITestMessage
        {
            /// <summary>
            /// Returns a fixed label for logs; it reads no field, so the text is the same whatever
            /// the message holds.
            /// </summary>
            public override string ToString()
            {
                return string.Format("Disable 32KHz Clock Out to DIO in Test Mode");

            }
            #region Data Packet

            /// <summary>
            /// Wire layout for this command: the TestHeader fields followed by a CData payload,
            /// packed with Pack = 1 so no padding bytes are inserted between fields.
            /// </summary>
            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                /// <summary>
                /// Initialised inline so the payload object exists as soon as the container does.
                /// </summary>
                internal CData Data = new CData();
            }

            /// <summary>
            /// Declares no fields, so this command has no payload values for a caller to set.
            /// </summary>
            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }
            #endregion
        }

        /// <summary>
        /// Reply to the 32 kHz disable command; the constructor stamps the matching test opcode,
        /// and BytesToStruct later replaces the whole container, opcode included, with what the
        /// received bytes hold.
        /// </summary>
        [Serializable()]
        public class disable32KHzTestModeConfirm : ADataSet, ITestMessage
        {
            /// <summary>
            /// Single backing object for both Header and Data; replacing it in BytesToStruct
            /// changes what both properties return.
            /// </summary>
            private Container m_container;
            /// <summary>
            /// Exposes the container as its TestHeader base, so callers read header fields without
            /// seeing the private Container type.
            /// </summary>
            public TestHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            /// <summary>
            /// Builds a container at once so Header and Data are usable on a fresh instance, unlike
            /// the flash confirms further down.
            /// </summary>
            public disable32KHzTestModeConfirm()
            {
                m_container = new Container();
                m_container.Opcode = (byte)TestOpcode.DISABLE_32KHZ_TEST_MODE_CODE;
            }
            /// <summary>
            /// Assigns the container returned by the generic parser, so Header and Data afterwards
            /// reflect rawData rather than the constructor defaults.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Marshals the whole container unchanged; there is no variable tail to splice in for
            /// this message.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            public override string ToString()
            {
                return string.Format("----------- Disable 32MHz Clock Out to DIO in Test Mode successful----------- \n ");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Request carrying a trim value for the 32 MHz clock; the value is a managed byte array,
        /// so StructToBytes places it after the marshalled prefix by hand.
        /// </summary>
        [Serializable()]
        public class set32MHzTrimTestMode : ADataSet, ITestMessage
        {
            /// <summary>
            /// Created in the constructor, so Data.trimValue can be assigned straight after
            /// construction.
            /// </summary>
            private Container m_container;
            public TestHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            /// <summary>
            /// Stamps the 32 MHz trim opcode; the confirm class uses the same opcode, which ties
            /// the reply to this request.
            /// </summary>
            public set32MHzTrimTestMode()
            {
                m_container = new Container();
                m_container.Opcode = (byte)TestOpcode.SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Builds the frame in two parts: the first sz bytes of the marshalled container, where
            /// sz is its size minus SduLength, then the trim value at offset sz. The buffer is sz +
            /// 4 bytes and starts zeroed, so a shorter trim value leaves trailing zeros. For
            /// example, if sz were 3 and trimValue were {0x12, 0x34}, the result would be 7 bytes:
            /// three prefix bytes, 0x12, 0x34, 0, 0.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container))-SduLength;
                byte[] data = new byte[sz+4];
                // Only the first sz bytes of the marshalled image are kept; the SduLength bytes
                // after them are dropped and their place is taken by the four-byte trim slot.
                Array.Copy(StructToBytes(m_container), data, sz);
                // trimValue must be set before serialising: a null array throws
                // NullReferenceException when its Length is read, and one longer than four bytes
                // overruns the buffer, so Array.Copy throws ArgumentException.
                Array.Copy(Data.trimValue, 0, data, sz, Data.trimValue.Length);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Set 32MHz Clock Trim in Test Mode Request");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Array reference with no MarshalAs size, so its contents reach the frame only
                /// through the explicit copy in StructToBytes.
                /// </summary>
                private byte[] m_trimValue;

                public byte[] trimValue
                {
                    get { return m_trimValue; }
                    set { m_trimValue = value; }
                }

                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Reply to the 32 MHz trim request; its payload is a single status byte filled in by
        /// BytesToStruct.
        /// </summary>
        [Serializable()]
        public class set32MHzTrimTestModeConfirm : ADataSet, ITestMessage
        {
            private Container m_container;
            public TestHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            /// <summary>
            /// Built with the trim opcode so a fresh instance already has a header; Status stays 0
            /// until bytes are parsed.
            /// </summary>
            public set32MHzTrimTestModeConfirm()
            {
                m_container = new Container();
                m_container.Opcode = (byte)TestOpcode.SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Marshals header and status byte as they stand, with no length adjustment, unlike the
            /// request.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            public override string ToString()
            {
                // Status 0 reads as success and any other value as failure; the code is printed as
                // two uppercase hex digits, so status 10 shows as 0A and status 0 as 00.
                if (Data.Status != 0)
                {
                    return string.Format("----------- Set 32MHz Clock Trim Test Mode Confirm FAILURE {0:X2}---------- \n ", Data.Status);
                }
                else
                {
                    return string.Format("----------- Set 32MHz Clock Trim Test Mode Confirm SUCCESS {0:X2}---------- \n ", Data.Status);
                }
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Status value parsed from the reply; ToString treats zero as success.
                /// </summary>
                private byte m_status;

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Same frame shape as the 32 MHz trim request but stamped with the 32 kHz opcode; the
        /// four-byte trim slot is hard-coded in both StructToBytes bodies.
        /// </summary>
        [Serializable()]
        public class set32KHzTrimTestMode : ADataSet, ITestMessage
        {
            private Container m_container;
            public TestHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            /// <summary>
            /// Creates the container so Data.trimValue can be assigned before serialising.
            /// </summary>
            public set32KHzTrimTestMode()
            {
                m_container = new Container();
                m_container.Opcode = (byte)TestOpcode.SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// sz is the marshalled container size minus SduLength; only that prefix is taken from
            /// StructToBytes(m_container), and the trim value fills the next four bytes, with any
            /// unused ones left zero.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container))-SduLength;
                byte[] data = new byte[sz+4];
                Array.Copy(StructToBytes(m_container), data, sz);
                // Needs a non-null trimValue of at most four bytes; a five-byte array would not
                // fit in sz + 4 and Array.Copy throws ArgumentException.
                Array.Copy(Data.trimValue,0,data,sz,Data.trimValue.Length);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Set 32KHz Clock Trim in Test Mode Request");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Filled by the caller; its bytes enter the frame through the explicit copy in
                /// StructToBytes.
                /// </summary>
                private byte[] m_trimValue;

                public byte[] trimValue
                {
                    get { return m_trimValue; }
                    set { m_trimValue = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Reply to the 32 kHz trim request; carries one status byte after the test header.
        /// </summary>
        [Serializable()]
        public class set32KHzTrimTestModeConfirm : ADataSet, ITestMessage
        {
            private Container m_container;
            public TestHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public set32KHzTrimTestModeConfirm()
            {
                m_container = new Container();
                m_container.Opcode = (byte)TestOpcode.SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE;
            }
            /// <summary>
            /// Replaces the container with the parsed one, so Status afterwards holds the received
            /// value.
            /// </summary>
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
                // Same status rule as the 32 MHz confirm: zero prints SUCCESS, anything else
                // FAILURE, each with the code as two hex digits, for example 255 as FF.
                if (Data.Status != 0)
                {
                    return string.Format("----------- Set 32KHz Clock Trim Test Mode Confirm FAILURE {0:X2}---------- \n ", Data.Status);
                }
                else
                {
                    return string.Format("----------- Set 32KHz Clock Trim Test Mode SUCCESS {0:X2}---------- \n ", Data.Status);
                }
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : TestHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Status parsed from the reply; zero counts as success in ToString.
                /// </summary>
                private byte m_status;

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        #region HEADER
        /// <summary>
        /// Common header for the flash messages. With sequential layout and Pack = 1 it marshals as
        /// three consecutive bytes in declaration order: address, control, opcode, so reordering
        /// these fields changes the bytes on the wire.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class FlashHeader
        {
            /// <summary>
            /// Preset to the flash address, so every container built from this header carries it
            /// without the message setting it.
            /// </summary>
            private byte m_address = (byte)Address.ADDR_FLASH;
            /// <summary>
            /// Starts at 0 and has no accessor; a parsed confirm holds whatever the received frame
            /// carried in this position.
            /// </summary>
            private byte m_control = 0x00;
            /// <summary>
            /// The only header field with a public accessor; request constructors write it through
            /// Opcode.
            /// </summary>
            private byte m_opcode;
            public byte Opcode { get { return m_opcode; } set { m_opcode = value; } }
        }
        #endregion

        /// <summary>
        /// Request carrying two 32-bit values, a base address and an image length, after the flash
        /// header.
        /// </summary>
        [Serializable()]
        public class FlashHeaderSetRequest : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashHeaderSetRequest()
            {
                // Creates the container so address_base and image_len can be set before
                // serialising.
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_HEADER_SET_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Copies exactly Marshal.SizeOf(Container) bytes out of the marshalled image into a
            /// new array, so the frame length is fixed by the layout: header plus the payload
            /// fields.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container));
                byte[] data = new byte[sz];
                Array.Copy(StructToBytes(m_container), data, sz);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Flash Header Set Request");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Both fields are uint, four bytes each when marshalled, written in the host's
                /// native byte order.
                /// </summary>
                private uint m_address_base;
                private uint m_image_len;

                public uint address_base
                {
                    get { return m_address_base; }
                    set { m_address_base = value; }
                }
                public uint image_len
                {
                    get { return m_image_len; }
                    set { m_image_len = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// The constructor creates no container, so Header and Data become usable only after
        /// BytesToStruct; reading Data before that throws NullReferenceException because
        /// m_container is null.
        /// </summary>
        [Serializable()]
        public class FlashHeaderSetConfirm : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashHeaderSetConfirm()
            {
            }
            /// <summary>
            /// The only place this class gets a container; the opcode it then holds comes from the
            /// received bytes.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Returns a fixed message and does not look at the parsed header.
            /// </summary>
            public override string ToString()
            {
                return string.Format("Set base address and length for flash read or write");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                /// <summary>
                /// No initializer, unlike the request containers; the field holds whatever the
                /// parser leaves in it.
                /// </summary>
                internal CData Data;
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Request with one 32-bit base address after the flash header.
        /// </summary>
        [Serializable()]
        public class FlashPageEraseRequest : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashPageEraseRequest()
            {
                // Creates the container and stamps the page-erase opcode so address_base can be
                // set directly.
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_PAGE_ERASE_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Same fixed-length copy as FlashHeaderSetRequest: the frame is exactly the marshalled
            /// container size.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container));
                byte[] data = new byte[sz];
                Array.Copy(StructToBytes(m_container), data, sz);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Flash Page Erase Requested");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Four-byte value in native byte order, the only payload field for this request.
                /// </summary>
                private uint m_address_base;

                public uint address_base
                {
                    get { return m_address_base; }
                    set { m_address_base = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Built empty and filled only by BytesToStruct; until then Header returns null and Data
        /// throws.
        /// </summary>
        [Serializable()]
        public class FlashPageEraseConfirm : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashPageEraseConfirm()
            {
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
                // Fixed text; the parsed bytes are not examined.
                return string.Format("Page erase in progress");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data;
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {

                }
            }

            #endregion
        }

        /// <summary>
        /// Same layout as the page-erase request, a header and one uint base address, but stamped
        /// with the mass-erase opcode.
        /// </summary>
        [Serializable()]
        public class FlashMassEraseRequest : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashMassEraseRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_MASS_ERASE_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Frame length equals the marshalled container size, as for the other flash requests.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container));
                byte[] data = new byte[sz];
                Array.Copy(StructToBytes(m_container), data, sz);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Flash Mass Erase Requested");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Set by the caller before serialising; it is 0 if left unset, since the new
                /// container starts from default values.
                /// </summary>
                private uint m_address_base;

                public uint address_base
                {
                    get { return m_address_base; }
                    set { m_address_base = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Mass-erase reply; like the other flash confirms, it exists only as parsed data, so
        /// BytesToStruct must run before Header or Data are read.
        /// </summary>
        [Serializable()]
        public class FlashMassEraseConfirm : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashMassEraseConfirm()
            {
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
                return string.Format("Mass erase in progress");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                /// <summary>
                /// Left null by construction; no payload values are defined for this reply.
                /// </summary>
                internal CData Data;
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {

                }
            }

            #endregion
        }

        /// <summary>
        /// Header-only request: CData declares no fields, so the opcode is the only thing that sets
        /// it apart.
        /// </summary>
        [Serializable()]
        public class FlashCancelRequest : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashCancelRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_CANCEL_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// The marshalled image is just the flash header plus the empty payload, copied at its
            /// marshalled size.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container));
                byte[] data = new byte[sz];
                Array.Copy(StructToBytes(m_container), data, sz);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Cancel Requested");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Cancel reply; constructed without a container and populated only through BytesToStruct.
        /// </summary>
        [Serializable()]
        public class FlashCancelConfirm : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashCancelConfirm()
            {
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
                // Returns a fixed message whatever the parsed bytes contain.
                return string.Format("Ongoing download sequence cancelled");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data;
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {

                }
            }

            #endregion
        }

        /// <summary>
        /// Request carrying a single uint, address_boot, after the flash header, marshalled in
        /// native byte order.
        /// </summary>
        [Serializable()]
        public class FlashBootRequest : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashBootRequest()
            {
                // Stamps the boot opcode; address_boot defaults to 0 until the caller sets it.
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_BOOT_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                // Fixed-length frame: header bytes followed by the four-byte boot address.
                int sz = Marshal.SizeOf(typeof(Container));
                byte[] data = new byte[sz];
                Array.Copy(StructToBytes(m_container), data, sz);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Firmware Boot Requested");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data = new CData();
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                private uint m_address_boot;

                public uint address_boot
                {
                    get { return m_address_boot; }
                    set { m_address_boot = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Boot reply; m_container stays null until BytesToStruct assigns the parsed container.
        /// </summary>
        [Serializable()]
        public class FlashBootConfirm : ADataSet, IFlashMessage
        {
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            public FlashBootConfirm()
            {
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
                return string.Format("Going to boot");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : FlashHeader
            {
                internal CData Data;
            }

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            #endregion
        }

        [Serializable()]
        public partial class FlashWriteRequest : ADataSet, IFlashMessage
        {
            /// <summary>
            /// Container shared by Header and Data; it holds the header and the write payload
            /// object.
            /// </summary>
            private Container m_container;
            public FlashHeader Header { get { return m_container; } }
            public CData Data { get { return m_container.Data; } }
            /// <summary>
            /// Stamps the write opcode; the packet bytes still have to be assigned through Data
            /// before StructToBytes.
            /// </summary>
            public FlashWriteRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)FlashOpCode.FLASH_WRITE_REQUEST_CODE;
            }
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Frame length follows the packet rather than a fixed buffer: sz is the marshalled
            /// container size minus FlashPacketLength, the output is sz + Packet.Length bytes, and
            /// Packet is copied in at offset sz. For example, if sz were 4 and Packet held 16
            /// bytes, the result is 20 bytes with the packet at offsets 4 to 19. Packet must be
            /// non-null, or reading its Length throws.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int sz = Marshal.SizeOf(typeof(Container)) - FlashPacketLength;
                byte[] data = new byte[sz + Data.Packet.Length];
                // Keeps only the fixed prefix of the marshalled image; the packet tail of the
                // marshalled layout is dropped and replaced by the actual packet bytes.
                Array.Copy(StructToBytes(m_container), data, sz);
                Array.Copy(Data.Packet, 0, data, sz, Data.Packet.Length);
                return data;
            }

            public override string ToString()
            {
                return string.Format("Write packet in buffer for flash write");
            }
            #region Data Packet

            [Serializable()]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// A byte, so the largest length it can state is 255; this class never sets it from
                /// Packet, so the caller keeps the two in step.
                /// </summary>
                private byte m_packet_len;
                /// <summary>
                /// Packet bytes; they enter the frame through the explicit copy in StructToBytes.
                /// </summary>
                private byte[] m_packet_data;
                public byte Packet_len
                {
                    get { return m_packet_len; }
                    set { m_packet_len = value; }
                }
                public byte[] Packet
                {
                    get { return m_packet_data; }
                    set { m_packet_data = value; }
                }
                public CData()
                {
                }
            }

            #endregion
        }

    }
}
