/*
 * Keeps a journey's explorers as a registration of members tied to one building. Adding a member
 * assigns it to the building as explorer, registers it, and watches its assignment so that it is
 * unregistered once it is no longer assigned there. Fear, discontent and needs are read as
 * averages over the current registrants, and are null when there are none. Fear and discontent
 * modifications are merged by id. Every registration change, and every fear or discontent change
 * made here, goes out on the changed stream, which gives the current instance first on
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The explorers of a journey: members assigned to its building as explorers; a member whose assignment ends
    /// leaves the journey.
    /// </summary>
    public class JourneyExplorers : IJourneyExplorers
    {
        private readonly IBuilding _building;
        private readonly Registration<Agent> _registration;
        private readonly Subject<IJourneyExplorers> _changed = new();

        public JourneyExplorers(IBuilding building, int capacity)
        {
            _building = building;
            _registration = new Registration<Agent>(RegistrationType.Explorers, capacity, false, true);
            // Forwarding the registration's own changes also reports members that leave through
            // the assignment watch in Add, not only those changed by calls here.
            _registration.OnChangedAsObservable().Subscribe(_ => _changed.OnNext(this));
        }

        public IRegistration<Agent> Registration => _registration;

        /// <summary>
        /// A new list is built on each read, so callers can walk it while explorers are removed.
        /// </summary>
        public IReadOnlyList<Agent> Agents => _registration.Registrants.ToList();

        public int Count => _registration.Count;

        public float? Fear => Average(agent => agent.Fear.Value);

        public float? Discontent => Average(agent => agent.Discontent.Value);

        public IModifications FearModifications => Combined(agent => agent.Fear.Modifications);

        public IModifications DiscontentModifications => Combined(agent => agent.Discontent.Modifications);

        public float? GetNeed(NeedType needType)
        {
            return Average(agent => agent.Needs.ByType(needType).Value);
        }

        /// <summary>
        /// Adds the same amount to each explorer, then signals one change, which happens even with
        /// no explorers.
        /// </summary>
        public void ChangeFear(float amount)
        {
            Agents.ToList().ForEach(agent => agent.Fear.Add(amount));
            _changed.OnNext(this);
        }

        public void ChangeDiscontent(float amount)
        {
            Agents.ToList().ForEach(agent => agent.Discontent.Add(amount));
            _changed.OnNext(this);
        }

        /// <summary>
        /// One of the explorers, drawn at random, dies.
        /// </summary>
        public void LoseRandomExplorer()
        {
            // Remove comes before Die, so the explorer is unregistered and unassigned from the
            // building first.
            var agent = Agents.TakeRandomOne();
            Remove(agent);
            agent.Die();
        }

        /// <summary>
        /// Assigns the member as explorer, in place of the other one if given; it is registered once assigned, so that
        /// the explorer picker no longer offers it.
        /// </summary>
        public void Add(Agent agent, Agent agentToReplace)
        {
            // Removing the replaced member first frees its slot, so a newcomer can take it even
            // when the registration was full.
            if (agentToReplace != null)
            {
                Remove(agentToReplace);
            }

            // With no capacity left, only an already registered member gets through; e.g. with 3
            // slots taken by others, a fourth member is ignored and stays unassigned.
            if (_registration.CapacityLeft <= 0 && !_registration.IsRegistered(agent))
            {
                return;
            }

            agent.Assign(_building, AgentBuildingAssignmentType.Explorer);
            _registration.Register(agent);
            // First ends the watch after the first assignment change that leaves this building, so
            // it unregisters the member once.
            agent.OnAssignedBuildingChangedAsObservable()
                .Where(_ => !agent.IsAssignedTo(_building))
                .First()
                .Subscribe(_ => _registration.Unregister(agent));
        }

        /// <summary>
        /// The explorers are free again.
        /// </summary>
        public void Release()
        {
            // Each current explorer is unregistered and unassigned from the building.
            Agents.ToList().ForEach(Remove);
        }

        public IObservable<IJourneyExplorers> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        private void Remove(Agent agent)
        {
            _registration.Unregister(agent);
            // A member assigned elsewhere in the meantime keeps that assignment; only one still
            // assigned here is unassigned.
            if (agent.IsAssignedTo(_building))
            {
                agent.UnassignFromBuilding();
            }
        }

        private float? Average(Func<Agent, float> value)
        {
            // The count check comes first because Average over an empty sequence throws; e.g.
            // fears 20 and 40 give 30.
            return Count == 0 ? null : Agents.Average(value);
        }

        /// <summary>
        /// The explorers' modifications of a value, each source once.
        /// </summary>
        private IModifications Combined(Func<Agent, IModifications> modifications)
        {
            // Null collections are skipped and only the first modification of each id is kept;
            // e.g. explorers holding ids X, Y and X yield X and Y.
            var combined = new ModificationCollection();
            foreach (var modification in Agents.Select(modifications).Where(all => all != null).SelectMany(all => all)
                         .GroupBy(modification => modification.Id).Select(group => group.First()))
            {
                combined.Add(modification);
            }

            return combined;
        }
    }
}
