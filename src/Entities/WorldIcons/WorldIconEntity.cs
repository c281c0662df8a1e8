/*
 * Base for icons shown over the world only in strategy view. Start caches the child sprite
 * renderer, sets its material and sets its initial active state without a fade. It then applies
 * the fixed 45-degree tilt and the subclass's position, sprite and name. Last, it subscribes to
 * mid-transition strategy-view changes and calls the subclass's Initialize hook. Entity must be
 * assigned before Start runs, because position, sprite and name all read it.
 */
using System;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Util;
using RALVALOR.Game.Camera;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons
{
    public abstract class WorldIconEntity<T> : MonoBehaviour
    {
        [Inject]
        private ICameraController _cameraController;

        private SpriteRenderer _iconSpriteRenderer;

        private GameObject _spriteGameObject;

        private bool _isInStrategyView;

        protected abstract bool MeetsVisibilityRequirements { get; }

        /// <summary>
        /// An icon shows only when both the subclass's condition and the strategy-view flag hold.
        /// </summary>
        private bool ShouldShowIcon => MeetsVisibilityRequirements && _isInStrategyView;

        /// <summary>
        /// Destroys the whole icon game object; the initializer calls this when a hive is
        /// destroyed.
        /// </summary>
        public void Destroy()
        {
            Destroy(gameObject);
        }

        private void Start()
        {
            _isInStrategyView = _cameraController.IsInStrategyView;
            // GetComponentInChildren also searches this object itself, and the first renderer
            // found is the one used.
            _iconSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            _iconSpriteRenderer.material = MaterialId.WorldIcon.ToMaterial();
            _spriteGameObject = _iconSpriteRenderer.gameObject;
            _spriteGameObject.SetActive(ShouldShowIcon);

            AdjustAngle();
            PositionIcon();
            SetIcon();
            SetName();

            _cameraController
                .OnStrategyViewMidChangedAsObservable()
                .Subscribe(isInStrategyView =>
                {
                    _isInStrategyView = isInStrategyView;
                    UpdateIconActivity();
                })
                .AddTo(this);

            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Fades run only on a real change: the activeInHierarchy checks stop a visible icon from
        /// fading in again or a hidden one from fading out again.
        /// </summary>
        protected void UpdateIconActivity()
        {
            if (ShouldShowIcon && !_spriteGameObject.activeInHierarchy)
            {
                _spriteGameObject.EnableAndFadeInMaterial(0.1f);
            }
            else if (!ShouldShowIcon && _spriteGameObject.activeInHierarchy)
            {
                _spriteGameObject.FadeOutMaterialAndDisable(0.1f);
            }
        }

        private void AdjustAngle()
        {
            transform.localRotation = Quaternion.Euler(45, 0, 0);
        }

        private void SetName()
        {
            gameObject.name = GetGameObjectName();
        }

        private void PositionIcon()
        {
            transform.localPosition = GetIconPosition();
        }

        private void SetIcon()
        {
            _iconSpriteRenderer.sprite = GetSprite();
        }

        protected abstract Vector3 GetIconPosition();

        protected abstract Sprite GetSprite();

        protected abstract string GetGameObjectName();

        /// <summary>
        /// The public setter lets the factory assign the model right after instantiation;
        /// subclasses only read it.
        /// </summary>
        public T Entity { protected get; set; }
    }
}
