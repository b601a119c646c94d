namespace EVVONEX.Core
{
    /// <summary>
    /// Plays the stories, one at a time.
    /// </summary>
    public class StoryManager
    {
        private static StoryManager instance;
        private StoryInstance story;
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
            return story != null && story.IsPlaying;
        }

        /// <summary>
        /// Plays story id in place of the one playing, from timestamp seconds on; nodeId is the
        /// map node it reports when it ends, actorInfo its two players in a battle world (or null).
        /// </summary>
        public void PlayStory(string id, int nodeId, int timestamp, int loop, StoryActorInfoData actorInfo)
        {
            StopStory();
            storyActorInfo = actorInfo;
            story = new StoryInstance(id, loop);
            story.StartPlay(nodeId, timestamp);
        }

        /// <summary>
        /// Stops the story and releases its prefab.
        /// </summary>
        public void StopStory()
        {
            if (story != null)
            {
                story.StopPlay();
                story.Destroy();
                story = null;
            }
            storyActorInfo = null;
        }

        /// <summary>
        /// The game's main loop calls this each frame; a story that has ended by itself is released.
        /// </summary>
        public void Update()
        {
            if (story != null)
            {
                story.Update();
                if (story.storyGO != null && !story.IsPlaying)
                {
                    StopStory();
                }
            }
        }
    }

    public class StoryActorInfoData
    {
        public long playerId1;
        public long playerId2;
    }
}
