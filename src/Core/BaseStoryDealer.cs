namespace EVVONEX.Core
{
	//A part of a story's handling, told when the story object goes away
	public class BaseStoryDealer
	{
		public virtual void OnDestroy()
		{
		}
	}
}
