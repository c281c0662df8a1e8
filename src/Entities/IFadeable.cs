/*
 * Entity listing sprites to fade and game objects to toggle active when fading.
 */
using UnityEngine;

namespace RALVALOR.Game.Entities {
    public interface IFadeable {
        SpriteRenderer[] SpriteRenderersToFade { get; }
        GameObject[] GameObjectsToToggleActiveWhenFade { get; }
    }
}
