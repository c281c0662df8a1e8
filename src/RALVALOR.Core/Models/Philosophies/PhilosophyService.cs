/*
 * Keeps four philosophies for each unlocked quadrant, grouped as two axes: improvement against
 * protection and freedom against control. The quadrant service's change stream adds a quadrant's
 * axes when the quadrant is seen unlocked, and loading a save adds them for each saved entry as
 * well. Each tick advances every philosophy. Saving writes each philosophy's quadrant, type and
 * sentiment. The player steps through the quadrants that have axes in the order they were added,
 * and the two axis properties follow the selected quadrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// Each unlocked quadrant gets its philosophies.
    /// </summary>
    public class PhilosophyService : IPhilosophyService, ITimeDependent, IPersistentService
    {
        private readonly IList<IPhilosophyDefinition> _definitions;
        private readonly IFactionService _factionService;
        private readonly IAgentService _agentService;
        /// <summary>
        /// Quadrants in the order they were added; this order, not the id order, drives next and
        /// previous selection.
        /// </summary>
        private readonly List<QuadrantId> _quadrants = new();
        private readonly Dictionary<QuadrantId, (PhilosophyAxis ImprovementProtection, PhilosophyAxis FreedomControl)> _axes = new();
        /// <summary>
        /// Mirrors _quadrants.Count so that views can react to the number of quadrants with
        /// philosophies.
        /// </summary>
        private readonly ReactiveProperty<int> _numberOfQuadrants = new();
        /// <summary>
        /// Starts at Center. ImprovementProtectionAxis and FreedomControlAxis index _axes with this
        /// value, so they throw KeyNotFoundException while Center has no entry.
        /// </summary>
        private readonly ReactiveProperty<QuadrantId> _selectedQuadrant = new(QuadrantId.Center);

        public PhilosophyService(IList<IPhilosophyDefinition> definitions, IQuadrantService quadrantService,
            IFactionService factionService, IAgentService agentService)
        {
            _definitions = definitions;
            _factionService = factionService;
            _agentService = agentService;
            // Every change event of an unlocked quadrant calls AddQuadrant, which ignores
            // quadrants already present, so repeated events for one quadrant add nothing.
            quadrantService.OnAnyQuadrantChangedAsObservable()
                .Where(quadrant => quadrant.Status == QuadrantStatus.Unlocked)
                .Subscribe(quadrant => AddQuadrant(quadrant.Id));
        }

        public QuadrantId SelectedQuadrant => _selectedQuadrant.Value;

        public IPhilosophyAxis ImprovementProtectionAxis => _axes[SelectedQuadrant].ImprovementProtection;

        public IPhilosophyAxis FreedomControlAxis => _axes[SelectedQuadrant].FreedomControl;

        /// <summary>
        /// Gives the quadrant its philosophies.
        /// </summary>
        public void AddQuadrant(QuadrantId quadrantId)
        {
            // The guard stops a quadrant from being added twice, which would duplicate it in
            // _quadrants and skew both the selection order and the count.
            if (_axes.ContainsKey(quadrantId))
            {
                return;
            }

            // Upper and lower positions decide ties in PhilosophyAxis: improvement and freedom win
            // over protection and control at equal sentiment.
            _axes[quadrantId] = (
                new PhilosophyAxis(Create(PhilosophyType.ImprovementBias, quadrantId), Create(PhilosophyType.ProtectionBias, quadrantId)),
                new PhilosophyAxis(Create(PhilosophyType.FreedomBias, quadrantId), Create(PhilosophyType.ControlBias, quadrantId)));
            _quadrants.Add(quadrantId);
            _numberOfQuadrants.Value = _quadrants.Count;
        }

        public void SelectNextQuadrant()
        {
            SelectAtOffset(1);
        }

        public void SelectPreviousQuadrant()
        {
            SelectAtOffset(-1);
        }

        public void DoTick(Tick tick)
        {
            // Philosophies builds a fresh list from all quadrants' axes on each access.
            foreach (var philosophy in Philosophies)
            {
                philosophy.DoTick();
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.journeys.philosophies = Philosophies.Select(philosophy => new JourneysData.PhilosophyData
            {
                quadrantId = philosophy.QuadrantId,
                type = philosophy.Type,
                sentiment = philosophy.Sentiment
            }).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            // Each saved entry first makes sure its quadrant has axes, then sets the sentiment of
            // the matching philosophy. First throws InvalidOperationException if no philosophy has
            // that quadrant and type.
            foreach (var data in gameData.journeys.philosophies)
            {
                AddQuadrant(data.quadrantId);
                Philosophies.First(philosophy => philosophy.QuadrantId == data.quadrantId && philosophy.Type == data.type)
                    .Sentiment = data.sentiment;
            }
        }

        public IObservable<int> OnNumberOfQuadrantsChangedAsObservable()
        {
            return _numberOfQuadrants;
        }

        public IObservable<QuadrantId> OnSelectedQuadrantChangedAsObservable()
        {
            return _selectedQuadrant;
        }

        /// <summary>
        /// Order is, per quadrant, improvement, protection, freedom, then control. The casts hold
        /// because Create builds every axis member as a Philosophy, and ToList snapshots the
        /// result.
        /// </summary>
        private IEnumerable<Philosophy> Philosophies => _axes.Values
            .SelectMany(axes => new[] { axes.ImprovementProtection, axes.FreedomControl })
            .SelectMany(axis => new[] { (Philosophy)axis.Upper, (Philosophy)axis.Lower })
            .ToList();

        /// <summary>
        /// Uses the first definition with the type and throws if none has it. Each philosophy gets
        /// its own faction view, bound to the same quadrant.
        /// </summary>
        private Philosophy Create(PhilosophyType type, QuadrantId quadrantId)
        {
            return new Philosophy(_definitions.First(definition => definition.Type == type), quadrantId,
                new PhilosophyFaction(_factionService.GetFaction(type.ToFactionType()), quadrantId, _agentService));
        }

        private void SelectAtOffset(int offset)
        {
            // AtOffset looks up the neighbour of the selected quadrant in the add order of
            // _quadrants.
            _selectedQuadrant.Value = _quadrants.AtOffset(SelectedQuadrant, offset);
        }
    }
}
