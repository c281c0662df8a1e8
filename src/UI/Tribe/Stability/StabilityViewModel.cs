/*
 * Turns an IStability into view-ready streams, each re-emitting whenever the stability changes:
 * the scale class name, the main tooltip, the cost tooltip shared by both buttons, and the
 * disabled class for each button. Tooltip text comes as functions, so the localizing happens when
 * a function is called rather than when the stream emits.
 */
using System;
using System.Text;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.Stability
{
    public class StabilityViewModel
    {
        /// <summary>
        /// Shown in red above the agent-loss text when either direction is blocked while changes
        /// cost agents.
        /// </summary>
        private static readonly LocaKey StabilityCannotBeChangedDueToNoSafeAgents =
            new LocaKey(TableReferenceId.Tribe, "stability.cannotBeChangedDueToNoSafeAgents");

        private readonly IStability _stability;

        public StabilityViewModel(IStability stability)
        {
            _stability = stability;
        }

        public string Title => UIExtensions.StabilityLabel;

        public IObservable<string> ScaleClassName =>
            _stability.OnChangedAsObservable()
                .Select(stability => stability.Value.ToScaleClassName());

        /// <summary>
        /// The tooltip sections come in a fixed order: label, value modifications,
        /// cannot-become-negative modifications, agent-loss modifications, then effects and the
        /// general description.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _stability.OnChangedAsObservable()
                .Localize(stability => () =>
                    UIExtensions.StabilityLabel.ToWhite()
                    + stability.ValueModifications.Localize().AddNewLineIfNotEmpty()
                    + stability.CannotBecomeNegativeModifications.Localize().AddNewLineIfNotEmpty()
                    + stability.ChangeCostsAgentLossModifications.Localize()
                        .AddNewLineIfNotEmpty() + $"\n\n{UIExtensions.TooltipsEffectsLabel}"
                    + $"\n{stability.LocalizeEffect()}"
                    + $"\n\n{UIExtensions.StabilityDescriptionLabel}");

        /// <summary>
        /// Uses the same ChangeCostsAgentLoss flag as the intents, so the tooltip describes the
        /// payment a click will actually make.
        /// </summary>
        public IObservable<Func<string>> ChangeDescription =>
            _stability.OnChangedAsObservable()
                .Localize(stability => () => stability.ChangeCostsAgentLoss
                    ? CreateAgentLossCostDescription(stability)
                    : CreateInfluenceCostDescription(stability));

        private static string CreateInfluenceCostDescription(IInfluenceableValue stability)
        {
            string costs = ResourceType.Influence.Localize(stability.ChangeCosts);
            string costModifications = stability.ChangeCostsModifications.Localize();
            return $"{costs}\n{costModifications.AddNewLineIfNotEmpty()}";
        }

        private static string CreateAgentLossCostDescription(IInfluenceableValue stability)
        {
            var result = new StringBuilder();
            // One tooltip serves both buttons, so one blocked direction is enough to show the
            // warning.
            if (!stability.CanBeDecremented || !stability.CanBeIncremented)
            {
                result.AppendLine($"{StabilityCannotBeChangedDueToNoSafeAgents.Localize().ToRed()}\n");
            }

            result.AppendLine($"{UIExtensions.AgentLossDescriptionLabel}");
            return $"{result}";
        }

        /// <summary>
        /// Emits the class name with a flag to apply it: CanBeIncremented false gives ("disabled",
        /// true), and true gives ("disabled", false).
        /// </summary>
        public IObservable<Tuple<string, bool>> CanBeIncrementedClassName =>
            _stability.OnChangedAsObservable()
                .Select(stability => Tuple.Create("disabled", !stability.CanBeIncremented));

        public IObservable<Tuple<string, bool>> CanBeDecrementedClassName =>
            _stability.OnChangedAsObservable()
                .Select(stability => Tuple.Create("disabled", !stability.CanBeDecremented));
    }
}
