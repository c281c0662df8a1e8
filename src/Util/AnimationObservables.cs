/*
 * Builds endless per-frame Vector2 streams from Perlin noise, suited to scale wobbles and small
 * position drifts. Each method draws its random offsets once, when it is called, and then samples
 * noise along the diagonal of the noise field at the caller-supplied time multiplied by frequency
 * or speed. The time source is read on every frame, so pausing or rescaling it changes the
 * animation directly.
 */
using System;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Util
{
  public static class AnimationObservables
  {
    public static IObservable<Vector2> UniformScaleAnimationObservable(Func<float> timeFunc, float minScale, float maxScale, float frequency)
    {
      // Drawn once per call, so two observables created with the same arguments still follow
      // different noise paths.
      var randomOffset = UnityEngine.Random.Range(-100f, 100f);
      return Observable.EveryUpdate().Select(_ =>
      {
        var time = timeFunc() * frequency;
        // PerlinNoise gives roughly 0..1, and Lerp clamps that to 0..1; for example, minScale 0.9
        // and maxScale 1.1 with noise 0.25 give a scale of 0.95.
        var perlinTime = Mathf.PerlinNoise(time + randomOffset, time + randomOffset);
        var scale = Mathf.Lerp(minScale, maxScale, perlinTime);
        return new Vector2(scale, scale);
      });
    }
    
    public static IObservable<Vector2> NonUniformScaleAnimationObservable(Func<float> timeFunc, float minScale, float maxScale, float frequency)
    {
      var randomXOffset = UnityEngine.Random.Range(-100f, 100f);
      // Separate offsets let X and Y scale independently, which stretches the shape instead of
      // scaling it uniformly.
      var randomYOffset = UnityEngine.Random.Range(-100f, 100f);
      return Observable.EveryUpdate().Select(_ =>
      {
        var time = timeFunc() * frequency;
        var perlinTimeX = Mathf.PerlinNoise(time + randomXOffset, time + randomXOffset);
        var perlinTimeY = Mathf.PerlinNoise(time + randomYOffset, time + randomYOffset);
        var scaleX = Mathf.Lerp(minScale, maxScale, perlinTimeX);
        var scaleY = Mathf.Lerp(minScale, maxScale, perlinTimeY);
        return new Vector2(scaleX, scaleY);
      });
    }
    
    public static IObservable<Vector2> MoveAroundRadius(Func<float> timeFunc, float radius, float speed)
    {
      var xOffset = UnityEngine.Random.Range(-100f, 100f);
      var yOffset = UnityEngine.Random.Range(-100f, 100f);
      return Observable.EveryUpdate().Select(_ =>
      {
        var time = timeFunc() * speed;
        var perlinTimeX = Mathf.PerlinNoise(time + xOffset, time + xOffset);
        var perlinTimeY = Mathf.PerlinNoise(time + yOffset, time + yOffset);
        // Centering the noise around zero keeps the offset within about half the radius on each
        // axis, so a radius of 2 gives values of about ±1.
        var x = perlinTimeX - .5f;
        var y = perlinTimeY - .5f;
        return new Vector2(x, y) * radius;
      });
    }
  }
}
