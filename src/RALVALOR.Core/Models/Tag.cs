namespace RALVALOR.Core.Models
{
    public enum Tag
    {
        Marked,
        Recruited,
        Selected
    }
}
