/*
 * Sets a mesh renderer's main texture on its material, the instance that Unity's material property
 * gives that renderer.
 */
using UnityEngine;

namespace RALVALOR.Core.Util.Extensions
{
    public static class RendererExtensions
    {
        public static void SetMainTextureOnMaterial(this MeshRenderer meshRenderer, Texture2D texture)
        {
            meshRenderer.material.mainTexture = texture;
        }
    }
}
