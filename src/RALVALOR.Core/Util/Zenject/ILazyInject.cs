namespace RALVALOR.Core.Util.Zenject
{
    public interface ILazyInject<T>
    {
    }
}
