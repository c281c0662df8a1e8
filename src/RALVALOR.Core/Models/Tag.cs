/*
 * The labels a Tags set can hold, each at most once.
 */
namespace RALVALOR.Core.Models
{
    public enum Tag
    {
        Brute,
        Marked,
        Recruited,
        Selected
    }
}
