/*
 * Maps a raw HDLC message to a data set: the first byte is taken as the address, the second byte
 * is skipped, and the rest is passed to a protocol-specific subclass.
 */
using System;

namespace BriraVo.Communication.Parse.HDLC
{
    public abstract class AHdlcProtocol : IDataSetProtocol<byte[]>
    {
        public abstract ADataSet AllocateAndMapToDataSet(byte address, byte[] payload);

        public ADataSet AllocateAndMapToDataSet(byte[] message)
        {
            byte[] payload = new byte[message.Length - 2];
            Array.Copy(message, 2, payload, 0, payload.Length);
            return AllocateAndMapToDataSet(message[0], payload);
        }
    }
}
