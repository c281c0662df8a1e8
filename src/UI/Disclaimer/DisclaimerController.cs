/*
 * Creates the disclaimer UI when Open is called. The creation hook then binds a view model built
 * with the scene loader and brings the root in front of its siblings.
 */
using RALVALOR.Core.Scenes;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.UI.Disclaimer
{
    public class DisclaimerController : Controller
    {
        [Inject]
        private SceneLoader _sceneLoader;
        
        protected override void OnUiElementCreated()
        {
            Root.As<DisclaimerView>().Bind(new DisclaimerViewModel(_sceneLoader)).AddTo(this);
            Root.BringToFront();
        }

        public void Open()
        {
            CreateUiElementInstance();
        }
    }
}
