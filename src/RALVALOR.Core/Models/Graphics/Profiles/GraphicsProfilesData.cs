using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// The looks of the world by day, by night and while a disaster lasts.
    /// </summary>
    [Serializable]
    public class GraphicsProfilesData
    {
        [SerializeField] private GraphicsProfile day = new();
        [SerializeField] private GraphicsProfile night = new();
        [SerializeField] private List<DisasterGraphicsProfile> disasters = new();

        public GraphicsProfile Day => day;

        public GraphicsProfile Night => night;

        public IReadOnlyList<DisasterGraphicsProfile> Disasters => disasters;
    }
}
