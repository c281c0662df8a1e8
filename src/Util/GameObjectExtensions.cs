/*
 * Extension methods that build, style and animate Unity GameObjects. They create helper objects
 * such as self-destroying parents, border children and shadow-only primitives. They turn polygon
 * vertex rings into meshes and attach them with a MeshRenderer and MeshFilter. They also rescale,
 * recolor, re-sort or fade the renderers under a root. Drawing flows from DrawHexPolygon or
 * DrawHexBorderPolygon through DrawPolygons into ToMesh and UpdateMesh. Fades are DOTween
 * sequences whose callbacks destroy, deactivate or activate objects when the sequence finishes or
 * starts, and the only shared state is the static logger used for warnings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using Logger = RALVALOR.Core.Util.Logging.Logger;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace RALVALOR.Game.Util
{
    public static class GameObjectExtensions
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(GameObjectExtensions));

        /// <summary>
        /// Unity's overloaded == reports a destroyed object as equal to null, while ReferenceEquals
        /// checks the real reference, so this is true only for an object that was destroyed but is
        /// still referenced; a plain null reference gives false.
        /// </summary>
        public static bool IsDestroyed(this GameObject gameObject) => gameObject == null && !ReferenceEquals(gameObject, null);

        public static bool IsDestroyed(this Component component) => component == null && !ReferenceEquals(component, null);

        public static void SetLayerOfAllChildren(this Transform root, string layerName)
        {
            // NameToLayer returns -1 when no layer has this name.
            var layer = LayerMask.NameToLayer(layerName);
            // Passing true includes inactive descendants, and GetComponentsInChildren also returns
            // the root's own Transform, so the root's layer is set too.
            foreach (var transform in root.GetComponentsInChildren<Transform>(true))
            {
                transform.gameObject.layer = layer;
            }
        }
        
        /// <summary>
        /// Creates an empty GameObject at the position; anything later parented to it is destroyed
        /// along with it after durationToKeep seconds, 5 by default.
        /// </summary>
        public static GameObject CreateSoundGameObject(this Vector3 position, float durationToKeep = 5f)
        {
            var go = new GameObject
            {
                name = $"SFX-Parent-destroyed-in-{durationToKeep}s",
                transform =
                {
                    position = position
                }
            };
            // Object.Destroy with a delay returns at once and only schedules the destruction, so
            // the caller can use the returned object until the time runs out.
            Object.Destroy(go, durationToKeep);
            return go;
        }

        public static void DrawHexPolygon(this GameObject gameObject,
            Color color,
            SortingLayerId sortingLayerId,
            MaterialId materialId,
            int sortingOrder = 0)
        {
            // Draws the hex shape from the corner list straight onto this GameObject, so the mesh
            // components are added here rather than to a child.
            DrawPolygon(gameObject, PositionConstants.Corners.All, color, sortingLayerId, materialId, sortingOrder);
        }

        public static GameObject DrawHexBorderPolygon(
            this GameObject gameObject,
            Color color,
            SortingLayerId sortingLayerId,
            MaterialId materialId,
            float innerBorder = 0.96f,
            float outerBorder = 1f,
            int sortingOrder = 0)
        {
            // The border goes into a new child because a GameObject can hold only one MeshRenderer
            // and one MeshFilter; this leaves the parent free to carry its own mesh, for example
            // one drawn by DrawHexPolygon.
            var borderGameObject = new GameObject("HexBorderPolygon") { isStatic = true };
            borderGameObject.SetParent(gameObject);
            // One polygon per side index 0 to 5, all with the same inner and outer border values;
            // DrawPolygons merges the six into a single mesh.
            borderGameObject.DrawPolygons(new[]
            {
                PositionExtensions.CalculateBorderVertices2D(0, innerBorder, outerBorder),
                PositionExtensions.CalculateBorderVertices2D(1, innerBorder, outerBorder),
                PositionExtensions.CalculateBorderVertices2D(2, innerBorder, outerBorder),
                PositionExtensions.CalculateBorderVertices2D(3, innerBorder, outerBorder),
                PositionExtensions.CalculateBorderVertices2D(4, innerBorder, outerBorder),
                PositionExtensions.CalculateBorderVertices2D(5, innerBorder, outerBorder)
            }, color, sortingLayerId, materialId, sortingOrder);
            // Returned so the caller can hide, recolor or destroy the border separately from its
            // parent.
            return borderGameObject;
        }

        /// <summary>
        /// Reparents the object, then zeroes its local position and rotation so it sits at the
        /// parent's origin with the parent's orientation; local scale is left as
        /// Transform.SetParent sets it. Returns the same object so calls can be chained.
        /// </summary>
        public static GameObject SetParent(this GameObject gameObject, GameObject other)
        {
            gameObject.transform.SetParent(other.transform);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            return gameObject;
        }

        /// <summary>
        /// Takes the arithmetic mean in one pass, e.g. (0,0,0) and (2,4,6) give (1,2,3). An empty
        /// sequence leaves count at zero, so each component is 0/0, which is NaN for floats.
        /// </summary>
        public static Vector3 Center(this IEnumerable<Vector3> positions)
        {
            var count = 0;
            float x = 0;
            float y = 0;
            float z = 0;
            foreach (var position in positions)
            {
                x += position.x;
                y += position.y;
                z += position.z;
                count++;
            }

            return new Vector3(x / count, y / count, z / count);
        }
        
        public static SpriteRenderer AddSpriteRendererComponent(this GameObject gameObject)
        {
            return gameObject.AddSpriteRendererComponent(MaterialId.SpriteLitDefault);
        }

        public static SpriteRenderer AddSpriteRendererComponent(this GameObject gameObject, MaterialId materialId)
        {
            var spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            // Sprites are sorted by their center point instead of their pivot.
            spriteRenderer.spriteSortPoint = SpriteSortPoint.Center;
            spriteRenderer.material = materialId.ToMaterial();
            return spriteRenderer;
        }

        /// <summary>
        /// Adds a child primitive that is not drawn but still casts shadows; its collider is
        /// removed so it takes no part in physics.
        /// </summary>
        public static void AddShadowsOnlyShape(
            this GameObject gameObject,
            PrimitiveType primitiveType,
            string name,
            Vector3 scale,
            Vector3 position,
            Quaternion rotation)
        {
            var child = GameObject.CreatePrimitive(primitiveType);
            child.isStatic = true;
            // Object.Destroy removes the collider at the end of the frame, not immediately.
            Object.Destroy(child.GetComponent<Collider>());
            child.name = name;
            child.transform.parent = gameObject.transform;
            child.transform.localScale = scale;
            child.transform.localPosition = position;
            // Rotation is set in world space, while the scale and position above are local to the
            // parent.
            child.transform.rotation = rotation;
            var capsuleMeshRenderer = child.GetComponent<MeshRenderer>();
            capsuleMeshRenderer.material = MaterialId.ShadowCasting.ToMaterial();
            // ShadowsOnly hides the mesh from the camera but keeps it in shadow casting.
            capsuleMeshRenderer.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
        }

        public static void AddShadowsOnlyShape(this GameObject gameObject, PrimitiveType primitiveType, string name,
            Vector3 scale, Vector3 position)
        {
            gameObject.AddShadowsOnlyShape(primitiveType, name, scale, position, Quaternion.identity);
        }

        /// <summary>
        /// Multiplies each child SpriteRenderer's local scale, inactive ones included, by the
        /// enlargement for its rounded x euler angle. Each call multiplies again, so calling it
        /// twice applies the enlargement twice.
        /// </summary>
        public static void ScaleSpritesAccordingToCameraAngle(this GameObject parent)
        {
            var spriteRenderers = parent.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var spriteRenderer in spriteRenderers)
            {
                var transform = spriteRenderer.transform;
                var spriteEnlargement = GetSpriteEnlargement(Mathf.RoundToInt(transform.localEulerAngles.x));
                var enlargedScale = Vector3.Scale(transform.localScale, spriteEnlargement);
                transform.localScale = enlargedScale;
            }
        }
        
        /// <summary>
        /// Applies the same multiplication to this object's own transform only, whether or not it
        /// has a sprite.
        /// </summary>
        public static void ScaleAccordingToCameraAngle(this GameObject gameObject)
        {
            var spriteEnlargement = GetSpriteEnlargement(Mathf.RoundToInt(gameObject.transform.localEulerAngles.x));
            var enlargedScale = Vector3.Scale(gameObject.transform.localScale, spriteEnlargement);
            gameObject.transform.localScale = enlargedScale;
        }

        /// <summary>
        /// Chooses the enlargement from the rounded x angle: 0 gives PerspectiveEnlargement and 90
        /// gives PerspectiveEnlargementFlat. Any other angle gives Vector3.one, which leaves the
        /// scale unchanged, and logs a warning. An angle of 89.6 rounds to 90 and still matches.
        /// </summary>
        private static Vector3 GetSpriteEnlargement(float xAngle)
        {
            var spriteEnlargement = xAngle switch
            {
                0 => PositionConstants.PerspectiveEnlargement,
                90 => PositionConstants.PerspectiveEnlargementFlat,
                _ => Vector3.one
            };

            if (xAngle != 0 && xAngle != 90)
            {
                Logger.LogWarning($"Could not scale sprite, because its x euler angle must either be 0 or 90 but is {xAngle}");
            }

            return spriteEnlargement;
        }
        
        /// <summary>
        /// Unlike the sprite version, this replaces each collider's local scale with the
        /// enlargement instead of multiplying it, so any earlier scale is discarded. Colliders at
        /// other angles keep their scale, and a warning is logged.
        /// </summary>
        public static void ScaleColliders2DAccordingToCameraAngle(this GameObject parent)
        {
            var colliders = parent.GetComponentsInChildren<Collider2D>(true);
            foreach (var collider in colliders)
            {
                // localEulerAngles are reported in the 0 to 360 range, so a tilt of -1 degree
                // reads as 359 and falls into the default case.
                var xAngle = Mathf.RoundToInt(collider.transform.localEulerAngles.x);
                switch (xAngle)
                {
                    case 0:
                        collider.transform.localScale = PositionConstants.PerspectiveEnlargement;
                        break;
                    case 90:
                        collider.transform.localScale = PositionConstants.PerspectiveEnlargementFlat;
                        break;
                    default:
                        Logger.LogWarning($"Could not scale collider, because it's x euler angle must either be 0 or 90 but is {xAngle}");
                        break;
                }
            }
        }

        public static void ReplaceAllSpriteRendererMaterials(this GameObject parent, MaterialId materialId)
        {
            var spriteRenderers = parent.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var spriteRenderer in spriteRenderers)
            {
                // Each renderer, inactive ones included, gets the material that ToMaterial
                // returns.
                spriteRenderer.material = materialId.ToMaterial();
            }
        }

        public static void SetAllSortingLayers(this GameObject parent, SortingLayerId sortingLayerId, int sortingOrder)
        {
            var renderers = parent.GetComponentsInChildren<Renderer>(true);
            foreach (var renderer in renderers)
            {
                // The enum member's name is used directly as the sorting layer name. Every
                // Renderer, not only sprites and including inactive ones, gets the same layer and
                // order.
                renderer.sortingLayerName = sortingLayerId.ToString();
                renderer.sortingOrder = sortingOrder;
            }
        }

        /// <summary>
        /// Builds a new Mesh from one or more vertex rings; UpdateMesh sets the layout and applies
        /// the color rules.
        /// </summary>
        public static Mesh ToMesh(this IEnumerable<Vector3[]> vertices3Ds, Color[] colors = null)
        {
            var mesh = new Mesh();
            mesh.UpdateMesh(vertices3Ds, colors);
            return mesh;
        }

        /// <summary>
        /// Appends each polygon's vertices in order and triangulates them in the XZ plane. The
        /// polygon's triangle indices are shifted by the number of vertices already added: for two
        /// quads, the first uses indices 0 to 3 and the second 4 to 7. The XZ coordinates also
        /// serve as UVs.
        /// </summary>
        public static void UpdateMesh(this Mesh mesh, IEnumerable<Vector3[]> vertices3Ds, Color[] colors = null)
        {
            var vertices = new List<Vector3>();
            var uvs = new List<Vector2>();
            var indicesList = new List<int>();

            var offset = 0;
            foreach (var vertices3D in vertices3Ds)
            {
                // Drops y and keeps x and z, so triangulation treats each polygon as lying flat on
                // the XZ plane.
                var vertices2D = System.Array.ConvertAll(vertices3D, v => new Vector2(v.x, v.z));
                vertices.AddRange(vertices3D);
                uvs.AddRange(vertices2D);
                indicesList.AddRange(Triangulator.Triangulate(vertices2D)
                    .Select(index => index + offset)
                );
                offset += vertices3D.Length;
            }

            var indices = indicesList.ToArray();

            // Clearing first removes the old triangles, so assigning new vertices cannot leave
            // indices pointing past the new vertex array.
            mesh.Clear();
            // The default 16-bit index format addresses at most 65535 vertices; above that, for
            // example at 70000 vertices, the mesh switches to 32-bit indices.
            if (vertices.Count > ushort.MaxValue)
            {
                mesh.indexFormat = IndexFormat.UInt32;
            }

            mesh.vertices = vertices.ToArray();
            mesh.triangles = indices;
            mesh.uv = uvs.ToArray();
            if (colors != null)
            {
                // A single color is expanded to one entry per vertex. Any other array is assigned
                // as it is and must hold one color per vertex.
                if (colors.Length == 1)
                {
                    var repeatedColor = colors[0];
                    colors = new Color[mesh.vertexCount];
                    for (int i = 0; i < mesh.vertexCount; i++)
                    {
                        colors[i] = repeatedColor;
                    }
                }
                mesh.colors = colors;   
            }
            // Normals and bounds are recomputed from the new geometry so that lighting and culling
            // match it.
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }
        
        /// <summary>
        /// Wraps one vertex ring in an array so it goes through the same mesh path as DrawPolygons.
        /// </summary>
        private static void DrawPolygon(this GameObject gameObject,
            Vector3[] vertices3D,
            Color color,
            SortingLayerId sortingLayerId,
            MaterialId materialId,
            int sortingOrder = 0)
        {
            gameObject.DrawPolygons(new[] {vertices3D}, color, sortingLayerId, materialId, sortingOrder);
        }

        public static void DrawPolygons(this GameObject gameObject,
            IEnumerable<Vector3[]> vertices3Ds,
            Color color,
            SortingLayerId sortingLayerId,
            MaterialId materialId,
            int sortingOrder = 0)
        {
            // A one-element color array makes UpdateMesh paint every vertex with this color.
            gameObject.DrawPolygons(vertices3Ds, new[] {color}, sortingLayerId, materialId, sortingOrder);
        }
        
        /// <summary>
        /// Adds a MeshRenderer and a MeshFilter holding a new mesh built from all the polygons,
        /// with shadow casting off. The GameObject must not already have a MeshRenderer or
        /// MeshFilter, since Unity allows only one of each.
        /// </summary>
        public static void DrawPolygons(this GameObject gameObject,
            IEnumerable<Vector3[]> vertices3Ds,
            Color[] colors,
            SortingLayerId sortingLayerId,
            MaterialId materialId,
            int sortingOrder = 0)
        {
            var mesh = vertices3Ds.ToMesh(colors);
            var meshRenderer = gameObject.AddComponent<MeshRenderer>();
            meshRenderer.sortingLayerID = sortingLayerId.ToId();
            meshRenderer.sortingOrder = sortingOrder;
            meshRenderer.material = materialId.ToMaterial();
            meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
            var meshFilter = gameObject.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;
        }

        /// <summary>
        /// Fades every active SpriteRenderer in the object and its children to alpha 0 over
        /// duration, optionally after delay seconds, then destroys the whole GameObject. Passing
        /// update as true runs the sequence on unscaled time, so it keeps going while the game is
        /// paused.
        /// </summary>
        public static void FadeOutSpriteAndDestroy(this GameObject gameObject, float duration = 1f, float delay = 0f,
            bool update = false)
        {
            var sequence = gameObject.CreateFadeSequence(duration, 0);
            if (delay > 0f)
            {
                // PrependInterval pushes the already inserted fades back by delay instead of
                // shortening them.
                sequence.PrependInterval(delay);
            }

            sequence.OnComplete(() => { Object.Destroy(gameObject); });
            sequence.SetUpdate(update);
            sequence.Play();
        }

        /// <summary>
        /// Fades all the given sprites to alpha 0 together. Only when the sequence completes does
        /// it deactivate both the sprites' GameObjects and the extra objects.
        /// </summary>
        public static void FadeOutAndSetInactive(this SpriteRenderer[] spriteRenderers,
            GameObject[] gameObjectsToSetInactive,
            float duration)
        {
            var sequence = DOTween.Sequence();
            foreach (var spriteRenderer in spriteRenderers)
            {
                sequence
                    .Insert(0f, spriteRenderer.DOFade(0, duration));
            }

            sequence.OnComplete(() =>
            {
                foreach (var spriteRenderer in spriteRenderers)
                {
                    spriteRenderer.gameObject.SetActive(false);
                }

                foreach (var gameObject in gameObjectsToSetInactive)
                {
                    gameObject.SetActive(false);
                }
            });
            sequence.Play();
        }

        /// <summary>
        /// Activates the sprites' GameObjects and the extra objects as soon as the sequence starts
        /// playing. It then fades the sprites to alpha 1 from whatever alpha they have, so a caller
        /// that wants a visible fade must lower the alpha first.
        /// </summary>
        public static void SetActiveAndFadeIn(this SpriteRenderer[] spriteRenderers,
            GameObject[] gameObjectsToSetActive,
            float duration)
        {
            var sequence = DOTween.Sequence();
            foreach (var spriteRenderer in spriteRenderers)
            {
                sequence
                    .Insert(0f, spriteRenderer.DOFade(1, duration));
            }

            sequence.OnPlay(() =>
            {
                foreach (var spriteRenderer in spriteRenderers)
                {
                    spriteRenderer.gameObject.SetActive(true);
                }

                foreach (var gameObject in gameObjectsToSetActive)
                {
                    gameObject.SetActive(true);
                }
            });
            sequence.Play();
        }

        /// <summary>
        /// Sets each sprite's alpha to 0 at once and fades it to 1 starting at delay, so the
        /// sprites stay invisible during the delay. Only sprites that are already active are found,
        /// since includeInactive is false.
        /// </summary>
        public static void SetAlphaZeroAndFadeIn(this GameObject gameObject, float duration, float delay = 0f,
            bool update = false)
        {
            var sequence = DOTween.Sequence();
            foreach (var spriteRenderer in gameObject.GetComponentsInChildren<SpriteRenderer>(false))
            {
                spriteRenderer.gameObject.SetActive(true);
                spriteRenderer.color = spriteRenderer.color.WithAlpha(0f);
                sequence.Insert(delay, spriteRenderer.DOFade(1, duration));
            }

            sequence.SetUpdate(update);
            sequence.Play();
        }

        /// <summary>
        /// Collects only the active SpriteRenderers in this object and its children and inserts all
        /// their fades at time 0. The fades therefore run in parallel, and the sequence lasts
        /// duration.
        /// </summary>
        private static Sequence CreateFadeSequence(this GameObject gameObject, float duration, int alpha)
        {
            var sequence = DOTween.Sequence();
            var spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                sequence.Insert(0f, spriteRenderer.DOFade(alpha, duration));
            }

            return sequence;
        }

        /// <summary>
        /// Replaces the whole color, alpha included, on every active SpriteRenderer in the object
        /// and its children.
        /// </summary>
        public static void SetSpriteColor(this GameObject gameObject, Color color)
        {
            var spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.color = color;
            }
        }

        /// <summary>
        /// Changes only alpha and keeps each sprite's RGB.
        /// </summary>
        public static void SetAlpha(this GameObject gameObject, float alpha)
        {
            var spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.color = spriteRenderer.color.WithAlpha(alpha);
            }
        }

        /// <summary>
        /// Sets only immediate children; the object itself is not changed, and deeper descendants
        /// keep their own active flags.
        /// </summary>
        public static void SetChildrenActivity(this GameObject gameObject, bool active)
        {
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Tweens each transform's local y to its first recorded y plus offset, all starting at
        /// delay, and calls onCompleteAction once after the longest tween ends. speed is used as
        /// the tween duration in seconds.
        /// </summary>
        public static void SmoothAdjustYOffsets(this IEnumerable<Transform> transforms, float offset, float speed,
            float delay = 0f, TweenCallback onCompleteAction = null)
        {
            var sequence = DOTween.Sequence();
            transforms.ForEach(t =>
            {
                sequence.Insert(delay, t.CreateSmoothAdjustOffsetSequence(offset, speed));
            });
            sequence.OnComplete(() => { onCompleteAction?.Invoke(); });

            sequence.Play();
        }
        
        /// <summary>
        /// TryGetComponent looks only at this GameObject, not at its children.
        /// </summary>
        public static bool HasComponent<T>(this GameObject gameObject) => gameObject.TryGetComponent(out T _);
        
        /// <summary>
        /// Yields the immediate children whose own GameObject has no T. The filter is lazy and runs
        /// only when the result is enumerated.
        /// </summary>
        public static IEnumerable<Transform> GetImmediateChildrenWithoutComponent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.transform.GetChildren().Where(child => !child.gameObject.HasComponent<T>());
        }
        
        /// <summary>
        /// Tweens the first renderer's material alpha to targetAlpha, then deactivates the object
        /// and calls the callback. If no renderer is found, neither the deactivation nor the
        /// callback happens.
        /// </summary>
        public static void FadeOutMaterialAndDisable(this GameObject gameObject, float duration, float targetAlpha = 0f, System.Action onCompleteCallback = null)
        {
            ModifyMaterialAlpha(gameObject, duration, targetAlpha, () =>
            {
                gameObject.SetActive(false);
                onCompleteCallback?.Invoke();
            });
        }

        public static void EnableAndFadeInMaterial(this GameObject gameObject, float duration, float targetAlpha = 1f, System.Action onCompleteCallback = null)
        {
            // The object is activated first because GetComponentInChildren skips inactive objects
            // by default and would otherwise find no renderer.
            gameObject.SetActive(true);
            ModifyMaterialAlpha(gameObject, duration, targetAlpha, onCompleteCallback);
        }

        /// <summary>
        /// Changes only the first Renderer found in the object or its active children. The tween
        /// always runs on unscaled time, and onCompleteCallback is called only when a renderer was
        /// found.
        /// </summary>
        private static void ModifyMaterialAlpha(GameObject gameObject, float duration, float targetAlpha, System.Action onCompleteCallback)
        {
            var sequence = DOTween.Sequence();
            var renderer = gameObject.GetComponentInChildren<Renderer>();

            if (renderer == null)
            {
                Logger.LogWarning("Cannot modify material for gameObject: " + gameObject.name + " as they do not have a renderer.");
                return;
            }
            
            var material = renderer.material;
            var currentColor = material.color;
            // Keeps RGB and changes only alpha, e.g. (1, 0.5, 0, 1) with target 0 ends at (1, 0.5,
            // 0, 0).
            var targetColor = currentColor.WithAlpha(targetAlpha);

            // The getter returns the color read before the tween starts, so the fade begins from
            // the material's alpha at the time of the call.
            sequence.Append(DOTween.To(() => currentColor,
                color => material.color = color,
                targetColor,
                duration));

            sequence.SetUpdate(true);
            sequence.OnComplete(() => onCompleteCallback?.Invoke());
            sequence.Play();
        }
    }
}
