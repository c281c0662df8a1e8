/*
 * Builds the monument from its definition around a centre position: the districts, the altar, the
 * pillars and the scaffolds all get their positions from offsets to that centre. The district
 * activity is kept as the concrete class so that Tick, which only Monument has and IMonument
 * lacks, can run its cooldown, while users of IMonument see only the interface.
 */
using System.Linq;
using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Models.Monument.Sacrificing;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Monument
{
    public class Monument : IMonument
    {
        private readonly DistrictActivity _districtActivity;

        public Monument(MonumentDefinition definition, Position center)
        {
            Positions = new MonumentPositions(center);
            Districts = new MonumentDistricts(definition.Districts
                .Select(district => new MonumentDistrict(district, center)));
            _districtActivity = new DistrictActivity(definition.DistrictChangeCooldownInTicks);
            Altar = new MonumentAltar(definition.AltarOffset.From(center), definition.AltarHoleOffset.From(center));
            foreach (MonumentPillarDefinition pillar in definition.Pillars)
            {
                // Pillars and Scaffolds are created by their property initializers, which run
                // before this body, so Add can be called here.
                Pillars.Add(pillar.ToPillar(center));
            }

            foreach (MonumentScaffoldDefinition scaffold in definition.Scaffolds)
            {
                Scaffolds.Add(scaffold.ToScaffold(center));
            }
        }

        public MonumentPositions Positions { get; }

        public MonumentDistricts Districts { get; }

        public IDistrictActivity DistrictActivity => _districtActivity;

        /// <summary>
        /// Maps the active type to its district; Districts.Get throws if no district has that type.
        /// </summary>
        public Optional<IMonumentDistrict> ActiveMonumentDistrict => DistrictActivity.ActiveDistrict.IsPresent
            ? Optional.Of(Districts.Get(DistrictActivity.ActiveDistrict.Value))
            : Optional.Empty<IMonumentDistrict>();

        public IMonumentAltar Altar { get; }

        public IMonumentSacrifice Sacrifice { get; } = new MonumentSacrifice();

        public MonumentPillars Pillars { get; } = new();

        public MonumentScaffolds Scaffolds { get; } = new();

        public void Tick()
        {
            // Lowers the district-change cooldown by one tick.
            _districtActivity.Tick();
        }
    }
}
