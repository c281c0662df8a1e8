/*
 * Serialized effect of a starting option, either a resource grant or a perk; CreateResult wraps it
 * for display.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using UnityEngine;

namespace RALVALOR.Core.Models.StartingChoices.Options.Effects
{
    [Serializable]
    public class StartingChoiceEffectDefinition
    {
        /// <summary>
        /// Only some fields count for a given type: ApplyDelayedEffects reads PerkType for Perk and
        /// reads ResourceType and Amount for every other type.
        /// </summary>
        [SerializeField] private StartingChoiceEffectType type;
        [SerializeField] private ResourceType resourceType;
        [SerializeField] private int amount;
        [SerializeField] private PerkType perkType;

        public StartingChoiceEffectType Type => type;

        public ResourceType ResourceType => resourceType;

        public int Amount => amount;

        public PerkType PerkType => perkType;

        public IStartingChoiceEffectResult CreateResult()
        {
            return new StartingChoiceEffectResult(this);
        }

        public LocaKey ToDescriptionLocaKey()
        {
            return type.ToDescriptionLocaKey();
        }
    }
}
