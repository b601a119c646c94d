/*
 * Protobuf-net message asking for a scene change. sceneId is field 1 and serverId is field 2, and
 * both are required ints written as plain varints.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// Asks the server to move the player into another map (scene) on a server.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransferSceneReq")]
    public class TransferSceneReq : global::ProtoBuf.IExtensible
    {
        private int _sceneId;
        /// <summary>
        /// Values are identified on the wire by field number, not by name. IsRequired means a value
        /// of 0 is still written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"sceneId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sceneId
        {
            get => _sceneId;
            set => _sceneId = value;
        }
        private int _serverId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int serverId
        {
            get => _serverId;
            set => _serverId = value;
        }

        /// <summary>
        /// Stays null until protobuf-net asks for it with createIfMissing. From then on it keeps
        /// any fields this class does not declare, so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
