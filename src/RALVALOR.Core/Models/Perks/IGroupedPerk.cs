namespace RALVALOR.Core.Models.Perks
{
    /// <summary>
    /// Several perks of one type, shown as one.
    /// </summary>
    public interface IGroupedPerk : IPerk
    {
        int Count { get; }
    }
}
