/*
 * Takes one victim through a two-step sacrifice. Lead marks the victim. The first Offer puts it on
 * the bridge and announces the start. The next Offer clears the leading flag, reports the victim
 * and makes it die.
 */
using System;
using RALVALOR.Core.Models.Agents;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Sacrificing
{
    public class MonumentSacrifice : IMonumentSacrifice
    {
        private readonly Subject<Unit> _started = new();
        private readonly Subject<Agent> _sacrificed = new();
        private bool _leading;
        private bool _onTheBridge;

        public Agent Victim { get; private set; }

        public bool IsLeading(Agent agent)
        {
            return _leading && Victim == agent;
        }

        public void Lead(Agent victim)
        {
            Victim = victim;
            _leading = true;
            // Leading someone new resets the bridge step, so the next Offer starts the sacrifice
            // again rather than finishing it.
            _onTheBridge = false;
        }

        public void Offer()
        {
            if (!_onTheBridge)
            {
                _onTheBridge = true;
                _started.OnNext(Unit.Default);
                return;
            }

            // Victim stays set after death; only the leading flag is cleared, so IsLeading turns
            // false.
            _leading = false;
            _sacrificed.OnNext(Victim);
            Victim.Die();
        }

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
