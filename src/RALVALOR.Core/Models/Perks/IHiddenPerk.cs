namespace RALVALOR.Core.Models.Perks
{
    /// <summary>
    /// A perk definition whose perks act without an icon of their own.
    /// </summary>
    public interface IHiddenPerk
    {
    }
}
