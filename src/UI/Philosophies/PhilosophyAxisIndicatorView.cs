/*
 * Draws the marker for one philosophy axis: its position comes from the active philosophy's
 * sentiment, and it shows a sentiment label, a tooltip and up/down trend icons. Every stream in
 * the view model comes from ActivePhilosophy. On each quadrant change, ActivePhilosophy picks the
 * axis again through the supplied selector and then follows that axis's active philosophy, so all
 * bindings move together. The displayed sentiment and the trend are signed positive toward the
 * axis' upper philosophy. The on-screen position uses the opposite sign, so that a larger top
 * percentage means lower on the axis.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Factions.Philosophical;
using RALVALOR.Core.Models.Philosophies;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;
using Label = UnityEngine.UIElements.Label;

namespace RALVALOR.Game.UI.Philosophies
{
    public class PhilosophyAxisIndicatorView : View<PhilosophyAxisIndicatorViewModel>
    {
        [Q("sentiment")] private Label _sentimentLabel;

        [Q("axis-indicator-tooltip-parent")] private VisualElement _tooltipParent;
        
        [Q("axis-indicator-up")] private VisualElement _upIcon;
        [Q("axis-indicator-icon-up-tooltip-parent")] private VisualElement _upIconTooltipParent;
        [Q("axis-indicator-down")] private VisualElement _downIcon;
        [Q("axis-indicator-icon-down-tooltip-parent")] private VisualElement _downIconTooltipParent;

        public override IDisposable Bind(PhilosophyAxisIndicatorViewModel viewModel)
        {
            _sentimentLabel
                .Bind(viewModel.Sentiment)
                .AddTo(this);
            TemplateRoot
                .BindTopInPercent(viewModel.SentimentIndicatorTop)
                .AddTo(this);
            TemplateRoot
                .BindLeftInPercent(viewModel.SentimentIndicatorLeft)
                .AddTo(this);
            _tooltipParent
                .BindTooltip(viewModel.Description)
                .AddTo(this);
            // The predicate matches the icon-up and icon-down class names that ToIconClassName
            // produces.
            _upIcon
                .BindClass(viewModel.IndicatorUpIconClass, value => value.StartsWith("icon-up") || value.StartsWith("icon-down"))
                .AddTo(this);
            _upIconTooltipParent
                .BindTooltip(viewModel.IndicatorUpDescription)
                .AddTo(this);
            // Visibility is set on the tooltip parent, not on the icon, so the tooltip and the
            // icon appear and disappear together.
            _upIconTooltipParent
                .BindDisplay(viewModel.IndicatorUpVisible)
                .AddTo(this);
            _downIcon
                .BindClass(viewModel.IndicatorDownIconClass, value => value.StartsWith("icon-up") || value.StartsWith("icon-down"))
                .AddTo(this);
            _downIconTooltipParent
                .BindTooltip(viewModel.IndicatorDownDescription)
                .AddTo(this);
            _downIconTooltipParent
                .BindDisplay(viewModel.IndicatorDownVisible)
                .AddTo(this);
            return this;
        }
    }
    
    public class PhilosophyAxisIndicatorViewModel
    {
        /// <summary>
        /// Signs the sentiment by side: 3 on the upper philosophy gives 3, and 3 on the lower gives
        /// -3, before formatting. A zero value gets a leading space.
        /// </summary>
        public IObservable<string> Sentiment => ActivePhilosophy.Select(tuple =>
                ((tuple.Philosophy == tuple.Axis.Upper ? 1 : -1) * tuple.Philosophy.Sentiment))
            .Select(sentiment => sentiment != 0
                ? sentiment.SentimentToString()
                : " " + sentiment.SentimentToString());
        
        /// <summary>
        /// Same layout as the panel's descriptions, but it opens with the axis title built from
        /// both end names and the group sentiment, uses the current effect instead of the maximum,
        /// and has no lore.
        /// </summary>
        public IObservable<Func<string>> Description => ActivePhilosophy.Localize(tuple =>
        {
            return () =>
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(AxisTitleLocaKey.Format(
                              tuple.Axis.Upper.Type.ToNameLocaKey().Localize(),
                              tuple.Axis.Lower.Type.ToNameLocaKey().Localize()).ToWhite()
                          + "\n" + GroupsSentimentLocaKey.Localize() + ": " + tuple.Philosophy.Sentiment.SentimentToString() + "\n\n" + tuple.Philosophy.LocalizedEffect(_toleranceFunc));

                var mods = tuple.Philosophy.EffectStrengthModifications.Localize();
                if (mods.Length > 0)
                {
                    sb.Append("\n\n" + UIExtensions.TooltipsFromLabel + "\n" + mods);
                }

                var negativeTolerenceMods = tuple.Philosophy.NegativeToleranceEffectStrengthModifications.Localize();
                if (negativeTolerenceMods.Length > 0)
                {
                    if (mods.Length == 0)
                    {
                        sb.Append("\n\n" + UIExtensions.TooltipsFromLabel + "\n");
                    }
                    sb.Append(negativeTolerenceMods);
                }
                
                return sb.ToString();
            };
        });
        
        /// <summary>
        /// For example, a position of 0.4 gives 0.7 unflipped and 0.3 with _flipX set; a position
        /// of 0 is always the centre, 0.5.
        /// </summary>
        public IObservable<float> SentimentIndicatorLeft => PositionOnAxis
            .Select(value => 0.5f + value / 2f * (_flipX ? -1 : 1));
        
        /// <summary>
        /// The vertical placement ignores _flipX; a position of 0.4 gives 0.7.
        /// </summary>
        public IObservable<float> SentimentIndicatorTop => PositionOnAxis
            .Select(value => 0.5f + value / 2f);

        /// <summary>
        /// When the up arrow is hidden, the class is empty, so no trend icon class applies.
        /// </summary>
        public IObservable<string> IndicatorUpIconClass => ActivePhilosophy
            .Select(tuple => UpVisible(tuple) ? ToIconClassName(tuple) : string.Empty);
        
        public IObservable<bool> IndicatorUpVisible => ActivePhilosophy
            .Select(UpVisible);
        
        public IObservable<bool> IndicatorDownVisible => ActivePhilosophy
            .Select(DownVisible);
        
        public IObservable<Func<string>> IndicatorUpDescription => ActivePhilosophy
            .Localize(philosophy => () => UpVisible(philosophy) ? UpDownDescription(philosophy) : string.Empty);
        
        public IObservable<string> IndicatorDownIconClass => ActivePhilosophy
            .Select(philosophy => DownVisible(philosophy) ? ToIconClassName(philosophy) : string.Empty);
        
        public IObservable<Func<string>> IndicatorDownDescription => ActivePhilosophy
            .Localize(philosophy => () => DownVisible(philosophy) ? UpDownDescription(philosophy) : string.Empty);
        
        /// <summary>
        /// Hidden at maximum sentiment, and when the change is zero or points toward the upper end.
        /// It shows only when the lower philosophy rises or the upper one falls.
        /// </summary>
        private bool DownVisible(ActivePhilosophyTuple tuple)
        {
            if (tuple.Philosophy.Sentiment >= tuple.Philosophy.MaxSentiment)
            {
                return false;
            }
            if ((tuple.Axis.Lower == tuple.Philosophy && tuple.Philosophy.SentimentChange <= 0) ||
                (tuple.Axis.Upper == tuple.Philosophy && tuple.Philosophy.SentimentChange >= 0))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// The mirror of DownVisible: it shows only when the change points toward the upper end,
        /// and never at maximum sentiment. A zero change hides both arrows.
        /// </summary>
        private bool UpVisible(ActivePhilosophyTuple tuple)
        {
            if (tuple.Philosophy.Sentiment >= tuple.Philosophy.MaxSentiment)
            {
                return false;
            }
            if ((tuple.Axis.Lower == tuple.Philosophy && tuple.Philosophy.SentimentChange >= 0) ||
                (tuple.Axis.Upper == tuple.Philosophy && tuple.Philosophy.SentimentChange <= 0))
            {
                return false;
            }
            return true;
        }
        
        private string UpDownDescription(ActivePhilosophyTuple tuple)
        {
            // Signs the change toward the upper end so that it matches the arrow shown.
            var sentimentChange = tuple.Philosophy.SentimentChange * ((tuple.Philosophy == tuple.Axis.Upper) ? 1 : -1);
            // Mathf.RoundToInt rounds halves to even, so an average of 2.5 becomes 2 and 3.5
            // becomes 4; the category picks the colour of the number.
            var avgOpinion = (int) UnityEngine.Mathf.RoundToInt(tuple.Philosophy.Faction.AverageOpinion);
            var avgOpinionCategory = avgOpinion.ToFactionOpinionCategory();
            return $"{GroupsSentimentChangeLocaKey.Localize().ToWhite()}\n{sentimentChange.SentimentChangeToString()} / {tuple.Philosophy.SentimentChangeIntervalInTicks.LocalizeExact()}\n\n{GroupsMembersLocaKey.Localize()}: {tuple.Philosophy.Faction.Faction.Size}\n{GroupsAverageOpinionLocaKey.Localize()}: {avgOpinionCategory.Colorize(avgOpinion.ToString())}";
        }

        private string ToIconClassName(ActivePhilosophyTuple tuple)
        {
            // A signed change of 0.5 gives icon-up-2, -0.5 gives icon-down-2, exactly 0.66 gives
            // icon-up-3, and -0.33 gives icon-down.
            var v = tuple.Philosophy.SentimentChange * ((tuple.Axis.Upper == tuple.Philosophy) ? 1 : -1);

            string className;
            if (v >= 0.66f)
            {
                className = "icon-up-3";
            }
            else if (v >= 0.33f)
            {
                className = "icon-up-2";
            }
            else if (v > 0f)
            {
                className = "icon-up";
            }
            else if (v == 0)
            {
                className = string.Empty;
            }
            else if (v >= -0.33f)
            {
                className = "icon-down";
            }
            else if (v >= -0.66f)
            {
                className = "icon-down-2";
            }
            else if (v < -0.66f)
            {
                className = "icon-down-3";
            }
            else
            {
                className = string.Empty;
            }

            return className;
        }
        
        /// <summary>
        /// Divides by ten, so a sentiment of 10 on the lower philosophy maps to 1, and 10 on the
        /// upper maps to -1, both edges of the 0 to 1 percentage range.
        /// </summary>
        private IObservable<float> PositionOnAxis => ActivePhilosophy
            .Select(tuple => ((tuple.Axis.Lower == tuple.Philosophy ? 1 : -1) * tuple.Philosophy.Sentiment))
            .Select(sentiment => sentiment / 10f);

        private static readonly LocaKey AxisTitleLocaKey = new LocaKey(TableReferenceId.UI, "axis.title");
        private static readonly LocaKey GroupsMembersLocaKey = new LocaKey(TableReferenceId.Factions, "groups.Members");
        private static readonly LocaKey GroupsAverageOpinionLocaKey = new LocaKey(TableReferenceId.Factions, "groups.AverageOpinion");
        private static readonly LocaKey GroupsSentimentLocaKey = new LocaKey(TableReferenceId.Factions, "groups.Sentiment");
        private static readonly LocaKey GroupsSentimentChangeLocaKey = new LocaKey(TableReferenceId.Factions, "groups.SentimentChange");
        
        /// <summary>
        /// Each read builds a new chain. Switch drops the previous axis's stream when the quadrant
        /// changes, so values from an old axis stop arriving.
        /// </summary>
        private IObservable<ActivePhilosophyTuple> ActivePhilosophy =>
            _philosophyService.OnSelectedQuadrantChangedAsObservable()
                .Select(_ =>
                {
                    var axis = _axisFunc(_philosophyService);
                    return axis.ToActivePhilosophyAsObservable()
                        .Select(philosophy => new ActivePhilosophyTuple(axis, philosophy));
                })
                .Switch();

        private readonly IPhilosophyService _philosophyService;
        /// <summary>
        /// Chooses which of the service's axes this indicator follows; it is called again on each
        /// quadrant change.
        /// </summary>
        private readonly Func<IPhilosophyService, IPhilosophyAxis> _axisFunc;
        private readonly bool _flipX;
        private readonly Func<int> _toleranceFunc;
        
        public PhilosophyAxisIndicatorViewModel(IPhilosophyService philosophyService, Func<IPhilosophyService, IPhilosophyAxis> axisFunc,
            bool flipX, Func<int> toleranceFunc)
        {
            _philosophyService = philosophyService;
            _axisFunc = axisFunc;
            _flipX = flipX;
            _toleranceFunc = toleranceFunc;
        }

        /// <summary>
        /// Pairs the active philosophy with its axis, so that each projection can tell whether the
        /// philosophy is the upper or the lower end.
        /// </summary>
        private class ActivePhilosophyTuple
        {
            public IPhilosophyAxis Axis { get; }
            public IPhilosophy Philosophy { get; }

            public ActivePhilosophyTuple(IPhilosophyAxis axis, IPhilosophy philosophy)
            {
                Axis = axis;
                Philosophy = philosophy;
            }
        }
    }
}
