/*
 * Displays one need as a short name and a scale element whose class tracks the need's value, with
 * a tooltip and disabled styling on the whole template.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class NeedView : View<NeedViewModel>
    {
        
        private Label _label;
        private VisualElement _scale;
        
        protected override void Initialize()
        {
            _label = TemplateRoot.Q<Label>("label");
            _scale = TemplateRoot.Q("scale");
        }

        public override System.IDisposable Bind(NeedViewModel viewModel)
        {
            TemplateRoot
                .BindTooltip(viewModel.Description)
                .AddTo(this);
            TemplateRoot
                .BindClass(viewModel.DisabledClassName)
                .AddTo(this);

            _label.text = viewModel.Name;

            // The predicate matches classes starting with scale-, the prefix this binding works
            // with.
            _scale
                .BindClass(viewModel.ScaleClassName, className => className.StartsWith("scale-"))
                .AddTo(this);

            return this;
        }
    }
}
