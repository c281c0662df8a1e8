/*
 * Binds the ritual section of a selected building: the start button with its cooldown, three
 * medicine buttons with their stock amounts, and the tribe's spiritual need. The section is shown
 * or hidden according to HasRitual. Bindings are made only when the section is shown, because the
 * view model casts the building to a ritual building for each of them. Each binding passed to
 * AddTo is registered on the view, which is returned as the disposable handle.
 */
using System;
using TMPro;
using RALVALOR.Core.Models.Medicine;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.Ritual
{
    public class RitualView : View<RitualViewModel>
    {
        [Q("start-ritual")] private Button _startRitualButton;
        [Q("cooldown-timer")] private Label _cooldownTimerLabel;
        [Q("medicine-red")] private Button _medicineRedButton;
        [Q("medicine-resource-amount-red")] private Label _medicineAmountRedLabel;
        [Q("medicine-yellow")] private Button _medicineYellowButton;
        [Q("medicine-resource-amount-yellow")] private Label _medicineAmountYellowLabel;
        [Q("medicine-green")] private Button _medicineGreenButton;
        [Q("medicine-resource-amount-green")] private Label _medicineAmountGreenLabel;
        [Q("spiritual-need-value")] private Label _spiritualNeedLabel;
        [Q("spiritual-need-description")] private Label _spiritualNeedDescriptionLabel;

        public override IDisposable Bind(RitualViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.HasRitual);
            
            if (viewModel.HasRitual)
            {
                // The predicate matches the "ritual-" prefix that StatusClassName builds, so it
                // selects the status classes among the root's classes.
                TemplateRoot.BindClass(viewModel.StatusClassName, className => className.StartsWith("ritual-")).AddTo(this);
                _startRitualButton.Bind(viewModel.Start).AddTo(this); 
                // The transparent class is applied only while the ritual is ready but cannot yet
                // be started.
                _startRitualButton.BindClass(viewModel.ButtonTransparentClassName).AddTo(this);
                _startRitualButton.BindTooltip(viewModel.StartRitualButtonTooltip).AddTo(this);
                _cooldownTimerLabel.Bind(viewModel.Cooldown).AddTo(this);
                
                // The enabled state is read once at bind time from the building's medicine
                // distribution and is not observed afterwards.
                _medicineRedButton.SetEnabled(viewModel.IsEnabled(MedicineType.MedicineRed));
                _medicineRedButton.BindTooltip(viewModel.MedicineDescription);
                // The lambda captures the medicine type, so each button selects its own type. The
                // three blocks differ only in that type.
                _medicineRedButton.Bind(() => viewModel.SelectMedicine(MedicineType.MedicineRed)).AddTo(this);
                _medicineRedButton.BindClass(viewModel.GetMedicineActiveClass(MedicineType.MedicineRed)).AddTo(this);
                _medicineAmountRedLabel.Bind(viewModel.GetMedicineAmount(MedicineType.MedicineRed)).AddTo(this);
                
                _medicineYellowButton.SetEnabled(viewModel.IsEnabled(MedicineType.MedicineYellow));
                _medicineYellowButton.BindTooltip(viewModel.MedicineDescription);
                _medicineYellowButton.Bind(() => viewModel.SelectMedicine(MedicineType.MedicineYellow)).AddTo(this);
                _medicineYellowButton.BindClass(viewModel.GetMedicineActiveClass(MedicineType.MedicineYellow)).AddTo(this);
                _medicineAmountYellowLabel.Bind(viewModel.GetMedicineAmount(MedicineType.MedicineYellow)).AddTo(this);
                
                _medicineGreenButton.SetEnabled(viewModel.IsEnabled(MedicineType.MedicineGreen));
                _medicineGreenButton.BindTooltip(viewModel.MedicineDescription);
                _medicineGreenButton.Bind(() => viewModel.SelectMedicine(MedicineType.MedicineGreen)).AddTo(this);
                _medicineGreenButton.BindClass(viewModel.GetMedicineActiveClass(MedicineType.MedicineGreen)).AddTo(this);
                _medicineAmountGreenLabel.Bind(viewModel.GetMedicineAmount(MedicineType.MedicineGreen)).AddTo(this);
                
                // The need value is observed and updates live, while its description text is set
                // once.
                _spiritualNeedLabel.Bind(viewModel.TribeSpiritualNeed).AddTo(this);
                _spiritualNeedDescriptionLabel.text = viewModel.SpiritualNeedDescription;
            }
            
            return this;
        }
    }
}
