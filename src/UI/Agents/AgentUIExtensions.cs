/*
 * Turns an agent's reactive state into observable strings for the UI: a status line, colourised
 * fear and discontent values, tooltip texts, perk icon view models and a debug label. The tooltip
 * methods emit Func<string> instead of strings. The text is therefore built only when the function
 * is invoked, and it reads the agent's fear, needs and modifications at that moment. The debug
 * methods read GameSettings.ShowAgentDebugInformation once, when they are called, and return a
 * single constant value if it is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RALVALOR.Core;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Perks;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Icons.Perks;
using UniRx;

namespace RALVALOR.Game.UI.Agents
{
    public static class AgentUIExtensions
    {
        public static IObservable<string> GetStatus(this Agent agent)
        {
            // CombineLatest emits only after both the building and the behaviour step streams have
            // produced a value, then again on every change of either.
            return agent
                .GetAssignedBuilding()
                .CombineLatest(agent.GetBehaviourStep(), Tuple.Create)
                .Select(tuple =>
                {
                    (var assignedBuilding, var behaviourStep) = tuple;
                    return new[] { assignedBuilding, behaviourStep }.JoinNonEmpty(", ");
                });
        }
        
        private static IObservable<string> GetAssignedBuilding(this Agent agent)
        {
            // An agent without a building maps to an empty string through OrElse, not to null.
            return agent.OnAssignedBuildingChangedAsObservable().Localize(building => building
                    .Map(b => b.Type.ToNameLocaKey().Localize())
                    .OrElse(string.Empty));
        }
        
        public static IObservable<string> GetFearValue(this Agent agent)
        {
            return agent.Fear.OnValueChangedAsObservable().Select(value => value.ColorizeFear());
        }
        
        public static IObservable<Func<string>> GetFearDescription(this Agent agent)
        {
            // Fear.Change is multiplied by 20 and shown against the period LocalizeExact(20)
            // yields, so a change of 0.5 shows as 10; gain modifications are listed only while
            // Change is positive.
            return agent.Fear.OnValueChangedAsObservable().Localize(_ => () => (string)UIExtensions.FearLabel.ToWhite() +
                                                                             "\n" + UIExtensions.TooltipsChangesLabel + ": " +
                                                                             (agent.Fear.Change * 20f).ColorizeFearChange() +
                                                                             (" / " + TimeLocalisationExtensions.LocalizeExact(20)).ToBaseDark() +
                                                                             "\n" +
                                                                             ((agent.Fear.Change > 0)
                                                                                 ? agent.Fear.FearGainModifications.Localize().AddNewLineIfNotEmpty() + "\n"
                                                                                 : string.Empty) + "\n" + UIExtensions.TooltipsFromLabel +
                                                                             "\n" + UIExtensions.FearBaseLabel + ": " + agent.Fear.BaseValue.ColorizeFear() +
                                                                             agent.Fear.Modifications.Localize().AddNewLineIfNotEmpty() +
                                                                             "\n\n" +
                                                                             UIExtensions.AgentFearDescriptionLabel);
        }
        
        public static IObservable<string> GetDiscontentValue(this Agent agent)
        {
            return agent.Discontent.OnValueChangedAsObservable().Select(value => value.ColorizeDiscontent());
        }
        
        public static IObservable<Func<string>> GetDiscontentDescription(this Agent agent)
        {
            return agent.Discontent.OnValueChangedAsObservable()
                .Localize(_ => () =>
                {
                    var sb = new StringBuilder();
                    sb.Append(((string)UIExtensions.DiscontentLabel).ToWhite() +
                              "\n" +
                              "\n" + UIExtensions.TooltipsFromLabel);
                    // The same enabled-needs value is passed both to the fraction and to its
                    // colouring, so each need's share and its colour are scaled alike.
                    var enabledNeedsCount = agent.Needs.EnabledNeeds;
                    foreach (var need in agent.Needs.GetEnabledNeeds())
                    {
                        sb.Append("\n" + need.Type.ToNameLocaKey().Localize() + ": "
                                  + need.Value.NeedToDiscontentFraction(enabledNeedsCount)
                                      .ColorizeDiscontentFromNeed(enabledNeedsCount));
                    }
                    sb.Append(agent.Discontent.Modifications.Localize().AddNewLineIfNotEmpty());
                    sb.Append("\n\n" + UIExtensions.AgentDiscontentDescriptionLabel);
                    return sb.ToString();
                });
        }

        public static IObservable<IEnumerable<PerkIconViewModel>> GetPerkViewModels(this Agent agent, IPerkService perkService)
        {
            // Each perk service change re-queries the agent's perks and groups them by type,
            // giving one view model per grouped element; the LINQ Select is deferred, so every
            // enumeration creates new view models.
            return perkService.OnChangesAsObservable().Select(_ => perkService.FindAllByAgentId(agent.Id).GroupByType().Select(perk => new PerkIconViewModel(perk)));
        }

        public static IObservable<bool> GetDebugLabelVisible(this IUIElementService uiElementService)
        {
            // The setting is checked only at call time; turning it on later does not change a
            // stream already returned.
            if (!GameSettings.ShowAgentDebugInformation)
            {
                return Observable.Return(false);
            }
            return uiElementService.OnUIElementStateChangedAsObservable(UIElementId.DebugLabelAgents);
        }

        public static IObservable<string> GetDebugLabelContent(this Agent agent)
        {
            if (!GameSettings.ShowAgentDebugInformation)
            {
                return Observable.Return(String.Empty);
            }
            // On each interaction-stats change the label is rebuilt from the current counters:
            // total/attempts, then positive in green, neutral, and negative in red.
            return agent.OnInteractionStatsChangedAsObservable().Select(
                _ =>
                {
                    return
                        $"Interactions: {agent.NumberOfInteractions}/{agent.NumberOfInteractionAttempts} (Total/Attempts) " +
                        $"{agent.NumberOfPositiveInteractions.ToString().ToGreen()}/{agent.NumberOfNeutralInteractions}/" +
                        $"{agent.NumberOfNegativeInteractions.ToString().ToRed()}";
                });
        }
    }
}
