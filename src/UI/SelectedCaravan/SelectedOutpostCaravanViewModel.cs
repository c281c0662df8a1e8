/*
 * Panel data for an outpost caravan, which has a fixed name and origin and describes its agents in
 * text instead of listing trade resources or passengers.
 */
using System;
using RALVALOR.Core.Audio;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Agents;
using UniRx;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class SelectedOutpostCaravanViewModel : SelectedCaravanViewModel
    {
        private static readonly LocaKey AgentsDescriptionLocaKey =
            new LocaKey(TableReferenceId.UI, "outpostCaravan.Agents.description");
        private readonly IOutpostCaravan _caravan;

        public SelectedOutpostCaravanViewModel(IOutpostCaravan caravan, ISelectedCaravanService selectedCaravanService,
            ICameraRepositionService cameraRepositionService) : base(caravan, selectedCaravanService,
            cameraRepositionService)
        {
            _caravan = caravan;
        }

        public override string CaravanName => CaravanType.Outpost.ToNameLocaKey().Localize();
        /// <summary>
        /// The origin is always the Endless Plains quadrant, whatever the caravan's destination.
        /// </summary>
        public override string Origin => QuadrantId.EndlessPlains.ToNameLocaKey().Localize();
        /// <summary>
        /// The agent count and the localized destination are passed as named values to the format
        /// string; the view reads this text once when it binds.
        /// </summary>
        public override string AgentsDescription =>
            AgentsDescriptionLocaKey.Format(new
            {
                Count = _caravan.Agents.Count,
                Destination = _caravan.Destination.ToNameLocaKey().Localize()
            });
    }
}
