/*
 * Runs the world simulation on its own named thread, one step per request. A caller starts the
 * thread, then calls Tick, which sets a flag that the thread polls every millisecond; the thread
 * runs the world service's tick, records how long it took, publishes that to a shared static
 * stream and sets IsDone. Stop only sets a flag, so the loop ends after any step in progress.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RALVALOR.Core;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Game.Audio;
using UniRx;
using Unity.Profiling;
using UnityEngine;
using Zenject;
using Logger = RALVALOR.Core.Util.Logging.Logger;

namespace RALVALOR.Game
{
  public class WorldTask
  {
    private static readonly ISubject<float> TickDuration = new Subject<float>();
    private static float _lastTickDuration = -1;
    
    private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(WorldTask));
    private static readonly ProfilerMarker TickMarker = new("RALVALOR.Tick");

    /// <summary>
    /// Averages each block of four durations; StartWith uses _lastTickDuration as read when the
    /// property is accessed, -1 before any tick.
    /// </summary>
    public static IObservable<float> AverageTickTime => TickDuration.Buffer(4).Select(durations => durations.Average())
      .StartWith(_lastTickDuration);

    private readonly IWorldService _worldService;
    private readonly ITickService _tickService;
    private readonly Thread _thread;
    private readonly Stopwatch _tickStopwatch = new();
    
    private bool _tick;
    private bool _stop;
    
    [Inject]
    public WorldTask(IWorldService worldService, ITickService tickService)
    {
      _worldService = worldService;
      _tickService = tickService;
      _thread = new Thread(DoTick)
      {
        Name = "RALVALOR.Tick"
      };
    }
    
    public void Start()
    {
      _thread.Start();
    }

    public void Stop()
    {
      _stop = true;
    }

    public void Tick()
    {
      // Cleared before the flag is raised so a caller never sees the previous step's true.
      IsDone = false;
      _tickStopwatch.Restart();
      _tick = true;
    }

    public bool IsDone { get; private set; }

    private void DoTick()
    {
      while (!_stop)
      {
        if (!_tick)
        {
          Thread.Sleep(1);
          continue;
        }

        // Cleared before the work, so a Tick call made during this step queues one more.
        _tick = false;
          
        var stopwatch = new Stopwatch();
        stopwatch.Start();
        using (TickMarker.Auto())
        {
          _worldService.DoTick();
        }
        stopwatch.Stop();

        if (GameSettings.SimulateSlowDevice)
        {
          // With a 50 ms tick time the floor is 75 ms; after 20 ms it sleeps 55 ms, and the
          // recorded duration then counts from the Tick call. At or past the floor, the previous
          // duration is published again.
          if (_tickStopwatch.ElapsedMilliseconds < TickTimeMillis * 1.5f)
          {
            Thread.Sleep((int)(1.5f * TickTimeMillis - _tickStopwatch.ElapsedMilliseconds));
            _lastTickDuration = _tickStopwatch.ElapsedMilliseconds;
          }
        }
        else
        {
          _lastTickDuration = stopwatch.ElapsedMilliseconds;
        }
        TickDuration.OnNext(_lastTickDuration);
        IsDone = true;
      }
    }
    
    private float TickTimeMillis => _tickService.Tick.TickTime * 1000f;
  }
}
