/*
 * Renders one notification. Bind clears the root's severity classes before adding the current one
 * and sets the title and description text. It routes left clicks to the view model and toggles the
 * "clickable" class by whether the notification has a click action.
 */
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using RALVALOR.Game.Util.UiToolkit;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Notifications.Notification
{
	public class NotificationView : View<NotificationViewModel>
	{
		private VisualElement _root = null!;
		private Label        _titleLabel  = null!;
		private Label        _descriptionLabel = null!;

		protected override void Initialize()
		{
			_root             = TemplateRoot.Q("root");
			_titleLabel       = TemplateRoot.Q<Label>("title");
			_descriptionLabel = TemplateRoot.Q<Label>("description");
		}

		public override System.IDisposable Bind(NotificationViewModel viewModel)
		{
			// Removing every severity class first leaves only the current one, even if this
			// element was bound before.
			_root.RemoveFromClassList(viewModel.AllSeverityClassNames);
			_root.AddToClassList(viewModel.SeverityClassName);
			_root.AddToClassList(viewModel.NoDescriptionClassName);

			_titleLabel.text       = viewModel.Title;
			_descriptionLabel.text = viewModel.Description;

			_root.BindLeftClick(viewModel.ClickNotification)
			     .AddTo(this);

			_root.EnableInClassList(viewModel.ClickableClassName, viewModel.IsClickable);
			
			return this;
		}
	}
}
