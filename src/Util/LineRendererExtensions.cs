/*
 * Helpers that address the last point of a LineRenderer.
 */
using UnityEngine;

namespace RALVALOR.Game.Util
{
    public static class LineRendererExtensions
    {
        public static void SetLastPointPosition(this LineRenderer lineRenderer, Vector3 position)
        {
            lineRenderer.SetPosition(lineRenderer.GetLastPointIndex(), position);
        }

        public static int GetLastPointIndex(this LineRenderer lineRenderer)
        {
            // With positionCount 0 this returns -1, which is not a valid point index.
            return lineRenderer.positionCount - 1;
        }
    }
}
