using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;

namespace RALVALOR.Core.Models.Agents.Variations
{
    public enum AgentGender
    {
        Female,
        Male
    }

    /// <summary>
    /// How an agent looks: the sprite library labels of the parts that differ from the figure's defaults, the parts
    /// that glow, poison, how high the body sits, and the gender its sounds are played for.
    /// </summary>
    public class AgentSpriteLibraryChange
    {
        private readonly IReadOnlyDictionary<AgentSpriteCategory, string> _labels;
        private readonly IReadOnlyDictionary<AgentSpriteCategory, AgentEmissionColor> _emissionColors;
        private readonly bool _poisonEnabled;
        private readonly float _yOffset;
        private readonly AgentGender _gender;

        public AgentSpriteLibraryChange(IReadOnlyDictionary<AgentSpriteCategory, string> labels,
            IReadOnlyDictionary<AgentSpriteCategory, AgentEmissionColor> emissionColors, bool poisonEnabled,
            float yOffset, AgentGender gender)
        {
            _labels = labels;
            _emissionColors = emissionColors;
            _poisonEnabled = poisonEnabled;
            _yOffset = yOffset;
            _gender = gender;
        }

        /// <summary>
        /// Whether the change sets the label of the category.
        /// </summary>
        public bool CanHandle(AgentSpriteCategory category)
        {
            return _labels.ContainsKey(category);
        }

        /// <summary>
        /// The label of the category, null if the change leaves the category's default.
        /// </summary>
        public string GetLabel(AgentSpriteCategory category)
        {
            return _labels.TryGetValue(category, out string label) ? label : null;
        }

        public AgentEmissionColor GetEmissionColor(AgentSpriteCategory category)
        {
            return _emissionColors.TryGetValue(category, out AgentEmissionColor color) ? color : AgentEmissionColor.None;
        }

        public bool IsPoisonEnabled()
        {
            return _poisonEnabled;
        }

        public float GetYOffset()
        {
            return _yOffset;
        }

        public AgentGender GetGenderSwitchValue()
        {
            return _gender;
        }
    }
}
