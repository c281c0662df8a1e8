namespace RALVALOR.Core.Models.Backgrounds
{
    public class AgentsStagePrefabVariants
    {
    }
}
