using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles.Volumes
{
    /// <summary>
    /// How much a post-processing volume weighs in a profile, from 0 to 1.
    /// </summary>
    [Serializable]
    public class VolumeWeight
    {
        [SerializeField] private VolumeId volume;
        [SerializeField] private float weight;

        public VolumeId Volume => volume;

        public float Weight => weight;
    }
}
