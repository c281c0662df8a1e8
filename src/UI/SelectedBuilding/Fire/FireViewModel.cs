/*
 * Exposes a selected building's light emitter to the fire view as display strings, tooltips,
 * enablement flags and radius commands. Every member except HasLightEmitting and FireRadiusLabel
 * goes through LightEmitting, which casts the building and therefore needs HasLightEmitting to be
 * true first. Each property getter builds a new observable from the emitter's events, so every
 * binding gets its own subscription chain. Radius text and button flags follow radius changes,
 * while cost and tooltip text follow the emitter's general change event.
 */
using System;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.SelectedBuilding.Fire
{
    public class FireViewModel
    {
        private static readonly LocaKey FireRadiusLabelLocaKey = new(
            TableReferenceId.Buildings,
            "lighting.fire-radius");

        private static readonly LocaKey FireInnerRadiusLabelLocaKey = new(
            TableReferenceId.Buildings,
            "lighting.fire-inner-radius");

        private static readonly LocaKey FireOuterRadiusLabelLocaKey = new(
            TableReferenceId.Buildings,
            "lighting.fire-outer-radius");

        private readonly IBuilding _building;

        public FireViewModel(IBuilding building)
        {
            _building = building;
        }

        public bool HasLightEmitting => _building is IHasLightEmitting;

        public string FireRadiusLabel => FireRadiusLabelLocaKey.Localize();

        /// <summary>
        /// This is a direct cast, so for a building that is not IHasLightEmitting it throws
        /// InvalidCastException instead of returning null.
        /// </summary>
        private ILightEmitting LightEmitting => ((IHasLightEmitting)_building).Light;
        
        public IObservable<string> Light => LightEmitting.OnRadiusChangedAsObservable()
            .Select(lightEmitting => lightEmitting.Radius.ToString());

        public IObservable<bool> CanDecrementRadius => LightEmitting.OnRadiusChangedAsObservable()
            .Select(lightEmitting => lightEmitting.CanDecrementRadius);

        public IObservable<bool> CanIncrementRadius => LightEmitting.OnRadiusChangedAsObservable()
            .Select(lightEmitting => lightEmitting.CanIncrementRadius);

        /// <summary>
        /// Joins three parts for each change: the localized wood cost with the "0.0" pattern, a " /
        /// " separator, and the exact localized burn interval, giving a "cost / interval" string.
        /// </summary>
        public IObservable<string> BurningCostInWood => LightEmitting.OnChangedAsObservable()
            .Localize(lightEmitting => string.Concat(ResourceType.Wood.Localize(lightEmitting.BurningCostInWood,
                    "0.0"), " / ",
                lightEmitting.BurnIntervalInTicks.LocalizeExact()));

        /// <summary>
        /// Produces a function rather than text. The two modification lists, joined by a newline,
        /// are therefore localized only when the tooltip text is requested.
        /// </summary>
        public IObservable<Func<string>> BurningCostInWoodDescription => LightEmitting.OnChangedAsObservable()
            .Localize(lightEmitting => () => string.Concat(
                lightEmitting.BurningCostsInWoodModifications.Localize(),
                "\n",
                lightEmitting.BurningCostsInWoodRadiusOneModifications.Localize()));

        public IObservable<Func<string>> FireRadiusTooltip => LightEmitting.OnChangedAsObservable()
            .Localize(lightEmitting => () =>
            {
                var stringBuilder = new System.Text.StringBuilder();

                // An inactive fire gives an empty tooltip, with no heading or radius.
                if (!lightEmitting.Active)
                {
                    return stringBuilder.ToString();
                }

                stringBuilder.AppendLine(FireRadiusLabelLocaKey.Localize()
                    .ToH1());
                stringBuilder.AppendLine($"{lightEmitting.OuterRadius}");

                // Modifications are read through the LightEmitting property, the building's
                // current emitter. Each section is appended only when its localized text is
                // non-empty, so with no modifications the tooltip is just the heading and the
                // outer radius.
                var innerModifications = LightEmitting.InnerRadiusModifications.ToList().Localize();

                if (innerModifications.Length > 0)
                {
                    stringBuilder.AppendLine($"\n{FireInnerRadiusLabelLocaKey.Localize().ToH2()}");
                    stringBuilder.AppendLine(innerModifications);
                }

                var outerModifications = LightEmitting.OuterRadiusModifications.ToList().Localize();

                if (outerModifications.Length > 0)
                {
                    stringBuilder.AppendLine($"\n{FireOuterRadiusLabelLocaKey.Localize().ToH2()}");
                    stringBuilder.AppendLine(outerModifications);
                }

                return stringBuilder.ToString();
            });

        /// <summary>
        /// Plays the settings sound and then lowers the radius by one. This method itself does no
        /// range check; the view relies on CanDecrementRadius to keep the button disabled.
        /// </summary>
        public void Decrement()
        {
            FabricEventManager.PostEvent(FabricEventName.ChangeSettings, global::Fabric.EventAction.PlaySound);
            LightEmitting.Radius--;
        }

        /// <summary>
        /// Mirrors Decrement but raises the radius by one, with CanIncrementRadius gating the
        /// button in the view.
        /// </summary>
        public void Increment()
        {
            FabricEventManager.PostEvent(FabricEventName.ChangeSettings, global::Fabric.EventAction.PlaySound);
            LightEmitting.Radius++;
        }
    }
}
