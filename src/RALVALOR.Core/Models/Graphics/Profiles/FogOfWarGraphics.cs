/*
 * Holds the colors of hidden and explored map areas in the effective profile, starting as black
 * and white. Each color has one stream that gives its present value once and another that gives
 * only later changes, so a view needs both to stay in step.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Models.Graphics.Profiles
{
    public class FogOfWarGraphics
    {
        internal GraphicsValue<Color> HiddenColor { get; } = new(Color.black);

        internal GraphicsValue<Color> ExploredColor { get; } = new(Color.white);

        public IObservable<Color> OnHiddenColorInitializedAsObservable() => HiddenColor.OnInitializedAsObservable();

        public IObservable<Color> OnHiddenColorChangedAsObservable() => HiddenColor.OnChangedAsObservable();

        public IObservable<Color> OnExploredColorInitializedAsObservable() => ExploredColor.OnInitializedAsObservable();

        public IObservable<Color> OnExploredColorChangedAsObservable() => ExploredColor.OnChangedAsObservable();
    }
}
