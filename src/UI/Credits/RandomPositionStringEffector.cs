/*
 * Scrambles a string through a random sequence of letter swaps, then undoes them in reverse order
 * so the text ends in its original form. Start draws M = Duration × ChangesPerSecond / 2 swap
 * pairs. Each tick rebuilds the string from the unchanged value by applying the first count swaps.
 */
using System.Linq;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Game.UI.Credits
{
    public class RandomPositionStringEffector : StringEffectorBase
    {
        private bool _started;

        public RandomPositionStringEffector(string unchangedValue, int duration, int changesPerSecond) : base(unchangedValue, duration, changesPerSecond)
        {
        }

        public override void Start()
        {
            if (_started)
                return;
            _started = true;
            
            // This is integer division. Duration 4 at 5 changes per second gives M = 10, which
            // means 20 ticks, about four seconds. An odd product rounds down.
            var mutationCount = Duration * ChangesPerSecond / 2;
            var fromMutations = Enumerable.Range(0, mutationCount).Select(_ => Random.Range(0, UnchangedValue.Length)).ToArray();
            var toMutations = Enumerable.Range(0, mutationCount).Select(_ => Random.Range(0, UnchangedValue.Length)).ToArray();

            System.IDisposable subscription = null;
            subscription = GetIndexes().Subscribe(count =>
            {
                if (count > fromMutations.Length * 2)
                {
                    _started = false;
                    subscription.Dispose();
                    return;
                }
                
                var value = UnchangedValue;
                for (var i = 0; i < count; i++)
                {
                    // For i >= M, the mirrored index 2M - i - 1 replays swaps M-1 down to 0. A
                    // swap is its own inverse, so with M = 2, count 3 applies swaps 0, 1, 1
                    // (leaving only swap 0), and count 4 applies 0, 1, 1, 0, which restores the
                    // text.
                    var from = i < fromMutations.Length ? fromMutations[i] : fromMutations[2 * fromMutations.Length - i - 1];
                    var to = i < toMutations.Length ? toMutations[i] : toMutations[2 * toMutations.Length - i - 1];
                    var chars = value.ToCharArray();
                    chars[from] = value[to];
                    // Both letters are read from value before either is written, so from == to
                    // leaves the string unchanged.
                    chars[to] = value[from];
                    value = new string(chars);
                }

                Property.Value = value;
            });
        }
    }
}
