namespace EVVONEX.UI
{
    /// <summary>
    /// Declares no members, so it behaves exactly as UIComponent does.
    /// </summary>
    public class DynamicListView : UIComponent
    {
    }
}
