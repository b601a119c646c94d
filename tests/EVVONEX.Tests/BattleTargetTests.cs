/*
 * Checks how BattleTargetManager picks, cycles, locks and drops targets under each attack policy.
 * Each test rebuilds the scene with World.Reset for a map and a policy, places actors by x and z,
 * then runs frames or calls the manager directly. Candidates fall into numbered tiers, 1 the most
 * wanted. FindHighestPriorityActors is expected to return the first tier that has actors and write
 * that tier's number into level.
 */
using System.Collections.Generic;
using CusProtobuf;
using EVVONEX.Core;
using UnityEngine;
using Xunit;

namespace EVVONEX.Tests
{
    public class BattleTargetTests
    {
        /// <summary>
        /// Under all and force the guildless player at x 6 is expected to beat the one at x 8 and
        /// every lower tier. Under peace no player qualifies, so the one live, reachable monster
        /// wins, and under invade the invader wins. After two frames the marker is expected to sit
        /// on the winner.
        /// </summary>
        [Theory]
        [InlineData(EAttackPolicy.all, "guildless")]
        [InlineData(EAttackPolicy.force, "guildless")]
        [InlineData(EAttackPolicy.peace, "monster")]
        [InlineData(EAttackPolicy.invade, "invader")]
        public void AutoTargetIsTheNearestOfTheBestTierAndCarriesTheMarker(EAttackPolicy policy, string expected)
        {
            World.Reset(1001, policy);
            World.Player.ActData.guildID = 5;
            Dictionary<string, Actor> actors = new Dictionary<string, Actor>();
            actors["npc"] = World.Add(new NPCData(), 1, 0);
            actors["guildmate"] = World.Add(new OnLinePlayerData { guildID = 5 }, 2, 0);
            actors["monster"] = World.Monster(3, 0);
            actors["guildless"] = World.OtherPlayer(6, 0);
            actors["far guildless"] = World.OtherPlayer(8, 0);
            actors["invader"] = World.Add(new OnLinePlayerData { invadeID = (int)EInvadeSide.invade }, 7, 0);
            // Bosses would outrank the monster, but none counts.
            World.Monster(0, 2, 78).ActStateControl.ChangeState(ECharactorStateECont.DeadState);
            World.Monster(10, 1, 79);// in the safe zone
            World.Monster(0, 16, 80);// out of range

            World.Frame();
            World.Frame();

            Actor target = BattleTargetManager.Instance.GetTarget();
            Assert.Same(actors[expected], target);
            Assert.Equal(target.Pos, GameObject.Find(SelectTargetDrawer.markerName).transform.position);
        }

        /// <summary>
        /// Monsters placed 3, 5 and 7 units out are locked nearest first. Once all three have been
        /// locked, the next press starts again from the nearest, so five presses give m1, m2, m3,
        /// m1, m2.
        /// </summary>
        [Theory]
        [InlineData(EAttackPolicy.peace)]
        [InlineData(EAttackPolicy.invade)]
        public void TabCyclesNearestFirstThenRestartsOnceAllWereCycled(EAttackPolicy policy)
        {
            World.Reset(1001, policy);
            Actor m1 = World.Monster(3, 0);
            Actor m2 = World.Monster(0, 5);
            Actor m3 = World.Monster(-7, 0);

            List<Actor> locked = new List<Actor>();
            for (int i = 0; i < 5; i++)
            {
                BattleTargetManager.Instance.TabChangeLockedTarget();
                locked.Add(BattleTargetManager.Instance.LockedTarget);
            }

            Assert.Equal(new[] { m1, m2, m3, m1, m2 }, locked);
        }

        /// <summary>
        /// Under World.Reset's default policy a click locks a monster and makes it the manual
        /// target. A click on an NPC or on another player only makes it the harmless target and
        /// clears the lock. The NPC click also sends ClickNpc with the NPC's data as content and
        /// turns the NPC toward the player.
        /// </summary>
        [Fact]
        public void ClickLocksMonstersSelectsNpcsAndPolicyDecidesOnPlayers()
        {
            World.Reset();
            Actor monster = World.Monster(3, 0);
            Actor npc = World.Add(new NPCData { npcID = 3001 }, 4, 0);
            Actor player = World.OtherPlayer(5, 0);
            object clicked = null;
            NotificationManager.Instance.AddListener(ENotificationInfo.ClickNpc, (id, content) => clicked = content, EListenerPriority.Low);
            BattleTargetManager btm = BattleTargetManager.Instance;

            btm.HandSelectLockedTarget(monster);
            Assert.Same(monster, btm.LockedTarget);
            Assert.Same(monster, btm.GetManualTarget);

            btm.HandSelectLockedTarget(npc);
            Assert.Null(btm.LockedTarget);
            Assert.Same(npc, btm.HarmlessTarget);
            Assert.Same(npc.ActData, clicked);
            Assert.Equal(-1f, npc.ToFaceDir.x, 3);// turned to the player

            btm.HandSelectLockedTarget(player);
            Assert.Null(btm.LockedTarget);
            Assert.Same(player, btm.HarmlessTarget);

            // GUID 0 is expected to be refused. The other player, refused under the default
            // policy, becomes attackable once the policy is all.
            Assert.True(btm.IsActorIDAvalableUnderPolicy(monster.GUID));
            Assert.False(btm.IsActorIDAvalableUnderPolicy(player.GUID));
            Assert.False(btm.IsActorIDAvalableUnderPolicy(0));
            World.SetPolicy(EAttackPolicy.all);
            Assert.True(btm.IsActorIDAvalableUnderPolicy(player.GUID));
        }

