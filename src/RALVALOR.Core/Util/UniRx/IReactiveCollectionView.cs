namespace RALVALOR.Core.Util.UniRx
{
    public interface IReactiveCollectionView<T>
    {
    }
}
