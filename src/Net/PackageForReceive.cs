/*
 * Reads one frame from a stream. A frame is a 4-byte big-endian length, then that many bytes
 * holding a big-endian ushort protocol id, a big-endian ushort index and the body. The length
 * counts both ushorts and the body but not itself. For example, length 7 followed by 03 EB 00 04
 * and three more bytes gives protocol 1003, index 4 and a 3-byte body.
 */
using System;
using System.Buffers.Binary;
using System.IO;

namespace EVVONEX.Net
{
    /// <summary>
    /// A frame read from the link, in the format of PackageForSend.
    /// </summary>
    public class PackageForReceive
    {
        private EProtocol protocol;
        private ushort index;
        private byte[] data;

        public EProtocol Protocol
        {
            get
            {
                return protocol;
            }
        }

        public ushort Index
        {
            get
            {
                return index;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// Reads one frame; null when the stream has ended.
        /// </summary>
        public static PackageForReceive Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadAll(stream, head))
                return null;
            byte[] rest = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
            // A stream that ends partway through a frame also gives null, and the partial bytes
            // are lost.
            if (!ReadAll(stream, rest))
                return null;

            PackageForReceive package = new PackageForReceive();
            package.protocol = (EProtocol)BinaryPrimitives.ReadUInt16BigEndian(rest);
            package.index = BinaryPrimitives.ReadUInt16BigEndian(rest.AsSpan(2));
            package.data = rest.AsSpan(4).ToArray();
            return package;
        }

        private static bool ReadAll(Stream stream, byte[] buffer)
        {
            int count = 0;
            while (count < buffer.Length)
            {
                // Stream.Read may return fewer bytes than asked for, hence the loop. A return of 0
                // means the stream has ended.
                int read = stream.Read(buffer, count, buffer.Length - count);
                if (read == 0)
                    return false;
                count += read;
            }
            return true;
        }
    }
}
