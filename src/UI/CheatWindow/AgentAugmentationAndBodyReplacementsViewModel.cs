/*
 * Turns a cheat toggle into modifications in a boolean modification set, all keyed by this class's
 * type object, and exposes the on/off state as a reactive flag. The initial state is read once at
 * construction; after that only Toggle updates the flag.
 */
using System;
using System.Linq;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Game.UI.CheatWindow
{
    public class AgentAugmentationAndBodyReplacementsViewModel
    {
        private readonly IBoolModifications _modifications;
        private readonly IReactiveProperty<bool> _enabled;
        /// <summary>
        /// The type object is the key passed to Enable, Remove and FindAllById, so every instance
        /// of this view model shares one key.
        /// </summary>
        private readonly object _id = typeof(AgentAugmentationAndBodyReplacementsViewModel);

        public AgentAugmentationAndBodyReplacementsViewModel(IBoolModifications modifications, string toggleText)
        {
            _modifications = modifications;
            // Underscores become spaces, e.g. "Body_Replacements" is shown as "Body Replacements".
            ToggleText = toggleText.Replace("_", " ");
            _enabled = new ReactiveProperty<bool>(_modifications.FindAllById(_id).Any());
        }

        public string ToggleText { get; }

        public void Toggle(bool value)
        {
            if (value)
            {
                _modifications.Enable(_id);
            }
            else
            {
                _modifications.Remove(_id);
            }

            // Set after the modification call, so subscribers see the new value only once the
            // modification state has changed.
            _enabled.Value = value;
        }

        public IObservable<bool> Enabled => _enabled;
    }
}
