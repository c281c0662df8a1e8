/*
 * Holds the positions of the altar and its pit and whether it is built; Build sets the flag once
 * and tells subscribers.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Altar
{
    public class MonumentAltar : IMonumentAltar
    {
        private readonly Subject<Unit> _built = new();

        public MonumentAltar(Position center, Position holeCenter)
        {
            Center = center;
            HoleCenter = holeCenter;
        }

        public Position Center { get; }

        public Position HoleCenter { get; }

        public bool IsBuilt { get; private set; }

        public void Build()
        {
            // Repeated calls do nothing, so the event fires at most once.
            if (!IsBuilt)
            {
                IsBuilt = true;
                _built.OnNext(Unit.Default);
            }
        }

        public IObservable<Unit> OnAltarBuiltAsObservable()
        {
            // A Subject keeps no past values: subscribers added after the build get nothing and
            // must read IsBuilt.
            return _built;
        }
    }
}
