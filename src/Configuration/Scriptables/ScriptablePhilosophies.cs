/*
 * Editor-created asset that holds the philosophy definitions, set in the Inspector and exposed
 * through a read-only property.
 */
using RALVALOR.Core.Models.Philosophies.Definitions;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Philosophies", menuName = "RALVALOR/Philosophies")]
    public class ScriptablePhilosophies : ScriptableObject
    {
        [SerializeField] private Philosophies philosophies;

        public Philosophies Philosophies => philosophies;
    }
}
