/*
 * Extension methods that drive the Unity Animator exposed through IAnimatable. They switch which
 * of its boolean parameters is on, jump the current state to a chosen point, and read how far
 * through its loop the current state is. All three work only on animator layer 0.
 */
using NaughtyAttributes;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public static class AnimatableExtensions
    {
        /// <summary>
        /// Acts as an exclusive selector: every entry in AnimationParameters is set false except
        /// the one equal to parameter, which is set true. If parameter is not in the list, all of
        /// them end up false.
        /// </summary>
        public static void EnableAnimation(this IAnimatable animatable, int parameter)
        {
            foreach (var animationParameter in animatable.AnimationParameters)
            {
                animatable.Animator.SetBool(animationParameter, animationParameter == parameter);
            }
        }

        public static void SetAnimationProgress(this IAnimatable animatable, float progress)
        {
            var animatorStateInfo = animatable.Animator.GetCurrentAnimatorStateInfo(0);
            foreach (var animationClip in animatable.Animator.runtimeAnimatorController.animationClips)
            {
                // The method seeks only when the current layer-0 state's short name hash matches
                // the hash of some clip's name; otherwise it returns without changing anything.
                if (Animator.StringToHash(animationClip.name) == animatorStateInfo.shortNameHash)
                {
                    animatable.Animator.Play(animatorStateInfo.shortNameHash, 0, progress);
                    // Speed is zeroed so that Update(0) applies the new normalized time without
                    // advancing it. Afterwards speed is set to 1, whatever it was before.
                    animatable.Animator.speed = 0;
                    animatable.Animator.Update(0);
                    animatable.Animator.speed = 1;
                    return;
                }
            }
        }

        public static float GetCurrentAnimationProgress(this IAnimatable animatable)
        {
            // normalizedTime keeps counting past 1 on looping states, so the remainder keeps only
            // the fraction within the current loop; 2.3 gives 0.3.
            return animatable.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
        }
    }
}
