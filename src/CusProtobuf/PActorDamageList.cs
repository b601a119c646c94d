/*
 * Describes one protobuf-net message: a required unsigned id as field 1 and a repeated list of
 * PActorDamageInfo entries as field 2. Unknown wire fields are kept in an extension object created
 * on demand.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PActorDamageList")]
    public class PActorDamageList : global::ProtoBuf.IExtensible
    {
        private uint _uid;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint uid
        {
            get => _uid;
            set => _uid = value;
        }
        /// <summary>
        /// The list is created up front and has no setter, so callers and the deserializer add
        /// entries to this same instance instead of assigning a new one.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PActorDamageInfo> _damageList = new global::System.Collections.Generic.List<PActorDamageInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"damageList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PActorDamageInfo> damageList
        {
            get => _damageList;
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
