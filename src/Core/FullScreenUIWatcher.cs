/*
 * Tracks whether a full-screen UI and the chat view are open by listening for four notification
 * commands, and reacts when the full-screen state changes. Init must run first: it registers the
 * listeners at low priority and resets both flags, and Destroy removes the same handlers. When a
 * full-screen UI opens, the handler notifies the HUD, starts the black-image check, hides the main
 * camera and triggers garbage collection. When it closes, the handler undoes the first three and
 * asks the player's state control to start its battle check, which a chat-view close also does.
 */
using EVVONEX.UI;
using EVVONEX.Scene;

namespace EVVONEX.Core
{
	//全屏UI监视
	public class FullScreenUIWatcher
	{
		private const float clearResTime = 20;
		/// <summary>
		/// Guards the open and close handlers, so repeated open or repeated close notifications run
		/// their side effects only once per transition.
		/// </summary>
		private bool isOpen;
		private bool chatViewOpen;

		public FullScreenUIWatcher ()
		{
		}

		public void Init()
		{
			NotificationManager.Instance.AddCommandListener(NoticeCommand.FULL_SCREEN_UI_OPEN, DoWhenFullScreenUIOpen, EListenerPriority.Low);
			NotificationManager.Instance.AddCommandListener(NoticeCommand.FULL_SCREEN_UI_ClOSE, DoWhenFullScreenUIClose, EListenerPriority.Low);
			NotificationManager.Instance.AddCommandListener(NoticeCommand.CHAT_VIEW_OPEN, DoWhenChatViewOpen, EListenerPriority.Low);
			NotificationManager.Instance.AddCommandListener(NoticeCommand.CHAT_VIEW_CLOSE, DoWhenChatViewClose, EListenerPriority.Low);
			isOpen = false;
			chatViewOpen = false;
		}

		public bool IsFullScreenUIOpen()
		{
			return isOpen;
		}

		public bool IsChatViewOpen()
		{
			return chatViewOpen;
		}

		//当全屏UI开启
		private void DoWhenFullScreenUIOpen(string command)
		{
			// A second open notification while already open does nothing, so the HUD, camera and
			// collection work are not repeated.
			if (!isOpen) 
			{
				isOpen = true;
				HUDManager.Instance.DoWhenFullScreenUIOpen ();
				BlackImgManager.Instance.StartCheck ();
				CloseSceneCam ();
				TryGC ();
			}
		}

		//当全屏UI关闭
		private void DoWhenFullScreenUIClose(string command)
		{
			if(isOpen)
			{
				isOpen = false;
				HUDManager.Instance.DoWhenFullScreenUIClose ();
				BlackImgManager.Instance.StopCheck ();
				OpenSceneCam ();
				// Runs after the scene camera is shown again, and does nothing when there is no
				// player actor or it has no state control.
				CheckIfNeedEnterAutoFight ();
			}
		}

		private void DoWhenChatViewOpen(string command)
		{
			chatViewOpen = true;
		}

		private void DoWhenChatViewClose(string command)
		{
			chatViewOpen = false;
			CheckIfNeedEnterAutoFight ();
		}

		//检查是否需要进入自动战斗
		private void CheckIfNeedEnterAutoFight()
		{
			Actor mact = ActorManager.Instance.Player;
			if (mact == null)
				return;
			ActorStateControl actorStateControl = mact.ActStateControl;
			if (actorStateControl != null)
				actorStateControl.StartCheckOLBattle ();
		}

		private void ForceCleanSceneRes()
		{
			SceneResManager.Instance.RemoveResInPoolNoNeed (clearResTime);
		}

		private void ForceCleanActorRes()
		{
			ActorResManager.Instance.ForceRemoveActorRes (clearResTime);
		}

		private void ForceCleanFxRes()
		{
			EffectManager.Instance.ForceRemoveUnUsedFX (clearResTime);
		}

		private void CloseSceneCam()
		{
			CamManager.Instance.HideMainCam ();
		}

		//垃圾回收
		private void TryGC()
		{
			LevelManager.Instance.GoGC ();
		}

		private void OpenSceneCam()
		{
			CamManager.Instance.ShowMainCam ();
		}

		public void Destroy()
		{
			NotificationManager.Instance.RemoveCommandListener(NoticeCommand.FULL_SCREEN_UI_OPEN, DoWhenFullScreenUIOpen);
			NotificationManager.Instance.RemoveCommandListener(NoticeCommand.FULL_SCREEN_UI_ClOSE, DoWhenFullScreenUIClose);
			NotificationManager.Instance.RemoveCommandListener(NoticeCommand.CHAT_VIEW_OPEN, DoWhenChatViewOpen);
			NotificationManager.Instance.RemoveCommandListener(NoticeCommand.CHAT_VIEW_CLOSE, DoWhenChatViewClose);
		}
	}
}
