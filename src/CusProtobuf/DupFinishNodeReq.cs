#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// Tells the server that a node of the map is done.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DupFinishNodeReq")]
    public class DupFinishNodeReq : global::ProtoBuf.IExtensible
    {
        private int _nodeId;
        /// <summary>
        /// Field 1, written as a varint; since it is required it is always written, even at 0, and
        /// a negative id takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"nodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nodeId
        {
            get => _nodeId;
            set => _nodeId = value;
        }

        /// <summary>
        /// Holds fields from the wire that this class does not know, so they are kept when the
        /// message is written again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, NUnit1032
