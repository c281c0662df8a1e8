using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Monument.Districts.BuilderRegistration;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Monument.Districts
{
    /// <summary>
    /// A district of the monument: the builders bring it its resource, and its constructs rise with its progress.
    /// </summary>
    public interface IMonumentDistrict
    {
        MonumentDistrictType DistrictType { get; }

        ResourceType ResourceType { get; }

        Position Center { get; }

        IReadOnlyList<MonumentDistrictConstruct> Constructs { get; }

        IDistrictAgentRegistration AgentRegistration { get; }

        float DeliveredResources { get; }

        /// <summary>
        /// What a builder brings the district on each walk.
        /// </summary>
        float BuilderLoad { get; }

        /// <summary>
        /// The delivered part of the required resources, 0 to 1.
        /// </summary>
        float Progress { get; }

        void DeliverResource(float amount);

        IObservable<MonumentDistrictConstruct> OnConstructPlacedAsObservable();

        /// <summary>
        /// The progress now, then each new progress.
        /// </summary>
        IObservable<float> OnProgressChangedAsObservable();

        /// <summary>
        /// The amount of each delivery.
        /// </summary>
        IObservable<float> OnResourcesDeliveredAsObservable();
    }
}
