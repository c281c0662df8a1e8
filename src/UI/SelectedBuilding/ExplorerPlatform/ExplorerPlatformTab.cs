/*
 * Explorer platform tabs: main and journey, values 0 and 1.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.ExplorerPlatform {
    public enum ExplorerPlatformTab {
        Main,
        Journey
    }
}
