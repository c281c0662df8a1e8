/*
 * Supplies the debug window with display strings, each an observable of the service or engine
 * value it reports. Per-frame metrics sample once per update and average in batches of 60, showing
 * the first sample at once and then updating every 60 frames; metrics backed by a negative
 * placeholder show "-". Tick time is colored by its ratio to the tick length. The cursor type
 * comes from the UI service's hover flags. Autosave starts a world save without waiting for it.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Run;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using RALVALOR.Game.Cheats;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.DebugWindow
{
    public class DebugWindowViewModel
    {
        private readonly IPositionService _positionService;
        private readonly IUIService _uiService;
        private readonly ISaveGameService _saveGameService;
        private readonly ISaveGameStorage _saveGameStorage;
        private readonly ITickService _tickService;
        private readonly IWorldSaveGameService _worldSaveGameService;
        private readonly CheatSaveGames _cheatSaveGames;
        private readonly IRunService _runService;

        public DebugWindowViewModel(ITickService tickService, IPositionService positionService, IUIService uiService, ISaveGameService saveGameService, ISaveGameStorage saveGameStorage,
            IWorldSaveGameService worldSaveGameService, CheatSaveGames cheatSaveGames, IRunService runService)
        {
            _positionService = positionService;
            _uiService = uiService;
            _saveGameService = saveGameService;
            _saveGameStorage = saveGameStorage;
            _tickService = tickService;
            _worldSaveGameService = worldSaveGameService;
            _cheatSaveGames = cheatSaveGames;
            _runService = runService;
        }

        /// <summary>
        /// Flags are checked in order UI, agent, building, place building, caravan, world UI,
        /// locust hive, and the first true one wins; with none set the text is empty. It is
        /// recomputed only when the service signals an over-UI change.
        /// </summary>
        public IObservable<string> CursorType => _uiService.OnMouseIsOverUIChangedAsObservable()
            .Select(_ => !_uiService.MouseIsOverUI ? !_uiService.MouseIsOverAgent ? (!_uiService.MouseIsOverBuilding ? !_uiService.MouseIsOverPlaceBuilding ? !_uiService.MouseIsOverCaravan ? !_uiService.MouseIsOverWorldUI ? !_uiService.MouseIsOverLocustHive ? "" : "Locust Hive" : "WorldUI" : "Caravan" : "Place Building" : "Building") : "Agent" : "UI");

        public void OpenSaveGameDir()
        {
        }

        public void Autosave()
        {
            // Forget starts the save without awaiting it, so Autosave returns before the save
            // finishes.
            AutoSave().Forget();

            return;

            async UniTaskVoid AutoSave()
            {
                await _worldSaveGameService.Save(true);
            }
        }


        public IDisposable CopyToEditor()
        {
            return Disposable.Empty;
        }

        public IObservable<bool> CopyToEditorEnabled => Observable.Return(false);

        public bool CopyToEditorDisplay => false;

        /// <summary>
        /// Any status other than the three handled throws; Loaded shows the saved round converted
        /// to a day.
        /// </summary>
        public IObservable<string> SaveGame => _saveGameService.Status.Select(status => status switch
        {
            SaveGameStatus.None => "-",
            SaveGameStatus.NoSavesPresent => "Last: None",
            SaveGameStatus.Loaded => $"Last: Day {_saveGameService.SaveGame.GameData.tick.Round.ToDay()}",
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        });

        public IObservable<string> CursorPosition => _positionService.OnPositionHoveredAsObservable().Select(p => p.ToString());

        public string TargetFPS => $"Target: {Application.targetFrameRate}";

        /// <summary>
        /// Re-read every frame; the hh specifier shows only the hours part of the span, not whole
        /// days.
        /// </summary>
        public IObservable<string> Runtime =>
            Observable
                .EveryUpdate()
                .Select(_ => _runService.Run.RunPlayTimeInSeconds)
                .Select(value => $"{TimeSpan.FromSeconds(value):hh\\:mm\\:ss}");

        /// <summary>
        /// Example: frame rates alternating 50 and 70 over a batch average to 60 and floor to "60".
        /// </summary>
        public IObservable<string> AverageFPS => Observable.EveryUpdate().Select(_ => FPS).Buffer(60).Select(values => values.Average()).StartWith(FPS).Select(Mathf.FloorToInt).Select(value => $"{value}");

        /// <summary>
        /// FrameTime is -1, so 1 / FrameTime is -1, floors to -1 and shows "-".
        /// </summary>
        public IObservable<string> MaxFPS => Observable.EveryUpdate().Select(_ => 1 / FrameTime).Buffer(60).Select(values => values.Average()).StartWith(1 / FrameTime).Select(Mathf.FloorToInt).Select(value => value == -1 ? "-" : $"{value}");

        /// <summary>
        /// RenderTime is -1, so the average stays negative and shows "-"; a non-negative value in
        /// seconds would show as milliseconds with one decimal.
        /// </summary>
        public IObservable<string> AveragesRenderTime => Observable.EveryUpdate().Select(_ => RenderTime).Buffer(60).Select(values => values.Average()).StartWith(RenderTime).Select(value => value >= 0 ? $"{value * 1000:0.0} ms" : "-");

        public IObservable<string> AverageDrawCalls => Observable.EveryUpdate().Select(_ => DrawCalls).Buffer(60).Select(values => (float)values.Average()).StartWith(DrawCalls).Select(Mathf.FloorToInt).Select(value => value >= 0 ? $"{value}" : "-");

        /// <summary>
        /// Ratios up to 0.75 of the tick length show green, up to 1 orange, above that red; with a
        /// 100 ms tick, a 50 ms average is green and 250 ms is red.
        /// </summary>
        public IObservable<string> AverageTickTime => WorldTask.AverageTickTime.Select(averageTickTime =>
        {
            var tickTime = Mathf.CeilToInt(_tickService.Tick.TickTime * 1000);
            var value = $"{Mathf.CeilToInt(averageTickTime)} ms / {tickTime} ms";

            if (averageTickTime / tickTime <= 0.75f)
            {
                return value.ToGreen();
            }

            return averageTickTime / tickTime <= 1f ? value.ToOrange() : value.ToRed();
        });

        /// <summary>
        /// Uses the unscaled delta, so a paused or slowed game time does not change it.
        /// </summary>
        private float FPS => 1.0f / Time.unscaledDeltaTime;

        private int DrawCalls => -1;

        private float RenderTime => -1;
        private float FrameTime => -1;
    }
}
