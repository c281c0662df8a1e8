/*
 * Loads the two named assemblies; Select is deferred, so Assembly.Load runs at each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RALVALOR.Game.Util
{
  public static class Assemblies
  {
    public static IEnumerable<Assembly> GetAll()
    {
      return new[]
      {
        "RALVALOR.Core",
        "RALVALOR.Game"
      }.Select(Assembly.Load);
    }
  }
}
