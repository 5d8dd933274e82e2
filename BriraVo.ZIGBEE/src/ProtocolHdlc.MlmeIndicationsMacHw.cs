using System;
using System.Runtime.InteropServices;

using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;


namespace BriraVo.ZIGBEE
{
    /// <summary>
    /// ProtolHdlc provides the implementation of the HDLC protocol applied to the Zigbee 
    /// HSE (Home Security Edition) model. The Zigbee HSE model is composed by multiple 
    /// layers, whose data and settings are packed into the coming object. HDLC model is
    /// highlight by BriraVo.Communication.Parse.HDLC.AHdlcProtocol base class as the reference 
    /// which allows users to extend this model for their own usege.
    /// </summary>
    public partial class ProtocolHdlc : AHdlcProtocol
    {
        #region MAC Message

        #region MlmeSyncRequest

        public partial class MlmeSyncRequest : ADataSet, IMacMessage
        {
            /// <summary>
            /// Pack = 1 with sequential layout keeps the header fields followed by the data fields
            /// with no padding, matching the byte order of the frame.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                /// <summary>
                /// Data is created along with the container, so it is never null on a container
                /// built in code.
                /// </summary>
                internal CData Data = new CData();
            }
            #region Properties

            #endregion
        }

        #endregion

        #region MlmeSyncLossIndication

        [Serializable]
        public class MlmeSyncLossIndication : ADataSet, IMacMessage
        {
            /// <summary>
            /// Stays null until BytesToStruct runs. Until then Header returns null and Data throws.
            /// </summary>
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                private byte m_lossReason;
                private UInt16 m_panId;
                private byte m_logicalChannel;
                private byte m_channelPage;
                /// <summary>
                /// The security descriptor is marshaled inline after the channel page, so its
                /// fields follow the channel page directly in the frame.
                /// </summary>
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();

                #region Properties

                public byte LossReason
                {
                    get { return m_lossReason; }
                    set { m_lossReason = value; }
                }

                public UInt16 PanId
                {
                    get { return m_panId; }
                    set { m_panId = value; }
                }

                public byte LogicalChannel
                {
                    get { return m_logicalChannel; }
                    set { m_logicalChannel = value; }
                }

                public byte ChannelPage
                {
                    get { return m_channelPage; }
                    set { m_channelPage = value; }
                }

                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MlmeSyncLossIndication.
            /// </summary>
            public MlmeSyncLossIndication()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Replaces the container as a whole. A CData reference taken before this call
                // keeps the old values.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Format indices follow the argument order, so adding a field means renumbering
                // every later placeholder. PanId is a UInt16, so X2 still prints all four hex
                // digits when the value needs them.
                return string.Format("----------- MLME-SYNC-LOSS.indication ----------- \n "
                    + "Loss Reason 0x{0:X2}, PAN ID 0x{1:X2}, Logical Channel 0x{2:X2}, "
                    + "Channel Page 0x{3:X2}, SecurityLevel 0x{4:X2}, KeyIdMode 0x{5:X2}, "
                    + "KeySource 0x{6:X2}, KeyIndex 0x{7:X2}", Data.LossReason, Data.PanId,
                    Data.LogicalChannel, Data.ChannelPage, Data.SecDesc.SecurityLevel,
                    Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
            }

            #endregion
        }

        #endregion

        #region MlmeBeaconNotifyIndication

        [Serializable]
        public class MlmeBeaconNotifyIndication : ADataSet, IMacMessage
        {
            /// <summary>
            /// Null until a frame is parsed. Data, ToString and StructToBytes all need a parsed
            /// frame first.
            /// </summary>
            Container m_container = null;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                #region Properties

                public byte Bsn
                {
                    get { return m_bsn; }
                    set { m_bsn = value; }
                }

                public MacPanDescriptor PanDesc
                {
                    get { return m_panDesc; }
                    set { m_panDesc = value; }
                }

                public byte PendAddrSpec
                {
                    get { return m_pendAddrSpec; }
                    set { m_pendAddrSpec = value; }
                }

