/*
 * Per-resource data for a trade row: an icon class from the resource type and the traded amount of
 * that type.
 */
using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using UniRx;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class TradeResourceViewModel
    {
        private readonly ResourceType _resourceType;
        private readonly ITradeResources _tradeResources;

        public TradeResourceViewModel(ResourceType resourceType, ITradeResources tradeResources)
        {
            _resourceType = resourceType;
            _tradeResources = tradeResources;
        }
        
        public string ResourceIconClassName => _resourceType.ToIconClass();

        /// <summary>
        /// Every change to the trade resources reads this type's amount again and formats it as
        /// plain text; for example, 25 becomes "25".
        /// </summary>
        public IObservable<string> AmountToTrade => _tradeResources.OnTradeResourcesChangedAsObservable()
            .Select(t => t.Amount(_resourceType))
            .Select(value => $"{value}");
    }
}
