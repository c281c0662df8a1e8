/*
 * Entity moved by a DOTween tween. It exposes the transform to move, the transforms to flip, and
 * the current movement tween, which callers can get or replace.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace RALVALOR.Game.Entities {
    public interface IMovable {
        Transform TransformToMove { get; }
        IEnumerable<Transform> TransformsToFlip { get; }
        TweenerCore<Vector3, Vector3, VectorOptions> MovementTween { get; set; }
    }
}