        /// <summary>
        /// Switching from all to peace is expected to update the manager's policy and drop the
        /// player as locked and manual target. The temporary target then passes to the monster,
        /// which peace still allows.
        /// </summary>
        [Fact]
        public void AttackModeChangeDropsTargetsTheNewPolicyForbids()
        {
            World.Reset(1001, EAttackPolicy.all);
            Actor monster = World.Monster(3, 0);
            Actor player = World.OtherPlayer(5, 0);
            BattleTargetManager btm = BattleTargetManager.Instance;
            World.Frame();
            btm.HandSelectLockedTarget(player);
            Assert.Same(player, btm.GetTempTarget());

            World.SetPolicy(EAttackPolicy.peace);

            Assert.Equal(EAttackPolicy.peace, btm.AttackPolicy);
            Assert.Null(btm.LockedTarget);
            Assert.Null(btm.GetManualTarget);
            Assert.Same(monster, btm.GetTempTarget());
        }

        // Target (guild, team, camp, invade side, red flag) against a player of guild 5, team 0,
        // camp 0, no side: the tier it lands in under a policy (0 = not found).
        [Theory]
        [InlineData(5, 0, 0, 0, 0, EAttackPolicy.all, 4)]// same guild
        [InlineData(6, 7, 0, 0, 0, EAttackPolicy.all, 2)]// other guild and team
        [InlineData(6, 7, 0, 0, 1, EAttackPolicy.all, 1)]// red name
        [InlineData(0, 0, 3, 0, 0, EAttackPolicy.all, 1)]// other camp counts as red
        [InlineData(0, 0, 0, 2, 0, EAttackPolicy.all, 0)]// other invade side: never under all
        [InlineData(0, 0, 0, 2, 0, EAttackPolicy.invade, 1)]
        [InlineData(0, 0, 0, 1, 0, EAttackPolicy.force, 2)]// defense against no side is the same side
        [InlineData(0, 0, 0, 1, 0, EAttackPolicy.invade, 0)]
        public void PlayersAreClassifiedByGuildTeamCampAndInvadeSide(long guild, long team, int camp, int invade, int red, EAttackPolicy policy, int tier)
        {
            World.Reset(1001, policy);
            World.Player.ActData.guildID = 5;
            World.Add(new OnLinePlayerData { guildID = guild, teamID = team, campID = camp, invadeID = invade, showRedname = red }, 4, 0);

            int level = 0;
            List<Actor> found = BattleTargetManager.Instance.FindHighestPriorityActors(ref level);

            // An empty result maps to tier 0, whatever FindHighestPriorityActors left in level.
            Assert.Equal(tier, found.Count == 0 ? 0 : level);
        }

        // A player under peace: red names count only in outdoor maps, outside safe zones and where
        // the map's PVP type allows them; the guild-war group allows every player.
        [Theory]
        [InlineData(1001, 5, 1, 0, true)]
        [InlineData(1001, 12, 1, 0, false)]// in the safe zone
        [InlineData(1002, 5, 1, 0, false)]// a city
        [InlineData(1001, 5, 0, 0, false)]
        [InlineData(1001, 5, 0, 3, true)]// other camp
        [InlineData(2001, 5, 0, 3, false)]// PVP type 1
        [InlineData(5001, 5, 0, 0, true)]// guild war
        public void PeaceAllowsRedNamesByMapAndPlace(int map, float x, int red, int camp, bool allowed)
        {
            // x 12 lies inside map 1001's safe zone and x 5 outside it, so the same red name is
            // allowed at 5 and refused at 12.
            World.Reset(map);
            Actor player = World.Add(new OnLinePlayerData { showRedname = red, campID = camp }, x, 0);

            Assert.Equal(allowed, BattleTargetManager.Instance.IsActorTypeAllowedToBeChoosed(player));
        }

        /// <summary>
        /// Tiers up to banLevel are skipped and empty tiers fall through. Under all with banLevel
        /// 1, the red name in tier 1 is skipped and tier 2 is empty, so the boss comes from tier 3.
        /// With banLevel 3, tier 4 is empty too and the plain monster comes from tier 5. Under
        /// peace the same three actors sit in tiers 1 to 3.
        /// </summary>
        [Theory]
        [InlineData(EAttackPolicy.all, 0, 1, "red")]
        [InlineData(EAttackPolicy.all, 1, 3, "boss")]
        [InlineData(EAttackPolicy.all, 3, 5, "monster")]
        [InlineData(EAttackPolicy.force, 3, 4, "monster")]
        [InlineData(EAttackPolicy.peace, 1, 2, "boss")]
        [InlineData(EAttackPolicy.peace, 2, 3, "monster")]
        public void BanLevelSkipsTiersAndEmptyTiersFallThrough(EAttackPolicy policy, int banLevel, int tier, string expected)
        {
            World.Reset(1001, policy);
            Dictionary<string, Actor> actors = new Dictionary<string, Actor>();
            actors["red"] = World.Add(new OnLinePlayerData { showRedname = 1 }, 4, 0);
            // The third argument to World.Monster puts this actor in the boss tier in the expected
            // rows, while the OnLineMonsterData actor lands in the plain monster tier.
            actors["boss"] = World.Monster(5, 0, 77);
            actors["monster"] = World.Add(new OnLineMonsterData(), 6, 0);

            int level = 0;
            List<Actor> found = BattleTargetManager.Instance.FindHighestPriorityActors(ref level, banLevel);

            Assert.Equal(tier, level);
            Assert.Contains(actors[expected], found);
        }
    }
}
