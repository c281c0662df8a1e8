/*
 * Binds the disaster panel root to the chosen disaster. It swaps the root's type class so styles
 * match the disaster. It then treats the root as the type-specific view and binds it to the
 * matching sub view model. Each sub-binding is added to this view, so disposing the returned
 * handle disposes the sub-binding too.
 */
using System;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.DisasterPanelController.Cataclysm;
using RALVALOR.Game.UI.DisasterPanelController.Eclipse;
using RALVALOR.Game.UI.DisasterPanelController.Flood;
using RALVALOR.Game.UI.DisasterPanelController.Locust;
using RALVALOR.Game.UI.DisasterPanelController.Plague;
using RALVALOR.Game.Util.UiToolkit.Extensions;

namespace RALVALOR.Game.UI.DisasterPanelController
{
    public class DisasterPanelView : View<DisasterPanelViewModel>
    {
        [Q("root")]
        private UnityEngine.UIElements.VisualElement _root;

        public override IDisposable Bind(DisasterPanelViewModel viewModel)
        {
            // Every type's class name is removed first, so a reused root keeps no earlier
            // disaster's class; a flood bind followed by a locust bind leaves only the locust
            // class.
            _root.RemoveFromClassList(viewModel.TypeClassNamesToRemove);
            _root.AddToClassList(viewModel.TypeClassName);
            
            // Each case reads just the one sub view model property it needs, so only that view
            // model is constructed.
            switch (viewModel.DisasterType)
            {
                case DisasterType.Locust:
                    _root.As<LocustDisasterView>().Bind(viewModel.LocustDisasterViewModel).AddTo(this);
                    break;

                case DisasterType.Cataclysm:
                    _root.As<CataclysmDisasterView>().Bind(viewModel.CataclysmDisasterViewModel).AddTo(this);
                    break;
                    
                case DisasterType.Eclipse:
                    _root.As<EclipseDisasterView>().Bind(viewModel.EclipseDisasterViewModel).AddTo(this);
                    break;
                    
                case DisasterType.Flood:
                    _root.As<FloodDisasterView>().Bind(viewModel.FloodDisasterViewModel).AddTo(this);
                    break;
                    
                case DisasterType.Plague:
                    _root.As<PlagueDisasterView>().Bind(viewModel.PlagueDisasterViewModel).AddTo(this);
                    break;
                default:
                    // Reached by any type outside the five cases; the controller's type set keeps
                    // other types from getting here.
                    throw new ArgumentOutOfRangeException();
            }
            return this;
        }
    }
}
