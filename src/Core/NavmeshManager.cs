using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// Where actors can walk. The maps here have no navmesh data: their ground is the flat plane
    /// y = 0, walkable everywhere.
    /// </summary>
    public class NavmeshManager
    {
        private static NavmeshManager instance;

        public static NavmeshManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NavmeshManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The walkable point nearest to p.
        /// </summary>
        public Vector3 FindNearestPt(Vector3 p)
        {
            return new Vector3(p.x, 0, p.z);
        }
    }
}
