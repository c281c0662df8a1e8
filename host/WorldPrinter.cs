/*
 * Renders the live world scene as text appended to a StringBuilder. Print builds the fog-of-war
 * map first, because both the tile list and the mouse line depend on it. It then writes the camera
 * and light line, the fog counts, the mouse line, a tile summary and one line for each entry of
 * Kinds, plus a line for pooled visual effects. Each object line keeps only active, visible,
 * on-screen objects and folds identical descriptions into "xN". Tiles turns mesh triangles into
 * tile positions, and both FogOfWar and the object descriptions use it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RALVALOR.Core;
using RALVALOR.Core.Util;
using RALVALOR.Game.Entities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.VFX;

namespace RALVALOR.Host
{
    /// <summary>
    /// The world as text, after the documents: the view, the light, the fog of war, what the mouse points at, the
    /// tiles by type with their resources and the tiles that show a building's area, and the shown objects by kind
    /// with their tile, the screen point they are seen at and their state.
    /// </summary>
    public static class WorldPrinter
    {
        /// <summary>
        /// Each entry pairs a path under the world root, resolved by Transform.Find (so
        /// "Ground/MacroTileDebugMeshes" reaches a grandchild), with the label its line gets; the
        /// array order is the order of the printed lines.
        /// </summary>
        private static readonly (string Parent, string Kind)[] Kinds =
        {
            ("Agents", "members"), ("Animals", "animals"), ("Buildings", "buildings"), ("Caravans", "caravans"),
            ("LocustHives", "locust hives"), ("Weather", "weather"), ("Fx", "effects"), ("Tentacles", "tentacles"),
            ("Quadrants", "quadrants"), ("WorldIcons", "world icons"), ("Monument", "monument"),
            ("Ground/MacroTileDebugMeshes", "macro tile debug meshes")
        };

        /// <summary>
        /// A child such as "Stone-2" counts as one resource of kind "Stone"; names without a dash
        /// and trailing number are not counted.
        /// </summary>
        private static readonly Regex Resource = new(@"^(\w+)-\d+$");

        public static void Print(StringBuilder builder)
        {
            GameObject world = Scenes.World;
            Camera camera = Camera.main;
            // Without a world scene or a main camera nothing at all is appended, not even the
            // heading.
            if (world == null || camera == null)
            {
                return;
            }

            // Tiles the fog marks as covered are dropped below; positions missing from the map
            // count as visible.
            Dictionary<Position, string> fog = FogOfWar(world);
            builder.AppendLine("== world");
            // The first active child under Ground/Fog is the view; its " view mesh" suffix is cut
            // and the rest lowercased, or "none" when the holder is missing or no child is active.
            string view = world.transform.Find("Ground/Fog")?.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name;
            builder.AppendLine($"  camera over {Ground(camera, Centre(camera))}; view fog: {view?.Replace(" view mesh", "").ToLowerInvariant() ?? "none"}; light: {Light()}");
            // Counts are printed in this fixed order; covered tiles are not counted here.
            builder.AppendLine($"  fog of war: {string.Join(", ", new[] { "clear", "dim", "at its edge" }.Select(s => $"{fog.Values.Count(f => f == s)} {s}"))}");
            // Tiles are keyed by their tile position; where several share one, the last child in
            // hierarchy order is kept.
            Dictionary<Position, GameObject> tiles = world.transform.Find("Tiles").Cast<Transform>()
                .Where(t => !fog.TryGetValue(t.position.ToPosition(), out string status) || status != "covered")
                .GroupBy(t => t.position.ToPosition())
                .ToDictionary(g => g.Key, g => g.Last().gameObject);
            // The screen point is projected onto the ground plane y = 0, the same way as the
            // camera centre.
            Position mouse = Ground(camera, Input.mousePosition);
            // This names the nearest MonoBehaviour at or above the object hit under the mouse;
            // when there is none, the ", on" part is left out.
            string over = camera.GetComponent<Physics2DRaycaster>()?.Raycast(Input.mousePosition).gameObject?.GetComponentInParent<MonoBehaviour>()?.name;
            // Only a status other than "clear" is shown, e.g. " (dim)". A covered tile reads "no
            // tile (covered)" because covered tiles were dropped from the dictionary.
            string fogged = fog.TryGetValue(mouse, out string status) && status != "clear" ? $" ({status})" : "";
            // A single tile is passed, so Describe adds no count prefix.
            builder.AppendLine($"  mouse over {mouse} {(tiles.TryGetValue(mouse, out GameObject tile) ? Describe(new[] { tile }) : "no tile")}{fogged}" +
                               (over == null ? "" : $", on {over}"));
            if (tiles.Count > 0)
            {
                // Tiles are grouped by GameObject name and sorted by name; each group is described
                // with its size and the resources found across all of its tiles.
                builder.AppendLine($"  tiles: {string.Join(", ", tiles.Values.GroupBy(t => t.name).OrderBy(g => g.Key).Select(Describe))}");
                // Only direct children are checked: a tile counts when one is named
                // BuildingAreaMesh and carries a MeshFilter.
                int area = tiles.Values.Count(t => t.transform.Cast<Transform>()
                    .Any(child => child.name == "BuildingAreaMesh" && child.GetComponent<MeshFilter>() != null));
                builder.Append(area > 0 ? $"  building area: {area} tiles\n" : "");
            }

            foreach ((string parent, string kind) in Kinds)
            {
                Transform holder = world.transform.Find(parent);
                // A missing holder still goes through Line with no items, which writes nothing.
                Line(builder, camera, kind, holder == null ? Enumerable.Empty<GameObject>() : Items(holder));
            }

            // The effects the game spawns from its pools, kept outside the scenes.
            Line(builder, camera, "visual effects", Object.FindObjectsOfType<VisualEffect>()
                .Where(effect => effect.transform.parent?.parent?.name == "VisualEffectFactories")
                .Select(effect => effect.gameObject));
        }

        private static void Line(StringBuilder builder, Camera camera, string kind, IEnumerable<GameObject> items)
        {
            // A description holds tile, pixel point and state, so only objects that match on all
            // of these merge; groups keep the order in which they first appear.
            string[] shown = items
                .Where(item => item.activeInHierarchy && Visible(item) && OnScreen(camera, Where(item)))
                .Select(item => Describe(camera, item))
                .GroupBy(description => description)
                .Select(same => same.Count() > 1 ? $"{same.Key} x{same.Count()}" : same.Key).ToArray();
            // A kind with nothing on screen gets no line.
            if (shown.Length > 0)
            {
                builder.AppendLine($"  {kind}: {string.Join("; ", shown)}");
            }
        }

        /// <summary>
        /// The tiles of the fog of war's meshes: covered where the hidden mesh shows, at its edge where the edge's
        /// meshes cover a part, dim where the explored mesh shows, clear where none does.
        /// </summary>
        private static Dictionary<Position, string> FogOfWar(GameObject world)
        {
            // Colors of both meshes are read with the hidden mesh's vertex indices, so the two
            // meshes must share their vertex layout.
            Mesh hidden = world.transform.Find("Ground/FogOfWar/hidden")?.GetComponent<MeshFilter>().mesh;
            Mesh explored = world.transform.Find("Ground/FogOfWar/explored")?.GetComponent<MeshFilter>().mesh;
            var fog = new Dictionary<Position, string>();
            if (hidden == null || explored == null)
            {
                return fog;
            }

            Vector3[] vertices = hidden.vertices;
            Color[] hiddenColors = hidden.colors, exploredColors = explored.colors;
            // Vertices are taken in groups of six, and each group's centroid gives one tile;
            // leftover vertices that don't fill a group are ignored.
            for (int i = 0; i + 6 <= vertices.Length; i += 6)
            {
                Position position = (vertices.Skip(i).Take(6).Aggregate(Vector3.zero, (sum, v) => sum + v) / 6f).ToPosition();
                // Only the group's first vertex decides the status, and hidden wins over explored.
                // For example, hidden alpha 0 and explored alpha 0.3 give "dim". A later group at
                // the same tile overwrites an earlier one.
                fog[position] = hiddenColors[i].a > 0f ? "covered" : exploredColors[i].a > 0f ? "dim" : "clear";
            }

            // The extension mesh only relabels tiles already in the map that aren't covered;
            // positions outside the map are not added.
            foreach (Position position in Tiles(world.transform.Find("Ground/FogOfWar/hidden/extension").GetComponent<MeshFilter>().mesh))
            {
                if (fog.TryGetValue(position, out string status) && status != "covered")
                {
                    fog[position] = "at its edge";
                }
            }

            return fog;
        }

        private static string Light()
        {
            // When no SunlightEntity or Light is found, the intensity prints empty.
            Light sun = Object.FindObjectOfType<SunlightEntity>()?.GetComponent<Light>();
            // Volumes with a weight above 0.005 are listed as name and weight; the others are left
            // out.
            IEnumerable<string> volumes = Object.FindObjectsOfType<Volume>().Where(v => v.weight > 0.005f).Select(v => $"{v.name} {v.weight:0.##}");
            return $"sun {sun?.intensity:0.##}, {string.Join(", ", volumes)}";
        }

        /// <summary>
        /// Tiles of a type with the count of the resources on them (named kind-index).
        /// </summary>
        private static string Describe(IEnumerable<GameObject> tiles)
        {
            // The list is read twice, for its size and its first name, so callers must pass at
            // least one tile.
            List<GameObject> list = tiles.ToList();
            IEnumerable<string> resources = list.SelectMany(t => t.transform.Cast<Transform>())
                .Where(r => r.gameObject.activeSelf && Resource.IsMatch(r.name))
                .GroupBy(r => Resource.Match(r.name).Groups[1].Value)
                .Select(g => $"{g.Count()} {g.Key}");
            // The count prefix appears only for groups of two or more, so a lone tile reads as
            // just its name.
            string count = list.Count > 1 ? $"{list.Count} " : "";
            return $"{count}{list[0].name}{string.Concat(resources.Select(r => " " + r))}";
        }

        /// <summary>
        /// The entities under a holder: its children, and those of children that only group others.
        /// </summary>
        private static IEnumerable<GameObject> Items(Transform holder)
        {
            foreach (Transform child in holder)
            {
                // A child with no MonoBehaviour and no Renderer that has children is treated as a
                // grouping node and flattened recursively; anything else, including an empty plain
                // object, counts as an item.
                if (child.GetComponent<MonoBehaviour>() == null && child.childCount > 0 && child.GetComponent<Renderer>() == null)
                {
                    foreach (GameObject item in Items(child))
                    {
                        yield return item;
                    }
                }
                else
                {
                    yield return child.gameObject;
                }
            }
        }

        private static bool Visible(GameObject item)
        {
            return Visuals(item).Any();
        }

        /// <summary>
        /// What shows of an object: its enabled renderers (but masks), particle systems and visual effects.
        /// </summary>
        private static IEnumerable<Component> Visuals(GameObject item)
        {
            // GetComponentsInChildren without includeInactive skips inactive children, so only the
            // enabled flag needs checking here.
            return item.GetComponentsInChildren<Renderer>().Where(r => r.enabled && r is not SpriteMask)
                .Concat<Component>(item.GetComponentsInChildren<ParticleSystem>().Where(Emitting))
                .Concat(item.GetComponentsInChildren<VisualEffect>().Where(v => v.enabled));
        }

        private static bool Emitting(ParticleSystem particles)
        {
            ParticleSystem.EmissionModule emission = particles.emission;
            // The particle system must be playing and emitting, with either a positive maximum
            // rate over time or any burst with a positive maximum count.
            return particles.isPlaying && emission.enabled && (emission.rateOverTime.constantMax > 0f ||
                   Enumerable.Range(0, emission.burstCount).Any(i => emission.GetBurst(i).count.constantMax > 0f));
        }

        /// <summary>
        /// Where an object is seen: amid what shows of it.
        /// </summary>
        private static Vector3 Where(GameObject item)
        {
            Vector3[] points = Visuals(item).Select(visual => visual.transform.position).ToArray();
            // The centre is the plain average of the visuals' transform positions; it falls back
            // to the object's own position when nothing shows.
            return points.Length == 0 ? item.transform.position : points.Aggregate(Vector3.zero, (sum, p) => sum + p) / points.Length;
        }

        private static string Describe(Camera camera, GameObject item)
        {
            Vector3 position = Where(item);
            string state = "";
            // The shape mesh of the first emitting particle system is used, otherwise the object's
            // own mesh; either one overrides the position and the state.
            Mesh shape = item.GetComponentsInChildren<ParticleSystem>().FirstOrDefault(Emitting)?.shape.mesh ?? item.GetComponent<MeshFilter>()?.mesh;
            if (shape != null && shape.vertexCount > 0)
            {
                // Position becomes the vertex average, and the state gives the number of distinct
                // tiles under the mesh's triangles.
                position = shape.vertices.Aggregate(Vector3.zero, (sum, v) => sum + v) / shape.vertexCount;
                state = $" over {Tiles(shape).Count()} tiles";
            }
            else if (item.GetComponent<AgentEntity>() != null)
            {
                // For agents, the first sprite under Behaviour names the current behaviour; the
                // object name BehaviourFailedIcon adds "failed ".
                SpriteRenderer icon = item.transform.Find("Behaviour")?.GetComponentsInChildren<SpriteRenderer>().FirstOrDefault(r => r.sprite != null);
                state = icon == null ? "" : $" {(icon.name == "BehaviourFailedIcon" ? "failed " : "")}{icon.sprite.name}";
            }
            else if (item.GetComponent<PlaceBuildingEntity>() != null)
            {
                state = " being placed";
            }

            Vector3 screen = camera.WorldToScreenPoint(position);
            // The screen coordinates are rounded to whole pixels.
            return $"{item.name} {position.ToPosition()} @{screen.x:0},{screen.y:0}{state}";
        }

        /// <summary>
        /// The tiles a mesh lies over: those of its triangles, or of its points if it has none.
        /// </summary>
        private static IEnumerable<Position> Tiles(Mesh mesh)
        {
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            // Each triangle adds its centroid, a mesh without triangles adds its vertices, and
            // Distinct makes the count one of tiles, not of points.
            return (triangles.Length == 0 ? vertices : Enumerable.Range(0, triangles.Length / 3)
                    .Select(i => (vertices[triangles[3 * i]] + vertices[triangles[3 * i + 1]] + vertices[triangles[3 * i + 2]]) / 3f))
                .Select(point => point.ToPosition()).Distinct();
        }

        private static Vector3 Centre(Camera camera)
        {
            return new Vector3(camera.pixelWidth / 2f, camera.pixelHeight / 2f);
        }

        private static Position Ground(Camera camera, Vector3 screenPoint)
        {
            Ray ray = camera.ScreenPointToRay(screenPoint);
            // Solves origin.y + t·direction.y = 0; e.g. origin y 10 and direction y −0.5 give t =
            // 20, the point where the ray meets y = 0.
            return ray.GetPoint(-ray.origin.y / ray.direction.y).ToPosition();
        }

        private static bool OnScreen(Camera camera, Vector3 position)
        {
            Vector3 screen = camera.WorldToScreenPoint(position);
            // z > 0 keeps only points in front of the camera; the pixel bounds include the screen
            // edges.
            return screen.z > 0f && screen.x >= 0f && screen.y >= 0f && screen.x <= camera.pixelWidth && screen.y <= camera.pixelHeight;
        }
    }
}
