/*
 * Runs loading work spread across frames. While it is marked as loading, it queues both actions
 * and coroutine-style enumerators, and LoadAll steps through them, waiting for the next frame once
 * about 4 ms have passed. When it is marked as done, plain actions run at once and enumerators are
 * rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RALVALOR.Core.Util.Logging;
using Cysharp.Threading.Tasks;

namespace RALVALOR.Game.Loading {
	public class AsyncLoadingService : IAsyncLoadingService {
		private const int MinimumTimeSpentLoadingPerFrameInMilliseconds = 4;

		/// <summary>
		/// This non-generic queue holds both Action and IEnumerator items, and AllActions tells
		/// them apart by type when it dequeues them.
		/// </summary>
		private readonly Queue _actions = new Queue();

		private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(AsyncLoadingService));
		private LoadingStatus _status = LoadingStatus.Done;

		public void SetLoading() {
			_status = LoadingStatus.Loading;
		}

		public void SetDone() {
			_status = LoadingStatus.Done;
		}

		public void Enqueue(Action action) {
			if (_status == LoadingStatus.Done) {
				action();
			}
			else {
				_actions.Enqueue(action);
			}
		}

		public void Enqueue(IEnumerator enumerator) {
			if (_status == LoadingStatus.Done) {
				throw new ArgumentException($"Can not add async action when status is {LoadingStatus.Done}");
			}

			_actions.Enqueue(enumerator);
		}

		public async UniTask LoadAll() {
			await ExecuteAllActions();
		}

		private async UniTask ExecuteAllActions() {
			if (_actions.Count == 0) return;

			var stopwatch = Stopwatch.StartNew();
			var totalTimeStopwatch = Stopwatch.StartNew();
			var numberOfFrames = 1;
			var frameTimes = new List<long>();

			while (_actions.Count > 0) {
				var allActions = AllActions;
				while (allActions.MoveNext()) {
					// Keeps stepping within the current frame until at least 4 ms have passed. The
					// check runs only after each step, so one long step can go over the budget.
					if (stopwatch.ElapsedMilliseconds < MinimumTimeSpentLoadingPerFrameInMilliseconds) continue;

					stopwatch.Stop();
					frameTimes.Add(stopwatch.ElapsedMilliseconds);
					await UniTask.NextFrame();
					numberOfFrames++;
					stopwatch.Restart();
				}
			}

			totalTimeStopwatch.Stop();
			// DefaultIfEmpty stops Average and Max from throwing when no frame break happened, and
			// it reports 0 in that case.
			Logger.LogDebug($"Loading done in {totalTimeStopwatch.ElapsedMilliseconds}ms in {numberOfFrames} Frames (avg = {frameTimes.DefaultIfEmpty().Average():0.0}ms, max = {frameTimes.DefaultIfEmpty().Max():0.0}ms)");
		}

		private IEnumerator AllActions {
			get {
				while (_actions.Count > 0) {
					var action = _actions.Dequeue();

					// A plain action counts as one step. An enumerator counts as one step per
					// MoveNext, so a long one can be spread over several frames.
					switch (action) {
						case Action simpleAction:
							simpleAction();
							yield return null;
							break;

						case IEnumerator enumerables: {
							while (enumerables.MoveNext()) {
								yield return null;
							}

							break;
						}
					}
				}
			}
		}
	}
}
