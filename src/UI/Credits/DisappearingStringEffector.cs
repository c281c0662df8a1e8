/*
 * Makes a string's letters vanish one at a time in random order and then reappear, one step per
 * tick of the base counter. Each step is published through Property as rich text.
 */
using System.Linq;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Game.UI.Credits
{
    public class DisappearingStringEffector : StringEffectorBase
    {
        private bool _started;
        
        public DisappearingStringEffector(string unchangedValue, int changesPerSecond) : base(unchangedValue, -1, changesPerSecond)
        {
        }

        public override void Start()
        {
            if (_started)
                return;
            _started = true;
            
            // A shuffled permutation of 0..Length-1. Each letter's value is the tick at which it
            // hides, and that value plus Length is the tick at which it shows again.
            var disappearingOrder = Enumerable.Range(0, UnchangedValue.Length).ToList().Shuffle().ToArray();

            System.IDisposable subscription = null;
            subscription = GetIndexes().Subscribe(count =>
            {
                // With length L the run covers ticks 0 through 2L, then stops and allows Start
                // again. The last published value shows every letter.
                if (count > UnchangedValue.Length * 2)
                {
                    _started = false;
                    subscription.Dispose();
                    return;
                }

                var value = string.Empty;
                // Example with L = 3 and order [2,0,1]: tick 0 hides letter 1, tick 1 shows only
                // letter 0, tick 2 hides all, tick 3 shows letter 1, tick 4 shows letters 1 and 2,
                // and tick 5 shows all.
                var appearing = count < UnchangedValue.Length;
                for (var i = 0; i < UnchangedValue.Length; i++)
                    if ((appearing && disappearingOrder[i] > count) || disappearingOrder[i] <= count - UnchangedValue.Length)
                        value += UnchangedValue[i];
                    else
                        value += $"<alpha=#00>{UnchangedValue[i]}<alpha=#FF>";

                Property.Value = value;
            });
        }
    }
}
