/*
 * Keeps a subject's sprites at the height that matches the water level of the tile it currently
 * stands on. On each position change the subscription switches to that tile's water-level stream
 * and skips repeated values. On the main thread it then slides the given transforms to the new
 * offset and toggles the underwater sprite mask. The subscription is tied to
 * GameObjectForUnderwaterMovement.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    public static class UnderwaterMoverExtensions
    {
        public static void InitializeUnderwaterMovement(this IUnderwaterMover underwaterMover,
            ISubject subject, IEnumerable<Transform> transformsToMove, ITileService tileService)
        {
            // Switch drops the previous tile's stream, so only changes on the current tile arrive.
            subject.OnCurrentPositionChangedAsObservable()
                .Select(position => tileService.Get(position).TileWater.OnWaterLevelChangedAsObservable())
                .Switch()
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(change =>
                {
                    // The third argument to SmoothAdjustYOffsets is zero with no movement running;
                    // otherwise it is a quarter of the movement's Duration, so a Duration of 4
                    // gives 1.
                    var duration = 0f;
                    if (subject.CurrentMovement != null)
                    {
                        duration += (subject.CurrentMovement.Value.Duration / 2f) * 0.5f;
                    }

                    // The second item of the change supplies the height offset, which is negated
                    // before being applied as the Y offset.
                    var newOffset = -change.Item2.GetHeightOffset();
                    
                    // The mask is switched on before the slide starts; when the slide completes it
                    // stays on only if the final offset is non-zero.
                    underwaterMover.UnderwaterSpriteMask.gameObject.SetActive(true);
                    transformsToMove.SmoothAdjustYOffsets(newOffset, 0.5f, duration,() =>
                    {
                        underwaterMover.UnderwaterSpriteMask.gameObject.SetActive(newOffset != 0);
                    });
                })
                .AddTo(underwaterMover.GameObjectForUnderwaterMovement);
        }
    }
}
