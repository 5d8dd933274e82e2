using System;
using BriraVo.Communication.Parse.HDLC;
using System.Runtime.InteropServices;
using BriraVo.Communication;

namespace BriraVo.ZIGBEE
{
    public partial class ProtocolHdlc : AHdlcProtocol
    {
        /// <summary>
        /// Signal sent by the MAC sub-layer to the application or service layer upon completion of a MLME-SCAN.request.
        /// </summary>
        public partial class MlmeScanConfirm : ADataSet,IMacMessage
        {
            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                int headerLength = Marshal.SizeOf(typeof(DataContainer)) - SduLength;
                byte[] headerBytes = new byte[headerLength];
                Array.Copy(rawData, headerBytes, headerBytes.Length);
                m_dataContainer = FixedPartToStruct<DataContainer>(headerBytes);

                if (Data.ScanType == 0x00)
                {
                    Data.ResultListBytes = new byte[2 * Data.ResultListSize];
                    Array.Copy(rawData, headerBytes.Length, Data.ResultListBytes, 0, 2 * Data.ResultListSize);
                }

                if (Data.ScanType == 0x01 || Data.ScanType == 0x02)
                {
                    if (Data.ResultListSize > 0)
                    {
                        Data.ResultListPanDesc = new MacPanDescriptor[Data.ResultListSize];
                        for (int i = 0; i < Data.ResultListPanDesc.Length; i++)
                        {
                            Data.ResultListPanDesc[i] = new MacPanDescriptor();
                            int byteIndex = headerBytes.Length + (i*40);

                            //Coordinator address specification
                            Data.ResultListPanDesc[i].CoordAddrDesc.AddrMode = rawData[byteIndex];
                            byteIndex += 2;
                            Data.ResultListPanDesc[i].CoordAddrDesc.PanId = BitConverter.ToUInt16(rawData, byteIndex);
                            byteIndex += 2;
                            Data.ResultListPanDesc[i].CoordAddrDesc.Addr = BitConverter.ToUInt64(rawData, byteIndex);
                            byteIndex += 8;

                            //Remaining elements
                            Data.ResultListPanDesc[i].LogicalChannel = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].ChannelPage = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].SuperframeSpec = BitConverter.ToUInt16(rawData, byteIndex);
                            byteIndex += 2;
                            Data.ResultListPanDesc[i].GtsPermit = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].LinkQuality = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].TimeStamp = BitConverter.ToUInt32(rawData, byteIndex);
                            byteIndex += 4;
                            Data.ResultListPanDesc[i].SecurityFailure = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].SecDesc.SecurityLevel = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].SecDesc.KeyIdMode = rawData[byteIndex++];
                            Data.ResultListPanDesc[i].SecDesc.KeySource = BitConverter.ToUInt64(rawData, byteIndex);
                            byteIndex += 8;
                            Data.ResultListPanDesc[i].SecDesc.KeyIndex = rawData[byteIndex++];
                        }
                    }
                }
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                int headerLength = Marshal.SizeOf(typeof(DataContainer)) - SduLength;

                if (Data.ScanType == 0x00)
                {
                    return new byte[headerLength + Data.ResultListBytes.Length];
                }

                if (Data.Status == 0x00 && Data.ResultListPanDesc != null)
                {
                    return new byte[headerLength + Data.ResultListPanDesc.Length];
                }
                else
                {
                    return new byte[headerLength];
                }


            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {

                if (Data.ScanType == 0x00)
                {
                    return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} , ResultList 0x{5:X2}",
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize,
                        BitConverter.ToString(Data.ResultListBytes)
                        );
                }
                else if (Data.ScanType == 0x01)
                {
                    if (Data.ResultListSize == 1)
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} , \n Result 1 " + Data.ResultListPanDesc[0].ToString(),
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );
                    }
                    else if (Data.ResultListSize == 2)
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} ,\n Result 1 " + Data.ResultListPanDesc[0].ToString() + "\n Result 2 " + Data.ResultListPanDesc[1].ToString(),
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );
                    }
                    else if(Data.ResultListSize == 3)
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} ,\n Result 1 " + Data.ResultListPanDesc[0].ToString() + "\n Result 2 " + Data.ResultListPanDesc[1].ToString()
                        + "\n Result 3 " + Data.ResultListPanDesc[2].ToString(),
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );

                    }
                    else if (Data.ResultListSize == 4)
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} ,\n Result 1 " + Data.ResultListPanDesc[0].ToString() + "\n Result 2 " + Data.ResultListPanDesc[1].ToString()
                        + "\n Result 3 " + Data.ResultListPanDesc[2].ToString() + "\n Result 4 " + Data.ResultListPanDesc[3].ToString(),
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );

                    }
                    else if (Data.ResultListSize > 4)
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} ,\n Result 1 " + Data.ResultListPanDesc[0].ToString() + "\n Result 2 " + Data.ResultListPanDesc[1].ToString()
                        + "\n Result 3 " + Data.ResultListPanDesc[2].ToString() + "\n Result 4 " + Data.ResultListPanDesc[3].ToString() + "\n Result 5 " + Data.ResultListPanDesc[4].ToString(),
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );
                    }
                    else
                    {
                        return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}, ResultListSize 0x{4:X2} ",
                        MacEnumeration[Data.Status],
                        Data.ScanType,
                        Data.ChannelPage,
                        Data.UnscannedChannels,
                        Data.ResultListSize
                        );
                    }
                }
                else
                {
                    return string.Format("----------- MLME-SCAN.confirm ----------- \n Status {0:X2}, ScanType  0x{1:X2}, ChannelPage 0x{2:X2}, UnscannedChannels 0x{3:X2}",
                    MacEnumeration[Data.Status],
                    Data.ScanType,
                    Data.ChannelPage,
                    Data.UnscannedChannels
                    );
                }
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// MlmeScanConfirm data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Explicit, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                [FieldOffset(0)] private byte m_status;
                [FieldOffset(1)] private byte m_scanType;
                [FieldOffset(2)] private byte m_channelPage;
                [FieldOffset(3)] private uint m_unscannedChannels;
                [FieldOffset(7)] private byte m_resultListSize;
                [FieldOffset(8)]
                private byte[] m_resultList_bytes; //if ScanType == 0x00;
                [FieldOffset(8)]
                private MacPanDescriptor[] m_resultList_pandesc; //if ScanType == 0x01 or 0x02;

                #endregion

                #region property(s)

                /// <summary>
                /// The status of the scan request
                /// </summary>
                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                /// <summary>
                /// The type of scan performed.
                /// 0 = ED. 1 = Active. 2 = Passive. 3 = Orphan.
                /// </summary>
                public byte ScanType
                {
                    get { return m_scanType; }
                    set { m_scanType = value; }
                }

                /// <summary>
                /// The channel page on which the scan was performed.
                /// </summary>
                public byte ChannelPage
                {
                    get { return m_channelPage; }
                    set { m_channelPage = value; }
                }

                /// <summary>
                /// This parameter indicates  which of the requested channels were not scanned.  
                /// Each bit that is set to one indicates that the corresponding channel was 
                /// not scanned. A value of 0 indicates that the channel valid.
                /// </summary>
                public uint UnscannedChannels
                {
                    get { return m_unscannedChannels; }
                    set { m_unscannedChannels = value; }
                }

                /// <summary>
                /// The size of the scan result list.
                /// </summary>
                public byte ResultListSize
                {
                    get { return m_resultListSize; }
                    set { m_resultListSize = value; }
                }

                /// <summary>
                /// Data array holding result list.
                /// </summary>
                public byte[] ResultListBytes 
                {
                    get
                    {
                        if (m_scanType == 0x00)
                            return m_resultList_bytes;
                        return null;
                    }
                    set
                    {
                       m_resultList_bytes = value; 
                    }
                }
                 /// <summary>
                 ///  A list of PAN Descriptors returned from the scan 
                 /// </summary>
                public MacPanDescriptor[] ResultListPanDesc 
                {
                    get
                    {
                        if (m_scanType == 0x01 || m_scanType == 0x02)
                            return m_resultList_pandesc;
                        
                        return null;
                    }
                    set
                    {
                        m_resultList_pandesc = value; 
                    }
                }

                #endregion
            }

            /// <summary>
            /// Container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class DataContainer : MacHeader 
            {
                #region Embedded Types

                #endregion

                #region field(s)

                internal CData Data;

                #endregion

                #region CData class property(ies)

                #endregion
            }

            #endregion
        }


        /// <summary>
        /// Signal sent by the coordinator to the application or service layer of a device
        /// that has been exclusively revoked from its PAN.
        /// </summary>
        [Serializable]
        public class MlmeOrphanResponse : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            /// <summary>
            /// Constructor
            /// </summary>
            public MlmeOrphanResponse()
            {
                m_container = new Container();
                m_container.Opcode = (byte)MacOpcode.MLME_ORPHAN_RESP_OPCODE;
            }

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("{0}", "MLME-ORPHAN.response");
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private ulong m_orphanAddr;
                private UInt16 m_shortAddr;
                private byte m_associatedMember;
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();
                #endregion

                #region property(s)

                /// <summary>
                /// Address of previouslly associated device
                /// </summary>
                public ulong OrphanAddr
                {
                    get { return m_orphanAddr; }
                    set { m_orphanAddr = value; }
                }

                /// <summary>
                /// Short address allocated to the orphaned device
                /// </summary>
                public UInt16 ShortAddr
                {
                    get { return m_shortAddr; }
                    set { m_shortAddr = value; }
                }

                /// <summary>
                /// Associated member flag
                /// </summary>
                public byte AssociatedMember
                {
                    get { return m_associatedMember; }
                    set { m_associatedMember = value; }
                }

                /// <summary>
                /// Security information set
                /// </summary>
                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #endregion
        }       

        /// <summary>
        /// MAC layer of coordinator to the application or service layer of a coordinator that a 
        /// device, which is not associated, has transmitted a data frame.
        /// This is an unsolicite indication.
        /// </summary>
        [Serializable]
        public class MlmeOrphanIndication : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }
            

            #endregion

            #region constructor(s)

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MLME-ORPHAN.indication ----------- \n OrphanAddr 0x{0:X2}, SecurityLevel 0x{1:X2}, KeyIdMode 0x{2:X2}, KeySource 0x{3:X2}, KeyIndex 0x{4:X2}",
                        Data.OrphanAddr, Data.SecDesc.SecurityLevel, Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private ulong m_orphanAddr;
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();
                #endregion

                #region property(s)

                /// <summary>
                /// Address of previously associated or committed device
                /// </summary>
                public ulong OrphanAddr
                {
                    get { return m_orphanAddr; }
                    set { m_orphanAddr = value; }
                }

                /// <summary>
                /// Security information set
                /// </summary>
                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data;
            }

            #endregion
        }

        /// <summary>
        /// Requests the MAC to start using a new superframe configuration.
        /// </summary>
        [Serializable]
        public class MlmeStartRequest : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            /// <summary>
            /// Constructor
            /// </summary>
            public MlmeStartRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)MacOpcode.MLME_START_REQ_OPCODE;
            }

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("{0}","MLME-START.request");               
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private UInt16 m_panId;
                private byte m_logicalChannel;
                private byte m_channelPage;
                private uint m_startTime;
                private byte m_beaconOrder;
                private byte m_superframeOrder;
                private byte m_panCoordinator;
                private byte m_batteryLifeExtension;
                private byte m_coordRealignment;
                private MacSecDescriptor m_coordRealignSecDesc = new MacSecDescriptor();
                private MacSecDescriptor m_beaconSecDesc = new MacSecDescriptor();
                #endregion

                #region property(s)

                /// <summary>
                /// The PAN identifier to use by device. If this parameter is equal to 0xFFFF, 
                /// the PAN ID of the device is to be considered already specified 
                /// (i.e., the device has already been configured with an PAN ID).  
                /// </summary>
                public UInt16 PanId
                {
                    get { return m_panId; }
                    set { m_panId = value; }
                }

                /// <summary>
                /// The logical channel on which to begin using the new superframe configuration
                /// </summary>
                public byte LogicalChannel
                {
                    get { return m_logicalChannel; }
                    set { m_logicalChannel = value; }
                }

                /// <summary>
                /// The channel page on which to begin using the new superframe configuration.
                /// </summary>
                public byte ChannelPage
                {
                    get { return m_channelPage; }
                    set { m_channelPage = value; }
                }

                /// <summary>
                /// The time at which to begin transmitting beacons. If this value is equal to 0x00000000,
                /// beacon transmissions will begin immediately.  This value is ignored if BeaconOrder is equal to 0x0F.  
                /// </summary>
                public uint StartTime
                {
                    get { return m_startTime; }
                    set { m_startTime = value; }
                }

                /// <summary>
                /// How often the beacon is to be transmitted. This value is ignored if PanCoordinator is FALSE.  
                /// If this parameter is equal to 0x0F, the coordinator will NOT transmit a beacon.  
                /// </summary>
                public byte BeaconOrder
                {
                    get { return m_beaconOrder; }
                    set { m_beaconOrder = value; }
                }

                /// <summary>
                /// The length of the active period of the superframe. This value is ignored if PanCoordinator is FALSE.  
                /// If this parameter is equal to 0x0F, the superframe will not be active after the beacon.  
                /// </summary>
                public byte SuperframeOrder
                {
                    get { return m_superframeOrder; }
                    set { m_superframeOrder = value; }
                }

                /// <summary>
                /// TRUE if the device will become the PAN coordinator of a new PAN or FALSE if it will become a device on an existing PAN.
                /// </summary>
                public byte PanCoordinator
                {
                    get { return m_panCoordinator; }
                    set { m_panCoordinator = value; }
                }

                /// <summary>
                /// TRUE if the MAC is to enable its battery life extension mode immediately after starting the new superframe configuration or FALSE otherwise.  
                /// </summary>
                public byte BatteryLifeExtension
                {
                    get { return m_batteryLifeExtension; }
                    set { m_batteryLifeExtension = value; }
                }

                /// <summary>
                /// TRUE if realigment command is required prior to changing the superframe configuration 
                /// or FALSE otherwise. This field is ignored if the PanCoordinator parameter is set to FALSE.  
                /// </summary>
                public byte CoordRealignment
                {
                    get { return m_coordRealignment; }
                    set { m_coordRealignment = value; }
                }

                /// <summary>
                /// Coordinator realignment security information set
                /// </summary>
                public MacSecDescriptor CoordRealignSecDesc
                {
                    get { return m_coordRealignSecDesc; }
                    set { m_coordRealignSecDesc = value; }
                }

                /// <summary>
                /// Beacon security information set
                /// </summary>
                public MacSecDescriptor BeaconSecDesc
                {
                    get { return m_beaconSecDesc; }
                    set { m_beaconSecDesc = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #endregion
        }


        /// <summary>
        /// MAC layer informs the application or service layer of a device that has been attached to a PAN of the result of its 
        /// attempt to join or create a PAN. 
        /// </summary>
        [Serializable]
        public class MlmeStartConfirm : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MLME-START.confirm ----------- \n Status {0:X2}", MacEnumeration[Data.Status]);
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private byte m_status;

                #endregion

                #region property(s)

                /// <summary>
                /// The result of the MLME-START.confirm
                /// </summary>
                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data;
            }

            #endregion
        }

        /// <summary>
        /// Sends a request to allocate or de-allocate a GTS.
        /// </summary>
        [Serializable]
        public class MlmeGtsRequest : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            /// <summary>
            /// Constructor
            /// </summary>
            public MlmeGtsRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)MacOpcode.MLME_GTS_REQ_OPCODE;
            }

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("{0}", "MLME-GTS.request");
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private byte m_gtsCharacteristics;
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();
                #endregion

                #region property(s)

                /// <summary>
                /// The characteristics of the GTS request
                /// </summary>
                public byte GtsCharacteristics
                {
                    get { return m_gtsCharacteristics; }
                    set { m_gtsCharacteristics = value; }
                }               

                /// <summary>
                /// Security information set
                /// </summary>
                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data = new CData();
            }

            #endregion
        }

        /// <summary>
        /// Reports the result of a request to allocate a new GTS or modify an existing GTS
        /// </summary>
        [Serializable]
        public class MlmeGtsConfirm : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MLME-GTS.confirm ----------- \n GtsCharacteristics 0x{0:X2}, Status {1:X2}", Data.GtsCharacteristics, MacEnumeration[Data.Status]);
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private byte m_gtsCharacteristics;
                private byte m_status;
                #endregion

                #region property(s)

                /// <summary>
                /// Received GTS charactertizitcs
                /// </summary>
                public byte GtsCharacteristics
                {
                    get { return m_gtsCharacteristics; }
                    set { m_gtsCharacteristics = value; }
                }

                /// <summary>
                /// Status of the response
                /// </summary>
                public byte Status
                {
                    get { return m_status; }
                    set { m_status = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data;
            }

            #endregion
        }

        /// <summary>
        /// Indicates that a GTS has been allocated.
        /// This is an unsolicited message.
        /// </summary>
        [Serializable]
        public class MlmeGtsIndication : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("----------- MLME-GTS.indication ----------- \n DeviceAddr 0x{0:X2}, GtsCharacteristics 0x{1:X2}, SecurityLevel 0x{2:X2}, KeyIdMode 0x{3:X2}, KeySource 0x{4:X2}, KeyIndex 0x{5:X2}", 
                    Data.DeviceShortAddr, Data.GtsCharacteristics, Data.SecDesc.SecurityLevel, Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private UInt16 m_deviceShortAddr;
                private byte m_gtsCharacteristics;
                private MacSecDescriptor m_secDesc = new MacSecDescriptor();
                #endregion

                #region property(s)

                /// <summary>
                /// 16-bit short device address of the device that has been allocated a GTS.
                /// </summary>
                public UInt16 DeviceShortAddr
                {
                    get { return m_deviceShortAddr; }
                    set { m_deviceShortAddr = value; }
                }

                /// <summary>
                /// GTS characteristics set
                /// </summary>
                public byte GtsCharacteristics
                {
                    get { return m_gtsCharacteristics; }
                    set { m_gtsCharacteristics = value; }
                }

                /// <summary>
                /// Security information set
                /// </summary>
                public MacSecDescriptor SecDesc
                {
                    get { return m_secDesc; }
                    set { m_secDesc = value; }
                }

                #endregion

                #region method(s)

                #endregion
            }

            /// <summary>
            /// container of data members.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            private class Container : MacHeader
            {
                internal CData Data;
            }

            #endregion
        }

        /// <summary>
        /// Reqauest MAC to synchronize with coordinator. 
        /// This reqaust is confirmed by MLME-COMM-STATUS.confirm, or in case of a sub-layer security issue, 
        /// by MLME-SYNC-LOSS.indication
        /// </summary>
        [Serializable]
        public partial class MlmeSyncRequest : ADataSet, IMacMessage
        {
            #region field(s)

            private Container m_container;

            #endregion

            #region property(s)

            /// <summary>
            /// Mac header data.
            /// </summary>
            public MacHeader Header
            {
                get
                {
                    return m_container;
                }
            }

            /// <summary>
            /// Application layer data.
            /// </summary>
            public CData Data
            {
                get
                {
                    return m_container.Data;
                }
            }

            #endregion

            #region constructor(s)

            /// <summary>
            /// Constructor
            /// </summary>
            public MlmeSyncRequest()
            {
                m_container = new Container();
                m_container.Opcode = (byte)MacOpcode.MLME_SYNC_REQ_OPCODE;
            }

            #endregion

            #region method(s)

            /// <summary>
            /// Assigns byte buffer into structure
            /// </summary>
            /// <param name="rawData"></param>
            /// <remarks>
            /// Message SDU is excluded. The SDU can be accessed by IMacMessage.SduList
            /// </remarks>
            public override void BytesToStruct(ref byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }

            /// <summary>
            /// Provides structure data in raw byte stream
            /// </summary>
            /// <returns></returns>
            public override byte[] StructToBytes()
            {
                return StructToBytes(m_container);
            }

            /// <summary>
            /// Structure data in string format
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return string.Format("{0}", "MLME-SYNC.request");
            }

            #endregion

            #region custom type(s)

            /// <summary>
            /// Mlme data.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public class CData
            {
                #region Embedded Types

                #endregion

                #region field(s)

                private byte m_logicalChannel;
                private byte m_channelPage;
                private byte m_trackBeacon;

                #endregion

                #region property(s)

                /// <summary>
                /// Logical channel to from which to attempt to track beacons
                /// </summary>
                public byte LogicalChannel
                {
                    get { return m_logicalChannel; }
                    set { m_logicalChannel = value; }
                }

                /// <summary>
                /// Channel page to from which to attempt to track beacons
                /// </summary>
                public byte ChannelPage
                {
                    get { return m_channelPage; }
                    set { m_channelPage = value; }
                }

                /// <summary>
                /// Synchronization request
                /// </summary>
                /// <remarks>
                /// 0 = when beacons are lost or time of the next beacon is unknown.
                /// 1 = beacon message track until following MLME-SYNC-LOSS or MLME-SET.request or cancelled by MLME-SYNC
                /// </remarks>
                public byte TrackBeacon
                {
                    get { return m_trackBeacon; }
                    set { m_trackBeacon = value; }
                }

                #endregion
            }
            #endregion
        }
      
    }
}
