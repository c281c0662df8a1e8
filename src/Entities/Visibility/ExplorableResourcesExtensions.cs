/*
 * Reveals a set of registered game objects once a tile's exploration status is no longer Hidden.
 * InitializeExplorableObjects subscribes to status changes and activates every object in the
 * owner's list on each non-hidden status; it never deactivates them. The add and remove helpers
 * edit that same list, so an object added later is only touched on the next status change unless
 * SetActive syncs it with the current status right away.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Visibility {
    public static class ExplorableResourcesExtensions {
        public static void InitializeExplorableObjects(this IHasExplorableGameObjects hasExplorableGameObjects, ITileExploration exploration) {
            exploration.OnStatusChangedAsObservable().SmartObserveOnMainThread().Subscribe(tuple => {
                var (_, status) = tuple;
                // A change back to Hidden leaves the objects in whatever state they already have.
                if (status != TileExplorationStatus.Hidden) {
                    foreach (var gameObject in hasExplorableGameObjects.ExplorableGameObjects) {
                        gameObject.SetActive(true);
                    }
                }
            }).AddTo(hasExplorableGameObjects.ParentGameObject);
        }

        public static void AddExplorableResource(this IHasExplorableGameObjects hasExplorableGameObjects, GameObject gameObject) {
            hasExplorableGameObjects.ExplorableGameObjects.Add(gameObject);
        }

        /// <summary>
        /// The receiver is discarded; it only provides the extension-method call syntax.
        /// </summary>
        public static void SetActive(this IHasExplorableGameObjects _, GameObject gameObject, ITileExploration exploration) {
            gameObject.SetActive(exploration.Status != TileExplorationStatus.Hidden);
        }

        public static void RemoveExplorableResource(this IHasExplorableGameObjects hasExplorableGameObjects, GameObject gameObject) {
            hasExplorableGameObjects.ExplorableGameObjects.Remove(gameObject);
        }
    }
}
