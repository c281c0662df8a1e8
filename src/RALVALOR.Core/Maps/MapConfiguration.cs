using System;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// Which map the run is played on, and the layouts of the maps laid out by hand.
    /// </summary>
    [Serializable]
    public class MapConfiguration
    {
        [SerializeField] private MapType type;
        [SerializeField] private MapLayout playground = new();
        [SerializeField] private MapLayout gameplay = new();
        [SerializeField] private MapLayout lateGame = new();
        [SerializeField] private MapLayout balancing = new();

        public MapType Type => type;

        public MapLayout Playground => playground;

        public MapLayout Gameplay => gameplay;

        public MapLayout LateGame => lateGame;

        public MapLayout Balancing => balancing;
    }
}
