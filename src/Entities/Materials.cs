/*
 * Asset that holds the project's shared materials, assigned in the inspector and exposed through
 * read-only properties; CreateAssetMenu lets the asset be created from the editor's Create menu.
 * The fields start as null! and depend on inspector assignment, so an unassigned slot reads as
 * null at runtime.
 */
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    [CreateAssetMenu(fileName = "Materials", menuName = "RALVALOR/Graphics/Materials")]
    public class Materials : ScriptableObject
    {
        /// <summary>
        /// Lit and unlit variants of the default sprite material are kept as separate slots.
        /// </summary>
        [SerializeField] private Material spriteLitDefault = null!;

        public Material SpriteLitDefault => spriteLitDefault;

        [SerializeField] private Material spriteUnlitDefault = null!;

        public Material SpriteUnlitDefault => spriteUnlitDefault;

        [SerializeField] private Material shadowCasting = null!;

        public Material ShadowCasting => shadowCasting;

        /// <summary>
        /// The three medicine-resource materials are declared together and exposed by the
        /// properties below them, in a different order.
        /// </summary>
        [SerializeField] private Material medicineResourcesMushrooms = null!;

        [SerializeField] private Material medicineResourcesPoppies = null!;

        [SerializeField] private Material medicineResourcesToads = null!;

        public Material MedicineResourcesToads => medicineResourcesToads;

        public Material MedicineResourcesMushrooms => medicineResourcesMushrooms;

        public Material MedicineResourcesPoppies => medicineResourcesPoppies;

        [SerializeField] private Material building = null!;

        public Material Building => building;

        [SerializeField] private Material buildingUnlit = null!;

        public Material BuildingUnlit => buildingUnlit;

        [SerializeField] private Material agent = null!;

        public Material Agent => agent;

        /// <summary>
        /// Fog of war uses three separate materials: explored, hidden, and hidden in the strategy
        /// view.
        /// </summary>
        [SerializeField] private Material fogOfWarExplored = null!;

        public Material FogOfWarExplored => fogOfWarExplored;

        [SerializeField] private Material fogOfWarHidden = null!;

        public Material FogOfWarHidden => fogOfWarHidden;

        [SerializeField] private Material fogOfWarHiddenStrategyView = null!;

        public Material FogOfWarHiddenStrategyView => fogOfWarHiddenStrategyView;

        [SerializeField] private Material water = null!;

        public Material Water => water;

        [SerializeField] private Material quadrantBorder = null!;

        public Material QuadrantBorder => quadrantBorder;

        [SerializeField] private Material tiles = null!;

        public Material Tiles => tiles;

        [SerializeField] private Material macroTiles = null!;

        public Material MacroTiles => macroTiles;

        [SerializeField] private Material worldIcon = null!;

        public Material WorldIcon => worldIcon;

        [SerializeField] private Material vegetation = null!;

        public Material Vegetation => vegetation;
    }
}
