/*
 * Renders an agent portrait by putting USS class names from the view model onto one element. The
 * body and body-category classes are added once. Clothing, hair and body-part classes follow
 * observables through BindClass, and each subscription is tied to this view with AddTo.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitBindingExtensions;

namespace RALVALOR.Game.UI.Agents
{
    public class AgentPortraitView : View<AgentPortraitViewModel>
    {
        [Q("portrait")] private VisualElement _portrait;

        public override IDisposable Bind(AgentPortraitViewModel viewModel)
        {
            // Clearing first removes classes left from an earlier Bind; otherwise the directly
            // added body classes would pile up on the element.
            _portrait.ClearClassList();
            _portrait.AddToClassList(viewModel.BodyClassName);
            _portrait.AddToClassList(viewModel.BodyCategoryClassName);
            _portrait.BindClass(viewModel.ClothesClassName).AddTo(this);
            _portrait.BindClass(viewModel.HairClassName).AddTo(this);
            _portrait.BindClass(viewModel.HairCategoryClassName).AddTo(this);
            _portrait.BindClass(viewModel.BodyUpperArmRightClassName).AddTo(this);
            _portrait.BindClass(viewModel.BodyShoulderBreastClassName).AddTo(this);
            _portrait.BindClass(viewModel.BodyUpperArmLeftClassName).AddTo(this);
            _portrait.BindClass(viewModel.BodyHeadNeckClassName).AddTo(this);
            return this;
        }
    }
}
