/*
 * Declares no members, so it behaves exactly as UIComponent does.
 */
namespace EVVONEX.UI
{
    public class PanelView : UIComponent
    {
    }
}
