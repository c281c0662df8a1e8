/*
 * A perk definition marked hidden through IHiddenPerk, otherwise unchanged.
 */
using System;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    [Serializable]
    public class HiddenPerkDefinition : PerkDefinition, IHiddenPerk
    {
    }
}
