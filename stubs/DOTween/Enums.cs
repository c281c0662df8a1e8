// Stand-in for DOTween (DG.Tweening.Ease, LoopType, RotateMode, LogBehaviour): see README.md.
namespace DG.Tweening
{
    /// <summary>
    /// DOTween's own Ease has many more values and starts with Unset, not Linear.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutSine,
        InExpo,
        InBounce,
        OutBounce,
        Flash,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum RotateMode
    {
        Fast,
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly,
    }
}
