namespace RALVALOR.Core.Models.Light
{
    public interface ILightService
    {
    }
}
