/*
 * Editor-created asset that holds one Balancing, filled in through the Inspector and exposed
 * read-only.
 */
using RALVALOR.Core.Balancings;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "Balancing", menuName = "RALVALOR/Balancing")]
    public class ScriptableBalancing : ScriptableObject
    {
        [SerializeField] private Balancing balancing;

        public Balancing Balancing => balancing;
    }
}
