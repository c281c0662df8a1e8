using System;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The member the player selected (by giving it <see cref="Tag.Selected"/>).
    /// </summary>
    public interface ISelectedAgentService
    {
        Optional<Agent> SelectedAgent { get; }

        KeyCode SelectNextHotKey { get; }

        KeyCode SelectPreviousHotKey { get; }

        void SelectNext();

        void SelectPrevious();

        /// <summary>
        /// The selection now, then each new one.
        /// </summary>
        IObservable<Optional<Agent>> OnAgentSelectedAsObservable();
    }
}
