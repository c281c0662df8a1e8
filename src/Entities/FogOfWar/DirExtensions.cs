/*
 * Rotates and mirrors sets of Dir flags held in six bits (values 1 to 32). ShiftRight and
 * ShiftLeft rotate every set bit once per step around that ring. Reverse swaps each NE/NW, E/W and
 * SE/SW pair.
 */
namespace RALVALOR.Game.Entities.FogOfWar
{
  public static class DirExtensions
  {
    public static Dir ShiftRight(this Dir dirs, int times = 1) {
      for (var i = 0; i < times; ++i) {
        dirs = (Dir)((int)dirs << 1);
        // A bit pushed out to 64 wraps round to 1, e.g. 32 becomes 64, then 1.
        if ((int)dirs >= 64) {
          dirs = (Dir)((int)dirs - 64 + 1);
        }
      }

      return dirs;
    }
    
    public static Dir ShiftLeft(this Dir dirs, int times = 1) {
      for (var i = 0; i < times; ++i) {
        // An odd value has bit 1 set, and adding 64 before the shift carries it round to 32, e.g.
        // 1 becomes 65, then 32.
        if ((int)dirs % 2 == 1) {
          dirs = (Dir)((int)dirs + 64);
        }
        dirs = (Dir)((int)dirs >> 1);
      }

      return dirs;
    }
    
    public static Dir Reverse(this Dir dirs) {
      var result = Dir.None;
      Reverse(ref result, dirs, Dir.NE, Dir.NW);
      Reverse(ref result, dirs, Dir.E, Dir.W);
      Reverse(ref result, dirs, Dir.SE, Dir.SW);
      return result;
    }
    
    /// <summary>
    /// Both directions are checked, so a set holding both partners keeps both. Flags outside these
    /// three pairs are not copied.
    /// </summary>
    private static void Reverse(ref Dir result, Dir dirs, Dir dir, Dir reverse) {
      if ((dirs & dir) != 0) {
        result = result | reverse;
      }
      if ((dirs & reverse) != 0) {
        result = result | dir;
      }
    }
  }
}
