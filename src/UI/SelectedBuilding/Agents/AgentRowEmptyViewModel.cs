/*
 * Gives an empty agent slot its texts, localized from the registration type each time they are
 * read, and handles a click on the slot by posting the UiClick audio event and then running the
 * callback passed in by the creator.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    using System;
    using Core.Audio.Fabric;
    using Core.Localization;
    using Core.Models.Buildings.Registrations;

    public class AgentRowEmptyViewModel
    {
        private readonly RegistrationType _registrationType;
        private readonly Action _selectAction;

        public AgentRowEmptyViewModel(RegistrationType registrationType, Action selectAction)
        {
            _registrationType = registrationType;
            _selectAction = selectAction;
        }

        public string EmptyName => _registrationType.ToEmptyLocaKey().Localize();
        public string ChangeName => _registrationType.ToChangeLocaKey().Localize();

        public void Select()
        {
            FabricEventManager.PostEvent(FabricEventName.UiClick);
            _selectAction();
        }
    }
}
