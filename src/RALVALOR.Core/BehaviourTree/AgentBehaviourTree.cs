using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Rituals;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.BehaviourTree
{
    /// <summary>
    /// Drives the active members tick by tick. Their needs run low over time. A member whose need has run low (below
    /// 0) goes to meet it until it is fully met: it eats at a granary of its quadrant (a food of the quadrant each
    /// step), sleeps in its bed (or where it stands) and attends a ritual a spirit lodge calls for; a need it cannot
    /// meet fails. Otherwise it works where it is assigned (at a production building, where the building's area holds
    /// what it takes) or idles; the hunters of a hall told to destroy locust hives attack the nearest hive while there
    /// is one, standing on it. Idle members build the monument's active district. While the night horn sounds,
    /// members not meeting a need retreat to the light of the nearest burning fire. Members walk the quickest way
    /// (<see cref="Pathfinder"/>) to where they act; told to stay out of the water, they walk over dry tiles only, and
    /// one standing in water first gets out of it. Members that panic, riot or are insane run about until that ends;
    /// the victim of a sacrifice is led to the altar. Members in shock stand still, or attend the eclipse ritual while
    /// it is held. In the dark of the night a member's fear rises, in the light it calms down.
    /// </summary>
    public class AgentBehaviourTree : ITimeDependent, IPersistentService
    {
        private readonly IAgentService _agentService;
        private readonly IBuildingService _buildingService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly ITileService _tileService;
        private readonly ISunlightService _sunlightService;
        private readonly TribeBalancing _balancing;
        private readonly ILocustHiveService _locustHiveService;
        private readonly INightHornService _nightHornService;
        private readonly IStayOutOfWaterService _stayOutOfWaterService;
        private readonly Pathfinder _pathfinder;
        private readonly List<AgentData> _assignmentsToRestore = new();
        private readonly IMonumentService _monumentService;
        private readonly HashSet<Agent> _builderLoads = new();

        public AgentBehaviourTree(IAgentService agentService, IBuildingService buildingService,
            IResourceAccountService resourceAccountService, ITileService tileService, ISunlightService sunlightService,
            TribeBalancing balancing, IMonumentService monumentService, ILocustHiveService locustHiveService,
            INightHornService nightHornService, IStayOutOfWaterService stayOutOfWaterService)
        {
            _agentService = agentService;
            _buildingService = buildingService;
            _resourceAccountService = resourceAccountService;
            _tileService = tileService;
            _sunlightService = sunlightService;
            _balancing = balancing;
            _locustHiveService = locustHiveService;
            _nightHornService = nightHornService;
            _stayOutOfWaterService = stayOutOfWaterService;
            _pathfinder = new Pathfinder(tileService);
            _monumentService = monumentService;
            agentService.ActiveAgents.ObserveRemove().Subscribe(removed => LeaveBeds(removed.Value));
        }

        public void DoTick(Tick tick)
        {
            IReadOnlyList<IBuilding> buildings = _buildingService.Buildings;
            RestoreAssignments(buildings);
            bool night = _sunlightService.GetTimeOfDay(tick.Hours) == TimeOfDay.Night;
            foreach (Agent agent in _agentService.ActiveAgentsSnapshot.Where(agent => !agent.IsOnJourney))
            {
                DoTick(agent, buildings, night);
            }
        }

        /// <summary>
        /// Writes where the members are assigned (by the centre of the building) into their data.
        /// </summary>
        public void WriteTo(GameData gameData)
        {
            foreach (AgentData data in gameData.tribe.agents)
            {
                Agent agent = _agentService.FindById(data.id).Value;
                data.assigned = agent.IsAssignedToABuilding;
                if (data.assigned)
                {
                    data.assignmentType = agent.AssignmentType;
                    data.buildingQ = agent.AssignedBuilding.Value.Center.Q;
                    data.buildingR = agent.AssignedBuilding.Value.Center.R;
                }
            }
        }

        /// <summary>
        /// The assignments are restored at the first tick, when the buildings stand again.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            _assignmentsToRestore.AddRange(gameData.tribe.agents.Where(data => data.assigned));
        }

        private void DoTick(Agent agent, IReadOnlyList<IBuilding> buildings, bool night)
        {
            agent.ContinueMovement();
            if (agent.IsAssignedToABuilding && !buildings.Contains(agent.AssignedBuilding.Value))
            {
                agent.UnassignFromBuilding();
            }

            agent.ChangeBehaviourType(ChooseBehaviour(agent, buildings));
            bool arrived = Act(agent, buildings);
            AttackLocustHive(agent, arrived);
            UpdateNeeds(agent, arrived, buildings);
            UpdateFear(agent, night);
        }

        private BehaviourType ChooseBehaviour(Agent agent, IReadOnlyList<IBuilding> buildings)
        {
            if (agent.HasCondition(AgentCondition.Insane))
            {
                return BehaviourType.Panicking;
            }

            if (agent.HasCondition(AgentCondition.InShock))
            {
                return buildings.OfType<TheFire>().Any(fire => fire.EclipseRitual.Status == EclipseRitualStatus.Ongoing)
                    ? BehaviourType.AttendEclipseRitual
                    : BehaviourType.KnockOut;
            }

            if (agent.CurrentBehaviourType == BehaviourType.GettingOutOfWater
                    ? IsInWater(agent)
                    : agent.CurrentBehaviourCannotBeInterrupted)
            {
                return agent.CurrentBehaviourType;
            }

            if (_stayOutOfWaterService.Status == StayOutOfWaterStatus.Active && IsInWater(agent))
            {
                return BehaviourType.GettingOutOfWater;
            }

            Need satisfying = agent.Needs.GetEnabledNeeds()
                .FirstOrDefault(need => need.Type.ToBehaviourType() == agent.CurrentBehaviourType);
            if (satisfying is { IsFullySatisfied: false } && CanMeet(agent, satisfying.Type, buildings))
            {
                return agent.CurrentBehaviourType;
            }

            Need lowest = agent.Needs.GetEnabledNeeds().Where(need => need.Value < 0)
                .Where(need => CanMeet(agent, need.Type, buildings)).OrderBy(need => need.Value).FirstOrDefault();
            if (lowest != null)
            {
                return lowest.Type.ToBehaviourType();
            }

            if (_nightHornService.Status == NightHornStatus.On)
            {
                return BehaviourType.RetreatToLight;
            }

            if (!agent.IsAssignedToABuilding)
            {
                return BehaviourType.Idle;
            }

            return agent.AssignmentType == AgentBuildingAssignmentType.Explorer
                ? BehaviourType.ExplorerPlatform
                : ToWorkBehaviour(agent.AssignedBuilding.Value);
        }

        /// <summary>
        /// The work at a building is the behaviour of the building type's name (the hunters hunt, or destroy the locust
        /// hives while there are any and their hall tells them to).
        /// </summary>
        private BehaviourType ToWorkBehaviour(IBuilding building)
        {
            return building is IShouldKillLocustHivesBuilding { ShouldKillLocustHives: true } &&
                   _locustHiveService.Count > 0 ? BehaviourType.HuntersHallKillingLocusts
                : building.Type == BuildingType.HuntersHall ? BehaviourType.HuntersHallHuntingAnimals
                : Enum.TryParse(building.Type.ToString(), out BehaviourType work) ? work
                : BehaviourType.Idle;
        }

        private bool CanMeet(Agent agent, NeedType type, IReadOnlyList<IBuilding> buildings)
        {
            return type switch
            {
                NeedType.Food => _resourceAccountService.GetAccount(agent.QuadrantId).Has(ResourceType.Food, 1f),
                NeedType.Sleep => true,
                _ => RitualBuildingFor(agent, buildings) != null
            };
        }

        /// <summary>
        /// Walks to where the behaviour is carried out; returns whether the member is there.
        /// </summary>
        private bool Act(Agent agent, IReadOnlyList<IBuilding> buildings)
        {
            IMonument monument = _monumentService.Monument.IsPresent ? _monumentService.Monument.Value : null;
            bool led = monument != null && monument.Sacrifice.IsLeading(agent);
            if (!led && agent.CurrentBehaviourType is BehaviourType.Panicking or BehaviourType.Rioting)
            {
                RunAbout(agent);
                return false;
            }

            if (agent.CurrentMovement != null)
            {
                return false;
            }

            IBuilding place = led ? null : PlaceOf(agent, buildings);
            IMonumentDistrict district = BuiltDistrict(agent, monument, buildings);
            Position target = led ? monument.Altar.Center
                : TargetOf(agent, place, buildings) ?? (district == null ? null
                    : _builderLoads.Contains(agent) ? district.Center : buildings.OfType<TheFire>().First().Center);
            Position next = target == null
                ? null
                : _pathfinder.NextStep(agent.CurrentPosition, target, MayEnter(agent));
            if (next == null)
            {
                bool cutOff = target != null && target != agent.CurrentPosition && _tileService.Exists(target) &&
                              _tileService.Exists(agent.CurrentPosition);
                if (!cutOff)
                {
                    (place as ProductionBuilding)?.Work(agent);
                    if (led)
                    {
                        monument.Sacrifice.Offer();
                    }
                    else if (district != null)
                    {
                        Build(agent, district);
                    }
                    else if (place is TheFire && agent.CurrentBehaviourType == BehaviourType.AttendEclipseRitual)
                    {
                        agent.SetCondition(AgentCondition.InShock, false);
                    }
                }

                Animate(agent, AgentAnimation.Idle);
                return !cutOff;
            }

            Walk(agent, next);
            return false;
        }

        /// <summary>
        /// Where the member carries out its behaviour: the nearest dry tile, the nearest burning fire (none once the
        /// member stands in its light), the nearest tile of a locust hive, else the place of the building.
        /// </summary>
        private Position TargetOf(Agent agent, IBuilding place, IReadOnlyList<IBuilding> buildings)
        {
            Position position = agent.CurrentPosition;
            switch (agent.CurrentBehaviourType)
            {
                case BehaviourType.GettingOutOfWater:
                    return _tileService.Tiles.Where(IsDry).OrderBy(tile => tile.Position.DistanceTo(position))
                        .FirstOrDefault()?.Position;
                case BehaviourType.RetreatToLight:
                    FireBuilding fire = buildings.OfType<FireBuilding>().Where(building => building.Light.Active)
                        .OrderBy(building => building.Center.DistanceTo(position)).FirstOrDefault();
                    return fire == null || position.DistanceTo(fire.Center) <= fire.Light.EffectiveRadius
                        ? null
                        : fire.Center;
                case BehaviourType.HuntersHallKillingLocusts:
                    return _locustHiveService.Hives.SelectMany(hive => hive.Positions).Where(_tileService.Exists)
                        .OrderBy(hivePosition => hivePosition.DistanceTo(position)).FirstOrDefault();
                default:
                    return place is ProductionBuilding work ? work.WorkPlaceOf(agent) : place?.Center;
            }
        }

        /// <summary>
        /// A hunter that has reached a locust hive attacks it, each tick it stands on it.
        /// </summary>
        private void AttackLocustHive(Agent agent, bool arrived)
        {
            Optional<ILocustHive> hive = arrived &&
                                         agent.CurrentBehaviourType == BehaviourType.HuntersHallKillingLocusts &&
                                         _tileService.Exists(agent.CurrentPosition)
                ? _tileService.Get(agent.CurrentPosition).LocustHive
                : Optional<ILocustHive>.Empty;
            agent.ChangeBehaviourStep(hive.IsPresent ? BehaviourStep.OnLocustHiveAttack : BehaviourStep.None);
            if (hive.IsPresent)
            {
                hive.Value.Damage(_balancing.LocustHiveDamagePerTick);
            }
        }

        /// <summary>
        /// Told to stay out of the water, members enter dry tiles only (but on their way out of it).
        /// </summary>
        private Func<ITile, bool> MayEnter(Agent agent)
        {
            return _stayOutOfWaterService.Status == StayOutOfWaterStatus.Active &&
                   agent.CurrentBehaviourType != BehaviourType.GettingOutOfWater
                ? IsDry
                : null;
        }

        private bool IsInWater(Agent agent)
        {
            return _tileService.Exists(agent.CurrentPosition) && !IsDry(_tileService.Get(agent.CurrentPosition));
        }

        private static bool IsDry(ITile tile)
        {
            return tile.TileWater.WaterLevel == WaterLevel.None;
        }

        private IBuilding PlaceOf(Agent agent, IReadOnlyList<IBuilding> buildings)
        {
            switch (agent.CurrentBehaviourType)
            {
                case BehaviourType.Eat:
                    return buildings.OfType<Granary>().FirstOrDefault(granary => granary.QuadrantId == agent.QuadrantId);
                case BehaviourType.Sleep:
                    return BedOf(agent, buildings);
                case BehaviourType.AttendRitual:
                    IRitualBuilding lodge = RitualBuildingFor(agent, buildings);
                    lodge?.Ritual.Attend(agent);
                    return lodge;
                case BehaviourType.AttendEclipseRitual:
                    return buildings.OfType<TheFire>().FirstOrDefault();
                case BehaviourType.Idle or BehaviourType.KnockOut or BehaviourType.GettingOutOfWater
                    or BehaviourType.RetreatToLight or BehaviourType.HuntersHallKillingLocusts:
                    return null;
                default:
                    return agent.AssignedBuilding.IsPresent ? agent.AssignedBuilding.Value : null;
            }
        }

        /// <summary>
        /// The active district of the monument that an idle member of the fire's quadrant builds, while the district
        /// is not complete and the centre's account holds its resource; null if it builds none.
        /// </summary>
        private IMonumentDistrict BuiltDistrict(Agent agent, IMonument monument, IReadOnlyList<IBuilding> buildings)
        {
            IMonumentDistrict district = monument?.ActiveMonumentDistrict.IsPresent == true ? monument.ActiveMonumentDistrict.Value : null;
            if (agent.CurrentBehaviourType == BehaviourType.Idle && district is { Progress: < 1 } &&
                buildings.OfType<TheFire>().Any(fire => fire.QuadrantId == agent.QuadrantId) &&
                _resourceAccountService.Center.Amount(district.ResourceType) > 0)
            {
                return district;
            }

            _builderLoads.Remove(agent);
            return null;
        }

        /// <summary>
        /// A builder takes a load at the fire; with it at the district, it registers there and delivers what the
        /// centre's account holds of it.
        /// </summary>
        private void Build(Agent agent, IMonumentDistrict district)
        {
            if (_builderLoads.Add(agent))
            {
                return;
            }

            _builderLoads.Remove(agent);
            district.AgentRegistration.Register(agent.Id);
            district.DeliverResource(_resourceAccountService.Center.RemoveUpTo(district.ResourceType, district.BuilderLoad));
        }

        /// <summary>
        /// The beds building the member sleeps in; a member without a bed takes a free one in its quadrant.
        /// </summary>
        private static IBedsBuilding BedOf(Agent agent, IReadOnlyList<IBuilding> buildings)
        {
            List<IBedsBuilding> bedsBuildings = buildings.OfType<IBedsBuilding>().ToList();
            IBedsBuilding bed = bedsBuildings.FirstOrDefault(building => building.Beds.IsRegistered(agent)) ??
                                bedsBuildings.FirstOrDefault(building =>
                                    building.QuadrantId == agent.QuadrantId && building.Beds.CapacityLeft > 0);
            bed?.Beds.Register(agent);
            return bed;
        }

        /// <summary>
        /// The spirit lodge whose ritual the member attends, or one whose ritual calls for attendees.
        /// </summary>
        private static IRitualBuilding RitualBuildingFor(Agent agent, IReadOnlyList<IBuilding> buildings)
        {
            List<IRitualBuilding> lodges = buildings.OfType<IRitualBuilding>().ToList();
            return lodges.FirstOrDefault(lodge =>
                       lodge.Ritual.Status != RitualStatus.Ready && lodge.Ritual.Attendees.Contains(agent)) ??
                   lodges.FirstOrDefault(lodge => lodge.Ritual.Status == RitualStatus.ForWhichAttendeesAreBeingRequested);
        }

        /// <summary>
        /// Every need that is not being met runs low; the one being met where it is met rises (eating takes a food
        /// of the quadrant for each step).
        /// </summary>
        private void UpdateNeeds(Agent agent, bool arrived, IReadOnlyList<IBuilding> buildings)
        {
            foreach (Need need in agent.Needs.GetEnabledNeeds())
            {
                if (need.IsFullySatisfiedModification.IsEnabled)
                {
                    need.Set(AttributeColorizeExtensions.MaxNeed);
                }
                else if (agent.CurrentBehaviourType == need.Type.ToBehaviourType())
                {
                    if (arrived && CanMeet(agent, need.Type, buildings))
                    {
                        Meet(agent, need);
                    }
                }
                else
                {
                    int before = need.Value;
                    need.Change(-(1f + need.NeedIncreaseModifications.Sum()) / _balancing.NeedDecreaseIntervalInTicks);
                    if (need.Value < before && need.Value < 0 && !CanMeet(agent, need.Type, buildings))
                    {
                        agent.FailBehaviour(need.Type.ToBehaviourType());
                    }
                }
            }
        }

        private void Meet(Agent agent, Need need)
        {
            int before = need.Value;
            need.Change((1f + need.NeedSatisfactionModifications.Sum()) / _balancing.NeedSatisfactionIntervalInTicks);
            if (need.Type == NeedType.Food && need.Value > before)
            {
                _resourceAccountService.GetAccount(agent.QuadrantId).Remove(ResourceType.Food, need.Value - before);
            }
        }

        private void UpdateFear(Agent agent, bool night)
        {
            bool inTheDark = night && _tileService.Exists(agent.CurrentPosition) &&
                             _tileService.Get(agent.CurrentPosition).Lightable.LightIntensity == 0;
            agent.Fear.Change = inTheDark ? _balancing.FearGainPerTickInDark : -_balancing.FearLossPerTick;
            agent.Fear.DoTick();
        }

        /// <summary>
        /// Starts a step to a random neighbouring tile once the last one is done.
        /// </summary>
        private void RunAbout(Agent agent)
        {
            if (agent.CurrentMovement == null && _tileService.Exists(agent.CurrentPosition))
            {
                Walk(agent, _tileService.Get(agent.CurrentPosition).NeighbouringTilesExclusive.TakeRandomOne().Position);
            }
        }

        private void Walk(Agent agent, Position to)
        {
            int ticks = (int)Math.Ceiling(_tileService.Get(agent.CurrentPosition).MovementCosts.MoveAwayFromTicks);
            agent.Move(new Movement(agent.CurrentPosition, to, ticks));
            Animate(agent, AgentAnimation.Walk);
        }

        private static void Animate(Agent agent, AgentAnimation animation)
        {
            if (agent.CurrentAnimation != animation)
            {
                agent.Animate(animation);
            }
        }

        /// <summary>
        /// A member that leaves the world (it dies, or a caravan takes it to an outpost) gives up its bed.
        /// </summary>
        private void LeaveBeds(Agent agent)
        {
            foreach (IBedsBuilding building in _buildingService.GetBuildingsOfType<IBedsBuilding>())
            {
                building.Beds.Unregister(agent);
            }
        }

        private void RestoreAssignments(IReadOnlyList<IBuilding> buildings)
        {
            foreach (AgentData data in _assignmentsToRestore)
            {
                IBuilding building = buildings.FirstOrDefault(candidate =>
                    candidate.Center.Q == data.buildingQ && candidate.Center.R == data.buildingR);
                if (building != null && _agentService.FindById(data.id).IsPresent)
                {
                    _agentService.FindById(data.id).Value.Assign(building, data.assignmentType);
                }
            }

            _assignmentsToRestore.Clear();
        }
    }
}
