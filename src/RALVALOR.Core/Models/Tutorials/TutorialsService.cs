/*
 * Keeps one Tutorial object for the run and moves it through the tutorial definitions by index,
 * clearing it once the index runs past them. Continue advances a step only when the current step's
 * conditions hold, and goes from a last step to the next tutorial's first step; Finish jumps past
 * all tutorials. After each tick the building conditions of the current step are recounted from
 * the building service through the tick scheduler. The tutorial and step indices are saved to
 * GameData, and restoring goes through the same Start path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Tutorials.Conditions;
using RALVALOR.Core.Models.Tutorials.Definitions;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Tutorials
{
    /// <summary>
    /// Plays the tutorials one after the other from the start of a run, as one active tutorial that goes on until
    /// they are done; the conditions of the current step are checked after every tick.
    /// </summary>
    public class TutorialsService : ITutorialsService, IPersistentService, ITimeDependent
    {
        private readonly IList<ITutorialDefinition> _definitions;
        private readonly IBuildingService _buildingService;
        private readonly ReactiveProperty<Tutorial> _activeTutorial = new();
        /// <summary>
        /// Equals the definition count after Finish or after the last tutorial's last step.
        /// </summary>
        private int _tutorialIndex;

        public TutorialsService(IList<ITutorialDefinition> definitions, IBuildingService buildingService)
        {
            _definitions = definitions;
            _buildingService = buildingService;
            // With no definitions, Start(0, 0) leaves the active tutorial null.
            Start(0, 0);
        }

        public ITutorial ActiveTutorial => _activeTutorial.Value;

        public IObservable<ITutorial> OnActiveTutorialChangedAsObservable() => _activeTutorial;

        public void Continue()
        {
            Tutorial tutorial = _activeTutorial.Value;
            // Unmet conditions make Continue a no-op, so a step is left only once its buildings
            // are there.
            if (tutorial == null || !tutorial.CurrentStep.AllConditionsFulfilled)
            {
                return;
            }

            if (tutorial.IsLastStep)
            {
                // Past the last definition Start clears the tutorial; otherwise it reuses the same
                // Tutorial object.
                Start(_tutorialIndex + 1, 0);
            }
            else
            {
                tutorial.NextStep();
            }
        }

        public void Finish()
        {
            // An index equal to the count makes Start set the active tutorial to null.
            Start(_definitions.Count, 0);
        }

        /// <summary>
        /// After the tick, on the main thread, the current step's conditions are checked again.
        /// </summary>
        public void DoTick(Tick tick)
        {
            if (_activeTutorial.Value != null)
            {
                TickScheduler.Instance.Schedule(UpdateConditions);
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.run.tutorialIndex = _tutorialIndex;
            // With no active tutorial the step is saved as 0.
            gameData.run.tutorialStepIndex = _activeTutorial.Value?.StepIndex ?? 0;
        }

        public void ReadFrom(GameData gameData)
        {
            Start(gameData.run.tutorialIndex, gameData.run.tutorialStepIndex);
        }

        private void Start(int tutorialIndex, int stepIndex)
        {
            _tutorialIndex = tutorialIndex;
            // The first test short-circuits, so _definitions is not indexed past its end. Example:
            // with 3 definitions, Start(3, 0) clears the tutorial, and so does Start(1, 5) when
            // tutorial 1 has four steps.
            if (tutorialIndex >= _definitions.Count || stepIndex >= _definitions[tutorialIndex].Steps.Count)
            {
                _activeTutorial.Value = null;
            }
            else if (_activeTutorial.Value == null)
            {
                // Only the first start creates a Tutorial; assigning it notifies the service's
                // subscribers.
                _activeTutorial.Value = new Tutorial(_definitions[tutorialIndex], stepIndex);
            }
            else
            {
                // Later starts update the same Tutorial in place without assigning the property,
                // so only the tutorial's own change stream fires.
                _activeTutorial.Value.Show(_definitions[tutorialIndex], stepIndex);
            }
        }

        private void UpdateConditions()
        {
            foreach (TutorialStepBuildingCondition condition in _activeTutorial.Value?.CurrentStep.BuildingConditions ?? Array.Empty<TutorialStepBuildingCondition>())
            {
                // Counts every building of the condition's type, so a step needing 2 tents sees 1
                // after the first tent.
                condition.ActualCount = _buildingService.Buildings.Count(building => building.Type == condition.Type);
            }
        }
    }
}
