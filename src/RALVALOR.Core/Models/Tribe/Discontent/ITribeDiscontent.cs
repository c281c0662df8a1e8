namespace RALVALOR.Core.Models.Tribe.Discontent
{
    public interface ITribeDiscontent
    {
    }
}
