using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Journeys.Events;
using RALVALOR.Core.Models.Journeys.Events.Options;
using RALVALOR.Core.Models.Journeys.Inventory;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// A journey from an explorers' building: picked explorers, destination and inventory, then a way out with
    /// events, the way back home and the rewards.
    /// </summary>
    public interface IJourney
    {
        /// <summary>
        /// Which journey of its building it is, from 1.
        /// </summary>
        int JourneyNumber { get; }

        IBuilding Building { get; }

        JourneyStatus Status { get; }

        JourneyDestination Destination { get; set; }

        IJourneyExplorers Explorers { get; }

        /// <summary>
        /// What the explorers carry.
        /// </summary>
        IJourneyInventory Inventory { get; }

        /// <summary>
        /// What the latest event brought; what is not taken into the inventory stays behind.
        /// </summary>
        IJourneyInventory RewardsInventory { get; }

        /// <summary>
        /// The centre's resources, to pack from during the loadout.
        /// </summary>
        IJourneyInventory CenterAccountInventory { get; }

        bool CanBeStarted { get; }

        IReadOnlyList<IJourneyEvent> Events { get; }

        JourneyEventStatus LatestEventStatus { get; }

        /// <summary>
        /// Whether the player has decided, after the latest event, whether the journey goes on.
        /// </summary>
        bool ContinueOrReturnChosen { get; }

        bool ChoiceMustBeMade { get; }

        /// <summary>
        /// The index of the event at which the explorers turned back; -1 while they head out.
        /// </summary>
        int ReturnedAtStep { get; }

        int SectorsExplored { get; }

        /// <summary>
        /// What the whole journey changed.
        /// </summary>
        JourneyStatsChanges FinishedReachedHomeStatsChanges { get; }

        bool IsPreparingForConclusion { get; }

        bool IsConcluded { get; }

        /// <summary>
        /// Assigns the member as explorer, in place of the other one if given (a slot's replacement).
        /// </summary>
        void AddExplorer(Agent agent, Agent agentToReplace);

        void Start();

        void ChooseEventOption(IJourneyEventOption option);

        void Continue();

        void Return();

        void AcknowledgeAllDied();

        bool IsReturning(int eventIndex);

        void PrepareForConclusion();

        void Conclude();

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<IJourney> OnChangedAsObservable();

        IObservable<bool> OnCanBeStartedAsObservable();

        IObservable<Unit> OnEventStatusChangedAsObservable();
    }
}