                public UInt64[] AddrList
                {
                    get { return m_addrList; }
                    set { m_addrList = value; }
                }

                public byte SduLength
                {
                    get { return m_sduLength; }
                    set { m_sduLength = value; }
                }

                public byte[] Sdu
                {
                    get { return m_sdu; }
                    set { m_sdu = value; }
                }

                #endregion

                /// <summary>
                /// With Pack = 1 and sequential layout, only the declaration order of these fields
                /// sets the wire layout. The properties above have no effect on it, and reordering
                /// these fields changes the frame format.
                /// </summary>
                private byte m_bsn;
                private MacPanDescriptor m_panDesc = new MacPanDescriptor();
                private byte m_pendAddrSpec;
                /// <summary>
                /// ByValArray with SizeConst 7 fixes this field at seven 8-byte entries, 56 bytes
                /// on the wire, whether or not all of them are used. Changing the count shifts
                /// every field after it.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
                private UInt64[] m_addrList;
                private byte m_sduLength;
                /// <summary>
                /// The SDU array is not marshaled as part of the fixed layout. BytesToStruct and
                /// StructToBytes move it by hand after the fixed prefix.
                /// </summary>
                private byte[] m_sdu;

                #region Constructors

                #endregion

            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MlmeBeaconNotifyIndication.
            /// </summary>
            public MlmeBeaconNotifyIndication()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The fixed part is the marshaled size of Container minus SduLength. Everything
                // after those bytes in rawData is the variable SDU. For example, if rawData is 12
                // bytes longer than the fixed part, Sdu receives exactly those 12 bytes.
                int length = Marshal.SizeOf(typeof(Container)) - SduLength;
                // Only the fixed-size prefix is read as a structure, because the marshaler cannot
                // size the trailing byte array from the frame itself.
                byte[] _rawData = new byte[length];
                // rawData must be at least as long as the fixed part, or Array.Copy throws before
                // anything is parsed.
                Array.Copy(rawData, _rawData, _rawData.Length);
                // m_container is replaced here, so Data must not be read before this line runs.
                m_container = FixedPartToStruct<Container>(_rawData);
                // The SDU length comes from the received byte count, not from the SduLength field
                // in the frame. A frame with no trailing bytes yields an empty Sdu array rather
                // than null.
                Data.Sdu = new byte[rawData.Length - _rawData.Length];
                // The SDU is copied starting at the first byte after the fixed prefix.
                Array.Copy(rawData, _rawData.Length, Data.Sdu, 0, rawData.Length - _rawData.Length);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                // This is the same fixed-part size as in BytesToStruct, so a frame that is parsed
                // and then serialized keeps its layout.
                int length = Marshal.SizeOf(typeof(Container)) - SduLength;
                // The output is the fixed prefix followed by the current Sdu. Sdu must not be null
                // here.
                byte[] _rawData = new byte[length + Data.Sdu.Length];
                // Only the first length bytes of the marshaled container are kept. The SDU bytes
                // are appended after them, so whatever the marshaler put in that region is
                // dropped.
                Array.Copy(StructToBytes<Container>(m_container), _rawData, length);
                // The SDU is placed directly after the fixed prefix. Its byte count is
                // Data.Sdu.Length, whatever the SduLength field says.
                Array.Copy(Data.Sdu, 0, _rawData, length, _rawData.Length - length);
                return _rawData;

            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // AddrList is marshaled as exactly seven entries, so indices 0 to 6 are always
                // present once a frame has been parsed. The Sdu is printed as dash-separated hex
                // from BitConverter.
                return string.Format("----------- MLME-BEACON-NOTIFY.indication ----------- \n "
                    + "Bsn 0x{0:X2}, " + Data.PanDesc.ToString() + ", PendAddrSpec 0x{1:X2},"
                    + "AddrList_0 0x{2:X2}, AddrList_1 0x{3:X2}, AddrList_2 0x{4:X2}, "
                    + "AddrList_3 0x{5:X2}, AddrList_4 0x{6:X2},AddrList_5 0x{7:X2}, "
                    + "AddrList_6 0x{8:X2}, SduLength 0x{9:X2}, Sdu {10:X2}",
                     Data.Bsn, Data.PendAddrSpec, Data.AddrList[0], Data.AddrList[1],
                     Data.AddrList[2], Data.AddrList[3], Data.AddrList[4], Data.AddrList[5], Data.AddrList[6],
                     Data.SduLength, BitConverter.ToString(Data.Sdu));
            }

