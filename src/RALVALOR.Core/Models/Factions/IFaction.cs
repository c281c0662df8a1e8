using System;

namespace RALVALOR.Core.Models.Factions
{
    /// <summary>
    /// A group of the tribe: its members are the members devoted to it.
    /// </summary>
    public interface IFaction
    {
        FactionType Type { get; }

        FactionClusterType Cluster { get; }

        FactionStatus Status { get; set; }

        /// <summary>
        /// The number of its members.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// The status now, then each new one.
        /// </summary>
        IObservable<FactionStatus> OnStatusChangedAsObservable();

        /// <summary>
        /// The size now, then each new one.
        /// </summary>
        IObservable<int> OnSizeChangedAsObservable();

        /// <summary>
        /// The strength now, then each new one.
        /// </summary>
        IObservable<int> OnStrengthChangedAsObservable();
    }
}
