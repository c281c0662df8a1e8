/*
 * Shows one faction. The name, cluster label, icon class and description tooltip are set once,
 * while a status style class, the member count and the strength text follow the view model's
 * streams. The status class binding receives RemoveStatusClassName as the predicate that
 * recognizes status classes.
 */
using RALVALOR.Core.Models.Factions;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Cohesion.Factions
{
    public class FactionView : View<FactionViewModel>
    {
        [Q("faction")]
        private VisualElement _root;
        [Q("faction-name")]
        private Label _name;
        [Q("faction-icon")]
        private VisualElement _icon;
        [Q("faction-members")]
        private Label _members;
        [Q("faction-strength")]
        private Label _strength;
        [Q("faction-cluster")]
        private Label _cluster;

        public override System.IDisposable Bind(FactionViewModel viewModel)
        {
            _name.text = viewModel.Name;
            _root.BindTooltip(viewModel.Description);
            _root.BindClass(viewModel.StatusClassName, viewModel.RemoveStatusClassName).AddTo(this);
            _icon.AddToClassList(viewModel.IconClassName);
            _members.Bind(viewModel.Members).AddTo(this);
            _strength.Bind(viewModel.Strength).AddTo(this);
            _cluster.text = viewModel.ClusterType;
            return this;
        }
    }
}
