namespace RALVALOR.Core.Models.Water
{
    public interface IWaterService
    {
    }
}
