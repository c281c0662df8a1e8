/*
 * The two formats of LocalizeTimespan: days and hours, or hours:minutes.
 */
namespace RALVALOR.Core.Localization
{
    public enum TimespanLocalizationMode
    {
        FullNoWeeks,
        HoursAndMinutes,
    }
}
