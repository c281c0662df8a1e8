/*
 * Shows the strategy-view fog as a tilted mesh that spins steadily while this view is the current
 * one.
 */
using System;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Fog
{
    /// <summary>
    /// This class is responsible for the strategy view fog display.
    /// </summary>
    [Serializable]
    public class StrategyViewFog : FogView
    {
        [SerializeField] private float rotationSpeed;
        [SerializeField] private Vector3 tiltAngle;

        public override void OnUpdate()
        {
            // Spins the mesh about its own up axis at rotationSpeed degrees per second; unscaled
            // delta time keeps it turning even when Time.timeScale is 0.
            Mesh.transform.RotateAround(
                Mesh.transform.position, 
                Mesh.transform.up, 
                rotationSpeed * Time.unscaledDeltaTime
            );
        }

        public override void OnEnter()
        {
            Mesh.EnableAndFadeInMaterial(0.3f);
        }

        public override void OnExit()
        {
            Mesh.FadeOutMaterialAndDisable(0.3f);
        }

        protected override void OnCreation()
        {
            // The tilt is set once, so the spin in OnUpdate turns around the tilted up axis.
            Mesh.transform.localRotation = Quaternion.Euler(tiltAngle);
        }
    }
}
