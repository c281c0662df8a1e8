/*
 * Asset listing the USS file path for each content category. StyleSheetsValidator reads these
 * files from disk to check that every enum value has a rule.
 */
using UnityEngine;

namespace RALVALOR.Game.UI
{
    [CreateAssetMenu(fileName = "StyleSheets", menuName = "RALVALOR/UI/Style Sheets")]
    public class StyleSheets : ScriptableObject
    {
        [SerializeField] private string perks;
        public string Perks => perks;
        
        [SerializeField] private string buildingUpgrades;
        public string BuildingUpgrades => buildingUpgrades;
        
        [SerializeField] private string acts;
        public string Acts => acts; 
        
        [SerializeField] private string buildings;
        public string Buildings => buildings;
        
        [SerializeField] private string spiritualUpgrades;
        public string SpiritualUpgrades => spiritualUpgrades;
        
        [SerializeField] private string backgrounds;
        public string Backgrounds => backgrounds;
        
        /// <summary>
        /// The serialized name stays singular while the property is plural. Renaming the field
        /// would drop the value stored in existing assets.
        /// </summary>
        [SerializeField] private string journeyItem;
        public string JourneyItems => journeyItem;
        
        [SerializeField] private string factions;
        public string Factions => factions;
    }
}
