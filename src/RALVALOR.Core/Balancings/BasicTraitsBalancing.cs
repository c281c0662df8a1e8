using System;

namespace RALVALOR.Core.Balancings
{
    /// <summary>
    /// The numbers the agents' basic traits are balanced by (their members come with the agents' model).
    /// </summary>
    [Serializable]
    public class BasicTraitsBalancing
    {
    }
}
