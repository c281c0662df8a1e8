/*
 * Rebuilds the inner conflict list on each Bind. The container is cleared, then each conflict view
 * model gets a progressing or active row view from the matching injected factory. Each row is
 * bound and appended in the view model's order, and its binding is registered with this view for
 * disposal.
 */
using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;
using static RALVALOR.Game.Util.UiToolkit.Extensions.UiToolkitCollectionBindingExtensions;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class InnerConflictsView : View<InnerConflictsViewModel>
    {
        [Inject]
        private ViewFactory<InnerConflictProgressingView> _innerConflictProgressingViewFactory;
        
        [Inject]
        private ViewFactory<InnerConflictActiveView> _innerConflictActiveViewFactory;
        
        [Q("inner-conflicts-header-title")]
        private Label _title;
        [Q("inner-conflicts")]
        private VisualElement _innerConflicts;
        
        public override IDisposable Bind(InnerConflictsViewModel viewModel)
        {
            _title.text = viewModel.Title;
            // Clearing first stops a repeated Bind from appending rows on top of those from the
            // previous one.
            _innerConflicts.Clear();
            
            foreach (var innerConflict in viewModel.InnerConflicts) 
            {
                // Only the Progressing and Active types are handled, and any other type throws.
                // Finished conflicts do not reach this point because the view model filters them
                // out.
                InnerConflictView innerConflictView = innerConflict.ViewModelType switch
                {
                    InnerConflictViewModelType.Progressing =>
                        _innerConflictProgressingViewFactory.Create(),
                    InnerConflictViewModelType.Active =>
                        _innerConflictActiveViewFactory.Create(),
                    _ => throw new ArgumentOutOfRangeException()
                };
                
                innerConflictView.Bind(innerConflict).AddTo(this);  
                _innerConflicts.Add(innerConflictView);
            }

            return this;
        }
    }
}
