using System;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Altar
{
    /// <summary>
    /// The altar of the monument with the pit beside it.
    /// </summary>
    public interface IMonumentAltar
    {
        Position Center { get; }

        Position HoleCenter { get; }

        bool IsBuilt { get; }

        void Build();

        IObservable<Unit> OnAltarBuiltAsObservable();
    }
}
