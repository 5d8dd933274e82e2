/*
 * Decodes payloads received over the HDLC link into typed message objects, and holds the tables
 * and packed layouts those messages use. AllocateAndMapToDataSet reads the address byte to choose
 * a message family. The matching BytesTo*Message method then reads the opcode at payload index 2,
 * creates the right ADataSet subclass and passes it the whole payload through BytesToStruct; an
 * unknown address, opcode or MIB entry gives null. MIB GET and SET replies also read a
 * little-endian entry id from bytes 3 and 4 and look up its type in MibMessages. FixedPartToStruct
 * rebuilds packed class layouts from raw bytes by reflection, while the status-name tables and the
 * PD indication counter are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE {
    public partial class ProtocolHdlc : AHdlcProtocol {
        #region Constants

        /// <summary>
        /// Sequential, one-byte-packed layout holding only a byte array; its marshalled size is the
        /// value SduLength and FlashPacketLength report.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private class SduData {
            private byte[] m_sdu;
        }

        /// <summary>
        /// Marshal.SizeOf is evaluated on every read, not cached; FlashPacketLength below measures
        /// the same type, so the two properties always return the same number.
        /// </summary>
        internal static int SduLength {
            get {
                return Marshal.SizeOf(typeof (SduData));
            }
        }

        internal static int FlashPacketLength {
            get {
                return Marshal.SizeOf(typeof (SduData));
            }
        }

        /// <summary>
        /// Reads the fixed part of a container whose variable tail is a plain array field (left
        /// null for the caller to fill). Mono's Marshal.PtrToStructure rejects such a field
        /// (MarshalDirectiveException), so the fields are read one by one in declaration order as
        /// Pack = 1 lays them out: base class first, nested classes inline, primitives
        /// little-endian, ByValArray arrays with their SizeConst.
        /// </summary>
        internal static T FixedPartToStruct<T>(byte[] rawData) {
            // The read position starts at zero and is passed by reference through every recursive
            // call, so nested and inherited fields carry on from where the previous field stopped
            // instead of restarting at zero.
            int offset = 0;
            return (T)ReadFixedPart(typeof(T), rawData, ref offset);
        }

        /// <summary>
        /// Fills one object of the given type from rawData starting at offset, leaves offset just
        /// past the bytes it consumed, and calls itself for each field whose type is a nested
        /// class.
        /// </summary>
        private static object ReadFixedPart(Type type, byte[] rawData, ref int offset) {
            // Passing true allows a non-public parameterless constructor, so private nested layout
            // classes can be built too; field initializers run here, and every field read below
            // then overwrites its initial value with bytes from rawData.
            object obj = Activator.CreateInstance(type, true);
            // Pushing from the given type upward leaves the most basic class on top, and
            // enumerating a Stack starts at the top, so base-class fields are read before derived
            // ones, matching how a sequential layout places them.
            var chain = new Stack<Type>();
            for (Type t = type; t != typeof(object); t = t.BaseType)
                chain.Push(t);
            foreach (Type t in chain)
                foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                  | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
                    // When present, the MarshalAs attribute supplies SizeConst for a fixed array;
                    // its presence is also what separates a fixed array from the variable tail.
                    var byVal = (MarshalAsAttribute)Attribute.GetCustomAttribute(field, typeof(MarshalAsAttribute));
                    // An array with no MarshalAs attribute takes no bytes here: it keeps whatever
                    // the constructor gave it and the offset does not advance.
                    if (field.FieldType.IsArray && byVal == null)
                        continue; // the variable tail
                    // A class-typed field other than an array is a nested layout stored inline. It
                    // is read recursively from the current offset, which comes back advanced by
                    // the nested class's full size; a MacHeader field, for example, consumes three
                    // bytes (address, control, opcode), so the next field starts three bytes
                    // later.
                    if (field.FieldType.IsClass && !field.FieldType.IsArray) {
                        field.SetValue(obj, ReadFixedPart(field.FieldType, rawData, ref offset));
                        continue;
                    }
                    // A scalar becomes a one-element array of its own type and a fixed array
                    // becomes SizeConst elements, so one Buffer.BlockCopy handles both; Buffer
                    // accepts only arrays of primitive element types. A ushort gives a two-byte
                    // array, and a ByValArray of 8 bytes gives eight.
                    Array values = Array.CreateInstance(field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType,
                                                        field.FieldType.IsArray ? byVal.SizeConst : 1);
                    // Bytes are copied as they lie, so multi-byte values take the host's byte
                    // order: on a little-endian host the bytes 0x34, 0x12 give the ushort 0x1234.
                    // If fewer bytes remain than the field needs, BlockCopy throws
                    // ArgumentException and no object is returned.
                    Buffer.BlockCopy(rawData, offset, values, 0, Buffer.ByteLength(values));
                    // Advancing by the field's exact byte size keeps the fields contiguous, as
                    // Pack = 1 lays them out with no padding; a MacAddrDescriptor, for example,
                    // takes 1 + 2 + 8 = 11 bytes.
                    offset += Buffer.ByteLength(values);
                    // Arrays are stored as read, while scalars are unwrapped from their
                    // one-element array and boxed for SetValue.
                    field.SetValue(obj, field.FieldType.IsArray ? values : values.GetValue(0));
                }
            // Returns the filled object; offset now points just past its fixed fields, so a
            // recursive caller continues with its next field from there.
            return obj;
        }
        #endregion

        /// <summary>
        /// Backing store for PdDataIndicationCounter; because it is static, it is one count shared
        /// by all ProtocolHdlc instances.
        /// </summary>
        private static int m_PdDataIndicationCounter = 0;

        /// <summary>
        /// Maps each MIB entry id to the message class that decodes it. BytesToMibMessage creates
        /// the class with Activator.CreateInstance, so every type listed needs a public
        /// parameterless constructor. A GET or SET reply whose id has no entry here decodes to
        /// null, so a new MIB entry must be added to this table before it can be decoded. Only the
        /// reference is readonly; the dictionary's contents can still change at run time.
        /// </summary>
        public static readonly Dictionary<MibEntry, Type> MibMessages = new Dictionary<MibEntry, Type>() {
            { MibEntry.MIB_PHY_IEEE_CURRENT_CHANNEL_ID, typeof(MibMessage_PHY_IEEE_CURRENT_CHANNEL) },
            { MibEntry.MIB_PHY_IEEE_CHANNELS_SUPPORTED_ID, typeof(MibMessage_PHY_IEEE_CHANNELS_SUPPORTED) },
            { MibEntry.MIB_PHY_IEEE_TRANSMIT_POWER_ID, typeof(MibMessage_PHY_IEEE_TRANSMIT_POWER) },
            { MibEntry.MIB_PHY_IEEE_CCA_MODE_ID, typeof(MibMessage_PHY_IEEE_CCA_MODE) },
            { MibEntry.MIB_PHY_IEEE_CURRENT_PAGE_ID, typeof(MibMessage_PHY_IEEE_CURRENT_PAGE) },
            { MibEntry.MIB_PHY_IEEE_MAX_FRAME_DURATION_ID, typeof(MibMessage_PHY_IEEE_MAX_FRAME_DURATION) },
            { MibEntry.MIB_PHY_IEEE_SHR_DURATION_ID, typeof(MibMessage_PHY_IEEE_SHR_DURATION) },
            { MibEntry.MIB_PHY_IEEE_SYMBOLS_PER_OCTET_ID, typeof(MibMessage_PHY_IEEE_SYMBOLS_PER_OCTET) },
            { MibEntry.MIB_MAC_ACK_WAIT_DURATION_ID, typeof(MibMessage_MAC_ACK_WAIT_DURATION) },
            { MibEntry.MIB_MAC_ASSOCIATION_PERMIT_ID, typeof(MibMessage_MAC_ASSOCIATION_PERMIT) },
            { MibEntry.MIB_MAC_AUTO_REQUEST_ID, typeof(MibMessage_MAC_AUTO_REQUEST) },
            { MibEntry.MIB_MAC_BATT_LIFE_EXT_ID, typeof(MibMessage_MAC_BATT_LIFE_EXT) },
            { MibEntry.MIB_MAC_BATT_LIFE_EXT_PERIOD_ID, typeof(MibMessage_MAC_BATT_LIFE_EXT_PERIOD) },
            { MibEntry.MIB_MAC_BEACON_PAYLOAD_ID, typeof(MibMessage_MAC_BEACON_PAYLOAD) },
            { MibEntry.MIB_MAC_BEACON_PAYLOAD_LENGTH_ID, typeof(MibMessage_MAC_BEACON_PAYLOAD_LENGTH) },
            { MibEntry.MIB_MAC_BEACON_ORDER_ID, typeof(MibMessage_MAC_BEACON_ORDER) },
            { MibEntry.MIB_MAC_BEACON_TX_TIME_ID, typeof(MibMessage_MAC_BEACON_TX_TIME) },
            { MibEntry.MIB_MAC_BSN_ID, typeof(MibMessage_MAC_BSN) },
            { MibEntry.MIB_MAC_COORD_EXTENDED_ADDRESS_ID, typeof(MibMessage_MAC_COORD_EXTENDED_ADDRESS) },
            { MibEntry.MIB_MAC_COORD_SHORT_ADDRESS_ID, typeof(MibMessage_MAC_COORD_SHORT_ADDRESS) },
            { MibEntry.MIB_MAC_DSN_ID, typeof(MibMessage_MAC_DSN) },
            { MibEntry.MIB_MAC_GTS_PERMIT_ID, typeof(MibMessage_MAC_GTS_PERMIT) },
            { MibEntry.MIB_MAC_MAX_CSMA_BACKOFFS_ID, typeof(MibMessage_MAC_MAX_CSMA_BACKOFFS) },
            { MibEntry.MIB_MAC_MIN_BE_ID, typeof(MibMessage_MAC_MIN_BE) },
            { MibEntry.MIB_MAC_PAN_ID_ID, typeof(MibMessage_MAC_PAN_ID) },
            { MibEntry.MIB_MAC_PROMISCUOUS_MODE_ID, typeof(MibMessage_MAC_PROMISCUOUS_MODE) },
            { MibEntry.MIB_MAC_RX_ON_WHILE_IDLE_ID, typeof(MibMessage_MAC_RX_ON_WHILE_IDLE) },
            { MibEntry.MIB_MAC_SHORT_ADDRESS_ID, typeof(MibMessage_MAC_SHORT_ADDRESS) },
            { MibEntry.MIB_MAC_SUPERFRAME_ORDER_ID, typeof(MibMessage_MAC_SUPERFRAME_ORDER) },
            { MibEntry.MIB_MAC_TRANSACTION_PERSISTENCE_TIME_ID, typeof(MibMessage_MAC_TRANSACTION_PERSISTENCE_TIME) },
            { MibEntry.MIB_MAC_ASSOCIATED_PAN_COORD_ID, typeof(MibMessage_MAC_ASSOCIATED_PAN_COORD) },
            { MibEntry.MIB_MAC_MAX_BE_ID, typeof(MibMessage_MAC_MAX_BE) },
            { MibEntry.MIB_MAC_MAX_FRAME_TOTAL_WAIT_TIME_ID, typeof(MibMessage_MAC_MAX_FRAME_TOTAL_WAIT_TIME) },
            { MibEntry.MIB_MAC_MAX_FRAME_RETRIES_ID, typeof(MibMessage_MAC_MAX_FRAME_RETRIES) },
            { MibEntry.MIB_MAC_RESPONSE_WAIT_TIME_ID, typeof(MibMessage_MAC_RESPONSE_WAIT_TIME) },
            { MibEntry.MIB_MAC_SYNC_SYMBOL_OFFSET_ID, typeof(MibMessage_MAC_SYNC_SYMBOL_OFFSET) },
            { MibEntry.MIB_MAC_TIME_STAMP_SUPPORTED_ID, typeof(MibMessage_MAC_TIME_STAMP_SUPPORTED) },
            { MibEntry.MIB_MAC_SECURITY_ENABLED_ID, typeof(MibMessage_MAC_SECURITY_ENABLED) },
            { MibEntry.MIB_MAC_KEY_TABLE_ID, typeof(MibMessage_MAC_KEY_TABLE) },
            { MibEntry.MIB_MAC_KEY_TABLE_ENTRIES_ID, typeof(MibMessage_MAC_KEY_TABLE_ENTRIES) },
            { MibEntry.MIB_MAC_DEVICE_TABLE_ID, typeof(MibMessage_MAC_DEVICE_TABLE) },
            { MibEntry.MIB_MAC_DEVICE_TABLE_ENTRIES_ID, typeof(MibMessage_MAC_DEVICE_TABLE_ENTRIES) },
            { MibEntry.MIB_MAC_SECURITY_LEVEL_TABLE_ID, typeof(MibMessage_MAC_SECURITY_LEVEL_TABLE) },
            { MibEntry.MIB_MAC_SECURITY_LEVEL_TABLE_ENTRIES_ID, typeof(MibMessage_MAC_SECURITY_LEVEL_TABLE_ENTRIES) },
            { MibEntry.MIB_MAC_FRAME_COUNTER_ID, typeof(MibMessage_MAC_FRAME_COUNTER) },
            { MibEntry.MIB_MAC_AUTO_REQUEST_SECURITY_LEVEL_ID, typeof(MibMessage_MAC_AUTO_REQUEST_SECURITY_LEVEL) },
            { MibEntry.MIB_MAC_AUTO_REQUEST_KEYID_MODE_ID, typeof(MibMessage_MAC_AUTO_REQUEST_KEYID_MODE) },
            { MibEntry.MIB_MAC_AUTO_REQUEST_KEY_SOURCE_ID, typeof(MibMessage_MAC_AUTO_REQUEST_KEY_SOURCE) },
            { MibEntry.MIB_MAC_AUTO_REQUEST_KEY_INDEX_ID, typeof(MibMessage_MAC_AUTO_REQUEST_KEY_INDEX) },
            { MibEntry.MIB_MAC_DEFAULT_KEY_SOURCE_ID, typeof(MibMessage_MAC_DEFAULT_KEY_SOURCE) },
            { MibEntry.MIB_MAC_PAN_COORD_EXTENDED_ADDRESS_ID, typeof(MibMessage_MAC_PAN_COORD_EXTENDED_ADDRESS) },
            { MibEntry.MIB_MAC_PAN_COORD_SHORT_ADDRESS_ID, typeof(MibMessage_MAC_PAN_COORD_SHORT_ADDRESS) },
            { MibEntry.MIB_PHY_RSSI_THRESHOLD_ID, typeof(MibMessage_PHY_RSSI_THRESHOLD) },
            { MibEntry.MIB_PHY_LQI_ID, typeof(MibMessage_PHY_LQI) },
            { MibEntry.MIB_PHY_RSSI_ID, typeof(MibMessage_PHY_RSSI) },
            { MibEntry.MIB_MAC_MIN_LIFS_PERIOD_ID, typeof(MibMessage_MAC_MIN_LIFS_PERIOD) },
            { MibEntry.MIB_MAC_MIN_SIFS_PERIOD_ID, typeof(MibMessage_MAC_MIN_SIFS_PERIOD) },
            { MibEntry.MIB_MAC_PAN_COORDINATOR_ID, typeof(MibMessage_MAC_PAN_COORDINATOR) },
            { MibEntry.MIB_MAC_ACK_HW_MODE_ID, typeof(MibMessage_MAC_ACK_HW_MODE) },
            { MibEntry.MIB_MAC_ACK_PEND_ID, typeof(MibMessage_MAC_ACK_PEND) },
            { MibEntry.MIB_MAC_LONG_ADDRESS_ID, typeof(MibMessage_MAC_LONG_ADDRESS) },
            { MibEntry.MIB_SYSTEM_REVISION_ID, typeof(MibMessage_SYSTEM_REVISION) },
            { MibEntry.MIB_TOPLAYER_ID, typeof(MibMessage_TOPLAYER) },
            { MibEntry.MIB_TXPAYLOAD_ID, typeof(MibMessage_MIB_TXPAYLOAD_ID) },
            { MibEntry.MIB_TXNPAYLOADLEN_ID, typeof(MibMessage_MIB_TXNPAYLOADLEN_ID) },
            { MibEntry.MIB_TXINTERVAL_ID, typeof(MibMessage_MIB_TXINTERVAL_ID) },
            { MibEntry.MIB_TXNUMBER_ID, typeof(MibMessage_MIB_TXNUMBER_ID) },
            { MibEntry.MIB_TXENABLETASK_ID, typeof(MibMessage_MIB_TXENABLETASK_ID) },
            { MibEntry.MIB_FILTERDATAIND_ID, typeof(MibMessage_MIB_FILTERDATAIND_ID) },
        };

        /// <summary>
        /// Names MAC status bytes for display. The codes are not contiguous (0x00 to 0x02, 0xC0,
        /// 0xC1, then 0xDB to 0xFD), so the indexer throws KeyNotFoundException for any byte not
        /// listed; TryGetValue avoids that.
        /// </summary>
        public static readonly Dictionary<byte, string> MacEnumeration = new Dictionary<byte, string>() {
            { 0x00, "MAC_SUCCESS" },
            { 0x01, "PAN_AT_CAPACITY" },
            { 0x02, "PAN_ACCESS_DENIED" },
            { 0xDB, "MAC_COUNTER_ERROR" },
            { 0xDC, "MAC_IMPROPER_KEY_TYPE" },
            { 0xDD, "MAC_IMPROPER_SECURITY_LEVEL" },
            { 0xDE, "MAC_UNSUPPORTED_LEGACY" },
            { 0xDF, "MAC_UNSUPPORTED_SECURITY" },
            { 0xE0, "MAC_BEACON_LOSS" },
            { 0xE1, "MAC_CHANNEL_ACCESS_FAILURE" },
            { 0xE2, "MAC_DENIED" },
            { 0xE3, "MAC_DISABLE_TRX_FAILURE" },
            { 0xE4, "MAC_SECURITY_ERROR" },
            { 0xE5, "MAC_FRAME_TOO_LONG" },
            { 0xE6, "MAC_INVALID_GTS" },
            { 0xE7, "MAC_INVALID_HANDLE" },
            { 0xE8, "MAC_INVALID_PARAMETER" },
            { 0xE9, "MAC_NO_ACK" },
            { 0xEA, "MAC_NO_BEACON" },
            { 0xEB, "MAC_NO_DATA" },
            { 0xEC, "MAC_NO_SHORT_ADDRESS" },
            { 0xED, "MAC_OUT_OF_CAP" },
            { 0xEE, "MAC_PAN_ID_CONFLICT" },
            { 0xEF, "MAC_REALIGNMENT" },
            { 0xF0, "MAC_TRANSACTION_EXPIRED" },
            { 0xF1, "MAC_TRANSACTION_OVERFLOW" },
            { 0xF2, "MAC_TX_ACTIVE" },
            { 0xF3, "MAC_UNAVAILABLE_KEY" },
            { 0xF4, "MAC_UNSUPPORTED_ATTRIBUTE" },
            { 0xF5, "MAC_INVALID_ADDRESS" },
            { 0xF6, "MAC_ON_TIME_TOO_LONG" },
            { 0xF7, "MAC_PAST_TIME" },
            { 0xF8, "MAC_TRACKING_OFF" },
            { 0xF9, "MAC_INVALID_INDEX" },
            { 0xFA, "MAC_LIMIT_REACHED" },
            { 0xFB, "MAC_READ_ONLY" },
            { 0xFC, "MAC_SCAN_IN_PROGRESS" },
            { 0xFD, "MAC_SUPERFRAME_OVERLAP" },
            { 0xC0, "MAC_PENDING" },
            { 0xC1, "MAC_FAILURE" }
        };

        /// <summary>
        /// Names PHY status bytes. The codes 0x00 to 0x10 run without gaps, followed only by 0xFF;
        /// any other byte is absent, so the indexer throws for it just as with MacEnumeration.
        /// </summary>
        public static readonly Dictionary<byte, string> PhyEnumeration = new Dictionary<byte, string>() {
            { 0x00, "PHY_BUSY" },
            { 0x01, "PHY_BUSY_RX" },
            { 0x02, "PHY_BUSY_TX" },
            { 0x03, "PHY_FORCE_TRX_OFF" },
            { 0x04, "PHY_IDLE" },
            { 0x05, "PHY_INVALID_PARAMETER" },
            { 0x06, "PHY_RX_ON" },
            { 0x07, "PHY_SUCCESS" },
            { 0x08, "PHY_TRX_OFF" },
            { 0x09, "PHY_TX_ON" },
            { 0x0A, "PHY_UNSUPPORTED_ATTRIBUTE" },
            { 0x0B, "PHY_READ_ONLY" },
            { 0x0C, "PHY_BUSY_CCA" },
            { 0x0D, "PHY_BUSY_ED" },
            { 0x0E, "PHY_BUSY_ABORT" },
            { 0x0F, "PHY_NOACK" },
            { 0x10, "PHY_PENDING" },
            { 0xFF, "PHY_FAILURE" }
        };

        /// <summary>
        /// Number of PD indications sent from module
        /// </summary>
        public static int PdDataIndicationCounter {
            get {
                return m_PdDataIndicationCounter;
            }
            set {
                m_PdDataIndicationCounter = value;
            }
        }


        /// <summary>
        /// Holds no per-instance state; everything decoding uses is either static or passed in as
        /// an argument.
        /// </summary>
        public ProtocolHdlc() {
        }

        /// <summary>
        /// Chooses the decoder from the address byte and passes the payload on unchanged. An
        /// address outside the seven handled values returns null instead of throwing; for example,
        /// a byte equal to Address.ADDR_PHY sends the payload to BytesToPhyMessage.
        /// </summary>
        public override ADataSet AllocateAndMapToDataSet(byte address, byte[] payload) {
            switch ((Address)address) {
            case Address.ADDR_UI:
                return BytesToUiMessage(payload);
            case Address.ADDR_MIB:
                return BytesToMibMessage(payload);
            case Address.ADDR_PHY:
                return BytesToPhyMessage(payload);
            case Address.ADDR_MAC:
                return BytesToMacMessage(payload);
            case Address.ADDR_TEST:
                return BytesToTestMessage(payload);
            case Address.ADDR_SYS:
                return BytesToSysMessage(payload);
            case Address.ADDR_FLASH:
                return BytesToFlashMessage(payload);
            default:
                return null;
            }
        }

        /// <summary>
        /// Unmarshal a MAC message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the MAC message.</returns>
        public ADataSet BytesToMacMessage(byte[] payload) {
            ADataSet dataSet;
            // Index 2 holds the opcode, matching the MacHeader layout in which address and control
            // take bytes 0 and 1. A payload shorter than three bytes throws
            // IndexOutOfRangeException here, before any null result is possible.
            switch ((MacOpcode)payload[2]) {
            case MacOpcode.MAC_ERROR:
                dataSet = new MacErrorMessage();
                break;
            case MacOpcode.MCPS_DATA_OPCODE:
                dataSet = new McpsDataConfirm();
                break;
            case MacOpcode.MCPS_DATA_INDIC_OPCODE:
                dataSet = new McpsDataIndication();
                break;
            case MacOpcode.MCPS_PURGE_REQ_OPCODE:
                dataSet = new McpsPurgeConfirm();
                break;
            case MacOpcode.MLME_ASSOC_REQ_OPCODE:
                dataSet = new MlmeAssociateConfirm();
                break;
            case MacOpcode.MLME_ASSOC_RESP_OPCODE:
                dataSet = new MlmeAssociateIndication();
                break;
            case MacOpcode.MLME_DISASSOC_REQ_OPCODE:
                dataSet = new MlmeDisassociateConfirm();
                break;
            case MacOpcode.MLME_DISASSOC_INDIC_OPCODE:
                dataSet = new MlmeDisassociateIndication();
                break;
            case MacOpcode.MLME_GET_REQ_OPCODE:
                dataSet = new MlmeGetConfirm();
                break;
            case MacOpcode.MLME_POLL_REQ_OPCODE:
                dataSet = new MlmePollConfirm();
                break;
            case MacOpcode.MLME_RESET_REQ_OPCODE:
                dataSet = new MlmeResetConfirm();
                break;
            case MacOpcode.MLME_SET_REQ_OPCODE:
                dataSet = new MlmeSetConfirm();
                break;
            case MacOpcode.MLME_RXENABLE_REQ_OPCODE:
                dataSet = new MlmeRxEnableConfirm();
                break;
            case MacOpcode.MLME_SCAN_REQ_OPCODE:
                dataSet = new MlmeScanConfirm();
                break;
            case MacOpcode.MLME_ORPHAN_RESP_OPCODE:
                dataSet = new MlmeOrphanIndication();
                break;
            case MacOpcode.MLME_START_REQ_OPCODE:
                dataSet = new MlmeStartConfirm();
                break;
            case MacOpcode.MLME_GTS_REQ_OPCODE:
                dataSet = new MlmeGtsConfirm();
                break;
            case MacOpcode.MLME_GTS_INDIC_OPCODE:
                dataSet = new MlmeGtsIndication();
                break;
            case MacOpcode.MLME_SYNC_REQ_OPCODE:
                dataSet = new McpsDataIndication();
                break;
            case MacOpcode.MLME_SYNC_LOSS_INDIC_OPCODE:
                dataSet = new MlmeSyncLossIndication();
                break;
            case MacOpcode.MLME_BEACON_NOTIFY_INDIC_OPCODE:
                dataSet = new MlmeBeaconNotifyIndication();
                break;
            case MacOpcode.MLME_COMM_STATUS_INDIC_OPCODE:
                dataSet = new MlmeCommStatusIndication();
                break;
            case MacOpcode.MACHW_DATA_REQ_OPCODE:
                dataSet = new MacHwDataConfirm();
                break;
            case MacOpcode.MACHW_ED_REQ_OPCODE:
                dataSet = new MacHwEdConfirm();
                break;
            case MacOpcode.MACHW_SET_STATE_REQ_OPCODE:
                dataSet = new MacHwSetStateConfirm();
                break;
            // An unrecognised opcode returns null without calling BytesToStruct, so callers must
            // treat null as a payload that was not decoded.
            default:
                return null;
            }
            // The whole payload, header included, goes to the chosen message, which decodes its
            // own fields; the method returns that same instance.
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }


        /// <summary>
        /// Unmarshal a MIB message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the MIB message.</returns>
        public ADataSet BytesToMibMessage(byte[] payload) {
            ADataSet dataSet;
            // Only the error, GET and SET opcodes are decoded; any other MIB opcode gives null.
            switch ((MibOpcode)payload[2]) {
            case MibOpcode.MIB_ERROR_OPCODE:
                dataSet = new MibErrorMessage();
                break;
            case MibOpcode.MIB_GET_OPCODE:
            case MibOpcode.MIB_SET_OPCODE:
                try {
					// The MIB entry id is a 16-bit little-endian value in bytes 3 and 4: bytes
					// 0x05, 0x01 give (0x01 << 8) | 0x05 = 0x0105. The id is looked up in
					// MibMessages and the mapped type is instantiated.
					dataSet = (ADataSet)Activator.CreateInstance(MibMessages[(MibEntry)(ushort)((payload[4] << 8) | (payload[3]))]);
            	} catch {
					return null;
				}
                break;
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }


        /// <summary>
        /// Unmarshal a SYS message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the SYS message.</returns>
        public ADataSet BytesToSysMessage(byte[] payload) {
            ADataSet dataSet;
            switch ((SysOpcode)payload[2]) {
            case SysOpcode.SYS_ERROR:
                dataSet = new SysErrorMessage();
                break;
            case SysOpcode.SYS_RESET_OPCODE:
                // Returns early, so BytesToStruct is never called for a reset reply.
                return null; // No message has been specified for this
            case SysOpcode.SYS_STAT_OPCODE:
                dataSet = new SysStatusConfirm();
                break;
            case SysOpcode.SYS_VERSION_OPCODE:
                dataSet = new SysVersionConfirm();
                break;
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }


        /// <summary>
        /// Unmarshal a UI message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the UI message.</returns>
        public ADataSet BytesToUiMessage(byte[] payload) {
            ADataSet dataSet;
            // Only the error opcode is decoded for UI messages; every other opcode returns null.
            switch ((UiOpcode)payload[2]) {
            case UiOpcode.UI_ERROR:
                dataSet = new UiErrorMessage();
                break;
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }

        /// <summary>
        /// Unmarshal a PHY message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the PHY message.</returns>
        public ADataSet BytesToPhyMessage(byte[] payload) {
            ADataSet dataSet;
            // Each PHY opcode maps to exactly one confirm or indication class. Nothing here reads
            // past byte 2, so all further decoding happens in BytesToStruct.
            switch ((PhyOpcode)payload[2]) {
            case PhyOpcode.PHY_ERROR:
                dataSet = new PhyErrorMessage();
                break;
            case PhyOpcode.PD_DATA_OPCODE:
                dataSet = new PdDataConfirm();
                break;
            case PhyOpcode.PD_DATA_INDICATION_OPCODE:
                dataSet = new PdDataIndication();
                break;

            case PhyOpcode.PLME_CCA_OPCODE:
                dataSet = new PlmeCcaConfirm();
                break;
            case PhyOpcode.PLME_ED_OPCODE:
                dataSet = new PlmeEdConfirm();
                break;
            case PhyOpcode.PLME_GET_OPCODE:
                dataSet = new PlmeGetConfirm();
                break;
            case PhyOpcode.PLME_SET_OPCODE:
                dataSet = new PlmeSetConfirm();
                break;
            case PhyOpcode.PLME_SET_TRX_STATE_OPCODE:
                dataSet = new PlmeSetTrxStateConfirm();
                break;
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }

        /// <summary>
        /// Unmarshal a TEST message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the TEST message.</returns>
        public ADataSet BytesToTestMessage(byte[] payload) {
            ADataSet dataSet;
            // The braces around each TEST case only scope its assignment; the result still reaches
            // the shared BytesToStruct call after the switch, as in the other decoders.
            switch ((TestOpcode)payload[2]) {
            case TestOpcode.TEST_ERROR:
            {
                dataSet = new TestErrorMessage();
                break;
            }
            case TestOpcode.LL_REGISTER_RD_CODE:
            {
                dataSet = new TestLLRegReadConfirm();
                break;
            }
            case TestOpcode.LL_REGISTER_WR_CODE:
            {
                dataSet = new TestLLRegWriteConfirm();
                break;
            }
            case TestOpcode.ENABLE_32MHZ_TEST_MODE_CODE:
            {
                dataSet = new enable32MHzTestModeConfirm();
                break;
            }
            case TestOpcode.DISABLE_32MHZ_TEST_MODE_CODE:
            {
                dataSet = new disable32MHzTestModeConfirm();
                break;
            }
            case TestOpcode.ENABLE_32KHZ_TEST_MODE_CODE:
            {
                dataSet = new enable32KHzTestModeConfirm();
                break;
            }
            case TestOpcode.DISABLE_32KHZ_TEST_MODE_CODE:
            {
                dataSet = new disable32KHzTestModeConfirm();
                break;
            }
            case TestOpcode.SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE:
            {
                dataSet = new set32MHzTrimTestModeConfirm();
                break;
            }
            case TestOpcode.SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE:
            {
                dataSet = new set32KHzTrimTestModeConfirm();
                break;
            }
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }

        /// <summary>
        /// Unmarshal a FLASH message using the supplied payload.
        /// </summary>
        /// <param name="payload">the payload to unmarshal.</param>
        /// <returns>the FLASH message.</returns>
        public ADataSet BytesToFlashMessage(byte[] payload) {
            ADataSet dataSet;
            switch ((FlashOpCode)payload[2]) {
            case FlashOpCode.FLASH_BOOT_REQUEST_CODE:
            {
                dataSet = new FlashBootConfirm();
                break;
            }
            case FlashOpCode.FLASH_CANCEL_REQUEST_CODE:
            {
                dataSet = new FlashCancelConfirm();
                break;
            }
            case FlashOpCode.FLASH_HEADER_SET_REQUEST_CODE:
            {
                dataSet = new FlashHeaderSetConfirm();
                break;
            }
            case FlashOpCode.FLASH_PAGE_ERASE_REQUEST_CODE:
            {
                dataSet = new FlashPageEraseConfirm();
                break;
            }
                
            case FlashOpCode.FLASH_MASS_ERASE_REQUEST_CODE:
            {
                dataSet = new FlashMassEraseConfirm();
                break;
            }
                
            case FlashOpCode.FLASH_WRITE_REQUEST_CODE:
            {
                dataSet = new FlashWriteConfirm();
                break;
            }
                
            // A write-success reply has its own opcode and class, separate from the confirm built
            // for the write request above.
            case FlashOpCode.FLASH_WRITE_SUCCESS_CODE:
            {
                dataSet = new FlashWriteConfirmSuccess();
                break;
            }

            case FlashOpCode.FLASH_READ_REQUEST_CODE:
            {
                dataSet = new FlashErrorMessage();
                break;
            }
                
            case FlashOpCode.FLASH_ERROR:
            {
                dataSet = new FlashErrorMessage();
                break;
            }
            case FlashOpCode.FLASH_POWER_UP_REQUEST_CODE:
            {
                dataSet = new FlashPowerUpConfirm();
                break;
            }
            
            case FlashOpCode.FLASH_POWER_DOWN_REQUEST_CODE:
            {
                dataSet = new FlashPowerDownConfirm();
                break;
            }
            
            case FlashOpCode.FLASH_WRITE_FIB_REQUEST_CODE:
            {
                dataSet = new FlashFibWriteConfirm();
                break;
            }

            case FlashOpCode.SET_USER_TRIM_CODE:
            {
                dataSet = new setUserTrimConfirm();
                break;
            }
                
            case FlashOpCode.GET_USER_TRIM_CODE:
            {
                dataSet = new getUserTrimConfirm();
                break;
            }
                
            case FlashOpCode.RESET_USER_TRIM_CODE:
            {
                dataSet = new resetUserTrimConfirm();
                break;
            }
                
            default:
                return null;
            }
            dataSet.BytesToStruct(ref payload);
            return dataSet;
        }



        #region Subclasses
        /// <summary>
        /// Three-byte header packed with Pack = 1: address, control and opcode sit at offsets 0, 1
        /// and 2, the layout the BytesTo*Message methods rely on when they read the opcode from
        /// payload[2]. Address defaults to the MAC address value and control to zero, so a new
        /// header differs from these defaults only in its opcode.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MacHeader {
            /// <summary>
            /// The enum value is cast and stored as a byte, so the field always marshals as one
            /// byte whatever the enum's underlying type.
            /// </summary>
            private byte m_address = (byte)Address.ADDR_MAC;
            private byte m_control = 0;
            private byte m_opcode;

            public byte Opcode {
                get {
                    return m_opcode;
                }
                set {
                    m_opcode = value;
                }
            }
        }

        /// <summary>
        /// Packed to 11 bytes with no padding: mode (1), PAN id (2) and a 64-bit address (8), in
        /// that order. The address field takes eight bytes whatever the mode.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MacAddrDescriptor {
            private byte m_addrMode;
            private ushort m_panId;
            private ulong m_addr;

            public byte AddrMode {
                get {
                    return m_addrMode;
                }
                set {
                    m_addrMode = value;
                }
            }

            public ushort PanId {
                get {
                    return m_panId;
                }
                set {
                    m_panId = value;
                }
            }

            public ulong Addr {
                get {
                    return m_addr;
                }
                set {
                    m_addr = value;
                }
            }

            /// <summary>
            /// Formats the mode as two hex digits, the PAN id as four and the address as sixteen,
            /// zero-padded, so every field appears at its full width.
            /// </summary>
            public override string ToString() {
                return string.Format("[MAC Addr Descr: Mode {0:X2}, PanId  0x{1:X4}, Addr 0x{2:X16}]",
                    m_addrMode,
                    m_panId,
                    m_addr);
            }
        }

        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial class MacSecDescriptor {
            /// <summary>
            /// With Pack = 1 the four fields take 1 + 1 + 8 + 1 = 11 bytes in this order, so the
            /// key index follows the 64-bit key source directly.
            /// </summary>
            private byte m_securityLevel;
            private byte m_keyIdMode;
            private ulong m_keySource;
            private byte m_keyIndex;

            public byte SecurityLevel {
                get {
                    return m_securityLevel;
                }
                set {
                    m_securityLevel = value;
                }
            }

            public byte KeyIdMode {
                get {
                    return m_keyIdMode;
                }
                set {
                    m_keyIdMode = value;
                }
            }

            public ulong KeySource {
                get {
                    return m_keySource;
                }
                set {
                    m_keySource = value;
                }
            }
        }

        #endregion
    }
}
