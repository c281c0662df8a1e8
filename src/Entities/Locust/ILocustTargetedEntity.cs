/*
 * Entity that exposes its locust particles game object.
 */
using UnityEngine;

namespace RALVALOR.Game.Entities.Locust {
    public interface ILocustTargetedEntity {
        GameObject LocustParticles { get; }
    }
}
