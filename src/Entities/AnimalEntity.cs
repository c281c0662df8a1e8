/*
 * Drives an animal's visual object from its model. Depletion fades the object and destroys it,
 * moves are animated, and animation and visibility changes are passed to the type entity.
 * Underwater movement is set up against the tile service. Animal and AnimalTypeEntity must be
 * injected before Start. Start applies the current movement, animation and visibility state, then
 * follows later changes through streams that run through SynchronizeWithTick and end with this
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Visibility;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
    public class AnimalEntity : MonoBehaviour, IMovable, IUnderwaterMover
    {
        private AnimalTypeEntity _animalTypeEntity = null!;
        
        [Inject] private ITileService _tileService = null!;

        [Header("Underwater")]
        [SerializeField] private List<Transform> transformsToMove = null!;
        
        [ManualInjectIntoPrefab] public IAnimal Animal {
            private get;
            set;
        }   
        
        /// <summary>
        /// Setting this also replaces transformsToMove with the type entity's immediate children
        /// that have no SpriteMask, overriding any list set in the Inspector.
        /// </summary>
        [ManualInjectIntoPrefab] public AnimalTypeEntity AnimalTypeEntity {
            private get
            {
                return _animalTypeEntity;
            }
            set
            {
                _animalTypeEntity = value;
                transformsToMove = _animalTypeEntity.gameObject.GetImmediateChildrenWithoutComponent<SpriteMask>().ToList();
            }
        }

        public Transform TransformToMove => transform;
        /// <summary>
        /// Assigned in Start to hold only this object's own transform.
        /// </summary>
        public IEnumerable<Transform> TransformsToFlip { get; private set; }
        public TweenerCore<Vector3, Vector3, VectorOptions>? MovementTween { get; set; }

        protected void Start()
        {
            // The mask is looked up under the type entity, not under this object.
            UnderwaterSpriteMask = _animalTypeEntity.gameObject.GetComponentInChildren<SpriteMask>();
            TransformsToFlip = new[] { transform };

            Animal.OnDepletedAsObservable()
                .SynchronizeWithTick()
                .Subscribe(_ =>
                {
                    gameObject.FadeOutSpriteAndDestroy();
                })
                .AddTo(this);

            Animal.OnMovedAsObservable()
                .SynchronizeWithTick()
                .Subscribe(movement =>
                {
                    this.AnimateMove(movement);
                })
                .AddTo(this);

            // This places the entity from the movement the animal already has, while the
            // subscription above handles later moves.
            this.InitializeMove(Animal.CurrentMovement);

            Animal.OnAnimationAsObservable()
                .SynchronizeWithTick()
                .Subscribe(animalAnimation =>
                {
                    AnimalTypeEntity.Animate(animalAnimation);
                })
                .AddTo(this);

            // CurrentAnimation may be null; the type entity is then left as it is until the first
            // animation event.
            if (Animal.CurrentAnimation is not null)
                AnimalTypeEntity.Animate(Animal.CurrentAnimation.Value);
            
            // The fade starts from the current visibility status, and the subscription below
            // applies later changes.
            AnimalTypeEntity.InitializeFade(Animal.Visibility.Status);

            Animal.Visibility.OnStatusChangedAsObservable()
                .SynchronizeWithTick()
                .Subscribe(visibility =>
                {
                    AnimalTypeEntity.Fade(visibility);
                })
                .AddTo(this);

            // This uses the transforms gathered when AnimalTypeEntity was set.
            this.InitializeUnderwaterMovement(Animal, transformsToMove, _tileService);
        }

        public GameObject GameObjectForUnderwaterMovement => gameObject;
        public SpriteMask? UnderwaterSpriteMask { get; private set; }
    }
}
