/*
 * Builds the streams and tooltip text for one resource in the resources bar. A constructor flag
 * chooses whether the shown quadrant is the fixed center quadrant or the currently selected one.
 * Helpers expose a storage's change stream for this resource type and the deduction list for a
 * quadrant. CreateDescription turns a storage and its deductions into tooltip text that is
 * evaluated lazily.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public partial class ResourceViewModel
    {
        private readonly ResourceType _type;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly IResourceDeductionOverTimeService _resourceDeductionOverTimeService;
        private readonly bool _showAlwaysCenterQuadrant;
        private readonly bool _showProductionStats;

        private static readonly LocaKey LastDayLocaKey = new LocaKey(TableReferenceId.Description, "resourceBar.LastDayProductionLabel");
        private string LastDay => LastDayLocaKey.Localize();

        private static readonly LocaKey ProductionLocaKey = new LocaKey(TableReferenceId.Description, "resourceBar.Production");
        private static readonly LocaKey LossesLocaKey = new LocaKey(TableReferenceId.Description, "resourceBar.Losses");

        public ResourceViewModel(ResourceType type, IResourceAccountService resourceAccountService, ICurrentQuadrantService currentQuadrantService, IResourceDeductionOverTimeService resourceDeductionOverTimeService, bool showAlwaysCenterQuadrant, bool showProductionStats)
        {
            _showProductionStats = showProductionStats;
            _type = type;
            _resourceAccountService = resourceAccountService;
            _currentQuadrantService = currentQuadrantService;
            _resourceDeductionOverTimeService = resourceDeductionOverTimeService;
            _showAlwaysCenterQuadrant = showAlwaysCenterQuadrant;
        }

        private IObservable<float> OnStorageChangedAsObservable(IHistoryResourceStorage storage)
        {
            return storage.OnChangedAsObservable(_type);
        }

        private IObservable<IList<IResourceDeductionOverTime>> OnDeductionsChangedAsObservable(QuadrantId quadrantId)
        {
            return _resourceDeductionOverTimeService.OnChangedAsObservable(quadrantId, _type);
        }

        /// <summary>
        /// The returned function does the localizing and formatting when it is invoked, so the text
        /// reflects the storage's daily production at display time, not when the tuple arrived.
        /// </summary>
        private System.Func<string> CreateDescription(Tuple<IHistoryResourceStorage, IList<IResourceDeductionOverTime>> tuple)
        {
            return () =>
            {
                (IHistoryResourceStorage storage, IList<IResourceDeductionOverTime> deductionList) = tuple;
                // Daily production is formatted with one decimal, so 12.345 becomes 12.3.
                var description = $"{_type.ToNameLocaKey().Localize().ToH1()}\n\n{ProductionLocaKey.Localize().ToH2()}\n{ storage.DailyProduction(_type):0.0} {LastDay.ToBaseDark()}";

                // With no deductions the tooltip ends after the production section, so no empty
                // losses heading appears.
                if (deductionList.Count == 0) return description;

                description += $"\n\n{LossesLocaKey.Localize().ToH2()}\n";

                foreach (var line in deductionList)
                {
                    // The per-hour rate is rounded to a whole number, so 3.6 shows as -4, inside
                    // dimmed parentheses.
                    var escaped = $"(-{line.DeductionPerHour:0} / {20.LocalizeExact()})".ToBaseDark();
                    // The total is negated for display, so a total of 15.4 shows as -15 in red.
                    var losses = $"{-line.TotalDeduction:0}".ToRed();

                    description += $"{line.Reason.ToNameLocaKey().Localize()}: {losses} {escaped}";
                }

                return description;
            };
        }

        /// <summary>
        /// Observable.Return emits the center id only once. With the flag set, QuadrantIdChanged
        /// therefore never fires after its Skip(1).
        /// </summary>
        private IObservable<QuadrantId> QuadrantId => _showAlwaysCenterQuadrant
            ? Observable.Return(Core.Models.Quadrants.QuadrantId.Center)
            : _currentQuadrantService.OnCurrentQuadrantIdChangedAsObservable();

        /// <summary>
        /// Skip(1) drops the first id and DistinctUntilChanged drops repeats, so only a switch to
        /// another quadrant signals.
        /// </summary>
        public IObservable<Unit> QuadrantIdChanged => QuadrantId.Skip(1).DistinctUntilChanged().Select(_ => Unit.Default);
    }
}
