namespace RALVALOR.Core.Models.Localization
{
    public static class LocalizationExtensions
    {
    }
}
