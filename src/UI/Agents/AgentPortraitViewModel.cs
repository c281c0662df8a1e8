/*
 * Derives USS class names for an agent portrait. Body classes come once from the agent's
 * variation. The others are recomputed from the labels in each sprite library change the agent
 * reports. Every observable property builds a new Select over the agent's change stream each time
 * it is read, so each BindClass in the view gets its own subscription.
 */
using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Agents.Variations;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.Agents
{
    public class AgentPortraitViewModel
    {
        private readonly Agent _agent;
        private readonly AgentVariation _variation;

        /// <summary>
        /// The head label is only lower-cased, not kebab-cased, and prefixed; the upper arm and
        /// shoulder streams below follow the same pattern with their own sprite category.
        /// </summary>
        public IObservable<string> BodyHeadNeckClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "body-head-neck-" + change.GetLabel(AgentSpriteCategory.Head).ToLowerInvariant());
        public IObservable<string> BodyUpperArmRightClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "body-upper-arm-right-" + change.GetLabel(AgentSpriteCategory.FrontArm).ToLowerInvariant());
        public IObservable<string> BodyUpperArmLeftClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "body-upper-arm-left-" + change.GetLabel(AgentSpriteCategory.BackArm).ToLowerInvariant());
        public IObservable<string> BodyShoulderBreastClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "body-shoulder-breast-" + change.GetLabel(AgentSpriteCategory.Body).ToLowerInvariant());
        public string BodyClassName => "body-" + _variation.Body.ToKebabCase();
        /// <summary>
        /// The category is the first character of the kebab-cased body name, so a name "Slim" gives
        /// "body-s"; an empty body name makes the [..1] range throw.
        /// </summary>
        public string BodyCategoryClassName => "body-" + _variation.Body.ToKebabCase()[..1];
        public IObservable<string> HairClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "hair-" + change.GetLabel(AgentSpriteCategory.Hair).ToKebabCase());
        public IObservable<string> HairCategoryClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "hair-" + change.GetLabel(AgentSpriteCategory.Hair).ToKebabCase()[4..]);
        public IObservable<string> ClothesClassName => _agent
            .OnAgentSpriteLibraryChangedAsObservable()
            .Select(change => "clothes-" + change.GetLabel(AgentSpriteCategory.Clothing).ToKebabCase());
        
        /// <summary>
        /// The variation reference is read once here, so a later replacement of agent.Variation is
        /// not reflected in the body class names.
        /// </summary>
        public AgentPortraitViewModel(Agent agent)
        {
            _variation = agent.Variation;
            _agent = agent;
        }
    }
}
