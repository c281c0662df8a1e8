using UnityEngine;

namespace RALVALOR.Core.Models.GlobalFireControl
{
    public interface IGlobalFireControlService
    {
        KeyCode Hotkey { get; }
        void Toggle();
    }
}
