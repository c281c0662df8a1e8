/*
 * Connects the control bar's UI Toolkit tree to its view model. Each [Q] field names an element in
 * the template. Bind casts each of these child elements to its own view type, binds it to the
 * matching child view model and collects every returned disposable on this view. The root also
 * fades: the view model's FadeOut stream toggles a class whose transition lasts FadeOutDuration,
 * and transition callbacks show the bar when a transition starts and hide it once a fade-out ends.
 */
namespace RALVALOR.Game.UI.MainControlBar
{
    using System;
    using CentralRock;
    using Clock.ClockHand;
    using Clock.Hours;
    using Clock.NightHornAutomationClock;
    using GlobalFireControl;
    using NightHorn;
    using Timeline;
    using UiElementButtons;
    using UnityEngine.UIElements;
    using Util.UiToolkit.Extensions;

    public class MainControlBarView : View<MainControlBarViewModel>
    {
        [Q("control-bar")]
        private VisualElement _root;

        [Q("night-horn-button")]
        private VisualElement _nightHorn;

        [Q("timeline")]
        private VisualElement _timeline;

        [Q("global-fire-control-button")]
        private VisualElement _globalFireControl;
        
        [Q("central-rock")]
        private VisualElement _centralRock;

        [Q("night-horn-automation-hours")]
        private VisualElement _nightHornAutomationHours;
        
        [Q("hours")]
        private VisualElement _hours;
        
        [Q("clock-hand-parent")]
        private VisualElement _clockHandParent;

        public override IDisposable Bind(MainControlBarViewModel viewModel)
        {
            _root.BindClass(viewModel.FadeOut).AddTo(this);

            // The duration is set on the root's transition style, so it applies to the fade class
            // that the line above toggles.
            _root.style.transitionDuration = viewModel.FadeOutDuration;

            // Display is switched on at the start of any transition so a fade-in is visible while
            // it runs. Without this, a hidden bar would animate unseen.
            _root.BindOnTransitionStart(element => { element.SetDisplay(true); }).AddTo(this);
            // When a transition ends, the element stays displayed only if the fade-out class is
            // still present. A finished fade-out therefore removes the bar from layout, while a
            // finished fade-in keeps it.
            _root.BindOnTransitionEnd(element => { element.SetDisplay(!element.ClassListContains(viewModel.FadeOutClassName)); })
                .AddTo(this);

            _nightHorn.As<NightHornView>().Bind(viewModel.NightHornViewModel).AddTo(this);
            _timeline.As<TimelineView>().Bind(viewModel.TimelineViewModel).AddTo(this);
            _globalFireControl.As<GlobalFireControlView>().Bind(viewModel.GlobalFireControlViewModel).AddTo(this);
            _centralRock.As<CentralRockView>().Bind(viewModel.CentralRockViewModel).AddTo(this);
            _nightHornAutomationHours.As<NightHornAutomationHoursView>().Bind(viewModel.NightHornAutomationHoursViewModel).AddTo(this);
            _hours.As<HoursView>().Bind(viewModel.HoursViewModel).AddTo(this);
            _clockHandParent.As<ClockHandView>().Bind(viewModel.ClockHandViewModel).AddTo(this);
            // The buttons view binds to TemplateRoot rather than to a queried child, so it works
            // on the whole template.
            TemplateRoot.As<UiElementButtonsView>().Bind(viewModel.UiElementButtonsViewModel).AddTo(this);
            
            
            // Returning the view itself lets the caller dispose of all the collected bindings
            // through one handle.
            return this;
        }
    }
}
