using System;

namespace RALVALOR.Core.Camera
{
    /// <summary>
    /// How fast the camera moves to a new place.
    /// </summary>
    public enum CameraRepositionMode
    {
        Instant,
        Fast,
        Normal,
        Slow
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
        IObservable<CameraRepositionRequest> OnRepositionedAsObservable();
    }
}
