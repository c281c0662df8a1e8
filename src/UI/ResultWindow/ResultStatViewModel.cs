/*
 * Immutable label/value pair for one row of the result window's statistics list.
 */
#nullable enable

namespace RALVALOR.Game.UI.ResultWindow
{
    public class ResultStatViewModel
    {
        public ResultStatViewModel(string label, string value)
        {
            Label = label;
            Value = value;
        }

        public string Label {get;}
        public string Value {get;}
    }
}
