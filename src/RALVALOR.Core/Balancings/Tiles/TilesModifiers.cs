using System;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Balancings.Tiles
{
    [Serializable]
    public class TilesModifiers
    {
        /// <summary>
        /// The modifications of the light on tiles of the type, if it has any.
        /// </summary>
        public IModifications GetLightModificationFor(TileType tileType)
        {
            throw new NotImplementedException($"waits for: the serializable modifications (issue 12) of the light on {tileType} tiles");
        }
    }
}
