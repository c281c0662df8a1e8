/*
 * A do-nothing stage view: binding returns Disposable.Empty, and rebinding is ignored.
 */
using System;
using UniRx;

namespace RALVALOR.Game.UI.AgentsStage
{
    public class EmptyAgentsStageView : IRebindable<AgentsStageViewModel>
    {
        public IDisposable Bind(AgentsStageViewModel viewModel)
        {
            return Disposable.Empty;
        }

        public void Rebind(AgentsStageViewModel viewModel)
        {
        }
    }
}
