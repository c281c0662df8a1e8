namespace RALVALOR.Core.Models.Perks
{
    public interface IHiddenPerk
    {
    }
}
