using System.IO;
using CusProtobuf;
using EVVONEX.Core;
using ProtoBuf;
using UnityEngine;

namespace EVVONEX.Net
{
    /// <summary>
    /// Hands the game server's answers to the game; frames of other protocols are dropped.
    /// </summary>
    public static class PackageDispatcher
    {
        public static void Dispatch(PackageForReceive package)
        {
            if (package.Protocol == EProtocol.TransferSceneRsp)
            {
                OnTransferScene(Serializer.Deserialize<TransferSceneRsp>(new MemoryStream(package.Data)));
            }
            else if (package.Protocol == EProtocol.TeleportRsp)
            {
                OnTeleport(Serializer.Deserialize<TeleportRsp>(new MemoryStream(package.Data)));
            }
        }

        /// <summary>
        /// Result 0 enters the scene; any other is a refusal.
        /// </summary>
        private static void OnTransferScene(TransferSceneRsp rsp)
        {
            if (rsp.result == 0)
            {
                LevelManager.Instance.EnterDup(rsp.sceneId);
            }
            else
            {
                NotificationManager.Instance.PostCommand(NoticeCommand.TRANSFER_SCENE_FAIL);
            }
        }

        /// <summary>
        /// The player is put where the server landed it.
        /// </summary>
        private static void OnTeleport(TeleportRsp rsp)
        {
            Vector3 pos = new Vector3(rsp.x, rsp.y, rsp.z);
            Actor player = ActorManager.Instance.Player;
            if (player != null)
            {
                StopMotionCommand stopCmd = new StopMotionCommand();
                stopCmd.idlePos = pos;
                player.EnqueueCommand(stopCmd);
            }
            JumpPointManager.Instance.OnFinishTeleportActor(pos);
        }
    }
}
