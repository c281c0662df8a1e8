/*
 * A perk bound to its definition and, optionally, to one agent. Its texts are looked up with the
 * string keys built from the perk's type.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Perks.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Perks
{
    public class Perk : IPerk
    {
        public Perk(IPerkDefinition definition, int? agentId)
        {
            Definition = definition;
            AgentId = agentId;
        }

        public IPerkDefinition Definition { get; }

        public int? AgentId { get; }

        public string LocalizePerkTiming()
        {
            var key = Definition.Type.ToTimingLocaKey();
            // Returns an empty string when the table has no timing entry for this type.
            return LocalizerInstanceHolder.Instance.Exists(key) ? key.Localize() : string.Empty;
        }

        public string LocalizeEffect()
        {
            // Unlike the timing text, the effect key is localized without first checking that it
            // exists.
            return Definition.Type.ToEffectLocaKey().Localize();
        }

        public IObservable<IPerk> OnChangedAsObservable()
        {
            // Nothing here ever changes, so the stream yields this once and completes.
            return Observable.Return<IPerk>(this);
        }
    }
}
