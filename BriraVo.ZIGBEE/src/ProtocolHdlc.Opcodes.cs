/*
 * Defines the protocol's numeric codes as enums nested in ProtocolHdlc, so callers reach them as
 * ProtocolHdlc.MacOpcode and so on. The MAC, MIB-access, PHY, system, test and UI opcode groups
 * are byte-sized, while MIB attribute identifiers are two bytes wide. Every opcode enum except
 * ResetCode keeps 0xFF as its error value, and the gaps between defined values are unnamed. The
 * region holds only constants, with no state or behaviour.
 */
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
    public partial class ProtocolHdlc : AHdlcProtocol
    {
        #region Protocol code parameters

        /// <summary>
        /// The MCPS and MLME codes run without gaps from 0x01 to 0x16, then the MACHW codes start
        /// at 0x20, leaving 0x17 to 0x1F unnamed; casting such a byte to this enum still succeeds
        /// but gives a value with no name.
        /// </summary>
        public enum MacOpcode : byte
        {
            MCPS_DATA_OPCODE = 0x01,
            MCPS_DATA_INDIC_OPCODE = 0x02,
            MCPS_PURGE_REQ_OPCODE = 0x03,
            MLME_ASSOC_REQ_OPCODE = 0x04,
            MLME_ASSOC_RESP_OPCODE = 0x05,
            MLME_DISASSOC_REQ_OPCODE = 0x06,
            MLME_DISASSOC_INDIC_OPCODE = 0x07,
            MLME_GET_REQ_OPCODE = 0x08,
            MLME_POLL_REQ_OPCODE = 0x09,
            MLME_RESET_REQ_OPCODE = 0x0A,
            MLME_SET_REQ_OPCODE = 0x0B,
            MLME_RXENABLE_REQ_OPCODE = 0x0C,
            MLME_SCAN_REQ_OPCODE = 0x0D,
            MLME_ORPHAN_RESP_OPCODE = 0x0E,
            MLME_START_REQ_OPCODE = 0x0F,
            MLME_GTS_REQ_OPCODE = 0x10,
            MLME_GTS_INDIC_OPCODE = 0x11,
            MLME_SYNC_REQ_OPCODE = 0x12,
            MLME_SYNC_LOSS_INDIC_OPCODE = 0x13,
            MLME_BEACON_NOTIFY_INDIC_OPCODE = 0x14,
            MLME_COMM_STATUS_INDIC_OPCODE = 0x15,
            MLME_PROMISCUOUS_MODE_INDIC_OPCODE = 0x16,
            MACHW_DATA_REQ_OPCODE = 0x20,
            MACHW_ED_REQ_OPCODE = 0x21,
            MACHW_SET_STATE_REQ_OPCODE = 0x22,
            MAC_ERROR = 0xFF

        };

        /// <summary>
        /// Entries are declared by group rather than in numeric order: PHY from 0x3000, calibration
        /// PHY entries at 0x3010, MAC PIB from 0x3040, security tables from 0x3071, calibration MAC
        /// entries from 0x3060, then system at 0x4000 and test from 0x4100. Sorting by value
        /// therefore interleaves the groups, e.g. 0x3060 falls between the PIB's 0x305D and 0x3071.
        /// </summary>
        public enum MibEntry : ushort
        {
            //PHY IB
            MIB_PHY_IEEE_CURRENT_CHANNEL_ID = 0x3000,
            MIB_PHY_IEEE_CHANNELS_SUPPORTED_ID = 0x3001,
            MIB_PHY_IEEE_TRANSMIT_POWER_ID = 0x3002,
            MIB_PHY_IEEE_CCA_MODE_ID = 0x3003,
            MIB_PHY_IEEE_CURRENT_PAGE_ID = 0x3004,
            MIB_PHY_IEEE_MAX_FRAME_DURATION_ID = 0x3005,
            MIB_PHY_IEEE_SHR_DURATION_ID = 0x3006,
            MIB_PHY_IEEE_SYMBOLS_PER_OCTET_ID = 0x3007,     
            //MAC PIB
            MIB_MAC_ACK_WAIT_DURATION_ID = 0x3040,
            MIB_MAC_ASSOCIATION_PERMIT_ID = 0x3041,
            MIB_MAC_AUTO_REQUEST_ID = 0x3042,
            MIB_MAC_BATT_LIFE_EXT_ID = 0x3043,
            MIB_MAC_BATT_LIFE_EXT_PERIOD_ID = 0x3044,
            MIB_MAC_BEACON_PAYLOAD_ID = 0x3045,
            MIB_MAC_BEACON_PAYLOAD_LENGTH_ID = 0x3046,
            MIB_MAC_BEACON_ORDER_ID = 0x3047,
            MIB_MAC_BEACON_TX_TIME_ID = 0x3048,
            MIB_MAC_BSN_ID = 0x3049,
            MIB_MAC_COORD_EXTENDED_ADDRESS_ID = 0x304A,
            MIB_MAC_COORD_SHORT_ADDRESS_ID = 0x304B,
            MIB_MAC_DSN_ID = 0x304C,
            MIB_MAC_GTS_PERMIT_ID = 0x304D,
            MIB_MAC_MAX_CSMA_BACKOFFS_ID = 0x304E,
            MIB_MAC_MIN_BE_ID = 0x304F,
            MIB_MAC_PAN_ID_ID = 0x3050,
            MIB_MAC_PROMISCUOUS_MODE_ID = 0x3051,
            MIB_MAC_RX_ON_WHILE_IDLE_ID = 0x3052,
            MIB_MAC_SHORT_ADDRESS_ID = 0x3053,
            MIB_MAC_SUPERFRAME_ORDER_ID = 0x3054,
            MIB_MAC_TRANSACTION_PERSISTENCE_TIME_ID = 0x3055,
            MIB_MAC_ASSOCIATED_PAN_COORD_ID = 0x3056,
            MIB_MAC_MAX_BE_ID = 0x3057,
            MIB_MAC_MAX_FRAME_TOTAL_WAIT_TIME_ID = 0x3058,
            MIB_MAC_MAX_FRAME_RETRIES_ID = 0x3059,
            MIB_MAC_RESPONSE_WAIT_TIME_ID = 0x305A,
            MIB_MAC_SYNC_SYMBOL_OFFSET_ID = 0x305B,
            MIB_MAC_TIME_STAMP_SUPPORTED_ID = 0x305C,
            MIB_MAC_SECURITY_ENABLED_ID = 0x305D,
            MIB_MAC_KEY_TABLE_ID = 0x3071,
            MIB_MAC_KEY_TABLE_ENTRIES_ID = 0x3072,
            MIB_MAC_DEVICE_TABLE_ID = 0x3073,
            MIB_MAC_DEVICE_TABLE_ENTRIES_ID = 0x3074,
            MIB_MAC_SECURITY_LEVEL_TABLE_ID = 0x3075,
            MIB_MAC_SECURITY_LEVEL_TABLE_ENTRIES_ID = 0x3076,
            MIB_MAC_FRAME_COUNTER_ID = 0x3077,
            MIB_MAC_AUTO_REQUEST_SECURITY_LEVEL_ID = 0x3078,
            MIB_MAC_AUTO_REQUEST_KEYID_MODE_ID = 0x3079,
            MIB_MAC_AUTO_REQUEST_KEY_SOURCE_ID = 0x307A,
            MIB_MAC_AUTO_REQUEST_KEY_INDEX_ID = 0x307B,
            MIB_MAC_DEFAULT_KEY_SOURCE_ID = 0x307C,
            MIB_MAC_PAN_COORD_EXTENDED_ADDRESS_ID = 0x307D,
            MIB_MAC_PAN_COORD_SHORT_ADDRESS_ID = 0x307E,
            //CAL
            MIB_PHY_RSSI_THRESHOLD_ID = 0x3010,
            MIB_PHY_LQI_ID = 0x3011,
            MIB_PHY_RSSI_ID = 0x3012,
            MIB_MAC_MIN_LIFS_PERIOD_ID = 0x3060,
            MIB_MAC_MIN_SIFS_PERIOD_ID = 0x3061,
            MIB_MAC_PAN_COORDINATOR_ID = 0x3062,
            MIB_MAC_ACK_HW_MODE_ID = 0x3063,
            MIB_MAC_ACK_PEND_ID = 0x3064,
            /// <summary>
            /// 0x30FF is the highest identifier in the 0x30xx range, well above every other MAC
            /// entry.
            /// </summary>
            MIB_MAC_LONG_ADDRESS_ID = 0x30FF,
            //SYSTEM MIBs
            MIB_SYSTEM_REVISION_ID = 0x4000,
            //TEST MIBs
            MIB_TOPLAYER_ID = 0x4100,
            MIB_TXPAYLOAD_ID = 0x4101,
            MIB_TXNPAYLOADLEN_ID = 0x4102,
            MIB_TXINTERVAL_ID = 0x4103,
            MIB_TXNUMBER_ID = 0x4104,
            MIB_TXENABLETASK_ID = 0x4105,
            MIB_FILTERDATAIND_ID = 0x4106,

        };

        /// <summary>
        /// Selects whether a MIB exchange reads (0x00) or writes (0x01) a MibEntry; 0xFF marks an
        /// error.
        /// </summary>
        public enum MibOpcode : byte
        {
            MIB_GET_OPCODE = 0x00,
            MIB_SET_OPCODE = 0x01,
            MIB_ERROR_OPCODE = 0xFF

        };

        /// <summary>
        /// PHY service codes run without gaps from 0x01 to 0x07, plus the 0xFF error value.
        /// </summary>
        public enum PhyOpcode : byte
        {
            PD_DATA_OPCODE = 0x01,
            PD_DATA_INDICATION_OPCODE = 0x02,
            PLME_CCA_OPCODE = 0x03,
            PLME_ED_OPCODE = 0x04,
            PLME_GET_OPCODE = 0x05,
            PLME_SET_OPCODE = 0x06,
            PLME_SET_TRX_STATE_OPCODE = 0x07,
            PHY_ERROR = 0xFF

        };

        /// <summary>
        /// The only enum here with no 0xFF error value; it has just the two codes 0x00 and 0x01.
        /// </summary>
        public enum ResetCode : byte
        {
            RESET_WATCHDOG = 0x00,
            RESET_CORTEX = 0x01
        };

        /// <summary>
        /// System codes form two runs, 0x00 to 0x02 and 0x10 to 0x12, with 0x03 to 0x0F unnamed.
        /// </summary>
        public enum SysOpcode : byte
        {
            SYS_RESET_OPCODE = 0x00,
            SYS_STAT_OPCODE = 0x01,
            SYS_VERSION_OPCODE = 0x02,
            SYS_SLEEP_OPCODE = 0x10,
            SYS_DEEPSLEEP_OPCODE = 0x11,
            SYS_COMA_OPCODE = 0x12,
            SYS_ERROR = 0xFF
        };

        /// <summary>
        /// Register read and write use 0x01 and 0x02, the clock test codes run from 0x13 to 0x18,
        /// and 0x03 to 0x12 are unnamed.
        /// </summary>
        public enum TestOpcode : byte
        {
            LL_REGISTER_RD_CODE = 0x01,
            LL_REGISTER_WR_CODE = 0x02,
            ENABLE_32MHZ_TEST_MODE_CODE = 0x13,
            DISABLE_32MHZ_TEST_MODE_CODE = 0x14,
            ENABLE_32KHZ_TEST_MODE_CODE = 0x15,
            DISABLE_32KHZ_TEST_MODE_CODE = 0x16,
            SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE = 0x17,
            SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE = 0x18,
            TEST_ERROR = 0xFF
        };

        /// <summary>
        /// Holds only the 0xFF error value, so no UI command has a named code here.
        /// </summary>
        public enum UiOpcode : byte
        {
            UI_ERROR = 0xFF
        };

        #endregion
    }
}
