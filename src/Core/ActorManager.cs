using System.Collections.Generic;

namespace EVVONEX.Core
{
    /// <summary>
    /// All actors of the world, and which one is the local player.
    /// </summary>
    public class ActorManager
    {
        private static ActorManager instance;
        private Actor player;
        private List<Actor> allActor = new List<Actor>();
        private Dictionary<uint, Actor> actorDic = new Dictionary<uint, Actor>();
        private Dictionary<EActorType, List<Actor>> typeDic = new Dictionary<EActorType, List<Actor>>();

        public static ActorManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ActorManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The local player, or null.
        /// </summary>
        public Actor Player
        {
            get { return player; }
        }

        /// <summary>
        /// Puts an actor into the world (the game server sends them in the full game).
        /// </summary>
        public void AddActor(Actor actor)
        {
            allActor.Add(actor);
            actorDic[actor.GUID] = actor;
            List<Actor> list;
            if (!typeDic.TryGetValue(actor.ActData.ActorType, out list))
            {
                list = new List<Actor>();
                typeDic[actor.ActData.ActorType] = list;
            }
            list.Add(actor);
        }

        /// <summary>
        /// Marks the actor the local player controls.
        /// </summary>
        public void SetPlayer(Actor actor)
        {
            if (player != null)
            {
                player.IsUnderPlayControl = false;
            }
            player = actor;
            if (player != null)
            {
                player.IsUnderPlayControl = true;
            }
        }

        public Actor GetActorByUID(uint uid)
        {
            Actor actor;
            actorDic.TryGetValue(uid, out actor);
            return actor;
        }

        /// <summary>
        /// The manager's own list of that kind, or null when there is none.
        /// </summary>
        public List<Actor> GetActorsByType(EActorType t)
        {
            List<Actor> list;
            typeDic.TryGetValue(t, out list);
            return list;
        }

        public List<Actor> GetAllActor()
        {
            return allActor;
        }

        public void Update()
        {
            for (int i = 0; i < allActor.Count; i++)
            {
                allActor[i].Update();
            }
        }
    }
}
