/*
 * A protobuf-net message that holds only an optional player name and is nested as field 3 of
 * PWorshipGuild.
 */
#pragma warning disable CS1591, CS0612, NUnit1032
namespace CusProtobuf
{
    /// <summary>
    /// The player who owns a worshipped guild's statue.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PWorshipOwner")]
    public class PWorshipOwner : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Defaults to empty, so a missing field 1 reads as empty text, not null.
        /// </summary>
        private string _playerName = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string playerName
        {
            get => _playerName;
            set => _playerName = value;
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
