/*
 * An enum of building categories that declares no named values yet.
 */
namespace RALVALOR.Core.Models.Buildings
{
    public enum BuildingCategory
    {

    }
}
