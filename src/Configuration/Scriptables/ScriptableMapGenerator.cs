/*
 * Editor-created asset holding the map generator parameters; the field starts as a new instance
 * rather than null.
 */
using RALVALOR.Core.Maps.Generators.Parameters;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "MapGenerator", menuName = "RALVALOR/MapGenerator")]
    public class ScriptableMapGenerator : ScriptableObject
    {
        [SerializeField] private MapGeneratorParameter parameter = new();

        public MapGeneratorParameter Parameter => parameter;
    }
}
