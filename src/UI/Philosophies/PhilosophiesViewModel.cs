/*
 * Feeds the philosophy panel with localized titles, tooltip text for the four biases, quadrant
 * navigation and the indicator view models for both axes. The constructor builds the two axis
 * indicator view models once and passes the same instances to the cross indicator, which combines
 * their positions and descriptions. Descriptions are returned as Func<string>, so the text is
 * built, and the tolerance read, only when the function is called.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;
using EventAction = Fabric.EventAction;

namespace RALVALOR.Game.UI.Philosophies
{
    public class PhilosophiesViewModel
    {
        public string Title => UIElementId.PhilosophyIndicator.ToNameLocaKey().Localize().ToAllcaps();
        public string ProtectionTitle => PhilosophyType.ProtectionBias.ToNameLocaKey().Localize().ToAllcaps();
        public string ImprovementTitle => PhilosophyType.ImprovementBias.ToNameLocaKey().Localize().ToAllcaps();
        public string FreedomTitle => PhilosophyType.FreedomBias.ToNameLocaKey().Localize().ToAllcaps();
        public string ControlTitle => PhilosophyType.ControlBias.ToNameLocaKey().Localize().ToAllcaps();
        
        /// <summary>
        /// The philosophy is taken from its axis when this property is read, not when the returned
        /// function runs. Improvement and freedom are the upper ends of their axes, and protection
        /// and control are the lower ends.
        /// </summary>
        public Func<string> ImprovementDescription => ToDescription(_philosophyService.ImprovementProtectionAxis.Upper);
        public Func<string> ProtectionDescription => ToDescription(_philosophyService.ImprovementProtectionAxis.Lower);
        public Func<string> FreedomDescription => ToDescription(_philosophyService.FreedomControlAxis.Upper);
        public Func<string> ControlDescription => ToDescription(_philosophyService.FreedomControlAxis.Lower);

        /// <summary>
        /// The quadrant arrows show only when there is more than one quadrant: a count of 1 hides
        /// them and 2 shows them.
        /// </summary>
        public IObservable<bool> QuadrantSelectionVisible => _philosophyService.OnNumberOfQuadrantsChangedAsObservable()
            .Select(count => count > 1);
        public IObservable<string> QuadrantName => _philosophyService.OnSelectedQuadrantChangedAsObservable()
            .Select(qid => qid.ToNameLocaKey().Localize());

        /// <summary>
        /// Posts the menu click sound, then moves to the next quadrant; SelectPrevious does the
        /// same in the other direction.
        /// </summary>
        public void SelectNext()
        {
            FabricEventManager.PostEvent(FabricEventName.MenuClick, EventAction.PostEvent);
            _philosophyService.SelectNextQuadrant();
        }
        public void SelectPrevious()
        {
            FabricEventManager.PostEvent(FabricEventName.MenuClick, EventAction.PostEvent);
            _philosophyService.SelectPreviousQuadrant();
        }
        
        /// <summary>
        /// Builds the text in this order: the name in white, then the maximum effect for the
        /// philosophy's own quadrant at the current tolerance, then any modification lines, then
        /// the lore.
        /// </summary>
        private Func<string> ToDescription(IPhilosophy philosophy)
        {
            return () =>
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(philosophy.Type.ToNameLocaKey().Localize().ToWhite()
                          + "\n\n" + philosophy.LocalizedMaxEffect(philosophy.QuadrantId, _toleranceFunc));

                var mods = philosophy.EffectStrengthModifications.Localize();
                if (mods.Length > 0)
                {
                    sb.Append("\n\n" + UIExtensions.TooltipsFromLabel + "\n" + mods);
                }

                var negativeTolerenceMods = philosophy.NegativeToleranceEffectStrengthModifications.Localize();
                if (negativeTolerenceMods.Length > 0)
                {
                    // The "from" heading is written only once. It is added here when there were no
                    // regular modifications; otherwise the negative-tolerance lines follow the
                    // regular ones under the heading already written.
                    if (mods.Length == 0)
                    {
                        sb.Append("\n\n" + UIExtensions.TooltipsFromLabel + "\n");
                    }
                    sb.Append(negativeTolerenceMods);
                }
                
                sb.Append("\n\n" + philosophy.Type.ToLoreLocaKey().Localize().ToLore());

                return sb.ToString();
            };
        }
        public PhilosophyAxisIndicatorViewModel ImprovementProtectionAxisIndicatorViewModel { get; }
        public PhilosophyAxisIndicatorViewModel FreedomControlAxisIndicatorViewModel { get; }
        public PhilosophyCrossIndicatorViewModel CrossIndicatorViewModel { get; }
        
        private readonly IPhilosophyService _philosophyService;
        private readonly Func<int> _toleranceFunc;

        /// <summary>
        /// toleranceFunc is shared with both axis indicators so that every description reads the
        /// same tolerance.
        /// </summary>
        public PhilosophiesViewModel(IPhilosophyService philosophyService, Func<int> toleranceFunc)
        {
            _philosophyService = philosophyService;
            _toleranceFunc = toleranceFunc;
            
            // The freedom/control marker keeps its horizontal direction, while the
            // improvement/protection marker is mirrored through flipX.
            FreedomControlAxisIndicatorViewModel = new PhilosophyAxisIndicatorViewModel(
                philosophyService,
                service => service.FreedomControlAxis,
                false,
                toleranceFunc);
            ImprovementProtectionAxisIndicatorViewModel = new PhilosophyAxisIndicatorViewModel(
                philosophyService,
                service => service.ImprovementProtectionAxis,
                true,
                toleranceFunc);
            
            // Built last because it reads the observables of the two axis view models made above.
            CrossIndicatorViewModel = new PhilosophyCrossIndicatorViewModel(
                FreedomControlAxisIndicatorViewModel, ImprovementProtectionAxisIndicatorViewModel);
        }
    }
}
