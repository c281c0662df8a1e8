namespace RALVALOR.Core.Models.Perks
{
    public interface IGroupedPerk
    {
    }
}
