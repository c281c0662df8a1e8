using System.Collections.Generic;
using RALVALOR.Core.Balancings.Agents;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core.Models.Agents.Variations
{
    /// <summary>
    /// How an agent is built, by the labels of its sprite library: a body (whose first letter is its category and
    /// which the head and the arms follow), hair and clothing.
    /// </summary>
    public class AgentVariation
    {
        private static readonly IReadOnlyList<string> FemaleBodies = new[] { "A1", "A2", "A3" };
        private static readonly IReadOnlyList<string> MaleBodies = new[] { "B1", "B2", "B3" };
        private static readonly IReadOnlyList<string> Hairs = new[] { "Hair1", "Hair2", "Hair3", "Hair4" };
        private static readonly IReadOnlyList<string> Clothes = new[] { "Clothing1", "Clothing2", "Clothing3" };

        public AgentVariation(AgentGender gender, string body, string hair, string clothing)
        {
            Gender = gender;
            Body = body;
            Hair = hair;
            Clothing = clothing;
        }

        public AgentGender Gender { get; }

        public string Body { get; }

        public string Hair { get; }

        public string Clothing { get; }

        public static AgentVariation CreateRandom()
        {
            AgentGender gender = Random.Range(0, 2) == 0 ? AgentGender.Female : AgentGender.Male;
            IReadOnlyList<string> bodies = gender == AgentGender.Female ? FemaleBodies : MaleBodies;
            return new AgentVariation(gender, bodies.TakeRandomOne(), Hairs.TakeRandomOne(), Clothes.TakeRandomOne());
        }

        /// <summary>
        /// The looks of the variation with the augmentations and body replacements the tribe's members have now:
        /// glowing eyes light up the head, poisoned skin shows poison, a wooden arm replaces the front arm (none
        /// without modifiers).
        /// </summary>
        public AgentSpriteLibraryChange ToSpriteLibraryChange(AgentVariationModifiers modifiers = null)
        {
            var labels = new Dictionary<AgentSpriteCategory, string>
            {
                { AgentSpriteCategory.Body, Body },
                { AgentSpriteCategory.Head, Body },
                { AgentSpriteCategory.FrontArm, Body },
                { AgentSpriteCategory.BackArm, Body },
                { AgentSpriteCategory.Hair, Hair },
                { AgentSpriteCategory.Clothing, Clothing }
            };
            if (modifiers?.GetBodyReplacement(AgentBodyReplacement.Wooden_Arm).IsEnabled == true)
            {
                labels[AgentSpriteCategory.FrontArm] = "WoodenArm";
            }

            var emissionColors = new Dictionary<AgentSpriteCategory, AgentEmissionColor>();
            if (modifiers?.GetAugmentation(AgentAugmentation.Glowing_Eyes).IsEnabled == true)
            {
                emissionColors[AgentSpriteCategory.Head] = AgentEmissionColor.Yellow;
            }

            return new AgentSpriteLibraryChange(labels, emissionColors,
                modifiers?.GetAugmentation(AgentAugmentation.Poisoned_Skin).IsEnabled == true, 0f, Gender);
        }
    }
}
