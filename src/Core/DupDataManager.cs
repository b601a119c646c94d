using System.Collections.Generic;
using UnityEngine;
using CusProtobuf;
using EVVONEX.Net;

namespace EVVONEX.Core
{
    /// <summary>
    /// The nodes of the maps (Config/MapNodeTable: mapId, nodeId, nodeType, x, y, z, range, npcId).
    /// </summary>
    public class DupDataManager
    {
        private static DupDataManager instance;
        private List<MapNodeData> nodeList;

        public static DupDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DupDataManager();
                }
                return instance;
            }
        }

        private List<MapNodeData> NodeList
        {
            get
            {
                if (nodeList == null)
                {
                    nodeList = new List<MapNodeData>();
                    foreach (string[] row in TabFileReader.ReadRows("MapNodeTable"))
                    {
                        MapNodeData node = new MapNodeData();
                        node.mapID = int.Parse(row[0]);
                        node.nodeID = int.Parse(row[1]);
                        node.nodeType = (ETriggerType)int.Parse(row[2]);
                        node.pos = new Vector3(float.Parse(row[3]), float.Parse(row[4]), float.Parse(row[5]));
                        node.range = float.Parse(row[6]);
                        node.npcID = uint.Parse(row[7]);
                        nodeList.Add(node);
                    }
                }
                return nodeList;
            }
        }

        /// <summary>
        /// True when the actor stands inside a safe zone of the current map (measured flat).
        /// </summary>
        public bool CheckIfIsInRange(Actor a)
        {
            int dupID = LevelManager.Instance.CurrentDupID;
            List<MapNodeData> nodes = NodeList;
            for (int i = 0; i < nodes.Count; i++)
            {
                MapNodeData node = nodes[i];
                if (node.mapID != dupID || node.nodeType != ETriggerType.SafeZone)
                {
                    continue;
                }
                Vector2 actorPos = new Vector2(a.Pos.x, a.Pos.z);
                Vector2 nodePos = new Vector2(node.pos.x, node.pos.z);
                if (Vector2.Distance(actorPos, nodePos) <= node.range)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The node of the current map, or null.
        /// </summary>
        private MapNodeData GetNode(int nodeID)
        {
            int dupID = LevelManager.Instance.CurrentDupID;
            List<MapNodeData> nodes = NodeList;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].mapID == dupID && nodes[i].nodeID == nodeID)
                {
                    return nodes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The node's position in the current map; Vector3.zero when unknown.
        /// </summary>
        public Vector3 GetPosByID(int nodeID)
        {
            MapNodeData node = GetNode(nodeID);
            if (node == null)
            {
                return Vector3.zero;
            }
            return node.pos;
        }

        public ETriggerType GetNodeTypeByNodeID(int nodeID)
        {
            MapNodeData node = GetNode(nodeID);
            if (node == null)
            {
                return ETriggerType.None;
            }
            return node.nodeType;
        }

        /// <summary>
        /// The NPC standing at the node, or null when it is not in the world.
        /// </summary>
        public Actor GetNPCByNodeID(int nodeID)
        {
            MapNodeData node = GetNode(nodeID);
            List<Actor> npcList = ActorManager.Instance.GetActorsByType(EActorType.Npc);
            if (node == null || npcList == null)
            {
                return null;
            }
            for (int i = 0; i < npcList.Count; i++)
            {
                NPCData data = npcList[i].ActData as NPCData;
                if (data.npcID == node.npcID)
                {
                    return npcList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The player has walked up to the node's NPC: it is selected as a click would.
        /// </summary>
        public void DealWhenNavToNPCTarget(int nodeID)
        {
            Actor npc = GetNPCByNodeID(nodeID);
            if (npc != null)
            {
                BattleTargetManager.Instance.HandSelectLockedTarget(npc);
            }
        }

        /// <summary>
        /// Tells the game server that the node of the map is done.
        /// </summary>
        public void DupFinishNodeReq(int nodeId)
        {
            byte[] data = ProtobufTool.PSerialize(new DupFinishNodeReq() { nodeId = nodeId });
            PackageForSend packet = new PackageForSend(EProtocol.DupFinishNodeReq, data);
            NetworkManager.Instance.SendMessageToServer(packet);
        }
    }
}
