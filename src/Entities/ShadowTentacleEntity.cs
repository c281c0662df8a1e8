/*
 * Tentacle particle effect sized to a set of tiles: assigning Positions sets the emission rate and
 * particle cap in proportion to the count, and an emission mesh from the tiles' corners.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Util;
using RALVALOR.Game.Unity.Particles;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    public class ShadowTentacleEntity : MonoBehaviour
    {
        [SerializeField] private ParticleSystem tentacleParticleSystem = null!;
        
        public ISet<Position> Positions
        {
            set
            {
                tentacleParticleSystem.SetEmissionRateOverTime(value.Count * rateOverTimeFactor);
                // Mathf.RoundToInt rounds halves to even: 3 tiles with maxParticleFactor 1.5 give
                // 4.5, which becomes 4.
                tentacleParticleSystem.SetMaxParticles(Mathf.RoundToInt(value.Count * maxParticleFactor));
                tentacleParticleSystem.SetMesh(value.Select(position => position.ToCorners()).ToMesh());
            }
        }
        
        [SerializeField] private float rateOverTimeFactor;
        [SerializeField] private float maxParticleFactor;

        public void FadeOutAndDestroy()
        {
            tentacleParticleSystem.FadeOutAndDestroy(gameObject);
        }
    }
}
