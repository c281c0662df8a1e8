/*
 * On each enable, copies the WindEntity singleton's current tree-interaction wind strength and
 * wind direction into the visual effect's exposed properties, so a re-enabled effect picks up the
 * wind as it stands at that moment.
 */
using UnityEngine;
using UnityEngine.VFX;

namespace RALVALOR.Game.Entities.Weather
{
    public class TreeInteractionEntity : MonoBehaviour
    {
        [SerializeField]
        private VisualEffect visualEffect;

        private static readonly int WindStrengthProperty = Shader.PropertyToID("_WindStrength");
        private static readonly int WindDirectionProperty = Shader.PropertyToID("_WindDirection");

        private void OnEnable()
        {
            visualEffect.SetFloat(WindStrengthProperty, WindEntity.Instance.TreeInteractionWindStrength);
            visualEffect.SetVector3(WindDirectionProperty, WindEntity.Instance.WindDirection);
        }
    }
}
