/*
 * Moves the camera between unlocked quadrants in id order and wraps around at either end. Each
 * call reads the unlocked set and the camera's current quadrant afresh, looks up the target
 * quadrant's center in the map shape, and asks the camera service to move there slowly. Focusing
 * needs at least two unlocked quadrants, and that flag is checked again after every quadrant
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Maps;
using UniRx;
using UnityEngine;

namespace RALVALOR.Core.Models.Quadrants.Focusing
{
    public class QuadrantFocusService : IQuadrantFocusService
    {
        private readonly IQuadrantService _quadrantService;
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly IMapShapeService _mapShapeService;
        private readonly ICameraRepositionService _cameraRepositionService;

        public QuadrantFocusService(IQuadrantService quadrantService, ICurrentQuadrantService currentQuadrantService, IMapShapeService mapShapeService,
            ICameraRepositionService cameraRepositionService)
        {
            _quadrantService = quadrantService;
            _currentQuadrantService = currentQuadrantService;
            _mapShapeService = mapShapeService;
            _cameraRepositionService = cameraRepositionService;
        }

        public bool FocusingPossible => _quadrantService.UnlockedQuadrants.Count() > 1;

        public KeyCode FocusNextHotKey => KeyCode.E;

        public KeyCode FocusPreviousHotKey => KeyCode.Q;

        public IObservable<bool> OnFocusingPossibleChangedAsObservable()
        {
            // Because OnAnyQuadrantChangedAsObservable merges streams that each start with their
            // quadrant, the first value arrives on subscription; after that, DistinctUntilChanged
            // passes only flips of the flag.
            return _quadrantService.OnAnyQuadrantChangedAsObservable().Select(_ => FocusingPossible).DistinctUntilChanged();
        }

        public void FocusNext()
        {
            Focus(1);
        }

        public void FocusPrevious()
        {
            Focus(-1);
        }

        /// <summary>
        /// Moves the camera to the center of the unlocked quadrant so many steps from the current one, in the order
        /// of the quadrant ids.
        /// </summary>
        private void Focus(int steps)
        {
            List<QuadrantId> unlocked = _quadrantService.UnlockedQuadrants.Select(quadrant => quadrant.Id).OrderBy(id => id).ToList();
            // With fewer than two unlocked quadrants there is nowhere else to go, so the camera
            // stays put.
            if (unlocked.Count < 2)
            {
                return;
            }

            int current = unlocked.IndexOf(_currentQuadrantService.CurrentQuadrantId);
            // The double modulo keeps the index in range for negative steps: with 3 unlocked and
            // current 0, a step of -1 gives (-1 % 3 + 3) % 3 = 2. If the current quadrant is not
            // unlocked, index 0 is chosen in either direction.
            QuadrantId target = unlocked[((current < 0 ? 0 : current + steps) % unlocked.Count + unlocked.Count) % unlocked.Count];
            _cameraRepositionService.RepositionSlow(_mapShapeService.Shape.GetQuadrant(target).Center);
        }
    }
}
