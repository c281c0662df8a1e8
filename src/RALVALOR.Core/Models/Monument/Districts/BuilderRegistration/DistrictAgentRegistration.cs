/*
 * Passes each registered agent id straight on to the current subscribers; it keeps no record, so
 * later subscribers miss earlier registrations.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Monument.Districts.BuilderRegistration
{
    public class DistrictAgentRegistration : IDistrictAgentRegistration
    {
        private readonly Subject<int> _builderRegistered = new();

        public void Register(int agentId)
        {
            _builderRegistered.OnNext(agentId);
        }

        public IObservable<int> OnBuilderRegisteredAsObservable()
        {
            return _builderRegistered;
        }
    }
}
