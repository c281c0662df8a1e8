/*
 * Runs a colour wave across a string. Starting from letter 0, each tick colours one more letter.
 * Each coloured letter steps through the Colors table until it has been coloured for L + 1 ticks,
 * then returns to plain. The run ends after tick 2L, when all letters are plain again, and Start
 * may then be called anew.
 */
using UniRx;

namespace RALVALOR.Game.UI.Credits
{
    public class RainbowStringEffector : StringEffectorBase
    {
        private bool _started;
        
        public RainbowStringEffector(string unchangedValue, int changesPerSecond) : base(unchangedValue, -1, changesPerSecond)
        {
        }

        public override void Start()
        {
            if (_started)
                return;
            _started = true;
            var changes = UnchangedValue.Length;

            System.IDisposable subscription = null;
            subscription = GetIndexes().Subscribe(count =>
            {
                if (count > changes * 2)
                {
                    _started = false;
                    subscription.Dispose();
                    return;
                }
                
                var value = string.Empty;
                for (var i = 0; i < UnchangedValue.Length; i++)
                {
                    var letter = UnchangedValue[i];
                    // Letter i is coloured while i <= count <= i + L. Example with L = 3: at count
                    // 2, letters 0, 1 and 2 use Colors[2], Colors[1] and Colors[0]; at count 5,
                    // only letter 2 is coloured, with Colors[3].
                    if (i > count || count - i > changes)
                        value += letter;
                    else
                    {
                        // The index wraps modulo the twelve-entry table, so a letter coloured
                        // longer than twelve ticks repeats colours.
                        var color = Colors[(count - i) % Colors.Length];
                        value += $"<color={color}>{letter}</color>";
                    }
                }

                Property.Value = value;
            });
        }

        private static readonly string[] Colors =
        {
            "#ff0000",
            "#ff8000",
            "#ffff00",
            "#80ff00",
            "#00ff00",
            "#00ff80",
            "#00ffff",
            "#0080ff",
            "#0000ff",
            "#8000ff",
            "#ff00ff",
            "#ff0080"
        };
    }
}
