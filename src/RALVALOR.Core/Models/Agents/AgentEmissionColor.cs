namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The color a part of an agent glows in.
    /// </summary>
    public enum AgentEmissionColor
    {
        None,
        White,
        Yellow,
        Green,
        Red
    }
}
