/*
 * When timeScale is zero, starts a coroutine on the given MonoBehaviour that lets time run at 0.01
 * for a moment and then restores the previous time settings.
 */
using System.Collections;
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public static class MonoBehaviourExtensions
    {
        public static void PausedSelectionFix(this MonoBehaviour monoBehaviour)
        {
            if (Time.timeScale > 0f)
            {
                return;
            }

            monoBehaviour.StartCoroutine(PausedSelectionFixCoroutine());
        }

        private static IEnumerator PausedSelectionFixCoroutine()
        {
            var originalTimeScale = Time.timeScale;
            var originalFixedDeltaTime = Time.fixedDeltaTime;
            Time.timeScale = 0.01f;
            // Keeps the fixed step in proportion: 0.02 × 0.01 = 0.0002 seconds, and the wait lasts
            // just over that in real time.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            yield return new WaitForSecondsRealtime(Time.fixedDeltaTime + Mathf.Epsilon);
            // timeScale is restored only if nothing raised it during the wait, while
            // fixedDeltaTime is restored in every case.
            if (Time.timeScale <= 0.01f)
            {
                Time.timeScale = originalTimeScale;
            }

            Time.fixedDeltaTime = originalFixedDeltaTime;
        }
    }
}
