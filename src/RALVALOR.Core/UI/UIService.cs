namespace RALVALOR.Core.UI
{
    public interface IUIService
    {
    }

    /// <summary>
    /// What the pointer is over (UI, world UI, agents, buildings, ...); set by the entities while the player hovers them.
    /// </summary>
    public class UIService : IUIService
    {
    }
}
