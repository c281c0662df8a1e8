using System;

namespace RALVALOR.Core.Models.Monument.Districts.BuilderRegistration
{
    /// <summary>
    /// The members who come to build a district.
    /// </summary>
    public interface IDistrictAgentRegistration
    {
        /// <summary>
        /// The member has come with its load to build the district.
        /// </summary>
        void Register(int agentId);

        /// <summary>
        /// The id of each member who registers as a builder.
        /// </summary>
        IObservable<int> OnBuilderRegisteredAsObservable();
    }
}
