/*
 * Switches the main camera between a story close-up attached to a story node and the normal follow
 * mode. When story actor info exists, only a player whose ID matches one of its two player IDs
 * gets the story view. Any other player, or a missing player, stays in follow mode.
 */
using UnityEngine;

namespace EVVONEX.Core
{
	//处理剧本特写镜头的处理器
	public class StoryCamDealer: BaseStoryDealer
	{
		public StoryCamDealer()
		{
		}

		public void DealCamEnable(StoryCamNode node, bool isEnable)
		{
			if (isEnable) 
			{
				//判断相机是否在自己的世界中有效
				if (StoryManager.Instance.StoryActorInfo == null) 
				{
					ChangeStoryCamera (node);//在非战斗世界中，直接切换
				} 
				else 
				{//剧本期间角色还在
					Actor mact = ActorManager.Instance.Player;
					if (mact != null) 
					{
						if (StoryManager.Instance.StoryActorInfo.playerId1 == mact.ActData.PlayerID || StoryManager.Instance.StoryActorInfo.playerId2 == mact.ActData.PlayerID)//playerID是唯一的，可以识别战斗中谁是队友
						{
							ChangeStoryCamera (node);//只有剧情相关玩家视角才改变
						} 
						else 
						{
							ChangeMainCamera ();
						}
					}
					else
					{
						ChangeMainCamera ();
					}
				}
			}
			else 
			{
				ChangeMainCamera ();
			}
		}

		//改变剧情摄影机
		private void ChangeStoryCamera(StoryCamNode node)
		{
			CamManager.Instance.ChangeCamMode (ECamType.Story);
			Camera mCam = CamManager.Instance.MainCam;
			if(mCam != null)
			{
				mCam.fieldOfView = node.fieldOfView;
				// Parenting the camera to the node and zeroing its local transform puts it exactly
				// at the node's pose, and it then moves with the node.
				mCam.transform.SetParent(node.transform);
				mCam.transform.localPosition = Vector3.zero;
				mCam.transform.localScale = Vector3.one;
				mCam.transform.localRotation = Quaternion.identity;
			}
		}

		//改变跟随摄影机
		private void ChangeMainCamera()
		{
			Camera mCam = CamManager.Instance.MainCam;
			if(mCam != null)
				mCam.transform.SetParent(null);
			CamManager.Instance.ChangeCamMode (ECamType.Follow);//变为跟随模式时会把主相机的父节点跳转到player节点下
		}

		//销毁时调用
		public override void OnDestroy ()
		{
			Camera mCam = CamManager.Instance.MainCam;
			if(mCam != null)
				mCam.transform.SetParent(null);
			CamManager.Instance.ChangeCamMode (ECamType.Follow);
		}
			
	}
}
