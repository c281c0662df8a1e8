/*
 * Holds the state every building type shares: its position, the single tile it stands on, its
 * area, tags, water, on/off switch and modifications context, plus subjects that report
 * destruction and focus requests. Construction fixes all position data. Destroy and Focus only
 * push notifications, and the building service, which subscribes when it places the building,
 * reacts to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building of the world on one tile. The building types derive from it.
    /// </summary>
    public abstract class Building : IBuilding, IFocusable
    {
        private readonly ReactiveProperty<bool> _canBeDestroyed;
        private readonly Subject<Unit> _destroyed = new();
        private readonly Subject<Unit> _focused = new();

        protected Building(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water)
        {
            Type = type;
            Center = center;
            QuadrantId = quadrantId;
            Water = water;
            // A building covers only its centre tile; the building service's occupancy checks go
            // through this list.
            Positions = new[] { center };
            ModificationsContext = new ModificationsContext(type, quadrantId);
            // Decided once from the runtime type: true only when the subclass implements
            // IDestroyableBuilding. This private field is not written again here, so the value
            // stays as construction set it.
            _canBeDestroyed = new ReactiveProperty<bool>(this is IDestroyableBuilding);
        }

        public BuildingType Type { get; }

        public Position Center { get; }

        public IReadOnlyList<Position> Positions { get; }

        public QuadrantId QuadrantId { get; }

        public virtual int AreaRadius => 0;

        /// <summary>
        /// Recomputed on each read, so a subclass that overrides AreaRadius changes it; with the
        /// default radius 0 it is empty.
        /// </summary>
        public IReadOnlyList<Position> Area => AreaAround(Center, AreaRadius);

        public Tags Tags { get; } = new();

        public ITileWater Water { get; }

        public Activatable Activatable { get; } = new();

        public bool Active => Activatable.Active;

        public virtual IObservable<bool> IsActuallyActive => Activatable.OnChangedAsObservable();

        public ModificationsContext ModificationsContext { get; }

        public bool CanBeDestroyed => _canBeDestroyed.Value;

        public IObservable<bool> OnCanBeDestroyedChangedAsObservable()
        {
            return _canBeDestroyed;
        }

        public void Destroy()
        {
            // The selection tag goes first, so listeners to the destroyed event, such as the
            // building service removing the building from its list, find it already unselected.
            Tags.Remove(Tag.Selected);
            _destroyed.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnDestroyedAsObservable()
        {
            return _destroyed;
        }

        /// <summary>
        /// Asks for the camera to go to the building.
        /// </summary>
        public void Focus()
        {
            _focused.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnFocusedAsObservable()
        {
            return _focused;
        }

        /// <summary>
        /// The positions at most the radius away from the centre, none for a radius of 0.
        /// </summary>
        public static IReadOnlyList<Position> AreaAround(Position center, int radius)
        {
            // A radius of 0 or less gives the empty array; a positive radius gives what Hexagon
            // yields around the centre, copied into a list.
            return radius > 0 ? center.Hexagon(radius).ToList() : Array.Empty<Position>();
        }

        public override string ToString()
        {
            return $"{Type} at {Center}";
        }
    }
}
