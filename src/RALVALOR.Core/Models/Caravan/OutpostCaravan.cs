/*
 * A caravan of the outpost kind: the base class takes its id, destination, start, way and storage,
 * while this class names its type and holds the members it carries, kept as the list that was
 * passed.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Pathfinding;

namespace RALVALOR.Core.Models.Caravan
{
    public class OutpostCaravan : CaravanBase, IOutpostCaravan
    {
        public OutpostCaravan(int id, QuadrantId destination, Position start, IReadOnlyList<Movement> way,
            IResourceStorage resourceStorage, IReadOnlyList<Agent> agents) : base(id, destination, start, way, resourceStorage, false)
        {
            Agents = agents;
        }

        public override CaravanType Type => CaravanType.Outpost;

        public IReadOnlyList<Agent> Agents { get; }
    }
}
