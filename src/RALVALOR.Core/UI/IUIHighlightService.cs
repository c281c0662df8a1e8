namespace RALVALOR.Core.UI
{
    public class IUIHighlightService
    {
    }
}
