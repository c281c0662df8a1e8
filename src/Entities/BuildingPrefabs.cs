/*
 * Acts as a Zenject factory that maps a building type to the prefab assigned for it in this asset.
 * Create only picks one of the serialized references. It returns the asset reference itself and
 * instantiates nothing, so a caller that needs an object in the scene has to instantiate it. The
 * asset is made from the editor's Create menu under the RALVALOR/Graphics path, and each field is
 * filled in the Inspector.
 */
using System;
using JetBrains.Annotations;
using RALVALOR.Core.Models.Buildings;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    /// <summary>
    /// UsedImplicitly tells JetBrains analyzers that the type is used without a direct reference in
    /// code, so it is not reported as unused.
    /// </summary>
    [UsedImplicitly]
    [CreateAssetMenu(fileName = "BuildingPrefabs", menuName = "RALVALOR/Graphics/BuildingPrefabs")]
    public class BuildingPrefabs : ScriptableObject, IFactory<BuildingType, GameObject>
    {
        /// <summary>
        /// There is one prefab slot per building type. The null! only quiets nullable warnings, so
        /// a slot left unassigned in the Inspector is returned as it is by Create.
        /// </summary>
        [SerializeField] private GameObject beacon = null!;
        [SerializeField] private GameObject copperFurnace = null!;
        [SerializeField] private GameObject copperOreMine = null!;
        [SerializeField] private GameObject cropFarm = null!;
        [SerializeField] private GameObject cropField = null!;
        [SerializeField] private GameObject excavation = null!;
        [SerializeField] private GameObject explorerPlatform = null!;
        [SerializeField] private GameObject floodBarrier = null!;
        [SerializeField] private GameObject granary = null!;
        [SerializeField] private GameObject greenMedicineFarm = null!;
        [SerializeField] private GameObject huntersHall = null!;
        [SerializeField] private GameObject shepherdsGateway = null!;
        [SerializeField] private GameObject lumberCamp = null!;
        [SerializeField] private GameObject outpostFire = null!;
        [SerializeField] private GameObject redMedicineFarm = null!;
        [SerializeField] private GameObject spiritLodge = null!;
        [SerializeField] private GameObject stockpile = null!;
        [SerializeField] private GameObject stonePit = null!;
        [SerializeField] private GameObject tent = null!;
        [SerializeField] private GameObject theFire = null!;
        [SerializeField] private GameObject tinkery = null!;
        [SerializeField] private GameObject tradePost = null!;
        [SerializeField] private GameObject yellowMedicineFarm = null!;

        /// <summary>
        /// Each BuildingType member handled here maps to exactly one field. A value without an arm,
        /// such as an integer cast to the enum, throws ArgumentOutOfRangeException and does not
        /// fall back to some default prefab.
        /// </summary>
        public GameObject Create(BuildingType type)
        {
            return type switch
            {
                BuildingType.Beacon => beacon,
                BuildingType.CopperFurnace => copperFurnace,
                BuildingType.CopperOreMine => copperOreMine,
                BuildingType.CropFarm => cropFarm,
                BuildingType.CropField => cropField,
                BuildingType.Excavation => excavation,
                BuildingType.ExplorerPlatform => explorerPlatform,
                BuildingType.FloodBarrier => floodBarrier,
                BuildingType.Granary => granary,
                BuildingType.GreenMedicineFarm => greenMedicineFarm,
                BuildingType.HuntersHall => huntersHall,
                BuildingType.ShepherdsGateway => shepherdsGateway,
                BuildingType.LumberCamp => lumberCamp,
                BuildingType.OutpostFire => outpostFire,
                BuildingType.RedMedicineFarm => redMedicineFarm,
                BuildingType.SpiritLodge => spiritLodge,
                BuildingType.Stockpile => stockpile,
                BuildingType.StonePit => stonePit,
                BuildingType.Tent => tent,
                BuildingType.TheFire => theFire,
                BuildingType.Tinkery => tinkery,
                BuildingType.TradePost => tradePost,
                BuildingType.YellowMedicineFarm => yellowMedicineFarm,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
