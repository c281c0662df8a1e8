/*
 * Drives an ox's Animator. On Start it offsets the standing cycle randomly and enlarges the model;
 * Animate switches between walking and standing by enabling one parameter through the IAnimatable
 * extension EnableAnimation.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities
{
    public class OxEntity : MonoBehaviour, IAnimatable
    {
        [SerializeField] private Animator oxAnimator = null!;

        private static readonly int WalkParameter = Animator.StringToHash("Walk");
        private static readonly int StandParameter = Animator.StringToHash("Stand");
        private static readonly int StandCycleOffset = Animator.StringToHash("StandCycleOffset");

        /// <summary>
        /// Lists the parameters EnableAnimation may toggle; StandCycleOffset is a float and is left
        /// out.
        /// </summary>
        private static readonly int[] AllAnimationParameters =
        {
            WalkParameter,
            StandParameter
        };

        private void Start()
        {
            // A random offset for each ox keeps several oxen from playing the standing cycle in
            // step.
            oxAnimator.SetFloat(StandCycleOffset, Random.NonDeterministicRange(0f, 1f));

            var oxTransform = transform;
            var localScale = oxTransform.localScale;
            oxTransform.localScale = Vector3.Scale(localScale, PositionConstants.PerspectiveEnlargement);
        }
        
        public void Animate(OxAnimation oxAnimation)
        {
            switch (oxAnimation)
            {
                case OxAnimation.Walk:
                    this.EnableAnimation(WalkParameter);
                    break;

                case OxAnimation.Stand:
                    this.EnableAnimation(StandParameter);
                    break;

                default:
                    // Any OxAnimation value other than Walk or Stand throws.
                    throw new ArgumentOutOfRangeException(nameof(oxAnimation), oxAnimation, null);
            }
        }

        public IEnumerable<int> AnimationParameters => AllAnimationParameters;

        public Animator Animator => oxAnimator;
    }
}
