namespace RALVALOR.Core.Localization
{
    public static class LocalizationExtensions
    {
    }
}
