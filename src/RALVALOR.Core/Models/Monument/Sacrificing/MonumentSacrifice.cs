using System;
using RALVALOR.Core.Models.Agents;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Sacrificing
{
    public class MonumentSacrifice : IMonumentSacrifice
    {
        private readonly Subject<Unit> _started = new();
        private readonly Subject<Agent> _sacrificed = new();

        public Agent Victim { get; private set; }

        public IObservable<Unit> OnSacrificeStartedAsObservable()
        {
            return _started;
        }

        public IObservable<Agent> OnVictimSacrificedAsObservable()
        {
            return _sacrificed;
        }
    }
}
