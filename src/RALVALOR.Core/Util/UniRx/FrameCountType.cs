namespace RALVALOR.Core.Util.UniRx
{
    public enum FrameCountType
    {
        FixedUpdate,
    }
}
