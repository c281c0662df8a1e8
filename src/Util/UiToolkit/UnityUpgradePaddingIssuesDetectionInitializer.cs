/*
 * When GameSettings.UnityUpgradeIssuesDetectionEnabled is set, rescans the whole tree under the
 * given element each time that element's geometry changes. It logs a warning for every absolutely
 * positioned element with positive width and height whose parent has any non-zero padding.
 * Elements whose NameInHierarchy starts with an entry of the ignore set, elements without a parent
 * and TemplateContainers are skipped. With the setting off it returns Disposable.Empty and
 * subscribes to nothing.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Position = UnityEngine.UIElements.Position;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class UnityUpgradePaddingIssuesDetectionInitializer
	{
		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(UnityUpgradePaddingIssuesDetectionInitializer));
		
		/// <summary>
		/// Matched as prefixes, not exact names: any element whose hierarchy name begins with one
		/// of these strings is skipped.
		/// </summary>
		private static readonly ISet<string> ElementsToIgnore = new HashSet<string>()
		{
			"RALVALOR.Buildings-container",
			"RALVALOR.Tribe-container",
			"RALVALOR.Tutorial-container",
			"RALVALOR.ResourcesBar-container",
			"RALVALOR.TimeBar-container",
			"RALVALOR.AgentsWindow-container",
			"RALVALOR.SelectedAgentWindow-container",
			"RALVALOR.SpiritualUpgrades-container",
			"RALVALOR.BuildingUpgrades-container",
			"RALVALOR.SelectedBuilding-container",
			"RALVALOR.SendOutpostCaravan-container",
			"RALVALOR.JourneyWindow-container",
			"RALVALOR.Credits-container",
			"RALVALOR.CurrentAct-container",
			"RALVALOR.SelectedTradeRoute-container",
			"RALVALOR.EventPopupFull-container",
			"RALVALOR.EventPopupMedium-container",
			"RALVALOR.BuildingUpgradesWindow-container",
			"RALVALOR.Notifications-container",
			"RALVALOR.Philosophies-container",
			"RALVALOR.Tooltip-container",
			"RALVALOR.Settings-container"
		};

		public static IDisposable Initialize(VisualElement visualElement)
		{
			if (!GameSettings.UnityUpgradeIssuesDetectionEnabled)
				return Disposable.Empty;

			// Only the root's own geometry changes trigger a scan, but each scan walks every
			// element in the tree, so its cost grows with the tree's size.
			return visualElement
				.OnGeometryChangedAsObservable()
				.Subscribe(_ =>
				{
					var builder = visualElement.Query();
					var state = builder.Build();

					state.ForEach(element =>
					{
						var hierarchy = element.NameInHierarchy();

						foreach (var elementToIgnore in ElementsToIgnore)
						{
							// Returning here leaves only this element's lambda, so ForEach moves
							// on to the next element.
							if (hierarchy.StartsWith(elementToIgnore))
								return;
						}

						if (element.parent == null)
							return;

						if (element is TemplateContainer)
							return;
						
						var width = element.resolvedStyle.width;
						var height = element.resolvedStyle.height;
						var paddingTop = element.parent.resolvedStyle.paddingTop;
						var paddingLeft = element.parent.resolvedStyle.paddingLeft;
						var paddingRight = element.parent.resolvedStyle.paddingRight;
						var paddingBottom = element.parent.resolvedStyle.paddingBottom;

						// For example, an absolute 100x40 child of a parent with paddingLeft 8 is
						// reported; the same child with width 0, or under a parent whose four
						// paddings are all 0, is not.
						if (element.resolvedStyle.position == Position.Absolute && width > 0 && height > 0)
						{
							if (paddingTop > 0 || paddingLeft > 0 || paddingBottom > 0 || paddingRight > 0)
							{
								Logger.LogWarning($"{hierarchy} ({element.GetType().Name}) might have margin issues (height={height}, width={width}");
							}
						}
					});
				});
		}
	}
}
