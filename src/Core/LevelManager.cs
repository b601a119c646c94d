using System;
using System.Collections;
using CusProtobuf;
using UnityEngine;

namespace EVVONEX.Core
{
    /// <summary>
    /// The map the player is in.
    /// </summary>
    public class LevelManager
    {
        private static LevelManager instance;
        private int currentDupID;
        private bool isRunning;
        private DupConfigECont config;

        public static LevelManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LevelManager();
                }
                return instance;
            }
        }

        public int CurrentDupID
        {
            get { return currentDupID; }
        }

        /// <summary>
        /// False while a map is loading.
        /// </summary>
        public bool IsRunning
        {
            get { return isRunning; }
        }

        /// <summary>
        /// The current map's config row, or null.
        /// </summary>
        public DupConfigECont dupConfig
        {
            get { return config; }
        }

        public int DupGroup
        {
            get
            {
                if (config == null)
                {
                    return 0;
                }
                return (int)config.dupGroup;
            }
        }

        public EdupTypeECont CurDupType
        {
            get
            {
                if (config == null)
                {
                    return EdupTypeECont.City;
                }
                return config.dupType;
            }
        }

        public int PVPType
        {
            get
            {
                if (config == null)
                {
                    return 0;
                }
                return config.pvpType;
            }
        }

        /// <summary>
        /// Enters a map: the last map's navigation and battle targets are dropped, its config
        /// becomes current and the loading image is shown; the level runs once the image is drawn.
        /// </summary>
        public void EnterDup(int dupID)
        {
            isRunning = false;
            JumpPointManager.Instance.OnLeaveDup();
            BattleTargetManager.Instance.LeaveScene();
            currentDupID = dupID;
            config = DupTable.GetDupConfigByID(dupID);
            GameObject loading = new GameObject("LoadingBetweenScene");
            loading.AddComponent<LoadingBetweenScene>().StartCoroutine(LoadDup(loading));
        }

        /// <summary>
        /// The image is drawn in the next frame; the map is loaded in the one after.
        /// </summary>
        private IEnumerator LoadDup(GameObject loading)
        {
            yield return null;
            yield return null;
            GoGC();
            isRunning = true;
            JumpPointManager.Instance.OnEnterDup();
            GameObject.Destroy(loading);
        }

        /// <summary>
        /// Frees what the last map left behind.
        /// </summary>
        public void GoGC()
        {
            GC.Collect();
        }
    }
}
