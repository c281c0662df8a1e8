namespace RALVALOR.Core.Util.UniRx
{
    public interface IShadowFogService
    {
    }
}
