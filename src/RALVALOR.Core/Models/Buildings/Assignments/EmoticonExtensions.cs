namespace RALVALOR.Core.Models.Buildings.Assignments
{
    public static class EmoticonExtensions
    {
    }
}
