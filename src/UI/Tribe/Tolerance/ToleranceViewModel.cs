/*
 * Turns an ITolerance into view-ready streams that re-emit on each tolerance change: the scale
 * class name, the main tooltip, the cost tooltip shared by both buttons, and each button's
 * disabled class. It also reads the agent interaction service, whose tolerance base value appears
 * in the main tooltip. Tooltips come as functions that build and localize their text when called.
 */
using System;
using System.Text;
using RALVALOR.Core.AgentBehaviour.Interactions;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.Tribe.Tolerance
{
    public class ToleranceViewModel
    {
        /// <summary>
        /// Label placed before the interaction service's tolerance base value in the main tooltip.
        /// </summary>
        private static readonly LocaKey ToleranceInteractionLabel =
            new LocaKey(TableReferenceId.Tribe, "tolerance.interactionLabel");

        private static readonly LocaKey ToleranceCannotBeChangedDueToNoSafeAgents =
            new LocaKey(TableReferenceId.Tribe, "tolerance.cannotBeChangedDueToNoSafeAgents");

        private readonly IAgentInteractionService _agentInteractionService;
        private readonly ITolerance _tolerance;

        public ToleranceViewModel(IAgentInteractionService agentInteractionService, ITolerance tolerance)
        {
            _agentInteractionService = agentInteractionService;
            _tolerance = tolerance;
        }

        public string Title => UIExtensions.ToleranceLabel;

        public IObservable<string> ScaleClassName =>
            _tolerance.OnChangedAsObservable()
                .Select(tolerance => tolerance.Value.ToScaleClassName());

        /// <summary>
        /// Unlike the stability tooltip, this one has no agent-loss modifications section, but it
        /// adds the interaction value line after the effects.
        /// </summary>
        public IObservable<Func<string>> Description =>
            _tolerance.OnChangedAsObservable()
                .Localize(tolerance => () =>
                {
                    string result = UIExtensions.ToleranceLabel.ToWhite();
                    result += tolerance.ValueModifications.Localize()
                        .AddNewLineIfNotEmpty();
                    result += tolerance.CannotBecomeNegativeModifications.Localize()
                        .AddNewLineIfNotEmpty();
                    result += "\n\n" + UIExtensions.TooltipsEffectsLabel;
                    result += "\n" + tolerance.LocalizeEffect();
                    // The base value is read each time the function runs, not only when the
                    // tolerance changes, and is passed to Colorize with the "0.00" pattern.
                    result += $"\n{ToleranceInteractionLabel.Localize()}: {_agentInteractionService.ToleranceBaseValue.Colorize("0.00")}";
                    result += "\n\n" + UIExtensions.ToleranceDescriptionLabel;
                    return result;
                });

        /// <summary>
        /// Picks agent-loss or influence cost text by ChangeCostsAgentLoss, checked again each time
        /// the tooltip function runs.
        /// </summary>
        public IObservable<Func<string>> ChangeDescription =>
            _tolerance.OnChangedAsObservable()
                .Localize(tolerance => () => tolerance.ChangeCostsAgentLoss
                    ? CreateAgentLossCostDescription(tolerance)
                    : CreateInfluenceCostDescription(tolerance));

        private static string CreateInfluenceCostDescription(IInfluenceableValue tolerance)
        {
            // Influence cost line first, then any modifications to that cost.
            string costs = ResourceType.Influence.Localize(tolerance.ChangeCosts);
            string costModifications = tolerance.ChangeCostsModifications.Localize();
            return $"{costs}\n{costModifications.AddNewLineIfNotEmpty()}";
        }

        private static string CreateAgentLossCostDescription(IInfluenceableValue tolerance)
        {
            var result = new StringBuilder();
            // Either blocked direction triggers the red warning, since both buttons show this one
            // text.
            if (!tolerance.CanBeDecremented || !tolerance.CanBeIncremented)
            {
                result.AppendLine($"{ToleranceCannotBeChangedDueToNoSafeAgents.Localize().ToRed()}\n");
            }

            result.AppendLine($"{UIExtensions.AgentLossDescriptionLabel}");
            return $"{result}";
        }

        /// <summary>
        /// CanBeIncremented false yields ("disabled", true), which the view applies as the button's
        /// disabled class.
        /// </summary>
        public IObservable<Tuple<string, bool>> CanBeIncrementedClassName =>
            _tolerance.OnChangedAsObservable()
                .Select(tolerance => Tuple.Create("disabled", !tolerance.CanBeIncremented));

        public IObservable<Tuple<string, bool>> CanBeDecrementedClassName =>
            _tolerance.OnChangedAsObservable()
                .Select(tolerance => Tuple.Create("disabled", !tolerance.CanBeDecremented));
    }
}
