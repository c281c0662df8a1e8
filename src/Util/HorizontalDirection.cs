/*
 * Horizontal direction, left or right, values 0 and 1.
 */
namespace RALVALOR.Game.Util {
    public enum HorizontalDirection {
        Left,
        Right
    }
}
