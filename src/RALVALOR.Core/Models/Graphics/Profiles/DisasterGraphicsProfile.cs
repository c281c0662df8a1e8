using System;
using RALVALOR.Core.Models.Disasters;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    /// <summary>
    /// The look of the world while a disaster of the type lasts.
    /// </summary>
    [Serializable]
    public class DisasterGraphicsProfile
    {
        [SerializeField] private DisasterType disaster;
        [SerializeField] private GraphicsProfile profile = new();

        public DisasterType Disaster => disaster;

        public GraphicsProfile Profile => profile;
    }
}
