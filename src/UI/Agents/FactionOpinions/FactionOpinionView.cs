/*
 * Shows an agent's opinion of one faction as a coloured number, with a faction icon and a tooltip.
 * The view hides its template when the agent has no opinion for that faction.
 * FactionOpinionViewModel recomputes the text and the existence flag each time the agent's
 * opinions change. It builds the tooltip text lazily, each time it is requested.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Opinions;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Agents.FactionOpinions
{
    public class FactionOpinionView : View<IFactionOpinionViewModel>
    {
        [Q("opinion-value")] private Label _opinionValueLabel = null!;
        [Q("icon")] private VisualElement _icon = null!;
        
        public override IDisposable Bind(IFactionOpinionViewModel viewModel)
        {
            TemplateRoot.BindDisplay(viewModel.Exists).AddTo(this);
            TemplateRoot.BindTooltip(viewModel.Description);
            _opinionValueLabel.Bind(viewModel.Text).AddTo(this);
            // The icon class comes from the faction type alone, so it is fixed for the lifetime of
            // the binding.
            _icon.AddToClassList(viewModel.IconClassName);
            return this;
        }
    }
    
    public class FactionOpinionViewModel : IFactionOpinionViewModel
    {
        private readonly Agent _agent;
        private readonly FactionType _factionType;
        private readonly FactionOpinionTextType _textType;

        public FactionOpinionViewModel(Agent agent, FactionType factionType, FactionOpinionTextType textType)
        {
            _agent = agent;
            _textType = textType;
            _factionType = factionType;
        }

        private int Opinion => _agent.Opinions.GetOpinion(_factionType);
        private bool OpinionExists => _agent.Opinions.Exists(_factionType);

        /// <summary>
        /// Returned as a function so the localized header and modification list are built only when
        /// the tooltip is shown. The header is the white faction name, followed by a line break and
        /// the agent's localized opinion modifications.
        /// </summary>
        public Func<string> Description => () =>
        {
            var header = _factionType.ToNameLocaKey().Localize().ToWhite();
            var body = _agent.Opinions.GetModifications(_agent.ModificationsContext).Localize();
            return $"{header}\n{body}";
        };
        
        public string IconClassName => _factionType.ToIconClass();

        public IObservable<string> Text => _agent.Opinions.OnOpinionsChangedAsObservable().Localize(_ =>
        {
            // With no opinion for this faction the text is empty, matching Exists, which hides the
            // element.
            if (!OpinionExists)
            {
                return string.Empty;
            }
            
            var value = Opinion;
            var category = value.ToFactionOpinionCategory();
            
            // For an opinion of 7, Short gives "7" and Long gives the localized category name
            // followed by "(7)". Either form is coloured by the category that the value falls
            // into. Any other text type throws.
            var valueText = _textType switch
            {
                FactionOpinionTextType.Short => $"{value}",
                FactionOpinionTextType.Long => $"{category.ToNameLocaKey().Localize()} ({value})",
                _ => throw new ArgumentOutOfRangeException()
            };
                
            return category.Colorize(valueText);
        });   

        /// <summary>
        /// Emits again on every opinions change, so the element can appear or disappear as opinions
        /// are added or removed.
        /// </summary>
        public IObservable<bool> Exists => _agent.Opinions.OnOpinionsChangedAsObservable().Select(_ => OpinionExists);
    }
}
