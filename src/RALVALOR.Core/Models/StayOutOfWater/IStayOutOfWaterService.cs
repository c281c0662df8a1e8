namespace RALVALOR.Core.Models.StayOutOfWater
{
    public interface IStayOutOfWaterService
    {
    }
}
