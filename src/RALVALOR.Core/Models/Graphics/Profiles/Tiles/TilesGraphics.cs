/*
 * Holds the tiles' change for the profile in effect. Subscribers get only later changes, not the
 * starting value.
 */
using System;

namespace RALVALOR.Core.Models.Graphics.Profiles.Tiles
{
    public class TilesGraphics
    {
        internal GraphicsValue<TilesGraphicsChange> Change { get; } = new(new TilesGraphicsChange());

        public IObservable<TilesGraphicsChange> OnTileColorChangedAsObservable() => Change.OnChangedAsObservable();
    }
}
