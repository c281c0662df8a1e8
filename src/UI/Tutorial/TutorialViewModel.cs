/*
 * Supplies the tutorial panel with the current step's text, condition view models and button
 * caption, and handles the continue and finish actions. Continue advances through the tutorials
 * service. Finish pauses the game tick and asks for confirmation. It ends the tutorial only on
 * confirmation and resumes the tick whatever the answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Tutorials;
using RALVALOR.Core.Models.Tutorials.Conditions;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.UI.Dialogs;
using RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
using RALVALOR.Game.UI.Tutorial.Conditions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Tutorial
{
    public class TutorialViewModel
    {
        private static readonly LocaKey ContinueButtonLocaKey =
            new LocaKey(TableReferenceId.Ui, "buttons.continue");

        private static readonly LocaKey FinishButtonLocaKey =
            new LocaKey(TableReferenceId.Ui, "buttons.finish");

        private static readonly LocaKey FinishConfirmationDialogDescriptionLocaKey =
            new LocaKey(TableReferenceId.Ui, "finish.confirmationDialog.description");

        private static readonly LocaKey FinishConfirmationDialogConfirmLocaKey =
            new LocaKey(TableReferenceId.Ui, "finish.confirmationDialog.confirm");

        private static readonly LocaKey FinishConfirmationDialogCancelLocaKey =
            new LocaKey(TableReferenceId.Ui, "finish.confirmationDialog.cancel");

        private readonly ITutorial _tutorial;
        private readonly ITickService _tickService;
        private readonly ITutorialsService _tutorialsService;

        public TutorialViewModel(
            ITutorialsService tutorialsService,
            ITutorial tutorial,
            ITickService tickService)
        {
            _tutorialsService = tutorialsService;
            _tutorial = tutorial;
            _tickService = tickService;
        }

        /// <summary>
        /// Read from the current step at access time, so it must be read again after Continue moves
        /// to another step.
        /// </summary>
        public string Description => _tutorial.CurrentStep.Id.ToDescriptionLocaKey().Localize();

        /// <summary>
        /// Emits the class name with true while at least one condition of the step is still unmet.
        /// </summary>
        public IObservable<Tuple<string, bool>> NotAllConditionsFulfilledClassName =>
            _tutorial.CurrentStep.OnChangedAsObservable()
                .Select(c => Tuple.Create(
                    "not-all-conditions-fulfilled",
                    !c.AllConditionsFulfilled));

        public string ContinueButtonCaption => _tutorial.IsLastStep
            ? FinishButtonLocaKey.Localize()
            : ContinueButtonLocaKey.Localize();
        
        /// <summary>
        /// Select is lazy, so conditions are mapped only when the sequence is enumerated, and only
        /// then does an unsupported condition type throw ArgumentOutOfRangeException. Every
        /// enumeration creates new view models.
        /// </summary>
        public IEnumerable<ITutorialStepConditionViewModel> ConditionViewModels =>
            _tutorial.CurrentStep.Conditions.Select(condition => condition switch
            {
                TutorialStepBuildingCondition building =>
                    new TutorialStepBuildingConditionViewModel(building),
                _ => throw new ArgumentOutOfRangeException(nameof(condition), condition, null)
            });

        public void Continue()
        {
            FabricEventManager.PostEvent(FabricEventName.UIButtonClick);
            _tutorialsService.Continue();
        }

        public IDisposable Finish()
        {
            string description = FinishConfirmationDialogDescriptionLocaKey.Localize();
            string no = FinishConfirmationDialogCancelLocaKey.Localize();
            string yes = FinishConfirmationDialogConfirmLocaKey.Localize();

            // The tick is paused before the dialog opens, so the game stands still while the
            // player decides, and ForcedPauseReason.Tutorial pairs this pause with the resume
            // below.
            _tickService.Tick.ForcePause(ForcedPauseReason.Tutorial);

            return UIDialogs
                .OpenConfirmationDialog(description, yes, no)
                .Subscribe(status =>
                {
                    if (status == ConfirmationDialogStatus.Confirmed)
                    {
                        _tutorialsService.Finish();
                    }

                    // Runs for every status, confirmed or not, but only while the returned
                    // subscription is alive: disposing it before the dialog answers means this
                    // resume is not reached.
                    _tickService.Tick.ForceResume(ForcedPauseReason.Tutorial);
                });
        }
    }
}
