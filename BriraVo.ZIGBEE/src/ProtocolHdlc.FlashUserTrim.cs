/*
 * Defines the one-byte address and flash opcode codes used by ProtocolHdlc, the per-layer header
 * interfaces, and the flash and user-trim message classes. Most message classes wrap a private
 * packed Container that extends FlashHeader with a CData payload, and they convert it to and from
 * bytes through their ADataSet BytesToStruct and StructToBytes overrides. Request classes create
 * the container in their constructor and stamp the matching FlashOpCode into Opcode. Several reply
 * classes have no constructor and get their container only from BytesToStruct. The user-trim
 * messages carry a variable-length trim value that is appended to the fixed bytes, or split off
 * from them, by hand.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;
using BriraVo.Communication;
using BriraVo.Communication.Parse.HDLC;

#endregion
namespace BriraVo.ZIGBEE
{
	#region ProtocolHdlc

	public partial class ProtocolHdlc : AHdlcProtocol
	{
		#region Zigbee Protocol

		/// <summary>
		/// Byte-sized address codes. ADDR_FLASH is 0x10, apart from the contiguous 0x00–0x05 range.
		/// </summary>
		public enum Address : byte
		{
			ADDR_UI = 0x00,
			ADDR_MIB = 0x01,
			ADDR_PHY = 0x02,
			ADDR_MAC = 0x03,
			ADDR_SYS = 0x04,
			ADDR_TEST = 0x05,
			ADDR_FLASH = 0x10
		};

		/// <summary>
		/// Each of these interfaces exposes the header of one layer's messages, so code can read
		/// that header without knowing the concrete message class.
		/// </summary>
		public interface IMacMessage
		{
			MacHeader Header { get; }
		}

		public interface IMibMessage
		{
			MibHeader Header { get; }
		}

		public interface IPhyMessage
		{
			PhyHeader Header { get; }
		}

		public interface ISysMessage
		{
			SysHeader Header { get; }
		}

		public interface ITestMessage
		{
			TestHeader Header { get; }
		}

		public interface IUiMessage
		{
			UiHeader Header { get; }
		}

		#endregion

		#region Flash

		/// <summary>
		/// Opcode values written into FlashHeader.Opcode by the constructors below. They are
		/// hexadecimal, so FLASH_POWER_DOWN_REQUEST_CODE is 16 and 0x0A–0x0F are not assigned.
		/// SET_USER_TRIM_CODE is used by both the set request and its confirm, and
		/// RESET_USER_TRIM_CODE likewise.
		/// </summary>
		public enum FlashOpCode : byte
		{
			FLASH_HEADER_SET_REQUEST_CODE = 0x01,
			FLASH_READ_REQUEST_CODE = 0x02,
			FLASH_WRITE_REQUEST_CODE = 0x03,
			FLASH_WRITE_SUCCESS_CODE = 0x04,
			FLASH_BOOT_REQUEST_CODE = 0x05,
			FLASH_PAGE_ERASE_REQUEST_CODE = 0x06,
			FLASH_CANCEL_REQUEST_CODE = 0x07,
			FLASH_MASS_ERASE_REQUEST_CODE = 0x08,
			FLASH_POWER_UP_REQUEST_CODE = 0x09,
			FLASH_POWER_DOWN_REQUEST_CODE = 0x10,
			FLASH_WRITE_FIB_REQUEST_CODE = 0x11,
			SET_USER_TRIM_CODE = 0x12,
			GET_USER_TRIM_CODE = 0x13,
			RESET_USER_TRIM_CODE = 0x14,
			FLASH_ERROR = 0xFF,
		};

		/// <summary>
		/// Common contract for the flash messages: the header is exposed through Header, typed as
		/// the shared FlashHeader base.
		/// </summary>
		public interface IFlashMessage
		{
			FlashHeader Header { get; }
		}

		/// <summary>
		/// Decoded flash error reply: a FlashHeader followed by one error byte. It has no
		/// constructor, so Header returns null and Error throws until BytesToStruct has assigned
		/// m_container.
		/// </summary>
		[Serializable]
		public class FlashErrorMessage : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Pack = 1 leaves no alignment padding between fields, so the byte image has no gaps.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal byte Error = 0x00;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public Byte Error
			{
				get { return m_container.Error; }
			}

			/// <summary>
			/// Assigns the container decoded from rawData, replacing any earlier one.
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
				// Error is formatted as a decimal number, for example 255 rather than FF.
				return String.Format("Flash Error Message: {0}", Error);
			}
		}

		//## FLASH COMMANDS##

		//1. Power up - command + address for flash####

		[Serializable]
		public class FlashPowerUpRequest : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Payload of the power-up request: one UInt32 base address. Marshal works on fields,
			/// so the private m_address_base defines the layout and the property only wraps it.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private UInt32 m_address_base = 0x00;


				public uint address_base
				{
					get { return m_address_base; }
					set { m_address_base = value; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				/// <summary>
				/// Initialised so that a newly constructed request already has a payload object
				/// whose address_base can be set.
				/// </summary>
				internal CData Data = new CData();
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			/// <summary>
			/// Creates the outgoing container and stamps FLASH_POWER_UP_REQUEST_CODE into its
			/// Opcode. Callers then set Data.address_base and call StructToBytes.
			/// </summary>
			public FlashPowerUpRequest()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.FLASH_POWER_UP_REQUEST_CODE;
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			/// <summary>
			/// Sizes the result by Marshal.SizeOf of Container and copies exactly that many bytes
			/// from the base conversion. Array.Copy throws if that conversion returns fewer bytes,
			/// and any bytes past that size are dropped.
			/// </summary>
			public override byte[] StructToBytes()
			{
				int sizeContainer = Marshal.SizeOf(typeof (Container));
				byte[] r = new byte[sizeContainer];
				Array.Copy(StructToBytes(m_container), r, sizeContainer);
				return r;
			}


			public override string ToString()
			{
				return String.Format("Flash Power Up Requested");
			}
		}

		//2. Power Up Confirm

		[Serializable]
		public class FlashPowerUpConfirm : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Empty payload: this confirm carries only the FlashHeader fields.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				/// <summary>
				/// Left null because CData holds no fields.
				/// </summary>
				internal CData Data = null;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			/// <summary>
			/// There is no constructor, so this is the only place m_container is set. Before it
			/// runs, Header returns null and Data throws.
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
				return String.Format("Flash Powered Up");
			}
		}

		//3. Power down

		[Serializable]
		public class FlashPowerDownRequest : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Same single UInt32 address layout as the power-up request.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private UInt32 m_address_base = 0x00;


				public uint address_base
				{
					get { return m_address_base; }
					set { m_address_base = value; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			/// <summary>
			/// Stamps FLASH_POWER_DOWN_REQUEST_CODE, which is 0x10 (16), into the new container's
			/// Opcode.
			/// </summary>
			public FlashPowerDownRequest()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.FLASH_POWER_DOWN_REQUEST_CODE;
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			/// <summary>
			/// The result is always Marshal.SizeOf(Container) bytes long. A longer base conversion
			/// is cut to that size.
			/// </summary>
			public override byte[] StructToBytes()
			{
				int sizeContainer = Marshal.SizeOf(typeof (Container));
				byte[] r = new byte[sizeContainer];
				Array.Copy(StructToBytes(m_container), r, sizeContainer);
				return r;
			}


			public override string ToString()
			{
				return String.Format("Flash Power Down Requested");
			}
		}

		//4. Power down Confirm

		[Serializable]
		public class FlashPowerDownConfirm : ADataSet, IFlashMessage
		{
			/// <summary>
			/// As with the power-up confirm, only the header has content.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = null;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			/// <summary>
			/// Only this method sets m_container, so decode before reading Header or Data.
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
				return String.Format("Flash Powered Down");
			}
		}

		//## MEMEORY WRITES ###### 

		//FIB Write####

		[Serializable]
		public class FlashFibWriteRequest : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Five UInt32 fields, 20 bytes with Pack = 1, in the order base, checksum, crc,
			/// revision, size. The byte order follows field declaration order, not property order.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private UInt32 m_base = 0x00;
				private UInt32 m_checksum = 0x00;
				private UInt32 m_crc = 0x00;
				private UInt32 m_rev = 0x00;
				private UInt32 m_size = 0x00;

				public uint address_base
				{
					get { return m_base; }
					set { m_base = value; }
				}

				public uint checksum
				{
					get { return m_checksum; }
					set { m_checksum = value; }
				}

				public uint crc
				{
					get { return m_crc; }
					set { m_crc = value; }
				}

				public uint revision
				{
					get { return m_rev; }
					set { m_rev = value; }
				}

				public uint size
				{
					get { return m_size; }
					set { m_size = value; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			/// <summary>
			/// Stamps FLASH_WRITE_FIB_REQUEST_CODE. Set all five Data values before StructToBytes,
			/// because any value left unset is sent as zero.
			/// </summary>
			public FlashFibWriteRequest()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.FLASH_WRITE_FIB_REQUEST_CODE;
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			/// <summary>
			/// Same fixed-size copy as the power requests: the output length is
			/// Marshal.SizeOf(Container).
			/// </summary>
			public override byte[] StructToBytes()
			{
				int sizeContainer = Marshal.SizeOf(typeof (Container));
				byte[] r = new byte[sizeContainer];
				Array.Copy(StructToBytes(m_container), r, sizeContainer);
				return r;
			}

			public override string ToString()
			{
				return String.Format("Fib write Request");
			}
		}

		/// <summary>
		/// Header-only acknowledgement of a FIB write, populated only by BytesToStruct.
		/// </summary>
		[Serializable]
		public class FlashFibWriteConfirm : ADataSet, IFlashMessage
		{
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = null;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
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
				return String.Format("Written fib");
			}
		}

		public partial class FlashWriteRequest : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Combines the FlashHeader and this request's CData in one sequential, padding-free
			/// layout. Data is initialised so a new request has a payload object to fill.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}
		}

		/// <summary>
		/// Decoded acknowledgement of a flash write packet. CData's two fields, a byte then a
		/// UInt32, take five bytes with Pack = 1. They have no accessors, so callers cannot read
		/// them through Data.
		/// </summary>
		[Serializable]
		public class FlashWriteConfirm : ADataSet, IFlashMessage
		{
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_packet_len;
				private UInt32 m_total_collected;
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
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
				return String.Format("Packet stored for flash write");
			}
		}

		/// <summary>
		/// Same layout, methods and ToString text as FlashWriteConfirm; only the type differs.
		/// </summary>
		[Serializable]
		public class FlashWriteConfirmSuccess : ADataSet, IFlashMessage
		{
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_packet_len;
				private UInt32 m_total_collected;
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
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
				return String.Format("Packet stored for flash write");
			}
		}

		#region ## CONFIGURATION COMMANDS FOR REVISION ##
		//1. FIB SET: SET USER TRIM
		[Serializable]
		public class setUserTrim : ADataSet, IFlashMessage
		{
			/// <summary>
			/// The two byte fields form the fixed part. m_trimValue is a variable-length array that
			/// StructToBytes appends by hand after the fixed bytes.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_trimType = 0x00;
				private Byte m_lengthOfTrim = 0x00;
				private Byte[] m_trimValue;

				public Byte trimType
				{
					set { m_trimType = value; }
					get { return m_trimType; }
				}

				/// <summary>
				/// Must equal trimValue.Length. StructToBytes sizes the output from this value but
				/// copies trimValue.Length bytes, so a smaller value makes Array.Copy throw and a
				/// larger one leaves zero bytes at the end.
				/// </summary>
				public Byte lengthOfTrim
				{
					set { m_lengthOfTrim = value; }
					get { return m_lengthOfTrim; }
				}

				public Byte[] trimValue
				{
					set { m_trimValue = value; }
					get { return m_trimValue; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential,Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}
			private Container m_container;

			/// <summary>
			/// Stamps SET_USER_TRIM_CODE. Set trimType, lengthOfTrim and a non-null trimValue
			/// before calling StructToBytes.
			/// </summary>
			public setUserTrim()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.SET_USER_TRIM_CODE;
			}

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			/// <summary>
			/// Builds the frame as the fixed part followed by the trim bytes. SduLength is
			/// subtracted from the marshalled container size to get the fixed length, and that many
			/// bytes are copied first. Example: if the fixed part is 6 bytes and lengthOfTrim is 2
			/// with trimValue {0x12, 0x34}, r is 8 bytes long, with 0x12 at index 6 and 0x34 at
			/// index 7.
			/// </summary>
			public override byte[] StructToBytes()
			{
				int sizeContainer = Marshal.SizeOf(typeof (Container)) - SduLength;
				byte[] r = new byte[sizeContainer + Data.lengthOfTrim];
				Array.Copy(StructToBytes(m_container), r, sizeContainer);
				Array.Copy(Data.trimValue, 0, r, sizeContainer, Data.trimValue.Length);
				return r;
			}

			public override string ToString()
			{
				return String.Format("Set User Trim Request");
			}
		}

		/// <summary>
		/// Reply to the set-user-trim request: the header plus one status byte. Its constructor
		/// uses the same SET_USER_TRIM_CODE as the request, so the opcode alone does not separate
		/// the two.
		/// </summary>
		[Serializable]
		public class setUserTrimConfirm : ADataSet, IFlashMessage
		{
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_status = 0x00;

				public Byte Status
				{
					get { return m_status; }
					set { m_status = value; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			private Container m_container;

			public setUserTrimConfirm()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.SET_USER_TRIM_CODE;
			}

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			public override byte[] StructToBytes()
			{
				return StructToBytes(m_container);
			}

			/// <summary>
			/// Only a Status of exactly 1 is reported as success. Zero and every other value print
			/// as failure, shown as two hex digits.
			/// </summary>
			public override string ToString()
			{
				if (Data.Status != 1)
				{
					return String.Format("----------- Set User Trim Confirm FAILURE {0:X2}---------- \n ",
					                     Data.Status);
				}
				return String.Format("----------- Set User Trim Confirm SUCCESS {0:X2}---------- \n ", Data.Status);
			}
		}

		//2. FLASH GET: GET USER TRIM###

		[Serializable]
		public class getUserTrim : ADataSet, IFlashMessage
		{
			/// <summary>
			/// Two bytes after the header: trimType, which the caller sets, and m_singleTrim, which
			/// has no accessor and stays 0 on a new request.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_trimType = 0x00;
				private Byte m_singleTrim = 0x00;

				public Byte trimType
				{
					set { m_trimType = value; }
					get { return m_trimType; }
				}
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			/// <summary>
			/// Constructed with GET_USER_TRIM_CODE. Set Data.trimType before StructToBytes, which
			/// sends the fixed container unchanged.
			/// </summary>
			public getUserTrim()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.GET_USER_TRIM_CODE;
			}

			private Container m_container;

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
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
				return String.Format("Get User Trim");
			}
		}

		[Serializable]
		public class getUserTrimConfirm : ADataSet, IFlashMessage
		{
			/// <summary>
			/// trimType and Status have no setters, so on this class they hold only decoded values.
			/// TrimValue is filled separately with the bytes that follow the fixed part.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
				private Byte m_trimType = 0x00;
				private Byte m_status = 0x00;
				private Byte[] m_trimValue;

				public Byte trimType
				{
					get { return m_trimType; }
				}

				public Byte Status
				{
					get { return m_status; }
				}

				public Byte[] TrimValue
				{
					get { return m_trimValue; }
					set { m_trimValue = value; }
				}
			}


			/// <summary>
			/// m_dataContainer stays null until BytesToStruct runs, so Header, Data, StructToBytes
			/// and ToString need a decoded frame first.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class DataContainer : FlashHeader
			{
				internal CData Data;
			}

			private DataContainer m_dataContainer = null;

			public FlashHeader Header
			{
				get { return m_dataContainer; }
			}

			public CData Data
			{
				get { return m_dataContainer.Data; }
			}

			/// <summary>
			/// Splits rawData at the fixed-part length. Example: with a 5-byte fixed part and 8
			/// bytes of rawData, the first 5 bytes are decoded and TrimValue gets the last 3. Input
			/// shorter than the fixed part makes the first Array.Copy throw; input of exactly that
			/// length leaves TrimValue empty.
			/// </summary>
			public override void BytesToStruct(ref byte[] rawData)
			{
				int sizeContainer = Marshal.SizeOf(typeof (DataContainer)) - SduLength;
				byte[] r = new byte[sizeContainer];
				Array.Copy(rawData, r, r.Length);
				// Only the fixed prefix is read into the container; the variable trim bytes are
				// kept out of the struct and stored separately in TrimValue below.
				m_dataContainer = FixedPartToStruct<DataContainer>(r);
				// The trim length is taken from the bytes that remain, not from a length field in
				// the message.
				Data.TrimValue = new byte[rawData.Length - r.Length];
				Array.Copy(rawData, r.Length, Data.TrimValue, 0, rawData.Length - r.Length);
			}

			/// <summary>
			/// Inverse of BytesToStruct: the fixed part first, then every TrimValue byte, so
			/// decoding the result gives the same TrimValue again.
			/// </summary>
			public override byte[] StructToBytes()
			{
				int sizeContainer = Marshal.SizeOf(typeof (DataContainer)) - SduLength;
				byte[] r = new byte[sizeContainer + Data.TrimValue.Length];
				Array.Copy(StructToBytes(m_dataContainer), r, sizeContainer);
				Array.Copy(Data.TrimValue, 0, r, sizeContainer, r.Length - sizeContainer);
				return r;
			}

			/// <summary>
			/// As in the set confirm, Status 1 means success. The trim bytes come from
			/// BitConverter.ToString as hyphen-separated hex pairs after a literal 0x, for example
			/// 0x12-34 for {0x12, 0x34}.
			/// </summary>
			public override string ToString()
			{
				if (Data.Status != 1)
				{
					return String.Format(
						"----------- Get User Trim Confirm FAILURE trimType {0:X2}, status {1:X2}---------- \n ",
						Data.trimType, Data.Status);
				}
				else
				{
					return String.Format(
						"----------- Get User Trim Confirm SUCCESS \n trimType {0:X2}, status {1:X2} , Trim Value 0x{2:X2}",
						Data.trimType, Data.Status, BitConverter.ToString(Data.TrimValue));
				}
			}
		}

		//3. FLASH RESET TRIM.
		[Serializable]
		public class resetUserTrim : ADataSet, IFlashMessage
		{
			/// <summary>
			/// No payload: the request is only a FlashHeader carrying RESET_USER_TRIM_CODE and
			/// names no trim type.
			/// </summary>
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			private Container m_container;

			public resetUserTrim()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.RESET_USER_TRIM_CODE;
			}

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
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
				return String.Format("User Trims Reset");
			}
		}

		/// <summary>
		/// Reply to the reset request, also header-only, and also given RESET_USER_TRIM_CODE by its
		/// constructor.
		/// </summary>
		[Serializable]
		public class resetUserTrimConfirm : ADataSet, IFlashMessage
		{
			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public class CData
			{
			}

			[Serializable]
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			private class Container : FlashHeader
			{
				internal CData Data = new CData();
			}

			private Container m_container;

			public resetUserTrimConfirm()
			{
				m_container = new Container();
				m_container.Opcode = (byte) FlashOpCode.RESET_USER_TRIM_CODE;
			}

			public FlashHeader Header
			{
				get { return m_container; }
			}

			public CData Data
			{
				get { return m_container.Data; }
			}

			public override void BytesToStruct(ref byte[] rawData)
			{
				m_container = BytesToStruct<Container>(ref rawData);
			}

			public override byte[] StructToBytes()
			{
				return StructToBytes(m_container);
			}

			/// <summary>
			/// The text always reports success, because this reply has no status field to test.
			/// </summary>
			public override string ToString()
			{
				return String.Format("----------- Reset User Confirm successful----------- \n ");
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
