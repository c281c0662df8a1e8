/*
 * World icon kinds: resource clusters and locust hives, values 0 and 1.
 */
namespace RALVALOR.Game.Entities.WorldIcons {
    public enum WorldIconType {
        ResourceCluster,
        LocustHive
    }
}
