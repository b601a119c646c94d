/*
 * A protobuf-net message that describes one camp's worship statue: the required camp id, then an
 * optional guild name, owner, signature, server name and image id. The strings start empty and the
 * owner starts null.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// The guild a camp's worship statue stands for.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PWorshipGuild")]
    public class PWorshipGuild : global::ProtoBuf.IExtensible
    {
        private int _campId;
        /// <summary>
        /// The only required field, so it is always written, even at 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"campId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int campId
        {
            get => _campId;
            set => _campId = value;
        }
        /// <summary>
        /// Starts as an empty string, so reading a message without field 2 gives empty text rather
        /// than null.
        /// </summary>
        private string _guildName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"guildName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string guildName
        {
            get => _guildName;
            set => _guildName = value;
        }
        private PWorshipOwner _ownerInfo = null;
        /// <summary>
        /// A nested PWorshipOwner message that stays null when field 3 is missing, so readers have
        /// to check it for null before using it.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"ownerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public PWorshipOwner ownerInfo
        {
            get => _ownerInfo;
            set => _ownerInfo = value;
        }
        private string _signature = "";
        /// <summary>
        /// Optional field 4, text like the guild name; it reads as empty when missing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"signature", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string signature
        {
            get => _signature;
            set => _signature = value;
        }
        private string _serverName = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"serverName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string serverName
        {
            get => _serverName;
            set => _serverName = value;
        }
        private int _imageId;
        /// <summary>
        /// Optional varint field 6; it reads as 0 when missing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"imageId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int imageId
        {
            get => _imageId;
            set => _imageId = value;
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
