namespace RALVALOR.Core.Models.Rituals
{
    public interface IRitual
    {
    }
}
