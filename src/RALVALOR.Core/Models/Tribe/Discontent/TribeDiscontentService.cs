using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Discontent
{
    public class TribeDiscontentService : ITribeDiscontentService
    {
        private readonly IAgentService _agentService;
        private readonly TribeDiscontent _discontent;

        public TribeDiscontentService(IAgentService agentService, TribeModifiers modifiers)
        {
            _agentService = agentService;
            _discontent = new TribeDiscontent(modifiers.DiscontentModifications);
        }

        public ITribeDiscontent Discontent => _discontent;

        public void DoTick()
        {
            _discontent.Update(_agentService.ActiveAgentsSnapshot);
        }

        private class TribeDiscontent : ITribeDiscontent
        {
            private readonly Subject<ITribeDiscontent> _changed = new();
            private Dictionary<NeedType, float> _needs = new();

            public TribeDiscontent(IModifications modifications)
            {
                Modifications = modifications;
            }

            public float Discontent { get; private set; }

            public int EnabledNeeds => _needs.Count;

            public IModifications Modifications { get; }

            public IEnumerable<NeedType> GetEnabledNeeds() => _needs.Keys;

            public float GetNeedValue(NeedType needType)
            {
                return _needs.TryGetValue(needType, out float value) ? value : 0f;
            }

            public void Update(IReadOnlyList<Agent> agents)
            {
                float discontent = agents.Select(agent => agent.Discontent.Value).DefaultIfEmpty(0f).Average();
                Dictionary<NeedType, float> needs = Enums.GetValues<NeedType>()
                    .Select(type => agents.Select(agent => agent.Needs.ByType(type)).Where(need => need.Enabled).ToList())
                    .Where(needs => needs.Count > 0)
                    .ToDictionary(needs => needs[0].Type, needs => (float)needs.Average(need => need.Value));
                if (discontent.Equals(Discontent) && needs.Count == _needs.Count &&
                    needs.All(pair => _needs.TryGetValue(pair.Key, out float value) && value.Equals(pair.Value)))
                {
                    return;
                }

                Discontent = discontent;
                _needs = needs;
                _changed.OnNext(this);
            }

            public IObservable<ITribeDiscontent> OnChangedAsObservable() => _changed.StartWith(this);
        }
    }
}
