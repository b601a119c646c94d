/*
 * A protobuf-net message that pairs an actor uid with a damage amount, both required varints with
 * no sign.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// One damage entry: the actor that dealt it and the amount.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PActorDamageInfo")]
    public class PActorDamageInfo : global::ProtoBuf.IExtensible
    {
        private uint _uid;
        /// <summary>
        /// Field 1; on a uint this format is a plain varint, so values under 128 take one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint uid
        {
            get => _uid;
            set => _uid = value;
        }
        private ulong _damage;
        /// <summary>
        /// Field 2, a 64-bit varint with no sign, so even the largest damage takes at most ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong damage
        {
            get => _damage;
            set => _damage = value;
        }

        /// <summary>
        /// Keeps fields from the wire that this class does not know, so they survive being read and
        /// written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
