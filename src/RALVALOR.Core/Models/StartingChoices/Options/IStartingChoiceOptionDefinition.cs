/*
 * Describes one starting option as serialized data behind a read-only interface: its id, icon and
 * effects, plus the key of its localized name, which is built from the id.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.StartingChoices.Options.Effects;
using UnityEngine;

namespace RALVALOR.Core.Models.StartingChoices.Options
{
    public interface IStartingChoiceOptionDefinition
    {
        /// <summary>
        /// StartingChoiceService finds options by this id, and the name key is formed from it.
        /// </summary>
        string OptionId { get; }

        Sprite Icon { get; }

        IReadOnlyList<StartingChoiceEffectDefinition> Effects { get; }
    }

    [Serializable]
    public class StartingChoiceOptionDefinition : IStartingChoiceOptionDefinition
    {
        [SerializeField] private string optionId;
        [SerializeField] private Sprite icon;
        [SerializeField] private List<StartingChoiceEffectDefinition> effects = new();

        public string OptionId => optionId;

        public Sprite Icon => icon;

        public IReadOnlyList<StartingChoiceEffectDefinition> Effects => effects;
    }

    public static class StartingChoiceOptionDefinitionExtensions
    {
        public static LocaKey ToNameLocaKey(this IStartingChoiceOptionDefinition definition)
        {
            // An option id of x gives the key startingOption.x.name in the settings table.
            return new LocaKey(TableReferenceId.Settings, $"startingOption.{definition.OptionId}.name");
        }
    }
}
