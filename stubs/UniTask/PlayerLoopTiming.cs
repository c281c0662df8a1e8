// Stand-in for UniTask (Cysharp.Threading.Tasks.PlayerLoopTiming): the phase of UnityEngine.PlayerLoop a wait runs in, see README.md.
namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update,
    }
}
