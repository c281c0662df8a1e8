/*
 * For each element with the transition-cycle class, builds an ordered list of state classes
 * transition-cycle-state-1 to transition-cycle-state-N and starts AddTransitionCycle with them on
 * the next frame. Both the frame callback and the cycle it creates are added to the returned
 * disposable.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class TransitionCycleInitializer
	{
		public static IDisposable Initialize(VisualElement visualElement)
		{
			var disposables = new CompositeDisposable();
			var builder = visualElement.Query();
			builder = builder.Class("transition-cycle");

			foreach (var element in builder.Build())
			{
				// Two states by default unless a class such as transition-cycle-count-4 sets N;
				// the first matching class wins, so count-4 gives state-1 through state-4, and
				// count-0 gives an empty list.
				var numberOfCycles = 2;

				foreach (var @class in element.GetClasses())
				{
					var match = Regex.Match(@class, @"^transition-cycle-count-(\d+)");
					
					if (match.Success)
					{
						numberOfCycles = int.Parse(match.Groups[1].Value);
						break;
					}
				}
				
				var cycles = Enumerable.Range(1, numberOfCycles)
					.Select(i => $"transition-cycle-state-{i}")
					.ToArray();
				
				element
					.DoOnNextFrame(e => { e.AddTransitionCycle(cycles).AddTo(disposables); })
					.AddTo(disposables);
			}

			return disposables;
		}
	}
}
