/*
 * Creates bindable views by key, and can reuse and return an existing view for that key.
 */
namespace RALVALOR.Game.UI {
    public interface IViewFactory<in TKey, TViewModel, out TView> where TView : IBindable<TViewModel> {
        TView Create(TKey key);
        bool ReuseExistingView(TKey key);
        TView GetExistingView(TKey key);
    }
}
