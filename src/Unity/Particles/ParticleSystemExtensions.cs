using UnityEngine;

namespace RALVALOR.Game.Unity.Particles {
    public static class ParticleSystemExtensions {
        public static void SetEmissionRateOverTime(this ParticleSystem particleSystem, float emissionRateOverTime) {
            // Particle module structs act as handles, so setting a property on the local copy
            // changes the system without assigning it back.
            var emission = particleSystem.emission;
            emission.rateOverTime = emissionRateOverTime;
        }

        public static void SetMaxParticles(this ParticleSystem particleSystem, int maxParticles) {
            var main = particleSystem.main;
            main.maxParticles = maxParticles;
        }

        public static void SetMesh(this ParticleSystem particleSystem, Mesh mesh) {
            var shape = particleSystem.shape;
            shape.mesh = mesh;
        }

        /// <summary>
        /// Moves the particle system on by the given fraction of its duration, e.g. so that it does not start empty.
        /// </summary>
        public static void SimulateDurationFraction(this ParticleSystem particleSystem, float fraction) {
            // For example, a 4 s duration with fraction 0.5 simulates 2 s ahead. Simulate leaves
            // the system paused, so Play is needed to continue.
            particleSystem.Simulate(particleSystem.main.duration * fraction);
            particleSystem.Play();
        }

        /// <summary>
        /// Stops emitting and destroys the game object once the particles emitted last have died.
        /// </summary>
        public static void FadeOutAndDestroy(this ParticleSystem particleSystem, GameObject gameObject) {
            particleSystem.Stop();
            // Stop lets live particles finish. The destroy delay is the largest constant start
            // lifetime, so the last emitted particles can expire first.
            Object.Destroy(gameObject, particleSystem.main.startLifetime.constantMax);
        }
    }
}
