/*
 * Maps each BehaviourType to the icon sprite shown for it, as a ScriptableObject asset whose
 * sprites are set in the Unity inspector. Create acts as a Zenject IFactory, so consumers ask for
 * a behaviour and get an Optional sprite back instead of reading the fields directly. Behaviours
 * with no icon give an empty Optional, and values the switch does not list throw.
 */
using System;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    /// <summary>
    /// The menu path lets a designer create this asset from the editor's Create menu; fileName is
    /// only the default name given to the new asset.
    /// </summary>
    [CreateAssetMenu(fileName = "AgentBehaviourSprites", menuName = "RALVALOR/Graphics/AgentBehaviourSprites")]
    public class AgentBehaviourSprites : ScriptableObject, IFactory<BehaviourType, Optional<Sprite>>
    {
        /// <summary>
        /// Each field is returned by its own arm in Create. A new sprite field has no effect until
        /// an arm returns it, and a renamed field needs its arm updated.
        /// </summary>
        [Header("Behaviours")]
        [SerializeField]
        private Sprite arguing;
        [SerializeField]
        private Sprite attendRitual;
        [SerializeField]
        private Sprite attendEclipseRitual;
        [SerializeField]
        private Sprite brawling;
        [SerializeField]
        private Sprite copperFurnace;
        [SerializeField]
        private Sprite copperOreMine;
        [SerializeField]
        private Sprite cropFarm;
        [SerializeField]
        private Sprite eat;
        [SerializeField]
        private Sprite excavation;
        [SerializeField]
        private Sprite explorerPlatform;
        [SerializeField]
        private Sprite followingCaravan;
        [SerializeField]
        private Sprite gettingOutOfWater;
        [SerializeField]
        private Sprite greenMedicineFarm;
        [SerializeField]
        private Sprite huntersHallHuntingAnimals;
        [SerializeField]
        private Sprite huntersHallKillingLocusts;
        [SerializeField]
        private Sprite idle;
        [SerializeField]
        private Sprite lumberCamp;
        /// <summary>
        /// This sprite is also returned for BehaviourType.KnockOut, so changing it changes the icon
        /// for both behaviours.
        /// </summary>
        [SerializeField]
        private Sprite panicking;
        [SerializeField]
        private Sprite redMedicineFarm;
        [SerializeField]
        private Sprite retreatToLight;
        [SerializeField]
        private Sprite rioting;
        [SerializeField]
        private Sprite runningAway;
        [SerializeField]
        private Sprite shepherdsGateway;
        [SerializeField]
        private Sprite sleep;
        [SerializeField]
        private Sprite spiritLodge;
        [SerializeField]
        private Sprite stonePit;
        [SerializeField]
        private Sprite tinkery;
        [SerializeField]
        private Sprite tradePost;
        [SerializeField]
        private Sprite yellowMedicineFarm;

        /// <summary>
        /// Returns the sprite for a behaviour, with each Sprite field converted to
        /// Optional&lt;Sprite&gt; by the switch's result type. The ten behaviours mapped to
        /// Optional.Empty have no icon at all, so callers must check the Optional rather than
        /// assume a sprite is present.
        /// </summary>
        public Optional<Sprite> Create(BehaviourType behaviour)
        {
            // Arm order does not matter because every case is a constant match. The discard arm
            // throws ArgumentOutOfRangeException, so a BehaviourType member added later without an
            // arm here fails at runtime the first time Create is called with it, not at compile
            // time. Adding either a sprite arm or an Optional.Empty arm for the new member avoids
            // this.
            return behaviour switch
            {
                BehaviourType.Arguing => arguing,
                BehaviourType.AttendRitual => attendRitual,
                BehaviourType.Brawling => brawling,
                BehaviourType.CopperFurnace => copperFurnace,
                BehaviourType.CopperOreMine => copperOreMine,
                BehaviourType.CropFarm => cropFarm,
                BehaviourType.Eat => eat,
                BehaviourType.Excavation => excavation,
                BehaviourType.ExplorerPlatform => explorerPlatform,
                BehaviourType.FollowingCaravan => followingCaravan,
                BehaviourType.GettingOutOfWater => gettingOutOfWater,
                BehaviourType.GreenMedicineFarm => greenMedicineFarm,
                BehaviourType.HuntersHallHuntingAnimals => huntersHallHuntingAnimals,
                BehaviourType.HuntersHallKillingLocusts => huntersHallKillingLocusts,
                BehaviourType.Idle => idle,
                BehaviourType.KnockOut => panicking,
                BehaviourType.LumberCamp => lumberCamp,
                BehaviourType.Panicking => panicking,
                BehaviourType.RedMedicineFarm => redMedicineFarm,
                BehaviourType.RetreatToLight => retreatToLight,
                BehaviourType.Rioting => rioting,
                BehaviourType.RunningAway => runningAway,
                BehaviourType.ShepherdsGateway => shepherdsGateway,
                BehaviourType.Sleep => sleep,
                BehaviourType.SpiritLodge => spiritLodge,
                BehaviourType.StonePit => stonePit,
                BehaviourType.Tinkery => tinkery,
                BehaviourType.TradePost => tradePost,
                BehaviourType.YellowMedicineFarm => yellowMedicineFarm,
                BehaviourType.AttendEclipseRitual => attendEclipseRitual,
                BehaviourType.AgentFailed => Optional.Empty<Sprite>(),
                BehaviourType.TheOldMan => Optional.Empty<Sprite>(),
                BehaviourType.Tree => Optional.Empty<Sprite>(),
                BehaviourType.UsePay => Optional.Empty<Sprite>(),
                BehaviourType.TradeFail => Optional.Empty<Sprite>(),
                BehaviourType.GetArtefact => Optional.Empty<Sprite>(),
                BehaviourType.HideArtefact => Optional.Empty<Sprite>(),
                BehaviourType.YELLOWCON => Optional.Empty<Sprite>(),
                BehaviourType.REDCON => Optional.Empty<Sprite>(),
                BehaviourType.GREENCON => Optional.Empty<Sprite>(),
                _ => throw new ArgumentOutOfRangeException(nameof(behaviour), behaviour, null),
            };
        }
    }
}
