namespace RALVALOR.Core.Balancings.Tiers
{
    public class GameTierBalancing
    {
    }
}
