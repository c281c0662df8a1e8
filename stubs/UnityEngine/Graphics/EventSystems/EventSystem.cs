// Stand-in for Unity (UnityEngine.EventSystems.EventSystem, Physics2DRaycaster): the pointer over the world's 2D
// colliders, see README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scene's event system: each frame it takes the nearest world object the raycasters find under the mouse
    /// (none while a UI Toolkit element is picked there: the UI takes the pointer first), sends pointer exit to the
    /// one it leaves and enter to the one it reaches (each up to their common parent), down
    /// when a mouse button goes down, and click when it goes up over the object that takes the click it went down on.
    /// Down and click go to the nearest object up the hierarchy that handles them.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private readonly GameObject[] _pressed = new GameObject[3];
        private GameObject _over;

        public static EventSystem current { get; private set; }

        /// <summary>
        /// Whether the pointer is over a UI element, which takes it before the world.
        /// </summary>
        public bool IsPointerOverGameObject() => UIElements.ClickSimulator.Picked() != null;

        private void OnEnable() => current = this;

        private void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        private void Update()
        {
            GameObject hit = IsPointerOverGameObject() ? null : FindObjectsOfType<Physics2DRaycaster>()
                .Where(raycaster => raycaster.enabled)
                .Select(raycaster => raycaster.Raycast(Input.mousePosition))
                .Where(result => result.gameObject != null)
                .OrderBy(result => result.distance)
                .Select(result => result.gameObject)
                .FirstOrDefault();
            if (hit != _over)
            {
                EnterAndExit(hit);
            }

            for (int button = 0; button < _pressed.Length; button++)
            {
                var data = new PointerEventData { button = (PointerEventData.InputButton)button };
                if (Input.GetMouseButtonDown(button))
                {
                    foreach (IPointerDownHandler handler in Handler<IPointerDownHandler>(hit)?.GetComponents<IPointerDownHandler>() ?? new IPointerDownHandler[0])
                    {
                        handler.OnPointerDown(data);
                    }

                    _pressed[button] = Handler<IPointerClickHandler>(hit);
                }

                if (Input.GetMouseButtonUp(button))
                {
                    GameObject click = Handler<IPointerClickHandler>(hit);
                    if (click != null && click == _pressed[button])
                    {
                        foreach (IPointerClickHandler handler in click.GetComponents<IPointerClickHandler>())
                        {
                            handler.OnPointerClick(data);
                        }
                    }

                    _pressed[button] = null;
                }
            }
        }

        private void EnterAndExit(GameObject hit)
        {
            var data = new PointerEventData();
            List<GameObject> left = Chain(_over);
            List<GameObject> reached = Chain(hit);
            foreach (GameObject gameObject in left.Where(left => !reached.Contains(left)))
            {
                foreach (IPointerExitHandler handler in gameObject.GetComponents<IPointerExitHandler>())
                {
                    handler.OnPointerExit(data);
                }
            }

            _over = hit;
            foreach (GameObject gameObject in reached.Where(reached => !left.Contains(reached)))
            {
                foreach (IPointerEnterHandler handler in gameObject.GetComponents<IPointerEnterHandler>())
                {
                    handler.OnPointerEnter(data);
                }
            }
        }

        /// <summary>
        /// The object and its parents, those still alive.
        /// </summary>
        private static List<GameObject> Chain(GameObject gameObject)
        {
            var chain = new List<GameObject>();
            for (Transform t = gameObject != null ? gameObject.transform : null; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }

            return chain;
        }

        private static GameObject Handler<T>(GameObject gameObject)
        {
            return Chain(gameObject).FirstOrDefault(candidate => candidate.GetComponents<T>().Length > 0);
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
    }

    /// <summary>
    /// Finds the nearest 2D collider under a point of its camera's screen (of equally near ones the smallest, the one
    /// aimed at): each collider's polygon stands in the plane of its transform (its local x and y), as Unity's 2D
    /// physics lays colliders out.
    /// </summary>
    public class Physics2DRaycaster : UIBehaviour
    {
        public RaycastResult Raycast(Vector3 screenPoint)
        {
            Ray ray = GetComponent<Camera>().ScreenPointToRay(screenPoint);
            var nearest = new RaycastResult { distance = float.MaxValue };
            float nearestArea = float.MaxValue;
            foreach (PolygonCollider2D collider in FindObjectsOfType<PolygonCollider2D>())
            {
                Transform t = collider.transform;
                Vector3 normal = t.forward;
                float facing = Vector3.Dot(ray.direction, normal);
                float distance = facing == 0f ? -1f : Vector3.Dot(t.position - ray.origin, normal) / facing;
                Vector2[] points = collider.points;
                float area = Area(points, t.lossyScale);
                if (!collider.enabled || distance < 0f || distance > nearest.distance || (distance == nearest.distance && area >= nearestArea))
                {
                    continue;
                }

                Vector3 local = t.InverseTransformPoint(ray.GetPoint(distance));
                if (Inside(points, new Vector2(local.x, local.y)))
                {
                    nearest = new RaycastResult { gameObject = collider.gameObject, distance = distance };
                    nearestArea = area;
                }
            }

            return nearest;
        }

        private static float Area(Vector2[] polygon, Vector3 scale)
        {
            float area = 0f;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                area += polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
            }

            return Mathf.Abs(area * scale.x * scale.y) / 2f;
        }

        private static bool Inside(Vector2[] polygon, Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if ((polygon[i].y > point.y) != (polygon[j].y > point.y) &&
                    point.x < (polygon[j].x - polygon[i].x) * (point.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }
}
