/*
 * Binds three medicine buttons, red, yellow and green, to a ritual building's medicine collection,
 * and shows the container only for ritual buildings. For each colour, the button's enabled state
 * is set once from the matching distribution. A click toggles that medicine in the collection, and
 * an "active" class follows whether the collection currently contains it.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineCollection
{
    public class MedicineCollectionView : View<MedicineCollectionViewModel>
    {
        [Q("medicine-collection-red")] private Button _red;
        [Q("medicine-collection-yellow")] private Button _yellow;
        [Q("medicine-collection-green")] private Button _green;

        public override IDisposable Bind(MedicineCollectionViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.HasMedicineCollection);

            if (viewModel.HasMedicineCollection)
            {
                // Enabled is read once at bind time rather than observed, so a later change to the
                // distribution's flag shows only after Bind runs again.
                _red.SetEnabled(viewModel.IsEnabled(Core.Models.Medicine.MedicineType.Red));
                _red.Bind(() => viewModel.Toggle(Core.Models.Medicine.MedicineType.Red)).AddTo(this);
                _red.BindClass(viewModel.GetActiveClass(Core.Models.Medicine.MedicineType.Red)).AddTo(this);
                _yellow.SetEnabled(viewModel.IsEnabled(Core.Models.Medicine.MedicineType.Yellow));
                _yellow.Bind(() => viewModel.Toggle(Core.Models.Medicine.MedicineType.Yellow)).AddTo(this);
                _yellow.BindClass(viewModel.GetActiveClass(Core.Models.Medicine.MedicineType.Yellow)).AddTo(this);
                _green.SetEnabled(viewModel.IsEnabled(Core.Models.Medicine.MedicineType.Green));
                _green.Bind(() => viewModel.Toggle(Core.Models.Medicine.MedicineType.Green)).AddTo(this);
                _green.BindClass(viewModel.GetActiveClass(Core.Models.Medicine.MedicineType.Green)).AddTo(this);
            }

            return this;
        }
    }
}
