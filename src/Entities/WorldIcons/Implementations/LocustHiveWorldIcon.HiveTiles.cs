/*
 * Maps the entity's positions to tiles through _tileService; the sequence is lazy, so each
 * enumeration looks them up anew.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Game.Entities.WorldIcons.Implementations
{
    public partial class LocustHiveWorldIcon
    {
        private IEnumerable<ITile> GetHiveTiles()
        {
            return Entity.Positions.Select(position => _tileService.Get(position));
        }
    }
}
