using System;
using UniRx;

namespace RALVALOR.Core.Models
{
    public class PositionService : IPositionService
    {
        private readonly Subject<Position> _hovered = new();

        public Position Focused { get; private set; }

        public void Hover(Position position) => _hovered.OnNext(position);

        public void Focus(Position position) => Focused = position;

        public IObservable<Position> OnPositionHoveredAsObservable() => _hovered.DistinctUntilChanged();
    }
}
