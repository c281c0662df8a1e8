namespace RALVALOR.Core.Models
{
    public static class ModelsExtensions
    {
    }
}
