/*
 * Describes a protobuf-net response message whose repeated field 1 holds PActorDamageList entries,
 * so one message can carry damage lists for several ids; unrecognized fields are kept through the
 * extension object.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SyncActorDamageRsp")]
    public class SyncActorDamageRsp : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<PActorDamageList> _actorDamages = new global::System.Collections.Generic.List<PActorDamageList>();
        [global::ProtoBuf.ProtoMember(1, Name=@"actorDamages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PActorDamageList> actorDamages
        {
            get => _actorDamages;
        }
  
        /// <summary>
        /// Stays null until GetExtensionObject is called with createIfMissing true, for example
        /// when unknown fields must be stored.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
