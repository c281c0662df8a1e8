namespace RALVALOR.Core.Models.Tribe.Growth
{
    public interface ITribeGrowth
    {
    }
}
