/*
 * Defines the system, user-interface and PHY message classes nested in ProtocolHdlc; all but the
 * MIB message convert between an object and a packed byte frame. Each of those messages keeps a
 * private Container that derives from a three-byte header (address, control, opcode) and adds the
 * message's payload fields after it. StructToBytes marshals that container out, and BytesToStruct
 * replaces it with one built from received bytes, both through the generic ADataSet helpers.
 * Request classes create their container and set the opcode in their constructor, so they can be
 * serialized at once. Confirmation, indication and error classes start with a null container and
 * must be parsed before Header, Data or ToString is used. The two PHY data classes split a frame
 * into a fixed marshaled part and a variable payload appended after it.
 */
using System;
using System.Runtime.InteropServices;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
    #region Zigbee Protocol

    public partial class ProtocolHdlc : AHdlcProtocol
    {
        #region Mib Messages

        public partial class MibMessage_MIB_FILTERDATAIND_ID : ADataSet, IMibMessage
        {
            /// <summary>
            /// Value is formatted as at least four hex digits, zero-padded; an integer Value of 42
            /// gives "MIB_FILTERDATAIND_ID: 0x002A", and values above 0xFFFF print with more
            /// digits.
            /// </summary>
            public override string ToString()
            {
                return String.Format("{0}: 0x{1:X4}", "MIB_FILTERDATAIND_ID", Value);
            }
        }

        #endregion

        #region System messages

        /// <summary>
        /// With sequential layout and Pack = 1, the three byte fields are marshaled in declaration
        /// order with no padding: address, control, opcode. A derived Container places its own
        /// fields after these three bytes.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class SysHeader
        {
            /// <summary>
            /// Properties take no space in the marshaled layout, so declaring this one above the
            /// fields does not move the opcode from third position.
            /// </summary>
            public byte Opcode
            {
                set
                {
                    this.m_opcode = value;
                }
                get
                {
                    return this.m_opcode;
                }
            }

            /// <summary>
            /// Address and control have no setters; they keep these values in every object built
            /// here and change only when BytesToStruct creates a container from received bytes.
            /// </summary>
            byte m_address = (byte)Address.ADDR_SYS;
            byte m_control = 0x00;
            byte m_opcode;
        }

        /// <summary>
        /// [UiLv] Reset Request
        /// This command will trigger device reset.
        /// </summary>
        [Serializable]
        public class SysResetRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// The header bytes and the payload sit in one object, so a single marshal call
            /// produces or reads the whole frame.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Created in the constructor, so it is never null for this request; BytesToStruct
            /// swaps in a new instance.
            /// </summary>
            private Container m_container;

            /// <summary>
            /// Returns the same container object seen as its header, so setting Opcode here changes
            /// the bytes the next StructToBytes produces.
            /// </summary>
            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Hands out the live payload of the current container; a reference taken before
            /// BytesToStruct keeps pointing at the discarded object.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// The reset code defaults to RESET_CORTEX; assign Data.Code before StructToBytes to
            /// send another code.
            /// </summary>
            public SysResetRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_RESET_OPCODE;
                m_container.Data.Code = (byte)ResetCode.RESET_CORTEX;
            }

            /// <summary>
            /// Replaces the whole container, header included, so the opcode set by the constructor
            /// is overwritten by whatever the frame holds.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Emits the header bytes followed by the payload fields of the current container.
            /// </summary>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            /// <summary>
            /// The payload is the single reset-code byte that follows the header.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                private byte m_code;

                public byte Code
                {
                    get { return m_code; }
                    set { m_code = value; }
                }

                public CData()
                {
                }
            }

            /// <summary>
            /// The text is fixed and does not include the reset code.
            /// </summary>
            public override string ToString()
            {
                return String.Format("System Reset Request");
            }
        }

        /// <summary>
        /// [UiLv] Get status request
        /// This command will retreive the status message.
        /// </summary>
        [Serializable]
        public class SysStatusRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// Same container pattern as the reset request, with a payload class that has no
            /// fields.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Only the opcode distinguishes this request; there is no payload value to fill in.
            /// </summary>
            public SysStatusRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_STAT_OPCODE;
            }

            /// <summary>
            /// As in the other requests, parsing overwrites the opcode set by the constructor.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            /// <summary>
            /// Has no fields, so this request carries no payload values of its own.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("System Status Request");
            }
        }

        /// <summary>
        /// System status confirmation
        /// This message contains the feedback of the status request message
        /// </summary>
        [Serializable]
        public class SysStatusConfirm : ADataSet, ISysMessage
        {
            /// <summary>
            /// The status byte follows the three header bytes.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {                
                internal byte m_status;

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// There is no constructor, so this stays null until BytesToStruct runs; Header and
            /// ToString before that throw a NullReferenceException.
            /// </summary>
            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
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

            /// <summary>
            /// Each set bit of the status byte appends its own label, and the bits are tested
            /// independently, so several labels can appear. For status 0x05 the result is "Received
            /// Status: 0x05 , RAM BL , FIB CHECK NOK ".
            /// </summary>
            public override string ToString()
            {
                String content = "";
                // Bit tests run from 0x01 upward, which fixes the order of labels in the text.
                if ((m_container.m_status & 0x01) == 0x01)
                    content += ", RAM BL ";
                if ((m_container.m_status & 0x02) == 0x02)
                    content += ", TRIM EMPTY ";
                if ((m_container.m_status & 0x04) == 0x04)
                    content += ", FIB CHECK NOK ";
                if ((m_container.m_status & 0x08) == 0x08)
                    content += ", NO FIB ";
                if ((m_container.m_status & 0x10) == 0x10)
                    content += ", CRC NOK ";
                if ((m_container.m_status & 0x20) == 0x20)
                    content += ", FORCED DL ";
                // This is the last bit decoded; bit 0x80 adds no label and shows only in the hex
                // value.
                if ((m_container.m_status & 0x40) == 0x40)
                    content += ", NO FIB, LOOKED over range 0x2000 to 0x3000";                
                // The status is printed as two upper-case hex digits, so 0x0A appears as "0x0A".
                return String.Format("Received Status: 0x{0} {1}", m_container.m_status.ToString("X2"), content);
            }
        }

        /// <summary>
        /// [UiLv] Get Version Request
        /// This command will retrieve the firmware version info
        /// </summary>
        [Serializable]
        public class SysVersionRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// Same container pattern as the status request: header plus a payload class with no
            /// fields.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Only the version opcode is set; the request has no payload values.
            /// </summary>
            public SysVersionRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_VERSION_OPCODE;
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("System Version Request");
            }
        }

        /// <summary>
        /// Version number confirmation
        /// </summary>
        [Serializable]
        public class SysVersionConfirm : ADataSet, ISysMessage
        {
            /// <summary>
            /// The version byte follows the three header bytes.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal byte m_version;

                public byte Version
                {
                    get { return m_version; }
                    set { m_version = value; }
                }

                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Null until BytesToStruct runs, since no constructor creates it.
            /// </summary>
            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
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

            /// <summary>
            /// The version is zero-padded to two hex digits; 7 prints as "Received Version number:
            /// 0x07".
            /// </summary>
            public override string ToString()
            {
                return String.Format("Received Version number: 0x{0}", m_container.m_version.ToString("X2"));
            }
        }

        /// <summary>
        /// [UiLv] Go To Sleep
        /// This command sets the PHY chip to sleep
        /// </summary>
        [Serializable]
        public class SysSleepRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// Sleep, deep-sleep and coma requests share this shape and differ only in the opcode
            /// their constructor sets.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Sets only the sleep opcode; no payload values follow the header.
            /// </summary>
            public SysSleepRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_SLEEP_OPCODE;
            }

            /// <summary>
            /// Parsing replaces the header too, so the opcode then comes from the frame.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("System Sleep Request");
            }
        }

        /// <summary>
        /// [UiLv] Go To Deep Sleep
        /// This command sets the PHY chip to deep sleep
        /// </summary>
        [Serializable]
        public class SysDeepSleepRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// Identical to the sleep request apart from the opcode.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Sets only the deep-sleep opcode.
            /// </summary>
            public SysDeepSleepRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_DEEPSLEEP_OPCODE;
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("System Deep Sleep Request");
            }
        }

        /// <summary>
        /// [UiLv] Go To Coma
        /// This command sets the PHY chip to coma
        /// </summary>
        [Serializable]
        public class SysComaRequest : ADataSet, ISysMessage
        {
            /// <summary>
            /// Identical to the sleep request apart from the opcode.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Sets only the coma opcode.
            /// </summary>
            public SysComaRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)SysOpcode.SYS_COMA_OPCODE;
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("System Coma Request");
            }
        }

        /// <summary>
        /// Received error frame: the header followed by one error byte; it has no constructor, so
        /// it must be parsed before use.
        /// </summary>
        [Serializable]
        public class SysErrorMessage : ADataSet, ISysMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : SysHeader
            {
                /// <summary>
                /// Directly after the opcode; read-only from outside through the Error property.
                /// </summary>
                internal byte Error;
                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Null until BytesToStruct runs; Error, Header and ToString need a parsed frame.
            /// </summary>
            private Container m_container;

            public SysHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public byte Error
            {
                get
                {
                    return m_container.Error;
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

            /// <summary>
            /// The error byte is printed in decimal, so 0x11 appears as "System Error Message: 17".
            /// </summary>
            public override string ToString()
            {
                return String.Format("System Error Message: {0}", Error);
            }
        }
        #endregion

        #region User Interface Messages

        /// <summary>
        /// Same three-byte layout as SysHeader, with the address fixed to ADDR_UI instead of
        /// ADDR_SYS.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class UiHeader
        {
            public byte Opcode
            {
                set
                {
                    this.m_opcode = value;
                }
                get
                {
                    return this.m_opcode;
                }
            }

            byte m_address = (byte)Address.ADDR_UI;
            byte m_control = 0x00;
            byte m_opcode;
        }

        /// <summary>
        /// Mirrors SysErrorMessage for the user-interface header; must be parsed before Error,
        /// Header or ToString is used.
        /// </summary>
        [Serializable]
        public class UiErrorMessage : ADataSet, IUiMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : UiHeader
            {
                /// <summary>
                /// The error byte follows the three header bytes.
                /// </summary>
                internal byte Error;
                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public UiHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public byte Error
            {
                get
                {
                    return m_container.Error;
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
                // Prints the error byte in decimal.
                return String.Format("User Interface Error Message: {0}", Error);
            }
        }


        #endregion

        #region Phy Service

        /// <summary>
        /// Same three-byte layout as SysHeader, with the address fixed to ADDR_PHY; every PHY
        /// message below derives its container from it.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class PhyHeader
        {
            public byte Opcode
            {
                set
                {
                    this.m_opcode = value;
                }
                get
                {
                    return this.m_opcode;
                }
            }

            byte m_address = (byte)Address.ADDR_PHY;
            byte m_control = 0x00;
            byte m_opcode;
        }
        
        /// <summary>
        /// Outgoing PHY data frame whose payload length varies, so StructToBytes builds the byte
        /// array by hand instead of marshaling the container alone.
        /// </summary>
        [Serializable]
        public class PdDataRequest : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : PhyHeader
            {
                internal CData Data = new CData();

                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Created by the constructor; its Data.Psdu stays null until the caller assigns it.
            /// </summary>
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Sets only the opcode; Psdu and PsduLength must both be assigned before
            /// StructToBytes, which reads Psdu.Length.
            /// </summary>
            public PdDataRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)PhyOpcode.PD_DATA_OPCODE;
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Builds the frame as fixed bytes followed by the payload. If containerLength came to
            /// 4 and Psdu held 3 bytes, the result is 7 bytes: the first 4 marshaled bytes, then
            /// Psdu.
            /// </summary>
            public override byte[] StructToBytes()
            {
                // ProtocolHdlc.SduLength is subtracted from the marshaled size so that only the
                // fixed fields ahead of the payload are kept.
                int containerLength = Marshal.SizeOf(typeof(Container)) - ProtocolHdlc.SduLength;                
                // PsduLength is not derived from Psdu.Length here; the caller keeps the two
                // consistent.
                byte[] rawData = new byte[containerLength + m_container.Data.Psdu.Length];
                // Copies only the first containerLength bytes of the marshaled container; anything
                // past the fixed fields is dropped.
                Array.Copy(StructToBytes<Container>(this.m_container), rawData, containerLength);
                // The payload is appended directly after the fixed bytes.
                Array.Copy(m_container.Data.Psdu, 0, rawData, containerLength, m_container.Data.Psdu.Length);
                return rawData;
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Field order sets wire order: the length byte comes before the payload.
                /// </summary>
                private byte m_psduLength;
                private byte[] m_psdu;


                public byte PsduLength
                {
                    get { return m_psduLength; }
                    set { m_psduLength = value; }
                }


                public byte[] Psdu
                {
                    get { return m_psdu; }
                    set { m_psdu = value; }
                }

                public CData()
                {
                }
            }

            public override string ToString()
            {
                return String.Format("PHY Data Request");
            }
        }

        /// <summary>
        /// Confirmation of a PHY data request, carrying one status byte after the header.
        /// </summary>
        [Serializable]
        public class PdDataConfirm : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : PhyHeader
            {
                /// <summary>
                /// Left null by the constructor and filled only when the frame is parsed.
                /// </summary>
                internal CData Data;
                public Container()
                    : base()
                {
                }
            }

            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            /// <summary>
            /// Leaves the container null; BytesToStruct must run before Header, Data or ToString.
            /// </summary>
            public PdDataConfirm()
            { }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Has only a getter, so the status is set solely by parsing a received frame.
                /// </summary>
                private byte m_status;

                public byte Status
                {
                    get { return m_status; }
                }

                public CData()
                {
                }
            }

            public override string ToString()
            {
                // The status byte is shown through PhyEnumeration, indexed by the status value,
                // not as a number.
                return String.Format("PHY Data Confirmation, Status: {0}", PhyEnumeration[Data.Status]);
            }
        }
        
        /// <summary>
        /// Received PHY data frame: fixed fields followed by a payload whose length is whatever
        /// remains of the frame.
        /// </summary>
        [Serializable]
        public class PdDataIndication : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack=1)]
            private class DataContainer : PhyHeader
            {
                internal CData Data;
                public DataContainer()
                    : base()
                {
                }
            }

            /// <summary>
            /// Null until BytesToStruct runs; the empty constructor does not create it.
            /// </summary>
            private DataContainer m_dataContainer;
            
            public PhyHeader Header
            {
                get
                {
                    return m_dataContainer;
                }
            }

            public CData Data
            {
                get
                {
                    return m_dataContainer.Data;
                }
            }           
            
            public PdDataIndication(){}

            /// <summary>
            /// Splits rawData at the fixed length. With a 10-byte frame and a fixed length of 5,
            /// the first 5 bytes fill the header, length and link-quality fields, and the remaining
            /// 5 become Psdu.
            /// </summary>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Same fixed-length calculation as StructToBytes below, so parsing and serializing
                // split the frame at the same point.
                int fixedLength = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;
                // Only the fixed part is read as a structure, so frames of any payload length can
                // be parsed. rawData must be at least fixedLength bytes long, or the copy below
                // throws.
                byte[] fixedPart = new byte[fixedLength];
                Array.Copy(rawData, fixedPart, fixedPart.Length);
                // FixedPartToStruct gets only the fixed bytes, never the payload.
                this.m_dataContainer = FixedPartToStruct<DataContainer>(fixedPart);
                // Psdu is sized from the frame, not from the received PsduLength byte, and the two
                // are not compared; a frame of exactly the fixed length yields an empty Psdu.
                this.Data.Psdu = new byte[rawData.Length - fixedPart.Length];
                Array.Copy(rawData, fixedPart.Length, this.Data.Psdu, 0, rawData.Length - fixedPart.Length);
                // The counter belongs to ProtocolHdlc rather than to this object and increases by
                // one on each successful parse.
                ProtocolHdlc.PdDataIndicationCounter++;
            }

            /// <summary>
            /// Reverses BytesToStruct: the fixed marshaled bytes, then Psdu. Psdu must be non-null,
            /// which holds after a parse.
            /// </summary>
            public override byte[] StructToBytes()
            {
                int length = Marshal.SizeOf(typeof(DataContainer)) - ProtocolHdlc.SduLength;
                byte[] rawData = new byte[length + Data.Psdu.Length];
                Array.Copy(StructToBytes<DataContainer>(this.m_dataContainer), rawData, length);
                // The copy length equals Psdu.Length, since rawData was sized as length plus
                // Psdu.Length.
                Array.Copy(Data.Psdu, 0, rawData, length, rawData.Length - length);                
                return rawData;
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Declaration order gives the wire order: length, link quality, then the payload.
                /// </summary>
                private byte m_psduLength;
                private byte m_ppduLinkQuality;
                private byte[] m_psdu;


                public byte PsduLength
                {
                    get { return m_psduLength; }
                    set { m_psduLength = value; }
                }


                public byte PpduLinkQuality
                {
                    get { return m_ppduLinkQuality;}
                    set { m_ppduLinkQuality = value;}
                }


                public byte[] Psdu
                {
                    get { return m_psdu; }
                    set { m_psdu = value; }
                }

                public CData()
                {
                }
            }

            /// <summary>
            /// Note the argument order: {1} is link quality and {2} is the length. Counter 3,
            /// length 5, link quality 0xC8 and Psdu {0x01, 0x02} give "C:3 L:0x05 LQI:0xC8
            /// Data:01-02 ". The counter is read when formatting, so it shows the total parsed so
            /// far, not the value at this frame's parse.
            /// </summary>
            public override string ToString()
            {
                return String.Format("C:{0} L:0x{2:X2} LQI:0x{1:X2} Data:{3} ",ProtocolHdlc.PdDataIndicationCounter, Data.PpduLinkQuality, Data.PsduLength, BitConverter.ToString(Data.Psdu));
            }
        }

        /// <summary>
        /// Request with no payload; its container holds only the header fields.
        /// </summary>
        [Serializable]
        public class PlmeCcaRequest : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : PhyHeader
            {
                public Container() : base(){}
            }

            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Setting the opcode is all that is needed before StructToBytes.
            /// </summary>
            public PlmeCcaRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)PhyOpcode.PLME_CCA_OPCODE;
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
                return String.Format("PLME-CCA Request");
            }
        }

        /// <summary>
        /// Confirmation carrying one status byte after the header.
        /// </summary>
        [Serializable]
        public class PlmeCcaConfirm : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : PhyHeader
            {
                internal CData Data;
                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Null until BytesToStruct runs.
            /// </summary>
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            public PlmeCcaConfirm() {}
            
            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Read-only from outside; its value comes from a parsed frame.
                /// </summary>
                private byte m_status;

                public byte Status
                {
                    get { return m_status; }
                }

                public CData()
                {
                }
            }

            public override string ToString()
            {
                // The status is shown through the PhyEnumeration lookup.
                return String.Format("PLME-CCA Confirmation, status: {0}", PhyEnumeration[Data.Status]);
            }
        }

        /// <summary>
        /// Request with no payload; the container holds only the header fields.
        /// </summary>
        [Serializable]
        public class PlmeEdRequest : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : PhyHeader
            {
                public Container() : base(){}
            }

            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Setting the opcode is all that is needed before StructToBytes.
            /// </summary>
            public PlmeEdRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)PhyOpcode.PLME_ED_OPCODE;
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
                return String.Format("PLME-ED Request");
            }
        }

        /// <summary>
        /// Confirmation carrying a status byte followed by an energy-level byte.
        /// </summary>
        [Serializable]
        public class PlmeEdConfirm : ADataSet, IPhyMessage
        {
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack=1)]
            private class Container : PhyHeader
            {
                internal CData Data;
                public Container()
                    : base()
                {
                }
            }

            /// <summary>
            /// Null until BytesToStruct runs.
            /// </summary>
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            public PlmeEdConfirm() { }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// Declaration order gives the wire order: status first, then energy level.
                /// </summary>
                private byte m_status;
                private byte m_energyLevel;

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                public byte EnergyLevel
                {
                    get { return m_energyLevel; }
                    set { m_energyLevel = value; }
                }

                public CData()
                {
                }
            }

            public override string ToString()
            {
                // The energy level is printed as two hex digits without a "0x" prefix, so 0x3F
                // appears as ", 3F" after the status text.
                return String.Format("PLME-ED Confirmation, status: {0}, {1:X2}", PhyEnumeration[Data.Status], Data.EnergyLevel);
            }
        }

        [Serializable]
        public partial class PlmeGetRequest : ADataSet, IPhyMessage
        {
            /// <summary>
            /// Created by the constructor; BytesToStruct replaces it.
            /// </summary>
            private Container m_container;

            public PhyHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// The setter swaps the payload object inside the current container, so it must be
            /// called after any BytesToStruct or the parse will discard it.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }

                set
                {
                    m_container.Data = value;
                }
            }

            /// <summary>
            /// Default constructor.
            /// </summary>
            public PlmeGetRequest()
            {
                // Sets only the opcode; the attribute to query is set through Data before
                // StructToBytes.
                m_container = new Container();
                m_container.Opcode = (byte)PhyOpcode.PLME_GET_OPCODE;
            }

            public override void BytesToStruct(ref byte[] rawData)
            {
                this.m_container = BytesToStruct<Container>(ref rawData);
            }

            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(this.m_container);
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                /// <summary>
                /// The single payload byte following the header.
                /// </summary>
                private byte m_pibAttribute;

                public byte PibAttribute
                {
                    get { return m_pibAttribute; }
                    set { m_pibAttribute = value; }
                }


                public CData()
                { }
            }

            /// <summary>
            /// The text is fixed and does not include the requested attribute.
            /// </summary>
            public override string ToString()
            {
                return String.Format("PLME-GET Request");
            }
        }

        #endregion
    }

    #endregion
}
