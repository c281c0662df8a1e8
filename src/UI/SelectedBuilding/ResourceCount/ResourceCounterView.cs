/*
 * Shows a resource-counting building's original and current counts with the icon of its resource
 * type, or hides itself for other buildings.
 */
using System;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.ResourceCount
{
    public class ResourceCounterView : View<ResourceCounterViewModel>
    {
        [Q("resource-icon")] private VisualElement _resourceIcon;
        [Q("total")] private Label _totalLabel;
        [Q("current")] private Label _currentLabel;
        
        public override IDisposable Bind(ResourceCounterViewModel viewModel)
        {
            if (viewModel.HasResourceCounter)
            {
                _totalLabel.Bind(viewModel.Original).AddTo(this);
                _currentLabel.Bind(viewModel.Current).AddTo(this);
                
                // Any earlier class with the "icon--resource-" prefix is removed before the new
                // one is added. After a bind, the icon therefore carries only the current
                // building's resource class and does not pile up classes.
                _resourceIcon.RemoveFromClassList(className => className.StartsWith("icon--resource-"));
                _resourceIcon.AddToClassList(viewModel.ResourceIconClassName);                
                
                TemplateRoot.style.display = DisplayStyle.Flex;
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }
            
            return this;
        }
    }
}
