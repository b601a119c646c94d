/*
 * A protobuf-net request that names a map id and a point id, both required and so always written,
 * even at 0.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// Asks the server to move the player to a point of a map.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeleportReq")]
    public class TeleportReq : global::ProtoBuf.IExtensible
    {
        private int _dupId;
        /// <summary>
        /// Field 1, a signed int varint; a negative value is written as ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dupId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dupId
        {
            get => _dupId;
            set => _dupId = value;
        }
        private uint _pointId;
        /// <summary>
        /// Field 2, a varint with no sign; 300, for example, takes two bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"pointId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint pointId
        {
            get => _pointId;
            set => _pointId = value;
        }

        /// <summary>
        /// Holds fields from the wire that this class does not know, so writing the message again
        /// keeps them; it is created only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
