namespace RALVALOR.Core.Models.Buildings.BuildingsToPlace
{
    /// <summary>
    /// A building the player may switch on and off.
    /// </summary>
    public interface IActivatableBuilding : IBuilding
    {
    }
}
