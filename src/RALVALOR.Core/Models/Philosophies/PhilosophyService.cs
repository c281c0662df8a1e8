using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Philosophies.Definitions;
using RALVALOR.Core.Models.Quadrants;
using UniRx;

namespace RALVALOR.Core.Models.Philosophies
{
    public class PhilosophyService : IPhilosophyService
    {
        private readonly IList<IPhilosophyDefinition> _definitions;
        private readonly List<QuadrantId> _quadrants = new();
        private readonly Dictionary<QuadrantId, (PhilosophyAxis ImprovementProtection, PhilosophyAxis FreedomControl)> _axes = new();
        private readonly ReactiveProperty<int> _numberOfQuadrants = new();
        private readonly ReactiveProperty<QuadrantId> _selectedQuadrant = new(QuadrantId.Center);

        /// <summary>
        /// The tribe starts in the centre quadrant.
        /// </summary>
        public PhilosophyService(IList<IPhilosophyDefinition> definitions)
        {
            _definitions = definitions;
            AddQuadrant(QuadrantId.Center);
        }

        public QuadrantId SelectedQuadrant => _selectedQuadrant.Value;

        public IPhilosophyAxis ImprovementProtectionAxis => _axes[SelectedQuadrant].ImprovementProtection;

        public IPhilosophyAxis FreedomControlAxis => _axes[SelectedQuadrant].FreedomControl;

        public void AddQuadrant(QuadrantId quadrantId)
        {
            if (_axes.ContainsKey(quadrantId))
            {
                return;
            }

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

        public void DoTick()
        {
            foreach (var axis in _axes.Values.SelectMany(axes => new[] { axes.ImprovementProtection, axes.FreedomControl }))
            {
                ((Philosophy)axis.Upper).DoTick();
                ((Philosophy)axis.Lower).DoTick();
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

        private Philosophy Create(PhilosophyType type, QuadrantId quadrantId)
        {
            return new Philosophy(_definitions.First(definition => definition.Type == type), quadrantId);
        }

        private void SelectAtOffset(int offset)
        {
            int index = _quadrants.IndexOf(SelectedQuadrant);
            _selectedQuadrant.Value = _quadrants[((index + offset) % _quadrants.Count + _quadrants.Count) % _quadrants.Count];
        }
    }
}
