/*
 * Ties a decoration to one tile and shows it only while that tile holds no building. Visibility is
 * re-emitted when a building is placed and again when that building is destroyed. A hole made in
 * the tile is reported as the decoration's destruction.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UniRx;

namespace RALVALOR.Core.Models.TileDecorations
{
    public class Decoration : IDecoration
    {
        private readonly ITile _tile;

        public Decoration(ITile tile, DecorationType type)
        {
            _tile = tile;
            Type = type;
        }

        public DecorationType Type { get; }

        public Position Center => _tile.Position;

        public bool IsVisible => _tile.Building.IsEmpty;

        public IObservable<bool> OnVisibilityChangedAsObservable()
        {
            // Switch follows only the newest building's destruction. StartWith makes placement
            // itself emit, so the first test sees false on placement and true on destroy.
            return _tile.OnBuildingPlacedOnTileAsObservable()
                .Select(building => building.OnDestroyedAsObservable().StartWith(Unit.Default))
                .Switch()
                .Select(_ => IsVisible);
        }

        public IObservable<Unit> OnDestroyedAsObservable()
        {
            return _tile.OnHoleMadeAsObservable();
        }
    }
}
