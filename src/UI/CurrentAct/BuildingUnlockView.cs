/*
 * Builds a small UI Toolkit element for one building unlock: a background holding an icon, then a
 * name label, each given an element name and a matching USS class. Bind fills the tooltip, icon
 * class and label text from the view model and returns the view itself as the disposable.
 */
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.CurrentAct
{
    public class BuildingUnlockView : View<BuildingUnlockViewModel>
    {
        private readonly Label _name;
        private readonly VisualElement _icon;

        public BuildingUnlockView()
        {
            TemplateRoot = new VisualElement { name = "building-unlock" };
            TemplateRoot.AddToClassList("building-unlock");

            VisualElement background = new()
            {
                name = "building-unlock-background"
            };
            background.AddToClassList("building-unlock-background");

            _icon = new VisualElement()
            {
                name = "building-icon"
            };
            _icon.AddToClassList("building-icon");

            background.Add(_icon);
            TemplateRoot.Add(background);

            _name = new Label()
            {
                name = "building-unlock-name"
            };
            _name.AddToClassList("building-unlock-name");
            TemplateRoot.Add(_name);
        }

        public override System.IDisposable Bind(BuildingUnlockViewModel viewModel)
        {
            TemplateRoot.BindTooltip(viewModel.Description, false);
            // The icon's look comes only from the USS class named by the view model; no image is
            // set in code.
            _icon.AddToClassList(viewModel.ClassName);
            _name.text = viewModel.Name;

            return this;
        }
    }
}
