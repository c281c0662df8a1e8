using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Perks.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Perks.Services
{
    public interface IPerkService
    {
        /// <summary>
        /// Gives the tribe, or the member if given, a perk of the type.
        /// </summary>
        void Add(PerkType type, int? agentId = null);

        void RemoveAll(PerkType type);

        /// <summary>
        /// Whether anyone has a perk of the type.
        /// </summary>
        bool IsActive(PerkType type);

        bool AgentHasPerk(int agentId, PerkType type);

        IReadOnlyList<IPerk> FindAllByAgentId(int agentId);

        IReadOnlyList<IPerk> FindAllForBuilding(BuildingType buildingType);

        IReadOnlyList<IPerk> FindAllForTribe();

        IReadOnlyList<IPerk> FindAllByType(PerkType type);

        IObservable<Unit> OnChangesAsObservable();

        /// <summary>
        /// Whether a perk of the type is active, now and on each change.
        /// </summary>
        IObservable<bool> OnStateChangedAsObservable(PerkType type);
    }
}
