using System;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI {
    /// <summary>
    /// Disposable view holding a template root and extra disposables added to it.
    /// </summary>
    public interface IView: IDisposable {
        void AddDisposable(IDisposable disposable);
        VisualElement TemplateRoot { get; set; }
    }
}
