using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles.Trees
{
    /// <summary>
    /// How the trees look under a profile, and how they change to it.
    /// </summary>
    [Serializable]
    public class TreesGraphicsChange
    {
        [SerializeField] private GraphicsChangeMode changeMode;
        [SerializeField] private TreeType treeType;

        public GraphicsChangeMode ChangeMode => changeMode;

        public TreeType TreeType => treeType;
    }
}
