namespace EVVONEX.Core
{
    /// <summary>
    /// Plays the stories.
    /// </summary>
    public class StoryManager
    {
        private static StoryManager instance;
        private bool isPlaying;
        private StoryActorInfoData storyActorInfo;

        public static StoryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoryManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The two players of a story played in a battle world; null outside one.
        /// </summary>
        public StoryActorInfoData StoryActorInfo
        {
            get
            {
                return storyActorInfo;
            }
        }

        public bool IsPlaying()
        {
            return isPlaying;
        }
    }

    public class StoryActorInfoData
    {
        public long playerId1;
        public long playerId2;
    }
}
