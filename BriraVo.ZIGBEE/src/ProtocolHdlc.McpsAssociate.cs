/*
 * Defines the message classes for the MCPS data and purge primitives and the MLME associate and
 * disassociate primitives sent over HDLC, plus the PAN and security descriptors they embed. Each
 * message wraps a private Container that extends MacHeader and holds a CData payload.
 * BytesToStruct fills that container from received bytes, and StructToBytes marshals it back.
 * Request and response classes build their container in the constructor and stamp a MacOpcode, so
 * callers can fill Data and serialise at once. Confirm and indication classes start empty and need
 * BytesToStruct before use. The two data messages place a variable-length Msdu after the fixed
 * marshalled part.
 */
using System;
using System.Runtime.InteropServices;

using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
  /// <summary>
  /// "HDLC" implementation for the Mac protocol.
  /// </summary>
  public partial class ProtocolHdlc : AHdlcProtocol
  {
    #region ####### MAC Descriptors ##########

    public partial class MacSecDescriptor
    {
      public byte KeyIndex
      {
        get { return m_keyIndex; }
        set { m_keyIndex = value; }
      }

      /// <summary>
      /// Level is printed as two hex digits without the 0x prefix that the other three fields
      /// carry.
      /// </summary>
      public override string ToString()
      {
        return string.Format(
        "MAC Sec Descr: Level {0:X2}, KeyIdMode  0x{1:X2}, KeySource  0x{2:X2}, KeyIndex 0x{3:X2}",
        m_securityLevel, m_keyIdMode, m_keySource, m_keyIndex);
      }
    }

    /// <summary>
    /// With sequential layout and Pack = 1, any marshalled form follows field declaration order
    /// with no padding, so reordering or retyping the fields below changes the byte layout.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MacPanDescriptor
    {
      /// <summary>
      /// The address and security descriptors are created eagerly because ToString calls their
      /// ToString without a null check; assigning null to either makes ToString throw.
      /// </summary>
      private MacAddrDescriptor m_coordAddrDesc = new MacAddrDescriptor();

      public MacAddrDescriptor CoordAddrDesc
      {
        get { return m_coordAddrDesc; }
        set { m_coordAddrDesc = value; }
      }
      private byte m_logicalChannel;

      public byte LogicalChannel
      {
        get { return m_logicalChannel; }
        set { m_logicalChannel = value; }
      }
      private byte m_channelPage;

      public byte ChannelPage
      {
        get { return m_channelPage; }
        set { m_channelPage = value; }
      }
      private ushort m_superframeSpec;

      public ushort SuperframeSpec
      {
        get { return m_superframeSpec; }
        set { m_superframeSpec = value; }
      }
      private byte m_gtsPermit;

      public byte GtsPermit
      {
        get { return m_gtsPermit; }
        set { m_gtsPermit = value; }
      }
      private byte m_linkQuality;

      public byte LinkQuality
      {
        get { return m_linkQuality; }
        set { m_linkQuality = value; }
      }
      private uint m_timeStamp;

      public uint TimeStamp
      {
        get { return m_timeStamp; }
        set { m_timeStamp = value; }
      }
      private byte m_securityFailure;

      public byte SecurityFailure
      {
        get { return m_securityFailure; }
        set { m_securityFailure = value; }
      }
      private MacSecDescriptor m_secDesc = new MacSecDescriptor();

      public MacSecDescriptor SecDesc
      {
        get { return m_secDesc; }
        set { m_secDesc = value; }
      }

      /// <summary>
      /// The nested descriptors' text is joined into the format string first, and placeholders 0 to
      /// 6 are then filled from the scalar fields. SuperframeSpec prints as four hex digits and
      /// TimeStamp as eight, matching their ushort and uint widths.
      /// </summary>
      public override string ToString()
      {
        string format = "[PanDescriptor: " + m_coordAddrDesc.ToString() +
        " Channel {0:X2}, Page 0x{1:X2}, SFrameSpec 0x{2:X4}, " +
        "GtsPermit 0x{3:X2}, LQI 0x{4:X2} , TimeStamp 0x{5:X8}, " +
        "SecFail 0x{6:x2}, " + m_secDesc.ToString() + "]";
        return string.Format(format, m_logicalChannel, m_channelPage,
        m_superframeSpec, m_gtsPermit, m_linkQuality, m_timeStamp,
        m_securityFailure);
      }
    }

    #endregion ##### MAC Descriptors #####

    #region ####### MAC Commands #########

    /// <summary>
    /// Outgoing data request: the constructor stamps the data opcode, callers fill Data including
    /// Msdu, and StructToBytes writes the Msdu bytes after the fixed part.
    /// </summary>
    [Serializable]
    public class McpsDataRequest : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        /// <summary>
        /// Created eagerly so a new request can be filled through Data without a null check.
        /// </summary>
        internal CData Data = new CData();
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private byte m_srcAddrMode = 0;

        public byte SrcAddrMode
        {
          get { return m_srcAddrMode; }
          set { m_srcAddrMode = value; }
        }

        private MacAddrDescriptor m_dstAddrDesc = new MacAddrDescriptor();

        public MacAddrDescriptor DstAddrDesc
        {
          get { return m_dstAddrDesc; }
          set { m_dstAddrDesc = value; }
        }
        /// <summary>
        /// MsduLength is not derived from Msdu.Length anywhere in this class, so a caller that sets
        /// Msdu also sets this field.
        /// </summary>
        private byte m_msduLength;

        public byte MsduLength
        {
          get { return m_msduLength; }
          set { m_msduLength = value; }
        }
        private byte m_msduHandle = 0;

        public byte MsduHandle
        {
          get { return m_msduHandle; }
          set { m_msduHandle = value; }
        }
        private byte m_txOptions;

        public byte TxOptions
        {
          get { return m_txOptions; }
          set { m_txOptions = value; }
        }
        private MacSecDescriptor m_secDesc = new MacSecDescriptor();

        public MacSecDescriptor SecDesc
        {
          get { return m_secDesc; }
          set { m_secDesc = value; }
        }
        /// <summary>
        /// Null until assigned. StructToBytes reads Msdu.Length, so Msdu must be set before
        /// serialising; an empty array gives a frame with only the fixed part.
        /// </summary>
        private byte[] m_msdu;

        public byte[] Msdu
        {
          get { return m_msdu; }
          set { m_msdu = value; }
        }
      }
      #region Class implementation

      /// <summary>
      /// BytesToStruct replaces this object, so references taken earlier from Header or Data keep
      /// pointing at the old container.
      /// </summary>
      private Container m_container;

      public McpsDataRequest()
      {
        m_container = new Container();
        m_container.Opcode = (byte)MacOpcode.MCPS_DATA_OPCODE;
      }

      /// <summary>
      /// The whole frame goes to the base BytesToStruct; this method does no separate Msdu split.
      /// </summary>
      public override void BytesToStruct(ref byte[] rawData)
      {
        m_container = BytesToStruct<Container>(ref rawData);
      }

      public override byte[] StructToBytes()
      {
        // The marshalled size of Container minus SduLength is taken as the length of the fixed
        // part that comes before the Msdu.
        int containerSize = Marshal.SizeOf(typeof(Container)) - SduLength;
        // Example: with a fixed part of N bytes and a 5-byte Msdu, rtv holds N + 5 bytes, so the
        // frame length follows the real payload size.
        byte[] rtv = new byte[containerSize + Data.Msdu.Length];
        // Only the first containerSize bytes of the marshalled container are kept; the Msdu bytes
        // copied next fill the rest.
        Array.Copy(StructToBytes(m_container), rtv, containerSize);
        Array.Copy(Data.Msdu, 0, rtv, containerSize, Data.Msdu.Length);
        return rtv;
      }

      #endregion Class implementation

      /// <summary>
      /// Exposes the container as its MacHeader base, which carries Opcode and the other shared
      /// header fields.
      /// </summary>
      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }

      public override string ToString()
      {
        return string.Format("MCPS-DATA.request");
      }
    }

    [Serializable]
    public class McpsDataConfirm : ADataSet, IMacMessage
    {
      /// <summary>
      /// Declaration order under Pack = 1 fixes the byte layout that BytesToStruct reads, so fields
      /// stay in this order.
      /// </summary>
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        /// <summary>
        /// Confirms are received and not built, so Data stays null until BytesToStruct runs.
        /// ToString and Data throw before that.
        /// </summary>
        internal CData Data;
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private byte m_msduHandle;

        public byte MsduHandle
        {
          get { return m_msduHandle; }
          set { m_msduHandle = value; }
        }
        private byte m_status;

        public byte Status
        {
          get { return m_status; }
          set { m_status = value; }
        }
        private uint m_timestamp;

        public uint Timestamp
        {
          get { return m_timestamp; }
          set { m_timestamp = value; }
        }
      }

      #region Class implementation

      /// <summary>
      /// Null until BytesToStruct runs, so Header returns null and StructToBytes has nothing to
      /// marshal before that.
      /// </summary>
      private Container m_container;

      public McpsDataConfirm()
      { }

      public override void BytesToStruct(ref byte[] rawData)
      {
        m_container = BytesToStruct<Container>(ref rawData);
      }

      public override byte[] StructToBytes()
      {
        // Marshals the whole container with no variable tail, because a confirm carries only
        // fixed-size fields.
        return StructToBytes(m_container);
      }

      public override string ToString()
      {
        // Status is shown through the MacEnumeration lookup instead of as a number, and Timestamp
        // is shown as eight hex digits.
        return string.Format("----------- MCPS-DATA.confirm ----------- \n " +
        "MdsuHandle 0x{0:X2}, Status {1:X2}, Timestamp 0x{2:X8}", Data.MsduHandle,
        MacEnumeration[Data.Status], Data.Timestamp);
      }

      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Received data frame: BytesToStruct splits it into a fixed part decoded by FixedPartToStruct
    /// and a trailing Msdu sized by whatever bytes remain.
    /// </summary>
    [Serializable]
    public class McpsDataIndication : ADataSet, IMacMessage
    {
      #region Container Internal class

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class DataContainer : MacHeader
      {
        internal CData Data;
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private MacAddrDescriptor m_srcAddrDesc = new MacAddrDescriptor();

        public MacAddrDescriptor SrcAddrDesc
        {
          get { return m_srcAddrDesc; }
          set { m_srcAddrDesc = value; }
        }
        private MacAddrDescriptor m_dstAddrDesc = new MacAddrDescriptor();

        public MacAddrDescriptor DstAddrDesc
        {
          get { return m_dstAddrDesc; }
          set { m_dstAddrDesc = value; }
        }
        private byte m_msduLength;

        public byte MsduLength
        {
          get { return m_msduLength; }
          set { m_msduLength = value; }
        }
        private byte m_mpduLinkQuality;

        public byte MpduLinkQuality
        {
          get { return m_mpduLinkQuality; }
          set { m_mpduLinkQuality = value; }
        }
        private byte m_dsn;

        public byte Dsn
        {
          get { return m_dsn; }
          set { m_dsn = value; }
        }
        private uint m_timestamp;

        public uint Timestamp
        {
          get { return m_timestamp; }
          set { m_timestamp = value; }
        }
        private MacSecDescriptor m_secDesc = new MacSecDescriptor();

        public MacSecDescriptor SecDesc
        {
          get { return m_secDesc; }
          set { m_secDesc = value; }
        }
        private byte[] m_msdu;

        public byte[] Msdu
        {
          get { return m_msdu; }
          set { m_msdu = value; }
        }
      }
      #endregion Internal class
      #region Class implementation
      /// <summary>
      /// This stays null until BytesToStruct runs; Header returns null and Data throws before that.
      /// </summary>
      private DataContainer m_dataContainer;

      public McpsDataIndication()
      { }

      public override void BytesToStruct(ref byte[] rawData)
      {

        // The marshalled size of DataContainer minus SduLength is the offset at which the Msdu
        // starts in a received frame.
        int MSDU_OFFSET = Marshal.SizeOf(typeof(DataContainer)) - SduLength;
        byte[] headerBytes = new byte[MSDU_OFFSET];
        // Only the fixed-size prefix is handed to FixedPartToStruct, which leaves the Msdu field to
        // the lines below. A frame shorter than MSDU_OFFSET makes Array.Copy throw.
        Array.Copy(rawData, headerBytes, headerBytes.Length);
        m_dataContainer = FixedPartToStruct<DataContainer>(headerBytes);

        // Example: with MSDU_OFFSET of N and a frame of N + 12 bytes, Msdu receives the last 12
        // bytes. A frame of exactly N bytes gives an empty Msdu. The received MsduLength field is
        // not consulted.
        Data.Msdu = new byte[rawData.Length - headerBytes.Length];
        Array.Copy(rawData, headerBytes.Length, Data.Msdu, 0, rawData.Length - headerBytes.Length);
      }

      /// <summary>
      /// Mirrors BytesToStruct: the fixed prefix of the marshalled container comes first, followed
      /// by every Msdu byte.
      /// </summary>
      public override byte[] StructToBytes()
      {
        int containerSize = Marshal.SizeOf(typeof(DataContainer)) - SduLength;
        byte[] rtv = new byte[containerSize + Data.Msdu.Length];
        Array.Copy(StructToBytes(m_dataContainer), rtv, containerSize);
        // The copy length rtv.Length - containerSize equals Data.Msdu.Length, so the whole Msdu is
        // placed right after the fixed part.
        Array.Copy(Data.Msdu, 0, rtv, containerSize, rtv.Length - containerSize);
        return rtv;
      }

      /// <summary>
      /// Msdu is rendered by BitConverter.ToString as hyphen-separated hex pairs, so the X2 format
      /// on placeholder 14 has no effect on it, and a null Msdu makes that call throw. X2 sets a
      /// minimum of two digits, so wider PanId, Addr and Timestamp values print with more digits.
      /// </summary>
      public override string ToString()
      {
        return string.Format("----------- MCPS-DATA.indication ----------- \n " + 
        			"SrcAddrMode 0x{0:X2}, SrcPanId 0x{1:X2}, SrcAddr 0x{2:X2}, " +
        			"DstAddrMode 0x{3:X2} , DstPanId 0x{4:X2}, DstAddr 0x{5:X2}, " +
        			"MsduLength 0x{6:X2} , MpduLinkQuality 0x{7:X2}, Dsn 0x{8:X2}, " +
        			"Timestamp 0x{9:X2}, SecurityLevel 0x{10:X2}, KeyIdMode 0x{11:X2}, "+ 
        			"KeySource 0x{12:X2}, KeyIndex 0x{13:X2},  Msdu 0x{14:X2}",
        Data.SrcAddrDesc.AddrMode, Data.SrcAddrDesc.PanId, Data.SrcAddrDesc.Addr, 
        Data.DstAddrDesc.AddrMode, Data.DstAddrDesc.PanId, Data.DstAddrDesc.Addr, 
        Data.MsduLength, Data.MpduLinkQuality, Data.Dsn, Data.Timestamp, 
        Data.SecDesc.SecurityLevel, Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, 
        Data.SecDesc.KeyIndex, BitConverter.ToString(Data.Msdu));
      }

      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_dataContainer; }
      }

      public CData Data
      {
        get { return m_dataContainer.Data; }
      }
    }

    /// <summary>
    /// Carries only an MsduHandle. The constructor stamps the purge opcode, and StructToBytes
    /// marshals the whole container with no variable tail.
    /// </summary>
    [Serializable]
    public class McpsPurgeRequest : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        /// <summary>
        /// Created eagerly so MsduHandle can be set through Data right after construction.
        /// </summary>
        internal CData Data = new CData();
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private byte m_msduHandle;

        public byte MsduHandle
        {
          get { return m_msduHandle; }
          set { m_msduHandle = value; }
        }
      }

      #region Class implementation

      private Container m_container;

      public McpsPurgeRequest()
      {
        m_container = new Container();
        // The opcode marks a newly built request as a purge request once it is serialised.
        m_container.Opcode = (byte)MacOpcode.MCPS_PURGE_REQ_OPCODE;
      }

      public override void BytesToStruct(ref byte[] rawData)
      {
        // Replaces the container built in the constructor with one decoded from rawData.
        m_container = BytesToStruct<Container>(ref rawData);
      }

      public override byte[] StructToBytes()
      {
        return StructToBytes(m_container);
      }

      public override string ToString()
      {
        return string.Format("MCPS-PURGE.request");
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Container stays null until BytesToStruct runs; before that Header returns null, and Data and
    /// ToString throw.
    /// </summary>
    [Serializable]
    public class McpsPurgeConfirm : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        internal CData Data;
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private byte m_msduHandle;

        public byte MsduHandle
        {
          get { return m_msduHandle; }
          set { m_msduHandle = value; }
        }
        private byte m_status;

        public byte Status
        {
          get { return m_status; }
          set { m_status = value; }
        }
      }

      #region Class implementation

      private Container m_container;

      public McpsPurgeConfirm()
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
        // Status comes first, through the MacEnumeration lookup, followed by the handle as two hex
        // digits.
        return string.Format("----------- MCPS-PURGE.confirm ----------- \n " +
        "Status {0:X2}, handle 0x{1:X2}, ", MacEnumeration[Data.Status], 
        Data.MsduHandle);
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Built locally: the constructor creates the container and its CData with fresh address and
    /// security descriptors, then stamps the associate-request opcode.
    /// </summary>
    [Serializable]
    public class MlmeAssociateRequest : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        internal CData Data = new CData();
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        /// <summary>
        /// With Pack = 1, the declaration order channel, page, coordinator address, capability and
        /// security defines the marshalled layout, so reordering these fields changes the bytes
        /// sent.
        /// </summary>
        private byte m_logicalChannel;

        public byte LogicalChannel
        {
          get { return m_logicalChannel; }
          set { m_logicalChannel = value; }
        }
        private byte m_channelPage;

        public byte ChannelPage
        {
          get { return m_channelPage; }
          set { m_channelPage = value; }
        }
        private MacAddrDescriptor m_coordAddrDesc = new MacAddrDescriptor();

        public MacAddrDescriptor CoordAddrDesc
        {
          get { return m_coordAddrDesc; }
          set { m_coordAddrDesc = value; }
        }
        private byte m_capabilityInformation;

        public byte CapabilityInformation
        {
          get { return m_capabilityInformation; }
          set { m_capabilityInformation = value; }
        }
        private MacSecDescriptor m_secDesc = new MacSecDescriptor();

        public MacSecDescriptor SecDesc
        {
          get { return m_secDesc; }
          set { m_secDesc = value; }
        }
      }

      #region Class implemntation
      private Container m_container;

      public MlmeAssociateRequest()
      {
        m_container = new Container();
        // Only Opcode is set here; channel, page and capability stay zero until the caller fills
        // Data.
        m_container.Opcode = (byte)MacOpcode.MLME_ASSOC_REQ_OPCODE;      }

      public override void BytesToStruct(ref byte[] rawData)
      {
        m_container = BytesToStruct<Container>(ref rawData);
      }

      public override byte[] StructToBytes()
      {
        // Marshals the full container, including both nested descriptors, in one block.
        return StructToBytes(m_container);
      }

      public override string ToString()
      {
        return string.Format("MLME-ASSOCIATE.request");
      }

      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    [Serializable]
    public class MlmeAssociateConfirm : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        /// <summary>
        /// No initializer: Data is null until BytesToStruct supplies it, so Data and ToString throw
        /// on a fresh instance.
        /// </summary>
        internal CData Data;
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private ushort m_assocShortAddr;

        public ushort AssocShortAddr
        {
          get { return m_assocShortAddr; }
          set { m_assocShortAddr = value; }
        }
        private byte m_status;

        public byte Status
        {
          get { return m_status; }
          set { m_status = value; }
        }

        /// <summary>
        /// SecDesc is a public field with no initializer, so it is null on a new CData; ToString
        /// reads its members directly.
        /// </summary>
        public MacSecDescriptor SecDesc;
      }

      #region Class implementation
      private Container m_container;

      public MlmeAssociateConfirm()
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
        // AssocShortAddr uses X2, which sets a minimum of two digits, so 0x1234 prints as 1234 and
        // 0x05 prints as 05.
        return string.Format("----------- MLME-ASSOCIATE.confirm ----------- \n " +
        "AssocShortAddr 0x{0:X2}, Status {1:X2}, SecurityLevel 0x{2:X2}, " +
        "KeyIdMode 0x{3:X2}, KeySource 0x{4:X2}, KeyIndex 0x{5:X2}", 
        Data.AssocShortAddr, MacEnumeration[Data.Status], 
        Data.SecDesc.SecurityLevel, Data.SecDesc.KeyIdMode, 
        Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Built locally like the request: the constructor creates the container and stamps the
    /// associate-response opcode, and callers fill Data before StructToBytes.
    /// </summary>
    [Serializable]
    public class MlmeAssociateResponse : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        internal CData Data = new CData();
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        /// <summary>
        /// DeviceAddr is a 64-bit ulong and AssocShortAddr a 16-bit ushort; with Pack = 1 they take
        /// 8 and then 2 bytes, followed by the 1-byte Status.
        /// </summary>
        private ulong m_deviceAddr;

        public ulong DeviceAddr
        {
          get { return m_deviceAddr; }
          set { m_deviceAddr = value; }
        }
        private ushort m_assocShortAddr;

        public ushort AssocShortAddr
        {
          get { return m_assocShortAddr; }
          set { m_assocShortAddr = value; }
        }
        private byte m_status;

        public byte Status
        {
          get { return m_status; }
          set { m_status = value; }
        }
        private MacSecDescriptor m_secDesc = new MacSecDescriptor();

        public MacSecDescriptor SecDesc
        {
          get { return m_secDesc; }
          set { m_secDesc = value; }
        }
      }

      #region Class implementation
      private Container m_container;

      public MlmeAssociateResponse()
      {
        m_container = new Container();
        // Without this opcode, the serialised frame would carry the header's default opcode.
        m_container.Opcode = (byte)MacOpcode.MLME_ASSOC_RESP_OPCODE;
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
        return string.Format("MLME-ASSOCIATE.response");
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Received indication: the container stays null until BytesToStruct runs, so Header, Data and
    /// ToString depend on that call.
    /// </summary>
    [Serializable]
    public class MlmeAssociateIndication : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        internal CData Data;
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        private ulong m_deviceAddr;

        public ulong DeviceAddr
        {
          get { return m_deviceAddr; }
          set { m_deviceAddr = value; }
        }
        private byte m_capabilityInformation;

        public byte CapabilityInformation
        {
          get { return m_capabilityInformation; }
          set { m_capabilityInformation = value; }
        }

        /// <summary>
        /// A public field with no initializer, so it is null on a new CData, and ToString
        /// dereferences it.
        /// </summary>
        public MacSecDescriptor SecDesc;
      }

      #region Class implementation
      private Container m_container;

      public MlmeAssociateIndication()
      { }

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
        // DeviceAddr is a ulong, so X2 prints as many hex digits as needed: 0x0123456789ABCDEF
        // prints as 123456789ABCDEF, with no leading zero.
        return string.Format("----------- MLME-ASSOCIATE.indication ----------- \n " +
        "DeviceAddr 0x{0:X2}, CapabilityInformation 0x{1:X2}, SecurityLevel 0x{2:X2} , " +
        "KeyIdMode 0x{3:X2}, KeySource 0x{4:X2}, KeyIndex 0x{5:X2}", Data.DeviceAddr, 
        Data.CapabilityInformation, Data.SecDesc.SecurityLevel,
        Data.SecDesc.KeyIdMode, Data.SecDesc.KeySource, Data.SecDesc.KeyIndex);
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    /// <summary>
    /// Built locally: the constructor stamps the disassociate-request opcode, and Data starts with
    /// fresh device-address and security descriptors.
    /// </summary>
    [Serializable]
    public class MlmeDisassociateRequest : ADataSet, IMacMessage
    {
      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      private class Container : MacHeader
      {
        internal CData Data = new CData();
      }

      [Serializable]
      [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public class CData
      {
        /// <summary>
        /// Created eagerly so a caller can set the address mode, PAN id and address in place
        /// without allocating a descriptor.
        /// </summary>
        private MacAddrDescriptor m_deviceAddrDesc = new MacAddrDescriptor();

        public MacAddrDescriptor DeviceAddrDesc
        {
          get { return m_deviceAddrDesc; }
          set { m_deviceAddrDesc = value; }
        }
        private byte m_disassociateReason;

        public byte DisassociateReason
        {
          get { return m_disassociateReason; }
          set { m_disassociateReason = value; }
        }
        /// <summary>
        /// TxIndirect is a plain byte, not a bool, so it keeps one byte in the Pack = 1 layout.
        /// </summary>
        private byte m_txIndirect;

        public byte TxIndirect
        {
          get { return m_txIndirect; }
          set { m_txIndirect = value; }
        }
        private MacSecDescriptor m_secDesc = new MacSecDescriptor();

        public MacSecDescriptor SecDesc
        {
          get { return m_secDesc; }
          set { m_secDesc = value; }
        }
      }

      #region Class implementation
      private Container m_container;

      public MlmeDisassociateRequest()
      {
        m_container = new Container();
        // Stamped once at construction; BytesToStruct later replaces the whole container,
        // including this header.
        m_container.Opcode = (byte)MacOpcode.MLME_DISASSOC_REQ_OPCODE;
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
        return string.Format("MLME-DISASSOCIATE.request");
      }
      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }

      public CData Data
      {
        get { return m_container.Data; }
      }
    }

    [Serializable]
    public partial class MlmeDisassociateConfirm : ADataSet, IMacMessage
    {
      #region Class implementation
      /// <summary>
      /// Null until BytesToStruct runs, so Header returns null on a fresh instance and
      /// StructToBytes has nothing to marshal.
      /// </summary>
      private Container m_container;

      public MlmeDisassociateConfirm()
      {        
      }

      public override void BytesToStruct(ref byte[] rawData)
      {
        m_container = BytesToStruct<Container>(ref rawData);
      }

      /// <summary>
      /// Marshals the decoded container back into bytes, so BytesToStruct must have run first.
      /// </summary>
      public override byte[] StructToBytes()
      {
        return StructToBytes(m_container);
      }

      #endregion Class implementation

      public MacHeader Header
      {
        get { return m_container; }
      }
    }
    #endregion ###### MAC Commands ########
  }
}
