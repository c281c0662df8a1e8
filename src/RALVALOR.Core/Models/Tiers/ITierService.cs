namespace RALVALOR.Core.Models.Tiers
{
    public interface ITierService
    {
    }
}
