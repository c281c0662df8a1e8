/*
 * Presents one unlocked building type for the act window: its localized name in capitals, a
 * description, and its USS class.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.CurrentAct
{
    public class BuildingUnlockViewModel
    {
        private readonly BuildingType _type;

        public BuildingUnlockViewModel(BuildingType type)
        {
            _type = type;
        }

        public string Name => _type.ToNameLocaKey().Localize().ToAllcaps();
        /// <summary>
        /// A function, so the text is localized when called rather than when the view model is
        /// built. It joins the name passed through ToWhite, a blank line, and the description.
        /// </summary>
        public System.Func<string> Description => () => _type.ToNameLocaKey().Localize().ToWhite() + "\n\n" + _type.ToDescriptionLocaKey().Localize();
        public string ClassName => _type.ToUssClassName();
    }
}
