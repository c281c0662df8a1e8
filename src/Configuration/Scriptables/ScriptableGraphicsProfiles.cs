/*
 * Editor-created asset that holds the graphics profile data, set in the Inspector and exposed
 * through a read-only property.
 */
using RALVALOR.Core.Models.Graphics.Profiles;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "GraphicsProfiles", menuName = "RALVALOR/Graphics/Graphics Profiles")]
    public class ScriptableGraphicsProfiles : ScriptableObject
    {
        [SerializeField] private GraphicsProfilesData graphicsProfiles;

        public GraphicsProfilesData GraphicsProfiles => graphicsProfiles;
    }
}
