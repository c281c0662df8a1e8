namespace RALVALOR.Core.Models.Timeline
{
    public class TimelineDayEntry
    {
    }
}
