namespace RALVALOR.Core.Models.Tribe.Discontent
{
    public interface ITribeDiscontentService
    {
    }
}
