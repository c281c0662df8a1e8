// Stand-in for Unity URP (UnityEngine.Rendering.Universal): plain holders, see README.md.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalAdditionalLightData : MonoBehaviour
    {
        [field: SerializeField] public Vector2 lightCookieOffset { get; set; }
    }
}
