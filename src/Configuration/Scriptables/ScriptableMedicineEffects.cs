/*
 * Editor-created asset holding medicine effect definitions; the field starts as a new instance
 * rather than null.
 */
using RALVALOR.Core.Models.Medicine.Effects;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(fileName = "MedicineEffects", menuName = "RALVALOR/MedicineEffects")]
    public class ScriptableMedicineEffects : ScriptableObject
    {
        [SerializeField] private MedicineEffectDefinitions effects = new();

        public MedicineEffectDefinitions Effects => effects;
    }
}
