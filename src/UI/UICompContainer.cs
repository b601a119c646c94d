/*
 * Pools reusable UI component instances for one component key in a first-in, first-out queue.
 */
using System;
using System.Collections.Generic;

namespace EVVONEX.UI
{
	//ui组件容器
	public class UICompContainer
	{
		private CompInsanceKey compKey;
		private Queue<UICompInstance> compInstanceQueue;

		public UICompContainer (CompInsanceKey compKey)
		{
			this.compKey = compKey;
			this.compInstanceQueue = new Queue<UICompInstance> ();
		}

		public bool IsThis(string name, bool isElement)
		{
			if (compKey.IsTheSame (name, isElement))
				return true;
			return false;
		}

		public bool IsThis(CompInsanceKey insKey)
		{
			if (compKey.IsTheSame (insKey))
				return true;
			return false;
		}

		//尝试获取一个组件实例
		public UICompInstance TryGetCompInstance()
		{
			if (this.compInstanceQueue.Count > 0) {
				UICompInstance uic = this.compInstanceQueue.Dequeue ();
				return uic;
			}
			// Returns null rather than waiting when the pool is empty.
			return null;
		}

		public void Enqueue(UICompInstance uicomp)
		{
			// Contains scans the whole queue, so each enqueue takes time in proportion to the pool
			// size, but no instance is queued twice.
			if (!this.compInstanceQueue.Contains (uicomp))
				this.compInstanceQueue.Enqueue (uicomp);
		}

		public void Destroy()
		{
			if (this.compInstanceQueue == null)
				return;
			while (this.compInstanceQueue.Count > 0) {
				UICompInstance uic = this.compInstanceQueue.Dequeue ();
				uic.Destroy ();
			}

			// Setting the queue to null makes a repeated Destroy return early at the check above.
			this.compInstanceQueue = null;
		}
	}
}
