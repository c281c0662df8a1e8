// Stand-in for Unity (UnityEngine.Sprite): a plain holder, see README.md.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
