/*
 * Shows one basic trait of the selected agent as a fixed name label and a live value label whose
 * tooltip lists the trait's modifications. The view model turns the trait's change stream into
 * display strings and tooltip builders, and the view wires those streams to its two labels, tying
 * each subscription's lifetime to itself.
 */
using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class BasicTraitView : View<BasicTraitViewModel>
    {
        private Label _label;
        private Label _value;

        protected override void Initialize()
        {
            _label = TemplateRoot.Q<Label>("trait-label");
            _value = TemplateRoot.Q<Label>("trait-value");
        }

        public override System.IDisposable Bind(BasicTraitViewModel viewModel)
        {
            // The name is read once at bind time, so later changes to it are not reflected.
            _label.text = viewModel.Name;
            _value
                .Bind(viewModel.Value)
                .AddTo(this);

            _value
                .BindTooltip(viewModel.Description)
                .AddTo(this);

            return this;
        }
    }

    public class BasicTraitViewModel
    {
        private readonly BasicTraitType _type;
        private readonly IBasicTrait _basicTrait;

        public BasicTraitViewModel(
            BasicTraitType type,
            IBasicTrait basicTrait)
        {
            _type = type;
            _basicTrait = basicTrait;
        }

        public string Name => _type.ToNameLocaKey().Localize();

        /// <summary>
        /// Each change emission re-formats the trait's Value with default string formatting.
        /// </summary>
        public IObservable<string> Value =>
            _basicTrait.OnChangedAsObservable().Select(basicTrait => $"{basicTrait.Value}");

        /// <summary>
        /// The tooltip is passed as a function so the modification text is built when the function
        /// is called rather than on every change.
        /// </summary>
        public IObservable<System.Func<string>> Description => _basicTrait
            .OnChangedAsObservable()
            .Localize(basicTrait => () => basicTrait.Modifications.Localize());
    }
}
