/*
 * Runs the local player's automatic navigation as a lazily created singleton that other code feeds
 * with tasks and must tick through Update. A task is an array of JumpPointInfo steps, made from
 * map/node pairs or from one raw position. Each step goes through a small state machine: request a
 * map transfer when on the wrong map or server, then enqueue a stop command, then a move command,
 * then check for arrival every frame. Finishing the last step clears the task and reports true to
 * the stored callback, and a failure along the way reports false. Teleports take a separate path:
 * a request goes to the server, and the arrival later passed to OnFinishTeleportActor is checked
 * against the expected point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CusProtobuf;
using EVVONEX.Net;
using EVVONEX.UI;

namespace EVVONEX.Core
{
    public class JumpPointManager
    {
        static JumpPointManager _instance;
        /// <summary>
        /// Null means no step task is active, and IsJumping reads only this. Every Add* call
        /// replaces it outright, so an unfinished task is dropped without its callback being
        /// called.
        /// </summary>
        JumpPointInfo[] infoArray;
        /// <summary>
        /// The pending teleport, set by SendTeleportTask and cleared by OnFinishTeleportActor.
        /// HasNavMission counts it, IsJumping does not.
        /// </summary>
        TeleportMission teleportMission;
        /// <summary>
        /// Callback for the step task only; teleports keep their own inside TeleportMission.
        /// MissionFail calls it with false and DoWhenAllFinish with true, while Stop,
        /// CancelJumpTask and OnLoginSucces clear the task without calling it.
        /// </summary>
        Action<bool> callback;
        /// <summary>
        /// Index of the step being processed. Update only reads infoArray[currentIndex] while it is
        /// below the array length.
        /// </summary>
        int currentIndex;
        /// <summary>
        /// Progress of one step: None, then StopLastMotion, then MoveToTarget. ChangeDup marks a
        /// step waiting for a map transfer. After the transfer it goes back through
        /// CheckWhenNoRunning and, like None, starts with a stop command.
        /// </summary>
        private enum EeventType
        {
            None,
            ChangeDup,
            StopLastMotion,
            MoveToTarget,
        }

        /// <summary>
        /// One navigation step. A zero position means it must still be looked up from nodeID once
        /// the player is on the right map. When isRunning is false, CheckWhenNoRunning must issue
        /// the next action; when it is true, CheckWhenRunning waits for the result of that action.
        /// </summary>
        struct JumpPointInfo
        {
            public EeventType eventType;
            public int dupID;
            public int nodeID;
            public ETriggerType nodeType;
            public Vector3 position;
            public bool isRunning;
            public int serverID;
            public bool finishChangeDup;
        }
        /// <summary>
        /// Also used as the NPC radius when the NPC actor cannot be found. CheckWhenRunning accepts
        /// twice this distance when the target is already behind the player.
        /// </summary>
        const float errorDis = 1.0f;//设置为1米，避免路点卡bug

        private StopWatcher stopWatch = new StopWatcher("跳转处理耗时");

        /// <summary>
        /// 自动战斗修正过的方向
        /// </summary>
        Vector3 cacheAIPos;
        /// <summary>
        /// Besides storing the value, the setter passes it to the player's PlayerAIAgent as a
        /// waypoint, but only while its AI button is active. Clearing it to zero goes through the
        /// same path.
        /// </summary>
        public Vector3 CacheAINavPos
        {
            get
            {
                return cacheAIPos;
            }
            set
            {
                cacheAIPos = value;
                Actor player = ActorManager.Instance.Player;
                if (player != null)
                {
                    var aiAgnet = player.aiAgent;
                    if (aiAgnet != null)
                    {
                        var playerAI = aiAgnet as PlayerAIAgent;
                        if(playerAI.IsAIButtonActive)
                        {
                            playerAI.AddWayPoint(cacheAIPos);
                        }
                    }

                }

            }
        }

        /// <summary>
        /// 副本点击设置的位置(不需要自动战斗保持某个状态)
        /// </summary>
        Vector3 targetPosInDup;
        public Vector3 TargetPosInDup
        {
            get
            {
                return targetPosInDup;
            }
            set
            {
                targetPosInDup = value;
            }
        }


        /// <summary>
        /// Resolves the position to act on, in priority order: the auto-fight position first, then
        /// the clicked map position only while there is no battle target, else zero. For example,
        /// with no AI position, a click target set and an enemy targeted, the result is zero. Zero
        /// stands for "nothing", so a real target at the world origin cannot be expressed.
        /// </summary>
        public Vector3 GetToDoPos()
        {
            if (CacheAINavPos != Vector3.zero)
            {
                return CacheAINavPos;
            }
            else if (TargetPosInDup != Vector3.zero && BattleTargetManager.Instance.GetTarget() == null)
            {
                return TargetPosInDup;
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Clears whichever stored position equals pos, checking the auto-fight one first. If both
        /// hold the same value, only the auto-fight one is cleared; if neither matches, nothing
        /// changes.
        /// </summary>
        public void ResetTargetPos(Vector3 pos)
        {
            if(pos == CacheAINavPos)
            {
                CacheAINavPos = Vector3.zero;
            }
            else if (pos == TargetPosInDup)
            {
                TargetPosInDup = Vector3.zero;
            }
        }

        public static JumpPointManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JumpPointManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Both login success and a failed scene transfer go to OnLoginSucces, so either one drops
        /// the current step task.
        /// </summary>
        public void Init()
        {
            NotificationManager.Instance.AddCommandListener(NoticeCommand.LOGIN_SUCCEED, OnLoginSucces, EListenerPriority.Low);
            NotificationManager.Instance.AddCommandListener(NoticeCommand.TRANSFER_SCENE_FAIL, OnLoginSucces, EListenerPriority.Low);
        }

        public void OnEnterDup()
        {
        }

        /// <summary>
        /// Clearing CacheAINavPos goes through its setter, which may pass zero on to the player's
        /// AI agent.
        /// </summary>
        public void OnLeaveDup()
        {
            CacheAINavPos = Vector3.zero;
            TargetPosInDup = Vector3.zero;
        }

        public bool IsJumping
        {
            get
            {
                if (infoArray != null)
                {
                    return true;
                }
                return false;
            }
        }

        public bool HasNavMission()
        {
            if (infoArray != null || teleportMission!=null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the task and asks the player to idle where it stands. The callback is neither
        /// called nor cleared. If the player is dead, the task is still cleared but no stop command
        /// is sent.
        /// </summary>
        public void Stop()
        {
            if (infoArray != null)
            {
                if(infoArray.Length>0)
                {
                    infoArray = null;
                    StopMotionCommand stopCmd = new StopMotionCommand();
                    var player = ActorManager.Instance.Player;
                    if (player!=null)
                    {
                        if (player.IsDead)
                        {
                            return;
                        }
                        stopCmd.idlePos = player.Pos;
                        player.EnqueueCommand(stopCmd);
                    }
                }
            }
        }

        /// <summary>
        /// 终止所有任务
        /// </summary>
        public void CancelJumpTask()
        {
            // Unlike Stop, sends no stop command, so any motion already enqueued continues.
            infoArray = null;
        }

        /// <summary>
        /// 添加一个自动寻路路点
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="callback"></param>
        public void AddNavigationPos(Vector3 pos, Action<bool> callback)
        {
            // Zero is rejected because CheckWhenNoRunning would treat it as a position still to be
            // looked up.
            if(pos == Vector3.zero)
            {
                return;
            }

            // Called before every new step task or teleport, with both flags false.
            SkillsOnPlayerManager.Instance.ChangeAIState(false, false);
            // One step on the current map. Its position is already set, so CheckWhenNoRunning
            // skips the node lookup and goes straight to stopping and moving.
            infoArray = new JumpPointInfo[1];
            JumpPointInfo jpi = new JumpPointInfo();
            jpi.dupID = LevelManager.Instance.CurrentDupID;
            jpi.isRunning = false;
            jpi.position = pos;
            infoArray[0] = jpi;
            currentIndex = 0;
            this.callback = callback;
        }

        /// <summary>
        /// Unlike the overload above, this one accepts a zero position, which CheckWhenNoRunning
        /// then tries to resolve from nodeID 0. A targetDup other than the current map makes the
        /// step start with a transfer request.
        /// </summary>
        public void AddNavigationPos(int targetDup, Vector3 pos, Action<bool> callback)
        {
            SkillsOnPlayerManager.Instance.ChangeAIState(false, false);
            infoArray = new JumpPointInfo[1];
            JumpPointInfo jpi = new JumpPointInfo();
            jpi.dupID = targetDup;
            jpi.isRunning = false;
            jpi.position = pos;
            infoArray[0] = jpi;
            currentIndex = 0;
            this.callback = callback;
        }

        /// <summary>
        /// 添加一个自动寻路任务
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="callback"></param>
        public void AddNavigationTask(int[] ids, Action<bool> callback, int serverID = 0)
        {
            // ids holds flattened pairs of map ID and node ID. For example, {5, 12, 7, 30} gives
            // two steps: node 12 on map 5, then node 30 on map 7. Bad input is only logged,
            // leaving any earlier task and callback as they were.
            if (ids == null || ids.Length == 0 || ids.Length % 2 != 0)
            {
                CustomDebug.LogError("wrong NavigationTask ID");
                return;
            }

            SkillsOnPlayerManager.Instance.ChangeAIState(false, false);
            int count = ids.Length / 2;
            infoArray = new JumpPointInfo[count];
            for (int i = 0; i < ids.Length; i += 2)
            {
                int dup = ids[i];
                int id = ids[i + 1];
                JumpPointInfo jpi = new JumpPointInfo();
                jpi.dupID = dup;
                jpi.isRunning = false;
                jpi.nodeID = id;
                // Every step gets the same serverID. Zero skips the server comparison in
                // CheckWhenNoRunning.
                jpi.serverID = serverID;
                int index = i / 2;
                infoArray[index] = jpi;
            }
            currentIndex = 0;
            this.callback = callback;
        }

        /// <summary>
        /// A dupID of 0 means the current map. The expected landing point and the send time are
        /// recorded so that TeleportMission.Callback can judge the server's answer. infoArray is
        /// not touched, and an earlier pending teleport is replaced without its callback being
        /// called.
        /// </summary>
        public void SendTeleportTask(int dupID, int nodeID, Action<bool> callback)
        {
            SkillsOnPlayerManager.Instance.ChangeAIState(false, false);
            if (dupID == 0)
            {
                dupID = LevelManager.Instance.CurrentDupID;
            }
            Vector3 tarPos = DupDataManager.Instance.GetPosByID(nodeID);
            teleportMission = new TeleportMission(tarPos, callback);

            byte[] data = ProtobufTool.PSerialize(new TeleportReq() { dupId = dupID, pointId = (uint)nodeID});
            PackageForSend packet = new PackageForSend(EProtocol.TeleportReq, data);
            NetworkManager.Instance.SendMessageToServer(packet);
        }

        /// <summary>
        /// Compares on the horizontal plane only, ignoring height. The threshold is read from
        /// configuration entry 15001. It is false for node 0 or when there is no player.
        /// </summary>
        public bool IsNearby(int nodeID)
        {
            var player = ActorManager.Instance.Player;
            if(player != null)
            {
                Vector2 playPosPt = new Vector2(player.Pos.x, player.Pos.z);
                Vector3 tarPos = DupDataManager.Instance.GetPosByID(nodeID);

                if (nodeID!=0)
                {
                    Vector2 tarPosPt = new Vector2(tarPos.x, tarPos.z);
                    float dis = Vector2.Distance(playPosPt, tarPosPt);
                    int safeDis = 1000;
                    int.TryParse(ConstTable.GetContentByID(15001), out safeDis);  //可配置的副本 选中传送点
                    if (dis <= safeDis)
                    {
                        return true;
                    }
                }

                

            }
            return false;
        }


        /// <summary>
        /// Acts only while a teleport is pending. The mission is cleared after its callback, so
        /// later arrivals are ignored.
        /// </summary>
        public void OnFinishTeleportActor(Vector3 pos)
        {
            if (teleportMission!=null)
            {
                teleportMission.Callback(pos);
                teleportMission = null;
            }
        }

        /// <summary>
        /// Must be called every frame. Each call does at most one action for the current step. On
        /// the same map it goes like this: frame 1 queues a stop (StopLastMotion, running), frame 2
        /// sees the map matches and clears running, frame 3 sends the move (MoveToTarget), and
        /// later frames check the distance until arrival.
        /// </summary>
        public void Update()
        {
            if (infoArray != null && currentIndex < infoArray.Length)
            {
                JumpPointInfo jpi = infoArray[currentIndex];
                if (!jpi.isRunning)
                {
                    CheckWhenNoRunning(jpi);
                }
                else
                {
                    // jpi is a copy, and CheckWhenRunning writes back any change itself.
                    bool isNavToTarget = CheckWhenRunning(jpi);
                    if (isNavToTarget)
                    {
                        // After the last step the task ends. Otherwise the next step starts on the
                        // next frame with eventType None.
                        if (currentIndex == infoArray.Length - 1)
                        {
                            DoWhenAllFinish();
                        }
                        else
                        {
                            currentIndex++;
                        }
                    }
                }
            }
        }

        void CheckWhenNoRunning(JumpPointInfo jpi)
        {
            // With serverID 0 the server always counts as the same, so only the map ID decides
            // whether a transfer is needed.
            bool sameServer = true;
            if (jpi.serverID > 0)
            {
                sameServer = CrossManager.Instance.EqualServerId(jpi.serverID, CrossManager.Instance.GetCurrentServerId());
            }
            if (sameServer && jpi.dupID == LevelManager.Instance.CurrentDupID)
            {
                // Returns without writing back, so the same step is retried each frame until the
                // level reports running.
                if (!LevelManager.Instance.IsRunning)
                {
                    return;
                }
                
                if (jpi.position == Vector3.zero)
                {
                    //设置位置
                    ETriggerType nodeType = DupDataManager.Instance.GetNodeTypeByNodeID(jpi.nodeID);
                    jpi.nodeType = nodeType;
                    if (jpi.position == Vector3.zero)
                    {
                        Vector3 pos = TryGetPosByID(jpi.dupID, jpi.nodeID);
                        // With no position known for the node, the step stays unchanged and is
                        // retried every frame. The task waits rather than fails.
                        if (pos == Vector3.zero)
                        {
                            return;
                        }
                        else
                        {
                            // NPC nodes get a point short of the NPC, so the player stops beside
                            // it instead of walking into it.
                            if (jpi.nodeType == ETriggerType.NPC)
                            {
                                jpi.position = GetPosBeforeNPCTarget(pos, jpi.nodeID);
                            }
                            else
                            {
                                jpi.position = pos;
                            }
                        }
                        
                    }
                }

                var player = ActorManager.Instance.Player;
                if (player!=null)
                {
                    // ChangeDup is handled like None, so a step that just finished a transfer
                    // first stops the player's leftover motion.
                    if (jpi.eventType == EeventType.None || jpi.eventType == EeventType.ChangeDup)
                    {
                        StopMotionCommand stopCmd = new StopMotionCommand();
                        stopCmd.idlePos = player.Pos;
                        player.EnqueueCommand(stopCmd);
                        jpi.eventType = EeventType.StopLastMotion;
                        jpi.isRunning = true;
                    }
                    else if (jpi.eventType == EeventType.StopLastMotion)
                    {
                        SendMoveAction(player, jpi);
                        jpi.eventType = EeventType.MoveToTarget;
                        jpi.isRunning = true;
                    }
                }                    
            }
            else
            {
                // Another map or server: request the transfer. CheckWhenRunning clears isRunning
                // once the current map ID matches. A map that cannot be asked for fails the task.
                if (!DoSendTransToServer(jpi.dupID, jpi.serverID))
                {
                    MissionFail();
                    return;
                }
                jpi.eventType = EeventType.ChangeDup;
                jpi.isRunning = true;
            }
            // JumpPointInfo is a struct, so changes to jpi are lost unless written back here. The
            // early returns above skip this on purpose, so the same unchanged step is retried next
            // frame, or, after a failed transfer, there is no task left to write to.
            infoArray[currentIndex] = jpi;
        }

        /// <summary>
        /// Returns true as soon as one item actor on the map reports Success for pickup by the
        /// player, and false for an empty or null list.
        /// </summary>
        bool HasDropItemToPick()
        {
            List<Actor> itemList = ActorManager.Instance.GetActorsByType(EActorType.Item);
            if (itemList == null || itemList.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < itemList.Count; i++)
            {
                Actor item = itemList[i];
                OnLineItemData data = item.ActData as OnLineItemData;
                if(data.IsItemCanBePickedByPlayer(true) == EPickUpResault.Success)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a point on the line from the NPC toward the player, at the sum of both radii.
        /// For example, a player radius of 0.5 plus 0.5 on a mount, and an NPC radius of 0.8, gives
        /// a point 1.8 m from the NPC, then snapped to the navmesh. If the player stands exactly on
        /// the NPC, the normalized direction is zero and the NPC's own position is used.
        /// </summary>
        Vector3 GetPosBeforeNPCTarget(Vector3 npcPos,int nodeID)
        {
            var playActor = ActorManager.Instance.Player;
            if(playActor==null)
            {
                return npcPos;
            }

            float playerBoundRadis = playActor.ActData.Radius;
            if (playActor.IsOnRider)//如果在骑乘物上
            {
                playerBoundRadis += 0.5f;
            }
            Actor npcActor = DupDataManager.Instance.GetNPCByNodeID(nodeID);
            float npcBoundRadis = errorDis;
            if (npcActor != null)
            {
                npcBoundRadis = npcActor.ActData.Radius;
            }
            float changeToNpcSafeDis = playerBoundRadis + npcBoundRadis;

            Vector3 playPos = playActor.Pos;
            Vector3 vec = (playPos - npcPos).normalized;
            Vector3 changeToNpcSafePos = npcPos + vec * changeToNpcSafeDis;
            changeToNpcSafePos = NavmeshManager.Instance.FindNearestPt(changeToNpcSafePos);
            return changeToNpcSafePos;
        }

        /// <summary>
        /// Returns true only when the player has arrived at a MoveToTarget step. ChangeDup waits
        /// with no timeout until the map ID matches. A failed transfer ends the task through the
        /// TRANSFER_SCENE_FAIL listener instead.
        /// </summary>
        bool CheckWhenRunning(JumpPointInfo jpi)
        {
            bool isNavToTarget = false;

            if (jpi.eventType == EeventType.ChangeDup)
            {
                if (jpi.dupID == LevelManager.Instance.CurrentDupID)
                {
                    jpi.isRunning = false;
                    infoArray[currentIndex] = jpi;
                }
            }
            else if (jpi.eventType == EeventType.StopLastMotion)
            {
                // A map change while the stop is pending fails the whole task.
                if (jpi.dupID == LevelManager.Instance.CurrentDupID)
                {
                    jpi.isRunning = false;
                    infoArray[currentIndex] = jpi;
                }
                else
                {
                    MissionFail();
                }
            }
            else if (jpi.eventType == EeventType.MoveToTarget)
            {
                if (jpi.dupID == LevelManager.Instance.CurrentDupID)
                {
                    Actor player = ActorManager.Instance.Player;
                    if (player != null)
                    {
                        float dis = Vector3.Distance(player.Pos, jpi.position);
                        // Arrival is within 1 m, or within 2 m once the target is behind the
                        // player. For example, at 1.5 m a target behind counts as reached, while
                        // one still ahead keeps the player moving.
                        if (dis < errorDis || (dis < errorDis*2 && IsPasstarget(player,jpi.position)))
                        {
                            isNavToTarget = true;
                            DoWhenReachTarget(jpi);
                        }
                        else
                        {
                            ActorStateControl stateControl = player.ActStateControl;
                            // The move is sent again whenever the player is no longer in the move
                            // state, for example after movement was interrupted before arrival.
                            if(stateControl!=null&& stateControl.currentState != ECharactorStateECont.MoveState)
                            {
                                SendMoveAction(player, jpi);
                            }
                        }
                    }
                }
                else
                {
                    MissionFail();
                }
            }
            return isNavToTarget;
        }

        /// <summary>
        /// A negative dot product of the facing and the direction to the target on the XZ plane
        /// means the angle is over 90 degrees. The target has then been passed, so overshooting
        /// within the wider radius still counts as arrival.
        /// </summary>
        bool IsPasstarget(Actor act, Vector3 targetPos)
        {
            ///检查目标地点是否位于身后
            Vector3 playForward = act.Trans.forward;
            Vector3 playAndTargetDir = (targetPos - act.Pos).normalized;
            float dot = Vector2.Dot(new Vector2(playForward.x, playForward.z), new Vector2(playAndTargetDir.x, playAndTargetDir.z));
            if (dot<0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The callback is cleared before the task, so it fires at most once.
        /// </summary>
        void MissionFail()
        {
            if (callback != null)
            {
                callback(false);
                callback = null;
            }
            infoArray = null;
        }
        void DoWhenReachTarget(JumpPointInfo jpi)
        {
            // Only NPC nodes trigger extra handling. Raw positions and other node types simply
            // finish the step.
            if (jpi.nodeType == ETriggerType.NPC)  //适用于自动任务等情况，没到射程就可以发送数据
            {
                DupDataManager.Instance.DealWhenNavToNPCTarget(jpi.nodeID);
            }
        }

        /// <summary>
        /// Returns zero when the player is not on dupID, which the caller treats as "not yet
        /// resolvable".
        /// </summary>
        Vector3 TryGetPosByID(int dupID, int nodeID)
        {
            if (LevelManager.Instance.CurrentDupID != dupID)
            {
                return Vector3.zero;
            }
            Vector3 pos = DupDataManager.Instance.GetPosByID(nodeID);
            return pos;
        }

        /// <summary>
        /// The move is relative: base position plus delta. For example, a player at (10,0,5) with
        /// target (13,0,9) gets a delta of (3,0,4).
        /// </summary>
        void SendMoveAction(Actor player, JumpPointInfo jpi)
        {
            var moveCmd = new MoveMotionCommand();
            moveCmd.basePos = player.Pos;
            Vector3 deltaPos = jpi.position - moveCmd.basePos;
            moveCmd.deltaPos = deltaPos;
            player.EnqueueCommand(moveCmd);
        }

        /// <summary>
        /// infoArray is cleared before the callback runs, so the callback may start a new task; the
        /// stopwatch only measures the time spent in the callback.
        /// </summary>
        void DoWhenAllFinish()
        {
            infoArray = null;
            if (callback != null)
            {
                stopWatch.StartCheck();
                callback(true);
                stopWatch.StopCheck();
            }
        }


        /// <summary>
        /// A serverId of 0 is sent as is, for a transfer within the current server.
        /// </summary>
        void SendTransDupInfo(int dupid, int serverId = 0)
        {
            byte[] data = ProtobufTool.PSerialize(new TransferSceneReq() { sceneId = dupid, serverId = serverId });
            PackageForSend packet = new PackageForSend(EProtocol.TransferSceneReq, data);
            NetworkManager.Instance.SendMessageToServer(packet);
        }

        /// <summary>
        /// Passes the result on as the first flag with the second set to true, unlike the false,
        /// false sent when a task starts.
        /// </summary>
        public void OnEnterAutoFightFinish(bool result)
        {
            SkillsOnPlayerManager.Instance.ChangeAIState(result, true);
        }

        /// <summary>
        /// Returns whether the transfer request was sent.
        /// </summary>
        bool DoSendTransToServer(int id, int serverId)
        {
            // A map with no configuration is only logged, and the false return makes the caller
            // fail the task.
            DupConfigECont dupCfg = DupTable.GetDupConfigByID(id);
            if (dupCfg == null)
            {
                CustomDebug.Log(id + "地图未配置");
                return false;
            }

            bool isOpen = MapManager.Instance.CheckIsOpen(id);
            // Maps with a dupGroup above 0 are requested even when MapManager reports them closed.
            // Other closed maps show text 7757 and fail.
            if (dupCfg.dupGroup > 0 || isOpen)
            {
                SendTransDupInfo(id, serverId);
                return true;
            }
            else
            {
                string text = TextTable.GetTextByID(7757);  //"副本关闭"
                WarningTextManager.Instance.Show(text);
                return false;
            }
        }

        public void Destroy()
        {

        }


        /// <summary>
        /// Shared handler for both notifications registered in Init. The name argument is ignored.
        /// </summary>
        void OnLoginSucces(string name)
        {
            CancelJumpTask();
        }

        /// <summary>
        /// Judges a teleport by time and distance together. It succeeds only if the arrival comes
        /// within 10 s of the request and lands within 3 m of the expected point on the horizontal
        /// plane. Landing 2 m off after 4 s reports true; the same landing after 12 s reports
        /// false.
        /// </summary>
        class TeleportMission
        {
            float time;
            Vector3 pos;
            Action<bool> callback;
            const float errorteleTime = 10f;
            /// <summary>
            /// This 3 m hides the outer 1 m errorDis inside this class, so teleport checks use the
            /// looser radius.
            /// </summary>
            const float errorDis = 3f;

            public TeleportMission(Vector3 pos, Action<bool> callback)
            {
                this.pos = pos;
                time = Time.time;
                this.callback = callback;
            }

            public void Callback(Vector3 inputPos)
            {
                float dis = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(inputPos.x, inputPos.z));
                float passTime = Time.time - time;
                if (passTime < errorteleTime && dis < errorDis)
                {
                    callback(true);
                }
                else
                {
                    callback(false);
                }
            }
        }
    }
}
