namespace RALVALOR.Core.Models.Area
{
    public interface ICanShowBuildingArea
    {
    }
}
