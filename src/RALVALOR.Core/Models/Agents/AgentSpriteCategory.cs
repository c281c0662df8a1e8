namespace RALVALOR.Core.Models.Agents
{
    /// <summary>
    /// The parts of an agent's sprite library; the name of a value is the name of its category in the library.
    /// </summary>
    public enum AgentSpriteCategory
    {
        BackArm,
        Body,
        Clothing,
        Front,
        FrontArm,
        Hair,
        Head,
        RightHand,
        Shoulder
    }

    public static class AgentSpriteCategoryExtensions
    {
        public static string ToSpriteLibraryCategory(this AgentSpriteCategory value)
        {
            return value.ToString();
        }
    }
}
