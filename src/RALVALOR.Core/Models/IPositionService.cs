using System;

namespace RALVALOR.Core.Models
{
    /// <summary>
    /// Where the player points and looks on the map.
    /// </summary>
    public interface IPositionService
    {
        /// <summary>
        /// The tile under the mouse pointer.
        /// </summary>
        void Hover(Position position);

        /// <summary>
        /// The tile in the middle of the camera's view.
        /// </summary>
        void Focus(Position position);

        IObservable<Position> OnPositionHoveredAsObservable();

        /// <summary>
        /// Each new tile in the middle of the camera's view.
        /// </summary>
        IObservable<Position> OnPositionFocusedAsObservable();
    }
}
