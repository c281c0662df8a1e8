using System;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// Something of the map the mouse pointer can rest on.
    /// </summary>
    public interface IHoverable
    {
        /// <summary>
        /// Whether it is hovered: at once on subscription, then at each change.
        /// </summary>
        IObservable<bool> OnHoveredStateChanged();
    }
}
