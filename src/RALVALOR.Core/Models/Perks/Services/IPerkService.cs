namespace RALVALOR.Core.Models.Perks.Services
{
    public interface IPerkService
    {
    }
}
