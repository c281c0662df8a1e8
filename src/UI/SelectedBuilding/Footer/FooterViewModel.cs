/*
 * Supplies the footer's destroy action for a selected building: whether the building can ever be
 * destroyed, a live can-be-destroyed stream, an upper-cased label, and a tooltip whose text
 * follows that stream. Destroy plays a sound, passes the building to the place-building service
 * for a refund and then destroys it. It does nothing while the building reports that it cannot be
 * destroyed.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.Footer
{
    public class FooterViewModel
    {
        private static readonly LocaKey DestroyNameLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "footer.destroy.nameLabel");

        private static readonly LocaKey DestroyDescriptionGainLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "footer.destroy.description.gain");

        private static readonly LocaKey DestroyDescriptionCanNotBeDestroyedLocaKey =
            new LocaKey(TableReferenceId.Tooltip, "footer.destroy.description.canNotBeDestroyed");

        private readonly IPlaceBuildingService _placeBuildingService;
        private readonly IBuildingToPlaceService _buildingToPlaceService;
        private readonly IBuilding _building;
        private readonly AllBuildingsModifiers _allBuildingsModifiers;

        public FooterViewModel(IPlaceBuildingService placeBuildingService,
            IBuildingToPlaceService buildingToPlaceService, IBuilding building,
            AllBuildingsModifiers allBuildingsModifiers)
        {
            _placeBuildingService = placeBuildingService;
            _buildingToPlaceService = buildingToPlaceService;
            _building = building;
            _allBuildingsModifiers = allBuildingsModifiers;
        }

        public bool IsDestroyable => _building is IDestroyableBuilding;

        public IObservable<bool> CanBeDestroyed => _building.OnCanBeDestroyedChangedAsObservable();
        public string DestroyName => DestroyNameLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Each can-be-destroyed value becomes a text factory. True gives the gain heading, the
        /// refund of the building type's placement definition formatted with "0.0", and any
        /// matching refund-fraction modifiers. False gives a fixed cannot-be-destroyed text.
        /// </summary>
        public IObservable<Func<string>> DestroyDescription => _building.OnCanBeDestroyedChangedAsObservable()
            .Localize(canBeDestroyed =>
            {
                if (canBeDestroyed)
                {
                    var descriptionBuilder = new System.Text.StringBuilder();
                    descriptionBuilder.Append(DestroyDescriptionGainLocaKey.Localize().ToWhite());
                    // AppendLine("\n") writes the newline plus a line terminator, which leaves a
                    // blank line between the heading and the refund amount.
                    descriptionBuilder.AppendLine("\n");
                    descriptionBuilder.Append(
                        _buildingToPlaceService.FindByType(_building.Type)
                            .Refund.Localize("0.0"));
                    var buildingInstanceModifiersString = _allBuildingsModifiers
                        .RefundFractionModifications.FindAllMatching(_building.ModificationsContext)
                        .Localize();
                    // The modifier block, with its TooltipsFromLabel heading, is added only when
                    // the matching modifiers produced some text.
                    if (buildingInstanceModifiersString.Length > 0)
                    {
                        descriptionBuilder.AppendLine("\n");
                        descriptionBuilder.AppendLine(UIExtensions.TooltipsFromLabel);
                        descriptionBuilder.AppendLine(buildingInstanceModifiersString);
                    }

                    // Returning the builder's ToString method group means localization happened
                    // when this value was emitted, whereas the false branch localizes again on
                    // every call of its factory.
                    return descriptionBuilder.ToString;
                }
                else
                {
                    return () => DestroyDescriptionCanNotBeDestroyedLocaKey.Localize();
                }
            });

        /// <summary>
        /// The cast throws for a building that is not an IDestroyableBuilding, so Destroy depends
        /// on the view wiring the button only when IsDestroyable is true.
        /// </summary>
        private IDestroyableBuilding DestroyableBuilding => (IDestroyableBuilding) _building;

        public void Destroy()
        {
            if (DestroyableBuilding.CanBeDestroyed)
            {
                FabricEventManager.PostEvent(FabricEventName.UiBuildingCancellation);
                // The refund is requested with the building before Destroy is called on it.
                _placeBuildingService.Refund(_building);
                _building.Destroy();
            }
        }
    }
}
