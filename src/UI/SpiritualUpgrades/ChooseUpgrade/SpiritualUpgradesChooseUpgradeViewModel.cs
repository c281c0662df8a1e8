/*
 * Supplies the text, class names and choice actions for the screen where the next upgrade in an
 * ISpiritualUpgradeTree is picked. Display values are read from the tree on each access. The
 * description properties are Func<string>, so their text is built when invoked, not when the view
 * model is created. Each choice method plays a UI sound, applies the choice to the tree where
 * there is one, and then emits on OnChosen.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.SpiritualUpgrades.Definitions;
using RALVALOR.Core.Models.SpiritualUpgrades.Tree;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SpiritualUpgrades.ChooseUpgrade
{
    public class SpiritualUpgradesChooseUpgradeViewModel
    {
        private static readonly LocaKey ChooseLaterLocaKey = new(TableReferenceId.Ui, "spiritualUpgradesChooseUpgrade.ChoseLater");
        private static readonly LocaKey OrLocaKey = new(TableReferenceId.Ui, "spiritualUpgradesChooseUpgrade.Or");

        private readonly ISpiritualUpgradeTree _tree;
        /// <summary>
        /// Emits once for each call to any of the four choice methods; subscribers learn that a
        /// choice was made but not which one.
        /// </summary>
        private readonly ISubject<Unit> _onChosen = new Subject<Unit>();

        public SpiritualUpgradesChooseUpgradeViewModel(ISpiritualUpgradeTree tree)
        {
            _tree = tree;
        }

        /// <summary>
        /// The step is the count of chosen upgrades plus one, cast to the enum: with two chosen
        /// upgrades the value is 3, so Title and Description use the enum member whose underlying
        /// value is 3.
        /// </summary>
        private SpiritualUpgradesChooseUpgrade SpiritualUpgradesChooseUpgrade =>
            (SpiritualUpgradesChooseUpgrade)(_tree.ChosenUpgrades.Count() + 1);

        public string Title => SpiritualUpgradesChooseUpgrade.ToNameLocaKey(_tree.TreeType).Localize();
        public string Description => SpiritualUpgradesChooseUpgrade.ToDescriptionLocaKey(_tree.TreeType).Localize();

        public string BackgroundClassName => _tree.TreeType.ToKebabCase();
        public string NormalOrFinalClass => _tree.NextUpgradeIsFinal
            ? "final"
            : "normal";

        /// <summary>
        /// When the tree offers no options the name is an empty string, and Options.Value is not
        /// read.
        /// </summary>
        public string NormalOptionOneName =>
            _tree.Options.IsEmpty
                ? string.Empty
                : _tree.Options.Value.Item1.Definition.Type.ToNameLocaKey().Localize().ToAllcaps();

        /// <summary>
        /// The effect text and the lore text are joined with a blank line between them.
        /// </summary>
        public Func<string> NormalOptionOneDescription => () =>
            _tree.Options.IsEmpty
                ? string.Empty
                : _tree.Options.Value.Item1.Definition.LocalizedEffect() + "\n\n" +
                  _tree.Options.Value.Item1.Definition.Type.ToLoreLocaKey().Localize().ToLore();

        public string NormalOptionOneIconClass => _tree.Options.Value.Item1.Definition.Type.ToUssClassName();
        
        public string NormalOptionTwoIconClass => _tree.Options.Value.Item2.Definition.Type.ToUssClassName();

        public string NormalOptionTwoName =>
            _tree.Options.IsEmpty
                ? string.Empty
                : _tree.Options.Value.Item2.Definition.Type.ToNameLocaKey().Localize().ToAllcaps();

        public Func<string> NormalOptionTwoDescription => () =>
            _tree.Options.IsEmpty
                ? string.Empty
                : _tree.Options.Value.Item2.Definition.LocalizedEffect() + "\n\n" +
                  _tree.Options.Value.Item2.Definition.Type.ToLoreLocaKey().Localize().ToLore();

        public string FinalOptionName => _tree.FinalOption.Definition.Type.ToNameLocaKey().Localize();
        public Func<string> FinalOptionDescription => () => _tree.FinalOption.Definition.LocalizedEffect() + "\n\n" +
                                                             _tree.FinalOption.Definition.Type.ToLoreLocaKey().Localize().ToLore();
        public string FinalOptionIconClass => _tree.FinalOption.Definition.Type.ToUssClassName();

        public string ChooseLaterText => ChooseLaterLocaKey.Localize();

        public bool NextIsFinal => _tree.NextUpgradeIsFinal;

        public string OrText => OrLocaKey.Localize();

        public IObservable<Unit> OnChosen => _onChosen;

        /// <summary>
        /// The sound is posted first, the tree records the first option, and OnChosen fires last,
        /// after the tree has changed.
        /// </summary>
        public void ChooseFirst()
        {
            FabricEventManager.PostEvent(FabricEventName.UiMenuOpen);
            _tree.FirstOptionChosen();
            _onChosen.OnNext(Unit.Default);
        }

        public void ChooseSecond()
        {
            FabricEventManager.PostEvent(FabricEventName.UiMenuOpen);
            _tree.SecondOptionChosen();
            _onChosen.OnNext(Unit.Default);
        }

        public void ChooseFinal()
        {
            FabricEventManager.PostEvent(FabricEventName.UiMenuOpen);
            _tree.FinalChosen();
            _onChosen.OnNext(Unit.Default);
        }

        /// <summary>
        /// Plays the close sound instead of the open sound and leaves the tree untouched, so the
        /// chosen-upgrade count and the computed step stay the same.
        /// </summary>
        public void ChooseLater()
        {
            FabricEventManager.PostEvent(FabricEventName.UiMenuClose);
            _onChosen.OnNext(Unit.Default);
        }
    }
}
