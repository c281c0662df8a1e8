// Stand-in for Unity (UnityEngine.Camera): nothing is rendered; the camera keeps its settings and turns
// screen points into rays by the plain projection math of its transform, see README.md.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera that is live and active (Unity: the first one tagged "MainCamera").
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        // Without a render loop, the texture a camera renders into is its target texture (or none: the screen).
        public RenderTexture activeTexture => targetTexture;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // The screen point (pixels from the bottom left) a world point is seen at, z its depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * local.z;
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f * pixelWidth,
                (local.y / halfHeight + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float width = Mathf.Max(1, pixelWidth);
            float height = Mathf.Max(1, pixelHeight);
            float aspect = width / height;
            // -1..1 across the view
            float nx = pos.x / width * 2f - 1f;
            float ny = pos.y / height * 2f - 1f;
            Transform t = transform;
            Quaternion rotation = t.rotation;
            if (orthographic)
            {
                Vector3 offset = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
                return new Ray(t.position + rotation * offset, rotation * Vector3.forward);
            }
            float tanHalf = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
            return new Ray(t.position + rotation * (local * nearClipPlane), rotation * local);
        }
    }
}
