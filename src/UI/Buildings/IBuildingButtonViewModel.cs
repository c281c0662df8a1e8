using System;

namespace RALVALOR.Game.UI.Buildings {
    /// <summary>
    /// Building button view model with fixed base and image class names and an observable
    /// description function. Cannot-be-placed and highlight styling come as observable pairs of a
    /// class name and a flag. Click handles presses.
    /// </summary>
    public interface IBuildingButtonViewModel {
        string BaseClassName { get; }
        string ImageClassName { get; }
        
        IObservable<Func<string>> Description { get;}
        
        IObservable<Tuple<string, bool>> CannotBePlacedClassName { get;}
        
        IObservable<Tuple<string, bool>> HighlightClassName { get;}
        
        void Click();
    }
}
