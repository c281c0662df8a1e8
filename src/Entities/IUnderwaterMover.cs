/*
 * Entity exposing the game object and sprite mask used for underwater movement.
 */
using UnityEngine;

namespace RALVALOR.Game.Entities {
    public interface IUnderwaterMover {
        GameObject GameObjectForUnderwaterMovement { get; }
        SpriteMask UnderwaterSpriteMask { get; }
    }
}
