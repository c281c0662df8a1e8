/*
 * Lightning effect that plays its sound through Fabric on Start and, when asked, destroys itself
 * after the inspector-set destroyDelay seconds.
 */
using RALVALOR.Core.Audio.Fabric;
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    public class LightningEntity : MonoBehaviour
    {
        [SerializeField] private float destroyDelay;

        private void Start()
        {
            FabricEventManager.PostEvent(FabricEventName.Lightning, Fabric.EventAction.PlaySound, gameObject);
        }

        public void DestroyWithDelay()
        {
            Destroy(gameObject, destroyDelay);
        }
    }
}
