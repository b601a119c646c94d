using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// One row of Config/MapNodeTable: a node of a map.
    /// </summary>
    public class MapNodeData
    {
        public int mapID;
        public int nodeID;
        public ETriggerType nodeType;
        public Vector3 pos;
        public float range;
        public uint npcID;// the NPC standing at an NPC node
    }
}
