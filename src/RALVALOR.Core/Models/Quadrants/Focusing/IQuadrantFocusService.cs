using UnityEngine;

namespace RALVALOR.Core.Models.Quadrants.Focusing
{
    public interface IQuadrantFocusService
    {
        bool FocusingPossible { get; }
        KeyCode FocusNextHotKey { get; }
        KeyCode FocusPreviousHotKey { get; }
        void FocusNext();
        void FocusPrevious();
    }
}
