using EVVONEX.Core;

namespace EVVONEX.UI
{
    /// <summary>
    /// Base of the overhead components: the actor a label belongs to, its UI instance and its
    /// text. HUDManager calls Show once, OnLateProcess every late update, Hide and OnDestroy when
    /// the actor goes.
    /// </summary>
    public class HUDUIComp
    {
        protected Actor actor;
        protected UICompInstance hudComp;
        protected string overHeadContent;
        protected string nickname;

        public virtual void Show(Actor actor)
        {
            this.actor = actor;
            if (actor != null)
            {
                nickname = actor.ActData.NickName;
            }
        }

        /// <summary>
        /// Shows a hidden label again.
        /// </summary>
        public virtual void ResetShow(Actor actor)
        {
            this.actor = actor;
            if (actor != null)
            {
                nickname = actor.ActData.NickName;
            }
            if (hudComp != null)
            {
                hudComp.SetActive(true);
            }
        }

        public virtual void OnLateProcess()
        {
        }

        public virtual void Hide()
        {
            if (hudComp != null)
            {
                hudComp.SetActive(false);
            }
        }

        /// <summary>
        /// Gives the UI instance back to the pool.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (hudComp != null)
            {
                UICompInstanceManager.Instance.ReleaseRes(hudComp);
                hudComp = null;
            }
            actor = null;
        }
    }
}
