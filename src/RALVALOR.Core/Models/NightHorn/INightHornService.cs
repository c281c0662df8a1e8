using UnityEngine;

namespace RALVALOR.Core.Models.NightHorn
{
    public enum NightHornMode
    {
        Trigger
    }

    public interface INightHornService
    {
        KeyCode Hotkey { get; }
        void Toggle(NightHornMode mode);
    }
}
