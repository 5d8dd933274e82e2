/*
 * Defines the MIB get and set messages carried over the HDLC protocol, one nested class per MIB
 * object. Each class keeps a private Container that derives from MibHeader, so the header fields
 * come first and the object's value follows byte for byte, and its public properties read and
 * write that container directly. BytesToStruct fills the container from a received frame, and
 * StructToBytes turns it back into bytes; both go through the generic helpers inherited from
 * ADataSet and use the class's own Container type. A message is built either empty, to be filled
 * by BytesToStruct, or with the Byte overload, which allocates a container preset as a SET request
 * for its object id so a caller can set the value and serialize it. MibErrorMessage departs from
 * this: its error byte is pinned to index 3 and its frame is cut to four bytes.
 */
namespace BriraVo.ZIGBEE {
    using System;
    using System.Runtime.InteropServices;

    using BriraVo.Communication;
    using BriraVo.Communication.Parse.HDLC;

    public partial class ProtocolHdlc : AHdlcProtocol {
        public partial class MibMessage_MAC_PAN_COORD_SHORT_ADDRESS : ADataSet, IMibMessage {
#pragma warning disable 0169
            /// <summary>
            /// Pack = 1 and sequential layout keep the fields directly after the MibHeader bytes
            /// with no padding. The field order here is the byte order on the wire.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader{
                /// <summary>
                /// A two-byte value marshalled in host byte order, which is little-endian on x86.
                /// </summary>
                internal UInt16 Value;
            }
#pragma warning restore 0169

            /// <summary>
            /// Assigns the container returned by the generic helper for this Container layout, so
            /// any value set earlier through properties is replaced by what rawData holds.
            /// </summary>
            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Serializes the current container, header bytes first and then the two value bytes.
            /// </summary>
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // X4 always pads to four hex digits, so a value of 0x12 prints as "0x0012".
                return String.Format("CoorShortAddress: 0x{0:X4}", Value);
            }
        }

        /// <summary>
        /// Holds one byte after the header. PHY_LQI, PHY_RSSI, the MAC byte classes and TOPLAYER
        /// below use this same shape and differ only in object id and ToString label.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_RSSI_THRESHOLD : ADataSet, IMibMessage {
            /// <summary>
            /// The only state of the message; Header and Value both read it, so both depend on a
            /// constructor or BytesToStruct having set it.
            /// </summary>
            private Container m_container;
            /// <summary>
            /// Header exposes the same container object, so header changes made through it affect
            /// the bytes produced by StructToBytes.
            /// </summary>
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// Reads and writes the container field directly, so the byte set here is the one
            /// StructToBytes places after the header. The range is 0 to 255.
            /// </summary>
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            /// <summary>
            /// The container stays null here until BytesToStruct fills it, so Header is null and
            /// Value throws on a message built this way.
            /// </summary>
            public MibMessage_PHY_RSSI_THRESHOLD() {

            }

            /// <summary>
            /// The DoAllocate value is never read. Only the choice of this overload matters: it
            /// allocates the container and presets it as a SET request for this object id.
            /// </summary>
            public MibMessage_PHY_RSSI_THRESHOLD(Byte DoAllocate) {
                m_container = new Container();
                // Presets the SET opcode; any other opcode has to be written into the header after
                // construction.
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                // Ties the frame to its MIB entry. The id is cast to UInt16 because the header
                // field holding it is two bytes wide.
                m_container.ObjectId = (UInt16)MibEntry.MIB_PHY_RSSI_THRESHOLD_ID;

            }
