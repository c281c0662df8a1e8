/*
 * Two zoom directions, inwards or outwards.
 */
namespace RALVALOR.Game.Camera {
    public enum ZoomDirection {
        Inwards,
        Outwards
    }
}
