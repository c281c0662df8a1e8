namespace RALVALOR.Core.UI
{
    public static class UIElementFindUtilities
    {
    }
}
