/*
 * Base for data sets that convert between their own field layout and a raw byte buffer, plus
 * static helpers that do the same for any marshalable type. The helpers pin the managed byte array
 * with a GCHandle so its address stays fixed, copy through Marshal, then release the pin.
 * FromArray skips marshaling and wraps the bytes in a data set whose conversions just store and
 * return the array.
 */
using System;
using System.Runtime.InteropServices;

namespace BriraVo.Communication
{
    [Serializable]
    public abstract class ADataSet
    {
        #region Miscellaneous Methods
        public virtual string Name { get { return GetType().Name; } }
        #endregion

        #region Format Conversion
        public abstract void BytesToStruct(ref byte[] rawData);
        public abstract byte[] StructToBytes();
        #endregion

        #region static methods
        /// <summary>
        /// Copies Marshal.SizeOf(T) bytes from the start of the array into a new T, so rawData
        /// needs at least that many bytes.
        /// </summary>
        public static T BytesToStruct<T>(ref byte[] rawData)
        {
            T result = default(T);
            GCHandle handle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            try
            {
                IntPtr rawDataPtr = handle.AddrOfPinnedObject();
                result = (T)Marshal.PtrToStructure(rawDataPtr, typeof(T));
            }
            finally
            {
                // Freed in finally so a marshaling exception cannot leave the array pinned.
                handle.Free();
            }
            return result;
        }

        /// <summary>
        /// Fills an existing object instead of creating one; Marshal requires obj to be a class
        /// with a formatted layout, not a value type.
        /// </summary>
        public static void BytesToStruct<T>(ref byte[] rawData, T obj)
        {
            GCHandle handle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            try
            {
                IntPtr rawDataPtr = handle.AddrOfPinnedObject();
                Marshal.PtrToStructure(rawDataPtr, obj);
            }
            finally
            {
                handle.Free();
            }
        }

        public static byte[] StructToBytes<T>(T data)
        {
            // Use GCHandle to ensure structure positions are not moved
            byte[] rawData = new byte[Marshal.SizeOf(data)];
            GCHandle handle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            try
            {
                IntPtr rawDataPtr = handle.AddrOfPinnedObject();
                // false skips freeing old contents, since the buffer was just created and is
                // zero-filled.
                Marshal.StructureToPtr(data, rawDataPtr, false);
            }
            finally
            {
                handle.Free();
            }
            return rawData;
        }

        public static ADataSet FromArray(byte[] data)
        {
            return new ByteArrayDataSet(data);
        }

        #endregion

    }
}
