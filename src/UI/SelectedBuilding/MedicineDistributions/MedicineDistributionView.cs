/*
 * Binds one medicine distribution row. The row is enabled or disabled once and carries a live
 * tooltip, and two labels show the ritual and consumption percentages. A slider both follows the
 * ratio stream and writes the user's moves back through ChangeRatio.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.MedicineDistributions
{
    public class MedicineDistributionView : View<MedicineDistributionViewModel>
    {
        [Q("storage-for-ritual-ratio-value")] private Label _storageForRitualRatio;
        [Q("storage-for-consumption-ratio-value")] private Label _storageForConsumptionRatio;
        [Q("ratio-slider")] private SliderInt _ratioSlider;

        public override IDisposable Bind(MedicineDistributionViewModel viewModel)
        {
            TemplateRoot.SetEnabled(viewModel.IsEnabled);
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);

            _storageForRitualRatio.Bind(viewModel.StorageForRitualRatioLabel).AddTo(this);
            _storageForConsumptionRatio.Bind(viewModel.StorageForConsumptionLabel).AddTo(this);
            // High value and page size are set before the value binding, so the slider's range
            // matches the scale of the values the stream pushes.
            _ratioSlider.highValue = viewModel.RatioSliderHighValue;
            _ratioSlider.pageSize = viewModel.RatioSliderPageSize;
            _ratioSlider.Bind(viewModel.RatioSlideValue, viewModel.ChangeRatio).AddTo(this);
            return this;
        }
    }
}
