/*
 * Finds a sorting layer's ID by the SortingLayerId member's name.
 */
using UnityEngine;

namespace RALVALOR.Game.Unity {
    public static class SortingLayerIdExtensions {
        public static int ToId(this SortingLayerId sortingLayerId) => SortingLayer.NameToID(sortingLayerId.ToString());
    }
}
