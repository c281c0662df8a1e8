using System;
using UniRx;

namespace RALVALOR.Core.Models.Visibility
{
    /// <summary>
    /// Whether the player can see a subject now.
    /// </summary>
    public class SubjectVisibility
    {
        private readonly Subject<VisibilityStatus> _statusChanged = new();
        private VisibilityStatus _status;

        public SubjectVisibility(VisibilityStatus status)
        {
            _status = status;
        }

        public VisibilityStatus Status
        {
            get => _status;
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                _statusChanged.OnNext(value);
            }
        }

        /// <summary>
        /// The new status at each change.
        /// </summary>
        public IObservable<VisibilityStatus> OnStatusChangedAsObservable()
        {
            return _statusChanged;
        }
    }
}
