/*
 * Applies a scene-transition view model once: the transition duration goes onto the root element
 * and the loading text onto the label, and neither value is observed afterwards.
 */
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SceneTransition
{
    public class SceneTransitionView : View<SceneTransitionViewModel>
    {
        [Q("root")]
        private VisualElement _root;
        [Q("loading")]
        private Label _loadingLabel;
        
        public override System.IDisposable Bind(SceneTransitionViewModel viewModel) {
            _root.SetTransitionDuration(viewModel.TransitionDuration);
            _loadingLabel.text = viewModel.LoadingLabel;
            return this;
        }
    }
}
