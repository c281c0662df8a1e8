using UnityEngine;

namespace RALVALOR.Game.UI
{
    public static class EscapeKeyHandlingControllerExtensions
    {
        /// <summary>
        /// Stamps the controller with real seconds since startup, a clock that Time.timeScale does
        /// not affect.
        /// </summary>
        public static void SetCreationTime(this IEscapeKeyHandlingController controller)
        {
            controller.CreationTime = Time.realtimeSinceStartup;
        }
    }
}
