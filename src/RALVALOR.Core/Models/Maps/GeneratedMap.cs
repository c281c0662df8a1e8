/*
 * Generates the map's tiles from generator parameters and a seed: one hexagonal quadrant at the
 * origin and six around it. Each tile gets a weighted random type and a random style. All draws
 * come from one System.Random seeded from the seed, in a fixed order, so the same seed and
 * parameters rebuild the same map.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Maps;
using RALVALOR.Core.Maps.Generators.Parameters;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core.Models.Maps
{
    /// <summary>
    /// A map drawn from the generator's parameters and the run's seed: the same seed gives the same map.
    /// </summary>
    public class GeneratedMap : IMap
    {
        /// <summary>
        /// The outer quadrants, each in the direction of the home's side it lies at.
        /// </summary>
        private static readonly (QuadrantId Id, Position Direction)[] OuterQuadrants =
        {
            (QuadrantId.NorthEast, Position.Origin.Right),
            (QuadrantId.North, Position.Origin.UpRight),
            (QuadrantId.NorthWest, Position.Origin.UpLeft),
            (QuadrantId.West, Position.Origin.Left),
            (QuadrantId.South, Position.Origin.DownLeft),
            (QuadrantId.SouthEast, Position.Origin.DownRight)
        };

        public GeneratedMap(MapGeneratorParameter parameter, RandomService randomService)
        {
            Tiles = Generate(parameter, randomService.Seed);
        }

        public IReadOnlyList<MapTile> Tiles { get; }

        public static IReadOnlyList<MapTile> Generate(MapGeneratorParameter parameter, string seed)
        {
            var random = new System.Random(RandomService.ToInt(seed));
            int radius = parameter.QuadrantRadius;
            var centers = new List<(QuadrantId, Position)> { (QuadrantId.Center, Position.Origin) };
            for (var i = 0; i < OuterQuadrants.Length; i++)
            {
                Position direction = OuterQuadrants[i].Direction;
                Position next = OuterQuadrants[(i + 1) % OuterQuadrants.Length].Direction;
                // Each outer center lies radius + 1 steps along its direction plus radius steps
                // along the next direction, which places the seven hexagons side by side without
                // overlap.
                centers.Add((OuterQuadrants[i].Id,
                    new Position((radius + 1) * direction.Q + radius * next.Q, (radius + 1) * direction.R + radius * next.R)));
            }

            // Tiles are drawn quadrant by quadrant in list order; reordering would hand tiles
            // other random numbers and change the map for a seed.
            return centers
                .SelectMany(quadrant => quadrant.Item2.Hexagon(radius).Select(position => DrawTile(parameter, random, position, quadrant.Item1)))
                .ToList();
        }

        private static MapTile DrawTile(MapGeneratorParameter parameter, System.Random random, Position position, QuadrantId quadrantId)
        {
            double draw = random.NextDouble() * parameter.TileTypes.Sum(tileType => tileType.Weight);
            // Subtracts weights in list order until the draw goes negative, with the last entry as
            // fallback. With weights 3 and 1, a draw of 3.2 leaves 0.2 and then -0.8, so the
            // second entry is picked.
            TileTypeWeight drawn = parameter.TileTypes.First(tileType => (draw -= tileType.Weight) < 0 || tileType == parameter.TileTypes[^1]);
            // The style lies in 0 to Styles - 1, and every tile is Fertile.
            var style = (TileStyle)random.Next(drawn.Styles);
            return new MapTile(position, drawn.Type, quadrantId, Biome.Fertile, style);
        }
    }
}
