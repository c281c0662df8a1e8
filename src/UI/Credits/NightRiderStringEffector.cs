/*
 * Sweeps a highlight back and forth across a string, publishing rich text in which one letter and
 * its two neighbours are coloured. Each tick of the base counter moves the sweep. After two full
 * round trips the plain string is published and Start may run again.
 */
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.Credits
{
    public class NightRiderStringEffector : StringEffectorBase
    {
        private bool _started;

        public NightRiderStringEffector(string unchangedValue, int changesPerSecond) : base(unchangedValue, -1, changesPerSecond)
        {
        }

        public override void Start()
        {
            if (_started)
                return;
            _started = true;
            var numberOfLeds = UnchangedValue.Length;

            System.IDisposable subscription = null;
            subscription = GetIndexes().Subscribe(count =>
            {
                if (count > numberOfLeds * 4)
                {
                    Property.Value = UnchangedValue;
                    _started = false;
                    subscription.Dispose();
                    return;
                }
                
                // traveled runs from 0 up to N and then folds back down. For example, N = 5 and
                // count 7 give 7 % 10 = 7, which folds to 3.
                var traveled = count % (numberOfLeds * 2);
                if (traveled > numberOfLeds)
                    traveled = 2 * numberOfLeds - traveled;
                // Cosine easing maps traveled 0..N onto index 0..N and slows near the ends. With N
                // = 10, traveled 2 gives (1 - cos 0.2π)/2·10 ≈ 0.95, which rounds to 1, and
                // traveled 5 gives 5. At traveled N the index is N, one past the last letter, so
                // only letter N-1 lights up, as a neighbour.
                var active = Mathf.RoundToInt((1 - Mathf.Cos(((float) traveled / numberOfLeds) * Mathf.PI)) / 2 * numberOfLeds);
                var value = string.Empty;
                for (var i = 0; i < numberOfLeds; i++)
                {
                    var letter = UnchangedValue[i];
                    // The active letter takes the first colour and its direct neighbours take the
                    // second. All other letters stay plain.
                    if (i == active)
                        value += $"<color=#9D3D24>{letter}</color>";
                    else if (i + 1 == active || i - 1 == active)
                        value += $"<color=#EB5748>{letter}</color>";
                    else
                        value += letter;
                }

                Property.Value = value;
            });
        }
    }
}
