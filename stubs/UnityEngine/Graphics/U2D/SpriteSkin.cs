// Stand-in for Unity 2D Animation (UnityEngine.U2D.Animation): plain holders, see README.md.
namespace UnityEngine.U2D.Animation
{
    public class SpriteSkin : MonoBehaviour
    {
        [field: SerializeField] public bool alwaysUpdate { get; set; } = true;
        [field: SerializeField] public bool autoRebind { get; set; }
    }

    // Without a sprite library asset every category/label pair is accepted and remembered.
    public class SpriteResolver : MonoBehaviour
    {
        [SerializeField] private string _category;
        [SerializeField] private string _label;

        public string GetCategory() => _category;

        public bool SetCategoryAndLabel(string category, string label)
        {
            _category = category;
            _label = label;
            return true;
        }
    }
}
