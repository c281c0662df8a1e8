using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Models.Monument.Sacrificing;
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Monument
{
    /// <summary>
    /// The monument the tribe raises: its districts, the altar with its sacrifices, the pillars and the scaffolds.
    /// </summary>
    public interface IMonument
    {
        MonumentPositions Positions { get; }

        MonumentDistricts Districts { get; }

        IDistrictActivity DistrictActivity { get; }

        Optional<IMonumentDistrict> ActiveMonumentDistrict { get; }

        IMonumentAltar Altar { get; }

        IMonumentSacrifice Sacrifice { get; }

        MonumentPillars Pillars { get; }

        MonumentScaffolds Scaffolds { get; }
    }
}
