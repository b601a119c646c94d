/*
 * Loads and plays one story prefab, identified by id, through calls to StartPlay, a per-frame
 * Update, StopPlay and Destroy. StartPlay requests the resource once. When it arrives, OnResLoaded
 * instantiates it, fast-forwards its animator by the given timestamp and starts the octree
 * camera-position state for the clip length. StopPlay destroys the instance, reports a finished
 * node if one was set, and ends that camera state, while Destroy releases the loaded resource.
 */
using UnityEngine;

namespace EVVONEX.Core
{
	public class StoryInstance
	{
		public string id;
		private int loop;//调试模式是否循环播放
		private int nodeId;
		private int timestamp;
		private string stroyResID;
		private GameObject abGO;
		public GameObject storyGO;
		private Animator storyAni;
		/// <summary>
		/// Set on the first request, so StartPlay calls made before the load finishes do not
		/// request the resource again.
		/// </summary>
		private bool startLoad = false;
		private bool isPlaying;
		public StoryInstance(string id, int loop = 0)
		{
			this.id = id;
			this.loop = loop;
			isPlaying = false;
		}

		//该剧情点播放状态
		public bool IsPlaying
		{
			get{return isPlaying;}
		}

		//判断这个id是不是播放中的剧情id
		public bool IsThis(string id)
		{
			if (string.IsNullOrEmpty (id))
				return false;
			if (this.id == id) 
			{
				return true;
			}
			return false;
		}


		public void StartPlay(int nodeId = 0, int timestamp = 0)
		{
			this.nodeId = nodeId;
			this.timestamp = timestamp;//开始播放的时间点
			if (isPlaying)
				return;
			if (abGO == null) 
			{
				if (!startLoad) 
				{
					startLoad = true;
					stroyResID = PathManager.StoryPath (id);
					ResRequest rr = new ResRequest (stroyResID, OnResLoaded, false);
					PrefabLab.Instance.RequestRes (rr);
				}
			}
			else
				OnResLoaded (stroyResID, abGO);//激活对象重进场景，资源还在内存里，不应该置空play true会循环播放
		}

		public void Update()
		{
			if (isPlaying && storyAni != null) 
			{
				AnimatorStateInfo aInfo = storyAni.GetCurrentAnimatorStateInfo (0);
				float time = aInfo.normalizedTime;
				// Unless loop is 1, playback stops once the first state passes its end
				// (normalizedTime above 1); a looping story leaves the animator running.
				if (time > 1 && loop != 1) 
				{
					StopPlay ();
				}

			}
		}

		//加载完成
		private void OnResLoaded(string name, object obj)
		{
			if (obj == null)
				return;
			ReallyStartPlaying ();
			this.abGO = obj as GameObject;
			storyGO = GameObject.Instantiate<GameObject> (abGO);
			// Drops the last seven characters of the name, the length of the "(Clone)" suffix that
			// Unity adds on Instantiate.
			storyGO.name = storyGO.name.Substring(0, storyGO.name.Length - 7);
			storyGO.transform.position = Vector3.zero;
			storyGO.transform.rotation = Quaternion.identity;
			storyGO.transform.localScale = Vector3.one;
			storyAni = storyGO.GetComponent<Animator> ();
			// Advancing the animator by timestamp seconds starts playback partway through; for
			// example, 3 jumps three seconds into the clip.
			storyAni.Update (timestamp);
			AnimatorStateInfo aInfo = storyAni.GetCurrentAnimatorStateInfo (0);
			Scene.OCTreeManager.Instance.StartCamPosState (aInfo.length);
		}

		private void ReallyStartPlaying()
		{
			isPlaying = true;
		}

		//离开当前场景时回收
		public void StopPlay()
		{
			if (!isPlaying)
				return;
			GameObject.Destroy (storyGO);
			isPlaying = false;
			// Only a nonzero node id sends the finish request and the boss story notification, and
			// it is then cleared so a later stop does not send them again.
			if (nodeId != 0) {
				DupDataManager.Instance.DupFinishNodeReq (nodeId);
				NotificationManager.Instance.PostNotification (ENotificationInfo.BossStoryState, default(StoryVO));
				nodeId = 0;
			}
			Scene.OCTreeManager.Instance.ForceEndStroyCamPosState ();
		}

		//释放
		public void Destroy()
		{
			if(startLoad)
				PrefabLab.Instance.RemoveRes (stroyResID);
		}
	}
}
