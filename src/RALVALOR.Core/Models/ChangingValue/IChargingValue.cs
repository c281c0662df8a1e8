namespace RALVALOR.Core.Models.ChangingValue
{
    public interface IChargingValue
    {
    }
}