            #endregion
        }

        #endregion

        #region MlmeCommStatusIndication

        [Serializable]
        public class MlmeCommStatusIndication : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                private UInt16 m_panId;
                private byte m_srcAddrMode;
                /// <summary>
                /// Source and destination addresses always take 8 bytes on the wire, whatever their
                /// address mode. The mode byte tells how much of each value is meaningful.
                /// </summary>
                private UInt64 m_srcAddr;
                private byte m_dstAddrMode;
                private UInt64 m_dstAddr;
                private byte m_status;
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();

                #region Properties

                public UInt16 PanId
                {
                    get { return m_panId; }
                    set { m_panId = value; }
                }

                public byte SrcAddrMode
                {
                    get { return m_srcAddrMode; }
                    set { m_srcAddrMode = value; }
                }

                public ulong SrcAddr
                {
                    get { return m_srcAddr; }
                    set { m_srcAddr = value; }
                }

                public byte DstAddrMode
                {
                    get { return m_dstAddrMode; }
                    set { m_dstAddrMode = value; }
                }

                public ulong DstAddr
                {
                    get { return m_dstAddr; }
                    set { m_dstAddr = value; }
                }

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MlmeCommStatusIndication.
            /// </summary>
            public MlmeCommStatusIndication()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Replaces the container as a whole. The addresses and security descriptor are
                // read at their fixed offsets whatever the address modes say.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MLME-COMM-STATUS.indication ----------- \n "
                    + "PanId 0x{0:X2}, SrcAddrMode 0x{1:X2}, SrcAddr 0x{2:X2},"
                    + "DstAddrMode 0x{3:X2}, DstAddr 0x{4:X2}, Status {5:X2}, "
                    + "SecurityLevel 0x{6:X2}, KeyIdMode 0x{7:X2}, KeySource 0x{8:X2}, "
                    + "KeyIndex 0x{9:X2}", Data.PanId, Data.SrcAddrMode, Data.SrcAddr,
                    Data.DstAddrMode, Data.DstAddr, MacEnumeration[Data.Status], Data.SecDesc.SecurityLevel,
                    Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
            }

            #endregion
        }

        #endregion

        #region MacHwDataRequest

        [Serializable]
        public class MacHwDataRequest : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                #region Properties

                public byte SduLength
                {
                    get { return m_sduLength; }
                    set { m_sduLength = value; }
                }

                public byte AckRetry
                {
                    get { return m_ackRetry; }
                    set { m_ackRetry = value; }
                }

                public byte CsmaEn
                {
                    get { return m_csmaEn; }
                    set { m_csmaEn = value; }
                }

                public byte[] Sdu
                {
                    get { return m_sdu; }
                    set { m_sdu = value; }
                }

                #endregion

                private byte m_sduLength;
                private byte m_ackRetry;
                private byte m_csmaEn;
                private byte[] m_sdu;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwDataRequest.
            /// </summary>
            public MacHwDataRequest()
            {
                // Requests build their own container, so Data can be filled in right after
                // construction. Indication and confirm types get theirs only from BytesToStruct.
                m_container = new Container();
                // The opcode is fixed when the request is built and is written into the header by
                // StructToBytes.
                m_container.Opcode = (byte)MacOpcode.MACHW_DATA_REQ_OPCODE;
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // Parses only the fixed layout. The Sdu of a request read back from bytes is set
                // by the marshaler, not sized by SduLength.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                // The fixed part excludes the SduLength-sized region, and the caller's Sdu is
                // appended after it. For example, a 5-byte Sdu makes the output 5 bytes longer
                // than the fixed part.
                int length = Marshal.SizeOf(typeof(Container)) - SduLength;
                // Data.Sdu must be set before serializing. The constructor creates CData but
                // leaves Sdu null.
                byte[] _rawData = new byte[length + Data.Sdu.Length];
                Array.Copy(StructToBytes<Container>(m_container), _rawData, length);
                // The SDU byte count is taken from the array itself, so the SduLength property
                // should be kept in agreement with it by the caller.
                Array.Copy(Data.Sdu, 0, _rawData, length, Data.Sdu.Length);
                return _rawData;
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("MACHW-DATA.request");
            }

            #endregion
        }

        #endregion

        #region MacHwDataConfirm

        [Serializable]
        public class MacHwDataConfirm : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                #region Properties

                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                #endregion

                private byte m_status;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwDataConfirm.
            /// </summary>
            public MacHwDataConfirm()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The confirm is the MAC header followed by one status byte.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MACHW-DATA.confirm ----------- \n "
                    + "Status {0:X2}", MacEnumeration[Data.Status]);
            }

            #endregion
        }

        #endregion

        #region MacHwEdRequest

        [Serializable]
        public class MacHwEdRequest : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwEdRequest.
            /// </summary>
            public MacHwEdRequest()
            {
                m_container = new Container();
                // Same scheme as the data request, with this request's own opcode. CData is empty,
                // so the frame is the header alone.
                m_container.Opcode = (byte)MacOpcode.MACHW_ED_REQ_OPCODE;
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("MACHW-ED.request");
            }

            #endregion
        }

        #endregion

        #region MacHwEdConfirm

        [Serializable]
        public class MacHwEdConfirm : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                private byte m_status;
                private byte m_energyLevel;

                #region Properties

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

                #endregion
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwEdConfirm.
            /// </summary>
            public MacHwEdConfirm()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The status byte comes first and the energy level second in the frame, following
                // field order.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Placeholder {1} is the status and {0} is the energy level. The argument order
                // and the text order differ on purpose, so keep them paired if either changes.
                return string.Format("----------- MACHW-ED.confirm ----------- \n "
                    + "Status {1:X2}, EnergyLevel 0x{0:X2}, ", Data.EnergyLevel, MacEnumeration[Data.Status]);
            }

            #endregion
        }

        #endregion

        #region MacHwSetStateRequest

        [Serializable]
        public class MacHwSetStateRequest : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                private byte m_state;
                /// <summary>
                /// Pack = 1 puts this 4-byte value right after the one-byte state with no padding.
                /// Start and stop times take 4 bytes each on the wire.
                /// </summary>
                private UInt32 m_startTime;
                private UInt32 m_stopTime;
                private byte m_beaconFilter;
                private byte m_dataFilter;
                private byte m_cmdFilter;

                #region Properties

                public byte State
                {
                    get { return m_state; }
                    set { m_state = value; }
                }

                public UInt32 StartTime
                {
                    get { return m_startTime; }
                    set { m_startTime = value; }
                }

                public UInt32 StopTime
                {
                    get { return m_stopTime; }
                    set { m_stopTime = value; }
                }

                public byte BeaconFilter
                {
                    get { return m_beaconFilter; }
                    set { m_beaconFilter = value; }
                }

                public byte DataFilter
                {
                    get { return m_dataFilter; }
                    set { m_dataFilter = value; }
                }

                public byte CmdFilter
                {
                    get { return m_cmdFilter; }
                    set { m_cmdFilter = value; }
                }

                #endregion
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwSetStateRequest.
            /// </summary>
            public MacHwSetStateRequest()
            {
                m_container = new Container();
                // The opcode is set once here. Callers fill in the state, time and filter fields
                // through Data before serializing.
                m_container.Opcode = (byte)MacOpcode.MACHW_SET_STATE_REQ_OPCODE;
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("MACHW-SET-STATE.request");
            }

            #endregion
        }

        #endregion

        #region MacHwSetStateConfirm

        [Serializable]
        public class MacHwSetStateConfirm : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                #region Properties

               public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                #endregion

                private byte m_status;
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                internal CData Data;
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacHwSetStateConfirm.
            /// </summary>
            public MacHwSetStateConfirm()
            {
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MACHW-DATA.confirm ----------- \n "
                    + "Status {0:X2}", MacEnumeration[Data.Status]);
            }

            #endregion
        }

        #endregion

        #region MacErrorMessage

        [Serializable]
        public class MacErrorMessage : ADataSet, IMacMessage
        {
            Container m_container;

            public MacHeader Header
            {
                get { return m_container; }
            }

            public byte Error
            {
                get { return m_container.Error; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MacHeader
            {
                /// <summary>
                /// The error frame is only the MAC header followed by one error byte.
                /// </summary>
                internal byte Error;
            }

            #region - ADataSet override

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Informationing the value of every field in the message.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The error code is printed as raw hex with no lookup.
                return string.Format("MAC Error Message: {0:X2}", Error);
            }

            #endregion
        }

        #endregion

        #endregion

        #region MIB Message

        #region MibHeader

        /// <summary>
        /// This is the shared header for MIB get and set frames. Derived containers append their
        /// fields after these, in field declaration order.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MibHeader
        {
            #region Properties

            public UInt16 ObjectId
            {
                get { return m_objectid; }
                set { m_objectid = value; }
            }

            public byte Opcode
            {
                get { return m_opcode; }
                set { m_opcode = value; }
            }

            #endregion

            /// <summary>
            /// Address defaults to 1 and control to 0 on every MIB header built in code. Neither
            /// has a property, so only parsing can change them.
            /// </summary>
            private byte m_address = (byte)Address.ADDR_MIB;
            private byte m_control = 0;
            private byte m_opcode;
            /// <summary>
            /// ObjectId is two bytes that follow the opcode directly. Moving it ahead of the opcode
            /// would change the frame layout.
            /// </summary>
            private UInt16 m_objectid;
        }

        #endregion

        #region MibHeaderGet

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MibHeaderGet : MibHeader
        {
            public MibHeaderGet()
            {
                Opcode = (byte)MibOpcode.MIB_GET_OPCODE;
            }
        }

        #endregion

        #region MibHeaderSet

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MibHeaderSet : MibHeader
        {
            public MibHeaderSet()
            {
                Opcode = (byte)MibOpcode.MIB_SET_OPCODE;
            }
        }

        #endregion

        #region MibMessage

        /// <summary>
        /// Message object for MIB data of MLME(MAC Layer) 
        /// </summary>
        [Serializable]
        public class MibMessage : ADataSet, IMibMessage
        {
            /// <summary>
            /// This stays null when the parameterless constructor is used, until BytesToStruct
            /// runs. StructToBytes needs one of the two first.
            /// </summary>
            Container m_container;

            public MibHeader Header
            {
                get { return m_container; }
            }

            /// <summary>
            /// The container adds no fields, so a MibMessage frame is exactly the MIB header.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container : MibHeader
            {

            }

            #region Constructors

            /// <summary>
            /// Initializes an instance of MibMessage.
            /// </summary>
            public MibMessage()
            {
            }

            /// <summary>
            /// Initializes an instance of MibMessage.
            /// </summary>
            /// <param name="objectId">specific MIB object, 
            /// e.g. MIB_EXT_ADDR, MIB_ASS_PERMIT, MIB_KEY</param>
            public MibMessage(UInt16 objectId)
            {
                m_container = new Container();
                m_container.Opcode = (byte)MibOpcode.MIB_GET_OPCODE;
                m_container.ObjectId = objectId;
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            #endregion
        }

        #endregion

        #region MacDeviceDescriptor

        /// <summary>
        /// A device descriptor has no MAC header. Its bytes are just the descriptor fields.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MacDeviceDescriptor : ADataSet
        {
            Container m_container;

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public class CData
            {
                /// <summary>
                /// The fields are packed in this order: PAN ID 2 bytes, short address 2, extended
                /// address 8, frame counter 4, exempt flag 1, which is 17 bytes in all.
                /// </summary>
                private UInt16 m_panId;
                private UInt16 m_shortAddr;
                private UInt64 m_extAddr;
                private UInt32 m_frameCounter;
                private byte m_exempt;

                #region Properties

                public UInt16 PanId
                {
                    get { return m_panId; }
                    set { m_panId = value; }
                }

                public UInt16 ShortAddr
                {
                    get { return m_shortAddr; }
                    set { m_shortAddr = value; }
                }

                public UInt64 ExtAddr
                {
                    get { return m_extAddr; }
                    set { m_extAddr = value; }
                }

                public UInt32 FrameCounter
                {
                    get { return m_frameCounter; }
                    set { m_frameCounter = value; }
                }

                public byte Exempt
                {
                    get { return m_exempt; }
                    set { m_exempt = value; }
                }

                #endregion
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            class Container
            {
                internal CData Data = new CData();
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacDeviceDescriptor.
            /// </summary>
            public MacDeviceDescriptor()
            {
                // The container and its Data are created up front, so the fields can be set
                // without parsing first.
                m_container = new Container();
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The input must hold at least the 17 packed descriptor bytes.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            #endregion
        }

        #endregion

        #region MacKeyDescriptor

        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial class MacKeyDescriptor : ADataSet
        {
            /// <summary>
            /// Set in the constructor, so Data is usable before any bytes are parsed. BytesToStruct
            /// replaces it with a new one.
            /// </summary>
            Container m_container;

            public CData Data
            {
                get { return m_container.Data; }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public partial class CData
            {
                #region Properties

                /// <summary>
                /// The lookup arrays, sizes and handles are properties over fields declared in
                /// another part of this partial class. Their marshaled order is set there.
                /// </summary>
                public byte[] LookupData_0
                {
                    get { return m_lookupData_0; }
                    set { m_lookupData_0 = value; }
                }

                public byte LookupDataSize_0
                {
                    get { return m_lookupDataSize_0; }
                    set { m_lookupDataSize_0 = value; }
                }

                public byte[] LookupData_1
                {
                    get { return m_lookupData_1; }
                    set { m_lookupData_1 = value; }
                }

                public byte LookupDataSize_1
                {
                    get { return m_lookupDataSize_1; }
                    set { m_lookupDataSize_1 = value; }
                }

                public byte KeyIdLookupListEntries
                {
                    get { return m_keyIdLookupListEntries; }
                    set { m_keyIdLookupListEntries = value; }
                }

                public byte DeviceDescriptorHandle_0
                {
                    get { return m_deviceDescriptorHandle_0; }
                    set { m_deviceDescriptorHandle_0 = value; }
                }

                public byte UniqueDevice_0
                {
                    get { return m_uniqueDevice_0; }
                    set { m_uniqueDevice_0 = value; }
                }

                #endregion
            }

            #region Constructors

            /// <summary>
            /// Initializes a instance of MacKeyDescriptor.
            /// </summary>
            public MacKeyDescriptor()
            {
                m_container = new Container();
            }

            #endregion

            #region Method

            /// <summary>
            /// Converts raw bytes to structure of specific message object, 
            /// which will be saved in data property. 
            /// </summary>
            /// <param name="rawData">Data to be converted from.</param>
            public override void BytesToStruct(ref byte[] rawData)
            {
                // The parsed container replaces the one built in the constructor, so earlier
                // references to Data no longer follow this object.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Converts message object at first, and then get raw bytes from
            /// the struct of the message object.
            /// </summary>
            /// <returns>byte array</returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }

            #endregion
        }
        #endregion
        #endregion
    }
}
