/*
 * Formats the explorers' fear and discontent for the stats panel. Every value and tooltip stream
 * recomputes whenever the explorers change. A value shows "-" when its stat is null. Tooltips are
 * emitted as string factories passed through Localize, so their text is built when the factory is
 * called.
 */
using System;
using System.Text;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.JourneyWindow.Stats
{
    public class JourneyStatsViewModel
    {
        private readonly IJourneyExplorers _explorers;

        public JourneyStatsViewModel(IJourneyExplorers explorers)
        {
            _explorers = explorers;
        }
        
        public string FearLabel => UIExtensions.FearLabel.ToAllcaps();
        public IObservable<string> FearValue => _explorers.OnChangedAsObservable().Select(stats =>
        {
            if (stats.Fear == null)
            {
                return "-";
            }
            return stats.Fear.Value.ColorizeFear();
        });
        /// <summary>
        /// Returns an empty tooltip when fear is null or when the perk modification text is blank.
        /// Otherwise it shows the white heading, a blank line, then the perk text.
        /// </summary>
        public IObservable<Func<string>> FearDescription => _explorers.OnChangedAsObservable().Localize(_ => () =>
        {
            if (_explorers.Fear == null)
            {
                return string.Empty;
            }
                    
            var perksDescription = _explorers.FearModifications.Localize(1);

            if (string.IsNullOrWhiteSpace(perksDescription))
            {
                return string.Empty;
            }
                    
            return $"{UIExtensions.FearLabel.ToWhite()}\n\n{perksDescription}";
        });
        
        public string DiscontentLabel => UIExtensions.DiscontentLabel.ToAllcaps();
        public IObservable<string> DiscontentValue => _explorers.OnChangedAsObservable().Select(stats =>
        {
            if (stats.Discontent == null)
            {
                return "-";
            }
            return stats.Discontent.Value.ColorizeFear();
        });
        /// <summary>
        /// Returns an empty tooltip when discontent is null. Otherwise it builds the heading, then
        /// a "from" heading with one line per need that has a value, then the perk text, which is
        /// added only when it is not blank.
        /// </summary>
        public IObservable<Func<string>> DiscontentDescription => _explorers.OnChangedAsObservable().Localize(_ => () =>
        {
            var result = new StringBuilder();
            
            if (_explorers.Discontent == null)
            {
                return result.ToString();
            }
                    
            result.AppendLine(UIExtensions.DiscontentLabel.ToWhite());
                    
            var perksDescription = _explorers.DiscontentModifications.Localize(1);

            result.AppendNewLineIfNotEmpty()
                .AppendLine(UIExtensions.TooltipsFromLabel.ToWhite());

            // Walks every NeedType value and skips needs that have no value for these explorers.
            Enums.GetValues<NeedType>().ForEach(needType =>
            {
                var needValue = _explorers.GetNeed(needType);
                if (needValue != null)
                {
                    result.AppendLine($"{needType.ToNameLocaKey().Localize()}: {needValue.Value.ColorizeNeed()}");
                }
            });

            if (!string.IsNullOrWhiteSpace(perksDescription))
            {
                result.AppendNewLineIfNotEmpty()
                    .AppendLine(perksDescription);
            }
            
            return result.ToString();
        });
    }
}
