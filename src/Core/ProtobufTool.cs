/*
 * Serializes any protobuf-net message into a new byte array through a stream held in memory.
 */
using System.IO;
using ProtoBuf;

namespace EVVONEX.Core
{
    public static class ProtobufTool
    {
        public static byte[] PSerialize<T>(T msg)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, msg);
                return stream.ToArray();
            }
        }
    }
}
