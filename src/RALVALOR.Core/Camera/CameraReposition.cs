using System;
using UniRx;

namespace RALVALOR.Core.Camera
{
    /// <summary>
    /// How fast the camera moves to a new place; the normal pace is the slow one.
    /// </summary>
    public enum CameraRepositionMode
    {
        Instant,
        Fast,
        Slow,

        Normal = Slow
    }

    /// <summary>
    /// A wish of the model that the camera moves to a position.
    /// </summary>
    public class CameraRepositionRequest
    {
        public CameraRepositionRequest(Position position, CameraRepositionMode mode)
        {
            Position = position;
            Mode = mode;
        }

        public Position Position { get; }

        public CameraRepositionMode Mode { get; }
    }

    public interface ICameraRepositionService
    {
        /// <summary>
        /// Asks the camera to move slowly to the position.
        /// </summary>
        void RepositionSlow(Position position);

        IObservable<CameraRepositionRequest> OnRepositionedAsObservable();
    }

    public class CameraRepositionService : ICameraRepositionService
    {
        private readonly Subject<CameraRepositionRequest> _repositioned = new();

        public void RepositionSlow(Position position)
        {
            _repositioned.OnNext(new CameraRepositionRequest(position, CameraRepositionMode.Slow));
        }

        public IObservable<CameraRepositionRequest> OnRepositionedAsObservable() => _repositioned;
    }
}
