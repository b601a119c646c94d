using System.Collections.Generic;
using UnityEngine;
using CusProtobuf;

namespace EVVONEX.Core
{
    /// <summary>
    /// A thing in the world: player, monster, NPC, item, collection point or stone. Its game
    /// object holds its position and facing; ActorManager runs its Update once a frame.
    /// </summary>
    public class Actor
    {
        private uint guid;
        private ActorData actData;
        private GameObject go;
        private ActorStateControl actStateControl;
        private AIAgent agent;
        private ActorBubble bubble = new ActorBubble();
        private Queue<ActorCommand> commandQueue = new Queue<ActorCommand>();
        private ActorCommand curCommand;
        private bool isDestroy;
        private bool isUnderPlayControl;
        private bool isInMarryStory;

        public Actor(uint guid, ActorData data)
        {
            this.guid = guid;
            actData = data;
            go = new GameObject(data.NickName);
            actStateControl = new ActorStateControl(this);
            if (data.ActorType == EActorType.OnLinePlayer)
            {
                agent = new PlayerAIAgent(this);
            }
            else if (data.ActorType == EActorType.Npc)
            {
                agent = new NPCAIAgent(this);
            }
        }

        public uint GUID
        {
            get { return guid; }
        }

        public ActorData ActData
        {
            get { return actData; }
        }

        public Transform Trans
        {
            get { return go.transform; }
        }

        public Vector3 Pos
        {
            get { return go.transform.position; }
            set { go.transform.position = value; }
        }

        /// <summary>
        /// The way the actor faces (the forward of its transform).
        /// </summary>
        public Vector3 ToFaceDir
        {
            get { return go.transform.forward; }
            set { go.transform.rotation = Quaternion.FromToRotation(Vector3.forward, value); }
        }

        public ActorStateControl ActStateControl
        {
            get { return actStateControl; }
        }

        public AIAgent aiAgent
        {
            get { return agent; }
        }

        public ActorBubble Bubble
        {
            get { return bubble; }
        }

        public bool IsDead
        {
            get { return actStateControl.currentState == ECharactorStateECont.DeadState; }
        }

        public bool IsDestroy
        {
            get { return isDestroy; }
            set { isDestroy = value; }
        }

        /// <summary>
        /// True for the local player, set by ActorManager.SetPlayer.
        /// </summary>
        public bool IsUnderPlayControl
        {
            get { return isUnderPlayControl; }
            set { isUnderPlayControl = value; }
        }

        public bool IsOnRider
        {
            get { return actData.riderID > 0; }
        }

        public bool IsInTransState()
        {
            return actData.transID > 0;
        }

        public bool IsInMarryStory
        {
            get { return isInMarryStory; }
            set { isInMarryStory = value; }
        }

        /// <summary>
        /// Live monsters and players can be chosen as battle targets.
        /// </summary>
        public bool CanBeTabSelected()
        {
            if (IsDead || isDestroy)
            {
                return false;
            }
            return actData.ActorType == EActorType.Monster
                || actData.ActorType == EActorType.OnLinePlayer;
        }

        public void EnqueueCommand(ActorCommand cmd)
        {
            commandQueue.Enqueue(cmd);
        }

        /// <summary>
        /// One frame: queued commands start in order, each replacing the running one, then the
        /// running command and the agent go on.
        /// </summary>
        public void Update()
        {
            while (commandQueue.Count > 0)
            {
                curCommand = commandQueue.Dequeue();
                curCommand.Start(this);
            }
            if (curCommand != null && curCommand.Execute(this))
            {
                curCommand = null;
            }
            if (agent != null)
            {
                agent.Update();
            }
        }
    }
}
