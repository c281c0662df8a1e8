/*
 * Loading status: either still loading or done, values 0 and 1.
 */
namespace RALVALOR.Game.Loading {
    public enum LoadingStatus {
        Loading,
        Done
    }
}
