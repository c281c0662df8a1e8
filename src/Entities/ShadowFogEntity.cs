/*
 * Fog particle effect covering a set of tiles; assigning Positions scales emission rate and
 * particle cap with the tile count and emits from a mesh built from the tiles' corners.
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
    public class ShadowFogEntity : MonoBehaviour
    {
        [SerializeField] private ParticleSystem fogParticleSystem = null!;

        public ISet<Position> Positions
        {
            set
            {
                fogParticleSystem.SetEmissionRateOverTime(value.Count * rateOverTimePerTile);
                // For example, 10 tiles with particlesPerTile 2.5 allow 25 particles; an empty set
                // gives zero emission and a zero cap.
                fogParticleSystem.SetMaxParticles(Mathf.RoundToInt(value.Count * particlesPerTile));
                fogParticleSystem.SetMesh(value.Select(position => position.ToCorners()).ToMesh());
            }
        }

        [SerializeField] private float rateOverTimePerTile;
        [SerializeField] private float particlesPerTile;

        public void FadeOutAndDestroy()
        {
            fogParticleSystem.FadeOutAndDestroy(gameObject);
        }
    }
}