#pragma warning disable 0169
            /// <summary>
            /// Deriving from MibHeader puts the header fields ahead of Value in the marshalled
            /// layout, and Pack = 1 keeps Value in the byte right after them.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            /// <summary>
            /// Replaces the container, so a message built with the Byte overload loses its preset
            /// opcode and id and takes those in rawData.
            /// </summary>
            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            /// <summary>
            /// Works only once the container exists; a message made with the parameterless
            /// constructor needs BytesToStruct or the Byte overload first.
            /// </summary>
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // X2 gives two hex digits, so a value of 10 prints as "0x0A".
                return String.Format("PHY_RSSI_THRESHOLD: 0x{0:X2}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the PHY_LQI entry, with the same container, construction and
        /// conversion rules as PHY_RSSI_THRESHOLD.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_LQI : ADataSet, IMibMessage {
            private Container m_container;
            /// <summary>
            /// Returns the container itself typed as its base, so it is null for a message from the
            /// parameterless constructor.
            /// </summary>
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            /// <summary>
            /// Leaves the container null; use this when the message will be filled from received
            /// bytes.
            /// </summary>
            public MibMessage_PHY_LQI() {

            }

            /// <summary>
            /// The argument is ignored, so passing 0 or 1 gives the same SET request for PHY_LQI.
            /// </summary>
            public MibMessage_PHY_LQI(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_PHY_LQI_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // X2 pads to two hex digits, so 255 prints as "0xFF" and 5 as "0x05".
                return String.Format("PHY_LQI: 0x{0:X2}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the PHY_RSSI entry in the layout shared with the other single-byte
        /// classes.
        /// </summary>
        [Serializable]
        public class MibMessage_PHY_RSSI : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// Unsigned byte, so it runs from 0 to 255.
            /// </summary>
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_PHY_RSSI() {

            }

            /// <summary>
            /// Allocates the container and presets a SET request for PHY_RSSI; the argument value
            /// is ignored.
            /// </summary>
            public MibMessage_PHY_RSSI(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_PHY_RSSI_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            /// <summary>
            /// Reads the opcode, object id and value byte from rawData into a new container.
            /// </summary>
            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                return String.Format("PHY_RSSI: 0x{0:X2}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the MAC_MIN_LIFS_PERIOD entry, built and converted like the other
        /// single-byte classes.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_MIN_LIFS_PERIOD : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_MIN_LIFS_PERIOD() {

            }

            /// <summary>
            /// Preset as a SET on MAC_MIN_LIFS_PERIOD; set Value before StructToBytes, otherwise
            /// the byte stays 0.
            /// </summary>
            public MibMessage_MAC_MIN_LIFS_PERIOD(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_MIN_LIFS_PERIOD_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // A value of 40 prints as "0x28".
                return String.Format("MAC_MIN_LIFS_PERIOD: 0x{0:X2}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the MAC_MIN_SIFS_PERIOD entry in the same single-byte layout.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_MIN_SIFS_PERIOD : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_MIN_SIFS_PERIOD() {

            }

            /// <summary>
            /// Preset as a SET on MAC_MIN_SIFS_PERIOD; Value starts at 0 until assigned.
            /// </summary>
            public MibMessage_MAC_MIN_SIFS_PERIOD(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_MIN_SIFS_PERIOD_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // A value of 12 prints as "0x0C".
                return String.Format("MAC_MIN_SIFS_PERIOD: 0x{0:X2}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the MAC_PAN_COORDINATOR entry in the single-byte layout.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_PAN_COORDINATOR : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_PAN_COORDINATOR() {

            }

            /// <summary>
            /// Preset as a SET on MAC_PAN_COORDINATOR with the value byte at 0.
            /// </summary>
            public MibMessage_MAC_PAN_COORDINATOR(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_PAN_COORDINATOR_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // X16 pads even this single byte to sixteen hex digits, so a value of 1 prints as
                // "0x0000000000000001".
                return String.Format("MAC_PAN_COORDINATOR: 0x{0:X16}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the MAC_ACK_HW_MODE entry in the single-byte layout.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_ACK_HW_MODE : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_ACK_HW_MODE() {

            }

            /// <summary>
            /// Preset as a SET on MAC_ACK_HW_MODE with the value byte at 0.
            /// </summary>
            public MibMessage_MAC_ACK_HW_MODE(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_ACK_HW_MODE_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // The byte is padded to sixteen digits, so 2 prints as "0x0000000000000002".
                return String.Format("MAC_ACK_HW_MODE: 0x{0:X16}", Value);
            }
        }

        /// <summary>
        /// Carries one byte for the MAC_ACK_PEND entry in the single-byte layout.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_ACK_PEND : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_ACK_PEND() {

            }

            /// <summary>
            /// Preset as a SET on MAC_ACK_PEND with the value byte at 0.
            /// </summary>
            public MibMessage_MAC_ACK_PEND(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_ACK_PEND_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // Like the other sixteen-digit formats here, 255 prints as "0x00000000000000FF".
                return String.Format("MAC_ACK_PEND: 0x{0:X16}", Value);
            }
        }

        /// <summary>
        /// Carries an eight-byte value after the header, the widest fixed value among these
        /// messages.
        /// </summary>
        [Serializable]
        public class MibMessage_MAC_LONG_ADDRESS : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// The full eight-byte address, marshalled in host byte order like the other multi-byte
            /// values.
            /// </summary>
            public UInt64 Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MAC_LONG_ADDRESS() {

            }

            /// <summary>
            /// Preset as a SET on MAC_LONG_ADDRESS with an address of 0 until Value is assigned.
            /// </summary>
            public MibMessage_MAC_LONG_ADDRESS(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_MAC_LONG_ADDRESS_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                /// <summary>
                /// Pack = 1 places these eight bytes right after the header with no alignment
                /// padding, whatever the header length.
                /// </summary>
                internal UInt64 Value;
            }
#pragma warning restore 0169

            /// <summary>
            /// rawData must supply the header plus eight address bytes for this layout.
            /// </summary>
            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                // X16 pads to sixteen hex digits, so every bit of the 64-bit address is shown.
                return String.Format("MAC_LONG_ADDRESS: 0x{0:X16}", Value);
            }
        }
        /// <summary>
        /// Six single-byte fields laid out in declaration order with no padding, so reordering them
        /// changes how the revision bytes are read. The fields have no setters and are filled only
        /// by marshalling.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class MibSystemRevision {
            /// <summary>
            /// The first revision byte after the header lands here and the last in m_pathId.
            /// </summary>
            private Byte m_hardwareId;
            private Byte m_platformAndProjectId;
            private Byte m_generationId;
            private Byte m_featureSetId;
            private Byte m_bugFixId;
            private Byte m_pathId;

            /// <summary>
            /// Read-only views of the marshalled bytes; none of them can change a revision once it
            /// is read.
            /// </summary>
            public Byte HardwareId { get { return m_hardwareId; } }
            public Byte PlatformAndProjectId { get { return m_platformAndProjectId; } }
            public Byte GenerationId { get { return m_generationId; } }
            public Byte FeatureSetId { get { return m_featureSetId; } }
            public Byte BugFixId { get { return m_bugFixId; } }
            public Byte PathId { get { return m_pathId; } }

        }

        /// <summary>
        /// Carries the six revision bytes of MibSystemRevision after the header.
        /// </summary>
        [Serializable]
        public class MibMessage_SYSTEM_REVISION : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// Hands out and takes the same object the container holds, so setting it replaces the
            /// revision that StructToBytes serializes.
            /// </summary>
            public MibSystemRevision SystemRevision { get { return m_container.SystemRevision; } set { m_container.SystemRevision = value; } }

            public MibMessage_SYSTEM_REVISION() {

            }

            public MibMessage_SYSTEM_REVISION(Byte DoAllocate) {
                // Container has no initializer for SystemRevision, so after this constructor the
                // revision stays null until it is set or BytesToStruct runs.
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_SYSTEM_REVISION_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                /// <summary>
                /// The revision bytes follow the header in the order declared in MibSystemRevision.
                /// </summary>
                internal MibSystemRevision SystemRevision;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            /// <summary>
            /// Every argument dereferences SystemRevision, so this throws while the revision is
            /// null, as it is right after the Byte constructor.
            /// </summary>
            public override String ToString() {
                // Only the hardware id is shown in hex; the other parts are shown as plain decimal
                // numbers.
                return String.Format("System Revision: HW 0x{0:X2}, PL {1}, G {2}, F {3}, B {4}, P {5}", SystemRevision.HardwareId, SystemRevision.PlatformAndProjectId, SystemRevision.GenerationId, SystemRevision.FeatureSetId, SystemRevision.BugFixId, SystemRevision.PathId);
            }
        }

        /// <summary>
        /// With no explicit values PHY is 0 and MAC is 1; TOPLAYER ToString compares the raw byte
        /// against these.
        /// </summary>
        public enum TOPLAYER { PHY, MAC }

        /// <summary>
        /// Carries one byte naming the highest stack layer the device exposes, in the single-byte
        /// layout.
        /// </summary>
        [Serializable]
        public class MibMessage_TOPLAYER : ADataSet, IMibMessage {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// Holds the raw byte rather than a TOPLAYER, so values other than 0 and 1 are stored
            /// and sent unchanged.
            /// </summary>
            public Byte Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_TOPLAYER() {

            }

            /// <summary>
            /// Preset as a SET on the TOPLAYER entry; Value starts at 0, which ToString reports as
            /// PHY.
            /// </summary>
            public MibMessage_TOPLAYER(Byte DoAllocate) {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_TOPLAYER_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData) {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes() {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString() {
                String str;
                // Only PHY and MAC have names; every other byte value is shown as UNKNOWN rather
                // than raising an error.
                switch (Value) {
                    // Byte 0 matches PHY.
                    case (Byte)TOPLAYER.PHY:
                        str = String.Format("Top accessible layer in stack: IEEE802.15.4 PHY");
                        break;
                    // Byte 1 matches MAC.
                    case (Byte)TOPLAYER.MAC:
                        str = String.Format("Top accessible layer in stack: IEEE802.15.4 MAC");
                        break;
                    // A value of 2, for example, falls through to here.
                    default:
                        str = String.Format("Top accessible layer in stack: UNKNOWN");
                        break;
                }

                return str;
            }
        }

        /// <summary>
        /// Declares no constructor, so it only has the implicit parameterless one, and the
        /// container stays null until BytesToStruct runs.
        /// </summary>
        [Serializable]
        public class MibErrorMessage : ADataSet, IMibMessage {
#pragma warning disable 0169
            /// <summary>
            /// The error reply carries a single byte after the header.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader {
                internal Byte Error;
            }
#pragma warning restore 0169
            /// <summary>
            /// Null until BytesToStruct, so Header is null and Error throws before then.
            /// </summary>
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// Read-only; the only place that sets the error byte is BytesToStruct.
            /// </summary>
            public Byte Error { get { return m_container.Error; } }

            public override void BytesToStruct(ref Byte[] rawData) {
                // Marshals the whole container first; the two lines after it then overwrite Error
                // and ObjectId, so their order after this call matters.
                m_container = BytesToStruct<Container>(ref rawData);
                // The error byte is always taken from index 3 of the raw frame, replacing whatever
                // the marshalled Error field held, so rawData must be at least four bytes long or
                // this throws.
                m_container.Error = rawData[3];
                // Error replies always report ObjectId 0, whatever object id arrived in the frame.
                m_container.ObjectId = 0;
            }
            public override Byte[] StructToBytes() {
                // An error message always serializes to exactly four bytes, so any bytes past
                // index 3 in the marshalled container are dropped.
                Byte[] data = new Byte[4];
                // Array.Copy throws if the marshalled container is shorter than four bytes.
                Array.Copy(StructToBytes<Container>(m_container), data, data.Length);
                // Index 3 is written last so the Error property wins over the byte that came from
                // marshalling, mirroring how BytesToStruct reads it.
                data[3] = Error;
                // The returned array holds the first three marshalled bytes followed by Error.
                return data;
            }
            public override String ToString() {
                // X2 shows the error byte as two hex digits, so 3 prints as "0x03".
                return String.Format("MIB Error Message: 0x{0:X2}", Error);
            }
        }

        /// <summary>
        /// Carries a fixed 128-byte payload after the header, the largest container here.
        /// </summary>
        [Serializable]
        public class MibMessage_MIB_TXPAYLOAD_ID : ADataSet, IMibMessage
        {
            private Container m_container;
            /// <summary>
            /// Null for a message from the parameterless constructor, like the other header views.
            /// </summary>
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// The getter and setter hand out the container's own array, so changing its elements
            /// changes the payload that is sent.
            /// </summary>
            public Byte[] Psdu { get { return m_container.m_psdu; } set { m_container.m_psdu = value; } }

            public MibMessage_MIB_TXPAYLOAD_ID()
            {

            }

            public MibMessage_MIB_TXPAYLOAD_ID(Byte DoAllocate)
            {
                // The field initializer gives this new container a zero-filled 128-byte payload,
                // so Psdu elements can be written at once.
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                // Presets the request as a SET on the payload object; a GET needs the opcode
                // changed through Header before sending.
                m_container.ObjectId = (UInt16)MibEntry.MIB_TXPAYLOAD_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                /// <summary>
                /// SizeConst fixes the payload at 128 bytes on the wire. Changing it changes the
                /// frame length, and an array assigned through Psdu should keep this length so
                /// marshalling matches the declared size.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                internal Byte[] m_psdu = new Byte[128];
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // After this call Psdu holds the array filled by the helper for the 128-byte
                // field, not the one from the initializer.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                // The serialized frame is the header followed by exactly 128 payload bytes,
                // whatever part of the payload is in use.
                return StructToBytes<Container>(m_container);
            }
            public override String ToString()
            {
                // Only the first three payload bytes are shown, so Psdu must hold at least three
                // elements or this throws.
                return String.Format("MIB_TXPAYLOAD_ID: 0x{0:X2}  0x{1:X2}  0x{2:X2}...", Psdu[0], Psdu[1], Psdu[2]);
            }
        }

        /// <summary>
        /// Carries a two-byte payload length after the header.
        /// </summary>
        [Serializable]
        public class MibMessage_MIB_TXNPAYLOADLEN_ID : ADataSet, IMibMessage
        {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// The payload length is held as a two-byte field, so values run from 0 to 65535.
            /// </summary>
            public UInt16 Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MIB_TXNPAYLOADLEN_ID()
            {

            }

            /// <summary>
            /// Preset as a SET on MIB_TXNPAYLOADLEN_ID with a length of 0 until Value is set.
            /// </summary>
            public MibMessage_MIB_TXNPAYLOADLEN_ID(Byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_TXNPAYLOADLEN_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                /// <summary>
                /// Two bytes on the wire in host byte order, so 300 goes out as 0x2C then 0x01 on a
                /// little-endian host.
                /// </summary>
                internal UInt16 Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString()
            {
                // X4 pads to four digits, so 300 prints as "0x012C".
                return String.Format("MIB_TXNPAYLOADLEN_ID: 0x{0:X4}", Value);
            }
        }

        /// <summary>
        /// Carries a two-byte interval value after the header in the same layout as the
        /// payload-length message.
        /// </summary>
        [Serializable]
        public class MibMessage_MIB_TXINTERVAL_ID : ADataSet, IMibMessage
        {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// A two-byte field, so values run from 0 to 65535.
            /// </summary>
            public UInt16 Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MIB_TXINTERVAL_ID()
            {

            }

            /// <summary>
            /// Preset as a SET on MIB_TXINTERVAL_ID; the interval stays 0 until Value is set.
            /// </summary>
            public MibMessage_MIB_TXINTERVAL_ID(Byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_TXINTERVAL_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                internal UInt16 Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString()
            {
                // A value of 1000 prints as "0x03E8".
                return String.Format("MIB_TXINTERVAL_ID: 0x{0:X4}", Value);
            }
        }

        /// <summary>
        /// Carries a two-byte count after the header in the same layout as the interval message.
        /// </summary>
        [Serializable]
        public class MibMessage_MIB_TXNUMBER_ID : ADataSet, IMibMessage
        {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// A two-byte field, so values run from 0 to 65535.
            /// </summary>
            public UInt16 Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MIB_TXNUMBER_ID()
            {

            }

            /// <summary>
            /// Preset as a SET on MIB_TXNUMBER_ID with a count of 0 until Value is set.
            /// </summary>
            public MibMessage_MIB_TXNUMBER_ID(Byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_TXNUMBER_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                internal UInt16 Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString()
            {
                // A value of 65535 prints as "0xFFFF".
                return String.Format("MIB_TXNUMBER_ID: 0x{0:X4}", Value);
            }
        }

        /// <summary>
        /// Carries a two-byte value after the header in the same layout as the other TX messages.
        /// </summary>
        [Serializable]
        public class MibMessage_MIB_TXENABLETASK_ID : ADataSet, IMibMessage
        {
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// A two-byte field, so values run from 0 to 65535.
            /// </summary>
            public UInt16 Value { get { return m_container.Value; } set { m_container.Value = value; } }

            public MibMessage_MIB_TXENABLETASK_ID()
            {

            }

            /// <summary>
            /// Preset as a SET on MIB_TXENABLETASK_ID with a value of 0.
            /// </summary>
            public MibMessage_MIB_TXENABLETASK_ID(Byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_TXENABLETASK_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                internal UInt16 Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                return StructToBytes<Container>(m_container);
            }
            public override String ToString()
            {
                // A value of 1 prints as "0x0001".
                return String.Format("MIB_TXENABLETASK_ID: 0x{0:X4}", Value);
            }
        }

        [Serializable]
        public partial class MibMessage_MIB_FILTERDATAIND_ID : ADataSet, IMibMessage
        {
            /// <summary>
            /// Holds the two-byte filter value for MIB_FILTERDATAIND_ID; unlike the other classes,
            /// its Value setter also touches PdDataIndicationCounter.
            /// </summary>
            private Container m_container;
            public MibHeader Header { get { return m_container; } }
            /// <summary>
            /// The getter reads the container directly, so it shows values from BytesToStruct as
            /// well as those set here.
            /// </summary>
            public UInt16 Value { get { return m_container.Value; }
                set {
                    m_container.Value = value;
                    // Only the value 1 resets PdDataIndicationCounter; setting any other value, or
                    // setting 1 again, leaves the counter alone or zeroes it again. Bytes read
                    // through BytesToStruct bypass this setter and never reset it.
                    if (m_container.Value == 1)
                        PdDataIndicationCounter = 0; //Reset payload counter
                }
            }

            /// <summary>
            /// Leaves the container null, so Value throws in both directions until BytesToStruct or
            /// the Byte overload provides one.
            /// </summary>
            public MibMessage_MIB_FILTERDATAIND_ID()
            {

            }

            /// <summary>
            /// The allocating path does not go through the Value setter, so building this message
            /// leaves PdDataIndicationCounter as it was.
            /// </summary>
            public MibMessage_MIB_FILTERDATAIND_ID(Byte DoAllocate)
            {
                m_container = new Container();
                m_container.Opcode = (Byte)MibOpcode.MIB_SET_OPCODE;
                m_container.ObjectId = (UInt16)MibEntry.MIB_FILTERDATAIND_ID;

            }
#pragma warning disable 0169
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            private class Container : MibHeader
            {
                /// <summary>
                /// The filter flag takes two bytes on the wire even though the setter only checks
                /// it against 1.
                /// </summary>
                internal UInt16 Value;
            }
#pragma warning restore 0169

            public override void BytesToStruct(ref Byte[] rawData)
            {
                // Assigns the container directly, so a received value of 1 does not run the
                // setter's counter reset.
                m_container = BytesToStruct<Container>(ref rawData);
            }
            public override Byte[] StructToBytes()
            {
                // Sends whatever Value the container holds, including the 0 left by the allocating
                // constructor.
                return StructToBytes<Container>(m_container);
            }
        }


    }


}
