namespace EVVONEX.Core
{
    /// <summary>
    /// Chat bubble over an actor.
    /// </summary>
    public class ActorBubble
    {
        private string content;
        private long createTime;
        private bool isInited;
        private bool isNew;

        public string Content
        {
            get { return content; }
        }

        /// <summary>
        /// TimeManager.NowTime when the bubble was said.
        /// </summary>
        public long CreateTime
        {
            get { return createTime; }
        }

        /// <summary>
        /// False until the actor says something.
        /// </summary>
        public bool IsInited
        {
            get { return isInited; }
        }

        /// <summary>
        /// True on the first read after new content, so the text is written once.
        /// </summary>
        public bool IsNew
        {
            get
            {
                bool result = isNew;
                isNew = false;
                return result;
            }
        }

        public void SetContent(string content, long createTime)
        {
            this.content = content;
            this.createTime = createTime;
            isInited = true;
            isNew = true;
        }
    }
}
