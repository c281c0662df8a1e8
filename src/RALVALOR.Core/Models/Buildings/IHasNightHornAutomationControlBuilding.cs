namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building whose panel sets the hours of the night horn automation.
    /// </summary>
    public interface IHasNightHornAutomationControlBuilding : IBuilding
    {
    }
}
