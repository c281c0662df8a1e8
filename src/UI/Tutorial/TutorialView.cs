/*
 * Binds a tutorial's view model to its template: a style class while conditions are unfulfilled,
 * the description, and one child view per condition. It also sets the continue and finish buttons.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Tutorial
{
	public class TutorialView : View<TutorialViewModel>
	{
		[Inject]
		private ViewFactory<TutorialStepConditionView> _conditionViewFactory = default!;
		
		private VisualElement _root;
		private Label _descriptionsLabel;
		private VisualElement _conditionsContainer;
		private Button _continueButton;
		private Button _finishButton;

		protected override void Initialize()
		{
			_root = TemplateRoot.Q("root");
			_descriptionsLabel = TemplateRoot.Q<Label>("description");
			_conditionsContainer = TemplateRoot.Q("conditions");
			_continueButton = TemplateRoot.Q<Button>("continue-button");
			_finishButton = TemplateRoot.Q<Button>("finish-button");
		}

		public override IDisposable Bind(TutorialViewModel viewModel)
		{
			_root.BindClass(viewModel.NotAllConditionsFulfilledClassName).AddTo(this);
			// The description and continue caption are set once, not observed, so they only change
			// through a new Bind.
			_descriptionsLabel.text = viewModel.Description;

			// The factory builds one TutorialStepConditionView per condition view model in the
			// container.
			_conditionsContainer.Bind(viewModel.ConditionViewModels, _conditionViewFactory.Create).AddTo(this);

			_continueButton.text = viewModel.ContinueButtonCaption;
			_continueButton.Bind(viewModel.Continue).AddTo(this);
			_finishButton.Bind(viewModel.Finish).AddTo(this);

			return this;
		}
	}
}
