// Stand-in for Unity (UnityEngine.Rendering: Volume, ShadowCastingMode, IndexFormat): plain holders, see README.md.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3,
    }

    public enum IndexFormat
    {
        UInt16 = 0,
        UInt32 = 1,
    }

    public class Volume : MonoBehaviour
    {
        [field: SerializeField] public float weight { get; set; } = 1f;
    }
}
