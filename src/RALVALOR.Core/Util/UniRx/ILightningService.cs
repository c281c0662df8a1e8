namespace RALVALOR.Core.Util.UniRx
{
    public interface ILightningService
    {
    }
}
