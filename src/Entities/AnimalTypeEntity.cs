/*
 * Maps animal animation states onto an Animator, and onto a swap between a living object and a
 * dead one. It also exposes the renderers and objects that fading acts on. Walk and Stand each
 * enable an Animator parameter through EnableAnimation, while Dead leaves the Animator alone and
 * swaps which object is active.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Animals;
using UnityEngine;

namespace RALVALOR.Game.Entities
{
    public class AnimalTypeEntity : MonoBehaviour, IAnimatable, IFadeable
    {
        /// <summary>
        /// Parameter names are hashed once per type, so each call can pass an int instead of a
        /// string.
        /// </summary>
        private static readonly int WalkParameter = Animator.StringToHash("Walk");
        private static readonly int StandParameter = Animator.StringToHash("Stand");
        /// <summary>
        /// The full parameter set is exposed through AnimationParameters.
        /// </summary>
        private static readonly int[] AllAnimationParameters = { WalkParameter, StandParameter };

        [SerializeField] private GameObject animatedGameObject = null!;
        [SerializeField] private GameObject deadGameObject = null!;
        
        [SerializeField] private SpriteRenderer[] spriteRenderersToFade = null!;
        [SerializeField] private GameObject[] gameObjectsToSetInactiveWhenFade = null!;

        public IEnumerable<int> AnimationParameters => AllAnimationParameters;

        public SpriteRenderer[] SpriteRenderersToFade => spriteRenderersToFade;
        public GameObject[] GameObjectsToToggleActiveWhenFade => gameObjectsToSetInactiveWhenFade;
        
        private void Awake()
        {
            // The Animator is taken from animatedGameObject, not from this object, and is ready
            // from Awake onward.
            Animator = animatedGameObject.GetComponent<Animator>();
        }
        
        public Animator Animator { get; private set; } = null!;

        public void Animate(AnimalAnimation animalAnimation)
        {
            switch (animalAnimation)
            {
                case AnimalAnimation.Stand:
                    this.EnableAnimation(StandParameter);
                    break;
                case AnimalAnimation.Walk:
                    this.EnableAnimation(WalkParameter);
                    break;
                case AnimalAnimation.Dead:
                    // The animated object is switched off in place of stopping its parameters, and
                    // the dead object is shown.
                    animatedGameObject.SetActive(false);
                    deadGameObject.SetActive(true);
                    break;
                default:
                    // Any value other than Stand, Walk or Dead throws.
                    throw new ArgumentOutOfRangeException(nameof(animalAnimation), animalAnimation, null);
            }
        }
    }
}
