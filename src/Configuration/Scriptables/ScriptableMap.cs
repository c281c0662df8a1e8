/*
 * Editor-created asset holding one map configuration, initialised to a new instance.
 */
using RALVALOR.Core.Maps;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Map", menuName = "RALVALOR/Map")]
    public class ScriptableMap : ScriptableObject
    {
        [SerializeField] private MapConfiguration map = new();

        public MapConfiguration Map => map;
    }
}
