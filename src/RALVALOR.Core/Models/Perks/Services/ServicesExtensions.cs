namespace RALVALOR.Core.Models.Perks.Services
{
    public static class ServicesExtensions
    {
    }
}
