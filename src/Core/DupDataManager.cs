using System.Collections.Generic;
using UnityEngine;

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
    }
}
