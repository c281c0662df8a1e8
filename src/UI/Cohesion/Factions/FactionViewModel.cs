/*
 * Exposes one faction's localized name, description, icon class and cluster. Its status, size and
 * strength change streams become a style class and formatted text. Status classes are the
 * kebab-case status names, and the same conversion is used to recognize them.
 */
using System;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using static RALVALOR.Core.Localization.LocalizationExtensions;

namespace RALVALOR.Game.UI.Cohesion.Factions
{
    public class FactionViewModel
    {
        private static readonly LocaKey MembersLocaKey = new (TableReferenceId.UiGame, "faction.members");
        private static readonly LocaKey StrengthLocaKey = new (TableReferenceId.UiGame, "faction.strength");
        
        private readonly IFaction _faction;
        
        public FactionViewModel(IFaction faction)
        {
            _faction = faction;
        }
        
        public string Name => _faction.Type.ToNameLocaKey().Localize();
        /// <summary>
        /// Deferred, so the description is localized each time the function is called.
        /// </summary>
        public Func<string> Description => () => _faction.Type.ToDescriptionLocaKey().Localize();
        public IObservable<string> StatusClassName => _faction.OnStatusChangedAsObservable()
            .Select(status => status.ToKebabCase(true));
        /// <summary>
        /// True only when the class name equals the kebab-case form of some FactionStatus value, so
        /// style classes unrelated to status never match.
        /// </summary>
        public bool RemoveStatusClassName(string className) =>
            Enums.GetValues<FactionStatus>().Any(status => className.Equals(status.ToKebabCase(true)));
        public string IconClassName => _faction.Type.ToIconClass();
        /// <summary>
        /// Each size change is formatted through the members key with a Size argument; Strength
        /// below works the same way with a Strength argument.
        /// </summary>
        public IObservable<string> Members => _faction.OnSizeChangedAsObservable()
            .Localize(size => MembersLocaKey.Format(new { Size = size }));
        public IObservable<string> Strength => _faction.OnStrengthChangedAsObservable()
            .Localize(strength => StrengthLocaKey.Format(new { Strength = strength }));
        public string ClusterType => _faction.Cluster.ToNameLocaKey().Localize();
    }
}
