namespace RALVALOR.Core.Models.Buildings
{
    public interface IWorkersBuilding
    {
    }
}
