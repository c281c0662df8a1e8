/*
 * Backs one building button with fixed style class names, observables that toggle the highlight
 * and cannot-be-placed classes, a tooltip, and a click handler that starts placement. The tooltip
 * is rebuilt each time the building to place reports a change. Its text is assembled by a deferred
 * function from the building's name, costs, description, limit and requirement lists, disabling
 * modifications and lore. Coming-soon buildings get a shorter form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Acts;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Buildings
{
    public class BuildingButtonViewModel : IBuildingButtonViewModel
    {
        /// <summary>
        /// Localization keys from the UI table. The limit and requires keys are formatted with the
        /// collected lists, and perCamp is formatted with the numeric limit.
        /// </summary>
        private static readonly LocaKey RequiresLocaKey = new(TableReferenceId.UI, "requires");
        private static readonly LocaKey LimitLocaKey = new(TableReferenceId.UI, "limit");
        private static readonly LocaKey PerCampLocaKey = new(TableReferenceId.UI, "perCamp");
        private static readonly LocaKey ComingSoonLocaKey = new(TableReferenceId.UI, "comingSoon");
        private static readonly LocaKey MustBeInOutpostLocaKey = new(TableReferenceId.UI, "mustBeInOutpost");
        private static readonly LocaKey MustBePlacedInCenterLocaKey = new(TableReferenceId.UI, "mustBePlacedInCenter");
        private static readonly LocaKey OneOutpostMustHaveBeenUnlockedLocaKey = new(TableReferenceId.UI, "oneOutpostMustHaveBeenUnlocked");

        private readonly IPlaceBuildingService _placeBuildingService;
        private readonly IUIHighlightService _uiHighlightService;
        private readonly IBuildingToPlace _buildingToPlace;

        public BuildingButtonViewModel(IPlaceBuildingService placeBuildingService, IUIHighlightService uiHighlightService, IBuildingToPlace buildingToPlace)
        {
            _placeBuildingService = placeBuildingService;
            _uiHighlightService = uiHighlightService;
            _buildingToPlace = buildingToPlace;
        }

        public string BaseClassName => "filled";

        public string ImageClassName => $"building-{_buildingToPlace.Type.ToKebabCase()}";

        /// <summary>
        /// Pairs the "highlight" class name with each highlight state the highlight service reports
        /// for this building type.
        /// </summary>
        public IObservable<Tuple<string, bool>> HighlightClassName => _uiHighlightService
            .GetBuildingHighlightState(_buildingToPlace.Type)
            .Select(value => Tuple.Create("highlight", value));

        /// <summary>
        /// Each change notification yields a function rather than a string, so the text is only
        /// assembled when that function is invoked and reads the building's state at that moment.
        /// </summary>
        public IObservable<Func<string>> Description => _buildingToPlace
            .OnChangedAsObservable()
            .Localize(_ => () =>
            {
                var sb = new StringBuilder();

                // The first block holds the name in white, then the costs in white followed on the
                // same line by the cost modifications, then the description in the dark base
                // style, separated by blank lines.
                sb.Append($"{_buildingToPlace.Type.ToNameLocaKey().Localize().ToWhite()}\n\n" +
                          $"{_buildingToPlace.Costs.Localize().ToWhite()}   {_buildingToPlace.CostsModifications.Localize()}\n\n" +
                          $"{_buildingToPlace.Type.ToDescriptionLocaKey().Localize().ToBaseDark()}");

                // Coming-soon buildings stop after the description, so no limits, requirements,
                // disabling modifications or lore are shown for them.
                if (_buildingToPlace.ComingSoon)
                {
                    sb.Append($"\n\n{ComingSoonLocaKey.Localize()}");

                    return sb.ToString();
                }

                var limits = GetLimits();
                var requires = GetRequires();

                // One extra newline is added only when at least one list is non-empty, and each
                // present list then starts on its own line. For example, with a per-camp limit but
                // no requirements, the text gains "\n" followed by "\n" plus the formatted limit
                // line.
                if (limits.Count > 0 || requires.Count > 0)
                {
                    sb.Append("\n");

                    if (limits.Count > 0)
                    {
                        sb.Append($"\n{LimitLocaKey.Format(new { limits })}");
                    }

                    if (requires.Count > 0)
                    {
                        sb.Append($"\n{RequiresLocaKey.Format(new { requires })}");
                    }
                }

                // Disabling modifications follow on the next line, without a blank line before
                // them.
                if (_buildingToPlace.DisablingModifications.Any())
                {
                    sb.Append($"\n{_buildingToPlace.DisablingModifications.Localize()}");
                }

                // Lore closes every non-coming-soon tooltip after a blank line.
                sb.Append($"\n\n{_buildingToPlace.Type.ToLoreLocaKey().Localize().ToLore()}");

                return sb.ToString();
            });

        /// <summary>
        /// Collects requirement names in a fixed order: the required act, then the unlocked-outpost
        /// condition, then each required building type. The result is empty when none of these
        /// apply.
        /// </summary>
        private List<string> GetRequires()
        {
            var requires = new List<string>();

            if (_buildingToPlace.RequiresAct.HasValue)
            {
                requires.Add(_buildingToPlace.RequiresAct.Value.ToNameLocaKey().Localize());
            }

            // This entry appears only while the condition is unmet, so it is left out of tooltips
            // built after the condition is fulfilled.
            if (!_buildingToPlace.OutpostMustHaveBeenUnlockedFulfilled)
            {
                requires.Add(OneOutpostMustHaveBeenUnlockedLocaKey.Localize());
            }

            requires.AddRange(_buildingToPlace.Requires.Select(type => type.ToNameLocaKey().Localize()));

            return requires;
        }

        /// <summary>
        /// Collects placement limits in order: the per-camp count when the building has a limit,
        /// then the outpost-only rule, then the center-only rule.
        /// </summary>
        private List<string> GetLimits()
        {
            var limits = new List<string>();

            if (_buildingToPlace.HasLimit)
            {
                limits.Add(PerCampLocaKey.Format(new { limit = _buildingToPlace.Limit }));
            }

            if (_buildingToPlace.MustBeInOutpost)
            {
                limits.Add(MustBeInOutpostLocaKey.Localize());
            }

            if (_buildingToPlace.MustBePlacedInCenter)
            {
                limits.Add(MustBePlacedInCenterLocaKey.Localize());
            }

            return limits;
        }

        /// <summary>
        /// Recomputed on every change notification. The flag is true when the building cannot be
        /// placed.
        /// </summary>
        public IObservable<Tuple<string, bool>> CannotBePlacedClassName =>
            _buildingToPlace
                .OnChangedAsObservable()
                .Select(_ => Tuple.Create("cannot-be-placed", !_buildingToPlace.CanBePlaced));

        /// <summary>
        /// Clicks on a building that cannot be placed are ignored, so no click sound is posted and
        /// placement is not initiated. Otherwise the click sound is posted before placement of this
        /// type starts.
        /// </summary>
        public void Click()
        {
            if (!_buildingToPlace.CanBePlaced)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.uiClick);
            _placeBuildingService.Initiate(_buildingToPlace.Type);
        }
    }
}
