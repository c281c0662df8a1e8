using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Balancings.Tiles
{
    [Serializable]
    public class TilesModifiers
    {
        private readonly Dictionary<TileType, IModifications> _light =
            Enums.GetValues<TileType>().ToDictionary(type => type, _ => (IModifications)new ModificationCollection());

        /// <summary>
        /// The modifications of the light on tiles of the type.
        /// </summary>
        public IModifications GetLightModificationFor(TileType tileType) => _light[tileType];
    }
}
