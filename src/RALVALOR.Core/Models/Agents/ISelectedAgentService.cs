using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Core.Models.Agents
{
    public interface ISelectedAgentService
    {
        Optional<Agent> SelectedAgent { get; }
        KeyCode SelectNextHotKey { get; }
        KeyCode SelectPreviousHotKey { get; }
        void SelectNext();
        void SelectPrevious();
    }
}
