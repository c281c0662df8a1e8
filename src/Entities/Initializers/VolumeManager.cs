/*
 * Sets the weights of rendering Volumes from the effective graphics profile and from the camera's
 * strategy view. Initialize is called by Zenject as an IInitializable and sets up three
 * subscriptions. Initial weights from the profile are applied at once. Later changes are tweened
 * linearly from the current weight. strategyViewVolume fades in or out when strategy view starts
 * or ends.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using DG.Tweening;
using RALVALOR.Core.Models.Graphics;
using RALVALOR.Core.Models.Graphics.Profiles.Volumes;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Camera;
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using Zenject;
using Enums = RALVALOR.Core.Util.Enums;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game.Entities.Initializers
{
  public class VolumeManager : MonoBehaviour, IInitializable
  {
    private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(VolumeManager));

    [Inject] private IGraphicsProfilesService _graphicsProfilesService;
    [Inject] private ICameraController _cameraController;

    [SerializeField] private Volume dayVolume;
    [SerializeField] private Volume nightVolume;
    [SerializeField] private Volume eclipseVolume;
    [SerializeField] private Volume plagueVolume;
    [SerializeField] private Volume cataclysmVolume;

    [SerializeField, Header("Strategy view")]
    private Volume strategyViewVolume;

    [SerializeField] private float transitionDuration;

    public void Initialize()
    {
      // Merge folds one stream per VolumeId into a single stream of (id, weight) pairs, so one
      // handler serves all five volumes.
      Enums.GetValues<VolumeId>()
        .Select(volumeId => _graphicsProfilesService.EffectiveProfile.Volumes.GetFor(volumeId)
          .OnVolumeInitializedAsObservable()
          .Select(weight => Tuple.Create(volumeId, weight)))
        .Merge()
        .Subscribe(
          tuple =>
          {
            var (volumeId, weight) = tuple;

            Logger.LogDebug($"Initializing volume {volumeId} weight with {weight}");

            GetVolume(tuple.Item1).weight = weight;
          })
        .AddToScene();

      Enums.GetValues<VolumeId>()
        .Select(volumeId =>
          _graphicsProfilesService.EffectiveProfile.Volumes.GetFor(volumeId)
            .OnVolumeChangedAsObservable()
            .Select(weight => Tuple.Create(volumeId, weight)))
        .Merge()
        .Subscribe(
          tuple =>
          {
            var (volumeId, weight) = tuple;

            var volume = GetVolume(volumeId);
            // Changes under 0.01 are skipped, so a repeated value does not start a new tween, e.g.
            // 0.505 against a current 0.5 is dropped.
            if (Mathf.Abs(weight - volume.weight) < 0.01f)
            {
              return;
            }

            Logger.LogDebug($"Updating volume {volumeId} weight from {volume.weight} to {weight}");

            // The tween runs for a fixed 20 seconds, not transitionDuration. The getter reads the
            // weight when the tween starts, so the fade begins wherever the volume currently is.
            var sequence = DOTween.Sequence();
            sequence.Append(
              DOTween.To(() => volume.weight, value => volume.weight = value, weight, 20)
                .SetEase(Ease.Linear));
            sequence.Play();
          })
        .AddToScene();

      // StartWith(false) drives the strategy volume to weight 0 at startup, before any camera
      // event arrives.
      _cameraController.OnStrategyViewStartChangedAsObservable()
        .StartWith(false)
        .Subscribe(
          inStrategyView =>
          {
            var volume = strategyViewVolume;
            var weight = inStrategyView ? 1f : 0f;

            var sequence = DOTween.Sequence();
            // SetUpdate(true) makes the fade ignore Time.timeScale, so it still runs when the time
            // scale is 0. InExpo keeps the weight near its start until late in the transition.
            sequence.Append(
              DOTween.To(() => volume.weight, value => volume.weight = value, weight,
                  transitionDuration)
                .SetEase(Ease.InExpo))
              .SetUpdate(true);
            sequence.Play();
          })
        .AddToScene();
    }

    /// <summary>
    /// Only the five id-driven volumes are mapped here; strategyViewVolume is set only by the
    /// camera subscription. Any other id throws inside the subscription handler.
    /// </summary>
    private Volume GetVolume([NotNull] VolumeId volumeId)
    {
      return volumeId switch
      {
        VolumeId.Day      => dayVolume,
        VolumeId.Night    => nightVolume,
        VolumeId.Eclipse  => eclipseVolume,
        VolumeId.Plague   => plagueVolume,
        VolumeId.Cataclysm => cataclysmVolume,
        _                 => throw new ArgumentOutOfRangeException(nameof(volumeId), volumeId, null)
      };
    }
  }
}
