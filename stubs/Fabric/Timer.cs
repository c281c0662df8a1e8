// Stand-in for Fabric (Fabric.ICustomTimer, FabricTimer): see README.md.
namespace Fabric
{
    public interface ICustomTimer
    {
        float Get();
    }

    // The clock Fabric reads its time from; a game can put its own in.
    public static class FabricTimer
    {
        public static ICustomTimer customTimer { get; set; }
    }
}
