/*
 * Editor-created asset that holds one Modifiers set, filled in through the Inspector and exposed
 * read-only.
 */
using RALVALOR.Core.Balancings;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Modifiers", menuName = "RALVALOR/Modifiers")]
    public class ScriptableModifiers : ScriptableObject
    {
        [SerializeField] private Modifiers modifiers;

        public Modifiers Modifiers => modifiers;
    }
}
