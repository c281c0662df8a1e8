using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Util.Randomness.RandomNameGenerator
{
    /// <summary>
    /// Draws names from the name list, each one once while there are unused ones left.
    /// </summary>
    public class RandomNameGenerator
    {
        private readonly NameList _nameList;
        private readonly HashSet<string> _used = new();

        public RandomNameGenerator(NameList nameList)
        {
            _nameList = nameList;
        }

        public string Generate()
        {
            List<string> unused = _nameList.Names.Where(name => !_used.Contains(name)).ToList();
            if (unused.Count == 0)
            {
                _used.Clear();
                unused = _nameList.Names.ToList();
            }

            string name = unused.TakeRandomOne();
            _used.Add(name);
            return name;
        }
    }
}
