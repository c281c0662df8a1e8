namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building whose panel shows its description.
    /// </summary>
    public interface IHasDescriptionBuilding : IBuilding
    {
    }
}
