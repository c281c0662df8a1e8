/*
 * Fills the credits scroll view. For each entry it finds the child named by the entry's element
 * name, then writes the title into its label and the name into its value label.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Credits
{
    public class CreditsView : View<CreditsViewModel>
    {
        [Q("body")] private ScrollView _body;

        public override IDisposable Bind(CreditsViewModel viewModel)
        {
            // Keeps the scroll view pinned to the bottom. The subscription is tied to this view.
            _body.AlwaysScrollToBottom().AddTo(this);
            
            foreach (var entry in viewModel.Entries)
            {
                var container = _body.Q(entry.ElementName);
                // Every entry needs a matching element in the layout. A missing one stops binding
                // with an exception.
                if (container == null)
                    throw new System.Exception("Can not find element with name " + entry.ElementName);
                container.Q<Label>("label").text = entry.Title;
                container.Q<Label>("value").text = entry.Name;
            }

            return this;
        }
    }
}
