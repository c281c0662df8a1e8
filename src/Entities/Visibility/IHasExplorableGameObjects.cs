/*
 * Exposes a parent game object and the list of explorable game objects belonging to an entity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Game.Entities.Visibility {
    public interface IHasExplorableGameObjects {
        IList<GameObject> ExplorableGameObjects { get; }
        GameObject ParentGameObject { get; }
    }
}
