using System;
using UniRx;

namespace RALVALOR.Core.Models.TileDecorations
{
    /// <summary>
    /// A bush, rock, reed, mushroom or ruin that decorates a tile.
    /// </summary>
    public interface IDecoration
    {
        DecorationType Type { get; }

        Position Center { get; }

        /// <summary>
        /// Whether it shows: not while a building stands on its tile.
        /// </summary>
        bool IsVisible { get; }

        IObservable<bool> OnVisibilityChangedAsObservable();

        /// <summary>
        /// When its tile is punched out.
        /// </summary>
        IObservable<Unit> OnDestroyedAsObservable();
    }
}
