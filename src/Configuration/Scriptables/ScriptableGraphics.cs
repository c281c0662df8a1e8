/*
 * Editor-created asset holding graphics settings; the alias picks the game's Graphics type over
 * UnityEngine.Graphics.
 */
using UnityEngine;
using Graphics = RALVALOR.Game.Graphics;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Graphics", menuName = "RALVALOR/Graphics")]
    public class ScriptableGraphics : ScriptableObject
    {
        [SerializeField] private Graphics graphics;

        public Graphics Graphics => graphics;
    }
}
