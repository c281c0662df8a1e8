using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// The looks of the world by day and by night.
    /// </summary>
    [Serializable]
    public class GraphicsProfilesData
    {
        [SerializeField] private GraphicsProfile day = new();
        [SerializeField] private GraphicsProfile night = new();

        public GraphicsProfile Day => day;

        public GraphicsProfile Night => night;
    }
}
