using System;
using System.Buffers.Binary;

namespace EVVONEX.Net
{
    /// <summary>
    /// A message to the game server: protocol id, message index and protobuf body.
    /// </summary>
    public class PackageForSend
    {
        private EProtocol protocol;
        private ushort index;
        private byte[] data;

        public PackageForSend(EProtocol protocol, byte[] data)
        {
            this.protocol = protocol;
            this.data = data;
        }

        public void SetIndex(ushort index)
        {
            this.index = index;
        }

        /// <summary>
        /// The frame: length of the rest (int), protocol id (ushort), index (ushort), body; big-endian.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] bytes = new byte[8 + data.Length];
            BinaryPrimitives.WriteInt32BigEndian(bytes, 4 + data.Length);
            BinaryPrimitives.WriteUInt16BigEndian(bytes.AsSpan(4), (ushort)protocol);
            BinaryPrimitives.WriteUInt16BigEndian(bytes.AsSpan(6), index);
            data.CopyTo(bytes, 8);
            return bytes;
        }
    }
}
