/*
 * Looks up the monument's districts by their type.
 */
using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core.Models.Monument.Districts
{
    public class MonumentDistricts
    {
        private readonly Dictionary<MonumentDistrictType, IMonumentDistrict> _districts;

        public MonumentDistricts(IEnumerable<IMonumentDistrict> districts)
        {
            // ToDictionary throws ArgumentException if two districts share a type.
            _districts = districts.ToDictionary(district => district.DistrictType);
        }

        public IEnumerable<IMonumentDistrict> All => _districts.Values;

        public IMonumentDistrict Get(MonumentDistrictType type)
        {
            // Throws KeyNotFoundException for a type that has no district.
            return _districts[type];
        }
    }
}
