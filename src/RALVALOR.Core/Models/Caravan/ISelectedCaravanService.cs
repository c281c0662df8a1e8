using UnityEngine;

namespace RALVALOR.Core.Models.Caravan
{
    public interface ICaravan
    {
    }

    public interface ISelectedCaravanService
    {
        ICaravan Selected { get; }
        KeyCode SelectNextHotKey { get; }
        KeyCode SelectPreviousHotKey { get; }
        void SelectNext();
        void SelectPrevious();
    }
}
