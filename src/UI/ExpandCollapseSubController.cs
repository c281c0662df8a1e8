/*
 * Tracks whether a panel is expanded and, when given a pause reason, keeps the game tick paused
 * while it is expanded. Initialize sets that reason; with a null reason, Expand and Collapse only
 * flip the flag.
 */
using RALVALOR.Core.Time;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI
{
    public class ExpandCollapseSubController
    {
        private readonly ITickService _tickService;

        private readonly IReactiveProperty<bool> _expanded = new ReactiveProperty<bool>();

        private ForcedPauseReason? _forcedPauseReason;

        [Inject]
        public ExpandCollapseSubController(ITickService tickService)
        {
            _tickService = tickService;
        }
        public void Expand()
        {
            if (_forcedPauseReason.HasValue)
            {
                _tickService.Tick.ForcePause(_forcedPauseReason.Value);
            }
            _expanded.Value = true;
        }

        public void Collapse()
        {
            if (_forcedPauseReason.HasValue)
            {
                _tickService.Tick.ForceResume(_forcedPauseReason.Value);
            }
            _expanded.Value = false;
        }

        /// <summary>
        /// Sets the flag to false without calling ForceResume, so Reset is needed first if a pause
        /// may still be active.
        /// </summary>
        public void Initialize(ForcedPauseReason? forcedPauseReason)
        {
            _forcedPauseReason = forcedPauseReason;
            _expanded.Value = false;
        }

        /// <summary>
        /// Resumes the tick only while the panel is still marked expanded, and leaves Expanded
        /// true.
        /// </summary>
        public void Reset()
        {
            if (_forcedPauseReason.HasValue && _expanded.Value)
            {
                _tickService.Tick.ForceResume(_forcedPauseReason.Value);
            }
        }
        
        public IReadOnlyReactiveProperty<bool> Expanded => _expanded;
    }
}
