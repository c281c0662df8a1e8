/*
 * Binds one tutorial step condition to its template, toggling a fulfilled style class and the
 * caption text. The bindings are owned by the view itself.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tutorial
{
	public class TutorialStepConditionView : View<ITutorialStepConditionViewModel>
	{
		private Label _captionLabel;
		private VisualElement _root;

		protected override void Initialize()
		{
			_root = TemplateRoot.Q("root");
			_captionLabel = TemplateRoot.Q<Label>("caption");
		}

		public override IDisposable Bind(ITutorialStepConditionViewModel viewModel)
		{
			_root.BindClass(viewModel.FulfilledClassName).AddTo(this);
			_captionLabel.Bind(viewModel.Caption).AddTo(this);
			return this;
		}
	}
}
