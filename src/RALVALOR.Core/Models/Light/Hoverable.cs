/*
 * Holds a hover flag in a reactive property, so subscribers first receive the current value and
 * then each change.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Light
{
    public class Hoverable : IHoverable
    {
        private readonly ReactiveProperty<bool> _hovered = new(false);

        public bool Hovered
        {
            get => _hovered.Value;
            set => _hovered.Value = value;
        }

        public IObservable<bool> OnHoveredStateChanged()
        {
            return _hovered;
        }
    }
}
