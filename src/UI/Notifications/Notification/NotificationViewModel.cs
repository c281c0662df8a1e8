/*
 * Adapts one notification for display. Title and description come from keys derived from the
 * definition id, formatted with the notification's context passed as an anonymous object.
 * Severity, whether a description exists and click availability become class names for the view.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Game.UI.Notifications.Notification
{
	public class NotificationViewModel
	{
		private readonly INotification _notification;

		public NotificationViewModel(INotification notification)
		{
			_notification = notification;
		}

		public string Title       => _notification.Definition.Id.ToTitleLocaKey().Format(new { _notification.Context });
		public string Description => _notification.Definition.Id.ToDescriptionLocaKey().Format(new { _notification.Context });

		public string NoDescriptionClassName
		{
			get
			{
				// This reads Description, which formats the text again. A blank or whitespace-only
				// result yields "no-description"; otherwise the class name is empty.
				if (!string.IsNullOrWhiteSpace(Description))
					return "";

				return "no-description";
			}
		}

		public string                  SeverityClassName     => _notification.Definition.Severity.ToKebabCase();
		public IEnumerable<string> AllSeverityClassNames => Enums.GetValues<NotificationSeverity>().Select(severity => severity.ToKebabCase());

		public bool   IsClickable       => _notification.HasClickAction;
		public string ClickableClassName => "clickable";

		public void ClickNotification()
		{
			// The same check is made here, so a click does nothing when the notification has no
			// action.
			if (!_notification.HasClickAction)
				return;
			
			_notification.InvokeClickAction();
		}
	}
}
