/*
 * Creates and destroys a UI element's instance in response to the UI element service's shown and
 * hidden events for one id. The close button and other helpers route requests back through that
 * service. SetupWindowShowHideEvents must run first, or HideUiElement does nothing.
 */
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI
{
	public abstract partial class UiElementController : ForcedPauseController
	{
		/// <summary>
		/// This stays null until SetupWindowShowHideEvents runs.
		/// </summary>
		private UIElementId? _uiElementId;
		[Inject] private IUIElementService _uiElementService = default!;

		protected void SetupWindowShowHideEvents(UIElementId uiElementId)
		{
			_uiElementId = uiElementId;

			// Only events for this id are handled, and they run on the main thread. Both
			// subscriptions live as long as this controller.
			_uiElementService.OnUIElementShownAsObservable()
				.Where(id => id == uiElementId)
				.SmartObserveOnMainThread()
				.Subscribe(_ => CreateUiElementInstance())
				.AddTo(this);
			_uiElementService.OnUIElementHiddenAsObservable()
				.Where(id => id == uiElementId)
				.SmartObserveOnMainThread()
				.Subscribe(_ => DestroyUiElementInstance())
				.AddTo(this);
		}

		[UsedImplicitly]
		protected override void CreateUiElementInstance()
		{
			base.CreateUiElementInstance();
			// The close button is wired up after the base class creates the instance.
			InitializeCloseButton();
		}

		private void CloseButtonClicked()
		{
			FabricEventManager.PostEvent(FabricEventName.UiSounds, global::Fabric.EventAction.PlaySound);
			// This only asks the service to hide the element. The instance is destroyed when the
			// service raises the hidden event for this id.
			HideUiElement();
		}

		protected void HideUiElement()
		{
			if (_uiElementId != null)
			{
				_uiElementService.HideUiElement(_uiElementId.Value);	
			}
		}

		protected void ShowOtherUiElement(UIElementId uiElementId)
		{
			_uiElementService.ShowUiElement(uiElementId);
		}
		
		protected void SetUiElementCanBeToggled(UIElementId uiElementId, bool value)
		{
			_uiElementService.SetCanBeToggled(uiElementId, value);
		}
	}
}
