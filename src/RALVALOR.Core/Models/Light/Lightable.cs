/*
 * Holds one tile's light level and pushes each new value to subscribers through a Subject. The
 * Subject replays nothing, so a new subscriber hears only later changes.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Light
{
    public class Lightable : ILightable
    {
        private readonly Subject<int> _lightChanged = new();
        private int _lightIntensity;

        public int LightIntensity
        {
            get => _lightIntensity;
            set
            {
                // Equal values are dropped, so rewriting the level every tick notifies only real
                // changes.
                if (_lightIntensity == value)
                {
                    return;
                }

                _lightIntensity = value;
                _lightChanged.OnNext(value);
            }
        }

        public IObservable<int> OnLightChangedAsObservable()
        {
            return _lightChanged;
        }
    }
}
