/*
 * Shows a highlight and border over a map quadrant while the camera is in strategy view and that
 * quadrant is the current one. Initialize stores the quadrant and its shape, moves the object to
 * the shape's center, builds both child visuals sized from the shape, then subscribes to
 * current-quadrant and strategy-view changes. Each event updates one of two flags and calls
 * UpdateEntity, which derives visibility from both flags together.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Maps.Shapes;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Util;
using RALVALOR.Game.Camera;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Quadrant
{
    public class QuadrantEntity : MonoBehaviour
    {
        private const FabricEventName QuadrantHoverSound = FabricEventName.QuadrantHover;
        
        [Header("Components")]
        [SerializeField] private QuadrantBorderEntity borderEntity;
        [SerializeField] private QuadrantHighlightEntity highlightEntity;

        private IQuadrant _quadrant;
        private IShape _shape;

        private bool _isInStrategyView;

        private bool _isQuadrantHovered;

        /// <summary>
        /// Set on every strategy-view change and cleared at the end of each UpdateEntity, so it
        /// affects only the update caused by that change.
        /// </summary>
        private bool _justEnteredStrategyView;
        
        public void Initialize(IQuadrant quadrant, IShape shape,
            IObservable<QuadrantId> currentQuadrantChangeObservable, IObservable<bool> strategyViewChangedObservable)
        {
            _quadrant = quadrant;
            _shape = shape;
            
            transform.position = _shape.Center.ToVector3();

            borderEntity.CreateMesh(gameObject, _quadrant.Id, QuadrantLength);
            highlightEntity.CreateMesh(gameObject, "Highlight", QuadrantLength);
            
            currentQuadrantChangeObservable
                .Subscribe(quadrantId =>
                {
                    // Every quadrant entity receives each change; only the one whose id matches
                    // becomes hovered, and all others hide.
                    _isQuadrantHovered = quadrantId == _quadrant.Id;
                    UpdateEntity();
                })
                .AddTo(this);

            strategyViewChangedObservable
                .Subscribe(inStrategyView =>
                {
                    _justEnteredStrategyView = true;
                    _isInStrategyView = inStrategyView;
                    UpdateEntity();
                })
                .AddTo(this);
        }

        private void UpdateEntity()
        {
            // The hover sound is skipped when visibility comes from a view change, so it plays
            // only when the current quadrant changes while already in strategy view.
            if (_isInStrategyView && _isQuadrantHovered)
            {
                if (!_justEnteredStrategyView)
                {
                    FabricEventManager.PostEvent(QuadrantHoverSound);
                }
                
                highlightEntity.Show();
                borderEntity.Show();
            }
            else
            {
                highlightEntity.Hide();
                borderEntity.Hide();
            }

            _justEnteredStrategyView = false;
        }

        /// <summary>
        /// Spread of the shape's R coordinates minus 10; for R from -30 to 30 this gives 60 - 10 =
        /// 50.
        /// </summary>
        private float QuadrantLength
        {
            get
            {
                var maxR = _shape.Positions.Max(p => p.R);
                var minR = _shape.Positions.Min(p => p.R);
                return maxR - minR - 10;
            }
        }
    }
}
