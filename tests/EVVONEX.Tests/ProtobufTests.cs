/*
 * Checks that a SyncActorDamageRsp with two nested damage lists survives a protobuf-net round
 * trip, and that a value appended under field number 9 through Extensible is kept and read back
 * after deserialising.
 */
using System.IO;
using CusProtobuf;
using ProtoBuf;
using Xunit;

namespace EVVONEX.Tests
{
    public class ProtobufTests
    {
        [Fact]
        public void DamageReplySurvivesARoundTripWithAnUnknownField()
        {
            SyncActorDamageRsp rsp = new SyncActorDamageRsp();
            for (uint i = 1; i <= 2; ++i)
            {
                PActorDamageList list = new PActorDamageList { uid = i };
                list.damageList.Add(new PActorDamageInfo { uid = 10 + i, damage = 100 * i });
                rsp.actorDamages.Add(list);
            }
            // Field 9 is not part of the message's own fields, so the final assert only passes if
            // unknown fields are kept.
            Extensible.AppendValue(rsp, 9, "extra");

            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, rsp);
            // Rewound so Deserialize reads from the start of what was just written.
            stream.Position = 0;
            SyncActorDamageRsp back = Serializer.Deserialize<SyncActorDamageRsp>(stream);

            Assert.Equal(2, back.actorDamages.Count);
            Assert.Equal(2u, back.actorDamages[1].uid);
            // The second list has i = 2, so its damage is 100 * 2 = 200.
            Assert.Equal(200ul, back.actorDamages[1].damageList[0].damage);
            Assert.Equal("extra", Extensible.GetValue<string>(back, 9));
        }
    }
}
