/*
 * Exposes the value of a resource and, when production stats are on, its description, each
 * following the storage of the current quadrant.
 */
using System;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public partial class ResourceViewModel
    {
        /// <summary>
        /// Switch drops the deductions stream of the previous quadrant whenever QuadrantId sends a
        /// new one, so only the current quadrant's storage and deductions build the description;
        /// with _showProductionStats off nothing is ever sent.
        /// </summary>
        public IObservable<System.Func<string>> Description => _showProductionStats
            ? QuadrantId
                .Select(quadrantId => OnDeductionsChangedAsObservable(quadrantId)
                    .Select(deductions => Tuple.Create(GetStorage(quadrantId), deductions)))
                .Switch()
                .Select(CreateDescription)
            : Observable.Empty<System.Func<string>>();

        /// <summary>
        /// The stored amount is floored before it is shown, e.g. 12.7 shows as "12".
        /// </summary>
        public IObservable<string> Value => QuadrantId
            .Select(quadrantId => OnStorageChangedAsObservable(GetStorage(quadrantId)))
            .Switch()
            .Select(Mathf.FloorToInt)
            .Select(value => $"{value}");

        private IHistoryResourceStorage GetStorage(QuadrantId quadrantId) => _resourceAccountService.GetAccount(quadrantId);
    }
}
