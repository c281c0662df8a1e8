/*
 * Splits the buildings to place into left and right columns of button view models for the
 * buildings panel. A fixed table assigns each building type a column, and only visible buildings
 * are kept. Each column is then padded with empty placeholder buttons up to twelve slots. The
 * title is the localized, all-caps name of the Buildings element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;

namespace RALVALOR.Game.UI.Buildings
{
    public class BuildingsViewModel
    {
        /// <summary>
        /// The column a building button is placed in.
        /// </summary>
        private enum Position
        {
            Left,
            Right
        }

        private readonly IPlaceBuildingService _placeBuildingService;
        private readonly IUIHighlightService _uiHighlightService;
        private readonly IList<IBuildingToPlace> _buildingsToPlace;

        public BuildingsViewModel(IPlaceBuildingService placeBuildingService, IUIHighlightService uiHighlightService, IList<IBuildingToPlace> buildingsToPlace)
        {
            _placeBuildingService = placeBuildingService;
            _uiHighlightService = uiHighlightService;
            _buildingsToPlace = buildingsToPlace;
        }

        public string Title => UIElementId.Buildings.ToNameLocaKey().Localize().ToAllcaps();

        /// <summary>
        /// Both column properties rebuild their lists on every read, so they reflect the list
        /// contents and IsVisible flags at the time of reading.
        /// </summary>
        public IEnumerable<IBuildingButtonViewModel> BuildingButtonsLeftViewModels => GetBuildingButtonViewModels(Position.Left);

        public IEnumerable<IBuildingButtonViewModel> BuildingButtonsRightViewModels => GetBuildingButtonViewModels(Position.Right);

        private IEnumerable<IBuildingButtonViewModel> GetBuildingButtonViewModels(Position position)
        {
            // Filters by column before visibility and keeps the order of the source list. The
            // ToList call is needed so the count can be used for padding below.
            var models = _buildingsToPlace
                         .Where(buildingToPlace => GetPosition(buildingToPlace.Type) == position)
                         .Where(buildingToPlace => buildingToPlace.IsVisible)
                         .Select<IBuildingToPlace, IBuildingButtonViewModel>(buildingToPlace => new BuildingButtonViewModel(_placeBuildingService, _uiHighlightService, buildingToPlace))
                         .ToList();

            // Pads the column to 12 entries; for example, 9 matching buildings get 3 empty
            // buttons. If more than 12 buildings match, the count passed to Enumerable.Range is
            // negative and it throws ArgumentOutOfRangeException.
            models.AddRange(Enumerable.Range(0, 12 - models.Count).Select(_ => new EmptyBuildingButtonViewModel()));

            return models;
        }

        /// <summary>
        /// Maps each building type to its column. Any type not listed here falls to the left
        /// column.
        /// </summary>
        private Position GetPosition(BuildingType type)
        {
            return type switch
            {
                BuildingType.Tent => Position.Right,
                BuildingType.Inn => Position.Right,
                BuildingType.FireCircle => Position.Right,
                BuildingType.Wall => Position.Right,
                BuildingType.WatchTower => Position.Right,
                BuildingType.PopcornMachine => Position.Left,
                BuildingType.Shower => Position.Left,
                BuildingType.Radio => Position.Left,
                BuildingType.Brewery => Position.Right,
                BuildingType.SquallCasino => Position.Left,
                BuildingType.FoodTruck => Position.Right,
                BuildingType.TPool => Position.Left,
                BuildingType.GTV => Position.Right,
                BuildingType.Church => Position.Left,
                BuildingType.Stage => Position.Left,
                BuildingType.RefinedSquallMachine => Position.Left,
                BuildingType.AssemblyMachine => Position.Left,
                BuildingType.SquallMachine => Position.Left,
                BuildingType.Mine => Position.Right,
                BuildingType.MinelayerLoader => Position.Right,
                BuildingType.Excavator => Position.Right,
                BuildingType.Dragline => Position.Right,
                BuildingType.BucketEscalator => Position.Right,
                BuildingType.Granary => Position.Right,
                BuildingType.Stockpile => Position.Right,
                BuildingType.SpiritLodge => Position.Right,
                BuildingType.TradePost => Position.Right,
                BuildingType.ExplorerPlatform => Position.Right,
                BuildingType.ShepherdsGateway => Position.Right,
                BuildingType.Beacon => Position.Right,
                BuildingType.FloodBarrier => Position.Right,
                _ => Position.Left
            };
        }
    }
}
