/*
 * Drives the normal-view fog by tweening materials rather than geometry. On creation it resolves a
 * hidden and an explored material, randomises their texture offsets, and starts two
 * self-restarting DOTween loops: one drifts both offsets, and the other moves the hidden
 * material's tiling back and forth. Entering the view resumes both loops, fades the mesh in and
 * puts the tweened hidden material on the renderer. Exiting pauses the loops, fades the mesh out
 * and copies the hidden material's offset and tiling onto the renderer's material.
 */
using System;
using DG.Tweening;
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Game.Entities.Fog
{
    /// <summary>
    /// This class is responsible for the normal view fog display.
    /// </summary>
    [Serializable]
    public class NormalViewFog : FogView
    {
        [Header("Materials")]
        [SerializeField] private MaterialId hiddenMaterial;
        [SerializeField] private MaterialId exploredMaterial;

        [Header("Animations")]
        [SerializeField] private float movementDuration;
        /// <summary>
        /// Scales the drift for the explored material: at 0.5 it moves half as far as the hidden
        /// one over the same duration.
        /// </summary>
        [SerializeField] private float exploredDirectionFactor = 0.5f;
        [SerializeField] private float directionHorizontalMin = 1.0f;
        [SerializeField] private float directionHorizontalMax = 2.0f;
        [SerializeField] private float directionVerticalMin = 1.0f;
        [SerializeField] private float directionVerticalMax = 2.0f;
        /// <summary>
        /// Seconds for one tiling half-cycle, from the minimum to the maximum or back.
        /// </summary>
        [SerializeField] private int zoomDuration = 20;
        [SerializeField] private Vector2 zoomRange = new(0.1f, 0.2f);
        [SerializeField] private Vector2 rotationRange = new(-45.0f, 45.0f);
        [SerializeField] private Vector2 rotationDurationRange = new(100.0f, 200.0f);
        [SerializeField] private Vector2 rotationWaitRange = new(10.0f, 60.0f);

        /// <summary>
        /// Each restart replaces these sequences, so the fields hold the most recently started one,
        /// which OnEnter and OnExit play or pause.
        /// </summary>
        private Sequence _textureMovementSequence;
        private Sequence _textureZoomSequence;
        private Sequence _rotationSequence;

        private Material _hiddenMaterial;
        private Material _exploredMaterial;

        private MeshRenderer _meshRenderer;

        public override void OnUpdate()
        {
        }

        public override void OnEnter()
        {
            _textureMovementSequence.Play();
            _textureZoomSequence.Play();
            // The callback puts _hiddenMaterial, the instance that the offset and tiling tweens
            // change, onto the renderer.
            Mesh.EnableAndFadeInMaterial(0.3f, 1.0f, () =>
            {
                _meshRenderer.material = _hiddenMaterial;
            });
        }

        public override void OnExit()
        {
            _textureMovementSequence.Pause();
            _textureZoomSequence.Pause();
            Mesh.FadeOutMaterialAndDisable(0.3f);

            // Reset offset and tiling
            var material = _meshRenderer.material;
            // Copies the hidden material's current, tween-driven values rather than its starting
            // ones.
            material.mainTextureOffset = _hiddenMaterial.mainTextureOffset;
            material.mainTextureScale = _hiddenMaterial.mainTextureScale;
        }

        protected override void OnCreation()
        {
            // Material ids are resolved once here; Mesh is already set because FogView.Initialize
            // assigns it before calling OnCreation.
            _hiddenMaterial = hiddenMaterial.ToMaterial();
            _exploredMaterial = exploredMaterial.ToMaterial();
            _meshRenderer = Mesh.GetComponent<MeshRenderer>();

            // The zoom animation takes the hidden material's tiling at this point as its minimum.
            CreateMovementAnimation();
            CreateZoomAnimation();
        }

        private void CreateMovementAnimation()
        {
            _textureMovementSequence = null;

            // Each material gets its own random starting offset, so the two texture layers start
            // out of step.
            _hiddenMaterial.mainTextureOffset = new Vector2(
                Random.NonDeterministicRange(0, 100),
                Random.NonDeterministicRange(0, 100)
            );

            _exploredMaterial.mainTextureOffset = new Vector2(
                Random.NonDeterministicRange(0, 100),
                Random.NonDeterministicRange(0, 100)
            );

            StartMovement();

            // UniRx's AddTo on a GameObject disposes this when the mesh is destroyed; the lambda
            // reads the field at that moment, so it kills whichever movement sequence is current.
            new ActionDisposable(() => _textureMovementSequence.Kill()).AddTo(Mesh);
        }

        private void CreateZoomAnimation()
        {
            _textureZoomSequence = null;

            var minScale = _hiddenMaterial.mainTextureScale;
            // Example: a base tiling of (1, 1) with random draws of 0.15 and 0.12 gives a maximum
            // of (1.15, 1.12).
            var maxScale = new Vector2(
                minScale.x * (1 + zoomRange.GetRandomValue()),
                minScale.y * (1 + zoomRange.GetRandomValue())
            );

            // The local function captures scaleToMax and flips it on each completion, so the
            // tiling goes from minimum to maximum and back without end.
            var scaleToMax = true;
            StartZoom();

            new ActionDisposable(() => _textureZoomSequence.Kill()).AddTo(Mesh);
            return;

            void StartZoom()
            {
                _textureZoomSequence?.Kill();
                var scale = scaleToMax ? maxScale : minScale;

                _textureZoomSequence = DOTween.Sequence();
                _textureZoomSequence.Append(
                    _hiddenMaterial.DOTiling(scale, zoomDuration)
                ).SetEase(Ease.InOutSine);
                _textureZoomSequence.OnComplete(() =>
                {
                    // Ends the chain once the mesh is destroyed instead of building another
                    // sequence.
                    if (Mesh.IsDestroyed())
                    {
                        return;
                    }

                    scaleToMax = !scaleToMax;
                    StartZoom();
                });
                _textureZoomSequence.Play();
            }
        }

        private void CreateRotationAnimation()
        {
            _rotationSequence = null;

            StartRotation();

            new ActionDisposable(() => _rotationSequence.Kill()).AddTo(Mesh);
        }

        private void StartMovement()
        {
            _textureMovementSequence?.Kill();

            // Each axis gets a magnitude drawn from its min–max range and a random sign. For
            // example, magnitudes 1.5 and 1.2 with signs minus and plus give a hidden drift of
            // (-1.5, 1.2), and at factor 0.5 an explored drift of (-0.75, 0.6).
            var directionHorizontal = Random.NonDeterministicRange(directionHorizontalMin, directionHorizontalMax) 
                                      * (Random.NonDeterministicNextBool() ? 1 : -1);
            
            var directionVertical = Random.NonDeterministicRange(directionVerticalMin, directionVerticalMax) 
                                    * (Random.NonDeterministicNextBool() ? 1 : -1);

            var hiddenDirection = new Vector2(directionHorizontal, directionVertical);
            var exploredDirection = new Vector2(directionHorizontal, directionVertical) * exploredDirectionFactor;

            _textureMovementSequence = DOTween.Sequence();
            _textureMovementSequence.Append(
                    _hiddenMaterial.DOOffset(
                        _hiddenMaterial.mainTextureOffset + hiddenDirection,
                        movementDuration
                    )
                )
                .SetEase(Ease.InOutSine);
            // Inserting at time 0 runs the explored tween alongside the hidden one instead of
            // after it.
            _textureMovementSequence.Insert(
                    0,
                    _exploredMaterial.DOOffset(
                        _exploredMaterial.mainTextureOffset + exploredDirection,
                        movementDuration
                    )
                )
                .SetEase(Ease.InOutSine);
            // Each completion starts a new drift in a fresh random direction from the offset just
            // reached, unless the mesh has been destroyed.
            _textureMovementSequence.OnComplete(() =>
            {
                if (Mesh.IsDestroyed())
                {
                    return;
                }

                StartMovement();
            });
            _textureMovementSequence.Play();
        }

        private void StartRotation()
        {
            _rotationSequence?.Kill();

            _rotationSequence = DOTween.Sequence();
        
            var currentAngles = Mesh.transform.eulerAngles;
            var newAngles = new Vector3(
                currentAngles.x,
                currentAngles.y + rotationRange.GetRandomValue(),
                currentAngles.z
            );

            var duration = rotationDurationRange.GetRandomValue();
            _rotationSequence.Append(Mesh.transform.DORotate(newAngles, duration));
            _rotationSequence.AppendInterval(rotationWaitRange.GetRandomValue());
            _rotationSequence.OnComplete(() =>
            {
                if (Mesh.IsDestroyed())
                {
                    return;
                }

                StartRotation();
            });
            _rotationSequence.Play();
        }
    }
}
