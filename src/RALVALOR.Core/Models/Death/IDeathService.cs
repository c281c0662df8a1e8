namespace RALVALOR.Core.Models.Death
{
    public interface IDeathService
    {
    }
}
