namespace RALVALOR.Core.BehaviourTree
{
    /// <summary>
    /// What a subject is doing, as its behaviour icon shows it; None while it does nothing to show.
    /// </summary>
    public enum BehaviourType
    {
        None,
        AgentFailed,
        Arguing,
        AttendEclipseRitual,
        AttendRitual,
        Brawling,
        CopperFurnace,
        CopperOreMine,
        CropFarm,
        Eat,
        Excavation,
        ExplorerPlatform,
        FollowingCaravan,
        GetArtefact,
        GettingOutOfWater,
        GreenMedicineFarm,
        GREENCON,
        HideArtefact,
        HuntersHallHuntingAnimals,
        HuntersHallKillingLocusts,
        Idle,
        KnockOut,
        LumberCamp,
        Panicking,
        RedMedicineFarm,
        REDCON,
        RetreatToLight,
        Rioting,
        RunningAway,
        ShepherdsGateway,
        Sleep,
        SpiritLodge,
        StonePit,
        TheOldMan,
        Tinkery,
        TradeFail,
        TradePost,
        Tree,
        UsePay,
        YellowMedicineFarm,
        YELLOWCON
    }

    public static class BehaviourTypeExtensions
    {
        /// <summary>
        /// Whether the subject may be called away from the behaviour (to work, to a journey, to leave the tribe).
        /// </summary>
        public static bool CanBeInterrupted(this BehaviourType value)
        {
            return value is not (BehaviourType.Panicking or BehaviourType.Rioting or BehaviourType.Brawling
                or BehaviourType.KnockOut or BehaviourType.GettingOutOfWater or BehaviourType.RunningAway);
        }
    }
}
