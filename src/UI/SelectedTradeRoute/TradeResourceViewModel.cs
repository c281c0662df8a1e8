/*
 * Holds one resource type's trade amount within a trade's resource set, along with the matching
 * storage account. It formats both as text streams and exposes class flags for the row. Clicks
 * change the amount in single steps or in batches of ten, and holding Shift turns a plain click
 * into a batch. Each change that passes its guard plays a sound.
 */
namespace RALVALOR.Game.UI.SelectedTradeRoute {
    using System;
    using Core.Audio.Fabric;
    using Core.Models.ResourceStorages;
    using Core.Models.TradeRoutes;
    using Core.Util.UniRx;
    using UniRx;
    using UnityEngine;

    public class TradeResourceViewModel {
        public TradeResourceViewModel(
            ResourceType resourceType,
            IResourceStorage resourceStorage,
            ITradeResources tradeResources) {
            _resourceType   = resourceType;
            _resourceStorage = resourceStorage;
            _tradeResources = tradeResources;
        }

        /// <summary>
        /// Units moved by a batch click or a Shift click.
        /// </summary>
        private const int BatchSize = 10;

        private readonly ResourceType     _resourceType;
        private readonly IResourceStorage _resourceStorage;
        private readonly ITradeResources  _tradeResources;

        public string ResourceIconClassName {
            get { return _resourceType.ToIconClass(); }
        }

        public IObservable<string> AmountInStorage {
            get {
                // Storage amounts are floored before formatting, so 4.7 shows as "4".
                return _resourceStorage.OnChangedAsObservable(_resourceType)
                    .Select(Mathf.FloorToInt)
                    .Select(value => $"{value}");
            }
        }

        public IObservable<string> AmountToTrade {
            get {
                return _tradeResources.OnTradeResourcesChangedAsObservable()
                    .Select(t => t.Amount(_resourceType))
                    .Select(value => $"{value}");
            }
        }

        public IObservable<Tuple<string, bool>> CanBeChangedClassName {
            get {
                return _tradeResources.OnTradeResourcesChangedAsObservable()
                    .Select(t => t.CanAdd(_resourceType, 1) || t.Amount(_resourceType) > 0)
                    .Select(value => Tuple.Create("can-be-changed", value));
            }
        }

        public IObservable<Tuple<string, bool>> WasChangedClassName {
            get {
                return _tradeResources.OnTradeResourcesChangedAsObservable()
                    .Select(t => t.Amount(_resourceType) > 0)
                    .Select(value => Tuple.Create("was-changed", value));
            }
        }

        public void Increment() { Increment(IsBatchEnabled ? BatchSize : 1); }
        public void IncrementBatch() { Increment(BatchSize); }
        /// <summary>
        /// Clear asks to remove the whole current amount, but it still passes through the one-unit
        /// CanRemove guard in Decrement.
        /// </summary>
        public void Clear() { Decrement(_tradeResources.Amount(_resourceType)); }

        private void Increment(int amount) {
            // The guard checks a single unit only, and the amount actually added is left to
            // AddUpTo.
            if (!_tradeResources.CanAdd(_resourceType, 1)) return;
            FabricEventManager.PostEvent(FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _tradeResources.AddUpTo(_resourceType, amount);
        }

        public void Decrement() { Decrement(IsBatchEnabled ? BatchSize : 1); }
        public void DecrementBatch() { Decrement(BatchSize); }

        private void Decrement(int amount) {
            // Same split as Increment: a one-unit check, then RemoveUpTo with the full request.
            if (!_tradeResources.CanRemove(_resourceType, 1)) return;
            FabricEventManager.PostEvent(FabricEventName.UserInterface_SelectDirectionChevron_Changed);
            _tradeResources.RemoveUpTo(_resourceType, amount);
        }

        private static bool IsBatchEnabled {
            get {
                // Read from the keyboard at call time; either Shift key counts.
                return Input.GetKey(KeyCode.RightShift) ||
                       Input.GetKey(KeyCode.LeftShift);
            }
        }
    }
}
