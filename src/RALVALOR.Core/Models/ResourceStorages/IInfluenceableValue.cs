using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.ResourceStorages
{
    /// <summary>
    /// A value of the tribe that the player changes step by step, paying influence (or, instead, members).
    /// </summary>
    public interface IInfluenceableValue
    {
        bool CanBeIncremented { get; }

        bool CanBeDecremented { get; }

        /// <summary>
        /// The influence one step costs.
        /// </summary>
        float ChangeCosts { get; }

        IModifications ChangeCostsModifications { get; }

        /// <summary>
        /// The members a step costs when it is paid with members.
        /// </summary>
        int AgentLossCount { get; }
    }
}
