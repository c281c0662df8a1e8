namespace RALVALOR.Core.Util.Zenject
{
    /// <summary>
    /// A dependency resolved when it is first used (so that two services may depend on each other).
    /// </summary>
    public interface ILazyInject<out T>
    {
        T Value { get; }
    }
}
