/*
 * Entity exposing its Animator and the integer animation parameters it uses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Game.Entities {
    public interface IAnimatable {
        IEnumerable<int> AnimationParameters { get; }
        Animator Animator { get; }
    }
}
