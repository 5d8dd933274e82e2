/*
 * Builds every request class the host sends, fills any unset byte-array field with a known tail,
 * encodes the request and checks the three-byte header. For MIB set requests it also checks that
 * the encoded object id maps back to the same class. Requests lists the class, constructor
 * argument, address and opcode of each request, and SetTail uses reflection on each request's Data
 * object to plant the tail. TablesCoverEveryMessageClass joins Requests,
 * ProtocolDecodeTests.Branches and the MIB table, and fails on any concrete ADataSet subclass that
 * none of them names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BriraVo.Communication;
using BriraVo.ZIGBEE;
using Xunit;
using static BriraVo.ZIGBEE.ProtocolHdlc;

namespace Zigbee.Tests
{
    // Every request class encodes (StructToBytes, what HdlcParser.ParseToSend sends).
    public class ProtocolEncodeTests
    {
        /// <summary>
        /// Four known bytes that SetTail writes into unset arrays; EveryRequestEncodes then looks
        /// for them at the end of the encoding.
        /// </summary>
        private static readonly byte[] Tail = { 0xA1, 0xA2, 0xA3, 0xA4 };

        /// <summary>
        /// A null ctorArg selects the parameterless constructor. The opcode goes through
        /// Convert.ToByte, so members of any opcode enum fit.
        /// </summary>
        private static object[] Row(Type type, Address address, object opcode, object ctorArg = null)
        {
            return new object[] { type, ctorArg, (byte)address, Convert.ToByte(opcode) };
        }

        /// <summary>The messages the host sends: class, constructor argument, address, opcode.</summary>
        public static IEnumerable<object[]> Requests()
        {
            var A = Address.ADDR_MAC;
            yield return Row(typeof(McpsDataRequest), A, MacOpcode.MCPS_DATA_OPCODE);
            yield return Row(typeof(McpsPurgeRequest), A, MacOpcode.MCPS_PURGE_REQ_OPCODE);
            yield return Row(typeof(MlmeAssociateRequest), A, MacOpcode.MLME_ASSOC_REQ_OPCODE);
            yield return Row(typeof(MlmeAssociateResponse), A, MacOpcode.MLME_ASSOC_RESP_OPCODE);
            yield return Row(typeof(MlmeDisassociateRequest), A, MacOpcode.MLME_DISASSOC_REQ_OPCODE);
            yield return Row(typeof(MlmeGetRequest), A, MacOpcode.MLME_GET_REQ_OPCODE);
            yield return Row(typeof(MlmePollRequest), A, MacOpcode.MLME_POLL_REQ_OPCODE);
            yield return Row(typeof(MlmeResetRequest), A, MacOpcode.MLME_RESET_REQ_OPCODE);
            yield return Row(typeof(MlmeSetRequest), A, MacOpcode.MLME_SET_REQ_OPCODE);
            yield return Row(typeof(MlmeRxEnableRequest), A, MacOpcode.MLME_RXENABLE_REQ_OPCODE);
            yield return Row(typeof(MlmeScanRequest), A, MacOpcode.MLME_SCAN_REQ_OPCODE);
            yield return Row(typeof(MlmeOrphanResponse), A, MacOpcode.MLME_ORPHAN_RESP_OPCODE);
            yield return Row(typeof(MlmeStartRequest), A, MacOpcode.MLME_START_REQ_OPCODE);
            yield return Row(typeof(MlmeGtsRequest), A, MacOpcode.MLME_GTS_REQ_OPCODE);
            yield return Row(typeof(MlmeSyncRequest), A, MacOpcode.MLME_SYNC_REQ_OPCODE);
            yield return Row(typeof(MacHwDataRequest), A, MacOpcode.MACHW_DATA_REQ_OPCODE);
            yield return Row(typeof(MacHwEdRequest), A, MacOpcode.MACHW_ED_REQ_OPCODE);
            yield return Row(typeof(MacHwSetStateRequest), A, MacOpcode.MACHW_SET_STATE_REQ_OPCODE);

            A = Address.ADDR_PHY;
            yield return Row(typeof(PdDataRequest), A, PhyOpcode.PD_DATA_OPCODE);
            yield return Row(typeof(PlmeCcaRequest), A, PhyOpcode.PLME_CCA_OPCODE);
            yield return Row(typeof(PlmeEdRequest), A, PhyOpcode.PLME_ED_OPCODE);
            yield return Row(typeof(PlmeGetRequest), A, PhyOpcode.PLME_GET_OPCODE);
            yield return Row(typeof(PlmeSetRequest), A, PhyOpcode.PLME_SET_OPCODE);
            yield return Row(typeof(PlmeSetTrxStateRequest), A, PhyOpcode.PLME_SET_TRX_STATE_OPCODE);

            A = Address.ADDR_SYS;
            yield return Row(typeof(SysResetRequest), A, SysOpcode.SYS_RESET_OPCODE);
            yield return Row(typeof(SysStatusRequest), A, SysOpcode.SYS_STAT_OPCODE);
            yield return Row(typeof(SysVersionRequest), A, SysOpcode.SYS_VERSION_OPCODE);
            yield return Row(typeof(SysSleepRequest), A, SysOpcode.SYS_SLEEP_OPCODE);
            yield return Row(typeof(SysDeepSleepRequest), A, SysOpcode.SYS_DEEPSLEEP_OPCODE);
            yield return Row(typeof(SysComaRequest), A, SysOpcode.SYS_COMA_OPCODE);

            A = Address.ADDR_TEST;
            yield return Row(typeof(TestLLRegReadRequest), A, TestOpcode.LL_REGISTER_RD_CODE);
            yield return Row(typeof(TestLLRegWriteRequest), A, TestOpcode.LL_REGISTER_WR_CODE);
            yield return Row(typeof(enable32MHzTestMode), A, TestOpcode.ENABLE_32MHZ_TEST_MODE_CODE);
            yield return Row(typeof(disable32MHzTestMode), A, TestOpcode.DISABLE_32MHZ_TEST_MODE_CODE);
            yield return Row(typeof(enable32KHzTestMode), A, TestOpcode.ENABLE_32KHZ_TEST_MODE_CODE);
            yield return Row(typeof(disable32KHzTestMode), A, TestOpcode.DISABLE_32KHZ_TEST_MODE_CODE);
            yield return Row(typeof(set32MHzTrimTestMode), A, TestOpcode.SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE);
            yield return Row(typeof(set32KHzTrimTestMode), A, TestOpcode.SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE);

            A = Address.ADDR_FLASH;
            yield return Row(typeof(FlashHeaderSetRequest), A, FlashOpCode.FLASH_HEADER_SET_REQUEST_CODE);
            yield return Row(typeof(FlashWriteRequest), A, FlashOpCode.FLASH_WRITE_REQUEST_CODE);
            yield return Row(typeof(FlashBootRequest), A, FlashOpCode.FLASH_BOOT_REQUEST_CODE);
            yield return Row(typeof(FlashPageEraseRequest), A, FlashOpCode.FLASH_PAGE_ERASE_REQUEST_CODE);
            yield return Row(typeof(FlashCancelRequest), A, FlashOpCode.FLASH_CANCEL_REQUEST_CODE);
            yield return Row(typeof(FlashMassEraseRequest), A, FlashOpCode.FLASH_MASS_ERASE_REQUEST_CODE);
            yield return Row(typeof(FlashPowerUpRequest), A, FlashOpCode.FLASH_POWER_UP_REQUEST_CODE);
            yield return Row(typeof(FlashPowerDownRequest), A, FlashOpCode.FLASH_POWER_DOWN_REQUEST_CODE);
            yield return Row(typeof(FlashFibWriteRequest), A, FlashOpCode.FLASH_WRITE_FIB_REQUEST_CODE);
            yield return Row(typeof(setUserTrim), A, FlashOpCode.SET_USER_TRIM_CODE);
            yield return Row(typeof(getUserTrim), A, FlashOpCode.GET_USER_TRIM_CODE);
            yield return Row(typeof(resetUserTrim), A, FlashOpCode.RESET_USER_TRIM_CODE);

            // MIB get (MibMessage with an id) and the set requests (each entry's class, allocating ctor).
            yield return Row(typeof(MibMessage), Address.ADDR_MIB, MibOpcode.MIB_GET_OPCODE, (ushort)MibEntry.MIB_MAC_LONG_ADDRESS_ID);
            // Each MIB class is built with a byte 0 argument and listed with the set opcode. A
            // byte ctorArg is what marks these rows for the id check in EveryRequestEncodes; the
            // get row passes a ushort instead.
            foreach (Type mib in ProtocolHdlc.MibMessages.Values)
                yield return Row(mib, Address.ADDR_MIB, MibOpcode.MIB_SET_OPCODE, (byte)0);
        }

        /// <summary>
        /// Each request encodes to its address, control 0 and opcode; a variable tail (SDU, PIB value,
        /// trim, flash packet) set beforehand, with its length field, ends the bytes.
        /// </summary>
        [Theory, MemberData(nameof(Requests))]
        public void EveryRequestEncodes(Type type, object ctorArg, byte address, byte opcode)
        {
            // Activator chooses the constructor by the runtime type of the argument, so the ushort
            // get row and the byte set rows reach different constructors.
            var request = (ADataSet)(ctorArg == null ? Activator.CreateInstance(type) : Activator.CreateInstance(type, ctorArg));
            // Data is read by reflection. A class with no Data property, or with Data null, gets
            // no tail and skips the tail check.
            bool hasTail = SetTail(type.GetProperty("Data")?.GetValue(request));

            byte[] bytes = request.StructToBytes();

            // The length is checked first, so Take(3) cannot silently compare fewer than three
            // bytes; the hex of the bytes serves as the failure message.
            Assert.True(bytes.Length >= 3, Hex.Text(bytes));
            // The control byte at offset 1 must be 0 on every request.
            Assert.Equal(new[] { address, (byte)0, opcode }, bytes.Take(3).ToArray());
            if (hasTail)
                Assert.EndsWith(Hex.Text(Tail), Hex.Text(bytes));
            // Only set rows run this check: the id at offset 3 must key back to the class that
            // encoded it. An id missing from the table throws KeyNotFoundException.
            if (address == (byte)Address.ADDR_MIB && ctorArg is byte)
                Assert.Equal(type, ProtocolHdlc.MibMessages[(MibEntry)BitConverter.ToUInt16(bytes, 3)]);
        }

        /// <summary>Fills each unset byte[] of Data with Tail and its byte length fields with Tail's length.</summary>
        private static bool SetTail(object data)
        {
            if (data == null)
                return false;
            // Only writable properties are considered, since both the array fields and the length
            // fields are set below.
            var properties = data.GetType().GetProperties().Where(p => p.CanWrite).ToList();
            // Arrays that are already non-null after construction are left as they are; only null
            // arrays get the tail.
            var tails = properties.Where(p => p.PropertyType == typeof(byte[]) && p.GetValue(data) == null).ToList();
            foreach (PropertyInfo p in tails)
                p.SetValue(data, Tail.Clone());
            // Length fields are found by name. A byte property whose name contains "len" in any
            // case is set to 4, e.g. a byte SduLength would become 4. Length fields wider than a
            // byte are not changed.
            if (tails.Count > 0)
                foreach (PropertyInfo p in properties.Where(p => p.PropertyType == typeof(byte) && p.Name.IndexOf("len", StringComparison.OrdinalIgnoreCase) >= 0))
                    p.SetValue(data, (byte)Tail.Length);
            // The result tells the caller whether to expect Tail at the end of the encoding.
            return tails.Count > 0;
        }

        /// <summary>
        /// Every message class of BriraVo.ZIGBEE is in one of the tables: sent (Requests), received
        /// (the decoders' branches, the MIB table), or a MIB table's descriptor.
        /// </summary>
        [Fact]
        public void TablesCoverEveryMessageClass()
        {
            // Gathers every class a table names: request classes, the non-null expected classes of
            // the decode rows, the MIB classes, and three descriptor types listed by hand.
            var covered = new HashSet<Type>(Requests().Select(r => (Type)r[0])
                .Concat(ProtocolDecodeTests.Branches().Select(r => (Type)r[2]).Where(t => t != null))
                .Concat(ProtocolHdlc.MibMessages.Values)
                .Concat(new[] { typeof(MacKeyDescriptor), typeof(MacDeviceDescriptor), typeof(MacSecurityLevelDescriptor) }));
            // Takes every concrete ADataSet subclass in ProtocolHdlc's assembly. Abstract bases
            // are left out, since they cannot be instantiated.
            var all = typeof(ProtocolHdlc).Assembly.GetTypes().Where(t => typeof(ADataSet).IsAssignableFrom(t) && !t.IsAbstract);
            // The assertion is on names, so a failure lists exactly the classes that no table
            // covers.
            Assert.Empty(all.Where(t => !covered.Contains(t)).Select(t => t.Name));
        }
    }
}
