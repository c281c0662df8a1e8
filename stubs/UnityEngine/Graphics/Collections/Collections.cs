// Stand-in for Unity (Unity.Collections): src/ only imports the namespace; Allocator is the one type it needs to exist.
namespace Unity.Collections
{
    public enum Allocator
    {
        Invalid = 0,
        None = 1,
        Temp = 2,
        TempJob = 3,
        Persistent = 4,
    }
}
