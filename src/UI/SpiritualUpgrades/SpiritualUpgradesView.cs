/*
 * Builds the upgrades screen for three trees, red, yellow and green. Each tree is drawn by a tree
 * view plus a separate background view, both found by name in the template. Bind sets the
 * localized title and binds each of the six child views to a view model taken from the screen view
 * model. Every child binding is added to this view, so disposing the returned view releases them
 * together.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SpiritualUpgrades
{
    public class SpiritualUpgradesView : View<SpiritualUpgradesViewModel>
    {
        private Label _titleLabel;
        private VisualElement _spiritualTreeRed;
        private VisualElement _spiritualTreeBackgroundRed;
        private VisualElement _spiritualTreeYellow;
        private VisualElement _spiritualTreeBackgroundYellow;
        private VisualElement _spiritualTreeGreen;
        private VisualElement _spiritualTreeBackgroundGreen;
        
        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("title");
            _spiritualTreeRed = TemplateRoot.Q("spiritual-tree-red");
            _spiritualTreeBackgroundRed = TemplateRoot.Q("tree-bg-red");
            _spiritualTreeYellow = TemplateRoot.Q("spiritual-tree-yellow");
            _spiritualTreeBackgroundYellow = TemplateRoot.Q("tree-bg-yellow");
            _spiritualTreeGreen = TemplateRoot.Q("spiritual-tree-green");
            _spiritualTreeBackgroundGreen = TemplateRoot.Q("tree-bg-green");
        }
        
        public override IDisposable Bind(SpiritualUpgradesViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            // Each property read on the view model creates a new child view model, so every child
            // view is bound to its own instance.
            _spiritualTreeRed.As<SpiritualUpgradesTreeView>().Bind(viewModel.RedUpgradesTreeViewModel).AddTo(this);
            _spiritualTreeBackgroundRed.As<SpiritualUpgradesTreeBackgroundView>().Bind(viewModel.RedUpgradesTreeBackgroundViewModel).AddTo(this);
            _spiritualTreeYellow.As<SpiritualUpgradesTreeView>().Bind(viewModel.YellowUpgradesTreeViewModel).AddTo(this);
            _spiritualTreeBackgroundYellow.As<SpiritualUpgradesTreeBackgroundView>().Bind(viewModel.YellowUpgradesTreeBackgroundViewModel).AddTo(this);
            _spiritualTreeGreen.As<SpiritualUpgradesTreeView>().Bind(viewModel.GreenUpgradesTreeViewModel).AddTo(this);
            _spiritualTreeBackgroundGreen.As<SpiritualUpgradesTreeBackgroundView>().Bind(viewModel.GreenUpgradesTreeBackgroundViewModel).AddTo(this);
            
            return this;
        }
    }
}
