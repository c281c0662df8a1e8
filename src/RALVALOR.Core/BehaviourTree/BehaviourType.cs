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
}
