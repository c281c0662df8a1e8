namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public interface IHasMedicineAccountBuilding
    {
    }
}
