/*
 * Connects a cataclysm disaster panel's labels and district buttons to its view model. Bind sets
 * the title once. It then subscribes the cooldown timer, member counters, tooltips and classes to
 * the view model's observables, handing most of the resulting subscriptions to the view with
 * AddTo. District buttons are matched to district types by position: the n-th Button child of the
 * container serves the n-th enum value, so the markup order must follow the enum order.
 */
namespace RALVALOR.Game.UI.DisasterPanelController.Cataclysm
{
	using System.Linq;
	using JetBrains.Annotations;
	using RALVALOR.Core.Models.Monument.Districts;
	using RALVALOR.Core.Util;
	using RALVALOR.Game.Util.UiToolkit;
	using RALVALOR.Game.Util.UiToolkit.Extensions;
	using UnityEngine.UIElements;

	public class CataclysmDisasterView : View<CataclysmDisasterViewModel>
	{
		#region Serialized Fields

		[Q("cataclysm.title")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _title = null!;

		[Q("cataclysm.district-change-cooldown-timer")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _districtChangeCooldownTimer = null!;

		[Q("cataclysm.insane-members-counter")]
		[UsedImplicitly]
		private UnityEngine.UIElements.VisualElement _insaneMemberCounterContainer = null!;

		[Q("cataclysm.insane-members-counter.insane-counter")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _insaneMemberCounter = null!;

		[Q("cataclysm.insane-members-counter.total-counter")]
		[UsedImplicitly]
		private UnityEngine.UIElements.Label _totalMemberCounter = null!;

		[Q("active-district-buttons-container")]
		[UsedImplicitly]
		private UnityEngine.UIElements.VisualElement _activeDistrictButtonsContainer = null!;

		#endregion

		public override System.IDisposable Bind(CataclysmDisasterViewModel viewModel)
		{
			// The title is assigned once and does not follow later changes.
			_title.text = viewModel.Title;

			_districtChangeCooldownTimer
				.Bind(viewModel.DistrictChangeCooldown)
				.AddTo(this);
			// Drives a class on the same timer label, in addition to its text.
			_districtChangeCooldownTimer
				.BindClass(viewModel.DistrictChangeCooldownActiveClassName)
				.AddTo(this);
			_districtChangeCooldownTimer.BindTooltip(viewModel.DistrictChangeCooldownTooltipText);

			_insaneMemberCounterContainer.BindTooltip(viewModel.InsaneMemberCounterTooltipText);
			_insaneMemberCounter.Bind(viewModel.InsaneMemberCount).AddTo(this);
			_totalMemberCounter.Bind(viewModel.TotalMemberCount).AddTo(this);

			BindDistrictButtons(viewModel);

			// Returning the view itself makes it the disposable that owns every subscription
			// registered through AddTo(this).
			return this;
		}

		private void BindDistrictButtons(CataclysmDisasterViewModel viewModel)
		{
			// Enum order decides which button each district gets; for example, the third
			// MonumentDistrictType value is bound to the third Button child. If the container
			// holds fewer buttons than there are district types, the indexing below throws, and
			// any extra buttons are left unbound.
			var districtTypes = Enums.GetValues<MonumentDistrictType>().ToArray();
			var districtButtons = _activeDistrictButtonsContainer
				.Query().Children<UnityEngine.UIElements.Button>().ToList();
			for (var i = 0; i < districtTypes.Length; i++)
			{
				var districtType = districtTypes[i];
				var button = districtButtons[i];
				// Strips any earlier resource icon class first, so binding again does not leave
				// two icon classes on one button.
				button.RemoveFromClassList(name => name.StartsWith("icon--resource-"));
				button.AddToClassList(districtType.ToKebabCase());
				button.AddToClassList(viewModel.GetDistrictTypeResourceIconClassName(districtType));
				// districtType is declared inside the loop, so each click handler captures its own
				// value rather than the last one.
				button.Bind(() => viewModel.OnDistrictButtonClicked(districtType)).AddTo(this);
				button.BindEnabled(viewModel.DistrictButtonActiveObservable).AddTo(this);
				button.BindClass(viewModel.ActiveDistrictClassName(districtType)).AddTo(this);
				button
					.BindTooltip(viewModel.DistrictButtonTooltip(districtType))
					.AddTo(this);
			}
		}
	}
}
