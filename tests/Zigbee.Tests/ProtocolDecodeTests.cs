/*
 * Drives ProtocolHdlc's decoders with hand-built payloads and checks the class each one chooses,
 * the fields it reads and that re-encoding gives the same bytes back. Branches holds one row per
 * decoder case: address, opcode, expected class, fixed length and tail length.
 * EveryDecoderBranchGivesItsClass builds a zeroed payload from each row, decodes it with
 * AllocateAndMapToDataSet and compares StructToBytes with the input. MibEntries runs each
 * MibMessages id through a set-request encoding that is then decoded as both a get reply and a set
 * reply. TailReplies supplies real byte layouts, and Fields flattens the decoded fields into one
 * string for comparison. ProtocolEncodeTests also reads Branches, to check that every message
 * class is covered.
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
    // Every branch of ProtocolHdlc's decoders, with a well-formed payload of its message.
    public class ProtocolDecodeTests
    {
        /// <summary>
        /// One decoder instance is shared by all tests in this class; the tests only call its
        /// decode methods.
        /// </summary>
        private static readonly ProtocolHdlc Protocol = new ProtocolHdlc();

        /// <summary>
        /// Packs a row in the order the theory's parameters expect. The opcode goes through
        /// Convert.ToByte, so an enum member such as MacOpcode.MAC_ERROR and a bare int such as
        /// 0x7F both fit. An opcode above 255 would throw here. The tail defaults to 0 for replies
        /// of fixed size.
        /// </summary>
        private static object[] Row(Address address, object opcode, Type expected, int length, int tail = 0)
        {
            return new object[] { (byte)address, Convert.ToByte(opcode), expected, length, tail };
        }

        /// <summary>
        /// Every case of BytesToMac/Phy/Sys/Test/Flash/UiMessage and MIB's error case: address,
        /// opcode, the class expected (null: the decoder gives none), the payload's length (header
        /// included; for the replies with a variable tail, the fixed part) and a tail length.
        /// </summary>
        public static IEnumerable<object[]> Branches()
        {
            // A is reassigned for each address block, so every row reads as opcode, class and
            // size.
            var A = Address.ADDR_MAC;
            yield return Row(A, MacOpcode.MAC_ERROR, typeof(MacErrorMessage), 4);
            yield return Row(A, MacOpcode.MCPS_DATA_OPCODE, typeof(McpsDataConfirm), 9);
            // Fixed part of 43 bytes plus 5 tail bytes: the test builds a 48-byte payload ending
            // A0 A1 A2 A3 A4.
            yield return Row(A, MacOpcode.MCPS_DATA_INDIC_OPCODE, typeof(McpsDataIndication), 43, 5);
            yield return Row(A, MacOpcode.MCPS_PURGE_REQ_OPCODE, typeof(McpsPurgeConfirm), 5);
            yield return Row(A, MacOpcode.MLME_ASSOC_REQ_OPCODE, typeof(MlmeAssociateConfirm), 17);
            yield return Row(A, MacOpcode.MLME_ASSOC_RESP_OPCODE, typeof(MlmeAssociateIndication), 23);
            yield return Row(A, MacOpcode.MLME_DISASSOC_REQ_OPCODE, typeof(MlmeDisassociateConfirm), 15);
            yield return Row(A, MacOpcode.MLME_DISASSOC_INDIC_OPCODE, typeof(MlmeDisassociateIndication), 23);
            yield return Row(A, MacOpcode.MLME_GET_REQ_OPCODE, typeof(MlmeGetConfirm), 6, 2);
            yield return Row(A, MacOpcode.MLME_POLL_REQ_OPCODE, typeof(MlmePollConfirm), 4);
            yield return Row(A, MacOpcode.MLME_RESET_REQ_OPCODE, typeof(MlmeResetConfirm), 4);
            yield return Row(A, MacOpcode.MLME_SET_REQ_OPCODE, typeof(MlmeSetConfirm), 6);
            yield return Row(A, MacOpcode.MLME_RXENABLE_REQ_OPCODE, typeof(MlmeRxEnableConfirm), 4);
            yield return Row(A, MacOpcode.MLME_SCAN_REQ_OPCODE, typeof(MlmeScanConfirm), 11);
            yield return Row(A, MacOpcode.MLME_ORPHAN_RESP_OPCODE, typeof(MlmeOrphanIndication), 22);
            yield return Row(A, MacOpcode.MLME_START_REQ_OPCODE, typeof(MlmeStartConfirm), 4);
            yield return Row(A, MacOpcode.MLME_GTS_REQ_OPCODE, typeof(MlmeGtsConfirm), 5);
            yield return Row(A, MacOpcode.MLME_GTS_INDIC_OPCODE, typeof(MlmeGtsIndication), 17);
            yield return Row(A, MacOpcode.MLME_SYNC_REQ_OPCODE, typeof(McpsDataIndication), 43, 1); // as the decoder maps it
            yield return Row(A, MacOpcode.MLME_SYNC_LOSS_INDIC_OPCODE, typeof(MlmeSyncLossIndication), 19);
            // Beacon notify has a 95-byte fixed part, followed by 3 tail bytes that end the
            // payload.
            yield return Row(A, MacOpcode.MLME_BEACON_NOTIFY_INDIC_OPCODE, typeof(MlmeBeaconNotifyIndication), 95, 3);
            yield return Row(A, MacOpcode.MLME_COMM_STATUS_INDIC_OPCODE, typeof(MlmeCommStatusIndication), 35);
            yield return Row(A, MacOpcode.MACHW_DATA_REQ_OPCODE, typeof(MacHwDataConfirm), 4);
            yield return Row(A, MacOpcode.MACHW_ED_REQ_OPCODE, typeof(MacHwEdConfirm), 5);
            yield return Row(A, MacOpcode.MACHW_SET_STATE_REQ_OPCODE, typeof(MacHwSetStateConfirm), 4);
            // A null class means the row only checks that the decoder returns no message for this
            // opcode.
            yield return Row(A, MacOpcode.MLME_PROMISCUOUS_MODE_INDIC_OPCODE, null, 4);

            yield return Row(Address.ADDR_MIB, MibOpcode.MIB_ERROR_OPCODE, typeof(MibErrorMessage), 4);
            // The MIB row with 0x7F expects null. It is 6 bytes long, so the two-byte object id at
            // offset 3 is present and zero.
            yield return Row(Address.ADDR_MIB, 0x7F, null, 6);

            A = Address.ADDR_PHY;
            yield return Row(A, PhyOpcode.PHY_ERROR, typeof(PhyErrorMessage), 4);
            yield return Row(A, PhyOpcode.PD_DATA_OPCODE, typeof(PdDataConfirm), 4);
            yield return Row(A, PhyOpcode.PD_DATA_INDICATION_OPCODE, typeof(PdDataIndication), 5, 4);
            yield return Row(A, PhyOpcode.PLME_CCA_OPCODE, typeof(PlmeCcaConfirm), 4);
            yield return Row(A, PhyOpcode.PLME_ED_OPCODE, typeof(PlmeEdConfirm), 5);
            yield return Row(A, PhyOpcode.PLME_GET_OPCODE, typeof(PlmeGetConfirm), 5, 1);
            yield return Row(A, PhyOpcode.PLME_SET_OPCODE, typeof(PlmeSetConfirm), 5);
            yield return Row(A, PhyOpcode.PLME_SET_TRX_STATE_OPCODE, typeof(PlmeSetTrxStateConfirm), 4);
            yield return Row(A, 0x7F, null, 4);

            A = Address.ADDR_SYS;
            yield return Row(A, SysOpcode.SYS_ERROR, typeof(SysErrorMessage), 4);
            yield return Row(A, SysOpcode.SYS_STAT_OPCODE, typeof(SysStatusConfirm), 4);
            yield return Row(A, SysOpcode.SYS_VERSION_OPCODE, typeof(SysVersionConfirm), 4);
            // Reset and sleep are listed with null: the decoder gives no reply object for either
            // opcode.
            yield return Row(A, SysOpcode.SYS_RESET_OPCODE, null, 4);
            yield return Row(A, SysOpcode.SYS_SLEEP_OPCODE, null, 4);

            A = Address.ADDR_TEST;
            yield return Row(A, TestOpcode.TEST_ERROR, typeof(TestErrorMessage), 4);
            yield return Row(A, TestOpcode.LL_REGISTER_RD_CODE, typeof(TestLLRegReadConfirm), 11);
            yield return Row(A, TestOpcode.LL_REGISTER_WR_CODE, typeof(TestLLRegWriteConfirm), 11);
            yield return Row(A, TestOpcode.ENABLE_32MHZ_TEST_MODE_CODE, typeof(enable32MHzTestModeConfirm), 4);
            yield return Row(A, TestOpcode.DISABLE_32MHZ_TEST_MODE_CODE, typeof(disable32MHzTestModeConfirm), 4);
            yield return Row(A, TestOpcode.ENABLE_32KHZ_TEST_MODE_CODE, typeof(enable32KHzTestModeConfirm), 4);
            yield return Row(A, TestOpcode.DISABLE_32KHZ_TEST_MODE_CODE, typeof(disable32KHzTestModeConfirm), 4);
            yield return Row(A, TestOpcode.SET_32MHZ_CLOCK_TRIM_TEST_MODE_CODE, typeof(set32MHzTrimTestModeConfirm), 4);
            yield return Row(A, TestOpcode.SET_32KHZ_CLOCK_TRIM_TEST_MODE_CODE, typeof(set32KHzTrimTestModeConfirm), 4);
            yield return Row(A, 0x7F, null, 4);

            A = Address.ADDR_FLASH;
            yield return Row(A, FlashOpCode.FLASH_ERROR, typeof(FlashErrorMessage), 4);
            yield return Row(A, FlashOpCode.FLASH_HEADER_SET_REQUEST_CODE, typeof(FlashHeaderSetConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_READ_REQUEST_CODE, typeof(FlashErrorMessage), 4); // as the decoder maps it
            yield return Row(A, FlashOpCode.FLASH_WRITE_REQUEST_CODE, typeof(FlashWriteConfirm), 8);
            yield return Row(A, FlashOpCode.FLASH_WRITE_SUCCESS_CODE, typeof(FlashWriteConfirmSuccess), 8);
            yield return Row(A, FlashOpCode.FLASH_BOOT_REQUEST_CODE, typeof(FlashBootConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_PAGE_ERASE_REQUEST_CODE, typeof(FlashPageEraseConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_CANCEL_REQUEST_CODE, typeof(FlashCancelConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_MASS_ERASE_REQUEST_CODE, typeof(FlashMassEraseConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_POWER_UP_REQUEST_CODE, typeof(FlashPowerUpConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_POWER_DOWN_REQUEST_CODE, typeof(FlashPowerDownConfirm), 4);
            yield return Row(A, FlashOpCode.FLASH_WRITE_FIB_REQUEST_CODE, typeof(FlashFibWriteConfirm), 4);
            yield return Row(A, FlashOpCode.SET_USER_TRIM_CODE, typeof(setUserTrimConfirm), 4);
            yield return Row(A, FlashOpCode.GET_USER_TRIM_CODE, typeof(getUserTrimConfirm), 5, 4);
            yield return Row(A, FlashOpCode.RESET_USER_TRIM_CODE, typeof(resetUserTrimConfirm), 4);
            yield return Row(A, 0x7F, null, 4);

            yield return Row(Address.ADDR_UI, UiOpcode.UI_ERROR, typeof(UiErrorMessage), 4);
            yield return Row(Address.ADDR_UI, 0x01, null, 4);
            yield return Row((Address)0x06, 0x01, null, 4); // no such address
        }

        /// <summary>
        /// Each Branches row becomes its own test case, so a failure names the address and opcode
        /// that broke.
        /// </summary>
        [Theory, MemberData(nameof(Branches))]
        public void EveryDecoderBranchGivesItsClass(byte address, byte opcode, Type expected, int length, int tail)
        {
            // The buffer starts zero-filled. Every field other than the address, the opcode and
            // the tail, including the control byte at offset 1, therefore decodes as 0 and must
            // encode back as 0.
            byte[] payload = new byte[length + tail];
            payload[0] = address;
            // The opcode sits at offset 2, after the address at 0 and the control byte at 1.
            // ProtocolEncodeTests checks the same three-byte header on requests.
            payload[2] = opcode;
            // The tail bytes count up from 0xA0, so a decoder that reads the tail from the wrong
            // offset or with the wrong length breaks the round trip below.
            for (int i = 0; i < tail; i++)
                payload[length + i] = (byte)(0xA0 + i);

            // The address byte is passed both as the first argument and as payload[0], which is
            // how AllocateAndMapToDataSet takes it.
            ADataSet message = Protocol.AllocateAndMapToDataSet(address, payload);

            if (expected == null)
            {
                // For null rows the round-trip checks are skipped, since there is no message to
                // encode.
                Assert.Null(message);
                return;
            }
            Assert.IsType(expected, message);
            // ToString is called on every decoded class, so a formatter that throws or returns
            // empty text fails here.
            Assert.False(string.IsNullOrEmpty(message.ToString()));
            // A well-formed reply encodes back to its bytes (MlmeScanConfirm's StructToBytes only
            // sizes a blank buffer: it is never sent).
            if (expected != typeof(MlmeScanConfirm))
                Assert.Equal(Hex.Text(payload), Hex.Text(message.StructToBytes()));
        }

        /// <summary>
        /// One row per MibMessages key, so each MIB id runs as its own test case.
        /// </summary>
        public static IEnumerable<object[]> MibEntries()
        {
            return ProtocolHdlc.MibMessages.Keys.Select(id => new object[] { id });
        }

        /// <summary>
        /// Each MibMessages entry, as a get and as a set reply: the bytes of the class's own set
        /// request (with a value where the class has one) decode to that class and value.
        /// </summary>
        [Theory, MemberData(nameof(MibEntries))]
        public void EveryMibEntryDecodesToItsClass(MibEntry id)
        {
            Type type = ProtocolHdlc.MibMessages[id];
            // CreateInstance throws unless the class has a constructor taking a single byte, so
            // every MibMessages class needs one.
            var request = (ADataSet)Activator.CreateInstance(type, (byte)0);
            PropertyInfo value = type.GetProperty("Value");
            object expectedValue = null;
            // Only a writable primitive Value gets a test value. Classes with no Value property, a
            // read-only one or a non-primitive one are checked only for type, id and round trip.
            if (value != null && value.CanWrite && value.PropertyType.IsPrimitive)
            {
                // The pattern is masked to the property's width: 0x61 for a byte, 0x6061 for a
                // ushort, the full 0x5A5B5C5D5E5F6061 for a ulong. The top bit of each masked
                // value is clear, so signed types convert without overflow too.
                expectedValue = Convert.ChangeType(0x5A5B5C5D5E5F6061UL & MaxOf(value.PropertyType), value.PropertyType);
                value.SetValue(request, expectedValue);
            }
            // The set request's own bytes serve as the reply payload; only the opcode is changed
            // below.
            byte[] payload = request.StructToBytes();
            Assert.Equal((byte)Address.ADDR_MIB, payload[0]);
            // The object id is a ushort at offset 3, which BitConverter reads in the host's byte
            // order.
            Assert.Equal((ushort)id, BitConverter.ToUInt16(payload, 3));

            foreach (MibOpcode opcode in new[] { MibOpcode.MIB_GET_OPCODE, MibOpcode.MIB_SET_OPCODE })
            {
                // The same bytes are decoded once as a get reply and once as a set reply. Only
                // offset 2 changes between the two passes.
                payload[2] = (byte)opcode;
                // A clone is decoded, so the decoder cannot change payload, which is compared with
                // the re-encoding afterwards.
                ADataSet message = Protocol.BytesToMibMessage((byte[])payload.Clone());
                Assert.IsType(type, message);
                Assert.Equal((ushort)id, ((IMibMessage)message).Header.ObjectId);
                // Reading Value through the reflected property is valid here because IsType has
                // just confirmed the message is of the same class.
                if (expectedValue != null)
                    Assert.Equal(expectedValue, value.GetValue(message));
                Assert.False(string.IsNullOrEmpty(message.ToString()));
                // Round trip: re-encoding must reproduce the input exactly, including the opcode
                // just written.
                Assert.Equal(Hex.Text(payload), Hex.Text(message.StructToBytes()));
            }
        }

        /// <summary>
        /// Gives an all-ones mask of the type's unmanaged size, e.g. size 2 gives (1 &lt;&lt; 16) -
        /// 1 = 0xFFFF. Sizes of 8 or more use ulong.MaxValue directly, because C# masks a ulong
        /// shift count to six bits: 1UL &lt;&lt; 64 would equal 1 and the mask would become 0.
        /// </summary>
        private static ulong MaxOf(Type t)
        {
            int size = System.Runtime.InteropServices.Marshal.SizeOf(t);
            return size >= 8 ? ulong.MaxValue : (1UL << (8 * size)) - 1;
        }

        [Fact]
        public void UnknownMibIdGivesNull()
        {
            // Bytes 34 12 at offset 3 form id 0x1234, which the test expects to match no
            // MibMessages key.
            Assert.Null(Protocol.BytesToMibMessage(Hex.Bytes("01 00 00 34 12 00")));
        }

        /// <summary>
        /// The replies with a variable tail (a plain byte[] field, which Mono's marshaller refuses)
        /// and the scan confirm (two array fields on one offset): fields and tail read from real
        /// layouts.
        /// </summary>
        public static IEnumerable<object[]> TailReplies()
        {
            // getUserTrimConfirm: type 1 (32 kHz crystal), status 1 (success), the trim.
            yield return new object[] { "10 00 13  01 01  A1 B2 C3 D4", typeof(getUserTrimConfirm), "1 1 A1-B2-C3-D4" };
            // MlmeGetConfirm: status, attribute 0x45, index 0, value.
            yield return new object[] { "03 00 08  00 45 00  AA BB", typeof(MlmeGetConfirm), "0 45 0 AA-BB" };
            // PlmeGetConfirm: status 7 (PHY_SUCCESS), attribute 3, value.
            yield return new object[] { "02 00 05  07 03  0B", typeof(PlmeGetConfirm), "7 3 0B" };
            // PdDataIndication: length, link quality, PSDU.
            yield return new object[] { "02 00 02  03 C8  01 02 03", typeof(PdDataIndication), "3 C8 01-02-03" };
            // McpsDataIndication: src (mode, PAN, address), dst, MSDU length, LQI, DSN, time stamp,
            // security descriptor (11 bytes), MSDU.
            yield return new object[] {
                "03 00 02  02 34 12 01 00 00 00 00 00 00 00  03 CD AB 88 77 66 55 44 33 22 11  03 C8 05 78 56 34 12" +
                "  00 00 00 00 00 00 00 00 00 00 00  A1 A2 A3",
                typeof(McpsDataIndication), "2 1234 1 3 ABCD 1122334455667788 3 C8 5 12345678 A1-A2-A3" };
            // MlmeBeaconNotifyIndication: BSN, PAN descriptor (address descriptor, channel, page,
            // superframe spec, GTS permit, LQI, time stamp, security failure, security descriptor),
            // pending address spec, 7 addresses, SDU length, SDU.
            yield return new object[] {
                "03 00 14  07  02 34 12 01 00 00 00 00 00 00 00  0B 00 FF 4F 01 C8 00 00 00 00 00  00 00 00 00 00 00 00 00 00 00 00" +
                "  00  88 77 66 55 44 33 22 11" + string.Concat(Enumerable.Repeat(" 00 00 00 00 00 00 00 00", 6)) + "  02  DE AD",
                typeof(MlmeBeaconNotifyIndication), "7 1234 11 4FFF C8 1122334455667788 7 2 DE-AD" };
            // MlmeScanConfirm, energy detect: status, type 0, page, unscanned channels, 2 results.
            yield return new object[] { "03 00 0D  00 00 00 00 00 00 00 02  11 22 33 44", typeof(MlmeScanConfirm), "0 0 2 11-22-33-44" };
            // MlmeScanConfirm, active: one 40-byte PAN descriptor as the board lays it out.
            yield return new object[] {
                "03 00 0D  00 01 00 00 00 00 00 01  02 00 34 12 01 00 00 00 00 00 00 00 0B 00 FF 4F 01 C8" +
                string.Concat(Enumerable.Repeat(" 00", 22)),
                typeof(MlmeScanConfirm), "0 1 1 1234 1 11 C8" };
            // MlmeScanConfirm, passive: the same PAN descriptor.
            yield return new object[] {
                "03 00 0D  00 02 00 00 00 00 00 01  02 00 34 12 01 00 00 00 00 00 00 00 0B 00 FF 4F 01 C8" +
                string.Concat(Enumerable.Repeat(" 00", 22)),
                typeof(MlmeScanConfirm), "0 2 1 1234 1 11 C8" };
        }

        // A successful orphan scan has no result list: it encodes its fixed part.
        [Fact]
        public void OrphanScanConfirmEncodesItsFixedPart()
        {
            // The fixed part is 11 bytes: the three-byte header, then the eight bytes ending in
            // the result-list count, here 0, with scan type 03.
            byte[] bytes = Hex.Bytes("03 00 0D  00 03 00 00 00 00 00 00");
            // Only the length is compared: the encoding must neither reserve list space for a
            // count of zero nor drop any fixed byte.
            Assert.Equal(bytes.Length, Protocol.AllocateAndMapToDataSet(bytes[0], bytes).StructToBytes().Length);
        }

        /// <summary>
        /// Each row's expected string lists the decoded fields in the order Fields prints them.
        /// </summary>
        [Theory, MemberData(nameof(TailReplies))]
        public void TailRepliesDecodeTheirFieldsAndTrailingBytes(string payload, Type expected, string fields)
        {
            byte[] bytes = Hex.Bytes(payload);
            // bytes[0] is the address byte, passed on its own as AllocateAndMapToDataSet takes it.
            ADataSet message = Protocol.AllocateAndMapToDataSet(bytes[0], bytes);
            Assert.IsType(expected, message);
            Assert.Equal(fields, Fields(message));
            Assert.False(string.IsNullOrEmpty(message.ToString()));
        }

        /// <summary>
        /// Formats only the fields a TailReplies row checks. The hex formats match how the expected
        /// strings were written: PanId bytes 34 12 print as 1234 with X4, and byte arrays print
        /// dash-separated through Hex.Text.
        /// </summary>
        private static string Fields(ADataSet message)
        {
            switch (message)
            {
                case getUserTrimConfirm m:
                    return $"{m.Data.trimType} {m.Data.Status} {Hex.Text(m.Data.TrimValue)}";
                case MlmeGetConfirm m:
                    return $"{m.Data.Status} {m.Data.PibAttribute:X} {m.Data.PibAttributeIndex} {Hex.Text(m.Data.PibAttributeValue)}";
                case PlmeGetConfirm m:
                    return $"{m.Data.Status} {m.Data.PibAttribute} {Hex.Text(m.Data.PibAttributeValue)}";
                case PdDataIndication m:
                    return $"{m.Data.PsduLength} {m.Data.PpduLinkQuality:X2} {Hex.Text(m.Data.Psdu)}";
                case McpsDataIndication m:
                    // The source address prints with plain X, so short address 0x0001 gives "1".
                    // The extended destination uses X16 and keeps all 16 digits: 1122334455667788.
                    return $"{m.Data.SrcAddrDesc.AddrMode} {m.Data.SrcAddrDesc.PanId:X4} {m.Data.SrcAddrDesc.Addr:X} " +
                           $"{m.Data.DstAddrDesc.AddrMode} {m.Data.DstAddrDesc.PanId:X4} {m.Data.DstAddrDesc.Addr:X16} " +
                           $"{m.Data.MsduLength} {m.Data.MpduLinkQuality:X2} {m.Data.Dsn} {m.Data.Timestamp:X8} {Hex.Text(m.Data.Msdu)}";
                case MlmeBeaconNotifyIndication m:
                    return $"{m.Data.Bsn} {m.Data.PanDesc.CoordAddrDesc.PanId:X4} {m.Data.PanDesc.LogicalChannel} " +
                           $"{m.Data.PanDesc.SuperframeSpec:X4} {m.Data.PanDesc.LinkQuality:X2} {m.Data.AddrList[0]:X16} " +
                           $"{m.Data.AddrList.Length} {m.Data.SduLength} {Hex.Text(m.Data.Sdu)}";
                // With scan type 0 the results are read as raw bytes through ResultListBytes;
                // every other scan type takes the PAN descriptor case below.
                case MlmeScanConfirm m when m.Data.ScanType == 0:
                    return $"{m.Data.Status} {m.Data.ScanType} {m.Data.ResultListSize} {Hex.Text(m.Data.ResultListBytes)}";
                case MlmeScanConfirm m:
                    // Single throws unless exactly one descriptor was decoded, which matches the
                    // rows' result count of 1.
                    MacPanDescriptor pan = m.Data.ResultListPanDesc.Single();
                    return $"{m.Data.Status} {m.Data.ScanType} {m.Data.ResultListSize} {pan.CoordAddrDesc.PanId:X4} " +
                           $"{pan.CoordAddrDesc.Addr} {pan.LogicalChannel} {pan.LinkQuality:X2}";
                default:
                    // Any class without a case throws, so each new TailReplies row needs a
                    // matching case here.
                    throw new ArgumentException(message.GetType().Name);
            }
        }
    }
}
