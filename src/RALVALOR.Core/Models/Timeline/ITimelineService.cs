namespace RALVALOR.Core.Models.Timeline
{
    public interface ITimelineService
    {
    }
}
