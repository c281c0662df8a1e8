/*
 * Each punched position is looked up through _tileService, and the tiles go to MakeHole together
 * as one array.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;

namespace RALVALOR.Game.Entities.Initializers {
    public partial class TilemapsEntity {
        private void OnTilesPunched(IEnumerable<Position> punchedPositions) {
            MakeHole(punchedPositions.Select(position => _tileService.Get(position)).ToArray());
        }
    }
}
