namespace EVVONEX.Core
{
	//Payload of the BossStoryState notification
	public class StoryVO
	{
	}
}
