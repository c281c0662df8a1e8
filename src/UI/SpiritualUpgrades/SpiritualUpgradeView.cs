/*
 * Shows one slot of an upgrade tree as a button whose state classes, label, icon class and tooltip
 * follow the slot view model's streams, with each subscription tied to the view that Bind returns.
 */
using System;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
    public class SpiritualUpgradeView : View<SpiritualUpgradeViewModel>
    {
        private Label _unlockLabel;
        private VisualElement _spiritualUpgradeIcon;
        private Button _unlockButton;
        
        protected override void Initialize()
        {
            // The template root itself must be the Button; the cast throws if the template's root
            // is another element type.
            _unlockButton = (Button)TemplateRoot;
            _unlockLabel = TemplateRoot.Q<Label>("unlock-label");
            _spiritualUpgradeIcon = TemplateRoot.Q("spiritual-upgrade-icon");
        }

        public override IDisposable Bind(SpiritualUpgradeViewModel viewModel)
        {
            TemplateRoot.BindClasses(viewModel.UpgradeClassNames).AddTo(this);
            _unlockButton.Bind(viewModel.ChooseUpgrade).AddTo(this);
            _unlockLabel.Bind(viewModel.UnlockText).AddTo(this);
            _spiritualUpgradeIcon.BindClass(viewModel.UpgradeIconClassName).AddTo(this);
            _spiritualUpgradeIcon.BindTooltip(viewModel.UpgradeDescription).AddTo(this);
            
            return this;
        }
    }
}
