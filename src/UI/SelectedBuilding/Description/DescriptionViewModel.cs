/*
 * Decides whether a building has a description by checking if it implements
 * IHasDescriptionBuilding, and localizes the text from the building type each time it is read.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Description
{
    using Core.Localization;
    using Core.Models.Buildings;

    public class DescriptionViewModel
    {
        private readonly IBuilding _building;
        
        public DescriptionViewModel(IBuilding building)
        {
            _building = building;
        }

        public bool HasDescription => _building is IHasDescriptionBuilding;

        public string Description => _building.Type.ToDescriptionLocaKey().Localize();
    }
}
