/*
 * Shows a building's localized description in a single label, or hides the whole section when the
 * view model reports none. The text is set once per Bind.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Description
{
    using System;
    using UniRx;
    using UnityEngine.UIElements;
    
    public class DescriptionView : View<DescriptionViewModel>
    {
        private Label _descriptionLabel;
        
        protected override void Initialize()
        {
            _descriptionLabel = TemplateRoot.Q<Label>("description");
        }

        public override IDisposable Bind(DescriptionViewModel viewModel)
        {
            if (viewModel.HasDescription)
            {
                TemplateRoot.style.display = DisplayStyle.Flex;
                
                // Description is read only in this branch, so localization runs only for buildings
                // that have a description.
                _descriptionLabel.text = viewModel.Description;
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }

            return this;
        }
    }
}
