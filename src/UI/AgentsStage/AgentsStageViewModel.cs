/*
 * Carries the agents to stage and the background they are shown on. A fixed list is wrapped in
 * Observable.Return, which emits it once to each subscriber and then completes.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Backgrounds;
using UniRx;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class AgentsStageViewModel
    {
        public AgentsStageViewModel(IList<Agent> agents, BackgroundId backgroundId) : this(Observable.Return(agents), backgroundId)
        {
        }

        public AgentsStageViewModel(IObservable<IList<Agent>> agents, BackgroundId backgroundId)
        {
            BackgroundId = backgroundId;
            Agents = agents;
        }

        public IObservable<IList<Agent>> Agents { get; }
        public BackgroundId BackgroundId { get; }
    }
}
