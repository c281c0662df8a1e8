/*
 * Tracks the quadrant of the tile at the last focused position, starting at the home quadrant, and
 * offers it as a value and as a stream.
 */
using System;
using RALVALOR.Core.Models.Tiles;
using UniRx;

namespace RALVALOR.Core.Models.Quadrants
{
    public class CurrentQuadrantService : ICurrentQuadrantService
    {
        /// <summary>
        /// ReactiveProperty gives new subscribers the current value at once and emits only when the
        /// value actually changes.
        /// </summary>
        private readonly ReactiveProperty<QuadrantId> _currentQuadrantId = new(QuadrantIdRegister.Main);
        private readonly ITileService _tileService;

        public CurrentQuadrantService(ITileService tileService, IPositionService positionService)
        {
            _tileService = tileService;
            positionService.OnPositionFocusedAsObservable().Subscribe(Focus);
        }

        public QuadrantId CurrentQuadrantId => _currentQuadrantId.Value;

        public IObservable<QuadrantId> OnCurrentQuadrantIdChangedAsObservable()
        {
            return _currentQuadrantId;
        }

        private void Focus(Position position)
        {
            // Focusing a position with no tile, such as one off the map, keeps the previous
            // quadrant.
            if (_tileService.Exists(position))
            {
                _currentQuadrantId.Value = _tileService.Get(position).QuadrantId;
            }
        }
    }
}
