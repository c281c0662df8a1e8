/*
 * Provides the developer cheat actions that change game state on demand, each one bound to a key
 * and an activation mode. Zenject builds the service with many game services and then calls
 * Initialize, which fills the cheat list. The Cheats property exposes that list only while cheats
 * are enabled in the game settings. Each cheat is a private method that reads the current quadrant
 * or a service and calls into that service directly. A few cheats keep state between presses in
 * fields: the monument district cycle position, the cached list of district types and whether the
 * UI is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.AgentBehaviour.StopAgentInteractions;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Death;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Sectors;
using RALVALOR.Core.Models.SpiritualUpgrades;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.GrowingResources.Forest;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Models.Tribe.Panic;
using RALVALOR.Core.Models.Tribe.Riot;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Models.Locust.Hives;
using UnityEngine;
using UnityEngine.UIElements;
using Zenject;
using Position = RALVALOR.Core.Position;
using Random = RALVALOR.Core.Util.Randomness.Random;

#nullable enable

namespace RALVALOR.Game.Cheats;

public class CheatService : IInitializable, ICheatService
{
    private readonly IResourceAccountService _resourceAccountService;
    private readonly IAgentService _agentService;
    private readonly ITheFireService _theFireService;
    private readonly ISpiritualUpgradesService _spiritualUpgradesService;
    private readonly IJourneyService _journeyService;
    private readonly IBuildingService _buildingService;
    private readonly ITileService _tileService;
    private readonly IBuildingFactory _buildingFactory;
    private readonly ICaravanService _caravanService;
    private readonly ISectorExplorationService _sectorExplorationService;
    private readonly ICurrentQuadrantService _currentQuadrantService;
    private readonly IQuadrantService _quadrantService;
    private readonly Transform _uiParent;
    private readonly IBuildingUpgradeService _buildingUpgradeService;
    private readonly IMapShapeService _mapShapeService;
    private readonly IWaterService _waterService;
    private readonly IDeathService _deathService;
    private readonly IInnerConflictService _innerConflictService;
    private readonly IWeatherService _weatherService;
    private readonly IPerkService _perkService;
    private readonly ITickService _tickService;
    private readonly ITribeRiotService _tribeRiotService;
    private readonly ITribePanicService _tribePanicService;
    private readonly ILocustHiveService _locustHiveService;
    private readonly IEclipseRitualService _eclipseRitualService;
    private readonly IStopInteractionsService _stopInteractionsService;
    private readonly IMonumentService _monumentService;
    /// <summary>
    /// Holds null until Initialize runs, so Cheats must not be read before Zenject has initialized
    /// this service.
    /// </summary>
    private IList<Cheat> _cheats = null!;
    /// <summary>
    /// Last district type chosen by ChangeActiveMonumentDistrict; it starts at the enum's default
    /// value and advances one step per press.
    /// </summary>
    private MonumentDistrictType _type;
    /// <summary>
    /// Filled on the first district change and reused afterwards, so the enum values are listed
    /// only once.
    /// </summary>
    private IList<MonumentDistrictType>? _districtTypes;
    /// <summary>
    /// False while the UI is visible; ToggleUI reads it to pick the new visibility and then flips
    /// it.
    /// </summary>
    private bool _uiDisabled;

    /// <summary>
    /// Zenject injects every dependency here; the constructor only stores them, and the cheat list
    /// is built later in Initialize.
    /// </summary>
    [Inject]
    public CheatService(IResourceAccountService resourceAccountService, IAgentService agentService, ITheFireService theFireService,
        ISpiritualUpgradesService spiritualUpgradesService, IJourneyService journeyService, IBuildingService buildingService,
        ITileService tileService, IBuildingFactory buildingFactory, ICaravanService caravanService, ISectorExplorationService sectorExplorationService,
        ICurrentQuadrantService currentQuadrantService, IQuadrantService quadrantService, Transform uiParent, IBuildingUpgradeService buildingUpgradeService,
        IMapShapeService mapShapeService, IWaterService waterService, IDeathService deathService, IInnerConflictService innerConflictService,
        IWeatherService weatherService, IPerkService perkService, ITickService tickService, ITribeRiotService tribeRiotService,
        ITribePanicService tribePanicService, ILocustHiveService locustHiveService, IMonumentService monumentService, IEclipseRitualService eclipseRitualService,
        IStopInteractionsService stopInteractionsService)
    {
        _resourceAccountService = resourceAccountService;
        _agentService = agentService;
        _theFireService = theFireService;
        _spiritualUpgradesService = spiritualUpgradesService;
        _journeyService = journeyService;
        _buildingService = buildingService;
        _tileService = tileService;
        _buildingFactory = buildingFactory;
        _caravanService = caravanService;
        _sectorExplorationService = sectorExplorationService;
        _currentQuadrantService = currentQuadrantService;
        _quadrantService = quadrantService;
        _uiParent = uiParent;
        _buildingUpgradeService = buildingUpgradeService;
        _mapShapeService = mapShapeService;
        _waterService = waterService;
        _deathService = deathService;
        _innerConflictService = innerConflictService;
        _weatherService = weatherService;
        _perkService = perkService;
        _tickService = tickService;
        _tribeRiotService = tribeRiotService;
        _tribePanicService = tribePanicService;
        _locustHiveService = locustHiveService;
        _monumentService = monumentService;
        _eclipseRitualService = eclipseRitualService;
        _stopInteractionsService = stopInteractionsService;
    }

    public void Initialize()
    {
        // Each entry pairs a label with a mode, a key and the method it runs; the same key can
        // appear twice with Normal and Alternate modes to bind two actions, as Alpha2, E and Y do.
        _cheats = new List<Cheat>
        {
            new("Get 50 resources", CheatActivationMode.Normal, KeyCode.Alpha0, GetResources),
            new("Get 50 spiritual progress", CheatActivationMode.Normal, KeyCode.Alpha9, GetSpiritualProgress),
            new("Spawn Tribe Member in current Quadrant", CheatActivationMode.Normal, KeyCode.Alpha8, SpawnAgent),
            new("Let random tribe member disappear", CheatActivationMode.Normal, KeyCode.Alpha7, LetRandomAgentDisappear),
            new("Remove 50 resources", CheatActivationMode.Normal, KeyCode.Alpha5, RemoveResources),
            new($"Set Game Speed to {Tick.Speeds[3]}x", CheatActivationMode.Normal, KeyCode.Alpha4, SetGameSpeedToForthLevel),
            new("Change faction opinions", CheatActivationMode.Normal, KeyCode.Alpha3, ChangeAllAgentOpinionOfFactions),
            new("Get 10 medicine resource directly", CheatActivationMode.Normal, KeyCode.Alpha2, GetMedicineResources),
            new("Get 10 medicine resource from farm", CheatActivationMode.Alternate, KeyCode.Alpha2, GetMedicineResourcesFromFarm),
            new("Force Journey next step", CheatActivationMode.Normal, KeyCode.J, ForceJourneyNextStep),
            new("Place basic buildings for Journey", CheatActivationMode.Normal, KeyCode.U, PlaceBasicBuildings),
            new("Send outpost caravan to current Quadrant", CheatActivationMode.Normal, KeyCode.V, CreateOutpostCaravan),
            new("Explores the current Quadrant", CheatActivationMode.Normal, KeyCode.E, FullyExploreQuadrant),
            new("Destroy Quadrants", CheatActivationMode.Alternate, KeyCode.E, DestroyQuadrants),
            new("Unlock the current Quadrant", CheatActivationMode.Normal, KeyCode.M, UnlockQuadrant),
            new("Start trade", CheatActivationMode.Normal, KeyCode.T, StartTrade),
            new("Toggle UI", CheatActivationMode.Normal, KeyCode.I, ToggleUI),
            new("Unlock all upgrades", CheatActivationMode.Normal, KeyCode.Alpha1, UnlockAllUpgrades),
            new("Raise water levels", CheatActivationMode.Normal, KeyCode.W, RaiseWaterLevel),
            new("Lower water levels", CheatActivationMode.Normal, KeyCode.L, LowerWaterLevel),
            new("Let random tribe member be tentacled", CheatActivationMode.Normal, KeyCode.Alpha6, LetRandomAgentBeTentacled),
            new("Force start religious schism", CheatActivationMode.Normal, KeyCode.D, ForceStartReligiousSchism),
            new("Change weather", CheatActivationMode.Normal, KeyCode.R, ChangeWeather),
            new("Toggle brawling perk", CheatActivationMode.Normal, KeyCode.B, ToggleBrawlingPerk),
            new("Trigger Panic", CheatActivationMode.Normal, KeyCode.G, TriggerPanic),
            new("Trigger Riot", CheatActivationMode.Normal, KeyCode.H, TriggerRiot),
            new("Spawn 10 locust hives", CheatActivationMode.Normal, KeyCode.P, SpawnLocustHives),
            new("Deliver 10 resources to the active monument district", CheatActivationMode.Normal, KeyCode.Y, DeliverResourcesToActiveMonumentDistrict),
            new("Change the active monument district", CheatActivationMode.Alternate, KeyCode.Y, ChangeActiveMonumentDistrict),
            new("Dissatisfy random agent spiritual need", CheatActivationMode.Normal, KeyCode.O, DissatisfyRandomAgentSpiritualNeed),
            new("Spawn 10 locust hives", CheatActivationMode.Normal, KeyCode.P, SpawnLocustHives),
            new("Start Eclipse Ritual", CheatActivationMode.Normal, KeyCode.O, StartEclipseRitual),
            new("Stop Interactions", CheatActivationMode.Normal, KeyCode.C, StopInteractions),
        };
    }

    /// <summary>
    /// Returns an empty sequence whenever cheats are disabled, so callers can enumerate it without
    /// checking Enabled first.
    /// </summary>
    public IEnumerable<Cheat> Cheats => Enabled ? _cheats : Enumerable.Empty<Cheat>();

    /// <summary>
    /// Read from GameSettings on each access, so toggling the setting takes effect immediately
    /// without rebuilding the list.
    /// </summary>
    public bool Enabled => GameSettings.CheatsEnabled;

    /// <summary>
    /// Adds to the account of the quadrant the player is viewing, not always the main one; Stone is
    /// granted only 1 unit per press while the others get 50.
    /// </summary>
    private void GetResources()
    {
        var currentQuadrant = _currentQuadrantService.CurrentQuadrantId;
        var account = _resourceAccountService.GetAccount(currentQuadrant);
        account.Add(ResourceType.Fruits, 50);
        account.Add(ResourceType.Berries, 50);
        account.Add(ResourceType.Mushrooms, 50);
        account.Add(ResourceType.Hide, 50);
        account.Add(ResourceType.Medicine, 50);
        account.Add(ResourceType.Stone, 1);

        // Bricks and Mortar are only added outside outpost quadrants, so an outpost account never
        // receives them from this cheat.
        if (!currentQuadrant.IsOutpostQuadrant())
        {
            account.Add(ResourceType.Bricks, 50);
            account.Add(ResourceType.Mortar, 50);
        }
    }

    private void GetMedicineResources()
    {
        var currentQuadrant = _currentQuadrantService.CurrentQuadrantId;
        var account = _resourceAccountService.GetAccount(currentQuadrant);
        account.Add(ResourceType.Calendula, 10);
        account.Add(ResourceType.Burdock, 10);
        account.Add(ResourceType.Echinacea, 10);
    }

    /// <summary>
    /// Unlike GetMedicineResources, the herbs go through the farm building's own delivery path, so
    /// the first building in the current quadrant that implements IHasMedicineAccountBuilding must
    /// exist.
    /// </summary>
    private void GetMedicineResourcesFromFarm()
    {
        var currentQuadrant = _currentQuadrantService.CurrentQuadrantId;
        var farmBuilding = _buildingService.GetBuildingsOfType<IHasMedicineAccountBuilding>().FirstOrDefault(building => building.QuadrantId == currentQuadrant);
        // Without such a building in the current quadrant the cheat does nothing and logs nothing.
        if (farmBuilding == null)
        {
            return;
        }

        farmBuilding.DeliverFromFarm(ResourceType.Calendula, 10);
        farmBuilding.DeliverFromFarm(ResourceType.Burdock, 10);
        farmBuilding.DeliverFromFarm(ResourceType.Echinacea, 10);
    }

    /// <summary>
    /// RemoveUpTo is used so that a stock below 50 is taken down as far as it goes rather than the
    /// call needing 50 on hand; this removes the medicine herbs rather than the Hide, Medicine and
    /// Stone that GetResources adds.
    /// </summary>
    private void RemoveResources()
    {
        var currentQuadrant = _currentQuadrantService.CurrentQuadrantId;
        var account = _resourceAccountService.GetAccount(currentQuadrant);
        account.RemoveUpTo(ResourceType.Fruits, 50);
        account.RemoveUpTo(ResourceType.Berries, 50);
        account.RemoveUpTo(ResourceType.Mushrooms, 50);
        account.RemoveUpTo(ResourceType.Calendula, 50);
        account.RemoveUpTo(ResourceType.Burdock, 50);
        account.RemoveUpTo(ResourceType.Echinacea, 50);

        if (!currentQuadrant.IsOutpostQuadrant())
        {
            account.RemoveUpTo(ResourceType.Bricks, 50);
            account.RemoveUpTo(ResourceType.Mortar, 50);
        }
    }

    /// <summary>
    /// Adds 50 to each of the three spiritual upgrade trees in one press.
    /// </summary>
    private void GetSpiritualProgress()
    {
        _spiritualUpgradesService.IncrementProgress(SpiritualUpgradeTreeType.Good, 50);
        _spiritualUpgradesService.IncrementProgress(SpiritualUpgradeTreeType.Evil, 50);
        _spiritualUpgradesService.IncrementProgress(SpiritualUpgradeTreeType.Biome, 50);
    }

    /// <summary>
    /// Each press moves to the next district type and sets it active with insinuateChange enabled;
    /// the monument must exist or a warning is logged.
    /// </summary>
    private void ChangeActiveMonumentDistrict()
    {
        if (_monumentService.Monument.IsEmpty)
        {
            Logger.LogWarning("Cannot change district type as there is no monument.");
            return;
        }

        _districtTypes ??= Enums.GetValues<MonumentDistrictType>().ToList();
        // If _type is not among the listed values IndexOf returns -1, and the modulo below then
        // selects index 0.
        var typeIndex = _districtTypes.IndexOf(_type);
        // Wraps around the list: with three district types and _type at index 2, (2 + 1) % 3 gives
        // 0, back to the first type.
        _type = _districtTypes[(typeIndex + 1) % _districtTypes.Count];
        _monumentService.Monument.Value.DistrictActivity.SetActiveDistrict(_type, insinuateChange: true);
    }

    /// <summary>
    /// Needs both a monument and an active district; each missing piece logs its own warning and
    /// stops the cheat.
    /// </summary>
    private void DeliverResourcesToActiveMonumentDistrict()
    {
        if (_monumentService.Monument.IsEmpty)
        {
            Logger.LogWarning("Cannot deliver resources as there is no monument.");
            return;
        }

        var monument = _monumentService.Monument.Value;
        if (monument.DistrictActivity.ActiveDistrict.IsEmpty)
        {
            Logger.LogWarning("Cannot deliver resources as there is no active district.");
            return;
        }

        // The active district value is looked up in the monument's district collection and
        // receives 10 units of resource.
        monument.Districts.Get(monument.DistrictActivity.ActiveDistrict.Value).DeliverResource(10);
    }

    /// <summary>
    /// Only agents whose spiritual need is above -3 are candidates, so an agent already at -3 is
    /// never picked again; the chosen agent's need is set straight to -3.
    /// </summary>
    private void DissatisfyRandomAgentSpiritualNeed()
    {
        _agentService.ActiveAgentsSnapshot
            .Where(agent => agent.Needs.Spiritual.Value > -3).TakeRandomOne()
            .Needs.Spiritual.Set(-3);
    }

    /// <summary>
    /// The spawn point depends on the current quadrant: QuadrantId.Y uses the centre of TheFire,
    /// any other quadrant uses its outpost fire if one is placed there, and otherwise the
    /// quadrant's own centre from the map shape.
    /// </summary>
    private void SpawnAgent()
    {
        var position = _currentQuadrantService.CurrentQuadrantId switch
        {
            QuadrantId.Y => _theFireService.TheFire.Center,
            _ => _buildingService.GetBuildingsOfType<OutpostFire>().FirstOrDefault(building => building.QuadrantId == _currentQuadrantService.CurrentQuadrantId)?.Center ?? _mapShapeService.Shape.GetQuadrant(_currentQuadrantService.CurrentQuadrantId).Center,
        };

        // A random position at distance 2 from that centre is chosen, and Commit applies the spawn
        // to the agent service.
        _agentService.SpawnAgent(position.AtDistance(2).TakeRandomOne(), _currentQuadrantService.CurrentQuadrantId);
        _agentService.Commit();
    }

    private void LetRandomAgentDisappear()
    {
        // Commit follows the removal, as in SpawnAgent, so the agent service applies the change.
        _agentService.LetRandomAgentDisappear(DisappearingReason.Unknown);
        _agentService.Commit();
    }

    /// <summary>
    /// Every active agent gets an independent random change for each faction type, and
    /// OpinionsChanged is called once per agent after all its faction changes.
    /// </summary>
    private void ChangeAllAgentOpinionOfFactions()
    {
        foreach (var agent in _agentService.ActiveAgents)
        {
            foreach (var faction in Enums.GetValues<FactionType>())
            {
                agent.Opinions.ChangeOpinion(faction, Random.Range(-50, 50));
            }

            agent.Opinions.OpinionsChanged();
        }
    }

    /// <summary>
    /// The speed level is only set when the tick reports that level 4 is allowed; otherwise the
    /// press does nothing.
    /// </summary>
    private void SetGameSpeedToForthLevel()
    {
        var tick = _tickService.Tick;
        var speedLevel = 4;
        if (tick.CanSetSpeedLevel(speedLevel))
        {
            tick.SetSpeedLevel(speedLevel);
        }
    }

    private void ForceJourneyNextStep()
    {
        _journeyService.ForceNextStep();
    }

    /// <summary>
    /// Places four buildings at fixed offsets from the origin in QuadrantId.Y, each built by
    /// walking neighbour steps from Position.Origin.
    /// </summary>
    private void PlaceBasicBuildings()
    {
        CheatPlaceBuilding<SpiritLodge>(Position.Origin.UpLeft.UpLeft.UpLeft.UpLeft);
        CheatPlaceBuilding<Stockpile>(Position.Origin.UpRight.UpLeft.UpRight.UpLeft);
        CheatPlaceBuilding<Granary>(Position.Origin.UpRight.UpRight.UpLeft);

        CheatPlaceBuilding<ExplorerPlatform>(Position.Origin.UpRight.Right.UpRight);
    }

    /// <summary>
    /// Creates a building of type T in QuadrantId.Y, clears any harvestable trees under its
    /// footprint, then tries to place it.
    /// </summary>
    private void CheatPlaceBuilding<T>(Position centerPosition) where T : Building
    {
        var building = _buildingFactory.Create<T>(centerPosition, QuadrantId.Y);
        foreach (var position in building.Positions)
        {
            var trees = _tileService.Get(position).Resources.Trees;
            // Starting and ending a harvest of all grown trees on the tile empties it so the trees
            // do not remain beneath the new building.
            if (trees.HasAnyResourceToHarvest)
            {
                var grownUpTreeCount = trees.Count;
                trees.BeginHarvesting(0, grownUpTreeCount);
                trees.EndHarvesting(0);
            }
        }

        // PlaceBuilding throws ArgumentException when placement fails, for example on an occupied
        // spot; the exception is caught and logged at debug level so the other buildings still get
        // placed.
        try
        {
            _buildingService.PlaceBuilding(building, false);
        }
        catch (ArgumentException)
        {
            Logger.LogDebug($"Could not place {building.Type} at position {building.Center}");
        }
    }

    /// <summary>
    /// The caravan always departs from QuadrantId.Y and targets the current quadrant, which must be
    /// an outpost quadrant.
    /// </summary>
    private void CreateOutpostCaravan()
    {
        if (!_currentQuadrantService.CurrentQuadrantId.IsOutpostQuadrant())
        {
            Logger.LogWarning("Can not send Caravan to Quadrant that is not an Outpost-Quadrant");
            return;
        }

        // Up to three random active agents join the caravan, carrying 100 Fruits and 100
        // Mushrooms.
        var caravanMembers = _agentService.ActiveAgents.TakeRandom(3).ToList();
        var resources = new Resources().With(ResourceType.Fruits, 100).With(ResourceType.Mushrooms, 100);
        _caravanService.CreateOutpostCaravan(QuadrantId.Y, _currentQuadrantService.CurrentQuadrantId, caravanMembers, resources);
    }

    /// <summary>
    /// An exploration rate of 1 or more counts as fully explored, so ExploreAll is only called when
    /// some part is left.
    /// </summary>
    private void FullyExploreQuadrant()
    {
        var quadrantToExplore = _currentQuadrantService.CurrentQuadrantId;
        if (_sectorExplorationService.GetExplorationRate(quadrantToExplore) >= 1)
        {
            return;
        }

        _sectorExplorationService.ExploreAll(quadrantToExplore);
    }

    /// <summary>
    /// Destroys every outpost quadrant defined in the QuadrantId enum, not only the current one.
    /// </summary>
    private void DestroyQuadrants()
    {
        Enums.GetValues<QuadrantId>()
            .Where(q => q.IsOutpostQuadrant())
            .ForEach(q => _quadrantService.GetQuadrant(q).Destroy());
    }

    /// <summary>
    /// Applies the new visibility to every UIDocument below the UI parent: on the first press
    /// _uiDisabled is false, so all documents become Hidden and the flag turns true; the next press
    /// makes them Visible again.
    /// </summary>
    private void ToggleUI()
    {
        foreach (var document in _uiParent.GetComponentsInChildren<UIDocument>())
        {
            document.rootVisualElement.style.visibility = _uiDisabled ? Visibility.Visible : Visibility.Hidden;
        }

        _uiDisabled = !_uiDisabled;
    }

    /// <summary>
    /// A quadrant that is already unlocked is left untouched, so Unlock runs only on a quadrant
    /// with another status.
    /// </summary>
    private void UnlockQuadrant()
    {
        var quadrant = _quadrantService.GetQuadrant(_currentQuadrantService.CurrentQuadrantId);
        if (quadrant.Status == QuadrantStatus.Unlocked)
        {
            return;
        }

        quadrant.Unlock();
    }

    /// <summary>
    /// Uses the first trade post in the current quadrant; without one a warning is logged and no
    /// trade starts.
    /// </summary>
    private void StartTrade()
    {
        var building = _buildingService.GetBuildingsOfType<TradePost>().FirstOrDefault(building => building.QuadrantId == _currentQuadrantService.CurrentQuadrantId);
        if (building is null)
        {
            Logger.LogWarning($"Cannot start a new trade in {_currentQuadrantService.CurrentQuadrantId} as there is no trade post.");
            return;
        }

        // Fills the next trade with fixed outbound and inbound amounts before StartRoute sends it
        // off.
        var tradeRoute = building.TradeRoute;
        tradeRoute.NextTrade.OutboundResources.Add(ResourceType.Fruits, 100);
        tradeRoute.NextTrade.OutboundResources.Add(ResourceType.Berries, 10);
        tradeRoute.NextTrade.InboundResources.Add(ResourceType.Mushrooms, 50);
        tradeRoute.NextTrade.InboundResources.Add(ResourceType.Hide, 10);
        tradeRoute.StartRoute();
    }

    /// <summary>
    /// Each upgrade that is not fully unlocked has Unlock called repeatedly until it reports fully
    /// unlocked, so an upgrade with several stages gets all of them in one press.
    /// </summary>
    private void UnlockAllUpgrades()
    {
        _buildingUpgradeService.Upgrades.Where(upgrade => !upgrade.IsFullyUnlocked)
            .ForEach(upgrade =>
            {
                while (!upgrade.IsFullyUnlocked)
                {
                    upgrade.Unlock();
                }
            });
    }

    /// <summary>
    /// Raises the water level by a fixed step of 0.3 per press.
    /// </summary>
    private void RaiseWaterLevel()
        => _waterService.RaiseWaterLevels(0.3f);

    private void LowerWaterLevel()
        => _waterService.LowerWaterLevels();

    /// <summary>
    /// Picks a victim only among active agents in the current quadrant and kills it with the
    /// Tentacle death type; when that quadrant has no agents nothing happens.
    /// </summary>
    private void LetRandomAgentBeTentacled()
    {
        var currentQuadrant = _currentQuadrantService.CurrentQuadrantId;
        var agents = _agentService.ActiveAgents
            .Where(agent => agent.QuadrantId == currentQuadrant)
            .ToList();

        if (agents.Count > 0)
        {
            _deathService.Kill(agents.TakeRandomOne(), DeathType.Tentacle);
        }
    }

    /// <summary>
    /// Forces the first inner conflict defined as a religious schism to start; if no such conflict
    /// exists the null-conditional call does nothing.
    /// </summary>
    private void ForceStartReligiousSchism()
        => _innerConflictService.InnerConflicts.FirstOrDefault(conflict => conflict.Definition.Type == InnerConflictType.ReligiousSchism)?.ForceStart();

    /// <summary>
    /// Advances to the next weather type; None stops the current weather, and any other type starts
    /// with a severity picked below.
    /// </summary>
    private void ChangeWeather()
    {
        var weather = _weatherService.Current.Next();
        if (weather == WeatherType.None)
        {
            _weatherService.Stop(forced: false);
            return;
        }

        // Rain gets severity 1 while Storm and Sandstorm get 3; any further weather type throws
        // ArgumentOutOfRangeException.
        var severity = weather switch
        {
            WeatherType.Rain => 1f,
            WeatherType.Storm => 3f,
            WeatherType.Sandstorm => 3f,
            _ => throw new ArgumentOutOfRangeException(),
        };

        _weatherService.Start(weather, force: false, severity);
    }

    /// <summary>
    /// Acts as a toggle: an active Brawling perk is removed entirely with RemoveAll, otherwise one
    /// is added.
    /// </summary>
    private void ToggleBrawlingPerk()
    {
        if (_perkService.IsActive(PerkType.Brawling))
        {
            _perkService.RemoveAll(PerkType.Brawling);
            return;
        }

        _perkService.Add(PerkType.Brawling);
    }

    /// <summary>
    /// Sets the panic value to its maximum and tells its modifiers, which is meant to push the
    /// tribe into panic at once.
    /// </summary>
    private void TriggerPanic()
        => _tribePanicService.Panic.Value.SetValueToMax(informModifiers: true);

    /// <summary>
    /// Sets the riot value to its maximum with modifiers informed, the same pattern TriggerPanic
    /// uses.
    /// </summary>
    private void TriggerRiot()
    {
        _tribeRiotService.Riot.Value.SetValueToMax(informModifiers: true);
    }

    /// <summary>
    /// Existing hives are cleared first, so each press leaves exactly the newly spawned set of 10
    /// hives in QuadrantId.Y.
    /// </summary>
    private void SpawnLocustHives()
    {
        _locustHiveService.ClearAllHives();
        _locustHiveService.SpawnHives(10, QuadrantId.Y);
    }

    private void StartEclipseRitual()
    {
        _eclipseRitualService.StartEclipseRitual();
    }

    /// <summary>
    /// Activates the stop-interactions service with the argument true.
    /// </summary>
    private void StopInteractions()
    {
        _stopInteractionsService.Activate(true);
    }

    private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(CheatService));
}
