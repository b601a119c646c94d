/*
 * Protobuf-net message that answers a scene-change request. result is field 1 and sceneId is field
 * 2, and both are required ints written as plain varints.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// The server's answer to TransferSceneReq: result 0 = the player is moved into the scene.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransferSceneRsp")]
    public class TransferSceneRsp : global::ProtoBuf.IExtensible
    {
        private int _result;
        /// <summary>
        /// Because the field is required, protobuf-net writes result even when it is 0, which is
        /// the success value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get => _result;
            set => _result = value;
        }
        private int _sceneId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sceneId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sceneId
        {
            get => _sceneId;
            set => _sceneId = value;
        }

        /// <summary>
        /// Extension store that is created only on demand. Protobuf-net keeps fields unknown to
        /// this class here, so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
